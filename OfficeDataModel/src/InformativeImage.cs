/*
 * Adds a long description to ImageWithShortDescription; the constructors chain through the base so
 * the short description is set first, and emptiness now depends on all three texts.
 */
using System;
using System.Xml.Serialization;

namespace OfficeExportWizardAddin
{
	// a type of image that has a "short" (ie < 150 chars) description
	// and a longer extended description (6000 chars)

	public class InformativeImage : ImageWithShortDescription
	{
		private string _longDescription="";

		public InformativeImage(OfficeComponent parent)
			: base(parent)
		{
		}

        public InformativeImage() :
            this(null)
        {
            // overloadable constructor
        }

		public InformativeImage(OfficeComponent parent, string desc)
			: base(parent, desc)
		{
		}

		public InformativeImage(OfficeComponent parent, string desc, string longdesc)
			: base(parent, desc)
		{
			LongDescription = longdesc;
		}

		public override bool IsEmpty()
		{
			// Non-empty only when the path and both descriptions have non-whitespace text; a blank
			// value in any one of them makes the whole image report empty.
			if ( PathName.Trim().Length > 0 && Description.Trim().Length > 0 && LongDescription.Trim().Length > 0 )
				return false;
			
			return true;
		}


		public string LongDescription
		{
			get
			{
				return _longDescription;
			}
			set
			{
				_longDescription = value;
			}
		}

	}
}
