using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// ImageChartSeriesStep collects the names and abbreviations of a typed in chart's series
	/// (the categories step's grid over the series' labels).
	/// </summary>
	internal class ImageChartSeriesStep : ImageChartCategoriesStep
	{
		/// <summary>
		/// Construct the Image Chart Series Step.
		/// </summary>
		internal ImageChartSeriesStep()
		{
			InitializeComponent();
			this.ImageStepDescription = "Enter the name and abbreviation of each series of this chart.";
		}

		/// <summary>
		/// The chart's items named in this step: the labels of its series.
		/// </summary>
		protected override IList NamedItems(Chart chart)
		{
			// Labels are added in the order of chart.Serieses, so grid row n names series n; a
			// chart with no series yields an empty list, not null.
			ArrayList labels = new ArrayList();
			foreach (Series series in chart.Serieses)
				labels.Add(series.Label);
			return labels;
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ControlGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// ControlGroup
			// 
			this.ControlGroup.Name = "ControlGroup";
			this.ControlGroup.Text = "Chart Series";
			// 
			// NamesGrid
			// 
			this.NamesGrid.AccessibleDescription = "Names and abbreviations of the chart's series";
			this.NamesGrid.AccessibleName = "Series";
			// 
			// ImageChartSeriesStep
			// 
			this.Name = "ImageChartSeriesStep";
			this.StepTitle = "Name the Chart's Series";
			this.ControlGroup.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
