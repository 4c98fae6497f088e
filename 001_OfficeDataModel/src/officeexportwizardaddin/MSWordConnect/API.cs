///////// OfficeParts CONTAINING SEVERAL OTHER OfficeParts /////////

namespace OfficeExportWizardAddin
{
    using System.Xml.Serialization;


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

        public void Merge(OfficeParts ops)
        {
            foreach (OfficePart l in ops.Content)
			{
                Content.Add(l);
				l.Parent = this;
			}
        }

        public override bool IsEmpty()
        {
            foreach (OfficePart part in Content)
            {
                if (!part.IsEmpty())
                    return false;
            }
            return true;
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
