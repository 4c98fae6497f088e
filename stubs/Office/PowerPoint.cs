// Stand-in for Microsoft.Office.Interop.PowerPoint (the PowerPoint primary interop assembly): only the members
// the add-in calls, named as the real assembly names them. A presentation is an .xml file read by XmlSerializer
// straight into these classes (Presentations.Open), written back by Presentation.Save():
//   <Presentation HasTitleMaster="msoTrue">
//     <SlideMaster><TextStyle Type="ppTitleStyle"><Level><Font Name="Arial" Size="44" /></Level></TextStyle>..</SlideMaster>
//     <TitleMaster>...</TitleMaster>
//     <Slide Layout="ppLayoutText">
//       <Shape Name="Title 1" Type="msoPlaceholder" Placeholder="Title">      Placeholder: Title, CenterTitle,
//         <TextFrame>                                                        Body, Subtitle, Object... (in order,
//           <P Text="Agenda" IndentLevel="1">                                 they are Shapes.Placeholders)
//             <Font Name="Arial" Size="44" Bold="msoTrue" Color="#1F3864" />
//             <ParagraphFormat Alignment="ppAlignCenter"><Bullet Type="ppBulletNumbered" Style="ppBulletArabicPeriod" /></ParagraphFormat>
//           </P>
//         </TextFrame>
//       </Shape>
//       <Shape Type="msoTable"><Table><Cell Row="1" Column="1" ColSpan="2"><TextFrame>..</TextFrame></Cell>..</Table></Shape>
//       <Shape Type="msoPicture" Picture="logo.png" AlternativeText="" />   image file beside the .xml
//       <Shape Type="msoEmbeddedOLEObject"><OLEFormat ProgID="MSGraph.Chart.8">
//         <Chart><Series Name="East" XValues="Q1;Q2" Values="20;27" /></Chart></OLEFormat></Shape>   (Excel.cs's Chart)
//       <Shape Type="msoComment"><TextFrame>..</TextFrame></Shape>
//       <NotesPage><Shape Type="msoPlaceholder" Placeholder="Body"><TextFrame>..</TextFrame></Shape></NotesPage>
//     </Slide>
//   </Presentation>
// A paragraph's bullet number is counted from the paragraphs before it; a bullet without its own Font uses
// the paragraph's. Slide.Export draws the slide plainly (white page, title, text); there is no renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using Microsoft.Office.Core;
using OfficeStandIn;

namespace Microsoft.Office.Interop.PowerPoint
{
	public enum PpSlideLayout
	{
		ppLayoutTitle, ppLayoutText, ppLayoutTwoColumnText, ppLayoutTable, ppLayoutTextAndChart, ppLayoutChartAndText,
		ppLayoutOrgchart, ppLayoutChart, ppLayoutTextAndClipart, ppLayoutClipartAndText, ppLayoutTitleOnly, ppLayoutBlank,
		ppLayoutTextAndObject, ppLayoutObjectAndText, ppLayoutLargeObject, ppLayoutObject, ppLayoutTextAndMediaClip,
		ppLayoutMediaClipAndText, ppLayoutObjectOverText, ppLayoutTextOverObject, ppLayoutTextAndTwoObjects,
		ppLayoutTwoObjectsAndText, ppLayoutTwoObjectsOverText, ppLayoutFourObjects
	}

	public enum PpBulletType { ppBulletNone, ppBulletUnnumbered, ppBulletNumbered, ppBulletPicture }

	public enum PpNumberedBulletStyle
	{
		ppBulletAlphaLCPeriod, ppBulletAlphaUCPeriod, ppBulletArabicParenRight, ppBulletArabicPeriod,
		ppBulletRomanLCParenBoth, ppBulletRomanLCParenRight, ppBulletRomanLCPeriod, ppBulletRomanUCPeriod,
		ppBulletAlphaLCParenBoth, ppBulletAlphaLCParenRight, ppBulletAlphaUCParenBoth, ppBulletAlphaUCParenRight,
		ppBulletArabicParenBoth, ppBulletArabicPlain, ppBulletRomanUCParenBoth, ppBulletRomanUCParenRight,
		ppBulletArabicAlphaDash, ppBulletArabicAbjadDash, ppBulletArabicDBPlain, ppBulletArabicDBPeriod
	}

	public enum PpParagraphAlignment { ppAlignLeft, ppAlignCenter, ppAlignRight, ppAlignJustify }

