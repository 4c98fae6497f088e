namespace OfficeExportWizardAddin
{
    using System.Xml.Serialization;

	/// <summary>
	/// A heading paragraph: its level (1 for "heading 1") and the number of
	/// its anchor, which the table of contents links to
	/// </summary>
	public class Heading : Paragraph
	{
		private int _level = 1;
		private int _anchorNumber = 0;

		public Heading(OfficeComponent parent, int level, int anchorNumber)
			: base(parent)
		{
			Level = level;
			AnchorNumber = anchorNumber;
		}

        /// <summary>
        /// Parameterless form for XmlSerializer, which then sets Level and AnchorNumber from their
        /// attributes; 1 and 0 are only defaults.
        /// </summary>
        public Heading() : this(null, 1, 0)
        {
        }

		[XmlAttribute]
		public int Level
		{
			get { return _level; }
			set { _level = value; }
		}

		[XmlAttribute]
		public int AnchorNumber
		{
			get { return _anchorNumber; }
			set { _anchorNumber = value; }
		}
	}
}
