/*
 * Renders small model documents through OfficeDocument.Transform with each stylesheet and checks
 * the HTML that comes out. Page turns name/value pairs into XSLT parameters and adds every
 * OutputStrings resource as a STR_ parameter, so labels such as "Next" or "Skip navigation"
 * resolve. Word, Slides and an inline spreadsheet build the models. WordSection, Slide1 and Join
 * supply the navigation and directory parameters that vary from page to page. The asserts use
 * exact substrings or regular expressions, so the attribute order and spacing in the stylesheets'
 * output matter.
 */
using System.Collections;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Text;
using System.Xml.Xsl;
using Xunit;

namespace OfficeExportWizardAddin.Tests
{
	// The published pages (OfficeDocument.Transform and the stylesheets), with the parameters SaveDocumentStep passes.
	public class PublishTests
	{
		// a page made with the given parameters and every OutputStrings resource as STR_key
		static string Page(OfficeDocument doc, Transforms transform, params string[] kv)
		{
			// kv alternates names and values, so its length must be even. Example: ("MainDir",
			// ".") becomes the parameter MainDir with the value ".".
			XsltArgumentList args = new XsltArgumentList();
			for (int i = 0; i < kv.Length; i += 2)
				args.AddParam(kv[i], "", kv[i + 1]);
			// Asks for the invariant culture and allows fallback to parent cultures, which loads
			// the neutral resource strings the asserts expect.
			ResourceManager rm = new ResourceManager("OfficeExportWizardAddin.OutputStrings", typeof(OfficeDocument).Assembly);
			foreach (DictionaryEntry e in rm.GetResourceSet(CultureInfo.InvariantCulture, true, true))
				args.AddParam("STR_" + e.Key, "", (string)e.Value);
			// The transform writes into memory, and the bytes are decoded as UTF-8 for the
			// substring checks.
			MemoryStream ms = new MemoryStream();
			doc.Transform(transform, args, ms);
			return Encoding.UTF8.GetString(ms.ToArray());
		}

		/// <summary>
		/// Appends a cell holding one paragraph with the given colspan and header kind. In the
		/// asserts, HeaderType.Row cells render as th scope="col" and HeaderType.Column cells as th
		/// scope="row".
		/// </summary>
		static TableData Cell(TableRow row, string text, int colspan, TableData.HeaderType header)
		{
			TableData d = new TableData(row, new Paragraph(null, text), 1, colspan);
			d.Header = header;
			row.RowData.Add(d);
			return d;
		}

		// two sections: a heading, a link, a list, a table with header cells, described pictures; a bookmark and a chart
		static WordDocument Word()
		{
			WordDocument doc = new WordDocument(null);
			// The meta title feeds the page titles and index headings, for example "Annual report
			// - Section 1".
			doc.Meta = new MetaInfo(doc, "Annual report", "Ann Author");
			Section s1 = new Section(doc, 1);
			doc.Add(s1);
			Heading h = new Heading(s1, 1, 0);
			h.Add(new TextRange(h, "Introduction"));
			s1.Add(h);
			Paragraph p = new Paragraph(s1, "Hello world. ");
			// Links to the anchor "results" that section 2 places in its paragraph.
			p.Add(new LinkRange(p, "see results", "document2.html#results"));
			s1.Add(p);
			UnOrderedList ul = new UnOrderedList(s1);
			ListItem li = new ListItem(ul, new Paragraph(null, "First point"));
			li.Style = "style-2";
			ul.Add(li);
			s1.Add(ul);
			Table t = new Table(s1);
			TableRow r = new TableRow(t);
			t.BodyRows.Add(r);
			// The first body row holds column headers, and each later row begins with a row
			// header.
			Cell(r, "Year", 1, TableData.HeaderType.Row);
			Cell(r, "Sales", 1, TableData.HeaderType.Row);
			r = new TableRow(t);
			t.BodyRows.Add(r);
			Cell(r, "2024", 1, TableData.HeaderType.Column);
			Cell(r, "12", 1, TableData.HeaderType.None);
			s1.Add(t);
			// Three picture kinds: an informative image with short and long descriptions, a
			// decorative image with an empty description, and an image shown through its text
			// frame.
			InformativeImage img = new InformativeImage(s1, "A bar chart of sales", "Sales rose from 10 to 12.");
			img.PathName = "image1.png";
			s1.Add(img);
			DecorativeImage dec = new DecorativeImage(s1, "");
			dec.PathName = "image2.png";
			s1.Add(dec);
			Image box = new Image(s1);
			box.PathName = "image3.png";
			box.UseTextFrame = true;
			box.TextFrame = new Paragraph(null, "Text in a box");
			s1.Add(box);

			Section s2 = new Section(doc, 2);
			doc.Add(s2);
			Paragraph p2 = new Paragraph(s2);
			p2.Add(new Anchor(p2, "results"));
			p2.Add(new TextRange(p2, "Results follow."));
			s2.Add(p2);
			// The chart data string gives a header row with Q1 and Q2 and a data row for North
			// with 5 and 6. Section 2's page renders it as a table with header ids.
			Chart c = new Chart(s2, "Row1: Header1: Q1 Header2: Q2 Row2: Header1: North Item1: 5 Item2: 6");
			c.Caption = "Sales by quarter";
			c.Summary = "North sells more in Q2";
			c.PathName = "image4.png";
			s2.Add(c);

			// The table of contents is an ordered list with one entry linking to
			// "document1.html#0", the id the first heading receives.
			OfficeParts toc = new OfficeParts(doc);
			OrderedList tl = new OrderedList(toc);
			Paragraph entry = new Paragraph(null);
			entry.Add(new LinkRange(entry, "Introduction", "document1.html#0"));
			tl.Add(new ListItem(tl, -1, entry));
			toc.Add(tl);
			doc.TableOfContents = toc;
			return doc;
		}

