/*
 * Shows the wizard's last step. When the step is shown it turns off Back, then enables and checks
 * the "open web page" box only if the wizard's config holds a non-blank final URL. On Finish it
 * runs the base finish logic, and if the box is still checked it opens that URL.
 */
using System;
using System.Windows.Forms;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// Summary description for FinishStep.
	/// </summary>
	internal class FinishStep : OfficeExportBaseStep
	{
        private System.Windows.Forms.Label ClickFinishToFinishLabel;
        private System.Windows.Forms.CheckBox DisplayHTMLOnFinish;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		internal FinishStep()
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


		protected override void OnFinish()
		{
		    // The URL is read before base.OnFinish runs, so the value used below does not depend
		    // on what the base finish logic does afterwards.
		    string theURL = ((OfficeExportBaseWizard)this.Wizard).Config.FinalURL;
            base.OnFinish();
            // The same non-blank test as in FinishStep_ShowStep guards against opening an empty
            // target even if the box was changed.
            if (DisplayHTMLOnFinish.Checked && theURL != null && theURL.Trim().Length > 0) {
				if (Environment.OSVersion.Platform == PlatformID.Unix) System.Diagnostics.Process.Start("xdg-open", "\"" + theURL + "\"");	// Mono's shell execute opens nothing on Linux
				else System.Diagnostics.Process.Start(theURL);
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
			this.ClickFinishToFinishLabel = new System.Windows.Forms.Label();
			this.DisplayHTMLOnFinish = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// Description
			// 
			this.Description.Name = "Description";
			this.Description.Text = "The accessible web version of your document has been saved, and your original doc" +
				"ument has been annotated with accessibility information.";
			// 
			// ClickFinishToFinishLabel
			// 
			this.ClickFinishToFinishLabel.Location = new System.Drawing.Point( 8, 64 );
			this.ClickFinishToFinishLabel.Name = "ClickFinishToFinishLabel";
			this.ClickFinishToFinishLabel.Size = new System.Drawing.Size( 272, 24 );
			this.ClickFinishToFinishLabel.TabIndex = 1;
			this.ClickFinishToFinishLabel.Text = "Select Finish to exit the Wizard.";
			// 
			// DisplayHTMLOnFinish
			// 
			this.DisplayHTMLOnFinish.AccessibleDescription = "Display converted page on finish";
			this.DisplayHTMLOnFinish.AccessibleName = "Display converted page on finish";
			this.DisplayHTMLOnFinish.Location = new System.Drawing.Point( 8, 144 );
			this.DisplayHTMLOnFinish.Name = "DisplayHTMLOnFinish";
			this.DisplayHTMLOnFinish.Size = new System.Drawing.Size( 584, 24 );
			this.DisplayHTMLOnFinish.TabIndex = 2;
			this.DisplayHTMLOnFinish.Text = "Open web page when Wizard closes?";
			// 
			// FinishStep
			// 
			this.Controls.Add( this.DisplayHTMLOnFinish );
			this.Controls.Add( this.ClickFinishToFinishLabel );
			this.IsFinished = true;
			this.Name = "FinishStep";
			this.NextStep = "FINISHED";
			this.StepTitle = "Wizard Finished";
			this.ShowStep += new System.EventHandler( this.FinishStep_ShowStep );
			this.Controls.SetChildIndex( this.ClickFinishToFinishLabel, 0 );
			this.Controls.SetChildIndex( this.DisplayHTMLOnFinish, 0 );
			this.Controls.SetChildIndex( this.Description, 0 );
			this.ResumeLayout( false );

        }
		#endregion

		private void FinishStep_ShowStep(object sender, System.EventArgs e)
		{
			// When we're finished, just disable back button.
			((OfficeExportBaseWizard)this.Wizard).BackEnabled = false;

		    string theURL = ((OfficeExportBaseWizard)this.Wizard).Config.FinalURL;
			// A whitespace-only URL such as "  " trims to length 0, so the box ends up unchecked
			// and disabled, and OnFinish then opens nothing.
			if (theURL != null && theURL.Trim().Length > 0) {
				this.DisplayHTMLOnFinish.Enabled = true;
				this.DisplayHTMLOnFinish.Checked = true;
			} else {
				this.DisplayHTMLOnFinish.Checked = false;
				this.DisplayHTMLOnFinish.Enabled = false;
			}
		}
	}
}
