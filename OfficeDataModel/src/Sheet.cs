namespace OfficeExportWizardAddin
{
    using System.Xml.Serialization;

	/// <summary>
	/// A sheet of a workbook: its cells as a table, its charts and shapes
	/// </summary>
	public class Sheet : OfficeParts
	{
		private int _sheetNum = 0;
		private string _sheetName = "";

		public Sheet(OfficeComponent parent, int number, string name)
			: base(parent)
		{
			SheetNum = number;
			SheetName = name;
		}

        public Sheet() : this(null, 0, "")
        {
        }

		[XmlAttribute]
		public int SheetNum
		{
			get { return _sheetNum; }
			set { _sheetNum = value; }
		}

		/// <summary>
		/// Without XmlAttribute the name is written as an element, unlike SheetNum.
		/// </summary>
		public string SheetName
		{
			get { return _sheetName; }
			set { _sheetName = value; }
		}
	}
}
