/*
 * Base for document parts, carrying the attributes they share: a style name, speaker-note and
 * review-note flags, and a slide layout region. XmlInclude names the subclasses so the serializer
 * can write a part by its runtime type. PartStyle and Style are linked one way only: setting
 * PartStyle rewrites Style, while setting Style leaves PartStyle unchanged.
 */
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
    [XmlInclude(typeof(Section))]
    [XmlInclude(typeof(Sheet))]
    public abstract class OfficePart : OfficeComponent
    {
        private string _style = "";
        private bool _isReviewNote = false;
        private bool _isSpeakerNote = false;
        private TextStyle _partStyle = null;
        /// <summary>
        /// NoRegion is the default, so a part is in no slide region unless one is set.
        /// </summary>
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

		// the part's style; the Style attribute carries its name
		[XmlIgnore]
		public TextStyle PartStyle
		{
			get
			{
				return _partStyle;
			}
			set
			{
				_partStyle = value;
				// Only the name reaches the XML because XmlSerializer ignores PartStyle; a null
				// style clears the name to empty.
				_style = (object.ReferenceEquals(value, null) ? "" : value.Name);
			}
		}

		[XmlAttribute]
		public bool IsSpeakerNote
		{
			get
			{
				return _isSpeakerNote;
			}
			set
			{
				_isSpeakerNote = value;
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
