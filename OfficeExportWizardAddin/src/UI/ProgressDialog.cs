using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WPW.UI.Doodads
{
	/// <summary>
	/// A small window showing how far a long task has come (0-100), with a Cancel button.
	/// </summary>
	public class ProgressDialog : Form
	{
		protected System.Windows.Forms.ProgressBar progressBar;
		protected System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button cancelButton;

		private bool _cancelled = false;

		public ProgressDialog()
		{
			InitializeComponent();
		}

		/// <summary>How far the task has come, 0-100.</summary>
		public int Value
		{
			get { return progressBar.Value; }
			// The bar's range is fixed at 0 to 100 below, and a value outside it makes ProgressBar
			// throw ArgumentOutOfRangeException, so callers must keep within it.
			set { progressBar.Value = value; }
		}

		/// <summary>True once the user asked to stop the task.</summary>
		public bool Cancelled
		{
			get { return _cancelled; }
		}

		/// <summary>
		/// AutoScale is switched off just before the form is shown, so the pixel positions set in
		/// InitializeComponent are not rescaled to the screen font.
		/// </summary>
		protected override void SetVisibleCore(bool value)
		{
			// laid out in pixels: keep the designed size
			if (value)
				AutoScale = false;
			base.SetVisibleCore(value);
		}

		private void InitializeComponent()
		{
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.label1 = new System.Windows.Forms.Label();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(362, 32);
			this.label1.TabIndex = 0;
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(16, 56);
			this.progressBar.Maximum = 100;
			this.progressBar.Minimum = 0;
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(362, 23);
			this.progressBar.TabIndex = 1;
			// 
			// cancelButton
			// 
			this.cancelButton.Location = new System.Drawing.Point(290, 104);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(88, 24);
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// ProgressDialog
			// 
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(394, 143);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.cancelButton,
				this.progressBar,
				this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProgressDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ProgressDialog_Closing);
			this.ResumeLayout(false);
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			// Nothing resets the flag, so a dialog stays cancelled once clicked; disabling the
			// button makes the click count once.
			_cancelled = true;
			cancelButton.Enabled = false;
		}

		private void ProgressDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// closing the window stops the task too: read Cancelled before closing it
			_cancelled = true;
		}
	}
}
