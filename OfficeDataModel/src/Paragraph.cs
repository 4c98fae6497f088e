/*
 * A paragraph adds nothing to TextRangeContainer; its constructors pass the parent, and optionally
 * a string, straight to the base.
 */
namespace OfficeExportWizardAddin
{
    using System.Xml.Serialization;

	/// <summary>
	/// A paragraph of text ranges
	/// </summary>
	public class Paragraph : TextRangeContainer
	{
		public Paragraph(OfficeComponent parent)
			: base(parent)
		{
		}

        public Paragraph() : this(null)
        {
        }

        public Paragraph(OfficeComponent parent, string s)
            : base(parent, s)
        {
        }
	}
}
