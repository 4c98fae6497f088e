using System.Xml.Serialization;

namespace OfficeExportWizardAddin
{
	// a Word document: its content is its Sections (one page each)

	public class WordDocument : OfficeDocument
	{
		// the headings' links, as lists
		private OfficeParts _tableOfContents = null;

		public WordDocument(OfficeComponent parent)
			: base(parent)
		{
		}

		public WordDocument() :
			this(null)
		{
			// overloadable constructor
		}

		public OfficeParts TableOfContents
		{
			get
			{
				return _tableOfContents;
			}
			set
			{
				_tableOfContents = value;
			}
		}

		// the image whose Serial (written in its shape's alternative text) is serial, or null
		public OfficePart FindImageBySerial(string serial)
		{
			return FindImageBySerial(this, serial);
		}

		/// <summary>
		/// A depth-first search in content order, where the first match wins. A null serial matches
		/// nothing, not even an image whose Serial is null.
		/// </summary>
		private static OfficePart FindImageBySerial(OfficeParts parts, string serial)
		{
			if (serial == null)
				return null;

			foreach (OfficePart part in parts.Content)
			{
				Image img = part as Image;
				if (img != null && img.Serial == serial)
					return img;

				// Any part that holds parts of its own is searched as well.
				OfficePart found = (part is OfficeParts) ? FindImageBySerial((OfficeParts)part, serial) : null;
				if (found != null)
					return found;
			}
			return null;
		}
	}
}
