using System;
using System.Xml.Serialization;

namespace OfficeExportWizardAddin
{
	// a type of image that only decorates: its short description may be empty

	public class DecorativeImage : ImageWithShortDescription
	{
		public DecorativeImage(OfficeComponent parent)
			: base(parent)
		{
		}

		public DecorativeImage() :
			this(null)
		{
			// overloadable constructor
		}

		/// <summary>
		/// desc may be empty, since a decorative image needs no description.
		/// </summary>
		public DecorativeImage(OfficeComponent parent, string desc)
			: base(parent, desc)
		{
		}
	}
}
