// Stand-in support shared by the PowerPoint and Excel stand-ins (PowerPoint.cs, Excel.cs), not part of any
// Office API: reading/writing their .xml documents with XmlSerializer, the RTF and pictures they put on the
// clipboard (RTF as DataFormats.Rtf; pictures as DataFormats.EnhancedMetafile holding a Bitmap, what Mono's
// clipboard hands back in-process), and the plain drawings of charts and text that stand in for Office's rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace OfficeStandIn
{
	/// <summary>
	/// Base of the PowerPoint and Excel stand-ins' collections: a list read with Count, foreach and Item.
	/// </summary>
	public abstract class ItemList<T> : IEnumerable
	{
		protected List<T> _items;

		protected ItemList(List<T> items)
		{
			_items = items;
		}

		public int Count
		{
			get { return _items.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		// Item(Index): by name when Index is a string, else by its 1-based number
		protected T ItemByNameOrNumber(object Index, Converter<T, string> nameOf)
		{
			if (Index is string)
				return _items.Find(delegate(T item) { return nameOf(item) == (string)Index; });
			return _items[Convert.ToInt32(Index) - 1];
		}
	}

	internal static class XmlOfficeFile
	{
		internal static T Load<T>(string path)
		{
			using (FileStream s = File.OpenRead(path))
				return (T)new XmlSerializer(typeof(T)).Deserialize(s);
		}

		internal static void Save(object doc, string path)
		{
			using (FileStream s = File.Create(path))
				new XmlSerializer(doc.GetType()).Serialize(s, doc);
		}

		/// <summary>"a;b;c" -> {"a","b","c"}; null or "" -> none.</summary>
		internal static string[] SplitList(string list)
		{
			if (list == null || list.Length == 0)
				return new string[0];
			return list.Split(';');
		}

		internal static double ToNumber(string s)
		{
			double d;
			return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
		}

		/// <summary>"#RRGGBB" -> Office RGB (red in the low byte).</summary>
		internal static int ToOfficeRGB(string hex)
		{
			if (hex == null || hex.Length != 7)
				return 0;
			int v = int.Parse(hex.Substring(1), NumberStyles.HexNumber);
			return ((v >> 16) & 0xFF) | (v & 0xFF00) | ((v & 0xFF) << 16);
		}

		internal static void PutRtf(string rtf, string text)
		{
			DataObject data = new DataObject();
			data.SetData(DataFormats.Rtf, rtf);
			data.SetData(DataFormats.UnicodeText, text);
			Clipboard.SetDataObject(data, false);
		}

		internal static void PutPicture(Bitmap picture)
		{
			DataObject data = new DataObject();
			data.SetData(DataFormats.EnhancedMetafile, picture);
			Clipboard.SetDataObject(data, false);
		}

		/// <summary>A picture file named relative to the document's folder, read into memory.</summary>
		internal static Bitmap LoadPicture(string documentPath, string fileName)
		{
			string path = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(documentPath)), fileName);
			using (Image img = Image.FromFile(path))
				return new Bitmap(img);
		}

		/// <summary>A plain bar chart: a group of bars per category, one colour per series, with a legend.</summary>
		internal static Bitmap DrawChart(string title, string[] categories, string[] names, double[][] values, int width, int height)
		{
			Color[] colours = { Color.SteelBlue, Color.IndianRed, Color.OliveDrab, Color.Goldenrod, Color.MediumPurple };
			Bitmap bmp = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(bmp))
			using (System.Drawing.Font font = new System.Drawing.Font(FontFamily.GenericSansSerif, 8))
			{
				g.Clear(Color.White);
				g.DrawRectangle(Pens.Gray, 0, 0, width - 1, height - 1);
				if (title != null)
					g.DrawString(title, font, Brushes.Black, 4, 2);
				double max = 0;
				foreach (double[] row in values)
					foreach (double v in row)
						max = Math.Max(max, v);
				if (max <= 0)
					max = 1;
				int left = 30, top = 18, bottom = height - 30, right = width - 70;
				g.DrawLine(Pens.Black, left, bottom, right, bottom);
				g.DrawLine(Pens.Black, left, top, left, bottom);
				g.DrawString(max.ToString("0.##"), font, Brushes.Black, 0, top - 6);
				int n = Math.Max(1, categories.Length);
				float group = (float)(right - left) / n;
				float bar = group * 0.8f / Math.Max(1, values.Length);
				for (int c = 0; c < categories.Length; c++)
				{
					float x = left + c * group + group * 0.1f;
					for (int s = 0; s < values.Length; s++)
					{
						double v = c < values[s].Length ? values[s][c] : 0;
						float h = (float)(v / max * (bottom - top));
						using (Brush b = new SolidBrush(colours[s % colours.Length]))
							g.FillRectangle(b, x + s * bar, bottom - h, bar - 1, h);
					}
					g.DrawString(categories[c], font, Brushes.Black, left + c * group, bottom + 2);
				}
				for (int s = 0; s < names.Length; s++)
				{
					using (Brush b = new SolidBrush(colours[s % colours.Length]))
						g.FillRectangle(b, right + 6, top + s * 14, 8, 8);
					g.DrawString(names[s], font, Brushes.Black, right + 16, top + s * 14 - 3);
				}
			}
			return bmp;
		}

		/// <summary>Text drawn in a box: what a text effect or an autoshape looks like here.</summary>
		internal static Bitmap DrawText(string text, int width, int height)
		{
			Bitmap bmp = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(bmp))
			using (System.Drawing.Font font = new System.Drawing.Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold))
			{
				g.Clear(Color.White);
				g.DrawRectangle(Pens.DarkBlue, 0, 0, width - 1, height - 1);
				g.DrawString(text == null ? "" : text, font, Brushes.DarkBlue, new RectangleF(4, 4, width - 8, height - 8));
			}
			return bmp;
		}
	}

	/// <summary>
	/// Writes paragraphs as RTF the add-in's RtfParser reads: a font table, a colour table,
	/// then per paragraph \pard\plain, alignment, font, size, colour, effects, the text and \par.
	/// </summary>
	internal class RtfWriter
	{
		private ArrayList _fonts = new ArrayList();
		private ArrayList _colours = new ArrayList();
		private StringBuilder _body = new StringBuilder();

		/// <summary>align is "l", "c", "r" or "j"; rgb is an Office RGB (red in the low byte).</summary>
		internal void Paragraph(string text, string align, string fontName, float size, int rgb,
			bool bold, bool italic, bool underline, bool shadow, bool emboss, bool sub, bool super)
		{
			if (!_fonts.Contains(fontName))
				_fonts.Add(fontName);
			if (!_colours.Contains(rgb))
				_colours.Add(rgb);
			_body.Append("\\pard\\plain\\q" + align + "\\f" + _fonts.IndexOf(fontName) + "\\fs" + (int)(size * 2)
				+ "\\cf" + (_colours.IndexOf(rgb) + 1));
			if (bold) _body.Append("\\b");
			if (italic) _body.Append("\\i");
			if (underline) _body.Append("\\ul");
			if (shadow) _body.Append("\\shad");
			if (emboss) _body.Append("\\embo");
			if (sub) _body.Append("\\dn6");
			if (super) _body.Append("\\up6");
			_body.Append(' ');
			foreach (char ch in text)
			{
				if (ch == '\\' || ch == '{' || ch == '}')
					_body.Append('\\').Append(ch);
				else if (ch == '\v')
					_body.Append("\\line ");
				else if (ch > 127)
					_body.Append("\\u" + (int)(short)ch + "?");
				else if (ch != '\r' && ch != '\n')
					_body.Append(ch);
			}
			_body.Append("\\par\r\n");
		}

		public override string ToString()
		{
			StringBuilder rtf = new StringBuilder("{\\rtf1\\ansi\\deff0{\\fonttbl");
			for (int i = 0; i < _fonts.Count; i++)
				rtf.Append("{\\f" + i + "\\fnil " + _fonts[i] + ";}");
			rtf.Append("}{\\colortbl;");
			foreach (int c in _colours)
				rtf.Append("\\red" + (c & 0xFF) + "\\green" + ((c >> 8) & 0xFF) + "\\blue" + ((c >> 16) & 0xFF) + ";");
			rtf.Append("}\r\n").Append(_body).Append("}");
			return rtf.ToString();
		}
	}
}
