// Stand-in for Microsoft.Office.Interop.Excel (the Excel primary interop assembly): only the members the
// add-in calls, named as the real assembly names them. A workbook is an .xml file read by XmlSerializer
// straight into these classes (Workbooks.Open), written back by Workbook.Save():
//   <Workbook>
//     <Worksheet Name="Sales">
//       <Cell Ref="A1" Text="Region" />                    cells with their text
//       <Merge Ref="A1:C1" />                              merged areas
//       <ChartObject Name="Chart 1" TopLeft="E2">          charts on the sheet
//         <Chart Name="Sales chart"><Series Name="North" XValues="Q1;Q2" Values="10;20" /></Chart>
//       </ChartObject>
//       <Shape Name="Picture 1" Type="msoPicture" Picture="logo.png" TopLeft="E12" AlternativeText="" />
//       <Shape Name="Comment 1" Type="msoComment" TopLeft="B3" Text="Checked by ..." />
//     </Worksheet>
//     <Chart Name="Chart sheet">...</Chart>                 chart sheets, in sheet order
//   </Workbook>
// Shape Text is the text frame's (and a text effect's) text; Picture names an image file beside the .xml;
// a Shape of type msoEmbeddedOLEObject holds <OLEFormat ProgId="Excel.Chart.8"><Chart>..</Chart></OLEFormat>.
// A series without XValues takes the first series' categories.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using Microsoft.Office.Core;
using OfficeStandIn;

namespace Microsoft.Office.Interop.Excel
{
	public enum XlReferenceStyle { xlA1, xlR1C1 }

	public enum XlPictureAppearance { xlScreen, xlPrinter }

	public enum XlCopyPictureFormat { xlPicture, xlBitmap }

	public interface _Application
	{
		void Goto(object Reference, object Scroll);
	}

	public interface _Chart
	{
		object Parent { get; }
		Application Application { get; }
		void Activate();
	}

	public class Application : _Application
	{
		private Workbooks _workbooks;
		private CommandBars _commandBars = new CommandBars();

		public Application()
		{
			_workbooks = new Workbooks(this);
		}

		public Workbooks Workbooks
		{
			get { return _workbooks; }
		}

		public Workbook ActiveWorkbook
		{
			get { return _workbooks.Count == 0 ? null : _workbooks.Last; }
		}

		public CommandBars CommandBars
		{
			get { return _commandBars; }
		}

		/// <summary>Brings the range's sheet forward and selects the range.</summary>
		public void Goto(object Reference, object Scroll)
		{
			Range range = (Range)Reference;
			range.Worksheet.Activate();
			range.Worksheet.Workbook.SelectedRange = range;
		}
	}

	public class Workbooks : IEnumerable
	{
		private Application _app;
		private List<Workbook> _books = new List<Workbook>();

		internal Workbooks(Application app)
		{
			_app = app;
		}

		public Workbook Open(string Filename)
		{
			Workbook book = XmlOfficeFile.Load<Workbook>(Filename);
			book.Bind(_app, Filename);
			_books.Add(book);
			return book;
		}

		public int Count
		{
			get { return _books.Count; }
		}

		internal Workbook Last
		{
			get { return _books[_books.Count - 1]; }
		}

		public IEnumerator GetEnumerator()
		{
			return _books.GetEnumerator();
		}
	}

	[XmlRoot("Workbook")]
	public class Workbook
	{
		[XmlElement("Worksheet", typeof(Worksheet)), XmlElement("Chart", typeof(Chart))]
		public ArrayList SheetList = new ArrayList();

		private Application _app;
		private string _fullName;
		private bool _saved = true;
		internal object ActiveSheetObject;
		internal Range SelectedRange;

		internal void Bind(Application app, string path)
		{
			_app = app;
			_fullName = path;
			foreach (object sheet in SheetList)
			{
				if (sheet is Worksheet)
					((Worksheet)sheet).Bind(this);
				else
					((Chart)sheet).Bind(this, this);
			}
			if (SheetList.Count > 0)
				ActiveSheetObject = SheetList[0];
		}

		[XmlIgnore]
		public Application Application
		{
			get { return _app; }
		}

		[XmlIgnore]
		public string FullName
		{
			get { return _fullName; }
		}

		[XmlIgnore]
		public Sheets Sheets
		{
			get { return new Sheets(SheetList); }
		}

		[XmlIgnore]
		public bool Saved
		{
			get { return _saved; }
			set { _saved = value; }
		}

