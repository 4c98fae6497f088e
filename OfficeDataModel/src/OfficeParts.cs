///////// OfficeParts CONTAINING SEVERAL OTHER OfficeParts /////////

namespace OfficeExportWizardAddin
{
    using System.Xml.Serialization;


	/// <summary>
	/// A part that holds an ordered list of child parts and makes itself the Parent of each child
	/// passed to Add, Merge or Replace; parts put into Content directly get no Parent from this
	/// class.
	/// </summary>
	public class OfficeParts : OfficePart
	{
		private OfficePartCollection _content=null;

		public OfficeParts(OfficeComponent parent)
			: base(parent)
		{
            _content = new OfficePartCollection();
		}

        public OfficeParts() : base(null)
        {
            _content = new OfficePartCollection();
        }

        /// <summary>
        /// Appends every part of ops in order and reparents each to this; nothing is removed from
        /// ops here, so both containers then list the same parts.
        /// </summary>
        public void Merge(OfficeParts ops)
        {
            foreach (OfficePart l in ops.Content)
			{
                Content.Add(l);
				l.Parent = this;
			}
        }

        /// <summary>
        /// Empty when no child has content; a container with no children at all also counts as
        /// empty.
        /// </summary>
        public override bool IsEmpty()
        {
            foreach (OfficePart part in Content)
            {
                if (!part.IsEmpty())
                    return false;
            }
            return true;
        }

        // adds a part to this collection; the part's parent becomes this
        public int Add(OfficePart part)
        {
            // A null part is passed on to the collection without any Parent being set.
            if (part != null)
                part.Parent = this;
            return Content.Add(part);
        }

        public int Count
        {
            get { return Content.Count; }
        }

        public OfficePart this[int index]
        {
            get { return Content[index]; }
        }

        // puts newPart where oldPart was, keeping oldPart's parent for it
        public void Replace(OfficePart oldPart, OfficePart newPart)
        {
            // Finds oldPart by position in the list GetArrayList returns, so newPart takes the
            // same index.
            System.Collections.ArrayList parts = Content.GetArrayList();
            int i = parts.IndexOf(oldPart);
            // An oldPart that is not in the list leaves everything unchanged, and newPart's Parent
            // is not touched.
            if (i < 0)
                return;
            newPart.Parent = this;
            parts[i] = newPart;
        }

        public OfficePartCollection Content
        {
            set
            {
                _content = value;
            }

            get
            {
                return _content;
            }
        }
    }

}
