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
	public class Image : OfficePart
	{
		private string _pathName = "";
		private string _positionDescription = "";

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

		public override bool IsEmpty()
		{
			if ( PathName.Trim().Length > 0 )
				return false;

			return true;
		}

	}
}
