/*
 * Holds a document's title and author; the two-string constructor turns null into empty strings,
 * though the setters store null as given.
 */
namespace OfficeExportWizardAddin
{
	public class MetaInfo : OfficePart
	{
		private string _title="";
		private string _author="";
		public MetaInfo(OfficeComponent parent)
			: base(parent)
		{
		}
        public MetaInfo() :
            this(null)
        {
            // overloadable constructor
        }

		public MetaInfo(OfficeComponent parent, string title, string author ) : base( parent )
		{
			_title = title==null?"":title;
			_author = author==null?"":author;
		}

		public override bool IsEmpty()
		{
			// Reports empty whatever title or author it holds.
			return true; // does not contain any data content...
		}

		public string Title
		{
			get
			{
				return _title;
			}
			set{		_title = value;	}
		}

		public string Author
		{
			get
			{
				return _author;
			}
			set{		_author = value;	}
		}
	}
}
