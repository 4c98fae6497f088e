namespace OfficeExportWizardAddin
{
    using System.Xml.Serialization;

	/// <summary>
	/// A section of a Word document, published as one page
	/// </summary>
	public class Section : OfficeParts
	{
		private int _number = 0;

		public Section(OfficeComponent parent, int number)
			: base(parent)
		{
			Number = number;
		}

        /// <summary>
        /// Number 0 is only a default; XmlSerializer sets it from the attribute.
        /// </summary>
        public Section() : this(null, 0)
        {
        }

		[XmlAttribute]
		public int Number
		{
			get { return _number; }
			set { _number = value; }
		}
	}
}