	public enum PpTextStyleType { ppDefaultStyle, ppTitleStyle, ppBodyStyle }

	public class Application
	{
		private Presentations _presentations;
		private CommandBars _commandBars = new CommandBars();
		private DocumentWindow _window = new DocumentWindow();

		public Application()
		{
			_presentations = new Presentations(this);
		}

		public Presentations Presentations
		{
			get { return _presentations; }
		}

		public Presentation ActivePresentation
		{
			get { return _presentations.Count == 0 ? null : _presentations.Last; }
		}

		public CommandBars CommandBars
		{
			get { return _commandBars; }
		}

		public DocumentWindow ActiveWindow
		{
			get { return _window; }
		}
	}

	public class DocumentWindow
	{
		private View _view = new View();
		internal Shape Selected;

		public View View
		{
			get { return _view; }
		}
	}

	public class View
	{
		internal int SlideIndex = 1;

		public void GotoSlide(int Index)
		{
			SlideIndex = Index;
		}
	}

	public class Presentations : IEnumerable
	{
		private Application _app;
		private List<Presentation> _items = new List<Presentation>();

		internal Presentations(Application app)
		{
			_app = app;
		}

		public Presentation Open(string FileName)
		{
			Presentation p = XmlOfficeFile.Load<Presentation>(FileName);
			p.Bind(_app, FileName);
			_items.Add(p);
			return p;
		}

		public int Count
		{
			get { return _items.Count; }
		}

		internal Presentation Last
		{
			get { return _items[_items.Count - 1]; }
		}

		public IEnumerator GetEnumerator()
		{
			return _items.GetEnumerator();
		}
	}

	[XmlRoot("Presentation")]
	public class Presentation
	{
		[XmlAttribute, DefaultValue(MsoTriState.msoFalse)]
		public MsoTriState HasTitleMaster = MsoTriState.msoFalse;

		public Master SlideMaster = new Master();

		public Master TitleMaster;

		[XmlElement("Slide")]
		public List<Slide> SlideList = new List<Slide>();

		private Application _app;
		private string _fullName;
		private MsoTriState _saved = MsoTriState.msoTrue;

		internal void Bind(Application app, string path)
		{
			_app = app;
			_fullName = path;
			SlideMaster.Bind();
			if (TitleMaster != null)
				TitleMaster.Bind();
			for (int i = 0; i < SlideList.Count; i++)
				SlideList[i].Bind(this, i + 1);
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
		public Slides Slides
		{
			get { return new Slides(SlideList); }
		}

		[XmlIgnore]
		public MsoTriState Saved
		{
			get { return _saved; }
			set { _saved = value; }
		}

		/// <summary>Writes the presentation back to its .xml file.</summary>
		public void Save()
		{
			XmlOfficeFile.Save(this, _fullName);
			_saved = MsoTriState.msoTrue;
		}
	}

	public class Master
	{
		[XmlElement("TextStyle")]
		public List<TextStyle> StyleList = new List<TextStyle>();

		/// <summary>Every master has the three text styles, with five levels each (a missing level is as the one above).</summary>
		internal void Bind()
		{
			foreach (PpTextStyleType type in Enum.GetValues(typeof(PpTextStyleType)))
			{
				if (StyleList.Find(delegate(TextStyle ts) { return ts.Type == type; }) == null)
				{
					TextStyle ts = new TextStyle();
					ts.Type = type;
					StyleList.Add(ts);
				}
			}
			foreach (TextStyle ts in StyleList)
				while (ts.LevelList.Count < 5)
					ts.LevelList.Add(ts.LevelList.Count == 0 ? new TextStyleLevel() : ts.LevelList[ts.LevelList.Count - 1]);
		}

		[XmlIgnore]
		public TextStyles TextStyles
		{
			get { return new TextStyles(StyleList); }
		}
	}

	public class TextStyles : ItemList<TextStyle>
	{
		internal TextStyles(List<TextStyle> items)
			: base(items)
		{
		}

		public TextStyle Item(PpTextStyleType Type)
		{
			return _items.Find(delegate(TextStyle ts) { return ts.Type == Type; });
		}
	}

	public class TextStyle
	{
		[XmlAttribute]
		public PpTextStyleType Type;

		[XmlElement("Level")]
		public List<TextStyleLevel> LevelList = new List<TextStyleLevel>();

