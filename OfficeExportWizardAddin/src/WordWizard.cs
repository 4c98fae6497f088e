/*
 * Sets up the Word flavour of the export wizard. The constructor lays out the inherited wizard
 * controls and starts at "Step0", then hands the base wizard a Word application wrapper and a
 * WordDocument built from null.
 */
using TSWizards;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;

namespace OfficeExportWizardAddin
{
    internal class WordWizard : OfficeExportBaseWizard
    {
        private System.ComponentModel.IContainer components = null;

        internal WordWizard(Word.Application appObj, object addInInst)
            : base(addInInst)
        {
            InitializeComponent();
            AppWrapper = new WordAppWrapper(appObj);
            TheDocument = new WordDocument(null);
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose; base.Dispose runs in
            // both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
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
            // WordWizard
            //
            this.AllowClose = TSWizards.AllowClose.ON_ALL_BUTTONS;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(618, 415);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.panelStep,
            this.next,
            this.back,
            this.cancel,
            this.bottomLine,
            this.topLine,
            this.wizardTop});
            this.FirstStepName = "Step0";
            this.Name = "WordWizard";
            this.Text = "Evronia Accessible Web Publishing Wizard";
            this.Title = "Evronia Accessible Web Publishing Wizard";
            this.wizardTop.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
} // namespace OfficeExportWizardAddin
