using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// ImageChartDataStep collects the values of a typed in chart, a row per series and a column per category.
	/// </summary>
	internal class ImageChartDataStep : StepWithImage
	{
		private System.Windows.Forms.DataGridView ValuesGrid;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The chart's data as shown in the grid (Chart.ToDataTable).
		/// </summary>
		private DataTable _table = null;

		/// <summary>
		/// Construct the Image Chart Data Step.
		/// </summary>
		internal ImageChartDataStep()
		{
			InitializeComponent();
			this.ImageStepDescription = "Enter the values of this chart, a row for each series.";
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
			this.ValuesGrid = new System.Windows.Forms.DataGridView();
			this.ControlGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ValuesGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// ControlGroup
			// 
			this.ControlGroup.Controls.Add(this.ValuesGrid);
			this.ControlGroup.Name = "ControlGroup";
			this.ControlGroup.Text = "Chart Data";
			// 
			// ValuesGrid
			// 
			this.ValuesGrid.AccessibleDescription = "Values of the chart: the first row holds the categories, the first column the series";
			this.ValuesGrid.AccessibleName = "Chart Data";
			this.ValuesGrid.AllowUserToAddRows = false;
			this.ValuesGrid.AllowUserToDeleteRows = false;
			this.ValuesGrid.Location = new System.Drawing.Point(8, 20);
			this.ValuesGrid.Name = "ValuesGrid";
			this.ValuesGrid.RowHeadersVisible = false;
			this.ValuesGrid.Size = new System.Drawing.Size(264, 204);
			this.ValuesGrid.TabIndex = 0;
			// 
			// ImageChartDataStep
			// 
			this.Name = "ImageChartDataStep";
			this.StepTitle = "Enter the Chart's Data";
			this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.ImageChartDataStep_ValidateStep);
			this.ShowStep += new System.EventHandler(this.ImageChartDataStep_ShowStep);
			this.ControlGroup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ValuesGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void ImageChartDataStep_ShowStep(object sender, System.EventArgs e)
		{
			// Rebuilt on each showing, as the counts and names may have changed in the steps
			// before.
			_table = ((Chart)OfficePart).ToDataTable();
			ValuesGrid.DataSource = _table;
			// the categories and series are named in the steps before: only the values are typed here
			ValuesGrid.Columns[0].ReadOnly = true;
			ValuesGrid.Rows[0].ReadOnly = true;
		}

		private void ImageChartDataStep_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Commits the cell being edited before the table is read.
			ValuesGrid.EndEdit();
			Chart chart = (Chart)OfficePart;
			// The grid is bound to _table, so the typed values are already in it.
			chart.LoadDataFromDataTable(_table);
			ImageChartDescriptionStep.WriteAlternativeText(ShapeWrapper, chart, true);
		}
	}
}
