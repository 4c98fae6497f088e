/*
 * Tests drive the export wizards by clicking their non-public next and back buttons, so every move
 * runs through the wizard's own handlers. The helpers cover three jobs: Field reads controls by
 * name through reflection, PowerPointWizardWithSteps invokes the non-public PostDocumentSteps, and
 * ShowOptions puts an options step first with a plain step after it. Each wizard must be shown
 * before any click, because the first step only becomes current on Show. The options tests write
 * to and clear the current user's registry key, so the saved defaults persist from one test run to
 * the next. The last two tests feed literal RTF to the parser to check table column spans and
 * progress and cancel callbacks.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace OfficeExportWizardAddin.Tests
{
	/// <summary>
	/// The wizard's walk through its steps (TSWizards replacement and PostDocumentSteps), the options
	/// step saved to the registry, restored and read into Config, and the parser's progress listeners.
	/// </summary>
	public class WizardTests
	{
		/// <summary>
		/// Clicking the private buttons runs the wizard's real navigation path, not individual step
		/// methods.
		/// </summary>
		private static void Next(TSWizards.BaseWizard wizard) { Field<Button>(wizard, "next").PerformClick(); }
		private static void Back(TSWizards.BaseWizard wizard) { Field<Button>(wizard, "back").PerformClick(); }

		// a step that counts its OnFinish
		private class LastStep : TSWizards.BaseStep
		{
			/// <summary>
			/// Counts OnFinish calls; the finish test expects exactly one after the Finish click.
			/// </summary>
			internal int Finished;
			protected override void OnFinish() { Finished++; }
		}

		// options steps that confirm without a MessageBox
		private class QuietPowerPointOptions : SelectOptionsStepPowerPoint
		{
			/// <summary>
			/// Counts confirmations that would otherwise show a message box and block the test run.
			/// </summary>
			internal int Saved, Restored;
			protected override void ConfirmSettingsSaved() { Saved++; }
			protected override void ConfirmSettingsRestored() { Restored++; }
			/// <summary>
			/// Clicking the inherited save and restore controls runs their handlers exactly as a
			/// user would.
			/// </summary>
			internal void Save() { registry_button.PerformClick(); }
			internal void Restore() { RestoreDefaults.PerformClick(); }
		}

		/// <summary>
		/// The Word variant ignores confirmations, since its test checks only the registry and
		/// Config.
		/// </summary>
		private class QuietWordOptions : SelectOptionsStepWord
		{
			protected override void ConfirmSettingsSaved() { }
			protected override void ConfirmSettingsRestored() { }
			internal void Save() { registry_button.PerformClick(); }
			internal void Restore() { RestoreDefaults.PerformClick(); }
		}

		/// <summary>
		/// Searches the runtime type and then each base type in turn, because GetField with
		/// NonPublic does not return private fields declared on a base class. Throws
		/// MissingFieldException if no level has the name, and the cast fails if the field holds
		/// another type.
		/// </summary>
		private static T Field<T>(object owner, string name)
		{
			for (System.Type t = owner.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (f != null)
					return (T)f.GetValue(owner);
			}
			throw new System.MissingFieldException(owner.GetType().Name, name);
		}

		// the steps a presentation's wizard has once PostDocumentSteps chained them
		private static PowerPointWizard PowerPointWizardWithSteps(ArrayList steps)
		{
			PowerPointWizard wizard = new PowerPointWizard(null, null);
			// Intro and MetaInfo are added first; PostDocumentSteps appends the rest, making seven
			// steps in the order the first test checks.
			steps.Add(new IntroStep());
			steps.Add(new MetaInfoStep());
			// The method is non-public and static, so it is invoked by reflection with a null
			// target and the list, wizard and true as arguments.
			typeof(WizardFactory).GetMethod("PostDocumentSteps", BindingFlags.NonPublic | BindingFlags.Static)
				.Invoke(null, new object[] { steps, wizard, true });
			return wizard;
		}

		[Fact]
		public void PostDocumentStepsChainTheStepsByNameAndNextAndBackWalkThem()
		{
			ArrayList steps = new ArrayList();
			PowerPointWizard wizard = PowerPointWizardWithSteps(steps);

			System.Type[] kinds = { typeof(IntroStep), typeof(MetaInfoStep), typeof(BackgroundColorStep),
				typeof(SelectOptionsStepPowerPoint), typeof(SaveDocumentStep), typeof(ImageOmittedStep), typeof(FinishStep) };
			// With seven steps, step 3 must be named Step3, with previous Step2 and next Step4.
			// Step 0 has an empty previous step and step 6 has next FINISHED.
			Assert.Equal(kinds.Length, steps.Count);
			for (int i = 0; i < kinds.Length; i++)
			{
				OfficeExportBaseStep step = (OfficeExportBaseStep)steps[i];
				Assert.IsType(kinds[i], step);
				Assert.Equal("Step" + i, step.ThisStep);
				Assert.Equal(i == 0 ? "" : "Step" + (i - 1), step.PreviousStep);
				Assert.Equal(i == kinds.Length - 1 ? "FINISHED" : "Step" + (i + 1), step.NextStep);
				Assert.Equal(step.NextStep, step.NextMajorStep);
			}

			// Show makes steps[0] current, and Back stays disabled on it.
			wizard.Show();
			Assert.Same(steps[0], wizard.CurrentStep);
			Assert.False(wizard.BackEnabled);
			// Two Nexts reach Step2 and Back returns to Step1, then two more Nexts reach Step3, so
			// Back undoes exactly one move.
			Next(wizard);
			Next(wizard);
			Assert.Same(steps[2], wizard.CurrentStep);
			Back(wizard);
			Assert.Same(steps[1], wizard.CurrentStep);
			Assert.True(wizard.BackEnabled);
			Next(wizard);
			Next(wizard);
			Assert.Same(steps[3], wizard.CurrentStep);
			wizard.Dispose();
		}

		[Fact]
		public void TitleAuthorAndBackgroundColourReachTheDocumentAndItsCss()
		{
			ArrayList steps = new ArrayList();
			PowerPointWizard wizard = PowerPointWizardWithSteps(steps);
			// A style named SlideMaster-Body is registered so the background step has a style to
			// colour, and the test reads that style's screen CSS.
			TextStyle body = new TextStyle("SlideMaster-Body");
			wizard.TheDocument.AddStyle(body.Name, body);
			wizard.Show();
			Next(wizard);

			// The trailing space is there to check that leaving the step trims it.
			Field<TextBox>(steps[1], "TitleBox").Text = "Garden Report ";
			Field<TextBox>(steps[1], "AuthorBox").Text = "M. Green";
			Next(wizard);
			Assert.Equal("Garden Report", wizard.TheDocument.Meta.Title);
			Assert.Equal("M. Green", wizard.TheDocument.Meta.Author);

			Field<CheckBox>(steps[2], "UseBackgroundColorCheckBox").Checked = true;
			// RGB 255,255,204 must appear in the CSS as #FFFFCC, because FF is 255 and CC is 204.
			Field<Panel>(steps[2], "PreviewPanel").BackColor = Color.FromArgb(255, 255, 204);
			Next(wizard);
			Assert.Contains("background-color: #FFFFCC;", body.ToString(TextStyle.StyleOutputMode.Screen));

			// unticked, the text keeps no background of its own
			Back(wizard);
			Field<CheckBox>(steps[2], "UseBackgroundColorCheckBox").Checked = false;
			Next(wizard);
			Assert.Null(body.BackgroundColor);
			wizard.Dispose();
		}

		[Fact]
		public void FinishedRunsTheStepsFinishAndClosesTheWizard()
		{
			// A bare BaseWizard with two hand-named steps. Because IsFinished is set on the last
			// step, its button reads &Finish, and clicking it runs OnFinish once, sets
			// DialogResult to OK and disposes the wizard.
			TSWizards.BaseWizard wizard = new TSWizards.BaseWizard();
			TSWizards.BaseStep first = new TSWizards.BaseStep();
			first.NextStep = "Last";
			LastStep last = new LastStep();
			last.PreviousStep = "First";
			last.NextStep = "FINISHED";
			last.IsFinished = true;
			wizard.AddStep("First", first);
			wizard.AddStep("Last", last);
			wizard.FirstStepName = "First";
			wizard.Show();

			Next(wizard);
			Assert.Same(last, wizard.CurrentStep);
			Assert.Equal("&Finish", Field<Button>(wizard, "next").Text);
			Next(wizard);
			Assert.Equal(1, last.Finished);
			Assert.Equal(DialogResult.OK, wizard.DialogResult);
			Assert.True(wizard.IsDisposed);
		}

		[Fact]
		public void AFailingStepOrARemovedNextStepLeadsToTheErrorStep()
		{
			TSWizards.BaseWizard wizard = new TSWizards.BaseWizard();
			TSWizards.BaseStep first = new TSWizards.BaseStep();
			first.NextStep = "Second";
			TSWizards.BaseStep second = new TSWizards.BaseStep();
			second.PreviousStep = "First";
			ErrorFinishStep error = new ErrorFinishStep();
			wizard.AddStep("First", first);
			wizard.AddStep("Second", second);
			wizard.AddStep("ERROR", error);
			wizard.FirstStepName = "First";
			wizard.Show();

			// After this removal, first.NextStep names a missing step, so Next moves to the step
			// registered as ERROR, with Back disabled there.
			wizard.RemoveStep("Second");
			Next(wizard);
			Assert.Same(error, wizard.CurrentStep);
			Assert.False(wizard.BackEnabled);

			// a validation that throws
			wizard.AddStep("Second", second);
			// Second is added back and made to lead to Third, but its ValidateStep handler throws,
			// so Next lands on ERROR instead of Third.
			wizard.AddStep("Third", new TSWizards.BaseStep());
			second.NextStep = "Third";
			second.ValidateStep += delegate(object sender, CancelEventArgs e) { throw new System.InvalidOperationException("no"); };
			// ShowStep is non-public; calling it makes Second current directly, without navigating
			// from the error step.
			typeof(TSWizards.BaseWizard).GetMethod("ShowStep", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(wizard, new object[] { "Second" });
			Next(wizard);
			Assert.Same(error, wizard.CurrentStep);

			// Next on the error step closes the wizard with DialogResult OK.
			Next(wizard);
			Assert.Equal(DialogResult.OK, wizard.DialogResult);
		}

		// an export wizard showing the options step, a plain step after it
		private static void ShowOptions(OfficeExportBaseWizard wizard, SelectOptionsStep options)
		{
			// Reaching the plain step named Save shows that the options step passed its checks on
			// Next.
			options.NextStep = "Save";
			wizard.AddStep("Options", options);
			wizard.AddStep("Save", new TSWizards.BaseStep());
			wizard.FirstStepName = "Options";
			wizard.Show();
		}

		[Fact]
		public void NoOutputFormatTickedHoldsNextBack()
		{
			ExcelWizard wizard = new ExcelWizard(null, null);
			SelectOptionsStepExcel options = new SelectOptionsStepExcel();
			ShowOptions(wizard, options);
			// With all three format boxes unticked, Next keeps the options step current and Config
			// gets no formats.
			Field<CheckBox>(options, "TextOnlyCheckBox").Checked = false;
			Field<CheckBox>(options, "TextMostlyCheckBox").Checked = false;
			Field<CheckBox>(options, "OutlineCheckBox").Checked = false;
			Next(wizard);
			Assert.Same(options, wizard.CurrentStep);
			Assert.Equal(0, wizard.Config.OutputFormats.Count);

			Field<CheckBox>(options, "TextMostlyCheckBox").Checked = true;
			// Once TextMostly is ticked Next goes through, and the Indices tick reaches Config as
			// the string "true".
			Field<CheckBox>(options, "IndicesCheckBox").Checked = true;
			Next(wizard);
			Assert.IsType<TSWizards.BaseStep>(wizard.CurrentStep);
			Assert.NotNull(wizard.Config.OutputFormats["TextMostly"]);
			Assert.Null(wizard.Config.OutputFormats["TextOnly"]);
			Assert.Equal("true", wizard.Config.IncludeIndices);
			wizard.Dispose();
		}

		[Fact]
		public void OptionsSavedToTheRegistryAreRestoredAndReadIntoConfig()
		{
			PowerPointWizard wizard = new PowerPointWizard(null, null);
			QuietPowerPointOptions options = new QuietPowerPointOptions();
			ShowOptions(wizard, options);
			// Restore first, so the test starts from the default controls whatever an earlier run
			// saved.
			options.Restore();
			Field<CheckBox>(options, "TextOnlyCheckBox").Checked = false;
			Field<CheckBox>(options, "HandoutCheckBox").Checked = false;
			Field<CheckBox>(options, "OutlineCheckBox").Checked = false;
			Field<CheckBox>(options, "Res640CheckBox").Checked = false;
			Field<CheckBox>(options, "Res1024CheckBox").Checked = true;
			Field<ComboBox>(options, "PreferredResolutionBox").Text = "1024x768";
			Field<CheckBox>(options, "SpeakerNotesCheckBox").Checked = false;
			Field<CheckBox>(options, "ReviewNotesCheckBox").Checked = true;
			Field<TextBox>(options, "DefaultFileNameBox").Text = "start.html";
			Field<ComboBox>(options, "LanguageBox").Text = "English";
			Field<ComboBox>(options, "ColorSchemeBox").Text = "High Contrast";
			// Saving writes the choices under the current user's registry key and counts one
			// confirmation.
			options.Save();
			Assert.Equal(1, options.Saved);
			wizard.Dispose();

			// a new wizard's options step starts from the saved defaults
			wizard = new PowerPointWizard(null, null);
			options = new QuietPowerPointOptions();
			ShowOptions(wizard, options);
			Next(wizard);
			OfficeExportConfig config = wizard.Config;
			ArrayList names = new ArrayList();
			foreach (OutputFormat format in config.OutputFormats)
				names.Add(format.Name);
			// TextMostly and 800x600 were left untouched and keep their default tick; 640x480 was
			// unticked and is missing from the list.
			Assert.Equal(new object[] { "TextMostly", "800x600", "1024x768" }, names.ToArray());
			Assert.Equal("1024x768", config.PreferredGraphicOutputFormat.Name);
			// The 1024x768 format links to the next lower resolution, whose width is 800.
			Assert.Equal(800, ((GraphicOutputFormat)config.OutputFormats["1024x768"]).LowerResolutionGraphicOutputFormat.Width);
			// TextMostly refers to the very same preferred graphic format object, not an equal
			// copy.
			Assert.Same(config.PreferredGraphicOutputFormat, config.OutputFormats["TextMostly"].OtherOutputFormats["1024x768"]);
			Assert.False(config.IncludeSpeakerNotes);
			Assert.True(config.IncludeReviewNotes);
			Assert.Equal("start.html", config.IndexFileName);
			// The language box text English becomes the code en, and the High Contrast scheme
			// gives a header background of #000000.
			Assert.Equal("en", config.OutputLanguage);
			Assert.Equal("#000000", config.ColorScheme.HeaderBgColor);

			// restoring the defaults forgets them
			options.Restore();
			Assert.Equal(1, options.Restored);
			Assert.True(Field<CheckBox>(options, "TextOnlyCheckBox").Checked);
			Assert.Equal("index.html", Field<TextBox>(options, "DefaultFileNameBox").Text);
			Assert.Equal("(Default)", Field<ComboBox>(options, "ColorSchemeBox").Text);
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(OfficeExportConfig.RegistryPath))
				Assert.Null(key.GetValue("PpDefaultFileName"));
			wizard.Dispose();
		}

		[Fact]
		public void OptionsWithoutAnOutputLanguageStillSave()
		{
			WordWizard wizard = new WordWizard(null, null);
			QuietWordOptions options = new QuietWordOptions();
			ShowOptions(wizard, options);
			// With no language selected, the save stores an empty string and Config reads back an
			// empty language; Outline stays among the default formats.
			Field<ComboBox>(options, "LanguageBox").SelectedIndex = -1;
			options.Save();
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(OfficeExportConfig.RegistryPath))
				Assert.Equal("", key.GetValue("WdOutputLanguage"));
			Next(wizard);
			Assert.Equal("", wizard.Config.OutputLanguage);
			Assert.NotNull(wizard.Config.OutputFormats["Outline"]);
			// Clears what this test saved, so later runs start from the defaults.
			options.Restore();
			wizard.Dispose();
		}

		[Fact]
		public void ParserSpansTheColumnsOfEachTableByItsOwnCells()
		{
			// Describes a two-column table whose last cell contains a nested \trowd...\row group,
			// followed by a plain paragraph. The second copy widens the \cellx boundaries from
			// 2000/4000 to 3000/6000.
			string table = @"\trowd \clwWidth2000 \cellx2000\clwWidth2000 \cellx4000
\pard\plain \intbl A\cell B\cell \pard\plain \intbl {\trowd \clwWidth2000 \cellx2000\clwWidth2000 \cellx4000\row }
\pard\plain Between.\par
";
			string rtf = @"{\rtf1\ansi\deff0{\fonttbl{\f0\fswiss\fcharset0 Arial;}}
" + table + table.Replace("2000", "3000").Replace("4000", "6000") + "}";
			WordDocument doc = new WordDocument(null);
			new RtfParser(doc).Parse(rtf, doc);
			Section section = (Section)doc[0];
			// Expects four parts: table, paragraph, table, paragraph. In each table's first row,
			// the second of the two cells spans one column, so each table's spans are measured
			// against its own boundaries and not the first table's.
			Assert.Equal(4, section.Count);
			Assert.Equal("Between.", section[1].ToString());	// the paragraph that ends a table is kept
			Assert.Equal("Between.", section[3].ToString());
			foreach (Table t in new OfficePart[] { section[0], section[2] })
			{
				Assert.Equal(2, t.BodyRows[0].RowData.Count);
				Assert.Equal(1, t.BodyRows[0].RowData[1].ColSpan);
			}
		}

		[Fact]
		public void ParserReportsPercentAndStopsWhenCancelled()
		{
			string rtf = @"{\rtf1\ansi\deff0{\fonttbl{\f0\fswiss\fcharset0 Arial;}}
{\pard\plain\f0\fs24 First paragraph of the text.\par }
{\pard\plain\f0\fs24 Second paragraph.\par }
}";
			WordDocument doc = new WordDocument(null);
			RtfParser parser = new RtfParser(doc);
			ArrayList reported = new ArrayList();
			// The arguments are a percent callback, null, a cancel query that never asks to stop,
			// and the sender.
			parser.RegisterListeners(delegate(object o, int percent) { reported.Add(percent); }, null,
				delegate(object o) { return false; }, this);
			parser.Parse(rtf, doc);
			// Expects more than ten reports that never decrease, with the last one between 90 and
			// 99, so the parse itself never reports 100.
			Assert.True(reported.Count > 10);
			for (int i = 1; i < reported.Count; i++)
				Assert.True((int)reported[i - 1] <= (int)reported[i]);
			Assert.InRange((int)reported[reported.Count - 1], 90, 99);

			reported.Clear();
			WordDocument stopped = new WordDocument(null);
			parser = new RtfParser(stopped);
			parser.RegisterListeners(delegate(object o, int percent) { reported.Add(percent); }, null,
				delegate(object o) { return reported.Count >= 3; }, this);
			parser.Parse(rtf, stopped);
			Assert.Equal(3, reported.Count);
		}
	}
}