		/// <summary>
		/// Gives the navigation parameters for section n of a two-section document. For n = 1,
		/// PreviousPageName is "" and NextPageName is "document2". For n = 2, PreviousPageName is
		/// "document1" and NextPageName is "". An empty directory parameter means that format was
		/// not produced.
		/// </summary>
		static string WordSection(WordDocument doc, Transforms transform, int n, string textonly, string textmostly)
		{
			return Page(doc, transform, "TextOnlyDirectory", textonly, "TextMostlyDirectory", textmostly, "OutlineDirectory", "",
				"MainDir", "", "IndexFileName", "index.html", "ThisPageName", "document" + n, "SectionNumber", n.ToString(),
				"PreviousPageName", n > 1 ? "document" + (n - 1) : "", "NextPageName", n < 2 ? "document" + (n + 1) : "", "LastPageName", "document2");
		}

		[Fact]
		public void WordTextOnlyPagesHoldTheTextTheDescriptionsAndTheNavigation()
		{
			WordDocument doc = Word();
			// Text only page for section 1. The text mostly directory is set, so a link to it is
			// expected.
			string page = WordSection(doc, Transforms.ProcessedToTextOnly, 1, "", "textmostly");

			Assert.Contains("<html lang=\"en\">", page);
			Assert.Contains("<title>Annual report - Section 1</title>", page);
			Assert.Contains("href=\"../officeexport.css\"", page);
			Assert.Contains("href=\"../generatedstyles_screen.css\" media=\"screen\"", page);
			Assert.Contains("href=\"../generatedstyles_print.css\" media=\"print\"", page);
			Assert.Contains("<a class=\"skip\" href=\"#main\">Skip navigation</a>", page);
			// With no previous page, Previous renders as an inactive span instead of a link.
			Assert.Contains("<a href=\"document2.html\" accesskey=\"N\">Next</a>", page);
			Assert.Contains("<span class=\"inactive\">Previous</span>", page);
			Assert.Contains("<a href=\"../textmostly/document1.html\" accesskey=\"M\">Text mostly</a>", page);
			// Empty directories produce no links to those formats.
			Assert.DoesNotContain("../textonly/", page);
			Assert.DoesNotContain("../outline/", page);
			Assert.Contains("<a href=\"document1.html#0\">Introduction</a>", page);	// table of contents
			Assert.Contains("<h1 id=\"0\">Introduction</h1>", page);
			Assert.Contains("<a href=\"document2.html#results\">see results</a>", page);
			Assert.Contains("<li class=\"style-2\">First point</li>", page);
			Assert.Matches("<th scope=\"col\">\\s*<p>Year</p>", page);
			Assert.Matches("<th scope=\"row\">\\s*<p>2024</p>", page);
			Assert.Contains("Informative image: A bar chart of sales", page);
			Assert.Contains("Sales rose from 10 to 12.", page);
			Assert.Contains("<p>Text in a box</p>", page);
			// Text only pages show no pictures. Decorative images are left out completely, and the
			// text-frame image appears as its text.
			Assert.DoesNotContain("<img", page);
			Assert.DoesNotContain("Decorative image", page);

			page = WordSection(doc, Transforms.ProcessedToTextOnly, 2, "", "textmostly");
			Assert.Contains("<a id=\"results\"></a>Results follow.", page);
			Assert.Contains("<caption>Sales by quarter</caption>", page);
			Assert.Contains("Summary: North sells more in Q2", page);
			// The chart becomes a table whose header cells get generated ids. Each data cell's
			// headers attribute names two of those ids.
			Assert.Matches("<th scope=\"col\" id=\"(ID\\d+)\">Q1</th>", page);
			Assert.Matches("<td id=\"ID\\d+\" headers=\"ID\\d+ ID\\d+\">6</td>", page);
			Assert.DoesNotContain("Table of contents", page);
		}