		/// <summary>Writes the workbook back to its .xml file.</summary>
		public void Save()
		{
			XmlOfficeFile.Save(this, _fullName);
			_saved = true;
		}
	}

	/// <summary>The workbook's sheets in order: Worksheet and Chart (chart sheet) objects.</summary>
	public class Sheets : IEnumerable
	{
		private ArrayList _sheets;

		internal Sheets(ArrayList sheets)
		{
			_sheets = sheets;
		}

		public int Count
		{
			get { return _sheets.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return _sheets.GetEnumerator();
		}
	}

	public class Worksheet
	{
		[XmlAttribute]
		public string Name = "";

		[XmlElement("Cell")]
		public List<Range> CellList = new List<Range>();

		[XmlElement("Merge")]
		public List<Range> MergeList = new List<Range>();

		[XmlElement("ChartObject")]
		public List<ChartObject> ChartObjectList = new List<ChartObject>();

		[XmlElement("Shape")]
		public List<Shape> ShapeList = new List<Shape>();

		private Workbook _book;

		internal void Bind(Workbook book)
		{
			_book = book;
			foreach (Range r in CellList)
				r.Bind(this);
			foreach (Range r in MergeList)
				r.Bind(this);
			foreach (ChartObject co in ChartObjectList)
				co.Bind(this);
			foreach (Shape s in ShapeList)
				s.Bind(this);
		}

		internal Workbook Workbook
		{
			get { return _book; }
		}

		[XmlIgnore]
		public Application Application
		{
			get { return _book.Application; }
		}

		public void Activate()
		{
			_book.ActiveSheetObject = this;
		}

		/// <summary>From the first to the last row and column holding a cell or a merged area.</summary>
		[XmlIgnore]
		public Range UsedRange
		{
			get
			{
				int r1 = int.MaxValue, c1 = int.MaxValue, r2 = 0, c2 = 0;
				List<Range> all = new List<Range>(CellList);
				all.AddRange(MergeList);
				foreach (Range r in all)
				{
					r1 = Math.Min(r1, r.Row);
					c1 = Math.Min(c1, r.Column);
					r2 = Math.Max(r2, r.Row + r.RowCount - 1);
					c2 = Math.Max(c2, r.Column + r.ColumnCount - 1);
				}
				if (r2 == 0)
					return new Range(this, 1, 1, 1, 1);
				return new Range(this, r1, c1, r2 - r1 + 1, c2 - c1 + 1);
			}
		}

		/// <summary>Missing: all chart objects (a ChartObjects); else the one by number or name.</summary>
		public object ChartObjects(object Index)
		{
			ChartObjects all = new ChartObjects(ChartObjectList);
			if (Index == null || Index is System.Reflection.Missing)
				return all;
			return all.Item(Index);
		}

		[XmlIgnore]
		public Shapes Shapes
		{
			get { return new Shapes(ShapeList); }
		}

		internal Range CellAt(int row, int column)
		{
			foreach (Range r in CellList)
				if (r.Row == row && r.Column == column)
					return r;
			return null;
		}
	}

	/// <summary>
	/// A block of cells. In the .xml, a Cell element (Ref "B2", Text) or a Merge element (Ref "A1:C1").
	/// </summary>
	public class Range
	{
		[XmlAttribute]
		public string Ref;

		[XmlAttribute, DefaultValue("")]
		public string Text = "";

		private Worksheet _sheet;
		private int _row = 1, _column = 1, _rows = 1, _columns = 1;
		private char _view = 'c'; // c: cells, r: rows, l: columns (what Count counts)

		public Range()
		{
		}

		internal Range(Worksheet sheet, int row, int column, int rows, int columns)
		{
			_sheet = sheet;
			_row = row;
			_column = column;
			_rows = rows;
			_columns = columns;
		}

		internal void Bind(Worksheet sheet)
		{
			_sheet = sheet;
			string[] ends = Ref.Split(':');
			ParseCell(ends[0], out _row, out _column);
			int r2 = _row, c2 = _column;
			if (ends.Length > 1)
				ParseCell(ends[1], out r2, out c2);
			_rows = r2 - _row + 1;
			_columns = c2 - _column + 1;
		}

		private static void ParseCell(string a1, out int row, out int column)
		{
			int i = 0;
			column = 0;
			a1 = a1.Replace("$", "").ToUpper();
			while (i < a1.Length && char.IsLetter(a1[i]))
				column = column * 26 + (a1[i++] - 'A' + 1);
			row = int.Parse(a1.Substring(i));
		}

