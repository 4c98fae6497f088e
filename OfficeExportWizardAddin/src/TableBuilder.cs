namespace OfficeExportWizardAddin
{
	/// <summary>
	/// Builds a table row by row.
	/// </summary>
	public class TableBuilder
	{
		Table _theTable = null;
		TableRow _currentRow = null;
		/// <summary>
		/// A cell made by NextCell but not yet attached. It is kept between calls so a header type
		/// set on it carries into AddCell.
		/// </summary>
		TableData _nextCell = null;

		public TableBuilder (OfficeComponent parent)
		{
			// StartNewRow must be called before the first AddCell, since the current row is null
			// until then.
			_theTable = new Table (parent);
		}

		public Table TheTable { get { return _theTable; }}

		/// <summary>
		/// Construct a new table row to be populated by AddCell method
		/// </summary>
		public void StartNewRow ()
		{
			// a new row to put table cells into ...
			_currentRow  = new TableRow (TheTable);
			// ... and make it part of the table
			TheTable.BodyRows.Add (_currentRow);
		}

		/// <summary>
		/// Construct a new table cell
		/// </summary>
		public TableData NextCell ()
		{
			if (_nextCell == null)
			{
				_nextCell = new TableData (_currentRow);
			}
			return _nextCell;
		}

		/// <summary>
		/// Populate a new table cell and put it in the current table row. 
		/// Both elements are constructed if necessary.
		/// </summary>
		public void AddCell (OfficePart body, int rowspan, int colspan)
		{
			// get a new cell or use a blank one left over from the last row
			NextCell();
			// add data to the blank cell
			_nextCell.Part = body;
			_nextCell.RowSpan = rowspan;
			_nextCell.ColSpan = colspan;
			// attach it to the current row
			_currentRow.RowData.Add (_nextCell);
			// set up for the next cell construction
			_nextCell = null;
		}

		/// <summary>
		/// The same, for a header cell of its row or its column
		/// </summary>
		public void AddCell (OfficePart body, int rowspan, int colspan, TableData.HeaderType headerType)
		{
			// The header is set on the pending cell before AddCell fills, attaches and clears it.
			NextCell().Header = headerType;
			AddCell(body, rowspan, colspan);
		}
	}
}