		[XmlIgnore]
		public TextStyleLevels Levels
		{
			get { return new TextStyleLevels(LevelList); }
		}
	}

	public class TextStyleLevels : ItemList<TextStyleLevel>
	{
		internal TextStyleLevels(List<TextStyleLevel> items)
			: base(items)
		{
		}
	}

	public class TextStyleLevel
	{
		public Font Font = new Font();
	}

	public class Font
	{
		[XmlAttribute]
		public string Name = "Arial";

		[XmlAttribute]
		public float Size = 18;

		[XmlAttribute, DefaultValue(MsoTriState.msoFalse)]
		public MsoTriState Bold = MsoTriState.msoFalse;

		[XmlAttribute, DefaultValue(MsoTriState.msoFalse)]
		public MsoTriState Italic = MsoTriState.msoFalse;

		[XmlAttribute, DefaultValue(MsoTriState.msoFalse)]
		public MsoTriState Underline = MsoTriState.msoFalse;

		[XmlAttribute, DefaultValue(MsoTriState.msoFalse)]
		public MsoTriState Shadow = MsoTriState.msoFalse;

		[XmlAttribute, DefaultValue(MsoTriState.msoFalse)]
		public MsoTriState Emboss = MsoTriState.msoFalse;

		[XmlAttribute, DefaultValue(MsoTriState.msoFalse)]
		public MsoTriState Subscript = MsoTriState.msoFalse;

		[XmlAttribute, DefaultValue(MsoTriState.msoFalse)]
		public MsoTriState Superscript = MsoTriState.msoFalse;

		/// <summary>The .xml's "#RRGGBB" of Color.</summary>
		[XmlAttribute("Color"), DefaultValue("#000000")]
		public string ColorText = "#000000";

		[XmlIgnore]
		public ColorFormat Color
		{
			get { return new ColorFormat(XmlOfficeFile.ToOfficeRGB(ColorText)); }
		}
	}

	public class ColorFormat
	{
		private int _rgb;

		internal ColorFormat(int rgb)
		{
			_rgb = rgb;
		}

		/// <summary>Red in the low byte, then green, then blue.</summary>
		public int RGB
		{
			get { return _rgb; }
		}
	}

	public class Slides : ItemList<Slide>
	{
		internal Slides(List<Slide> items)
			: base(items)
		{
		}

		public Slide Item(object Index)
		{
			return _items[Convert.ToInt32(Index) - 1];
		}
	}

	/// <summary>Some slides; a slide's NotesPage is one, holding its notes page.</summary>
	public class SlideRange : ItemList<Slide>
	{
		internal SlideRange(List<Slide> items)
			: base(items)
		{
		}
	}

	public class Slide
	{
		[XmlAttribute]
		public PpSlideLayout Layout = PpSlideLayout.ppLayoutText;

		[XmlElement("Shape")]
		public List<Shape> ShapeList = new List<Shape>();

		/// <summary>The notes page: a slide whose shapes hold the speaker notes.</summary>
		[XmlElement("NotesPage")]
		public Slide NotesSlide;

		private Presentation _presentation;
		private int _index;

		internal void Bind(Presentation presentation, int index)
		{
			_presentation = presentation;
			_index = index;
			foreach (Shape s in ShapeList)
				s.Bind(this, presentation);
			if (NotesSlide != null)
				NotesSlide.Bind(presentation, index);
		}

		[XmlIgnore]
		public int SlideIndex
		{
			get { return _index; }
		}

		[XmlIgnore]
		public Shapes Shapes
		{
			get { return new Shapes(ShapeList); }
		}

		[XmlIgnore]
		public SlideRange NotesPage
		{
			get
			{
				List<Slide> notes = new List<Slide>();
				if (NotesSlide != null)
					notes.Add(NotesSlide);
				return new SlideRange(notes);
			}
		}