		private static string ColumnName(int column)
		{
			string name = "";
			for (; column > 0; column = (column - 1) / 26)
				name = (char)('A' + (column - 1) % 26) + name;
			return name;
		}

		internal Worksheet Worksheet
		{
			get { return _sheet; }
		}

		internal int RowCount
		{
			get { return _rows; }
		}

		internal int ColumnCount
		{
			get { return _columns; }
		}

		[XmlIgnore]
		public int Row
		{
			get { return _row; }
		}

		[XmlIgnore]
		public int Column
		{
			get { return _column; }
		}

		private Range View(char view)
		{
			Range r = new Range(_sheet, _row, _column, _rows, _columns);
			r._view = view;
			return r;
		}

		[XmlIgnore]
		public Range Rows
		{
			get { return View('r'); }
		}

		[XmlIgnore]
		public Range Columns
		{
			get { return View('l'); }
		}

		[XmlIgnore]
		public Range Cells
		{
			get { return View('c'); }
		}

		[XmlIgnore]
		public int Count
		{
			get { return _view == 'r' ? _rows : _view == 'l' ? _columns : _rows * _columns; }
		}

		/// <summary>The cell at (RowIndex, ColumnIndex), counted from 1 at the range's top left.</summary>
		public object get_Item(object RowIndex, object ColumnIndex)
		{
			return new Range(_sheet, _row + Convert.ToInt32(RowIndex) - 1, _column + Convert.ToInt32(ColumnIndex) - 1, 1, 1);
		}

		private static bool IsTrue(object o)
		{
			if (o is bool)
				return (bool)o;
			if (o is MsoTriState)
				return (MsoTriState)o == MsoTriState.msoTrue || (MsoTriState)o == MsoTriState.msoCTrue;
			return true;
		}

		public string get_Address(object RowAbsolute, object ColumnAbsolute, XlReferenceStyle ReferenceStyle, object External, object RelativeTo)
		{
			string r = IsTrue(RowAbsolute) ? "$" : "", c = IsTrue(ColumnAbsolute) ? "$" : "";
			if (ReferenceStyle == XlReferenceStyle.xlR1C1)
				return "R" + _row + "C" + _column + (_rows * _columns > 1 ? ":R" + (_row + _rows - 1) + "C" + (_column + _columns - 1) : "");
			string address = c + ColumnName(_column) + r + _row;
			if (_rows * _columns > 1)
				address += ":" + c + ColumnName(_column + _columns - 1) + r + (_row + _rows - 1);
			return address;
		}

		/// <summary>The merged area holding the (top left) cell, or the cell itself.</summary>
		[XmlIgnore]
		public Range MergeArea
		{
			get
			{
				foreach (Range m in _sheet.MergeList)
					if (_row >= m._row && _row < m._row + m._rows && _column >= m._column && _column < m._column + m._columns)
						return new Range(_sheet, m._row, m._column, m._rows, m._columns);
				return new Range(_sheet, _row, _column, 1, 1);
			}
		}

		/// <summary>Puts the cells' text on the clipboard as RTF (a paragraph per row, cells tab-separated).</summary>
		public object Copy(object Destination)
		{
			RtfWriter rtf = new RtfWriter();
			string plain = "";
			for (int i = 0; i < _rows; i++)
			{
				string line = "";
				for (int j = 0; j < _columns; j++)
				{
					Range cell = _sheet.CellAt(_row + i, _column + j);
					line += (j > 0 ? "\t" : "") + (cell == null ? "" : cell.Text);
				}
				rtf.Paragraph(line, "l", "Arial", 10, 0, false, false, false, false, false, false, false);
				plain += line + "\r\n";
			}
			XmlOfficeFile.PutRtf(rtf.ToString(), plain);
			return true;
		}
	}

	public class ChartObjects : ItemList<ChartObject>
	{
		internal ChartObjects(List<ChartObject> items)
			: base(items)
		{
		}

		public ChartObject Item(object Index)
		{
			return ItemByNameOrNumber(Index, delegate(ChartObject co) { return co.Name; });
		}
	}

	public class ChartObject
	{
		[XmlAttribute]
		public string Name = "";

		[XmlAttribute]
		public string TopLeft = "A1";

		[XmlElement("Chart")]
		public Chart Chart;

		private Worksheet _sheet;

		internal void Bind(Worksheet sheet)
		{
			_sheet = sheet;
			Chart.Bind(this, sheet.Workbook);
		}

