/*
 * Provides a base step that pairs a group box for controls with a stretched picture box showing
 * the current image. Derived steps set TheImage and ImageStepDescription. When the step is shown,
 * the description label combines the image's position description, if there is one, with that step
 * text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// Summary description for StepWithImage.
	/// </summary>
	internal class StepWithImage : OfficeExportBaseStep
	{
		protected System.Windows.Forms.PictureBox CurrentImageBox;
		protected System.Windows.Forms.GroupBox ControlGroup;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private string _imageStepDescription = "";

		internal StepWithImage() {
			InitializeComponent();
			// This replaces the empty field default, so the label shows placeholder text until a
			// derived step sets its own description.
			ImageStepDescription = "Fill Me In";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public System.Drawing.Image TheImage {
			get { return this.CurrentImageBox.Image; }
			set { this.CurrentImageBox.Image = value; }
		}

		public string ImageStepDescription {
			get { return _imageStepDescription; }
			set { _imageStepDescription = value; }
		}

		private void StepWithImage_ShowStep(object sender, System.EventArgs e)
		{
			string positionDescription = "";
			// If OfficePart is null or not an Image, the exception is swallowed and
			// positionDescription stays empty.
			try {
				positionDescription = ((Image) this.OfficePart).PositionDescription;
			}
			catch (Exception) {}
			// For example, position "Slide 3" and description "Describe chart" give "Slide 3 :
			// Describe chart", while a null or empty position gives just "Describe chart".
			this.Description.Text = ((positionDescription != null && positionDescription.Length > 0) ? positionDescription + " : " : "" ) + this.ImageStepDescription;
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.ControlGroup = new System.Windows.Forms.GroupBox();
            this.CurrentImageBox = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // Description
            // 
            this.Description.Text = "";
            // 
            // ControlGroup
            // 
            this.ControlGroup.Location = new System.Drawing.Point(8, 48);
            this.ControlGroup.Name = "ControlGroup";
            this.ControlGroup.Size = new System.Drawing.Size(280, 232);
            this.ControlGroup.TabIndex = 1;
            this.ControlGroup.TabStop = false;
            this.ControlGroup.Text = "Fill Me In";
            // 
            // CurrentImageBox
            // 
            this.CurrentImageBox.BackColor = System.Drawing.Color.Transparent;
            this.CurrentImageBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CurrentImageBox.Location = new System.Drawing.Point(296, 56);
            this.CurrentImageBox.Name = "CurrentImageBox";
            this.CurrentImageBox.Size = new System.Drawing.Size(296, 224);
            this.CurrentImageBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.CurrentImageBox.TabIndex = 2;
            this.CurrentImageBox.TabStop = false;
            // 
            // StepWithImage
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.Description,
            this.ControlGroup,
            this.CurrentImageBox});
            this.Name = "StepWithImage";
            this.StepTitle = "Please Describe this Image";
            this.ShowStep += new System.EventHandler(this.StepWithImage_ShowStep);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
