using System;

using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using WPW.UI.Doodads;
using Word = Microsoft.Office.Interop.Word;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// Progress dialog shown while a Word document is examined.
	/// </summary>
	public class WordStartupDialog : ProgressDialog
	{
		/// <summary>
		/// The base constructor has already built the bar, label and Cancel button. This class's
		/// InitializeComponent only sets the label text, title and size on top of them, so the
		/// Cancel button stays.
		/// </summary>
		internal WordStartupDialog (Word.Application appObj, WordDocument doc, WordWizard wiz, ArrayList listOfSteps, WordAppWrapper appWrapper)
			: base ()
		{
			InitializeComponent ();
			this.appObj = appObj;
			this.doc = doc;
			this.wiz = wiz;
			this.listOfSteps = listOfSteps;
			this.appWrapper = appWrapper;
		}

		Word.Application appObj = null;
		WordDocument doc = null;
		WordWizard wiz = null;
		ArrayList listOfSteps = null;
		WordAppWrapper appWrapper = null;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// progressBar
			// 
			this.progressBar.Visible = true;
			// 
			// label1
			// 
			this.label1.Text = "Please wait while the Export Wizard examines your document...";
			this.label1.Visible = true;
			// 
			// WordStartupDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size (5, 13);
			this.ClientSize = new System.Drawing.Size (394, 143);

			this.Controls.AddRange (new Control [] {
														this.label1,
														this.progressBar});

			this.Name = "WordStartupDialog";
			this.Text = "Export Wizard Initializing...";
			this.ResumeLayout(false);
		
		}
		#endregion
	}
}
