/*
 * Wizard step that asks what kind of picture a shape is, preselects an answer from markers in the
 * shape's alternative text, and on leaving the step rebuilds both the document model and the
 * wizard path to match. ShowStep reads ShapeWrapper and OfficePart to pick a radio button, and
 * each CheckedChanged handler records the choice in _currentSelection. ValidateStep compares that
 * with _oldSelection; when they differ it removes the follow-up steps it added before, puts a new
 * DecorativeImage, InformativeImage or Chart in place of OfficePart in its parent, and registers
 * new follow-up steps named after ThisStep with a numeric suffix. NextStep is then set to the
 * first such step or straight to NextMajorStep.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TSWizards;
using WPW.IO;
using WPW.IO.Exceptions;
using OfficeExportWizardAddin;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// GetImageTypeStep collects the type of an image.
	/// </summary>
	internal class GetImageTypeStep : StepWithImage
	{
		private System.Windows.Forms.RadioButton DecorativeImageRadioButton;
		private System.Windows.Forms.RadioButton DecorativeImageNoDescRadioButton;
		private System.Windows.Forms.RadioButton InformativeImageRadioButton;
		private System.Windows.Forms.RadioButton ChartRadioButton;
		private System.Windows.Forms.RadioButton ConvertToTextRadio;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Track the changes we are making.
		/// </summary>
		private ImageTypes _currentSelection = ImageTypes.Invalid1;

		/// <summary>
		/// Track the changes that we most recently made.
		/// </summary>
		private ImageTypes _oldSelection = ImageTypes.Invalid2;

		/// <summary>
		/// Define the possible image types.
		/// </summary>
		public enum ImageTypes {
			/// <summary>
			/// Invalid1 and Invalid2 are distinct sentinels: the current and old selections start
			/// on different ones, so the first validation always rebuilds, and ShowStep preselects
			/// a button only while the current selection still holds one of them.
			/// </summary>
			Invalid1 = -2,
			Invalid2 = -1,
			None = 0,
			Decorative,
			DecorativeNoDesc,
			Informative,
			Table,
			Diagram,
			Chart,
			ConvertToText
		};

		/// <summary>
		/// Construct the Get Image Type Step.
		/// </summary>
		internal GetImageTypeStep()
		{
			InitializeComponent();
			this.ImageStepDescription = "Select a Type for this Image or, if this is a text object, convert it to text.";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.DecorativeImageRadioButton = new System.Windows.Forms.RadioButton();
			this.InformativeImageRadioButton = new System.Windows.Forms.RadioButton();
			this.ChartRadioButton = new System.Windows.Forms.RadioButton();
			this.DecorativeImageNoDescRadioButton = new System.Windows.Forms.RadioButton();
			this.ConvertToTextRadio = new System.Windows.Forms.RadioButton();
			this.ControlGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// CurrentImageBox
			// 
			this.CurrentImageBox.Name = "CurrentImageBox";
			// 
			// ControlGroup
			// 
			this.ControlGroup.Controls.Add(this.ConvertToTextRadio);
			this.ControlGroup.Controls.Add(this.DecorativeImageNoDescRadioButton);
			this.ControlGroup.Controls.Add(this.DecorativeImageRadioButton);
			this.ControlGroup.Controls.Add(this.InformativeImageRadioButton);
			this.ControlGroup.Controls.Add(this.ChartRadioButton);
			this.ControlGroup.Name = "ControlGroup";
			this.ControlGroup.Text = "Image Type";
			// 
			// Description
			// 
			this.Description.Name = "Description";
			// 
			// DecorativeImageRadioButton
			// 
			this.DecorativeImageRadioButton.AccessibleDescription = "Decorative Image";
			this.DecorativeImageRadioButton.AccessibleName = "Decorative Image";
			this.DecorativeImageRadioButton.Location = new System.Drawing.Point(8, 16);
			this.DecorativeImageRadioButton.Name = "DecorativeImageRadioButton";
			this.DecorativeImageRadioButton.Size = new System.Drawing.Size(264, 24);
			this.DecorativeImageRadioButton.TabIndex = 0;
			this.DecorativeImageRadioButton.TabStop = true;
			this.DecorativeImageRadioButton.Text = "&Decorative Image";
			this.DecorativeImageRadioButton.CheckedChanged += new System.EventHandler(this.DecorativeImageRadioButton_CheckedChanged);
			// 
			// InformativeImageRadioButton
			// 
			this.InformativeImageRadioButton.AccessibleDescription = "Informative Image";
			this.InformativeImageRadioButton.AccessibleName = "Informative Image";
			this.InformativeImageRadioButton.Location = new System.Drawing.Point(8, 64);
			this.InformativeImageRadioButton.Name = "InformativeImageRadioButton";
			this.InformativeImageRadioButton.Size = new System.Drawing.Size(264, 24);
			this.InformativeImageRadioButton.TabIndex = 1;
			this.InformativeImageRadioButton.TabStop = true;
			this.InformativeImageRadioButton.Text = "&Informative Image";
			this.InformativeImageRadioButton.CheckedChanged += new System.EventHandler(this.InformativeImageRadioButton_CheckedChanged);
			// 
			// ChartRadioButton
			// 
			this.ChartRadioButton.AccessibleDescription = "Chart";
			this.ChartRadioButton.AccessibleName = "Chart";
			this.ChartRadioButton.Location = new System.Drawing.Point(8, 88);
			this.ChartRadioButton.Name = "ChartRadioButton";
			this.ChartRadioButton.Size = new System.Drawing.Size(264, 24);
			this.ChartRadioButton.TabIndex = 2;
			this.ChartRadioButton.TabStop = true;
			this.ChartRadioButton.Text = "C&hart";
			this.ChartRadioButton.CheckedChanged += new System.EventHandler(this.ChartRadioButton_CheckedChanged);
			// 
			// DecorativeImageNoDescRadioButton
			// 
			this.DecorativeImageNoDescRadioButton.AccessibleDescription = "Pure Decorative Image";
			this.DecorativeImageNoDescRadioButton.AccessibleName = "Pure Decorative Image";
			this.DecorativeImageNoDescRadioButton.Location = new System.Drawing.Point(8, 40);
			this.DecorativeImageNoDescRadioButton.Name = "DecorativeImageNoDescRadioButton";
			this.DecorativeImageNoDescRadioButton.Size = new System.Drawing.Size(264, 24);
			this.DecorativeImageNoDescRadioButton.TabIndex = 3;
			this.DecorativeImageNoDescRadioButton.TabStop = true;
			this.DecorativeImageNoDescRadioButton.Text = "Decorative Image (No D&escription)";
			this.DecorativeImageNoDescRadioButton.CheckedChanged += new System.EventHandler(this.DecorativeImageNoDescRadioButton_CheckedChanged);
			// 
			// ConvertToTextRadio
			// 
			this.ConvertToTextRadio.AccessibleDescription = "Convert to Text";
			this.ConvertToTextRadio.AccessibleName = "Convert to Text";
			this.ConvertToTextRadio.Location = new System.Drawing.Point(8, 112);
			this.ConvertToTextRadio.Name = "ConvertToTextRadio";
			this.ConvertToTextRadio.Size = new System.Drawing.Size(264, 24);
			this.ConvertToTextRadio.TabIndex = 4;
			this.ConvertToTextRadio.TabStop = true;
			this.ConvertToTextRadio.Text = "C&onvert to Text";
			this.ConvertToTextRadio.CheckedChanged += new System.EventHandler(this.ConvertToTextRadio_CheckedChanged);
			// 
			// GetImageTypeStep
			// 
			this.Name = "GetImageTypeStep";
			this.StepTitle = "Select Image Type";
			this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.GetImageTypeStep_ValidateStep);
			this.ShowStep += new System.EventHandler(this.GetImageTypeStep_ShowStep);
			this.ControlGroup.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void GetImageTypeStep_ShowStep(object sender, System.EventArgs e) 
		{
			// Convert to Text is offered only when the shape has text frame text; it is also
			// unchecked, so a choice from an earlier showing does not stay selected while the
			// button is disabled.
			if (ShapeWrapper.TextFrameText == null) {
				ConvertToTextRadio.Checked = false;
				ConvertToTextRadio.Enabled = false;
			} else {
				ConvertToTextRadio.Enabled = true;
			}
			// Preselection runs only until the first CheckedChanged handler has stored a real
			// choice, so coming back to the step keeps what the user picked.
			if (_currentSelection == ImageTypes.Invalid1 || 
				_currentSelection == ImageTypes.Invalid2) 
			{
				string altText = ShapeWrapper.AlternativeText;
				string textFrameText = ShapeWrapper.TextFrameText;
				// Blank or whitespace-only alternative text: a shape without text frame text
				// defaults to the no-description option, one with text frame text to the plain
				// decorative option.
				if (altText == null || altText.Trim().Length == 0) 
				{
					if (textFrameText == null) {
						DecorativeImageNoDescRadioButton.Checked = true;
					} else {
						DecorativeImageRadioButton.Checked = true;
					}
				} 
				else 
				{
					// Markers are tested in priority order, and a later Checked assignment
					// unchecks the earlier button in the group. E.g. "Short Description: a Long
					// Description: b" selects Informative, "Short Description: a" alone selects
					// Decorative, and any text containing "Manual Chart Data:" ends on Chart.
					if (altText.IndexOf("Text Frame:")>=0) 
					{
						ConvertToTextRadio.Checked = true;
					}
					else if (altText.IndexOf("Short Description:")>=0) 
					{
						if (altText.IndexOf("Long Description:")>=0) 
						{
							InformativeImageRadioButton.Checked = true;
						} 
						else 
						{
							DecorativeImageRadioButton.Checked = true;
						}
					}
					else if (altText.IndexOf("Long Description:")>=0) 
					{
						InformativeImageRadioButton.Checked = true;
					}
					else 
					{
						DecorativeImageRadioButton.Checked = true;
					}
					if (altText.IndexOf("Manual Chart Data:")>=0) 
					{
						ChartRadioButton.Checked = true;
					}
				}
				// A part that is already a Chart always ends preselected as Chart, whatever the
				// alternative text says.
				if (OfficePart is Chart) 
				{
					ChartRadioButton.Checked = true;
				}
			}
		}

		private void GetImageTypeStep_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e) 
		{
			// Returning early when the choice is unchanged keeps the part and the follow-up steps
			// built on the last pass instead of replacing them.
			if (_currentSelection == _oldSelection) 
				return;
			//
			// Remove our SlaveSteps (might not be the best way to handle this),
			//	reset old selection, and go on.
			//
			foreach (String step in SlaveSteps) {
				Wizard.RemoveStep(step);
			}
			SlaveSteps.Clear();

			// Each branch stores the choice in _oldSelection, then copies PathName,
			// PositionDescription, LayoutRegion and TextFrame from the current part into a new
			// typed part, swaps it into the parent and makes it the new OfficePart. The casts need
			// the current part to be an Image, or they throw InvalidCastException.
			if (ConvertToTextRadio.Checked == true) {
				_oldSelection = _currentSelection;
				DecorativeImage decorativeImageOfPart = new DecorativeImage(
					OfficePart.Parent);
				decorativeImageOfPart.PathName = ((Image)OfficePart).PathName;
				decorativeImageOfPart.PositionDescription =
					((Image)OfficePart).PositionDescription;
				decorativeImageOfPart.LayoutRegion = 
					((Image)OfficePart).LayoutRegion;
				decorativeImageOfPart.TextFrame = 
					((Image)OfficePart).TextFrame;
				decorativeImageOfPart.UseTextFrame = true;

				OfficeParts parentPart = decorativeImageOfPart.Parent as OfficeParts;
				// A parent that is not OfficeParts only shows a message; the step still goes on
				// with the new part, and the old part stays in place in the parent.
				if (parentPart != null) {
					parentPart.Replace(OfficePart,decorativeImageOfPart);
				} else {
					System.Windows.Forms.MessageBox.Show(
						"Parent test failed in GetImageTypeStep");
				}
				OfficePart = decorativeImageOfPart;
				// Convert to Text has no follow-up step.
				NextStep = NextMajorStep;
				WebTextParser textParser = new WebTextParser(ShapeWrapper.AlternativeText);
				// The parsed alternative text takes the shape's text frame text only when its own
				// text frame part is empty, and is then written back to the shape.
				if (textParser.TextFrame == null || textParser.TextFrame.Trim().Length == 0) {
					textParser.TextFrame = ShapeWrapper.TextFrameText;
				}
				ShapeWrapper.AlternativeText = textParser.ToString();
			} else if (DecorativeImageRadioButton.Checked) {
				_oldSelection = _currentSelection;
				ImageShortDescriptionStep shortDescriptionStep = new ImageShortDescriptionStep();
				DecorativeImage decorativeImageOfPart = new DecorativeImage(
					OfficePart.Parent);
				decorativeImageOfPart.PathName = ((Image)OfficePart).PathName;
				decorativeImageOfPart.PositionDescription = 
					((Image)OfficePart).PositionDescription;
				decorativeImageOfPart.LayoutRegion = 
					((Image)OfficePart).LayoutRegion;
				decorativeImageOfPart.TextFrame = 
					((Image)OfficePart).TextFrame;
				decorativeImageOfPart.UseTextFrame = false;
				OfficeParts parentPart = decorativeImageOfPart.Parent as OfficeParts;
				if (parentPart != null) {
					parentPart.Replace(OfficePart,decorativeImageOfPart);
				} else {
					System.Windows.Forms.MessageBox.Show(
						"Parent test failed in GetTypeImageStep");
				}
				OfficePart = decorativeImageOfPart;

				shortDescriptionStep.OfficePart = OfficePart;
				shortDescriptionStep.ShapeWrapper = ShapeWrapper;
				// The follow-up step is named by suffixing ThisStep, e.g. "img" becomes "img-1",
				// and it links back here and on to NextMajorStep. Recording its name in SlaveSteps
				// lets a later change of choice remove it.
				shortDescriptionStep.ThisStep = ThisStep+"-1";
				shortDescriptionStep.PreviousStep = ThisStep;
				shortDescriptionStep.NextStep = NextMajorStep;
				NextStep = shortDescriptionStep.ThisStep;
				shortDescriptionStep.TheImage = TheImage;
				Wizard.AddStep(shortDescriptionStep.ThisStep, shortDescriptionStep);
				SlaveSteps.Add(shortDescriptionStep.ThisStep);
			} else if (DecorativeImageNoDescRadioButton.Checked) {
				_oldSelection = _currentSelection;
				// Unlike the plain decorative branch, this one passes an empty string to the
				// constructor, clears the shape's alternative text and adds no follow-up step.
				DecorativeImage decorativeImageOfPart = new DecorativeImage(OfficePart.Parent, "");
				decorativeImageOfPart.PathName = ((Image)OfficePart).PathName;
				decorativeImageOfPart.PositionDescription = 
					((Image)OfficePart).PositionDescription;
				decorativeImageOfPart.LayoutRegion = 
					((Image)OfficePart).LayoutRegion;
				decorativeImageOfPart.TextFrame = 
					((Image)OfficePart).TextFrame;
				decorativeImageOfPart.UseTextFrame = false;
				OfficeParts parentPart = decorativeImageOfPart.Parent as OfficeParts;
				if (parentPart != null) {
					parentPart.Replace(OfficePart,decorativeImageOfPart);
				} else {
					System.Windows.Forms.MessageBox.Show(
						"Parent test failed in GetTypeImageStep");
				}
				OfficePart = decorativeImageOfPart;
				// Go to the next major step.
				NextStep = NextMajorStep;
				// Set the other attributes to an empty string.
				ShapeWrapper.AlternativeText = "";
			} else if (InformativeImageRadioButton.Checked) {
				_oldSelection = _currentSelection;
				// Create a valid ImageLongDescriptionStep.
				ImageLongDescriptionStep longDescriptionStep = new ImageLongDescriptionStep();
				InformativeImage informativeImageOfPart = new InformativeImage(
					OfficePart.Parent);
				informativeImageOfPart.PathName = ((Image)OfficePart).PathName;
				informativeImageOfPart.PositionDescription =
					((Image)OfficePart).PositionDescription;
				informativeImageOfPart.LayoutRegion = 
					((Image) OfficePart).LayoutRegion;
				informativeImageOfPart.TextFrame = 
					((Image)OfficePart).TextFrame;
				informativeImageOfPart.UseTextFrame = false;
				OfficeParts parentPart = informativeImageOfPart.Parent as OfficeParts;
				if (parentPart != null) {
					parentPart.Replace(OfficePart,informativeImageOfPart);
				} else {
					System.Windows.Forms.MessageBox.Show(
						"Parent test failed in GetTypeImageStep");
				}
				OfficePart = informativeImageOfPart;

				longDescriptionStep.OfficePart = OfficePart;
				longDescriptionStep.ShapeWrapper = ShapeWrapper;
				// Same naming and chaining as the decorative branch, with an
				// ImageLongDescriptionStep as the follow-up.
				longDescriptionStep.ThisStep = ThisStep+"-1";
				longDescriptionStep.PreviousStep = ThisStep;
				longDescriptionStep.NextStep = NextMajorStep;
				NextStep = longDescriptionStep.ThisStep;
				longDescriptionStep.TheImage = TheImage;
				Wizard.AddStep(longDescriptionStep.ThisStep, longDescriptionStep);
				SlaveSteps.Add(longDescriptionStep.ThisStep);
			} else if (ChartRadioButton.Checked) {
				_oldSelection = _currentSelection;
				// Create a valid ImageChartDescriptionStep.
				ImageChartDescriptionStep chartDescriptionStep = new ImageChartDescriptionStep();
				Chart chartOfPart = null;
				{
					// The original part is kept in a local because OfficePart is reassigned to the
					// chart in the finally block, while the replacement below still needs the old
					// part to find it in the parent.
					OfficePart officepart = OfficePart;
					try 
					{
						// An existing Chart is reused; otherwise the wrapper factory builds one
						// from the shape, and a null result is turned into an exception so it
						// takes the same route as a factory failure.
						chartOfPart = OfficePart as Chart;
						if (chartOfPart == null) 
						{
							chartOfPart = OfficeChartWrapper.OfficeChartWrapperFactory(
								ShapeWrapper).ToChart(OfficePart.Parent);
							if (chartOfPart == null) 
								throw new Exception("No Chart From Factory");
						}
						// When a chart was obtained, the description step leads straight to
						// NextMajorStep; the catch block sends it into the data entry steps
						// instead.
						chartDescriptionStep.NextStep = NextMajorStep;
					} 
					catch (Exception) 
					{
						// Any exception lands here: the chart is rebuilt from the "Manual Chart
						// Data:" part of the alternative text when that marker is present,
						// otherwise an empty chart is made for the same parent.
						if (ShapeWrapper.AlternativeText != null && 
							ShapeWrapper.AlternativeText.IndexOf("Manual Chart Data:")>=0) 
						{
							WebTextParser altParser =
								new WebTextParser(ShapeWrapper.AlternativeText);
							chartOfPart = altParser.TheChart;
							chartOfPart.Parent = officepart.Parent;
						} 
						else 
						{
							chartOfPart = new Chart(officepart.Parent);
						}
						// On this path three more steps are chained after the description: -1
						// description, -2 categories, -3 series, -4 data, then NextMajorStep, and
						// each name is added to SlaveSteps.
						chartDescriptionStep.DimensionControlsEnable(true);
						// Create a valid ImageChartCategoriesStep
						ImageChartCategoriesStep categoriesStep = 
							new ImageChartCategoriesStep();
						categoriesStep.OfficePart = chartOfPart;
						categoriesStep.ShapeWrapper = ShapeWrapper;
						categoriesStep.ThisStep = ThisStep+"-2";
						categoriesStep.PreviousStep = ThisStep+"-1";
						categoriesStep.NextStep = ThisStep+"-3";
						categoriesStep.TheImage = TheImage;
						chartDescriptionStep.NextStep = categoriesStep.ThisStep;
						Wizard.AddStep(categoriesStep.ThisStep, categoriesStep);
						SlaveSteps.Add(categoriesStep.ThisStep);
						
						// Create a valid ImageChartSeriesStep
						ImageChartSeriesStep seriesStep = 
							new ImageChartSeriesStep();
						seriesStep.OfficePart = chartOfPart;
						seriesStep.ShapeWrapper = ShapeWrapper;
						seriesStep.ThisStep = ThisStep+"-3";
						seriesStep.PreviousStep = ThisStep+"-2";
						seriesStep.NextStep = ThisStep+"-4";
						seriesStep.TheImage = TheImage;
						Wizard.AddStep(seriesStep.ThisStep, seriesStep);
						SlaveSteps.Add(seriesStep.ThisStep);

						// Create a valid ImageChartDataStep
						ImageChartDataStep dataStep = 
							new ImageChartDataStep();
						dataStep.OfficePart = chartOfPart;
						dataStep.ShapeWrapper = ShapeWrapper;
						dataStep.ThisStep = ThisStep+"-4";
						dataStep.PreviousStep = ThisStep+"-3";
						dataStep.TheImage = TheImage;
						dataStep.NextStep = NextMajorStep;
						Wizard.AddStep(dataStep.ThisStep, dataStep);
						SlaveSteps.Add(dataStep.ThisStep);
					} 
					finally 
					{
						// Runs whether or not a chart was obtained. A short description from the
						// alternative text becomes the caption without asking when the chart's
						// caption is blank or the same; when they differ, the user chooses. E.g.
						// caption "Sales" with short description "Q1 sales" prompts, while caption
						// "" takes "Q1 sales".
						WebTextParser parser = new WebTextParser(ShapeWrapper.AlternativeText);
						if (parser.ShortDesc != null && parser.ShortDesc.Trim().Length > 0) 
						{
							if (chartOfPart.Caption.Trim().Length > 0 &&
								!chartOfPart.Caption.Trim().Equals(parser.ShortDesc.Trim())) 
							{
								if (MessageBox.Show("You have previously supplied the chart caption: \""+ 
									parser.ShortDesc+
									"\".  Should I use your caption instead of this chart's title: \""+
									chartOfPart.Caption+"\"?",
									"Select a Chart Caption",
									MessageBoxButtons.YesNo,
									MessageBoxIcon.Question) == DialogResult.Yes) 
								{
									chartOfPart.Caption = parser.ShortDesc.Trim();
								}
							} 
							else 
							{
								chartOfPart.Caption = parser.ShortDesc.Trim();
							}
						}
						if (parser.LongDesc != null && parser.LongDesc.Trim().Length > 0)
						{
							chartOfPart.Summary = parser.LongDesc;
						}

						// OfficePart is still the original part here, so the image properties are
						// copied from it before OfficePart is switched to the chart.
						chartOfPart.PathName = ((Image)OfficePart).PathName;
						chartOfPart.PositionDescription = ((Image)OfficePart).PositionDescription;
						chartOfPart.LayoutRegion = ((Image)OfficePart).LayoutRegion;
						chartOfPart.TextFrame = ((Image)OfficePart).TextFrame;
						chartOfPart.UseTextFrame = false;
						OfficePart = chartOfPart;
						chartDescriptionStep.OfficePart = OfficePart;
						chartDescriptionStep.ShapeWrapper = ShapeWrapper;
						chartDescriptionStep.ThisStep = ThisStep+"-1";
						chartDescriptionStep.PreviousStep = ThisStep;
						NextStep = chartDescriptionStep.ThisStep;
						chartDescriptionStep.TheImage = TheImage;
						Wizard.AddStep(chartDescriptionStep.ThisStep, chartDescriptionStep);
						SlaveSteps.Add(chartDescriptionStep.ThisStep);
					}
					// The swap into the parent comes after the finally block and uses the saved
					// original part, because OfficePart already points at the chart.
					OfficeParts newPart = chartOfPart.Parent as OfficeParts;
					if (newPart != null) 
					{
						newPart.Replace(officepart,chartOfPart);
					} else {
						System.Windows.Forms.MessageBox.Show("Parent test failed in GetTypeImageStep");
					}
				}
			} else {
				// With no option checked, the validation is cancelled so the wizard stays on this
				// step.
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Each handler records its option whenever its Checked state changes, to on or off;
		/// ValidateStep uses _currentSelection only to decide whether anything changed, and reads
		/// the radio buttons themselves to choose the branch.
		/// </summary>
		private void DecorativeImageRadioButton_CheckedChanged(object sender, System.EventArgs e) {
			_currentSelection = ImageTypes.Decorative;
		}

		private void DecorativeImageNoDescRadioButton_CheckedChanged(object sender, System.EventArgs e) {
			_currentSelection = ImageTypes.DecorativeNoDesc;
		}

		private void InformativeImageRadioButton_CheckedChanged(object sender, System.EventArgs e) {
			_currentSelection = ImageTypes.Informative;
		}

		private void TableRadioButton_CheckedChanged(object sender, System.EventArgs e) {
			_currentSelection = ImageTypes.Table;
		}

		private void ChartRadioButton_CheckedChanged(object sender, System.EventArgs e) {
			_currentSelection = ImageTypes.Chart;
		}

		private void ConvertToTextRadio_CheckedChanged(object sender, System.EventArgs e) {
			_currentSelection = ImageTypes.ConvertToText;
		}
	}
}
