/*
 * Models a table as rows of cells, each cell wrapping at most one part, with row span, column span
 * and a header kind written as XML attributes. Emptiness bubbles up: a cell is empty when it has
 * no part or its part is empty, a row when every cell is, and a table when every row is. TableData
 * makes itself the Parent of any part it is given, while the two ArrayList subclasses only add
 * typed indexers.
 */
namespace OfficeExportWizardAddin
{
	using System;
	using System.Xml;
    using System.Xml.Serialization;
	using System.Collections;

	public class Table : OfficePart
	{


		/// <summary>
		/// Rows are added to this field directly; nothing in this class sets their Parent.
		/// </summary>
		public TableRowCollection BodyRows;
		

        public Table()
            : this(null)
        {
        }
        
		public Table(OfficeComponent parent) : base(parent)
        {

			BodyRows = new TableRowCollection();

		}

        /// <summary>
        /// A table with no rows counts as empty.
        /// </summary>
        public override bool IsEmpty()
        {
            foreach (TableRow ThisRow in BodyRows)
            {
                if (!ThisRow.IsEmpty())
                    return false;
            }
            return true;
        }

     }

	public class TableRow : OfficePart
	{
		public TableDataCollection RowData;

        public TableRow()
            : this(null)
        {
        }

        public TableRow(OfficeComponent parent)
            : base(parent)
        {

			// Cells are added to this list directly; their Parent is not set here.
			RowData = new TableDataCollection();
		}

        public override bool IsEmpty()
        {
            foreach (TableData td in RowData)
            {
                if (!td.IsEmpty())
                    return false;
            }
            return true;
        }
	}

	public class TableData : OfficePart
	{
        // a header cell heads its row or its column
        public enum HeaderType { None, Row, Column };

        private OfficePart _part;
        private HeaderType _header = HeaderType.None;

        /// <summary>
        /// Every constructor except the four-argument one sets both spans to 1.
        /// </summary>
        [XmlAttribute]
        public int RowSpan;
        
        [XmlAttribute]
        public int ColSpan;

        public TableData()
            : this(null, null)
        {
        }

        public TableData(OfficeComponent parent)
            : this(parent, null, 1, 1)
        {
        }

        public TableData(OfficeComponent parent, OfficePart thePart)
            : this(parent, thePart, 1, 1)
        {}
        
        public TableData(OfficeComponent parent, OfficePart thePart, int rowspan, int colspan)
            : base(parent)
        {
            Part = thePart;
            if (Part != null)
            {
                Part.Parent = this;
            }
            RowSpan = rowspan;
            ColSpan = colspan;
        }

        public OfficePart Part
        {
            get
            {
                return _part;
            }
            // Assigning null clears the cell without touching the old part's Parent.
            set
            {
                _part = value;
                if (_part != null)
                {
                    _part.Parent = this;
                }
            }
        }

        /// <summary>
        /// Serialized under the attribute name HeaderType rather than Header.
        /// </summary>
        [XmlAttribute("HeaderType")]
        public HeaderType Header
        {
            get
            {
                return _header;
            }
            set
            {
                _header = value;
            }
        }

        public override bool IsEmpty()
        {
            // Spans and header kind play no part here: only the wrapped part decides.
            return _part == null || _part.IsEmpty();
        }

	}

	public class TableRowCollection : ArrayList
	{
        public TableRowCollection()
        {
        }

		/// <summary>
		/// Hides ArrayList's object indexer; reading an element that is not a TableRow throws
		/// InvalidCastException, while the inherited Add still accepts any object.
		/// </summary>
		public TableRow this[Int32 i]
		{
			get{ return (TableRow) base[i]; }
			set{ base[i]=value; }
		}

	}

	public class TableDataCollection : ArrayList 
	{

       public TableDataCollection()
       {
       }

        // hides the base class [] to be a TableData type
		public TableData this[Int32 i]
		{
			// Same rule as the row indexer: a non-TableData element throws InvalidCastException on
			// read.
			get{ return (TableData) base[i]; }
			set{ base[i]=value; }
		}
   }
    
}
