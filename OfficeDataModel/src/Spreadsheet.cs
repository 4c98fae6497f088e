using System.Xml.Serialization;

namespace OfficeExportWizardAddin
{
	// an Excel workbook: its content is its Sheets

	public class Spreadsheet : OfficeDocument
	{
		public Spreadsheet(OfficeComponent parent)
			: base(parent)
		{
		}

		/// <summary>
		/// Parameterless form for XmlSerializer, with no parent.
		/// </summary>
		public Spreadsheet() :
			this(null)
		{
			// overloadable constructor
		}
	}
}
