/*
 * Models one slide or page as a container of parts. Its body parts live in the inherited Content
 * collection, which PartCollection and Collection both expose, while speaker notes sit in a
 * separate collection. Number, layout and title are plain settable values, and SlideFileName
 * builds a name from the number. XML serialization writes SlideNum and Layout as attributes and
 * skips the two views of the body parts.
 */
namespace OfficeExportWizardAddin
{
	using System.Xml;
    using System.Xml.Serialization;
	using System.Collections;



	/// <summary>
	/// Slide or Page of document
	/// </summary>
	public class Slide : OfficeParts, IHasComponentCollection
	{
		/// <summary>
		/// Only the first five members have explicit values; the rest keep counting, so
		/// TitleAndLeftRightHalvesLeftSplit is 5 and TitleAndQuadrants is 10.
		/// </summary>
		public enum SlideLayouts
		{
			NoLayout = -1,
			Blank = 0,
			Title = 1,
			SingleRegion = 2,
			TitleAndSingleRegion = 3,
			TitleAndLeftRightHalves = 4,
			TitleAndLeftRightHalvesLeftSplit,
			TitleAndLeftRightHalvesRightSplit,
			TitleAndUpDownHalves,
			TitleAndUpDownHalvesUpSplit,
			TitleAndUpDownHalvesDownSplit,
			TitleAndQuadrants,
		};

		/// <summary>
		/// NonExistant is -1, so NoRegion becomes 0, Title 1 and QuadrantIV 11.
		/// </summary>
		public enum SlideRegions
		{
			NonExistant = -1,  // denotes this part collection doesn't exist
			NoRegion,
			Title,
			SubTitle,
			MainRegion,
			LeftHalf,
			RightHalf,
			UpHalf,
			DownHalf,
			QuadrantI,
			QuadrantII,
			QuadrantIII,
			QuadrantIV
		};

		private int _slideNum = 0;
		private SlideLayouts _layout=SlideLayouts.NoLayout;
		private string _slideTitle="";

        private OfficePartCollection _speakerNoteCollection = null;

		public Slide(OfficeComponent parent) : base(parent)
		{
            // Replaces the collection the base constructor made with a fresh one, through
            // PartCollection, which writes the inherited Content.
            PartCollection = new OfficePartCollection();
            SpeakerNoteCollection = new OfficePartCollection();
       }

        public Slide() : this(null)
        {
        }

		/// build a new slide with a given number
		public Slide(OfficeComponent parent, int slideNumber) : this(parent)
		{
			// Runs after this(parent), so both collections already exist when the number is set.
			SlideNum = slideNumber;
		}

 		/// <summary>
		/// current slide number
		/// </summary>
		[XmlAttribute]
		public int SlideNum
		{
			set { _slideNum = value; }
			get { return _slideNum;  }
		}

		[XmlAttribute]
		public SlideLayouts Layout
		{
			set { _layout = value; }
			get { return _layout; }
		}

		public string SlideTitle
		{
			set { _slideTitle = value; }
			get { return _slideTitle; }
		}

		public string SlideFileName
		{
			// Slide number 3 gives "Slide3"; no extension is added.
			get { return "Slide" + _slideNum.ToString(); }
		}

		/// <summary>
		/// Return List of objects
		/// </summary>
		[XmlIgnore]
		public ArrayList Collection
		{
			get
			{
				// Reads the inherited Content, the same collection PartCollection returns.
				return PartCollection.GetArrayList();
			}
		}

        [XmlIgnore]
        public OfficePartCollection PartCollection
        {
            get
            {
                return Content;
            }
            set
            {
                Content = value;
            }
        }

        /// <summary>
        /// Speaker notes are kept apart from the body, so Add, IsEmpty and Collection never see
        /// them.
        /// </summary>
        public OfficePartCollection SpeakerNoteCollection
        {
            get
            {
                return _speakerNoteCollection;
            }
            set
            {
                _speakerNoteCollection = value;
            }
        }

		/// <summary>
		/// Add a new range to the Slide
		/// </summary>
		public int Add(OfficePart p)
		{
			// Declared anew over the inherited Add and simply forwards to it.
			return base.Add(p);	// add element to collection; its parent becomes this slide
		}

        /// <summary>
        /// Checks only body parts: empty when no part has content, or when there are none.
        /// </summary>
        public override bool IsEmpty()
        {
            foreach (OfficePart p in PartCollection)
            {
                if (!p.IsEmpty())
                    return false;
            }
            return true;
        }
			


	}
}
