using System;
using System.Xml.Serialization;

namespace OfficeExportWizardAddin
{
	// This class containts a small box in a chart; it has some content

    // this is not used as a container of an ordered-style list anymore...
	[XmlInclude(typeof(IntegerDataItem) )]
	[XmlInclude(typeof(RealDataItem) )]
	[XmlInclude(typeof(StringDataItem) )]
	[XmlInclude(typeof(BooleanDataItem) )]
	public class DataItem
	{
		/// <summary>
		/// Content is null only after the base constructor; each subclass sets a value of its own
		/// type.
		/// </summary>
		public object Content = null;
		private bool _isHeader = false;

		private string _id = null;

		private string _headers = "";

		string _abbr="";


		private static uint _currentID = 0;
		
		

		
		public DataItem()
		{
			Content = null;
		}

		/// <summary>
		/// null becomes an empty string item, and float or double become a double. Any other type
		/// returns null, with no IsHeader set.
		/// </summary>
		public static DataItem DataItemFactory( object arg, bool isHeader )
		{
			DataItem retval;

			if ( arg == null)
				retval = new StringDataItem("");
			else if ( arg is string)
				retval = new StringDataItem((string)arg);
			else if ( arg is int)
				retval = new IntegerDataItem( (int)arg );
			else if ( arg is bool)
				retval = new BooleanDataItem( (bool)arg );
			else if ( arg is float || arg is double )
				retval = new RealDataItem(Convert.ToDouble(arg));
			else
				retval = null;

			if ( retval != null)
				retval.IsHeader = isHeader;

			return retval;
		}

		
		public override string ToString()
		{
			return Content.ToString();
		}

		public virtual bool IsEmpty()
		{
			if ( Content == null )
				return true;

			return false;
		}

		[XmlAttribute]
		public bool IsHeader
		{
			get
			{
				return _isHeader;
			}
			set
			{
				_isHeader = value;
			}
		}

        // Make this ID unique, being sure that it starts with an alphabetic charater
        [XmlAttribute]
        public string id
        {
            get
            {
                // The id is made on first read and then kept, so its number follows read order,
                // not creation order.
                if (_id == null)
                {
                    _id = NextID;
                }
                return _id;
            }
            set
            {
                _id = value;
            }
        }

		/// <summary>
		/// Every read consumes a number: "ID0", "ID1", ... The letter prefix keeps ids valid as XML
		/// ids.
		/// </summary>
		public static string NextID
		{
			get
			{
				return "ID" + _currentID++;
			}
		}

		/// <summary>
		/// Space-separated ids of the header items this cell belongs to; Chart appends the category
		/// id, then the series label id.
		/// </summary>
		[XmlAttribute]
		public string headers
		{
			get
			{
				return _headers;
			}
			set
			{
				_headers = value;
			}
				
		}

		[XmlAttribute]
		public string abbr
		{
			get
			{
				return _abbr;
			}
			set
			{
				_abbr = value;
			}
			
		}

	}

	// useful subclass of DataItem:  it has an integer as content
	public class IntegerDataItem : DataItem
	{
		public IntegerDataItem( int x )
		{
			Content = x;
		}
		
		public IntegerDataItem () 
		{
			Content = 0;
		}

	}


	// useful subclass of DataItem:  it has an string as content

	public class StringDataItem : DataItem
	{
		public StringDataItem( string s )
		{
			Content = s;
		}
		
		public StringDataItem () 
		{
			Content = "";
		}

		/// <summary>
		/// Empty when Content is null or "".
		/// </summary>
		public override bool IsEmpty()
		{
			if ( Content == null  )
				return true;

			if (((string)Content).Length > 0)
				return false;

			return true;
		}
	}

	// useful subclass of DataItem:  it has noninteger numbric content

	public class RealDataItem : DataItem
	{
		public RealDataItem( double d )
		{
			Content = d;
		}
		
		public RealDataItem () 
		{
			Content = 0.0;
		}
	}

	// useful subclass of DataItem:  it has an boolean as content

	public class BooleanDataItem : DataItem
	{
		public BooleanDataItem( bool b )
		{
			Content = b;
		}
		
		public BooleanDataItem () 
		{
			Content = false;
		}
	}

}
