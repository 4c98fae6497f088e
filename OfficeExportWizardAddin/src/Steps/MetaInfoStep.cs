/*
 * Lets the user edit the title and author kept in the wizard document's Meta. Each time the step
 * is shown, the boxes are filled from Meta, so earlier entries reappear when the user comes back
 * to it. When the step is validated, the trimmed text is written back. Both handlers cast Wizard
 * to OfficeExportBaseWizard.
 */
using System;
using System.Windows.Forms;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// The document's title and author, for the published pages (TheDocument.Meta).
	/// </summary>
	internal class MetaInfoStep : OfficeExportBaseStep
	{
		private System.Windows.Forms.Label TitleLabel;
		private System.Windows.Forms.TextBox TitleBox;
		private System.Windows.Forms.Label AuthorLabel;
		private System.Windows.Forms.TextBox AuthorBox;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		internal MetaInfoStep()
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
			this.TitleLabel = new System.Windows.Forms.Label();
			this.TitleBox = new System.Windows.Forms.TextBox();
			this.AuthorLabel = new System.Windows.Forms.Label();
			this.AuthorBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// Description
			// 
			this.Description.Name = "Description";
			this.Description.Text = "Enter the title and the author of the document. They are shown on the published pages.";
			// 
			// TitleLabel
			// 
			this.TitleLabel.Location = new System.Drawing.Point(8, 64);
			this.TitleLabel.Name = "TitleLabel";
			this.TitleLabel.Size = new System.Drawing.Size(96, 20);
			this.TitleLabel.TabIndex = 1;
			this.TitleLabel.Text = "&Title:";
			this.TitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// TitleBox
			// 
			this.TitleBox.AccessibleDescription = "Title of the document";
			this.TitleBox.AccessibleName = "Title";
			this.TitleBox.Location = new System.Drawing.Point(112, 64);
			this.TitleBox.Name = "TitleBox";
			this.TitleBox.Size = new System.Drawing.Size(472, 20);
			this.TitleBox.TabIndex = 2;
			this.TitleBox.Text = "";
			// 
			// AuthorLabel
			// 
			this.AuthorLabel.Location = new System.Drawing.Point(8, 96);
			this.AuthorLabel.Name = "AuthorLabel";
			this.AuthorLabel.Size = new System.Drawing.Size(96, 20);
			this.AuthorLabel.TabIndex = 3;
			this.AuthorLabel.Text = "&Author:";
			this.AuthorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// AuthorBox
			// 
			this.AuthorBox.AccessibleDescription = "Author of the document";
			this.AuthorBox.AccessibleName = "Author";
			this.AuthorBox.Location = new System.Drawing.Point(112, 96);
			this.AuthorBox.Name = "AuthorBox";
			this.AuthorBox.Size = new System.Drawing.Size(472, 20);
			this.AuthorBox.TabIndex = 4;
			this.AuthorBox.Text = "";
			// 
			// MetaInfoStep
			// 
			this.Controls.Add(this.AuthorBox);
			this.Controls.Add(this.AuthorLabel);
			this.Controls.Add(this.TitleBox);
			this.Controls.Add(this.TitleLabel);
			this.Name = "MetaInfoStep";
			this.StepTitle = "Document Information";
			this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.MetaInfoStep_ValidateStep);
			this.ShowStep += new System.EventHandler(this.MetaInfoStep_ShowStep);
			this.ResumeLayout(false);

		}
		#endregion

		private void MetaInfoStep_ShowStep(object sender, System.EventArgs e)
		{
			MetaInfo meta = ((OfficeExportBaseWizard)this.Wizard).TheDocument.Meta;
			TitleBox.Text = meta.Title;
			AuthorBox.Text = meta.Author;
		}

		private void MetaInfoStep_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
		{
			MetaInfo meta = ((OfficeExportBaseWizard)this.Wizard).TheDocument.Meta;
			// Whitespace-only input is stored as an empty string, and e.Cancel is never set, so an
			// empty title or author does not stop the wizard.
			meta.Title = TitleBox.Text.Trim();
			meta.Author = AuthorBox.Text.Trim();
		}
	}
}
