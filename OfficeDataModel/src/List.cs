using System.Collections;
using System.Xml.Serialization;

namespace OfficeExportWizardAddin
{
	// A type of OfficePart whose content is only (is an) OfficePartCollection
	[XmlInclude(typeof(UnOrderedList))]
	[XmlInclude(typeof(OrderedList))]
	public class List : OfficePart, IHasComponentCollection
	{
		private OfficePartCollection _listItems = null;

		/// <summary>
		/// The collection is created here, so Add and IsEmpty see a non-null list unless the setter
		/// assigns null.
		/// </summary>
		public List(OfficeComponent parent):base( parent )
		{
			ListItems = new OfficePartCollection();
		}

        public List() :
            this(null)
        {
            // overloadable constructor
        }

		public OfficePartCollection ListItems
		{
			get
			{
				return _listItems;
			}
			set
			{
				_listItems = value;
			}
		}

		// Item is not containted as part of an Office document
		[XmlIgnore]
		public System.Collections.ArrayList Collection
		{
			// Returns the live inner list; items added through it skip Add and get no Parent.
			get
			{
				return ListItems.GetArrayList();
			}
		}

		public override bool IsEmpty()
		{
			// A list with no items counts as empty.
			foreach ( OfficePart li in ListItems )
				if ( !li.IsEmpty() )
					return false;

			return true;
		}

		
		// this is not inherited from list item because mandatory parent settignd this way
		public virtual int Add( OfficePart li )
		{
			// A null item is still stored; only the Parent assignment is skipped.
			if ( li != null )
				li.Parent = this;

			return ListItems.Add( li );
		}
	}
}
