/*
 * Acts as the shared base form for the export wizards. It holds the Office application wrapper,
 * the document, the add-in instance and the export config, which steps reach by casting their
 * Wizard. It also sets the common button and panel layout, and deletes the config's temporary
 * working directory when the form closes.
 */
using System;
using Microsoft.Win32;
using System.Resources;
using System.Windows.Forms;
using System.Reflection.Emit;

using WPW.IO;
using WPW.IO.Exceptions;
using WPW.UI.Doodads;

using Extensibility;
using Excel = Microsoft.Office.Interop.Excel;
using Graph = Microsoft.Office.Interop.Graph;
using Word = Microsoft.Office.Interop.Word;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Office = Microsoft.Office.Core;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// Summary description for OfficeExportBaseWizard.
	/// </summary>
	internal class OfficeExportBaseWizard : TSWizards.BaseWizard
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private OfficeAppWrapper _appWrapper = null;
		private OfficeDocument _theDocument = null;
		private object _addInInstance = null;
		private OfficeExportConfig _config = null;

		internal OfficeExportBaseWizard(object addInInst) {
			InitializeComponent();
			AddInInstance = addInInst;
		}
        /// <summary>
        /// Passes null, which leaves AddInInstance unset so a later assignment can still fill it.
        /// </summary>
        public OfficeExportBaseWizard() : this(null)
        {
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		internal OfficeAppWrapper AppWrapper
		{
			get { return _appWrapper; }
			set { _appWrapper = value; }
		}

		public OfficeDocument TheDocument {
			get { return _theDocument; }
			set { _theDocument = value; }
		}

		public object AddInInstance
		{
			get { return _addInInstance; }
			// The setter is write-once: the first non-null value stays and later assignments are
			// ignored, while assigning null while unset changes nothing.
			set {
				if (_addInInstance == null) {
					_addInInstance = value;
				}
			}
		}

		public OfficeExportConfig Config {
			// Config is created lazily on first read, so the getter never returns null, and
			// assigning null makes the next read build a fresh config.
			get {
				if (_config == null) {
					_config = new OfficeExportConfig();
				}
				return _config;
			}
			set { _config = value; }
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.wizardTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// wizardTop
			// 
			this.wizardTop.Size = new System.Drawing.Size(618, 64);
			this.wizardTop.Visible = true;
			// 
			// cancel
			// 
			this.cancel.Location = new System.Drawing.Point(330, 384);
			this.cancel.Visible = true;
			// 
			// back
			// 
			this.back.Location = new System.Drawing.Point(426, 384);
			this.back.Visible = true;
			// 
			// next
			// 
			this.next.Location = new System.Drawing.Point(522, 384);
			this.next.Visible = true;
			// 
			// panelStep
			// 
			this.panelStep.Size = new System.Drawing.Size(602, 296);
			this.panelStep.Visible = true;
			// 
			// topLine
			// 
			this.topLine.Size = new System.Drawing.Size(618, 2);
			this.topLine.Visible = true;
			// 
			// bottomLine
			// 
			this.bottomLine.Location = new System.Drawing.Point(0, 376);
			this.bottomLine.Size = new System.Drawing.Size(618, 2);
			this.bottomLine.Visible = true;
			// 
			// OfficeExportBaseWizard
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(618, 415);
			this.Controls.AddRange(
			    new System.Windows.Forms.Control[] {
					this.panelStep,
					this.next,
					this.back,
					this.cancel,
					this.bottomLine,
					this.topLine,
					this.wizardTop
				});
			this.Name = "OfficeExportBaseWizard";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Closed += new System.EventHandler(this.OfficeExportBaseWizard_Closed);
		    this.wizardTop.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void OfficeExportBaseWizard_Closed(object sender, EventArgs e)
		{
			// The recursive Delete removes the working directory together with its contents; when
			// no directory was set, nothing is deleted.
			if (Config.TemporaryWorkingDirectory != null) {
				Config.TemporaryWorkingDirectory.Delete(true);
			}
		}
	}
}
