using System;
using System.Windows.Forms;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// Shown when some pictures of the document could not be taken: they were left out.
	/// </summary>
	internal class ImageOmittedStep : OfficeExportBaseStep
	{
		private System.Windows.Forms.Label OmittedLabel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// It only informs the user. It sets no NextStep and handles no ShowStep or ValidateStep,
		/// unlike the error step, which names "FINISHED".
		/// </summary>
		internal ImageOmittedStep()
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
			this.OmittedLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// Description
			// 
			this.Description.Name = "Description";
			this.Description.Text = "Some pictures of your document could not be taken from it, and were left out " +
				"of the web version.";
			// 
			// OmittedLabel
			// 
			this.OmittedLabel.Location = new System.Drawing.Point(8, 64);
			this.OmittedLabel.Name = "OmittedLabel";
			this.OmittedLabel.Size = new System.Drawing.Size(584, 64);
			this.OmittedLabel.TabIndex = 1;
			this.OmittedLabel.Text = "Those pictures were not described and do not appear in the published pages. " +
				"The rest of the document was published. Select Next to continue.";
			// 
			// ImageOmittedStep
			// 
			this.Controls.Add(this.OmittedLabel);
			this.Name = "ImageOmittedStep";
			this.StepTitle = "Some Pictures Were Left Out";
			this.Controls.SetChildIndex(this.OmittedLabel, 0);
			this.Controls.SetChildIndex(this.Description, 0);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
