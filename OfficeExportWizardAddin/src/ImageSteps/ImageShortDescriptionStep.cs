using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// ImageShortDescriptionStep collects the short description of a decorative image.
	/// </summary>
	internal class ImageShortDescriptionStep : StepWithImage
	{
		private System.Windows.Forms.Label ShortDescriptionLabel;
		private System.Windows.Forms.TextBox ShortDescriptionTextBox;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Construct the Image Short Description Step.
		/// </summary>
		internal ImageShortDescriptionStep()
		{
			InitializeComponent();
			this.ImageStepDescription = "Enter a short description of this decorative image.";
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
			this.ShortDescriptionLabel = new System.Windows.Forms.Label();
			this.ShortDescriptionTextBox = new System.Windows.Forms.TextBox();
			this.ControlGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// ControlGroup
			// 
			this.ControlGroup.Controls.Add(this.ShortDescriptionLabel);
			this.ControlGroup.Controls.Add(this.ShortDescriptionTextBox);
			this.ControlGroup.Name = "ControlGroup";
			this.ControlGroup.Text = "Decorative Image";
			// 
			// ShortDescriptionLabel
			// 
			this.ShortDescriptionLabel.Location = new System.Drawing.Point(8, 24);
			this.ShortDescriptionLabel.Name = "ShortDescriptionLabel";
			this.ShortDescriptionLabel.Size = new System.Drawing.Size(264, 16);
			this.ShortDescriptionLabel.TabIndex = 0;
			this.ShortDescriptionLabel.Text = "&Short Description:";
			// 
			// ShortDescriptionTextBox
			// 
			this.ShortDescriptionTextBox.AccessibleDescription = "Short description of the image";
			this.ShortDescriptionTextBox.AccessibleName = "Short Description";
			this.ShortDescriptionTextBox.Location = new System.Drawing.Point(8, 40);
			this.ShortDescriptionTextBox.Name = "ShortDescriptionTextBox";
			this.ShortDescriptionTextBox.Size = new System.Drawing.Size(264, 20);
			this.ShortDescriptionTextBox.TabIndex = 1;
			this.ShortDescriptionTextBox.Text = "";
			// 
			// ImageShortDescriptionStep
			// 
			this.Name = "ImageShortDescriptionStep";
			this.StepTitle = "Describe this Decorative Image";
			this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.ImageShortDescriptionStep_ValidateStep);
			this.ShowStep += new System.EventHandler(this.ImageShortDescriptionStep_ShowStep);
			this.ControlGroup.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void ImageShortDescriptionStep_ShowStep(object sender, System.EventArgs e)
		{
			// start from what the shape already says, else from the part
			string shortDesc = new WebTextParser(ShapeWrapper.AlternativeText).ShortDesc;
			// Null and empty are both treated as unset, so a blank short description in the shape
			// falls back to the part's.
			if (shortDesc == null || shortDesc.Length == 0)
				shortDesc = ((ImageWithShortDescription)OfficePart).Description;
			ShortDescriptionTextBox.Text = shortDesc;
		}

		private void ImageShortDescriptionStep_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
		{
			((ImageWithShortDescription)OfficePart).Description = ShortDescriptionTextBox.Text.Trim();

			// a decorative image keeps only its short description (and serial)
			WebTextParser parser = new WebTextParser(ShapeWrapper.AlternativeText);
			parser.ShortDesc = ShortDescriptionTextBox.Text.Trim();
			// Clearing the long description here drops one left from an earlier informative-image
			// pass.
			parser.LongDesc = null;
			parser.TextFrame = null;
			parser.TheChart = null;
			// Rewriting through the parser rather than assigning the box text keeps the fields the
			// parser does not reset.
			ShapeWrapper.AlternativeText = parser.ToString();
		}
	}
}
