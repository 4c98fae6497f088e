// Replacement for TSWizards (the wizard framework the add-in was built on, which cannot be had):
// a step of a BaseWizard, written from the add-in's callers. The step's Description label sits at
// the step's top; the wizard's top strip shows the wizard's Title and the step's StepTitle.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TSWizards
{
	/// <summary>
	/// One page of a wizard, known to it by name and chained to others by NextStep and PreviousStep.
	/// </summary>
	public class BaseStep : UserControl
	{
		protected System.Windows.Forms.Label Description;

		private string _stepTitle = "";
		private string _nextStep = "";
		private string _previousStep = "";
		private bool _isFinished = false;
		private BaseWizard _wizard = null;

		/// <summary>Raised each time the wizard shows the step.</summary>
		public event EventHandler ShowStep;
		/// <summary>Raised by Next before the wizard leaves the step; Cancel keeps it shown.</summary>
		public event CancelEventHandler ValidateStep;

		public BaseStep()
		{
			// created here: the steps' InitializeComponent set its Text and Name
			this.Description = new System.Windows.Forms.Label();
			this.SuspendLayout();
			this.Description.Location = new System.Drawing.Point(8, 8);
			this.Description.Name = "Description";
			this.Description.Size = new System.Drawing.Size(584, 40);
			this.Description.TabIndex = 0;
			this.Controls.Add(this.Description);
			this.Name = "BaseStep";
			this.Size = new System.Drawing.Size(602, 296);
			this.ResumeLayout(false);
		}

		public string StepTitle
		{
			get { return _stepTitle; }
			set { _stepTitle = value; }
		}

		public string NextStep
		{
			get { return _nextStep; }
			set { _nextStep = value; }
		}

		public string PreviousStep
		{
			get { return _previousStep; }
			set { _previousStep = value; }
		}

		/// <summary>A finished step turns the wizard's Next button into Finish.</summary>
		public bool IsFinished
		{
			get { return _isFinished; }
			set { _isFinished = value; }
		}

		public BaseWizard Wizard
		{
			get { return _wizard; }
			internal set { _wizard = value; }
		}

		/// <summary>Called when Next leaves the step for "FINISHED", before the wizard closes.</summary>
		protected virtual void OnFinish()
		{
		}

		internal void Finish()
		{
			OnFinish();
		}

		internal void RaiseShowStep()
		{
			if (ShowStep != null)
				ShowStep(this, EventArgs.Empty);
		}

		internal void RaiseValidateStep(CancelEventArgs e)
		{
			if (ValidateStep != null)
				ValidateStep(this, e);
		}
	}
}
