namespace OfficeExportWizardAddin
{
	// a list whose bullets are all identical
	public class UnOrderedList : List
	{
	
		public UnOrderedList(OfficeComponent parent):
			base( parent ) // ListItem tells them
		{
		}

        /// <summary>
        /// Inherits List.Add, so added items get this list as Parent.
        /// </summary>
        public UnOrderedList() :
            this(null)
        {
            // overloadable constructor
        }
	}
}
