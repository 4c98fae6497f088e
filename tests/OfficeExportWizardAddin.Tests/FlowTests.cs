/*
 * Runs whole wizards from start to end. Samples are copied into a fresh temporary directory,
 * opened through the Word, PowerPoint or Excel interop types, and the application is passed to
 * WizardFactory.NewWizard. Each test then either inspects the built document and steps, or presses
 * Next through every step while filling in fields, and checks the files written to disk. Private
 * fields of wizards and steps are reached by reflection through F. Every built wizard is recorded
 * so Dispose can remove its working directory and dispose it before _dir itself is deleted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace OfficeExportWizardAddin.Tests
{
	/// <summary>
	/// Each wizard from start to end: the stand-in applications open the samples, WizardFactory builds
	/// the wizard, its own steps describe the pictures and publish to disk.
	/// </summary>
	public class FlowTests : IDisposable
	{
		/// <summary>
		/// The directory name is unique per instance, and xUnit creates one instance per test, so
		/// tests never share these files.
		/// </summary>
		private string _dir = Path.Combine(Path.GetTempPath(), "wpw-flow-" + Guid.NewGuid().ToString("N"));
		private List<OfficeExportBaseWizard> _wizards = new List<OfficeExportBaseWizard>();
		/// <summary>
		/// A test sets this before calling Publish to make the first save attempt fail.
		/// </summary>
		private bool _saveFailsOnce;

		public FlowTests()
		{
			Directory.CreateDirectory(_dir);
		}

		public void Dispose()
		{
			foreach (OfficeExportBaseWizard w in _wizards)
			{
				// Each wizard's temporary working directory is deleted on its own before the
				// wizard is disposed.
				Directory.Delete(w.Config.TemporaryWorkingDirectory.FullName, true);
				w.Dispose();
			}
			Directory.Delete(_dir, true);
		}

		// a copy of the sample (the stand-ins save back), beside its picture
		private string Sample(string name)
		{
			// Climbs five levels from the test binaries' directory to reach example/samples.
			string samples = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "example", "samples");
			File.Copy(Path.Combine(samples, "office.png"), Path.Combine(_dir, "office.png"), true);
			File.Copy(Path.Combine(samples, name), Path.Combine(_dir, name), true);
			return Path.Combine(_dir, name);
		}

		private static object Open(string path)
		{
			// The file ending picks the application: .rtf opens in Word, presentation.xml in
			// PowerPoint, and anything else in Excel. The application object is returned because
			// that is what the factory is given.
			if (path.EndsWith(".rtf"))
			{
				Word.Application word = new Word.Application();
				word.Documents.Open(path);
				return word;
			}
			if (path.EndsWith("presentation.xml"))
			{
				PowerPoint.Application pp = new PowerPoint.Application();
				pp.Presentations.Open(path);
				return pp;
			}
			Excel.Application xl = new Excel.Application();
			xl.Workbooks.Open(path);
			return xl;
		}

		private OfficeExportBaseWizard Build(string path)
		{
			OfficeExportBaseWizard w = WizardFactory.NewWizard(Open(path), null);
			_wizards.Add(w);
			return w;
		}

		private static T F<T>(object owner, string name)
		{
			// Walks up the type chain because GetField with NonPublic does not return private
			// fields declared on base types, for example BaseWizard's next and _steps as seen from
			// a derived wizard.
			for (Type t = owner.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (f != null)
					return (T)f.GetValue(owner);
			}
			throw new MissingFieldException(owner.GetType().Name, name);
		}

		private static void Next(TSWizards.BaseWizard w)
		{
			TSWizards.BaseStep shown = w.CurrentStep;
			// PerformClick runs the wizard's Next handler. If validation cancelled or no next step
			// was named, the shown step stays the same and the assertion fails.
			F<Button>(w, "next").PerformClick();
			Assert.NotSame(shown, w.CurrentStep);
		}

		private static int ImageSteps(TSWizards.BaseWizard w)
		{
			int n = 0;
			// Counts the GetImageTypeStep instances in the wizard's step table, whether they are
			// shown or not.
			foreach (object step in F<Hashtable>(w, "_steps").Values)
				if (step is GetImageTypeStep)
					n++;
			return n;
		}

		[Fact]
		public void WordWizardHasAStepPerPictureAndTheFirst4000Characters()
		{
			string path = Sample("garden.rtf");
			string rtf = File.ReadAllText(path);
			string diary = "";
			for (int i = 1; i <= 100; i++)
				diary += "\\pard\\plain\\f0\\fs24 Line " + i.ToString("000") + " of the garden diary, written every week.\\par\r\n";
			File.WriteAllText(path, rtf.Substring(0, rtf.LastIndexOf('}')) + diary + "\\pard\\plain End of the diary.\\par\r\n}");

			OfficeExportBaseWizard w = Build(path);
			Assert.Equal(3, ImageSteps(w));	// the floating map, the inline poppy, the chart
			StringWriter xml = new StringWriter();
			// The document tree is serialised only so its text can be searched.
			new XmlSerializer(typeof(OfficeDocument)).Serialize(xml, w.TheDocument);
			Assert.Contains("Thank you to every volunteer.", xml.ToString());
			Assert.Contains("Line 001 of the garden diary", xml.ToString());
			Assert.DoesNotContain("Line 100", xml.ToString());
			Assert.DoesNotContain("End of the diary", xml.ToString());
		}

		[Fact]
		public void PowerPointWizardTakesFiveSlidesAndExcelWizardTheFirstSheet()
		{
			OfficeExportBaseWizard pp = Build(Sample("presentation.xml"));
			Assert.Equal(5, pp.TheDocument.Count);
			Assert.Equal(2, ImageSteps(pp));	// slide 4's picture, slide 5's chart; not slide 6's WordArt
			Assert.NotNull(Build(Sample("presentation.xml")).TheDocument.GetStyle("hangingbullet"));	// a second run's lists have their style too

			OfficeExportBaseWizard xl = Build(Sample("workbook.xml"));
			Assert.Equal(1, xl.TheDocument.Count);
			// Only the first worksheet is taken, as a single Sheet part named after it.
			Assert.Equal("Sales", ((Sheet)xl.TheDocument[0]).SheetName);
			Assert.Equal(2, ImageSteps(xl));	// the chart object and the picture; not the chart sheet
		}

		[Fact]
		public void ShapeWrapperFactoryWrapsEachApplicationsShape()
		{
			Word.Document doc = new Word.Application().Documents.Open(Sample("garden.rtf"));
			WordDocWrapper wd = new WordDocWrapper(doc);
			foreach (Word.Shape s in doc.Shapes)
				Assert.IsType<WordShapeWrapper>(OfficeShapeWrapper.OfficeShapeWrapperFactory(s, wd));
			foreach (Word.InlineShape s in doc.InlineShapes)
				Assert.IsType<WordInlineShapeWrapper>(OfficeShapeWrapper.OfficeShapeWrapperFactory(s, wd));

			PowerPoint.Presentation p = new PowerPoint.Application().Presentations.Open(Sample("presentation.xml"));
			// Item indices start at 1, so this is slide 4's third shape.
			OfficeShapeWrapper picture = OfficeShapeWrapper.OfficeShapeWrapperFactory(p.Slides.Item(4).Shapes.Item(3), new PowerPointDocWrapper(p));
			Assert.IsType<PowerPointShapeWrapper>(picture);
			Assert.Equal(OfficeShapeWrapper.OfficeShapeType.Picture, picture.ShapeType);

			Excel.Workbook book = new Excel.Application().Workbooks.Open(Sample("workbook.xml"));
			Excel.Worksheet sheet = (Excel.Worksheet)book.SheetList[0];
			ExcelDocWrapper xd = new ExcelDocWrapper(book);
			Assert.IsType<ExcelShapeWrapper>(OfficeShapeWrapper.OfficeShapeWrapperFactory(sheet.Shapes.Item(1), xd));
			// ChartObjects is called with Type.Missing for its optional index, which returns the
			// collection; Item(1) is its first chart.
			Excel.Chart chart = ((Excel.ChartObjects)sheet.ChartObjects(Type.Missing)).Item(1).Chart;
			Assert.IsType<ExcelChartShapeWrapper>(OfficeShapeWrapper.OfficeShapeWrapperFactory(chart, xd));
		}

		[Fact]
		public void ChartsAreReadFromAnExcelChartAndAnMsGraphChart()
		{
			Excel.Workbook book = new Excel.Application().Workbooks.Open(Sample("workbook.xml"));
			Excel.Worksheet sheet = (Excel.Worksheet)book.SheetList[0];
			// The Excel chart should yield four quarter categories and three series, the third
			// being West with four values.
			Chart chart = new ExcelChartWrapper(((Excel.ChartObjects)sheet.ChartObjects(Type.Missing)).Item(1).Chart).ToChart(null);
			Assert.Equal(new[] { "Q1", "Q2", "Q3", "Q4" }, Texts(chart.Categories));
			Assert.Equal(3, chart.Serieses.Count);
			Assert.Equal("West", chart.Serieses[2].Label.ToString());
			Assert.Equal(new[] { "75", "80", "86", "91" }, Texts(chart.Serieses[2].DataItems));

			Word.Document doc = new Word.Application().Documents.Open(Sample("garden.rtf"));
			OfficeShapeWrapper graph = null;
			// The MS Graph chart is the embedded OLE inline shape. If there were several, the last
			// one found would be kept.
			foreach (Word.InlineShape s in doc.InlineShapes)
				if (s.Type == Word.WdInlineShapeType.wdInlineShapeEmbeddedOLEObject)
					graph = OfficeShapeWrapper.OfficeShapeWrapperFactory(s, new WordDocWrapper(doc));
			OfficeChartWrapper wrapper = OfficeChartWrapper.OfficeChartWrapperFactory(graph);
			Assert.IsType<GraphChartWrapper>(wrapper);
			chart = wrapper.ToChart(null);
			Assert.Equal(new[] { "June", "July", "August" }, Texts(chart.Categories));
			Assert.Equal("Tulips", chart.Serieses[1].Label.ToString());
			Assert.Equal(new[] { "8", "16", "18" }, Texts(chart.Serieses[1].DataItems));
		}

		[Fact]
		public void TemplatesAreFoundBesideTheAddInWhenItIsShadowCopied()
		{
			// The second domain loads the assemblies from a shadow-copy cache under _dir.
			// ProgramDirectory must still resolve to the folder that holds OfficeExport.css.
			AppDomainSetup setup = new AppDomainSetup();
			setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
			setup.ShadowCopyFiles = "true";
			setup.CachePath = Path.Combine(_dir, "shadow");
			AppDomain shadow = AppDomain.CreateDomain("shadow", null, setup);
			// DoCallBack runs the static method inside the other domain. Its result comes back
			// through domain data, which is read before the domain is unloaded.
			shadow.DoCallBack(ProgramDirectoryIntoData);
			string dir = (string)shadow.GetData("ProgramDirectory");
			AppDomain.Unload(shadow);
			Assert.True(File.Exists(Path.Combine(dir, "OfficeExport.css")), dir);
		}

		private static void ProgramDirectoryIntoData()
		{
			AppDomain.CurrentDomain.SetData("ProgramDirectory", OfficeExportConfig.ProgramDirectory);
		}

		private static string[] Texts(DataItemCollection items)
		{
			List<string> texts = new List<string>();
			foreach (DataItem item in items)
				texts.Add(item.ToString());
			return texts.ToArray();
		}

		[Fact]
		public void ADescriptionWrittenInOneRunIsThereWhenTheDocumentIsOpenedAgain()
		{
			string path = Sample("garden.rtf");
			OfficeExportBaseWizard w = Build(path);
			w.Show();
			while (!(w.CurrentStep is GetImageTypeStep))
				Next(w);
			// Marking the first picture informative leads to the description step. Leaving that
			// step with Next stores the texts that were typed in.
			F<RadioButton>(w.CurrentStep, "InformativeImageRadioButton").Checked = true;
			Next(w);
			F<TextBox>(w.CurrentStep, "ShortDescriptionTextBox").Text = "A garden map";
			F<TextBox>(w.CurrentStep, "LongDescriptionTextBox").Text = "Three beds either side of the path.";
			Next(w);
			((WordAppWrapper)w.AppWrapper).ActiveWordDocument.WordDocumentObject.Save();

			string all = "";
			Word.Document again = new Word.Application().Documents.Open(path);
			foreach (Word.Shape s in again.Shapes)
				all += s.AlternativeText;
			// The alternative texts of all shapes are joined and parsed together, so the
			// descriptions only need to appear in one of them.
			WebTextParser parser = new WebTextParser(all);
			Assert.Equal("A garden map", parser.ShortDesc);
			Assert.Equal("Three beds either side of the path.", parser.LongDesc);
		}

		// Walks the wizard from its introduction to the save step (pictures informative, charts captioned,
		// the given output formats ticked) and saves to disk as Name.html; checks what every publication has.
		private string Publish(OfficeExportBaseWizard w, params string[] formats)
		{
			// Showing the form raises OnLoad, which shows the first step. n numbers pictures and
			// charts in the order their steps come, which is what the callers' "Picture 1" and
			// "Chart 3" asserts rely on.
			w.Show();
			int n = 0;
			while (!(w.CurrentStep is SaveDocumentStep))
			{
				TSWizards.BaseStep s = w.CurrentStep;
				// Steps whose chart option is already ticked stay charts; every other picture is
				// marked informative.
				if (s is GetImageTypeStep && !F<RadioButton>(s, "ChartRadioButton").Checked)
					F<RadioButton>(s, "InformativeImageRadioButton").Checked = true;
				if (s is ImageLongDescriptionStep)
				{
					F<TextBox>(s, "ShortDescriptionTextBox").Text = "Picture " + ++n;
					F<TextBox>(s, "LongDescriptionTextBox").Text = "Long words " + n;
				}
				if (s is ImageChartDescriptionStep)
				{
					F<TextBox>(s, "CaptionTextBox").Text = "Chart " + ++n;
					F<TextBox>(s, "SummaryTextBox").Text = "Summary " + n;
				}
				if (s is SelectOptionsStep)
				{
					foreach (string box in formats)
						F<CheckBox>(s, box).Checked = true;
					F<TextBox>(s, "DefaultFileNameBox").Text = "index.html";
					F<ComboBox>(s, "ColorSchemeBox").Text = ColorScheme.DefaultName;
				}
				Next(w);
			}
			F<TextBox>(w.CurrentStep, "FileLocationTextBox").Text = Path.Combine(_dir, "Name.html");
			Timer answer = new Timer();	// answers each message box (an error, "replace?") Yes
			// OpenForms is copied first because setting DialogResult on a modal form closes it,
			// and closing changes the collection during the loop.
			answer.Tick += delegate { foreach (Form f in new ArrayList(Application.OpenForms)) if (f.Modal) f.DialogResult = DialogResult.Yes; };
			answer.Start();
			if (_saveFailsOnce)
			{
				// an I/O error while saving: the wizard stays on the save step, ready to try again
				string temp = w.Config.TemporaryWorkingDirectory.FullName;
				// With the working directory moved away the save fails. The wizard should stay on
				// SaveDocumentStep with both buttons enabled, and the directory is put back before
				// the real Next.
				Directory.Move(temp, temp + "-away");
				F<Button>(w, "next").PerformClick();
				Assert.IsType<SaveDocumentStep>(w.CurrentStep);
				Assert.True(w.NextEnabled && w.BackEnabled);
				Directory.Move(temp + "-away", temp);
			}
			Next(w);
			answer.Dispose();

			string files = Path.Combine(_dir, "Name_files");
			Assert.True(File.Exists(Path.Combine(_dir, "Name.html")));
			Assert.True(File.Exists(Path.Combine(files, "generatedstyles_screen.css")));
			string css = File.ReadAllText(Path.Combine(files, "officeexport.css"));
			// The copied stylesheet must keep no text matching this pattern, and must carry the
			// default colour scheme's header background.
			Assert.DoesNotMatch("__[HMF][TBLHI]__", css);
			Assert.Contains(ColorScheme.FromName(ColorScheme.DefaultName).HeaderBgColor, css);
			string mostly = Read(Path.Combine(files, "textmostly"));
			// Every PNG written to images must be linked from the textmostly pages by a path one
			// level up.
			string[] images = Directory.GetFiles(Path.Combine(files, "images"), "*.png");
			Assert.NotEmpty(images);
			foreach (string image in images)
				Assert.Contains("../images/" + Path.GetFileName(image), mostly);
			// every relative link of every page leads to a file
			foreach (string page in Directory.GetFiles(_dir, "*.html", SearchOption.AllDirectories))
				foreach (Match m in Regex.Matches(File.ReadAllText(page), "(?:href|src)=\"([^\"#]*)"))
					if (m.Groups[1].Value != "" && !m.Groups[1].Value.Contains(":"))
						Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(page), Uri.UnescapeDataString(m.Groups[1].Value))),
							page + ": " + m.Groups[1].Value);
			// Returns the Name_files folder so callers can check the subfolders for their own
			// formats.
			return files;
		}

		// the pages of a format folder, one after the other
		private static string Read(string dir)
		{
			string all = "";
			// Pages are joined in whatever order GetFiles gives. Callers only search the result,
			// so the order does not matter.
			foreach (string page in Directory.GetFiles(dir, "*.html"))
				all += File.ReadAllText(page);
			return all;
		}

		// the document's lists show their markers: no list's class draws its items at 1pt or without a marker
		private static void ListMarkersShow(string files, string text)
		{
			string css = File.ReadAllText(Path.Combine(files, "generatedstyles_screen.css"));
			// For each list class, the matching rule is taken from the generated screen CSS. A
			// class that has no rule gives an empty match and passes.
			foreach (Match m in Regex.Matches(text, "<(?:ul|ol) class=\"([^\"]*)\""))
			{
				string rule = Regex.Match(css, "\\." + m.Groups[1].Value + "\\s*\\{[^}]*\\}").Value;
				Assert.DoesNotContain("font-size: 1pt;", rule);
				Assert.DoesNotContain("list-style-type: none;", rule);
			}
		}

		[Fact]
		public void WordDocumentPublishedToDisk()
		{
			// Only this test makes the first save attempt fail.
			_saveFailsOnce = true;
			string files = Publish(Build(Sample("garden.rtf")), "TextOnlyCheckBox", "TextMostlyCheckBox");
			Assert.True(File.Exists(Path.Combine(files, "textonly", "document1.html")));
			string text = Read(Path.Combine(files, "textonly"));
			Assert.Contains("The Community Garden Year", text);
			Assert.Contains("Picture 1", text);
			// The two pictures were numbered 1 and 2 and the chart 3, following the order of the
			// steps in Publish.
			Assert.Contains("Long words 2", text);
			Assert.Contains("<caption>Chart 3</caption>", text);
			Assert.Contains(">Tulips<", text);
			Assert.Contains(">18</td>", text);
			Assert.DoesNotContain("sublist", text);	// the nested table of contents stands in its item
			Assert.DoesNotMatch("<div class=\"toc\">\\s*<h2>[^<]*</h2>\\s*<ol class=", text);	// nor in the bullets' 1pt style
			ListMarkersShow(files, text);
		}

		[Fact]
		public void PresentationPublishedToDiskHasFiveSlides()
		{
			string files = Publish(Build(Sample("presentation.xml")), "TextOnlyCheckBox", "TextMostlyCheckBox", "GraphicalCheckBox", "Res640CheckBox");
			for (int i = 1; i <= 5; i++)
				Assert.True(File.Exists(Path.Combine(files, "textonly", "slide" + i + ".html")));
			// Graphical output at 640x480 writes one PNG per slide. Slide 6, which the wizard does
			// not take, must leave no file in any folder.
			Assert.True(File.Exists(Path.Combine(files, "640x480", "slide5.png")));
			Assert.Empty(Directory.GetFiles(files, "slide6.*", SearchOption.AllDirectories));
			string text = Read(Path.Combine(files, "textonly"));
			Assert.Contains("Evronia Quarterly Review", text);
			Assert.Contains("Long words 1", text);
			Assert.Contains("<caption>Chart 2</caption>", text);
			Assert.Contains(">125</td>", text);
			Assert.DoesNotContain("sublist", text);	// the sub-level stands in its item
			ListMarkersShow(files, text);
		}

		[Fact]
		public void WorkbookPublishedToDiskHasOneSheet()
		{
			string files = Publish(Build(Sample("workbook.xml")), "TextOnlyCheckBox", "TextMostlyCheckBox", "OutlineCheckBox");
			// Exactly one sheet page must exist, because only the first worksheet is taken.
			Assert.Equal(new[] { Path.Combine(files, "textonly", "sheet1.html") }, Directory.GetFiles(Path.Combine(files, "textonly"), "sheet*.html"));
			string text = Read(Path.Combine(files, "textonly"));
			Assert.Contains("Sales by region, 2024 (thousand euro)", text);
			Assert.Contains("<caption>Chart 1</caption>", text);
			Assert.Contains(">91</td>", text);
			Assert.Contains("Long words 2", text);
		}
	}
}