		[Fact]
		public void WordTextMostlyPagesShowThePicturesWithTheirDescriptions()
		{
			WordDocument doc = Word();
			// Text mostly page. This time the text only directory is set and the text mostly
			// directory is empty.
			string page = WordSection(doc, Transforms.ProcessedToTextMostly, 1, "textonly", "");

			// The informative image's short description becomes its alt text. Its long description
			// is placed in a div that a link points to by a generated ld- id.
			Assert.Contains("<img src=\"../images/image1.png\" alt=\"A bar chart of sales\">", page);
			Assert.Matches("<a href=\"#(ld-\\w+)\">Long description</a>", page);
			Assert.Matches("<div class=\"longdescription\" id=\"ld-\\w+\">\\s*<p>Sales rose from 10 to 12.</p>", page);
			// The decorative image gets an empty alt. The text-frame image is shown as text, and
			// its file is never referenced.
			Assert.Contains("<img src=\"../images/image2.png\" alt=\"\">", page);
			Assert.Contains("<p>Text in a box</p>", page);
			Assert.DoesNotContain("image3.png", page);
			Assert.Contains("<a href=\"../textonly/document1.html\" accesskey=\"T\">Text only</a>", page);

			page = WordSection(doc, Transforms.ProcessedToTextMostly, 2, "textonly", "");
			// A chart is shown both as its picture, with the caption as alt text, and as a
			// captioned data table.
			Assert.Contains("<img src=\"../images/image4.png\" alt=\"Sales by quarter\">", page);
			Assert.Contains("<caption>Sales by quarter</caption>", page);
		}

		[Fact]
		public void IndexesLinkTheChosenFormatsAndThePages()
		{
			WordDocument doc = Word();
			// Empty entries stand for formats that were not produced, so only text only and text
			// mostly are offered.
			string[] dirs = { "GraphicsDirectory", "", "TextOnlyDirectory", "textonly", "TextMostlyDirectory", "textmostly",
				"OutlineDirectory", "", "HandoutDirectory", "", "IndexFileName", "index.html" };
			// MainDir "." prefixes every format link and stylesheet with "./".
			string intro = Page(doc, Transforms.ProcessedToIntroIndex, Join(dirs, "MainDir", "."));
			Assert.Contains("<h1>Annual report</h1>", intro);
			Assert.Contains("Ann Author", intro);
			Assert.Contains("<a href=\"./textonly/index.html\" accesskey=\"T\">Text only version</a>", intro);
			Assert.Contains("<a href=\"./textmostly/index.html\" accesskey=\"M\">Text mostly version</a>", intro);
			Assert.DoesNotContain("Outline version", intro);
			Assert.Contains("href=\"./officeexport.css\"", intro);

			// the top page beside the save area ("Report.html" beside "Report_files")
			intro = Page(doc, Transforms.ProcessedToIntroIndex, Join(dirs, "MainDir", "Report_files"));
			// With MainDir "Report_files", the links and stylesheets are written relative to a top
			// page that sits beside that folder.
			Assert.Contains("<a href=\"Report_files/textonly/index.html\"", intro);
			Assert.Contains("href=\"Report_files/generatedstyles_screen.css\"", intro);

			// The section index lists each section by number, followed by its first heading when
			// it has one, plus the table of contents entries and a link back to the formats page.
			string index = Page(doc, Transforms.ProcessedToIndex, "IndexFileName", "index.html");
			Assert.Contains("<h1>Document index</h1>", index);
			Assert.Contains("<a href=\"document1.html\">Section 1: Introduction</a>", index);
			Assert.Contains("<a href=\"document2.html\">Section 2</a>", index);
			Assert.Contains("<a href=\"document1.html#0\">Introduction</a>", index);
			Assert.Contains("<a href=\"../index.html\">Return to the available formats</a>", index);
		}

