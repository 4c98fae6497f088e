// Stand-in for Microsoft.Office.Interop.Graph (MS Graph, the chart OLE server): only the datasheet reading
// the add-in does (Chart.Application.DataSheet.Cells).
//
// Convention of the stand-in: real documents keep a chart's data as binary OLE data. Here the data is a small
// text table, as MS Graph's datasheet shows it: rows separated by newlines, cells by tabs; the first row holds
// the categories (its first cell, the corner, is empty), then one row per series, its name first, then its values.
// The Word stand-in reads it from the hex of an embedded object's {\*\objdata ...} group.
using System;

namespace Microsoft.Office.Interop.Graph
{
	public class Chart
	{
		private Application _application;

		/// <summary>A chart whose datasheet holds the given tab/newline text table.</summary>
		public Chart(string dataSheetText)
		{
			_application = new Application(new DataSheet(dataSheetText));
		}

		public Application Application
		{
			get { return _application; }
		}
	}

	public class Application
	{
		private DataSheet _dataSheet;

		internal Application(DataSheet dataSheet)
		{
			_dataSheet = dataSheet;
		}

		public DataSheet DataSheet
		{
			get { return _dataSheet; }
		}
	}

	public class DataSheet
	{
		private string[][] _rows;

		internal DataSheet(string text)
		{
			string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').TrimEnd('\n').Split('\n');
			_rows = new string[lines.Length][];
			for (int i = 0; i < lines.Length; i++)
				_rows[i] = lines[i].Split('\t');
		}

		/// <summary>All the cells of the datasheet.</summary>
		public Range Cells
		{
			get { return new Range(this, 0, 0); }
		}

		internal string CellText(int row, int col)
		{
			if (row < 0 || row >= _rows.Length || col < 0 || col >= _rows[row].Length)
				return "";
			return _rows[row][col].Trim();
		}
	}

	public class Range
	{
		private DataSheet _sheet;
		private int _row, _col;

		internal Range(DataSheet sheet, int row, int col)
		{
			_sheet = sheet;
			_row = row;
			_col = col;
		}

		/// <summary>The cell at RowIndex, ColumnIndex (from 1) of this range.</summary>
		public object get_Item(object RowIndex, object ColumnIndex)
		{
			return new Range(_sheet, _row + Convert.ToInt32(RowIndex) - 1, _col + Convert.ToInt32(ColumnIndex) - 1);
		}

		/// <summary>The cell's value: a number when it reads as one, else its text (null when empty).</summary>
		public object Value
		{
			get
			{
				string text = _sheet.CellText(_row, _col);
				double number;
				if (text == "")
					return null;
				if (double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
					return number;
				return text;
			}
		}
	}
}
