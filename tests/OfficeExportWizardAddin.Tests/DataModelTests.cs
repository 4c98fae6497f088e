/*
 * Tests the document model with no Office application involved. It covers parsing a Chart from its
 * "RowN: HeaderN: ItemN:" text form and carrying it through text and a DataTable and back. It also
 * checks chart resizing, when charts and lists count as empty, TextStyle CSS output and style
 * differences, replacing a part in place, and XML serialisation of a document tree. Most objects
 * are built directly with null parents.
 */
using System.IO;
using System.Data;
using System.Xml.Serialization;
using Xunit;

namespace OfficeExportWizardAddin.Tests
{
	public class DataModelTests
	{
		/// <summary>
		/// Row1 carries the category headers: Q1, whose abbreviation is "first quarter", and Q2.
		/// Each later row is one series: its Header1 is the label (North, abbreviation N) and
		/// Item1/Item2 are its values. That gives two categories and two series.
		/// </summary>
		const string TextChart = "Row1: Header1: Q1 Abbr1: first quarter Header2: Q2 "
			+ "Row2: Header1: North Abbr1: N Item1: 10 Item2: 20 Row3: Header1: South Item1: 30 Item2: 40";

		[Fact]
		public void ChartTypedAsTextReadsBack()
		{
			Chart chart = new Chart(null, TextChart);
			Assert.Equal(2, chart.CategoryCount);
			Assert.Equal(2, chart.SeriesCount);
			Assert.Equal("first quarter", chart.Categories[0].abbr);
			Assert.Equal("N", chart.Serieses[0].Label.abbr);
			Assert.Equal("40", chart.Serieses[1].DataItems[1].ToString());
			// A data item's headers string holds the ids of both its category and its series
			// label. That is how one cell is tied to both of its headers.
			Assert.Contains(chart.Categories[1].id, chart.Serieses[1].DataItems[1].headers);
			Assert.Contains(chart.Serieses[1].Label.id, chart.Serieses[1].DataItems[1].headers);

			string text = chart.ToWebText();
			// Text written by ToWebText, parsed again and written again, should come out
			// identical.
			Assert.Equal(text, new Chart(null, text).ToWebText());
		}

		[Fact]
		public void ChartThroughDataTableKeepsAbbreviationsAndHeaders()
		{
			Chart chart = new Chart(null, TextChart);
			// The DataTable has a header row 0 of categories, then one row per series. So
			// Rows[2][1] is South's first value, which changes from 30 to 33.
			DataTable dt = chart.ToDataTable();
			dt.TableName = "Sales";
			dt.Rows[2][1] = "33";
			chart.LoadDataFromDataTable(dt);

			// The table name becomes the caption. The abbreviations survive the load even though a
			// DataTable has no place for them, so LoadDataFromDataTable has to keep them from the
			// existing chart.
			Assert.Equal("Sales", chart.Caption);
			Assert.Equal("first quarter", chart.Categories[0].abbr);
			Assert.Equal("N", chart.Serieses[0].Label.abbr);
			DataItem item = chart.Serieses[1].DataItems[0];
			Assert.Equal("33", item.ToString());
			// The headers string is a space before each id, the category first and then the series
			// label.
			Assert.Equal(" " + chart.Categories[0].id + " " + chart.Serieses[1].Label.id, item.headers);

			// a table with a column and a row more than the chart had
			dt.Columns.Add("Category 2");
			// The new column gets category Q3 in row 0, and the added row is a third series, East,
			// with values 5, 6 and 7. The chart should grow to three categories while the first
			// category keeps its abbreviation.
			dt.Rows[0][3] = "Q3";
			dt.Rows.Add("East", "5", "6", "7");
			chart.LoadDataFromDataTable(dt);
			Assert.Equal(3, chart.CategoryCount);
			Assert.Equal("7", chart.Serieses[2].DataItems[2].ToString());
			Assert.Equal("first quarter", chart.Categories[0].abbr);
		}

		[Fact]
		public void ChartResizesCategoriesAndSeries()
		{
			// This builds two series of three categories each. The first value is then replaced so
			// the test can see that resizing keeps existing items.
			Chart chart = new Chart("caption", "summary", 2, 3, null);
			Assert.Equal(2, chart.SeriesCount);
			Assert.Equal(3, chart.Serieses[1].DataItems.Count);
			chart.Serieses[0].DataItems[0] = new StringDataItem("kept");

			// Growing to 4 categories extends every series, including the series added afterwards.
			// Shrinking back to 1 keeps only the first item, which is the one that was set.
			chart.CategoryCount = 4;
			chart.SeriesCount = 3;
			Assert.Equal(4, chart.Categories.Count);
			Assert.Equal(4, chart.Serieses[2].DataItems.Count);
			Assert.Equal("kept", chart.Serieses[0].DataItems[0].ToString());

			chart.CategoryCount = 1;
			chart.SeriesCount = 1;
			Assert.Single(chart.Serieses);
			Assert.Single(chart.Serieses[0].DataItems);
			Assert.Equal("kept", chart.Serieses[0].DataItems[0].ToString());
		}

