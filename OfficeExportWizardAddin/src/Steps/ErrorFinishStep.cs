using System;
using System.Windows.Forms;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// The "ERROR" step: an error stopped the wizard; Finish closes it.
	/// </summary>
	internal class ErrorFinishStep : OfficeExportBaseStep
	{
		private System.Windows.Forms.Label ClickFinishToFinishLabel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The designer code sets IsFinished and makes NextStep "FINISHED"; those properties, not
		/// any handler here, decide what leaving this step does.
		/// </summary>
		internal ErrorFinishStep()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ClickFinishToFinishLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// Description
			// 
			this.Description.Name = "Description";
			this.Description.Text = "An error happened, and the wizard could not finish its work. Your document " +
				"may not have been published.";
			// 
			// ClickFinishToFinishLabel
			// 
			this.ClickFinishToFinishLabel.Location = new System.Drawing.Point(8, 64);
			this.ClickFinishToFinishLabel.Name = "ClickFinishToFinishLabel";
			this.ClickFinishToFinishLabel.Size = new System.Drawing.Size(272, 24);
			this.ClickFinishToFinishLabel.TabIndex = 1;
			this.ClickFinishToFinishLabel.Text = "Select Finish to exit the Wizard.";
			// 
			// ErrorFinishStep
			// 
			this.Controls.Add(this.ClickFinishToFinishLabel);
			this.IsFinished = true;
			this.Name = "ErrorFinishStep";
			this.NextStep = "FINISHED";
			this.StepTitle = "Wizard Stopped by an Error";
			this.Controls.SetChildIndex(this.ClickFinishToFinishLabel, 0);
			this.Controls.SetChildIndex(this.Description, 0);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
