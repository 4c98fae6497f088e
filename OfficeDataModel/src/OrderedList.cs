namespace OfficeExportWizardAddin
{
	// a list whose bullets are different
	public class OrderedList : List
	{
		public OrderedList(OfficeComponent parent):
			base( parent ) // ListItem tells them
		{
		}
        public OrderedList() :
            this(null)
        {
            // overloadable constructor
        }
		/// <summary>
		/// Unlike List.Add, this leaves each item's Parent as it was.
		/// </summary>
		public override int Add( OfficePart li )
		{
			return ListItems.Add( li );
		}


	}
}
