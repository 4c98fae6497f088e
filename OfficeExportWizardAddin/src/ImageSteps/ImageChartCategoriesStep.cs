using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// ImageChartCategoriesStep collects the names and abbreviations of a typed in chart's categories.
	/// </summary>
	internal class ImageChartCategoriesStep : StepWithImage
	{
		protected System.Windows.Forms.DataGridView NamesGrid;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The names and abbreviations shown in the grid (NameAndAbbr).
		/// </summary>
		private BindingList<NameAndAbbr> _names = new BindingList<NameAndAbbr>();	// a binding list keeps the grid editable

		/// <summary>
		/// Construct the Image Chart Categories Step.
		/// </summary>
		internal ImageChartCategoriesStep()
		{
			InitializeComponent();
			this.ImageStepDescription = "Enter the name and abbreviation of each category of this chart.";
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
		/// The chart's items named in this step: its categories.
		/// </summary>
		protected virtual IList NamedItems(Chart chart)
		{
			return chart.Categories;
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.NamesGrid = new System.Windows.Forms.DataGridView();
			this.ControlGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.NamesGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// ControlGroup
			// 
			this.ControlGroup.Controls.Add(this.NamesGrid);
			this.ControlGroup.Name = "ControlGroup";
			this.ControlGroup.Text = "Chart Categories";
			// 
			// NamesGrid
			// 
			this.NamesGrid.AccessibleDescription = "Names and abbreviations of the chart's categories";
			this.NamesGrid.AccessibleName = "Categories";
			this.NamesGrid.AllowUserToAddRows = false;
			this.NamesGrid.AllowUserToDeleteRows = false;
			this.NamesGrid.Location = new System.Drawing.Point(8, 20);
			this.NamesGrid.Name = "NamesGrid";
			this.NamesGrid.RowHeadersVisible = false;
			this.NamesGrid.Size = new System.Drawing.Size(264, 204);
			this.NamesGrid.TabIndex = 0;
			// 
			// ImageChartCategoriesStep
			// 
			this.Name = "ImageChartCategoriesStep";
			this.StepTitle = "Name the Chart's Categories";
			this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.ImageChartCategoriesStep_ValidateStep);
			this.ShowStep += new System.EventHandler(this.ImageChartCategoriesStep_ShowStep);
			this.ControlGroup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.NamesGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void ImageChartCategoriesStep_ShowStep(object sender, System.EventArgs e)
		{
			// the chart's counts may have changed in the description step: start from the part
			_names = new BindingList<NameAndAbbr>();
			foreach (DataItem item in NamedItems((Chart)OfficePart))
				_names.Add(new NameAndAbbr(item.ToString(), item.abbr));
			NamesGrid.DataSource = null;
			NamesGrid.DataSource = _names;
		}

		private void ImageChartCategoriesStep_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Commits the cell being edited, which would otherwise be lost on leaving the step.
			NamesGrid.EndEdit();
			Chart chart = (Chart)OfficePart;
			IList items = NamedItems(chart);
			// Stops at the shorter list, so items beyond the grid's rows keep their names.
			for (int i = 0; i < items.Count && i < _names.Count; i++)
			{
				// Empty cells give null names, stored as "".
				NameAndAbbr name = _names[i];
				((DataItem)items[i]).Content = name.Name == null ? "" : name.Name.Trim();
				((DataItem)items[i]).abbr = name.Abbr == null ? "" : name.Abbr.Trim();
			}
			// True: these names belong to typed-in data, so the chart is written into the
			// alternative text.
			ImageChartDescriptionStep.WriteAlternativeText(ShapeWrapper, chart, true);
		}
	}
}
