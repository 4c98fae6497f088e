/*
 * Wraps one OfficePart as an entry of a list, with an optional item number; setting Content
 * reparents that part to this item, so the tree stays linked upward.
 */
using System.Xml.Serialization;

namespace OfficeExportWizardAddin
{
	public class ListItem : OfficePart
	{
		/// <summary>
		/// -1 is the value every constructor without a number argument assigns.
		/// </summary>
		private int _itemNumber = -1;
		private OfficePart _content = null;
		
		public ListItem(OfficeComponent parent)
			: base(parent)
		{
			ItemNumber = -1;
			Content = null;
		}

        public ListItem() :
            this(null)
        {
            // overloadable constructor
        }

		public ListItem(OfficeComponent parent, int n )
			: base(parent)
		{
			ItemNumber = n;
			Content = null;
		}
		public ListItem(OfficeComponent parent, OfficePart o)
			: base(parent)
		{
			ItemNumber = -1;
			Content = o;
		}
		public ListItem(OfficeComponent parent, int n, OfficePart o)
			: base(parent)
		{
			ItemNumber = n;
			Content = o;
		}

		[XmlAttribute]
		public int ItemNumber
		{
			get
			{
				return _itemNumber;
			}
			set
			{
				_itemNumber = value;
			}
		}

		public override bool IsEmpty()
		{
			// An item with no content, or whose content is itself empty, counts as empty.
			return _content == null || _content.IsEmpty();
		}
		


		public OfficePart Content
		{
			get
			{
				return _content;
			}
			set
			{
				_content = value;

				if ( _content != null )
				{
					_content.Parent = this;
				}
			}
		}

	}
}