		/// <summary>
		/// Draws the slide plainly at ScaleWidth x ScaleHeight pixels: a white page, its title, then the text
		/// of its visible shapes and tables, its pictures and charts below; saved as FilterName ("png", "jpg", "gif", "bmp").
		/// </summary>
		public void Export(string FileName, string FilterName, int ScaleWidth, int ScaleHeight)
		{
			float scale = ScaleWidth / 720f;
			using (Bitmap bmp = new Bitmap(ScaleWidth, ScaleHeight))
			using (Graphics g = Graphics.FromImage(bmp))
			using (System.Drawing.Font title = new System.Drawing.Font(FontFamily.GenericSansSerif, 28 * scale, FontStyle.Bold, GraphicsUnit.Pixel))
			using (System.Drawing.Font body = new System.Drawing.Font(FontFamily.GenericSansSerif, 18 * scale, GraphicsUnit.Pixel))
			{
				g.Clear(System.Drawing.Color.White);
				float y = 20 * scale;
				Shapes shapes = Shapes;
				Shape titleShape = shapes.HasTitle == MsoTriState.msoTrue ? shapes.Title : null;
				if (titleShape != null && titleShape.Visible == MsoTriState.msoTrue)
					y = DrawLines(g, titleShape.TextFrame, title, 30 * scale, y, ScaleWidth, scale) + 10 * scale;
				List<Bitmap> pictures = new List<Bitmap>();
				foreach (Shape s in ShapeList)
				{
					if (s == titleShape || s.Visible != MsoTriState.msoTrue)
						continue;
					if (s.TextFrame != null)
						y = DrawLines(g, s.TextFrame, body, 40 * scale, y, ScaleWidth, scale);
					if (s.Table != null)
						for (int r = 1; r <= s.Table.Rows.Count; r++)
						{
							string row = "";
							for (int c = 1; c <= s.Table.Columns.Count; c++)
								if ((c == 1 || s.Table.Cell(r, c) != s.Table.Cell(r, c - 1)) && (r == 1 || s.Table.Cell(r, c) != s.Table.Cell(r - 1, c)))
									row += s.Table.Cell(r, c).TextFrame.TextRange.Text + "    ";
							g.DrawString(row, body, Brushes.Black, 40 * scale, y);
							y += body.GetHeight(g) + 4 * scale;
						}
					if (s.Picture != null || s.OLEFormat != null || s.TextEffect != null || s.Type == MsoShapeType.msoGroup)
						pictures.Add(s.Draw());
				}
				// the pictures side by side below the text, scaled to fit
				float x = 40 * scale, room = ScaleHeight - y - 10 * scale;
				foreach (Bitmap p in pictures)
				{
					float f = Math.Min(room / p.Height, (ScaleWidth - 40 * scale) / pictures.Count / p.Width);
					if (f > 0)
						g.DrawImage(p, x, y, p.Width * f, p.Height * f);
					x += p.Width * f + 10 * scale;
					p.Dispose();
				}
				ImageFormat format = ImageFormat.Png;
				switch ((FilterName == null ? "" : FilterName).ToLower())
				{
					case "jpg": format = ImageFormat.Jpeg; break;
					case "gif": format = ImageFormat.Gif; break;
					case "bmp": format = ImageFormat.Bmp; break;
				}
				bmp.Save(FileName, format);
			}
		}

		private static float DrawLines(Graphics g, TextFrame frame, System.Drawing.Font font, float x, float y, int width, float scale)
		{
			if (frame == null)
				return y;
			foreach (TextRange p in frame.ParagraphList)
			{
				BulletFormat bullet = p.ParagraphFormat.Bullet;
				string style = bullet.Style.ToString(), mark = bullet.Type == PpBulletType.ppBulletNone ? "" : "\u2022 ";
				if (bullet.Type == PpBulletType.ppBulletNumbered)
					mark = (style.Contains("AlphaLC") ? ((char)('a' + (bullet.Number - 1) % 26)).ToString()
						: style.Contains("AlphaUC") ? ((char)('A' + (bullet.Number - 1) % 26)).ToString() : bullet.Number.ToString()) + ". ";
				float indent = x + (p.IndentLevel - 1) * 30 * scale;
				RectangleF box = new RectangleF(indent, y, width - indent - 20 * scale, 1000);
				g.DrawString(mark + p.Text, font, Brushes.Black, box);
				y += g.MeasureString(mark + p.Text, font, (int)box.Width).Height + 4 * scale;
			}
			return y;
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

		/// <summary>msoTrue when the slide has a Title or CenterTitle placeholder.</summary>
		public MsoTriState HasTitle
		{
			get { return Title != null ? MsoTriState.msoTrue : MsoTriState.msoFalse; }
		}

		public Shape Title
		{
			get { return _items.Find(delegate(Shape s) { return s.Placeholder == "Title" || s.Placeholder == "CenterTitle"; }); }
		}

		public Placeholders Placeholders
		{
			get { return new Placeholders(_items.FindAll(delegate(Shape s) { return s.Placeholder != null; })); }
		}
	}