		[XmlIgnore]
		public Range TopLeftCell
		{
			get { return CellRef(_sheet, TopLeft); }
		}

		internal static Range CellRef(Worksheet sheet, string a1)
		{
			Range r = new Range();
			r.Ref = a1;
			r.Bind(sheet);
			return r;
		}
	}

	/// <summary>A chart: a chart sheet of the workbook, or the chart of a ChartObject or an embedded OLE object.</summary>
	public class Chart : _Chart
	{
		[XmlAttribute]
		public string Name = "";

		[XmlElement("Series")]
		public List<Series> SeriesList = new List<Series>();

		private object _parent;
		private Workbook _book;

		internal void Bind(object parent, Workbook book)
		{
			_parent = parent;
			_book = book;
			foreach (Series s in SeriesList)
				s.Bind(this);
		}

		/// <summary>The ChartObject holding the chart, or the workbook for a chart sheet.</summary>
		[XmlIgnore]
		public object Parent
		{
			get { return _parent; }
		}

		[XmlIgnore]
		public Application Application
		{
			get { return _book == null ? null : _book.Application; }
		}

		public void Activate()
		{
			if (_book != null)
				_book.ActiveSheetObject = _parent is Workbook ? (object)this : ((ChartObject)_parent);
		}

		/// <summary>Missing: all series (a SeriesCollection); else the one by number or name.</summary>
		public object SeriesCollection(object Index)
		{
			SeriesCollection all = new SeriesCollection(SeriesList);
			if (Index == null || Index is System.Reflection.Missing)
				return all;
			return all.Item(Index);
		}

		/// <summary>Puts a plain bar drawing of the chart on the clipboard.</summary>
		public void CopyPicture(XlPictureAppearance Appearance, XlCopyPictureFormat Format, XlPictureAppearance Size)
		{
			XmlOfficeFile.PutPicture(Draw());
		}

		internal Bitmap Draw()
		{
			string[] names = new string[SeriesList.Count];
			double[][] values = new double[SeriesList.Count][];
			for (int i = 0; i < SeriesList.Count; i++)
			{
				names[i] = SeriesList[i].Name;
				object[] v = (object[])SeriesList[i].Values;
				values[i] = new double[v.Length];
				for (int j = 0; j < v.Length; j++)
					values[i][j] = v[j] is double ? (double)v[j] : 0;
			}
			string[] categories = SeriesList.Count == 0 ? new string[0] : SeriesList[0].XValueList();
			return XmlOfficeFile.DrawChart(Name, categories, names, values, 320, 200);
		}
	}

	public class SeriesCollection : ItemList<Series>
	{
		internal SeriesCollection(List<Series> items)
			: base(items)
		{
		}

		public Series Item(object Index)
		{
			return ItemByNameOrNumber(Index, delegate(Series s) { return s.Name; });
		}
	}

	public class Series
	{
		[XmlAttribute]
		public string Name = "";

		/// <summary>The .xml's "v1;v2;..." of Values.</summary>
		[XmlAttribute("Values")]
		public string ValueList = "";

		/// <summary>The .xml's "c1;c2;..." of XValues (the categories).</summary>
		[XmlAttribute("XValues")]
		public string XValueText;

		private Chart _chart;

		internal void Bind(Chart chart)
		{
			_chart = chart;
		}

		internal string[] XValueList()
		{
			if (XValueText == null && _chart != null && _chart.SeriesList.Count > 0 && _chart.SeriesList[0] != this)
				return _chart.SeriesList[0].XValueList();
			return XmlOfficeFile.SplitList(XValueText);
		}

		/// <summary>The values, numbers as double.</summary>
		[XmlIgnore]
		public object Values
		{
			get
			{
				string[] items = XmlOfficeFile.SplitList(ValueList);
				object[] values = new object[items.Length];
				for (int i = 0; i < items.Length; i++)
					values[i] = XmlOfficeFile.ToNumber(items[i]);
				return values;
			}
		}

		/// <summary>The categories, as strings.</summary>
		[XmlIgnore]
		public object XValues
		{
			get { return (object[])XValueList(); }
		}
	}

	public class Shapes : ItemList<Shape>
	{
		internal Shapes(List<Shape> items)
			: base(items)
		{
		}

		public Shape Item(object Index)
		{
			return ItemByNameOrNumber(Index, delegate(Shape s) { return s.Name; });
		}
	}

	public class Shape
	{
		[XmlAttribute]
		public string Name = "";

		[XmlAttribute]
		public MsoShapeType Type = MsoShapeType.msoPicture;

