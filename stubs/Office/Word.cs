// Stand-in for Microsoft.Office.Interop.Word: only the members the add-in (and the example host) call.
//
// Word opens an .rtf file and the RTF is the document's content:
//  - {\shp ...} groups are its Shapes; other {\pict ...} / {\*\shppict ...} groups, and {\object ...} groups
//    (embedded OLE objects such as MSGraph.Chart / Excel.Chart, named by {\*\objclass ...}), its InlineShapes;
//  - a shape's AlternativeText is its {\sp{\sn wzDescription}{\sv ...}} property; reading and writing it
//    edits the RTF (the property is added when missing) and leaves the document unsaved;
//  - its picture is the \pngblip / \jpegblip hex of its first {\pict ...} group;
//  - an inline shape is one character of the text; Range(start, end).Copy() puts that stretch of the text
//    (with the header tables and every group met on the way, closed off) on the clipboard as RTF;
//  - selecting a shape and copying the selection puts its picture on the clipboard as
//    DataFormats.EnhancedMetafile holding a Bitmap (what Mono's clipboard hands back in-process);
//  - an embedded MS Graph chart's data is read from its {\*\objdata ...} hex (see Graph.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Word
{
	using Office = Microsoft.Office.Core;

	public enum WdInlineShapeType
	{
		wdInlineShapeEmbeddedOLEObject = 1,
		wdInlineShapeLinkedOLEObject = 2,
		wdInlineShapePicture = 3,
		wdInlineShapeLinkedPicture = 4
	}

	public interface _Application
	{
		Window ActiveWindow { get; }
	}

	public class Application : _Application
	{
		private Documents _documents;
		private Selection _selection = new Selection();
		private Window _activeWindow = new Window();
		private Office.CommandBars _commandBars = new Office.CommandBars();

		public Application()
		{
			_documents = new Documents(this);
		}

		public bool Visible = false;

		public Documents Documents
		{
			get { return _documents; }
		}

		public Document ActiveDocument
		{
			get
			{
				if (_documents.Count == 0)
					throw new InvalidOperationException("This command is not available because no document is open.");
				return _documents.Last;
			}
		}

		public Selection Selection
		{
			get { return _selection; }
		}

		public Window ActiveWindow
		{
			get { return _activeWindow; }
		}

		public Office.CommandBars CommandBars
		{
			get { return _commandBars; }
		}
	}

	public class Documents
	{
		private Application _application;
		private ArrayList _documents = new ArrayList();

		internal Documents(Application application)
		{
			_application = application;
		}

		/// <summary>Opens an .rtf file; it becomes the active document.</summary>
		public Document Open(object FileName)
		{
			Document doc = new Document(_application, Path.GetFullPath((string)FileName));
			_documents.Add(doc);
			return doc;
		}

		public int Count
		{
			get { return _documents.Count; }
		}

		internal Document Last
		{
			get { return (Document)_documents[_documents.Count - 1]; }
		}
	}

	/// <summary>The document window; there is no visible window to scroll.</summary>
	public class Window
	{
		public void ScrollIntoView(object Obj, ref object Start)
		{
		}
	}

	public class Selection
	{
		internal object Selected;

		/// <summary>Copies the selected shape's picture, or the selected range's RTF.</summary>
		public void Copy()
		{
			if (Selected is Shape)
				((Shape)Selected).Doc.CopyPicture(((Shape)Selected).Group);
			else if (Selected is InlineShape)
				((InlineShape)Selected).Doc.CopyPicture(((InlineShape)Selected).Group);
			else if (Selected is Range)
				((Range)Selected).Copy();
		}
	}

	public class Document
	{
		private Application _application;
		private string _fullName;
		private bool _saved = true;
		private RtfText _rtf;
		private Shapes _shapes;
		private InlineShapes _inlineShapes;

		internal Document(Application application, string fullName)
		{
			_application = application;
			_fullName = fullName;
			_rtf = new RtfText(File.ReadAllText(fullName, RtfText.FileEncoding));
			ArrayList shapes = new ArrayList(), inlineShapes = new ArrayList();
			foreach (RtfGroup atom in _rtf.Atoms())
			{
				if (atom.Word == "shp")
					shapes.Add(new Shape(this, shapes.Count));
				else
					inlineShapes.Add(new InlineShape(this, inlineShapes.Count));
			}
			_shapes = new Shapes(shapes);
			_inlineShapes = new InlineShapes(inlineShapes);
		}

		internal Application Application
		{
			get { return _application; }
		}

		public string FullName
		{
			get { return _fullName; }
		}

		public string Name
		{
			get { return Path.GetFileName(_fullName); }
		}

		public bool Saved
		{
			get { return _saved; }
			set { _saved = value; }
		}

		public void Save()
		{
			File.WriteAllText(_fullName, _rtf.Rtf, RtfText.FileEncoding);
			_saved = true;
		}

		public Shapes Shapes
		{
			get { return _shapes; }
		}

		public InlineShapes InlineShapes
		{
			get { return _inlineShapes; }
		}

		public Range Content
		{
			get { return new Range(this, null, 0, _rtf.TextLength()); }
		}

		public Range Range(ref object Start, ref object End)
		{
			int length = _rtf.TextLength();
			int start = Start is int ? (int)Start : 0;
			int end = End is int ? (int)End : length;
			return new Range(this, null, Math.Min(start, length), Math.Min(end, length));
		}

		internal RtfText Rtf
		{
			get { return _rtf; }
		}

		internal RtfGroup ShapeGroup(bool floating, int index)
		{
			int n = 0;
			foreach (RtfGroup atom in _rtf.Atoms())
				if ((atom.Word == "shp") == floating && n++ == index)
					return atom;
			throw new InvalidOperationException("The shape is gone.");
		}

		internal int ShapePosition(int index)
		{
			return _rtf.AtomPosition(ShapeGroup(false, index));
		}

		internal void Edit(int index, int length, string text)
		{
			_rtf.Replace(index, length, text);
			_saved = false;
		}

		internal void CopyPicture(RtfGroup shape)
		{
			Bitmap picture = _rtf.Picture(shape);
			Clipboard.SetDataObject(new DataObject(DataFormats.EnhancedMetafile, picture), true);
		}

		// AlternativeText: the wzDescription property of the shape's group.
		internal string GetAltText(RtfGroup shape)
		{
			RtfGroup value = _rtf.Property(shape, "wzDescription");
			return value == null ? "" : _rtf.GroupText(value);
		}

		internal void SetAltText(RtfGroup shape, string text)
		{
			string encoded = RtfText.Encode(text);
			RtfGroup value = _rtf.Property(shape, "wzDescription");
			if (value != null)
			{
				int from = _rtf.ContentStart(value);
				Edit(from, value.End - 1 - from, encoded);
			}
			else
			{
				string property = "{\\sp{\\sn wzDescription}{\\sv " + encoded + "}}";
				RtfGroup inst = shape.Word == "shp" ? shape.Find("shpinst") : null;
				RtfGroup pict = shape.Word == "pict" ? shape : shape.Find("pict");
				RtfGroup picprop = pict == null ? null : pict.Find("picprop");
				if (inst != null)
					Edit(inst.End - 1, 0, property);
				else if (picprop != null)
					Edit(picprop.End - 1, 0, property);
				else if (pict != null)
					Edit(pict.Start + "{\\pict".Length, 0, "{\\*\\picprop" + property + "}");
				else
					Edit(shape.End - 1, 0, property);
			}
		}
	}

	public class Shapes : IEnumerable
	{
		private ArrayList _shapes;

		internal Shapes(ArrayList shapes)
		{
			_shapes = shapes;
		}

		public IEnumerator GetEnumerator()
		{
			return _shapes.GetEnumerator();
		}
	}

	public class InlineShapes : IEnumerable
	{
		private ArrayList _shapes;

		internal InlineShapes(ArrayList shapes)
		{
			_shapes = shapes;
		}

		public IEnumerator GetEnumerator()
		{
			return _shapes.GetEnumerator();
		}
	}

	/// <summary>A stretch of the document's text, or of a shape's text box.</summary>
	public class Range
	{
		private Document _doc;
		private Shape _textBoxOf;
		private int _start, _end;

		internal Range(Document doc, Shape textBoxOf, int start, int end)
		{
			_doc = doc;
			_textBoxOf = textBoxOf;
			_start = start;
			_end = end;
		}

		public string Text
		{
			get
			{
				if (_textBoxOf != null)
					return _doc.Rtf.GroupText(_textBoxOf.Group.Find("shptxt"));
				StringBuilder text = new StringBuilder();
				_doc.Rtf.Copy(_start, _end, null, text);
				return text.ToString();
			}
		}

		/// <summary>Puts the range on the clipboard as RTF (and text).</summary>
		public void Copy()
		{
			StringBuilder rtf = new StringBuilder();
			StringBuilder text = new StringBuilder();
			if (_textBoxOf != null)
			{
				rtf.Append(_doc.Rtf.Header());
				RtfGroup box = _textBoxOf.Group.Find("shptxt");
				int from = _doc.Rtf.ContentStart(box);
				rtf.Append(_doc.Rtf.Rtf, from, box.End - 1 - from).Append("\r\n}");
				text.Append(Text);
			}
			else
				_doc.Rtf.Copy(_start, _end >= _doc.Rtf.TextLength() ? int.MaxValue : _end, rtf, text);
			DataObject data = new DataObject();
			data.SetData(DataFormats.Rtf, rtf.ToString());
			data.SetData(DataFormats.UnicodeText, text.ToString());
			Clipboard.SetDataObject(data, true);
		}
	}

	/// <summary>A floating shape: a {\shp ...} group.</summary>
	public class Shape
	{
		private Document _doc;
		private int _index;

		internal Shape(Document doc, int index)
		{
			_doc = doc;
			_index = index;
		}

		internal Document Doc
		{
			get { return _doc; }
		}

		internal RtfGroup Group
		{
			get { return _doc.ShapeGroup(true, _index); }
		}

		public Application Application
		{
			get { return _doc.Application; }
		}

		public Office.MsoShapeType Type
		{
			get
			{
				RtfGroup shape = Group;
				if (shape.Find("object") != null)
					return Office.MsoShapeType.msoEmbeddedOLEObject;
				if (_doc.Rtf.Property(shape, "gtextUNICODE") != null)
					return Office.MsoShapeType.msoTextEffect;
				RtfGroup type = _doc.Rtf.Property(shape, "shapeType");
				switch (type == null ? "" : _doc.Rtf.GroupText(type).Trim())
				{
					case "75": return Office.MsoShapeType.msoPicture;
					case "202": return Office.MsoShapeType.msoTextBox;
					case "20": return Office.MsoShapeType.msoLine;
					case "":
						return _doc.Rtf.Property(shape, "pib") != null ? Office.MsoShapeType.msoPicture : Office.MsoShapeType.msoAutoShape;
					default: return Office.MsoShapeType.msoAutoShape;
				}
			}
		}

		public string AlternativeText
		{
			get { return _doc.GetAltText(Group); }
			set { _doc.SetAltText(Group, value); }
		}

		public void Select(ref object Replace)
		{
			_doc.Application.Selection.Selected = this;
		}

		public OLEFormat OLEFormat
		{
			get { return new OLEFormat(_doc, Group.Find("object")); }
		}

		public TextFrame TextFrame
		{
			get { return new TextFrame(this); }
		}

		public TextEffectFormat TextEffect
		{
			get { return new TextEffectFormat(_doc, Group); }
		}

		public PictureFormat PictureFormat
		{
			get { return new PictureFormat(); }
		}

		public GroupShapes GroupItems
		{
			get { throw new InvalidOperationException("This member can only be accessed for a group."); }
		}
	}

	/// <summary>A shape in the text layer: a picture or an embedded object.</summary>
	public class InlineShape
	{
		private Document _doc;
		private int _index;

		internal InlineShape(Document doc, int index)
		{
			_doc = doc;
			_index = index;
		}

		internal Document Doc
		{
			get { return _doc; }
		}

		internal RtfGroup Group
		{
			get { return _doc.ShapeGroup(false, _index); }
		}

		public Application Application
		{
			get { return _doc.Application; }
		}

		public WdInlineShapeType Type
		{
			get
			{
				RtfGroup shape = Group;
				if (shape.Word != "object")
					return WdInlineShapeType.wdInlineShapePicture;
				if (_doc.Rtf.Rtf.IndexOf("\\objlink", shape.Start, shape.End - shape.Start) >= 0
					|| _doc.Rtf.Rtf.IndexOf("\\objautlink", shape.Start, shape.End - shape.Start) >= 0)
					return WdInlineShapeType.wdInlineShapeLinkedOLEObject;
				return WdInlineShapeType.wdInlineShapeEmbeddedOLEObject;
			}
		}

		public string AlternativeText
		{
			get { return _doc.GetAltText(Group); }
			set { _doc.SetAltText(Group, value); }
		}

		/// <summary>The one character the shape takes in the text.</summary>
		public Range Range
		{
			get
			{
				int position = _doc.ShapePosition(_index);
				return new Range(_doc, null, position, position + 1);
			}
		}

		public void Select()
		{
			_doc.Application.Selection.Selected = this;
		}

		public OLEFormat OLEFormat
		{
			get
			{
				RtfGroup shape = Group;
				return new OLEFormat(_doc, shape.Word == "object" ? shape : null);
			}
		}

		public TextEffectFormat TextEffect
		{
			get { return new TextEffectFormat(_doc, Group); }
		}

		public PictureFormat PictureFormat
		{
			get { return new PictureFormat(); }
		}
	}

	/// <summary>An embedded object's class and data; only OLE shapes have one.</summary>
	public class OLEFormat
	{
		private Document _doc;
		private RtfGroup _object;

		internal OLEFormat(Document doc, RtfGroup objectGroup)
		{
			if (objectGroup == null)
				throw new InvalidOperationException("This is not an OLE object.");
			_doc = doc;
			_object = objectGroup;
		}

		public string ProgID
		{
			get
			{
				RtfGroup objclass = _object.Find("objclass");
				return objclass == null ? "" : _doc.Rtf.GroupText(objclass).Trim();
			}
		}

		/// <summary>The OLE server's object: an MS Graph chart holding the object's data.</summary>
		public object Object
		{
			get
			{
				RtfGroup data = _object.Find("objdata");
				if (!ProgID.StartsWith("MSGraph.Chart") || data == null)
					return null;
				return new Microsoft.Office.Interop.Graph.Chart(Encoding.UTF8.GetString(_doc.Rtf.HexBytes(data)));
			}
		}

		public void Activate()
		{
		}
	}

	public class TextFrame
	{
		private Shape _shape;

		internal TextFrame(Shape shape)
		{
			_shape = shape;
		}

		public int HasText
		{
			get { return _shape.Group.Find("shptxt") != null && TextRange.Text.Trim().Length > 0 ? -1 : 0; }
		}

		public Range TextRange
		{
			get
			{
				if (_shape.Group.Find("shptxt") == null)
					throw new InvalidOperationException("The shape has no text frame.");
				return new Range(_shape.Doc, _shape, 0, 0);
			}
		}
	}

	/// <summary>WordArt's text (the gtextUNICODE property); other shapes have none.</summary>
	public class TextEffectFormat
	{
		private string _text;

		internal TextEffectFormat(Document doc, RtfGroup shape)
		{
			RtfGroup text = doc.Rtf.Property(shape, "gtextUNICODE");
			if (text == null)
				throw new InvalidOperationException("This member can only be accessed for a WordArt object.");
			_text = doc.Rtf.GroupText(text);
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

	public class GroupShapes
	{
		public int Count = 0;
	}

	/// <summary>A {...} group of the RTF: where it is and its first control word.</summary>
	internal class RtfGroup
	{
		internal int Start, End;    // the '{', and just after the '}'
		internal string Word = "";  // first control word (for {\*\dest ...}, dest)
		internal bool IsDestination;
		internal RtfGroup Parent;
		internal List<RtfGroup> Children = new List<RtfGroup>();

		/// <summary>The first group inside this one (at any depth) with the given word.</summary>
		internal RtfGroup Find(string word)
		{
			foreach (RtfGroup child in Children)
			{
				if (child.Word == word)
					return child;
				RtfGroup found = child.Find(word);
				if (found != null)
					return found;
			}
			return null;
		}
	}

	/// <summary>The document's RTF, with the group scanner and text walker the stand-in reads it by.</summary>
	internal class RtfText
	{
		internal static readonly Encoding FileEncoding = Encoding.GetEncoding(28591);
		private static readonly string[] Atoms_ = { "shp", "pict", "shppict", "object" };
		private static readonly string[] Hidden = { "fonttbl", "colortbl", "stylesheet", "info", "listtable", "listoverridetable",
			"header", "footer", "headerl", "headerr", "headerf", "footerl", "footerr", "footerf", "listtext", "pntext",
			"pntxta", "pntxtb", "nonshppict", "footnote", "annotation" };
		private static readonly string[] Tables = { "fonttbl", "colortbl", "stylesheet", "listtable", "listoverridetable" };
		private static Encoding _ansi;

		internal string Rtf;
		private RtfGroup _root;

		internal RtfText(string rtf)
		{
			Rtf = rtf;
		}

		/// <summary>The document's start up to the end of its font, colour, style and list tables.</summary>
		internal string Header()
		{
			RtfGroup rtf1 = Root.Children[0];
			int end = rtf1.Start + 1;
			foreach (RtfGroup child in rtf1.Children)
				if (Array.IndexOf(Tables, child.Word) >= 0)
					end = child.End;
			return Rtf.Substring(rtf1.Start, end - rtf1.Start);
		}

		internal void Replace(int index, int length, string text)
		{
			Rtf = Rtf.Remove(index, length).Insert(index, text);
			_root = null;
		}

		private RtfGroup Root
		{
			get
			{
				if (_root == null)
					_root = Scan();
				return _root;
			}
		}

		private RtfGroup Scan()
		{
			RtfGroup root = new RtfGroup(), current = root;
			root.Start = -1;
			root.End = Rtf.Length + 1;
			for (int i = 0; i < Rtf.Length; i++)
			{
				if (Rtf[i] == '\\')
					i++;
				else if (Rtf[i] == '{')
				{
					RtfGroup group = new RtfGroup();
					group.Start = i;
					group.End = Rtf.Length;
					group.Parent = current;
					Match m = Regex.Match(Rtf.Substring(i + 1, Math.Min(64, Rtf.Length - i - 1)), @"^\s*(\\\*\s*)?\\([a-z]+)");
					if (m.Success)
					{
						group.Word = m.Groups[2].Value;
						group.IsDestination = m.Groups[1].Success;
					}
					current.Children.Add(group);
					current = group;
				}
				else if (Rtf[i] == '}' && current != root)
				{
					current.End = i + 1;
					current = current.Parent;
				}
			}
			return root;
		}

		private static bool IsAtom(RtfGroup g)
		{
			return Array.IndexOf(Atoms_, g.Word) >= 0;
		}

		private static bool IsHidden(RtfGroup g)
		{
			return g.IsDestination || Array.IndexOf(Hidden, g.Word) >= 0;
		}

		private static Encoding Ansi
		{
			get
			{
				if (_ansi == null)
				{
					try { _ansi = Encoding.GetEncoding(1252); }
					catch (Exception) { _ansi = FileEncoding; }
				}
				return _ansi;
			}
		}

		/// <summary>State of one walk through the text.</summary>
		private class Walk
		{
			internal int Start, End, Pos;
			internal bool Done, Fallback;
			internal StringBuilder Out, Text;
			internal StringBuilder Pending = new StringBuilder();  // control words not yet followed by text
			internal List<RtfGroup> Atoms = new List<RtfGroup>();
			internal List<int> AtomPositions = new List<int>();
		}

		private Walk WalkAll()
		{
			Walk w = new Walk();
			w.End = int.MaxValue;
			foreach (RtfGroup top in Root.Children)
				WalkGroup(top, w);
			return w;
		}

		internal List<RtfGroup> Atoms()
		{
			return WalkAll().Atoms;
		}

		internal int AtomPosition(RtfGroup atom)
		{
			Walk w = WalkAll();
			return w.AtomPositions[w.Atoms.IndexOf(atom)];
		}

		internal int TextLength()
		{
			return WalkAll().Pos;
		}

		/// <summary>The RTF (into rtf) and text (into text) of characters start to end, groups closed off.</summary>
		internal void Copy(int start, int end, StringBuilder rtf, StringBuilder text)
		{
			Walk w = new Walk();
			w.Start = start;
			w.End = end;
			w.Out = rtf;
			w.Text = text;
			foreach (RtfGroup top in Root.Children)
				WalkGroup(top, w);
			// the closing braces on a line of their own, as Word ends its RTF
			if (rtf != null)
				rtf.Insert(rtf.ToString().TrimEnd('}').Length, "\r\n");
		}

		/// <summary>The plain text of a group (escapes decoded, control words dropped).</summary>
		internal string GroupText(RtfGroup g)
		{
			Walk w = new Walk();
			w.End = int.MaxValue;
			w.Text = new StringBuilder();
			WalkContent(g, w);
			return w.Text.ToString();
		}

		/// <summary>Where a group's text starts: after its first control word and its delimiting space.</summary>
		internal int ContentStart(RtfGroup g)
		{
			Match m = Regex.Match(Rtf.Substring(g.Start + 1, Math.Min(64, g.End - g.Start - 2)), @"^\s*(\\\*\s*)?\\[a-z]+-?\d* ?");
			return g.Start + 1 + (m.Success ? m.Length : 0);
		}

		private void WalkGroup(RtfGroup g, Walk w)
		{
			Emit(w, "{");
			WalkContent(g, w);
			if (!w.Done)
				Emit(w, "");
			if (w.Out != null)
				w.Out.Append('}');
		}

		// Write out what is wanted, after the control words waiting for it.
		private static void Emit(Walk w, string rtf)
		{
			if (w.Out == null)
				return;
			w.Out.Append(w.Pending).Append(rtf);
			w.Pending.Length = 0;
		}

		private void WalkContent(RtfGroup g, Walk w)
		{
			int i = g.Start + 1;
			foreach (RtfGroup child in g.Children)
			{
				WalkText(i, child.Start, w);
				if (w.Done)
					return;
				if (IsAtom(child))
				{
					// an inline shape is one character; a floating one is anchored where it stands
					bool inRange = w.Pos >= w.Start && w.Pos < w.End;
					w.Atoms.Add(child);
					w.AtomPositions.Add(w.Pos);
					if (inRange)
						Emit(w, Rtf.Substring(child.Start, child.End - child.Start));
					if (child.Word != "shp")
						w.Pos++;
				}
				else if (IsHidden(child))
					Emit(w, Rtf.Substring(child.Start, child.End - child.Start));
				else
					WalkGroup(child, w);
				if (w.Done)
					return;
				i = child.End;
			}
			WalkText(i, g.End - 1, w);
		}

		// Control words that are characters of the text.
		private static string WordChar(string word)
		{
			switch (word)
			{
				case "par": return "\r";
				case "sect": case "page": return "\f";
				case "line": return "\v";
				case "tab": return "\t";
				case "cell": case "row": return "\a";
				case "emdash": return "\u2014";
				case "endash": return "\u2013";
				case "bullet": return "\u2022";
				case "lquote": return "\u2018";
				case "rquote": return "\u2019";
				case "ldblquote": return "\u201c";
				case "rdblquote": return "\u201d";
				default: return null;
			}
		}

		private void WalkText(int from, int to, Walk w)
		{
			int i = from;
			while (i < to)
			{
				int tokenStart = i;
				string ch = null;
				bool isUnicode = false;
				if (Rtf[i] == '\\' && i + 1 < to && char.IsLetter(Rtf[i + 1]))
				{
					int j = i + 1;
					while (j < to && char.IsLetter(Rtf[j]))
						j++;
					string word = Rtf.Substring(i + 1, j - i - 1);
					int paramStart = j;
					if (j < to && (Rtf[j] == '-' || char.IsDigit(Rtf[j])))
					{
						j++;
						while (j < to && char.IsDigit(Rtf[j]))
							j++;
					}
					string param = Rtf.Substring(paramStart, j - paramStart);
					if (j < to && Rtf[j] == ' ')
						j++;
					i = j;
					if (word == "u" && param.Length > 0)
					{
						ch = ((char)(ushort)short.Parse(param)).ToString();
						isUnicode = true;
					}
					else
						ch = WordChar(word);
				}
				else if (Rtf[i] == '\\' && i + 3 < to && Rtf[i + 1] == '\'')
				{
					ch = Ansi.GetString(new byte[] { Convert.ToByte(Rtf.Substring(i + 2, 2), 16) });
					i += 4;
				}
				else if (Rtf[i] == '\\' && i + 1 < to)
				{
					char symbol = Rtf[i + 1];
					ch = symbol == '~' ? "\u00a0" : (symbol == '\\' || symbol == '{' || symbol == '}') ? symbol.ToString() : null;
					i += 2;
				}
				else if (Rtf[i] == '\r' || Rtf[i] == '\n')
					i++;
				else
				{
					ch = Rtf[i].ToString();
					i++;
				}

				if (ch == null || (w.Fallback && !isUnicode))
				{
					// control words, and the fallback character after \uN, are kept but not counted
					w.Fallback = false;
					if (ch == null && w.Out != null)
						w.Pending.Append(Rtf, tokenStart, i - tokenStart);
					else if (w.Pos > w.Start && w.Pos <= w.End)
						Emit(w, Rtf.Substring(tokenStart, i - tokenStart));
					continue;
				}
				if (w.Pos >= w.End)
				{
					w.Done = true;
					return;
				}
				if (w.Pos >= w.Start)
				{
					Emit(w, Rtf.Substring(tokenStart, i - tokenStart));
					if (w.Text != null)
						w.Text.Append(ch);
				}
				w.Pos++;
				w.Fallback = isUnicode;
			}
		}

		/// <summary>The value group ({\sv ...}) of a shape property ({\sp{\sn name}{\sv value}}), or null.</summary>
		internal RtfGroup Property(RtfGroup within, string name)
		{
			foreach (RtfGroup child in within.Children)
			{
				if (child.Word == "sp")
				{
					RtfGroup sn = child.Find("sn");
					if (sn != null && GroupText(sn).Trim() == name)
						return child.Find("sv");
				}
				else
				{
					RtfGroup found = Property(child, name);
					if (found != null)
						return found;
				}
			}
			return null;
		}

		/// <summary>The bytes of a group's hex data (its nested groups and control words left out).</summary>
		internal byte[] HexBytes(RtfGroup g)
		{
			StringBuilder own = new StringBuilder();
			int i = g.Start + 1;
			foreach (RtfGroup child in g.Children)
			{
				own.Append(Rtf, i, child.Start - i);
				i = child.End;
			}
			own.Append(Rtf, i, g.End - 1 - i);
			string hex = Regex.Replace(Regex.Replace(own.ToString(), @"\\[a-z]+-?\d* ?", ""), "[^0-9a-fA-F]", "");
			byte[] bytes = new byte[hex.Length / 2];
			for (int b = 0; b < bytes.Length; b++)
				bytes[b] = Convert.ToByte(hex.Substring(2 * b, 2), 16);
			return bytes;
		}

		/// <summary>The shape's picture: its PNG/JPEG blip, or a plain box of the shape's size.</summary>
		internal Bitmap Picture(RtfGroup shape)
		{
			RtfGroup pict = shape.Word == "pict" ? shape : shape.Find("pict");
			if (pict != null)
			{
				string own = Rtf.Substring(pict.Start, pict.End - pict.Start);
				if (own.Contains("\\pngblip") || own.Contains("\\jpegblip"))
					using (MemoryStream stream = new MemoryStream(HexBytes(pict)))
						return new Bitmap(System.Drawing.Image.FromStream(stream));
			}
			string text = Rtf.Substring(shape.Start, shape.End - shape.Start);
			int width = Measure(text, "shpleft", "shpright"), height = Measure(text, "shptop", "shpbottom");
			Bitmap box = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(box))
			{
				g.Clear(Color.White);
				g.DrawRectangle(Pens.Black, 0, 0, width - 1, height - 1);
			}
			return box;
		}

		// pixels between two twip positions of a shape, 96 when not given
		private static int Measure(string text, string from, string to)
		{
			Match a = Regex.Match(text, "\\\\" + from + "(-?\\d+)"), b = Regex.Match(text, "\\\\" + to + "(-?\\d+)");
			if (!a.Success || !b.Success)
				return 96;
			return Math.Max(16, (int.Parse(b.Groups[1].Value) - int.Parse(a.Groups[1].Value)) / 15);
		}

		/// <summary>Text as RTF writes it: \, { and } escaped, line ends as \'0d, other characters as \uN.</summary>
		internal static string Encode(string text)
		{
			StringBuilder sb = new StringBuilder();
			text = (text == null ? "" : text).Replace("\r\n", "\r").Replace('\n', '\r');
			foreach (char c in text)
			{
				if (c == '\\' || c == '{' || c == '}')
					sb.Append('\\').Append(c);
				else if (c == '\r')
					sb.Append("\\'0d");
				else if (c > 127)
					sb.Append("\\u").Append((short)c).Append('?');
				else
					sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
