namespace OfficeExportWizardAddin
{
    using System.Xml.Serialization;

	/// <summary>
	/// A named place in the text (a bookmark) that links can point to
	/// </summary>
	public class Anchor : TextRange
	{
		private string _name = "";

		public Anchor(OfficeComponent parent, string name)
			: base(parent)
		{
			Name = name;
		}

        /// <summary>
        /// Parameterless form for XmlSerializer; Name is then read back from its attribute.
        /// </summary>
        public Anchor() : this(null, "")
        {
        }

		[XmlAttribute]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
	}
}
