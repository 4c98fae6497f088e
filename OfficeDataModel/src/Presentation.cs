using System.Xml.Serialization;

namespace OfficeExportWizardAddin
{
	// a PowerPoint document: its content is its Slides

	public class Presentation : OfficeDocument
	{
		public Presentation(OfficeComponent parent)
			: base(parent)
		{
		}

		/// <summary>
		/// Parameterless form for XmlSerializer, with no parent.
		/// </summary>
		public Presentation() :
			this(null)
		{
			// overloadable constructor
		}
	}
}