		static Presentation Slides()
		{
			// Slide 1 has four placeholders, each an OfficeParts with one paragraph. The first is
			// in the title region, the third is a speaker note and the fourth is a review note.
			// Slide 2 is left empty.
			Presentation doc = new Presentation(null);
			doc.Meta.Title = "Team talk";
			Slide s1 = new Slide(doc, 1);
			s1.SlideTitle = "Welcome";
			doc.Add(s1);
			string[] texts = { "Welcome", "Agenda for today", "Remember to smile", "Check the figures" };
			for (int i = 0; i < texts.Length; i++)
			{
				OfficeParts op = new OfficeParts(s1);
				op.Add(new Paragraph(op, texts[i]));
				op.LayoutRegion = i == 0 ? Slide.SlideRegions.Title : Slide.SlideRegions.MainRegion;
				op.IsSpeakerNote = i == 2;
				op.IsReviewNote = i == 3;
				s1.Add(op);
			}
			Slide s2 = new Slide(doc, 2);
			doc.Add(s2);
			return doc;
		}

		/// <summary>
		/// Parameters for slide 1 of two, with graphics in "640x480" and an outline in "outline".
		/// notes becomes IncludeSpeakerNotes, review notes are omitted, and more is appended
		/// through Join.
		/// </summary>
		static string Slide1(Presentation doc, Transforms transform, string notes, params string[] more)
		{
			return Page(doc, transform, Join(new string[] { "SlideNumberToRender", "1", "ThisPageName", "slide1", "PreviousPageName", "",
				"NextPageName", "slide2", "LastPageName", "slide2", "GraphicsDirectory", "640x480", "IndexFileName", "index.html",
				"IncludeSpeakerNotes", notes, "OmitReviewNotes", "true", "TextOnlyDirectory", "", "TextMostlyDirectory", "",
				"OutlineDirectory", "outline", "HandoutDirectory", "" }, more));
		}

		[Fact]
		public void SlidePagesShowSpeakerNotesOnlyWhenAskedAndNeverOmittedReviewNotes()
		{
			Presentation doc = Slides();
			// "TRUE" turns on the speaker notes heading and text. OmitReviewNotes "true" keeps the
			// review note out.
			string page = Slide1(doc, Transforms.ProcessedToTextOnly, "TRUE");
			Assert.Contains("<title>Team talk - Welcome</title>", page);
			Assert.Contains("<h1>Welcome</h1>", page);
			Assert.Contains("<p>Agenda for today</p>", page);
			Assert.DoesNotContain("<p>Welcome</p>", page);	// the title placeholder is the h1
			Assert.Contains("<h2>Speaker notes</h2>", page);
			Assert.Contains("Remember to smile", page);
			Assert.DoesNotContain("Check the figures", page);
			Assert.Contains("<a href=\"../640x480/slide1.html\" accesskey=\"G\">Graphics</a>", page);
			Assert.Contains("<a href=\"../outline/index.html#slide1\" accesskey=\"O\">Outline</a>", page);

			// An empty IncludeSpeakerNotes hides the speaker note but keeps the main text.
			page = Slide1(doc, Transforms.ProcessedToTextOnly, "");
			Assert.DoesNotContain("Remember to smile", page);
			Assert.Contains("<p>Agenda for today</p>", page);

			// The image page links Zoom out to the lower resolution directory. With an empty
			// higher directory, Zoom in is an inactive span.
			page = Slide1(doc, Transforms.ProcessedToImage, "", "LowerResolutionDirectory", "320x240", "HigherResolutionDirectory", "");
			Assert.Contains("<img src=\"slide1.png\" alt=\"Welcome\">", page);
			Assert.Contains("<a href=\"../320x240/slide1.html\">Zoom out</a>", page);
			Assert.Contains("<span class=\"inactive\">Zoom in</span>", page);
			Assert.DoesNotContain("Agenda for today", page);

			// OmitReviewNotes is neither "true" nor empty here. The handout below still shows the
			// review note "Check the figures".
			string[] one = { "ThisPageName", "index.html", "GraphicsDirectory", "640x480", "IndexFileName", "index.html",
				"IncludeSpeakerNotes", "", "OmitReviewNotes", "wrong", "TextOnlyDirectory", "textonly", "TextMostlyDirectory", "" };
			page = Page(doc, Transforms.ProcessedToOutline, one);
			Assert.Matches("<li id=\"slide1\"><strong>Welcome</strong><ul>\\s*<li>Agenda for today</li>", page);
			Assert.Contains("<a href=\"../textonly/index.html\" accesskey=\"T\">Text only</a>", page);
			page = Page(doc, Transforms.ProcessedToHandout, one);
			// Slide 2 has no title, so its handout picture gets an alt text built from its number.
			Assert.Contains("<img src=\"../640x480/slide2.png\" alt=\"Image of slide 2\">", page);
			Assert.Contains("Check the figures", page);
		}