	public class Placeholders : ItemList<Shape>
	{
		internal Placeholders(List<Shape> items)
			: base(items)
		{
		}

		public Shape Item(int Index)
		{
			return _items[Index - 1];
		}
	}

	public class Shape
	{
		[XmlAttribute]
		public string Name = "";

		[XmlAttribute]
		public MsoShapeType Type = MsoShapeType.msoAutoShape;

		/// <summary>The placeholder it is (Title, CenterTitle, Body, Subtitle, Object...), none when absent.</summary>
		[XmlAttribute]
		public string Placeholder;

		/// <summary>Image file beside the .xml (pictures).</summary>
		[XmlAttribute]
		public string Picture;

		[XmlAttribute, DefaultValue(MsoTriState.msoTrue)]
		public MsoTriState Visible = MsoTriState.msoTrue;

		public TextFrame TextFrame;

		public Table Table;

		public OLEFormat OLEFormat;

		public TextEffectFormat TextEffect;

		/// <summary>A group's shapes.</summary>
		[XmlElement("Shape")]
		public List<Shape> Items = new List<Shape>();

		private string _alternativeText = "";
		private object _parent;
		private Presentation _presentation;

		internal void Bind(object parent, Presentation presentation)
		{
			_parent = parent;
			_presentation = presentation;
			if (TextFrame != null)
				TextFrame.Bind();
			if (Table != null)
				Table.Bind(this, presentation);
			if (OLEFormat != null && OLEFormat.Chart != null)
				OLEFormat.Chart.Bind(this, null);
			foreach (Shape s in Items)
				s.Bind(this, presentation);
		}

		[XmlAttribute, DefaultValue("")]
		public string AlternativeText
		{
			get { return _alternativeText; }
			set
			{
				_alternativeText = value == null ? "" : value;
				if (_presentation != null)
					_presentation.Saved = MsoTriState.msoFalse;
			}
		}

		/// <summary>The slide (or table, or group) the shape is on.</summary>
		[XmlIgnore]
		public object Parent
		{
			get { return _parent; }
		}

		[XmlIgnore]
		public Application Application
		{
			get { return _presentation.Application; }
		}

		[XmlIgnore]
		public MsoTriState HasTextFrame
		{
			get { return TextFrame != null ? MsoTriState.msoTrue : MsoTriState.msoFalse; }
		}

