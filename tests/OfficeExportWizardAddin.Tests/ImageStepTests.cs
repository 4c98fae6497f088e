/*
 * Drives GetImageTypeStep inside a real TSWizards wizard, the way a user would. Each test calls
 * Start first, which builds a slide holding one picture, a fake shape and a two-step wizard, and
 * sets the shared fields that the other helpers and asserts read. Choose ticks a radio button
 * found by reflection and presses Next. The test then fills the slave step's controls through
 * Field and checks two things: what replaced the picture in the slide, and what was written into
 * the shape's alternative text, parsed back with WebTextParser. Every test disposes its wizard at
 * the end.
 */
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace OfficeExportWizardAddin.Tests
{
	/// <summary>
	/// The image steps driven as the wizard drives them: GetImageTypeStep's five choices, their slave
	/// steps, and what each leaves in the model part and in the shape's alternative text.
	/// </summary>
	public class ImageStepTests
	{
		// test double: a shape whose alternative text is a field
		private class FakeShapeWrapper : OfficeShapeWrapper
		{
			/// <summary>
			/// AlternativeText has a setter so the steps can write to it and the tests can read
			/// back what was written. The text frame text is fixed when the fake is built.
			/// </summary>
			private string _alternativeText;
			private string _textFrameText;
			internal FakeShapeWrapper(string alternativeText, string textFrameText)
			{
				_alternativeText = alternativeText;
				_textFrameText = textFrameText;
			}
			/// <summary>
			/// Apart from the two texts, every member returns null, zero or Picture. The image
			/// steps tested here get by without an Office shape.
			/// </summary>
			public override object ShapeObject { get { return null; } }
			public override string AlternativeText { get { return _alternativeText; } set { _alternativeText = value; } }
			public override void BringIntoView() { }
			public override OfficeDocWrapper ParentDocumentWrapper { get { return null; } }
			public override object OLEObject { get { return null; } }
			public override OfficeShapeType ShapeType { get { return OfficeShapeType.Picture; } }
			public override string ShapeTextEffectText { get { return null; } }
			public override float ShapeBrightness { get { return 0; } }
			public override int ShapeGroupCount { get { return 0; } }
			public override string TextFrameText { get { return _textFrameText; } }
		}

		/// <summary>
		/// Exposes the base wizard's next and back buttons. PerformClick runs the same handlers as
		/// a user's click.
		/// </summary>
		private class TestWizard : TSWizards.BaseWizard
		{
			internal void Next() { next.PerformClick(); }
			internal void Back() { back.PerformClick(); }
		}

		/// <summary>
		/// Set by Start, then read by Choose and by each test's asserts.
		/// </summary>
		private TestWizard wizard;
		private OfficeParts slide;
		private GetImageTypeStep typeStep;
		private FakeShapeWrapper shape;
		private TSWizards.BaseStep end;

		// a wizard showing the image type step of the slide's one picture, "Step1" after it
		private void Start(string alternativeText, string textFrameText)
		{
			// The default picture is a plain Image, so the type step starts with no choice tied to
			// a richer part.
			Start(new Image(null), alternativeText, textFrameText);
		}

		/// <summary>
		/// The picture is added to a slide with no parent, so slide[0] shows what the step puts in
		/// its place. A text frame is attached only when textFrameText is non-null, and the fake
		/// shape reports that same text.
		/// </summary>
		private void Start(Image picture, string alternativeText, string textFrameText)
		{
			slide = new OfficeParts(null);
			picture.PathName = "image1.png";
			picture.PositionDescription = "Image 1 on Slide 1";
			if (textFrameText != null)
				picture.TextFrame = new OfficeParts(slide);
			slide.Add(picture);
			shape = new FakeShapeWrapper(alternativeText, textFrameText);

			wizard = new TestWizard();
			typeStep = new GetImageTypeStep();
			typeStep.OfficePart = picture;
			typeStep.ShapeWrapper = shape;
			typeStep.ThisStep = "Step0";
			// Both next names point at "Step1". So whether or not slave steps are inserted, the
			// walk ends on the bare end step.
			typeStep.NextMajorStep = typeStep.NextStep = "Step1";
			wizard.AddStep("Step0", typeStep);
			end = new TSWizards.BaseStep();
			// The end step's PreviousStep leads Back to the type step.
			end.PreviousStep = "Step0";
			wizard.AddStep("Step1", end);
			wizard.FirstStepName = "Step0";
			// Show opens the wizard on FirstStepName, which makes the type step current.
			wizard.Show();
		}

		/// <summary>
		/// Climbs from the runtime type through each base type, because GetField with NonPublic
		/// does not return private fields declared on a base class. The first match is cast to T.
		/// If no match is found, it throws with the runtime type's name.
		/// </summary>
		private static T Field<T>(object step, string name)
		{
			for (System.Type t = step.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (f != null)
					return (T)f.GetValue(step);
			}
			throw new System.MissingFieldException(step.GetType().Name, name);
		}

		/// <summary>
		/// The wizard must still be showing the type step. After Next, the chosen option either
		/// inserts its slave steps or goes straight to the end step.
		/// </summary>
		private void Choose(string radioButton)
		{
			Assert.Same(typeStep, wizard.CurrentStep);
			Field<RadioButton>(typeStep, radioButton).Checked = true;
			wizard.Next();
		}

		[Fact]
		public void DecorativeImageStoresShortDescription()
		{
			Start("", null);
			Choose("DecorativeImageRadioButton");
			// The decorative choice is followed by the short description step.
			ImageShortDescriptionStep step = Assert.IsType<ImageShortDescriptionStep>(wizard.CurrentStep);
			Field<TextBox>(step, "ShortDescriptionTextBox").Text = "A red line";
			wizard.Next();

			// The picture in slide[0] is replaced by a DecorativeImage that keeps the picture's
			// PathName.
			DecorativeImage part = Assert.IsType<DecorativeImage>(slide[0]);
			Assert.Equal("A red line", part.Description);
			Assert.Equal("image1.png", part.PathName);
			Assert.False(part.UseTextFrame);
			Assert.StartsWith("Short Description: A red line", shape.AlternativeText);
			// Only a short description is written, so the parser finds no long description.
			Assert.Null(new WebTextParser(shape.AlternativeText).LongDesc);
			wizard.Dispose();
		}

		[Fact]
		public void DecorativeImageWithoutDescriptionEmptiesAlternativeText()
		{
			// The old short description must be removed from the alternative text, not kept.
			Start("Short Description: Old words", null);
			Choose("DecorativeImageNoDescRadioButton");

			// This choice adds no slave steps, so one Next reaches the end step.
			Assert.Same(end, wizard.CurrentStep);
			Assert.Empty(typeStep.SlaveSteps);
			DecorativeImage part = Assert.IsType<DecorativeImage>(slide[0]);
			Assert.Equal("", part.Description);
			Assert.Equal("", shape.AlternativeText);
			wizard.Dispose();
		}

		[Fact]
		public void InformativeImageStartsFromAlternativeTextAndKeepsSerial()
		{
			// The existing alternative text prefills the short description. The serial IN3 must
			// survive the rewrite.
			Start("Short Description: Sales chart Image Serial: IN3", null);
			Choose("InformativeImageRadioButton");
			ImageLongDescriptionStep step = Assert.IsType<ImageLongDescriptionStep>(wizard.CurrentStep);
			Assert.Equal("Sales chart", Field<TextBox>(step, "ShortDescriptionTextBox").Text);
			Field<TextBox>(step, "LongDescriptionTextBox").Text = "Sales rose every month.";
			wizard.Next();

			InformativeImage part = Assert.IsType<InformativeImage>(slide[0]);
			Assert.Equal("Sales chart", part.Description);
			Assert.Equal("Sales rose every month.", part.LongDescription);
			WebTextParser parser = new WebTextParser(shape.AlternativeText);
			Assert.Equal("Sales chart", parser.ShortDesc);
			Assert.Equal("Sales rose every month.", parser.LongDesc);
			Assert.Equal("IN3", parser.ImageSerial);
			wizard.Dispose();
		}

		[Fact]
		public void TypedChartDataRoundTripsThroughAlternativeText()
		{
			// Only a serial is present, so the chart fields start empty and the count boxes can be
			// edited.
			Start("Image Serial: IN3", null);
			Choose("ChartRadioButton");
			ImageChartDescriptionStep description = Assert.IsType<ImageChartDescriptionStep>(wizard.CurrentStep);
			Assert.True(Field<NumericUpDown>(description, "CategoriesUpDown").Enabled);
			Field<TextBox>(description, "CaptionTextBox").Text = "Rainfall";
			Field<TextBox>(description, "SummaryTextBox").Text = "Wetter in February.";
			// The two counts set the grid sizes that follow: 2 category rows and 1 series row.
			Field<NumericUpDown>(description, "CategoriesUpDown").Text = "2";	// typed, not yet taken into Value
			Field<NumericUpDown>(description, "SeriesUpDown").Text = "1";
			wizard.Next();

			// The categories grid has exactly as many rows as the typed count, and its names can
			// be edited.
			DataGridView categories = Field<DataGridView>(Assert.IsType<ImageChartCategoriesStep>(wizard.CurrentStep), "NamesGrid");
			Assert.Equal(2, categories.Rows.Count);
			Assert.False(categories.Columns["Name"].ReadOnly);
			categories.Rows[0].Cells["Name"].Value = "January";
			categories.Rows[0].Cells["Abbr"].Value = "Jan";
			categories.Rows[1].Cells["Name"].Value = "February";
			wizard.Next();

			DataGridView series = Field<DataGridView>(Assert.IsType<ImageChartSeriesStep>(wizard.CurrentStep), "NamesGrid");
			Assert.Equal(1, series.Rows.Count);
			series.Rows[0].Cells["Name"].Value = "Millimetres";
			series.Rows[0].Cells["Abbr"].Value = "mm";
			wizard.Next();

			// Row 0 of the values grid carries the category names, starting at column 1. Row 1 is
			// the single series. Its column 1 (51) becomes DataItems[0] and its column 2 (64)
			// becomes DataItems[1].
			DataGridView values = Field<DataGridView>(Assert.IsType<ImageChartDataStep>(wizard.CurrentStep), "ValuesGrid");
			Assert.Equal("January", values.Rows[0].Cells[1].Value);
			values.Rows[1].Cells[1].Value = "51";
			values.Rows[1].Cells[2].Value = "64";
			wizard.Next();

			// The picture becomes a Chart. The alternative text gains a manual chart data block,
			// and WebTextParser rebuilds from it the same caption, summary, categories,
			// abbreviations and values.
			Chart part = Assert.IsType<Chart>(slide[0]);
			Assert.Equal("Rainfall", part.Caption);
			Assert.Equal("64", part.Serieses[0].DataItems[1].ToString());
			Assert.Contains("Manual Chart Data:", shape.AlternativeText);
			Assert.Equal("IN3", new WebTextParser(shape.AlternativeText).ImageSerial);
			Chart read = new WebTextParser(shape.AlternativeText).TheChart;
			Assert.Equal("Rainfall", read.Caption);
			Assert.Equal("Wetter in February.", read.Summary);
			Assert.Equal(2, read.CategoryCount);
			Assert.Equal("February", read.Categories[1].ToString());
			Assert.Equal("Jan", read.Categories[0].abbr);
			Assert.Equal("Millimetres", read.Serieses[0].Label.ToString());
			Assert.Equal("mm", read.Serieses[0].Label.abbr);
			Assert.Equal("51", read.Serieses[0].DataItems[0].ToString());
			Assert.Equal("64", read.Serieses[0].DataItems[1].ToString());
			wizard.Dispose();
		}

		[Fact]
		public void ChartReadFromShapeWritesDescriptionsOnly()
		{
			Chart chart = new Chart("Rainfall", "", 1, 2, null);
			// The picture is already a Chart, so the type step opens with the chart option ticked.
			Start(chart, "", null);
			Assert.True(Field<RadioButton>(typeStep, "ChartRadioButton").Checked);
			wizard.Next();
			ImageChartDescriptionStep description = Assert.IsType<ImageChartDescriptionStep>(wizard.CurrentStep);
			// The count boxes are disabled, and one Next from the description step reaches the end
			// step without the categories, series or data steps.
			Assert.False(Field<NumericUpDown>(description, "CategoriesUpDown").Enabled);
			Assert.Equal("Rainfall", Field<TextBox>(description, "CaptionTextBox").Text);
			Field<TextBox>(description, "SummaryTextBox").Text = "Wetter in February.";
			wizard.Next();

			Assert.Same(end, wizard.CurrentStep);
			// The same Chart object stays in the slide with only its Summary changed. The
			// alternative text holds the caption and summary as short and long descriptions, with
			// no manual data block.
			Assert.Same(chart, slide[0]);
			Assert.Equal("Wetter in February.", chart.Summary);
			Assert.DoesNotContain("Manual Chart Data:", shape.AlternativeText);
			WebTextParser parser = new WebTextParser(shape.AlternativeText);
			Assert.Equal("Rainfall", parser.ShortDesc);
			Assert.Equal("Wetter in February.", parser.LongDesc);
			wizard.Dispose();
		}

		[Fact]
		public void ConvertToTextUsesTheTextFrame()
		{
			Start("", "Quarterly results");
			// Kept before Choose, because the choice replaces slide[0].
			Image picture = (Image)slide[0];
			Choose("ConvertToTextRadio");

			// Converting to text adds no slave steps. The new DecorativeImage shares the picture's
			// TextFrame object, and the frame's text is written into the alternative text.
			Assert.Empty(typeStep.SlaveSteps);
			DecorativeImage part = Assert.IsType<DecorativeImage>(slide[0]);
			Assert.True(part.UseTextFrame);
			Assert.Same(picture.TextFrame, part.TextFrame);
			Assert.StartsWith("Text Frame: Quarterly results", shape.AlternativeText);
			wizard.Dispose();
		}

		[Fact]
		public void ChoosingAgainAfterBackReplacesTheSlaveSteps()
		{
			Start("", null);
			Choose("InformativeImageRadioButton");
			Assert.IsType<ImageLongDescriptionStep>(wizard.CurrentStep);
			// Back returns to the type step, where the test makes a second choice.
			wizard.Back();
			Choose("DecorativeImageRadioButton");

			Assert.IsType<ImageShortDescriptionStep>(wizard.CurrentStep);
			// The slave list holds only "Step0-1", the type step's name plus a suffix. The
			// informative step's entry was replaced, not appended. The slide still has one part,
			// and typeStep.OfficePart points at the latest replacement.
			Assert.Equal(new object[] { "Step0-1" }, typeStep.SlaveSteps.ToArray());
			Assert.Equal(1, slide.Count);
			Assert.IsType<DecorativeImage>(slide[0]);
			Assert.Same(slide[0], typeStep.OfficePart);
			wizard.Dispose();
		}
	}
}
