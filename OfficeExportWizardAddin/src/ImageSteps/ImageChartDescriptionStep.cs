/*
 * Shows a chart's caption, summary and numbers of categories and series, and on validation trims
 * the text back onto the chart. The counts are read back only after DimensionControlsEnable(true),
 * and the same flag decides whether the chart's data goes into the shape's alternative text. The
 * static WriteAlternativeText is also called, with typed data, by the categories and data steps
 * after they change the chart.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// ImageChartDescriptionStep collects the caption and summary of a chart and, when its data
	/// is typed in, the numbers of its categories and series.
	/// </summary>
	internal class ImageChartDescriptionStep : StepWithImage
	{
		private System.Windows.Forms.Label CaptionLabel;
		private System.Windows.Forms.TextBox CaptionTextBox;
		private System.Windows.Forms.Label SummaryLabel;
		private System.Windows.Forms.TextBox SummaryTextBox;
		private System.Windows.Forms.Label CategoriesLabel;
		private System.Windows.Forms.NumericUpDown CategoriesUpDown;
		private System.Windows.Forms.Label SeriesLabel;
		private System.Windows.Forms.NumericUpDown SeriesUpDown;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// True when the chart's data is typed in rather than read from the shape.
		/// </summary>
		private bool _dimensionControlsEnabled = false;

		/// <summary>
		/// Construct the Image Chart Description Step.
		/// </summary>
		internal ImageChartDescriptionStep()
		{
			InitializeComponent();
			this.ImageStepDescription = "Enter a caption and a summary of this chart.";
			// Starting disabled means validation leaves the chart's counts untouched until some
			// caller turns the controls on.
			DimensionControlsEnable(false);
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

		/// <summary>
		/// Enable the numbers of categories and series (the chart's data is typed in).
		/// </summary>
		internal void DimensionControlsEnable(bool enable)
		{
			// Validation reads this flag, not the controls' Enabled state, to decide whether to
			// take the counts.
			_dimensionControlsEnabled = enable;
			CategoriesLabel.Enabled = CategoriesUpDown.Enabled = enable;
			SeriesLabel.Enabled = SeriesUpDown.Enabled = enable;
		}

		/// <summary>
		/// Write the chart's caption, summary and, when typed in, its data into the shape's alternative text.
		/// </summary>
		internal static void WriteAlternativeText(OfficeShapeWrapper shapeWrapper, Chart chart, bool typedData)
		{
			// Starts from a parse of the shape's current alternative text, overwrites four of its
			// fields and writes the result back. With typedData false the chart is set to null.
			WebTextParser parser = new WebTextParser(shapeWrapper.AlternativeText);
			parser.ShortDesc = chart.Caption;
			parser.LongDesc = chart.Summary;
			parser.TextFrame = null;
			parser.TheChart = typedData ? chart : null;
			shapeWrapper.AlternativeText = parser.ToString();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.CaptionLabel = new System.Windows.Forms.Label();
			this.CaptionTextBox = new System.Windows.Forms.TextBox();
			this.SummaryLabel = new System.Windows.Forms.Label();
			this.SummaryTextBox = new System.Windows.Forms.TextBox();
			this.CategoriesLabel = new System.Windows.Forms.Label();
			this.CategoriesUpDown = new System.Windows.Forms.NumericUpDown();
			this.SeriesLabel = new System.Windows.Forms.Label();
			this.SeriesUpDown = new System.Windows.Forms.NumericUpDown();
			this.ControlGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.CategoriesUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SeriesUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// ControlGroup
			// 
			this.ControlGroup.Controls.Add(this.CaptionLabel);
			this.ControlGroup.Controls.Add(this.CaptionTextBox);
			this.ControlGroup.Controls.Add(this.SummaryLabel);
			this.ControlGroup.Controls.Add(this.SummaryTextBox);
			this.ControlGroup.Controls.Add(this.CategoriesLabel);
			this.ControlGroup.Controls.Add(this.CategoriesUpDown);
			this.ControlGroup.Controls.Add(this.SeriesLabel);
			this.ControlGroup.Controls.Add(this.SeriesUpDown);
			this.ControlGroup.Name = "ControlGroup";
			this.ControlGroup.Text = "Chart";
			// 
			// CaptionLabel
			// 
			this.CaptionLabel.Location = new System.Drawing.Point(8, 20);
			this.CaptionLabel.Name = "CaptionLabel";
			this.CaptionLabel.Size = new System.Drawing.Size(264, 16);
			this.CaptionLabel.TabIndex = 0;
			this.CaptionLabel.Text = "&Caption:";
			// 
			// CaptionTextBox
			// 
			this.CaptionTextBox.AccessibleDescription = "Caption of the chart";
			this.CaptionTextBox.AccessibleName = "Caption";
			this.CaptionTextBox.Location = new System.Drawing.Point(8, 36);
			this.CaptionTextBox.Name = "CaptionTextBox";
			this.CaptionTextBox.Size = new System.Drawing.Size(264, 20);
			this.CaptionTextBox.TabIndex = 1;
			this.CaptionTextBox.Text = "";
			// 
			// SummaryLabel
			// 
			this.SummaryLabel.Location = new System.Drawing.Point(8, 64);
			this.SummaryLabel.Name = "SummaryLabel";
			this.SummaryLabel.Size = new System.Drawing.Size(264, 16);
			this.SummaryLabel.TabIndex = 2;
			this.SummaryLabel.Text = "&Summary:";
			// 
			// SummaryTextBox
			// 
			this.SummaryTextBox.AccessibleDescription = "Summary of the chart";
			this.SummaryTextBox.AccessibleName = "Summary";
			this.SummaryTextBox.Location = new System.Drawing.Point(8, 80);
			this.SummaryTextBox.Multiline = true;
			this.SummaryTextBox.Name = "SummaryTextBox";
			this.SummaryTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.SummaryTextBox.Size = new System.Drawing.Size(264, 80);
			this.SummaryTextBox.TabIndex = 3;
			this.SummaryTextBox.Text = "";
			// 
			// CategoriesLabel
			// 
			this.CategoriesLabel.Location = new System.Drawing.Point(8, 172);
			this.CategoriesLabel.Name = "CategoriesLabel";
			this.CategoriesLabel.Size = new System.Drawing.Size(176, 16);
			this.CategoriesLabel.TabIndex = 4;
			this.CategoriesLabel.Text = "Number of C&ategories:";
			// 
			// CategoriesUpDown
			// 
			this.CategoriesUpDown.AccessibleDescription = "Number of categories of the chart";
			this.CategoriesUpDown.AccessibleName = "Number of Categories";
			this.CategoriesUpDown.Location = new System.Drawing.Point(192, 170);
			this.CategoriesUpDown.Maximum = new decimal(new int[] {10000, 0, 0, 0});
			this.CategoriesUpDown.Name = "CategoriesUpDown";
			this.CategoriesUpDown.Size = new System.Drawing.Size(80, 20);
			this.CategoriesUpDown.TabIndex = 5;
			// 
			// SeriesLabel
			// 
			this.SeriesLabel.Location = new System.Drawing.Point(8, 200);
			this.SeriesLabel.Name = "SeriesLabel";
			this.SeriesLabel.Size = new System.Drawing.Size(176, 16);
			this.SeriesLabel.TabIndex = 6;
			this.SeriesLabel.Text = "Number of S&eries:";
			// 
			// SeriesUpDown
			// 
			this.SeriesUpDown.AccessibleDescription = "Number of series of the chart";
			this.SeriesUpDown.AccessibleName = "Number of Series";
			this.SeriesUpDown.Location = new System.Drawing.Point(192, 198);
			this.SeriesUpDown.Maximum = new decimal(new int[] {10000, 0, 0, 0});
			this.SeriesUpDown.Name = "SeriesUpDown";
			this.SeriesUpDown.Size = new System.Drawing.Size(80, 20);
			this.SeriesUpDown.TabIndex = 7;
			// 
			// ImageChartDescriptionStep
			// 
			this.Name = "ImageChartDescriptionStep";
			this.StepTitle = "Describe this Chart";
			this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.ImageChartDescriptionStep_ValidateStep);
			this.ShowStep += new System.EventHandler(this.ImageChartDescriptionStep_ShowStep);
			this.ControlGroup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.CategoriesUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SeriesUpDown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void ImageChartDescriptionStep_ShowStep(object sender, System.EventArgs e)
		{
			// GetImageTypeStep has put the shape's descriptions into the chart
			Chart chart = (Chart)OfficePart;
			CaptionTextBox.Text = chart.Caption;
			SummaryTextBox.Text = chart.Summary;
			// NumericUpDown.Value throws ArgumentOutOfRangeException outside 0..10000, so counts
			// beyond that range fail here.
			CategoriesUpDown.Value = chart.CategoryCount;
			SeriesUpDown.Value = chart.SeriesCount;
		}

		private void ImageChartDescriptionStep_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Chart chart = (Chart)OfficePart;
			chart.Caption = CaptionTextBox.Text.Trim();
			chart.Summary = SummaryTextBox.Text.Trim();
			if (_dimensionControlsEnabled)
			{
				chart.CategoryCount = TypedCount(CategoriesUpDown);
				chart.SeriesCount = TypedCount(SeriesUpDown);
			}
			// Passing the flag keeps chart data out of the alternative text when it is not typed
			// in.
			WriteAlternativeText(ShapeWrapper, chart, _dimensionControlsEnabled);
		}

		// the number typed in the box (Mono takes typed text into Value only once the box loses focus)
		private static int TypedCount(NumericUpDown box)
		{
			// Parses the box's text with the current culture and clamps it to the box's range; the
			// int cast then truncates. For example, "12.7" gives 12, "20000" gives 10000 and "-3"
			// gives 0. Text that fails to parse falls back to Value.
			decimal typed;
			if (!decimal.TryParse(box.Text, out typed))
				return (int)box.Value;
			return (int)Math.Max(box.Minimum, Math.Min(box.Maximum, typed));
		}
	}
}
