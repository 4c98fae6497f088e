/*
 * Lets the user pick the colour that published text is read on. PreviewPanel.BackColor is the only
 * place the chosen colour is held: the button seeds the colour dialog from it and stores the
 * result back on OK. On validation, each of the document's text styles gets that colour, or null
 * when the box is unchecked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// The background colour the published text is read on: set on every text style of the
	/// document, so it reaches the generated style sheets.
	/// </summary>
	internal class BackgroundColorStep : OfficeExportBaseStep
	{
		private System.Windows.Forms.CheckBox UseBackgroundColorCheckBox;
		private System.Windows.Forms.Label PreviewLabel;
		private System.Windows.Forms.Panel PreviewPanel;
		private System.Windows.Forms.Label PreviewTextLabel;
		private System.Windows.Forms.Button ChooseColorButton;
		private System.Windows.Forms.ColorDialog BackgroundColorDialog;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		internal BackgroundColorStep()
		{
			InitializeComponent();
			// The box starts unchecked and CheckedChanged fires only on a change, so calling the
			// handler here disables the panel and button at first.
			UseBackgroundColorCheckBox_CheckedChanged(this, EventArgs.Empty);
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
			this.UseBackgroundColorCheckBox = new System.Windows.Forms.CheckBox();
			this.PreviewLabel = new System.Windows.Forms.Label();
			this.PreviewPanel = new System.Windows.Forms.Panel();
			this.PreviewTextLabel = new System.Windows.Forms.Label();
			this.ChooseColorButton = new System.Windows.Forms.Button();
			this.BackgroundColorDialog = new System.Windows.Forms.ColorDialog();
			this.PreviewPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// Description
			// 
			this.Description.Name = "Description";
			this.Description.Text = "Choose the background colour the text of the web pages is read on, " +
				"or leave the text on the colour scheme's background.";
			// 
			// UseBackgroundColorCheckBox
			// 
			this.UseBackgroundColorCheckBox.AccessibleDescription = "Give the text a background colour";
			this.UseBackgroundColorCheckBox.AccessibleName = "Give the text a background colour";
			this.UseBackgroundColorCheckBox.Location = new System.Drawing.Point(8, 56);
			this.UseBackgroundColorCheckBox.Name = "UseBackgroundColorCheckBox";
			this.UseBackgroundColorCheckBox.Size = new System.Drawing.Size(400, 24);
			this.UseBackgroundColorCheckBox.TabIndex = 1;
			this.UseBackgroundColorCheckBox.Text = "&Give the text this background colour:";
			this.UseBackgroundColorCheckBox.CheckedChanged += new System.EventHandler(this.UseBackgroundColorCheckBox_CheckedChanged);
			// 
			// PreviewLabel
			// 
			this.PreviewLabel.Location = new System.Drawing.Point(24, 88);
			this.PreviewLabel.Name = "PreviewLabel";
			this.PreviewLabel.Size = new System.Drawing.Size(64, 20);
			this.PreviewLabel.TabIndex = 2;
			this.PreviewLabel.Text = "Preview:";
			// 
			// PreviewPanel
			// 
			this.PreviewPanel.BackColor = System.Drawing.Color.White;
			this.PreviewPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.PreviewPanel.Controls.Add(this.PreviewTextLabel);
			this.PreviewPanel.Location = new System.Drawing.Point(96, 88);
			this.PreviewPanel.Name = "PreviewPanel";
			this.PreviewPanel.Size = new System.Drawing.Size(304, 96);
			this.PreviewPanel.TabIndex = 3;
			// 
			// PreviewTextLabel
			// 
			this.PreviewTextLabel.BackColor = System.Drawing.Color.Transparent;
			this.PreviewTextLabel.ForeColor = System.Drawing.Color.Black;
			this.PreviewTextLabel.Location = new System.Drawing.Point(8, 8);
			this.PreviewTextLabel.Name = "PreviewTextLabel";
			this.PreviewTextLabel.Size = new System.Drawing.Size(288, 80);
			this.PreviewTextLabel.TabIndex = 0;
			this.PreviewTextLabel.Text = "The text of your document is read on this colour.";
			// 
			// ChooseColorButton
			// 
			this.ChooseColorButton.AccessibleDescription = "Choose the background colour";
			this.ChooseColorButton.AccessibleName = "Choose colour";
			this.ChooseColorButton.Location = new System.Drawing.Point(416, 88);
			this.ChooseColorButton.Name = "ChooseColorButton";
			this.ChooseColorButton.Size = new System.Drawing.Size(88, 24);
			this.ChooseColorButton.TabIndex = 4;
			this.ChooseColorButton.Text = "&Choose...";
			this.ChooseColorButton.Click += new System.EventHandler(this.ChooseColorButton_Click);
			// 
			// BackgroundColorDialog
			// 
			this.BackgroundColorDialog.FullOpen = true;
			// 
			// BackgroundColorStep
			// 
			this.Controls.Add(this.ChooseColorButton);
			this.Controls.Add(this.PreviewPanel);
			this.Controls.Add(this.PreviewLabel);
			this.Controls.Add(this.UseBackgroundColorCheckBox);
			this.Name = "BackgroundColorStep";
			this.StepTitle = "Background Colour";
			this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.BackgroundColorStep_ValidateStep);
			this.PreviewPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void UseBackgroundColorCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			// Disabling leaves PreviewPanel.BackColor as it is, so checking the box again brings
			// back the earlier choice.
			PreviewPanel.Enabled = ChooseColorButton.Enabled = UseBackgroundColorCheckBox.Checked;
		}

		private void ChooseColorButton_Click(object sender, System.EventArgs e)
		{
			// The dialog opens on the current colour, white the first time. A cancel changes
			// nothing.
			BackgroundColorDialog.Color = PreviewPanel.BackColor;
			if (BackgroundColorDialog.ShowDialog(this) == DialogResult.OK)
				PreviewPanel.BackColor = BackgroundColorDialog.Color;
		}

		private void BackgroundColorStep_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only R, G and B reach WebColor, so alpha is dropped. When unchecked, every style is
			// set to null, which clears any colour set on an earlier pass.
			Color color = PreviewPanel.BackColor;
			foreach (TextStyle style in ((OfficeExportBaseWizard)this.Wizard).TheDocument.Styles)
				style.BackgroundColor = UseBackgroundColorCheckBox.Checked ? new WebColor(color.R, color.G, color.B) : null;
		}
	}
}