		/// <summary>Image file beside the .xml (pictures).</summary>
		[XmlAttribute]
		public string Picture;

		/// <summary>The text of the text frame (text boxes, comments, wordart).</summary>
		[XmlAttribute]
		public string Text;

		[XmlAttribute]
		public string TopLeft = "A1";

		[XmlElement("OLEFormat")]
		public OLEFormat OLEFormat;

		/// <summary>A group's shapes.</summary>
		[XmlElement("Shape")]
		public List<Shape> Items = new List<Shape>();

		private string _alternativeText = "";
		private Worksheet _sheet;

		internal void Bind(Worksheet sheet)
		{
			_sheet = sheet;
			if (OLEFormat != null && OLEFormat.Chart != null)
				OLEFormat.Chart.Bind(this, sheet.Workbook);
			foreach (Shape s in Items)
				s.Bind(sheet);
		}

		[XmlAttribute, DefaultValue("")]
		public string AlternativeText
		{
			get { return _alternativeText; }
			set
			{
				_alternativeText = value == null ? "" : value;
				if (_sheet != null)
					_sheet.Workbook.Saved = false;
			}
		}

		[XmlIgnore]
		public Application Application
		{
			get { return _sheet.Application; }
		}

		[XmlIgnore]
		public Range TopLeftCell
		{
			get { return ChartObject.CellRef(_sheet, TopLeft); }
		}

		[XmlIgnore]
		public TextFrame TextFrame
		{
			get { return new TextFrame(Text); }
		}

		[XmlIgnore]
		public TextEffectFormat TextEffect
		{
			get { return new TextEffectFormat(Text); }
		}

		[XmlIgnore]
		public PictureFormat PictureFormat
		{
			get { return new PictureFormat(); }
		}

		[XmlIgnore]
		public GroupShapes GroupItems
		{
			get
			{
				if (Type != MsoShapeType.msoGroup)
					throw new InvalidOperationException("This shape is not a group.");
				return new GroupShapes(Items);
			}
		}

		/// <summary>Puts the shape's picture on the clipboard (its image file, chart or text drawn plainly).</summary>
		public void CopyPicture(object Appearance, object Format)
		{
			XmlOfficeFile.PutPicture(Draw());
		}

		internal Bitmap Draw()
		{
			if (Picture != null)
				return XmlOfficeFile.LoadPicture(_sheet.Workbook.FullName, Picture);
			if (OLEFormat != null && OLEFormat.Chart != null)
				return OLEFormat.Chart.Draw();
			if (Type == MsoShapeType.msoGroup && Items.Count > 0)
				return Items[0].Draw();
			return XmlOfficeFile.DrawText(Text, 200, 80);
		}
	}

	public class GroupShapes
	{
		private List<Shape> _items;

		internal GroupShapes(List<Shape> items)
		{
			_items = items;
		}

		public int Count
		{
			get { return _items.Count; }
		}
	}

	public class OLEFormat
	{
		[XmlAttribute]
		public string ProgId = "";

		/// <summary>The embedded chart's data (for Excel.Chart and MSGraph.Chart objects).</summary>
		[XmlElement("Chart")]
		public Chart Chart;

		/// <summary>The embedded object: here, its chart.</summary>
		[XmlIgnore]
		public object Object
		{
			get
			{
				if (Chart == null)
					throw new InvalidOperationException("The object has no data to give.");
				return Chart;
			}
		}
	}

	public class TextFrame
	{
		private string _text;

		internal TextFrame(string text)
		{
			_text = text == null ? "" : text;
		}

		/// <summary>Start counts from 1; a missing Start or Length means from the first / to the end.</summary>
		public Characters Characters(object Start, object Length)
		{
			int start = Start is int ? (int)Start - 1 : 0;
			start = Math.Max(0, Math.Min(start, _text.Length));
			int length = Length is int ? Math.Min((int)Length, _text.Length - start) : _text.Length - start;
			return new Characters(_text.Substring(start, length));
		}
	}

	public class Characters
	{
		private string _text;

		internal Characters(string text)
		{
			_text = text;
		}

		public string Text
		{
			get { return _text; }
		}

		public int Count
		{
			get { return _text.Length; }
		}
	}

	public class TextEffectFormat
	{
		private string _text;

		internal TextEffectFormat(string text)
		{
			_text = text;
		}

		public string Text
		{
			get { return _text; }
		}
	}

	public class PictureFormat
	{
		public float Brightness = 0.5f;
	}
}
