using System.Collections;
using System.Xml.Serialization;


namespace OfficeExportWizardAddin
{
	// a specialized Office document will have a particular collection of Possible OfficeParts, related to the the type of Document derived from OfficeDocument

	[XmlInclude(typeof(Presentation))]
	[XmlInclude(typeof(WordDocument))]
	[XmlInclude(typeof(Spreadsheet))]

	public abstract class OfficeDocument : OfficeParts, IHasComponentCollection
	{
		
		private Hashtable _styles = new Hashtable(); // string, style pairs

		// Documents can have meta-info
		// but the grouping of this cannot be include in the collection below: because it would break teh XSLT...
		private MetaInfo _meta = null;
		
		// Documents also have contents

		
		
		public OfficeDocument(OfficeComponent parent)
			:base(parent)
		{
			// if not parent specified, then creation a new one not associated with anything
			// also, to try and be type-safe, this document shares the parent 
			Meta = new MetaInfo( (OfficeComponent) this );

            DocumentContent = new OfficePartCollection();
		}

        public OfficeDocument() :
            this(null)
        {
            // overloadable constructor
        }

        public OfficeDocument(OfficeComponent parent, MetaInfo m)
            : base(parent)
        {
            // overloadable constructor
            Meta = m;
            DocumentContent = new OfficePartCollection();
        }

		public override bool IsEmpty()
		{
			foreach ( OfficePart op in DocumentContent )
				if ( !op.IsEmpty() )
					return false;

			return true;
		}


		public TextStyle GetStyle( string s )
		{
			// Returns null for an unknown name.
			return (TextStyle)_styles[s];
		}

		public void AddStyle( string s, TextStyle t )
		{
			// Hashtable.Add throws ArgumentException if the name is already present; remove first
			// to replace a style.
			_styles.Add ( s, t );
		}

		public void RemoveStyle( string s )
		{
			_styles.Remove ( s );
		}

		/// <summary>
		/// Styles are not serialized with the document.
		/// </summary>
		[XmlIgnore]
		public ICollection Styles
		{
			get
			{
				return _styles.Values;
			}
		}

		public MetaInfo Meta
		{
			get
			{
				return _meta;
			}
			set
			{
				_meta = value;
				if (_meta != null)
					_meta.Parent  = this;
			}
		}
		
		/// <summary>
		/// Same list as Content; ignored here so the content is serialized only once.
		/// </summary>
		[XmlIgnore]
		public OfficePartCollection DocumentContent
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

		// XSL transform needs access to this collection IN specific ways
		[XmlIgnore]
		public ArrayList Collection
		{
			get
			{
				return DocumentContent.GetArrayList();
			}
		}

		// the processed XML of this document (RawToProcessedXML.xslt), made once per save
		private byte[] _processedXML = null;

		// writes a page of the published document into output (then closed), through the stylesheet of transform;
		// a save begins with the intro index, so the document is serialized afresh there
		public void Transform(Transforms transform, System.Xml.Xsl.XsltArgumentList args, System.IO.Stream output)
		{
			// Processed XML is made on the first call and remade whenever the intro index is
			// written. Other pages reuse it, so within a save they must follow the intro index to
			// see current content.
			if (_processedXML == null || transform == Transforms.ProcessedToIntroIndex)
				_processedXML = Stylesheets.Process(this);
			Stylesheets.Apply(transform, _processedXML, args, output);
		}

	}
}
