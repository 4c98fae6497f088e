using System;
using System.Xml.Serialization;

namespace OfficeExportWizardAddin
{
	// a text effect: an image made of a line of text

	public class WordArt : Image
	{
		private string _text = "";

		public WordArt(OfficeComponent parent)
			: base(parent)
		{
		}

		public WordArt() :
			this(null)
		{
			// overloadable constructor
		}

		public WordArt(OfficeComponent parent, string text)
			: base(parent)
		{
			Text = text;
		}

		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				// Null is stored as "", so Trim in IsEmpty always has a string.
				_text = (value == null ? "" : value);
			}
		}

		public override bool IsEmpty()
		{
			// Empty only when there is no text and the image itself is empty too.
			return Text.Trim().Length == 0 && base.IsEmpty();
		}
	}
}