		[Fact]
		public void BlankCellsAndItemsWithoutContentAreEmpty()
		{
			Chart chart = new Chart(null);
			chart.Categories.Add(new StringDataItem(""));
			// A chart whose only category is blank counts as empty. So does a list whose only item
			// was made from a level alone, with no content.
			Assert.True(chart.IsEmpty());
			chart.Categories.Add(new StringDataItem("Q1"));
			Assert.False(chart.IsEmpty());

			UnOrderedList list = new UnOrderedList(null);
			list.Add(new ListItem(list, 1));
			Assert.True(list.IsEmpty());
			list.Add(new ListItem(list, new Paragraph(null, "point")));
			Assert.False(list.IsEmpty());
		}

		static TextStyle Sample(string name)
		{
			// Every field is set, so both the CSS output and Difference have values to compare.
			TextStyle ts = new TextStyle(name);
			ts.FontName = "Arial";
			ts.FontSize = 12;
			ts.FontColor = new WebColor(255, 0, 0);
			ts.BackgroundColor = new WebColor(255, 255, 0);
			ts.Bold = TextStyle.TextEffectStatus.On;
			ts.Align = TextStyle.TextAlignStatus.center;
			ts.ListItemStyle = TextStyle.ListStyle.HangingBullet;
			return ts;
		}

		[Fact]
		public void TextStyleWritesScreenAndPrintCss()
		{
			TextStyle ts = Sample("s1");
			string screen = ts.ToString(TextStyle.StyleOutputMode.Screen);
			// Screen CSS is one class rule with CRLF line ends and tab-indented declarations. The
			// parameterless ToString should give the screen form.
			Assert.StartsWith(".s1\r\n{\r\n", screen);
			Assert.Contains("\tcolor: #FF0000;", screen);
			Assert.Contains("\tbackground-color: #FFFF00;", screen);
			Assert.Contains("\tfont-family: \"Arial\", sans-serif;", screen);
			Assert.Contains("\ttext-align: center;", screen);
			Assert.DoesNotContain("list-style-type", screen);	// a hanging bullet keeps the browser's marker
			Assert.Equal(screen, ts.ToString());

			string print = ts.ToString(TextStyle.StyleOutputMode.Print);
			// Print mode forces black text and drops the background, but keeps bold.
			Assert.Contains("\tcolor: #000000;", print);
			Assert.DoesNotContain("background-color", print);
			Assert.Contains("\tfont-weight: bold;", print);
		}

		[Fact]
		public void TextStyleDifferenceKeepsOnlyWhatDiffers()
		{
			TextStyle a = Sample("a");
			TextStyle b = new TextStyle(a, "b");
			// A copy made with the copy constructor differs in nothing, so its Difference is the
			// zero style. Against null, the difference keeps the whole style.
			Assert.True(a.Difference(b, "none").IsZeroStyle);
			Assert.Contains("background-color: #FFFF00;", b.ToString());
			Assert.Contains("background-color: #FFFF00;", a.Difference(null, "c").ToString());
			// Compares a null TextStyle with null through == and !=, expecting true and false.
			TextStyle none = null;
			Assert.True(none == null);
			Assert.False(none != null);

			b.Bold = TextStyle.TextEffectStatus.Off;
			b.FontSize = 10;
			// Difference keeps a's value wherever b differs (bold on, size 12). Fields the two
			// share are left unset, giving a null font name and colour and an align of none.
			TextStyle d = a.Difference(b, "d");
			Assert.Equal("d", d.Name);
			Assert.Equal(TextStyle.TextEffectStatus.On, d.Bold);
			Assert.Equal(12, d.FontSize);
			Assert.Null(d.FontName);
			Assert.Null(d.FontColor);
			Assert.Equal(TextStyle.TextAlignStatus.none, d.Align);
		}

		[Fact]
		public void ReplaceKeepsThePlaceAndTheParent()
		{
			Slide slide = new Slide(null, 1);
			Image img = new Image(slide);
			((OfficeParts)slide).Add(new Paragraph(slide, "text"));
			((OfficeParts)slide).Add(img);

			DecorativeImage deco = new DecorativeImage(null, "");
			// Replace must put the new part at the old part's index, set its Parent to the slide,
			// and update both the indexer and Collection.
			slide.Replace(img, deco);

			Assert.Equal(2, slide.Count);
			Assert.Same(deco, slide[1]);
			Assert.Same(slide, deco.Parent);
			Assert.Same(deco, slide.Collection[1]);
		}

		[Fact]
		public void DocumentSerializesItsContentOnce()
		{
			WordDocument doc = new WordDocument(null);
			Section section = new Section(doc, 1);
			doc.Add(section);
			Paragraph para = new Paragraph(section, "Hello");
			para.PartStyle = new TextStyle("style-1");
			section.Add(para);

			StringWriter sw = new StringWriter();
			// The document is serialised through its base type, so the derived types appear as
			// xsi:type. The part style is written as its name in a Style attribute, and no
			// DocumentContent element is written.
			new XmlSerializer(typeof(OfficeDocument)).Serialize(sw, doc);
			string xml = sw.ToString();

			Assert.Contains("xsi:type=\"WordDocument\"", xml);
			Assert.Contains("xsi:type=\"Section\"", xml);
			Assert.Contains("Style=\"style-1\"", xml);
			Assert.DoesNotContain("DocumentContent", xml);
			OfficeDocument back = (OfficeDocument)new XmlSerializer(typeof(OfficeDocument)).Deserialize(new StringReader(xml));
			// Reading the XML back should give a document whose first section's first part prints
			// as "Hello".
			Assert.Equal("Hello", ((Section)back[0])[0].ToString());
		}
	}
}
