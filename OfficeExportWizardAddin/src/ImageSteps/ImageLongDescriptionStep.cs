/*
 * Fills two boxes with an informative image's short and long descriptions, taking each from the
 * shape's alternative text. Each box falls back separately to the image's own value when the
 * text's field is null or empty. On validation the trimmed text is stored on the image and written
 * back into the alternative text, with its text frame and chart set to null.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// ImageLongDescriptionStep collects the short and long descriptions of an informative image.
	/// </summary>
	internal class ImageLongDescriptionStep : StepWithImage
	{
		private System.Windows.Forms.Label ShortDescriptionLabel;
		private System.Windows.Forms.TextBox ShortDescriptionTextBox;
		private System.Windows.Forms.Label LongDescriptionLabel;
		private System.Windows.Forms.TextBox LongDescriptionTextBox;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Construct the Image Long Description Step.
		/// </summary>
		internal ImageLongDescriptionStep()
		{
			InitializeComponent();
			this.ImageStepDescription = "Enter a short and a long description of this informative image.";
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
			this.LongDescriptionLabel = new System.Windows.Forms.Label();
			this.LongDescriptionTextBox = new System.Windows.Forms.TextBox();
			this.ControlGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// ControlGroup
			// 
			this.ControlGroup.Controls.Add(this.ShortDescriptionLabel);
			this.ControlGroup.Controls.Add(this.ShortDescriptionTextBox);
			this.ControlGroup.Controls.Add(this.LongDescriptionLabel);
			this.ControlGroup.Controls.Add(this.LongDescriptionTextBox);
			this.ControlGroup.Name = "ControlGroup";
			this.ControlGroup.Text = "Informative Image";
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
			// LongDescriptionLabel
			// 
			this.LongDescriptionLabel.Location = new System.Drawing.Point(8, 72);
			this.LongDescriptionLabel.Name = "LongDescriptionLabel";
			this.LongDescriptionLabel.Size = new System.Drawing.Size(264, 16);
			this.LongDescriptionLabel.TabIndex = 2;
			this.LongDescriptionLabel.Text = "&Long Description:";
			// 
			// LongDescriptionTextBox
			// 
			this.LongDescriptionTextBox.AccessibleDescription = "Long description of the image";
			this.LongDescriptionTextBox.AccessibleName = "Long Description";
			this.LongDescriptionTextBox.Location = new System.Drawing.Point(8, 88);
			this.LongDescriptionTextBox.Multiline = true;
			this.LongDescriptionTextBox.Name = "LongDescriptionTextBox";
			this.LongDescriptionTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.LongDescriptionTextBox.Size = new System.Drawing.Size(264, 132);
			this.LongDescriptionTextBox.TabIndex = 3;
			this.LongDescriptionTextBox.Text = "";
			// 
			// ImageLongDescriptionStep
			// 
			this.Name = "ImageLongDescriptionStep";
			this.StepTitle = "Describe this Informative Image";
			this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.ImageLongDescriptionStep_ValidateStep);
			this.ShowStep += new System.EventHandler(this.ImageLongDescriptionStep_ShowStep);
			this.ControlGroup.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void ImageLongDescriptionStep_ShowStep(object sender, System.EventArgs e)
		{
			// start from what the shape already says, else from the part
			InformativeImage image = (InformativeImage)OfficePart;
			WebTextParser parser = new WebTextParser(ShapeWrapper.AlternativeText);
			// If the alternative text has no short description, the box shows image.Description,
			// even when the long description came from the alternative text.
			ShortDescriptionTextBox.Text = (parser.ShortDesc == null || parser.ShortDesc.Length == 0) ? image.Description : parser.ShortDesc;
			LongDescriptionTextBox.Text = (parser.LongDesc == null || parser.LongDesc.Length == 0) ? image.LongDescription : parser.LongDesc;
		}

		private void ImageLongDescriptionStep_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
		{
			InformativeImage image = (InformativeImage)OfficePart;
			// The image is updated first, so the parser below receives exactly the same trimmed
			// strings.
			image.Description = ShortDescriptionTextBox.Text.Trim();
			image.LongDescription = LongDescriptionTextBox.Text.Trim();

			WebTextParser parser = new WebTextParser(ShapeWrapper.AlternativeText);
			parser.ShortDesc = image.Description;
			parser.LongDesc = image.LongDescription;
			// Nulling these leaves only the two descriptions set by this step in the rewritten
			// text.
			parser.TextFrame = null;
			parser.TheChart = null;
			ShapeWrapper.AlternativeText = parser.ToString();
		}
	}
}
