/*
 * Builds the wizard's opening page: a fixed description, a numbered list of what the user will do
 * and a prompt to select Next. It sets only text and layout and adds no event handlers of its own.
 */
using System;
using System.Windows.Forms;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// The first step: what the wizard is going to do.
	/// </summary>
	internal class IntroStep : OfficeExportBaseStep
	{
		private System.Windows.Forms.Label StepsLabel;
		private System.Windows.Forms.Label ClickNextLabel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		internal IntroStep()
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
			// The base class is always called, even when disposing is false, so its own cleanup
			// still runs.
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.StepsLabel = new System.Windows.Forms.Label();
			this.ClickNextLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// Description
			// 
			this.Description.Name = "Description";
			this.Description.Text = "This wizard makes an accessible web version of your document, and writes the " +
				"descriptions you give its pictures back into the document as alternative text.";
			// 
			// StepsLabel
			// 
			this.StepsLabel.Location = new System.Drawing.Point(8, 64);
			this.StepsLabel.Name = "StepsLabel";
			this.StepsLabel.Size = new System.Drawing.Size(584, 120);
			this.StepsLabel.TabIndex = 1;
			this.StepsLabel.Text = "You will:\r\n" +
				"  1. give the document's title and author;\r\n" +
				"  2. say for each picture and chart whether it is decorative or informative, and describe it;\r\n" +
				"  3. choose the background colour, the versions to publish (text only, text mostly, outline...), " +
				"the language and the colour scheme;\r\n" +
				"  4. choose where to save: a folder, a ZIP file or a WebDAV folder.";
			// 
			// ClickNextLabel
			// 
			this.ClickNextLabel.Location = new System.Drawing.Point(8, 200);
			this.ClickNextLabel.Name = "ClickNextLabel";
			this.ClickNextLabel.Size = new System.Drawing.Size(584, 24);
			this.ClickNextLabel.TabIndex = 2;
			this.ClickNextLabel.Text = "Select Next to begin.";
			// 
			// IntroStep
			// 
			this.Controls.Add(this.ClickNextLabel);
			this.Controls.Add(this.StepsLabel);
			this.Name = "IntroStep";
			this.StepTitle = "Welcome to the Accessible Web Publishing Wizard";
			this.Controls.SetChildIndex(this.StepsLabel, 0);
			this.Controls.SetChildIndex(this.ClickNextLabel, 0);
			this.Controls.SetChildIndex(this.Description, 0);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
