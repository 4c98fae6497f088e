using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace OfficeExportWizardAddin
{
    class PowerPointWizard : OfficeExportBaseWizard
    {
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// The base constructor runs first and records addInInst before this form's own layout.
        /// </summary>
        internal PowerPointWizard(PowerPoint.Application appObj, object addInInst)
            :
            base(addInInst)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The wrapper is created after InitializeComponent, so designer code cannot use
            // AppWrapper.
            AppWrapper = new PowerPointAppWrapper(appObj);

            // Set TheDocument to we have some idea how to handle.
            // Currently only support a single doc at a time per server instance.
            TheDocument = new Presentation(null);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            wizardTop.SuspendLayout();
            this.SuspendLayout();

            // Keep these UI components visible so we can work on them.
            wizardTop.Visible = true;
            cancel.Visible = true;
            back.Visible = true;
            next.Visible = true;
            panelStep.Visible = true;
            topLine.Visible = true;
            bottomLine.Visible = true;

            AllowClose = TSWizards.AllowClose.Yes;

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
            FirstStepName = "Step0";
            this.Name = "PowerPointWizard";
            this.Text = "Evronia Accessible Web Publishing Wizard";
            Title = "Evronia Accessible Web Publishing Wizard";

            wizardTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
