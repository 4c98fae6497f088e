using System.Xml;
using System.Drawing;
using System.Xml.Serialization;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// Summary description for OfficePart.
	/// </summary>
    [XmlInclude(typeof(Slide))]
    [XmlInclude(typeof(List))]
    [XmlInclude(typeof(OfficeParts))]
    [XmlInclude(typeof(TextRangeContainer))]
    [XmlInclude(typeof(TableData))]
    [XmlInclude(typeof(ListItem))]
    [XmlInclude(typeof(MetaInfo))]
    [XmlInclude(typeof(TextRange))]
    [XmlInclude(typeof(Image))]
    [XmlInclude(typeof(Chart))]
    [XmlInclude(typeof(Table))]
    [XmlInclude(typeof(TableRow))]
    public abstract class OfficePart : OfficeComponent
    {
        private string _style = "";
        private bool _isReviewNote = false;
        private Slide.SlideRegions _layoutRegion = Slide.SlideRegions.NoRegion;

        public OfficePart(OfficeComponent parent)
			: base(parent)
		{
			// constructor
		}

        public OfficePart() :
            this(null)
        {
            // overloadable constructor
        }

		[XmlAttribute]
        public string Style
		{
			get
			{
				return _style;
			}
			set
			{
				_style = value;
			}
		}

		[XmlAttribute]
        public bool IsReviewNote
		{
			get
			{
				return _isReviewNote;
			}
			set
			{
				_isReviewNote = value;
			}
		}

        [XmlAttribute]
        public Slide.SlideRegions LayoutRegion
        {
            get
            {
                return _layoutRegion;
            }
            set
            {
                _layoutRegion = value;
            }
        }

	}


}
