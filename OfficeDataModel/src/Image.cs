using System;
using System.Drawing;
using System.Xml.Serialization;


namespace OfficeExportWizardAddin
{
	/// <summary>
	/// Summary description for Image.
	/// </summary>
	// a pure image: an image and a description
	[XmlInclude(typeof(ImageWithShortDescription))]
	[XmlInclude(typeof(WordArt))]
	public class Image : OfficePart
	{
		private string _pathName = "";
		private string _positionDescription = "";
		private OfficePart _textFrame = null;
		private bool _useTextFrame = false;
		private string _serial = null;

		public Image(OfficeComponent parent)
			: base(parent)
		{
            // constructor
		}
        public Image() :
            this(null)
        {
            // overloadable constructor
        }


		public string PathName
		{
			get
			{
				return _pathName;
			}
			set
			{
				_pathName = value;
			}
		}

		public string PositionDescription
		{
			get
			{
				return _positionDescription;
			}
			set
			{
				_positionDescription = value;
			}
		}

		// the text of the shape the image was made from
		public OfficePart TextFrame
		{
			get
			{
				return _textFrame;
			}
			set
			{
				_textFrame = value;
				// Keeps the frame's Parent pointing at this image. Null clears the frame without
				// touching the old frame's Parent.
				if (_textFrame != null)
					_textFrame.Parent = this;
			}
		}

		// the text frame stands in for the image's description
		[XmlAttribute]
		public bool UseTextFrame
		{
			get
			{
				return _useTextFrame;
			}
			set
			{
				_useTextFrame = value;
			}
		}

		// the serial written into the shape's alternative text (Word)
		[XmlAttribute]
		public string Serial
		{
			get
			{
				return _serial;
			}
			set
			{
				_serial = value;
			}
		}

		/// <summary>
		/// Only PathName decides emptiness; a text frame or position description alone still counts
		/// as empty.
		/// </summary>
		public override bool IsEmpty()
		{
			if ( PathName.Trim().Length > 0 )
				return false;

			return true;
		}

	}
}
