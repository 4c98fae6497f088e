/*
 * Models runs of text: a container holds an ordered collection of text ranges, each a plain
 * string, with link, break and anchor variants declared for XML serialization. ToString on the
 * container concatenates the ranges' text in order, and IsEmpty treats whitespace-only text as
 * empty, so a container counts as empty only when every range is. Adding through the container's
 * Add or its string constructor gives a range the container as Parent; the collection's own Add
 * does not.
 */
namespace OfficeExportWizardAddin
{
	using System;
	using System.Xml;
    using System.Xml.Serialization;
	using System.Collections;



	/// <summary>
	/// XmlInclude lets the serializer write Paragraph and Heading objects where a
	/// TextRangeContainer is declared.
	/// </summary>
	[XmlInclude(typeof(Paragraph)), XmlInclude(typeof(Heading))]
	public class TextRangeContainer : OfficePart
	{
		private TextRangeCollection _content=null;

		public TextRangeContainer(OfficeComponent parent)
			:base(parent)
		{
            _content = new TextRangeCollection();
		}

        public TextRangeContainer() : this(null)
        {
        }

        public TextRangeContainer(OfficeComponent parent, string s) : base(parent)
        {
            _content = new TextRangeCollection();
            // The single range gets this container as its parent, just as Add would give it.
            _content.Add(new TextRange(this, s));
        }

        public override string ToString()
        {
            // Delegates to the collection, which joins every range's text with no separator.
            return _content.ToString();
        }
        public override bool IsEmpty()
        {
            // No ranges at all means empty.
            foreach (TextRange range in _content)
            {
                if (!range.IsEmpty())
                    return false;
            }
            return true;
        }

        public TextRangeCollection Content
        {
            get
            {
                return _content;
            }
            set
            {
                _content = value;
            }
        }

        public int Count
        {
            get { return _content.Count; }
        }

        // adds a range to this container; the range's parent becomes this
        public int Add(TextRange range)
        {
            if (range != null)
                range.Parent = this;
            return _content.Add(range);
        }
	}

	[XmlInclude(typeof(LinkRange)), XmlInclude(typeof(Break))]
	[XmlInclude(typeof(Anchor))]
	public class TextRange : OfficePart
	{
		/// <summary>
		/// A new range has empty text, so IsEmpty reports true until text is set.
		/// </summary>
		private string _textRangeContent = "";

		public TextRange(OfficeComponent parent)
            : base(parent)
		{
		}

        public TextRange() : this(null)
        {
        }

        public TextRange(OfficeComponent parent, string s) : this(parent)
        {
            TextRangeContent = s;
        }
        public string TextRangeContent
        {
            set { _textRangeContent = value; }
            get { return _textRangeContent; }
        }

        public override bool IsEmpty()
        {
            // Whitespace-only text such as "  " trims to length 0 and counts as empty.
            if (TextRangeContent.Trim().Length <= 0)
                return true;

            return false;
        }

        public override string ToString()
        {
            return TextRangeContent;
        }
    }


	/// <summary>
	/// Typed wrapper over CollectionBase: Add and the indexer take and return TextRange, and
	/// GetArrayList hands out the InnerList that backs List.
	/// </summary>
	public class TextRangeCollection : CollectionBase
	{
		public TextRangeCollection()
		{
		}

		public int Add(TextRange newTextRange)
		{
			// Going through List runs CollectionBase validation, which rejects null with
			// ArgumentNullException.
			return this.List.Add(newTextRange);	// add textrange to collection
		}
		/// <summary>
		/// Property to return textrange in list
		/// </summary>
		public TextRange this[int index]
		{
			get
			{
				// There is no setter, so elements are replaced only through List or GetArrayList.
				return (TextRange) this.List[index];
			}
		}

		/// <summary>
		/// Return access to list
		/// </summary>
		public ArrayList GetArrayList()
		{
			// InnerList is the live backing list, so changes made through it skip CollectionBase's
			// validation and hooks.
			return this.InnerList;
		}

        public override string ToString()
        {
            string output = "";

            foreach (object o in List)
            {
                // Ranges are joined in list order, so "Hello " followed by "world" yields "Hello
                // world".
                TextRange item = o as TextRange;
                output += item.ToString();
            }
            
            return output;
        }
    }

	public class Break : TextRange
	{
        public Break(OfficeComponent parent)
            : base(parent)
        { }

        public Break() : this(null)
        {
        }

        /// <summary>
        /// A break counts as empty whatever TextRangeContent holds.
        /// </summary>
        public override bool IsEmpty()
        {
            return true;
        }
    }

	public class LinkRange : TextRange
	{
		/// <summary>
		/// A new link has an empty URL, so IsEmpty holds until text or a URL is set.
		/// </summary>
		private string _URL="";

        public LinkRange(OfficeComponent parent) 
            : base(parent)
		{
		}

        public LinkRange()
            : this(null)
        {
        }

        public LinkRange(OfficeComponent parent, string s, string url) : this(parent)
        {
            TextRangeContent = s;
            URL = url;
        }

        /// <summary>
        /// Written as an XML attribute named URL.
        /// </summary>
        [XmlAttribute]
        public string URL
        {
            get
            {
                return _URL;
            }
            set
            {
                _URL = value;
            }
        }

        public override bool IsEmpty()
        {
            // A link with whitespace-only text is still non-empty when its URL has any non-space
            // character, and the other way round.
            if (TextRangeContent.Trim().Length > 0 || URL.Trim().Length > 0)
                return false;

            return true;
        }
    }
}