		[Fact]
		public void SheetPagesSpanMergedCellsAndKeepTheIndicesOnlyWhenAsked()
		{
			// Two sheets, so sheet 1's page has a Next link to sheet2. Sheet 1's table has a
			// header row with an empty corner, A and B, then a data row headed "1" with one cell
			// spanning two columns.
			Spreadsheet doc = new Spreadsheet(null);
			Sheet sheet = new Sheet(doc, 1, "Costs");
			doc.Add(sheet);
			doc.Add(new Sheet(doc, 2, "Chart1"));
			OfficeParts cells = new OfficeParts(sheet);
			sheet.Add(cells);
			Table t = new Table(cells);
			cells.Add(t);
			TableRow r = new TableRow(t);
			t.BodyRows.Add(r);
			Cell(r, "", 1, TableData.HeaderType.Row);
			Cell(r, "A", 1, TableData.HeaderType.Row);
			Cell(r, "B", 1, TableData.HeaderType.Row);
			r = new TableRow(t);
			t.BodyRows.Add(r);
			Cell(r, "1", 1, TableData.HeaderType.Column);
			Cell(r, "Total 5", 2, TableData.HeaderType.None);

			string[] args = { "SheetNumberToRender", "1", "ThisPageName", "sheet1", "IndexFileName", "index.html",
				"TextOnlyDirectory", "", "TextMostlyDirectory", "textmostly" };
			// IncludeIndices "true" keeps the header cells as th. An empty value drops the header
			// cells entirely, including their text, while the data cell keeps its colspan.
			string page = Page(doc, Transforms.ProcessedToTextOnly, Join(args, "IncludeIndices", "true"));
			Assert.Contains("<h1>Costs</h1>", page);
			Assert.Matches("<td colspan=\"2\">\\s*<p>Total 5</p>", page);
			Assert.Matches("<th scope=\"col\">\\s*<p>A</p>", page);
			Assert.Matches("<th scope=\"row\">\\s*<p>1</p>", page);
			Assert.Contains("<a href=\"sheet2.html\" accesskey=\"N\">Next</a>", page);
			Assert.Contains("<a href=\"../textmostly/sheet1.html\" accesskey=\"M\">Text mostly</a>", page);

			page = Page(doc, Transforms.ProcessedToTextOnly, Join(args, "IncludeIndices", ""));
			Assert.Matches("<td colspan=\"2\">\\s*<p>Total 5</p>", page);
			Assert.DoesNotContain("<th", page);
			Assert.DoesNotContain("<p>A</p>", page);
		}

		/// <summary>
		/// Returns a new array with b's items after a's. The tests use it to add the parameters
		/// that differ between cases.
		/// </summary>
		static string[] Join(string[] a, params string[] b)
		{
			string[] r = new string[a.Length + b.Length];
			a.CopyTo(r, 0);
			b.CopyTo(r, a.Length);
			return r;
		}
	}
}
