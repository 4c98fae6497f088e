/*
 * Builds the wizard form used when exporting from Excel. It lays out the inherited wizard
 * controls, starts at the step named "Step0", and binds the base wizard's application wrapper and
 * document to Excel-specific objects that later steps reach through the base class.
 */
using Microsoft.Win32;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;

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
	/// Summary description for ExcelWizard.
	/// </summary>
	internal class ExcelWizard : OfficeExportBaseWizard
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		internal ExcelWizard(Excel.Application appObj, object addInInst)
			: base(addInInst)
		{
			// Runs after the base constructor has stored the add-in instance and before the Excel
			// wrappers are assigned.
			InitializeComponent();
			// Shared steps see Excel only through the base class's OfficeAppWrapper property.
			AppWrapper = new ExcelAppWrapper(appObj);
			// The Spreadsheet is built from null, so no workbook is attached at construction.
			TheDocument = new Spreadsheet(null);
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.wizardTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// wizardTop
			// 
			this.wizardTop.Visible = true;
			// 
			// cancel
			// 
			this.cancel.Visible = true;
			// 
			// back
			// 
			this.back.Visible = true;
			// 
			// next
			// 
			this.next.Visible = true;
			// 
			// panelStep
			// 
			this.panelStep.Visible = true;
			// 
			// topLine
			// 
			this.topLine.Visible = true;
			// 
			// bottomLine
			// 
			this.bottomLine.Visible = true;
			// 
			// ExcelWizard
			// 
			this.AllowClose = TSWizards.AllowClose.Always;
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
			this.FirstStepName = "Step0";
			this.Name = "ExcelWizard";
			this.Text = "Evronia Accessible Web Publishing Wizard";
			this.Title = "Evronia Accessible Web Publishing Wizard";
		    this.wizardTop.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
