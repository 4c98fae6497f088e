/*
 * Extends Image with a description and tightens the emptiness test, so the part counts as filled
 * only once both a path and a description are set.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace OfficeExportWizardAddin
{
	[XmlInclude(typeof(InformativeImage) )]
	[XmlInclude(typeof(DecorativeImage) )]

	// a type of image that has a "short" (ie < 150 chars) description
	public class ImageWithShortDescription : Image
	{
		private string _description="";

		public ImageWithShortDescription(OfficeComponent parent)
			: base(parent)
		{
		}
        public ImageWithShortDescription() :
            this(null)
        {
            // overloadable constructor
        }
		
		public ImageWithShortDescription(OfficeComponent parent, string desc) : this(parent)
		{
			Description = desc;

		}

		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
			}
		}

		public override bool IsEmpty()
		{
			// Both must hold non-whitespace text; a path with a blank description still reports
			// empty, unlike Image.IsEmpty.
			if ( PathName.Trim().Length > 0 && Description.Trim().Length > 0 )
				return false;
			
			return true;
		}






	}
}