		[XmlIgnore]
		public MsoTriState HasTable
		{
			get { return Table != null ? MsoTriState.msoTrue : MsoTriState.msoFalse; }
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

		public void Select(MsoTriState Replace)
		{
			Application.ActiveWindow.Selected = this;
		}

		/// <summary>Puts the shape on the clipboard as a picture (its image file, its chart or its text drawn plainly).</summary>
		public void Copy()
		{
			XmlOfficeFile.PutPicture(Draw());
		}

		internal Bitmap Draw()
		{
			if (Picture != null)
				return XmlOfficeFile.LoadPicture(_presentation.FullName, Picture);
			if (OLEFormat != null && OLEFormat.Chart != null)
				return OLEFormat.Chart.Draw();
			if (Type == MsoShapeType.msoGroup && Items.Count > 0)
				return Items[0].Draw();
			if (TextEffect != null)
				return XmlOfficeFile.DrawText(TextEffect.Text, 240, 80);
			return XmlOfficeFile.DrawText(TextFrame == null ? "" : TextFrame.TextRange.Text, 240, 120);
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

	public class PictureFormat
	{
		public float Brightness = 0.5f;
	}

	public class TextEffectFormat
	{
		[XmlAttribute]
		public string Text = "";
	}

	public class OLEFormat
	{
		[XmlAttribute]
		public string ProgID = "";

		/// <summary>The embedded chart's categories and series.</summary>
		[XmlElement("Chart")]
		public Microsoft.Office.Interop.Excel.Chart Chart;

		/// <summary>
		/// The embedded object: for MSGraph.Chart a Graph chart whose datasheet holds the series,
		/// for Excel.Chart the Excel chart.
		/// </summary>
		[XmlIgnore]
		public object Object
		{
			get
			{
				if (Chart == null)
					throw new InvalidOperationException("The object has no data to give.");
				if (!ProgID.StartsWith("MSGraph.Chart"))
					return Chart;
				string sheet = "";
				Microsoft.Office.Interop.Excel.SeriesCollection all = (Microsoft.Office.Interop.Excel.SeriesCollection)Chart.SeriesCollection(Type.Missing);
				foreach (Microsoft.Office.Interop.Excel.Series s in all)
				{
					if (sheet == "")
						foreach (object x in (object[])s.XValues)
							sheet += "\t" + x;
					sheet += "\n" + s.Name;
					foreach (object v in (object[])s.Values)
						sheet += "\t" + Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
				}
				return new Microsoft.Office.Interop.Graph.Chart(sheet);
			}
		}
	}

	public class Table
	{
		[XmlElement("Cell")]
		public List<Cell> CellList = new List<Cell>();

		private Cell[,] _grid;

		/// <summary>Lays the cells on a grid; a merged cell covers all its places; gaps get empty cells.</summary>
		internal void Bind(Shape shape, Presentation presentation)
		{
			int rows = 0, columns = 0;
			foreach (Cell c in CellList)
			{
				rows = Math.Max(rows, c.Row + c.RowSpan - 1);
				columns = Math.Max(columns, c.Column + c.ColSpan - 1);
			}
			_grid = new Cell[rows, columns];
			foreach (Cell c in CellList)
				for (int i = 0; i < c.RowSpan; i++)
					for (int j = 0; j < c.ColSpan; j++)
						_grid[c.Row - 1 + i, c.Column - 1 + j] = c;
			for (int i = 0; i < rows; i++)
				for (int j = 0; j < columns; j++)
					if (_grid[i, j] == null)
					{
						Cell c = new Cell();
						c.Row = i + 1;
						c.Column = j + 1;
						c.TextFrame = new TextFrame();
						_grid[i, j] = c;
					}
			foreach (Cell c in _grid)
				c.Bind(shape, presentation);
		}

		[XmlIgnore]
		public Rows Rows
		{
			get { return new Rows(_grid.GetLength(0)); }
		}

		[XmlIgnore]
		public Columns Columns
		{
			get { return new Columns(_grid.GetLength(1)); }
		}

		/// <summary>The cell at Row, Column (from 1); the same Cell for every place a merged cell covers.</summary>
		public Cell Cell(int Row, int Column)
		{
			return _grid[Row - 1, Column - 1];
		}
	}

	public class Rows
	{
		private int _count;

		internal Rows(int count)
		{
			_count = count;
		}

		public int Count
		{
			get { return _count; }
		}
	}

	public class Columns
	{
		private int _count;

		internal Columns(int count)
		{
			_count = count;
		}

		public int Count
		{
			get { return _count; }
		}
	}

	public class Cell
	{
		[XmlAttribute]
		public int Row = 1;

		[XmlAttribute]
		public int Column = 1;

		[XmlAttribute, DefaultValue(1)]
		public int RowSpan = 1;

		[XmlAttribute, DefaultValue(1)]
		public int ColSpan = 1;

		public TextFrame TextFrame = new TextFrame();

		private Shape _shape;

		internal void Bind(Shape table, Presentation presentation)
		{
			if (_shape != null)
				return;
			_shape = new Shape();
			_shape.Type = MsoShapeType.msoTextBox;
			_shape.TextFrame = TextFrame;
			_shape.Bind(table, presentation);
		}

		/// <summary>The cell's shape, holding its text frame.</summary>
		[XmlIgnore]
		public Shape Shape
		{
			get { return _shape; }
		}
	}

	public class TextFrame
	{
		[XmlElement("P")]
		public List<TextRange> ParagraphList = new List<TextRange>();

		private TextRange _all;

		/// <summary>Joins the paragraphs into the frame's text range and counts the bullet numbers.</summary>
		internal void Bind()
		{
			int[] counts = new int[10];
			foreach (TextRange p in ParagraphList)
			{
				int level = Math.Max(1, Math.Min(9, p.IndentLevel));
				BulletFormat bullet = p.ParagraphFormat.Bullet;
				if (bullet.Font == null)
					bullet.Font = p.Font;
				for (int k = level + 1; k < counts.Length; k++)
					counts[k] = 0;
				if (bullet.Type == PpBulletType.ppBulletNone)
					Array.Clear(counts, 0, counts.Length);
				else if (bullet.Type == PpBulletType.ppBulletNumbered)
					bullet.SetNumber(++counts[level]);
				else
					counts[level] = 0;
			}
			_all = new TextRange(ParagraphList);
		}

		[XmlIgnore]
		public MsoTriState HasText
		{
			get
			{
				foreach (TextRange p in ParagraphList)
					if (p.Text.Trim().Length > 0)
						return MsoTriState.msoTrue;
				return MsoTriState.msoFalse;
			}
		}

		[XmlIgnore]
		public TextRange TextRange
		{
			get
			{
				if (_all == null)
					Bind();
				return _all;
			}
		}
	}

	/// <summary>
	/// Text: in the .xml a paragraph (P). A frame's whole text, or Paragraphs(...), is a range over some paragraphs:
	/// enumerating a range gives its paragraphs; its Font, ParagraphFormat and IndentLevel are its first paragraph's.
	/// </summary>
	public class TextRange
	{
		[XmlAttribute]
		public string Text = "";

		[XmlAttribute, DefaultValue(1)]
		public int IndentLevel = 1;

		public Font Font = new Font();

		public ParagraphFormat ParagraphFormat = new ParagraphFormat();

		private List<TextRange> _paragraphs;

		public TextRange()
		{
		}

		internal TextRange(List<TextRange> paragraphs)
		{
			_paragraphs = paragraphs;
			string[] texts = new string[paragraphs.Count];
			for (int i = 0; i < texts.Length; i++)
				texts[i] = paragraphs[i].Text;
			Text = string.Join("\r", texts);
			if (paragraphs.Count > 0)
			{
				Font = paragraphs[0].Font;
				ParagraphFormat = paragraphs[0].ParagraphFormat;
				IndentLevel = paragraphs[0].IndentLevel;
			}
		}

		private List<TextRange> Parts
		{
			get
			{
				if (_paragraphs != null)
					return _paragraphs;
				List<TextRange> self = new List<TextRange>();
				self.Add(this);
				return self;
			}
		}

		/// <summary>Paragraphs Start (from 1) on, Length of them; -1, -1 gives them all.</summary>
		public TextRange Paragraphs(int Start, int Length)
		{
			List<TextRange> parts = Parts;
			if (Start < 1)
				return new TextRange(parts);
			int count = Length < 1 ? 1 : Length;
			return new TextRange(parts.GetRange(Start - 1, Math.Min(count, parts.Count - Start + 1)));
		}

		// A pattern enumerator, not IEnumerable: XmlSerializer would take the class for a collection.
		public IEnumerator GetEnumerator()
		{
			return Parts.GetEnumerator();
		}

		/// <summary>Puts the text, with its paragraphs' fonts and alignment, on the clipboard as RTF.</summary>
		public void Copy()
		{
			RtfWriter rtf = new RtfWriter();
			foreach (TextRange p in Parts)
			{
				Font f = p.Font;
				string align = "lcrj".Substring((int)p.ParagraphFormat.Alignment, 1);
				rtf.Paragraph(p.Text, align, f.Name, f.Size, f.Color.RGB, f.Bold == MsoTriState.msoTrue,
					f.Italic == MsoTriState.msoTrue, f.Underline == MsoTriState.msoTrue, f.Shadow == MsoTriState.msoTrue,
					f.Emboss == MsoTriState.msoTrue, f.Subscript == MsoTriState.msoTrue, f.Superscript == MsoTriState.msoTrue);
			}
			XmlOfficeFile.PutRtf(rtf.ToString(), Text);
		}
	}

	public class ParagraphFormat
	{
		[XmlAttribute, DefaultValue(PpParagraphAlignment.ppAlignLeft)]
		public PpParagraphAlignment Alignment = PpParagraphAlignment.ppAlignLeft;

		public BulletFormat Bullet = new BulletFormat();
	}

	public class BulletFormat
	{
		[XmlAttribute, DefaultValue(PpBulletType.ppBulletNone)]
		public PpBulletType Type = PpBulletType.ppBulletNone;

		[XmlAttribute, DefaultValue(PpNumberedBulletStyle.ppBulletArabicPeriod)]
		public PpNumberedBulletStyle Style = PpNumberedBulletStyle.ppBulletArabicPeriod;

		/// <summary>The bullet's font (the paragraph's when the .xml gives none).</summary>
		public Font Font;

		private int _number = 1;

		internal void SetNumber(int number)
		{
			_number = number;
		}

		/// <summary>The paragraph's number in its numbered list.</summary>
		[XmlIgnore]
		public int Number
		{
			get { return _number; }
		}
	}
}
