// Replacement for TSWizards (the wizard framework the add-in was built on, which cannot be had):
// a small working wizard written from the add-in's callers. Steps are kept by name; Next validates
// the shown step and shows its NextStep ("FINISHED" finishes), Back shows its PreviousStep.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TSWizards
{
	/// <summary>
	/// Whether the window's close box may close the wizard. The values the wizards set all allow it.
	/// </summary>
	public enum AllowClose { Always, Yes, ON_ALL_BUTTONS }

	/// <summary>
	/// A form that walks through steps: a top strip with the title, the step panel, and the buttons.
	/// </summary>
	public class BaseWizard : Form
	{
		protected System.Windows.Forms.Panel wizardTop;
		protected System.Windows.Forms.Label titleLabel;
		protected System.Windows.Forms.Label stepTitleLabel;
		protected System.Windows.Forms.Button cancel;
		protected System.Windows.Forms.Button back;
		protected System.Windows.Forms.Button next;
		protected System.Windows.Forms.Panel panelStep;
		protected System.Windows.Forms.Label topLine;
		protected System.Windows.Forms.Label bottomLine;

		// the step shown when a step failed with an exception
		private const string ErrorStepName = "ERROR";
		// the NextStep value that finishes the wizard
		private const string FinishedStepName = "FINISHED";

		private Hashtable _steps = new Hashtable();
		private BaseStep _currentStep = null;
		private string _firstStepName = "";
		private string _title = "";
		private AllowClose _allowClose = AllowClose.Always;

		public BaseWizard()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// steps not shown at the moment are not children of the form
				foreach (BaseStep step in _steps.Values)
					step.Dispose();
				_steps.Clear();
			}
			base.Dispose(disposing);
		}

		public string Title
		{
			get { return _title; }
			set { _title = value; titleLabel.Text = value; }
		}

		public string FirstStepName
		{
			get { return _firstStepName; }
			set { _firstStepName = value; }
		}

		public AllowClose AllowClose
		{
			get { return _allowClose; }
			set { _allowClose = value; }
		}

		public bool NextEnabled
		{
			get { return next.Enabled; }
			set { next.Enabled = value; }
		}

		public bool BackEnabled
		{
			get { return back.Enabled; }
			set { back.Enabled = value; }
		}

		/// <summary>The step being shown, or null before the wizard is loaded.</summary>
		public BaseStep CurrentStep
		{
			get { return _currentStep; }
		}

		public void AddStep(string name, BaseStep step)
		{
			_steps[name] = step;
			step.Wizard = this;
		}

		public void RemoveStep(string name)
		{
			BaseStep step = _steps[name] as BaseStep;
			if (step == null)
				return;
			_steps.Remove(name);
			panelStep.Controls.Remove(step);
			step.Wizard = null;
		}

		/// <summary>Shows the step of that name in the step panel.</summary>
		protected void ShowStep(string name)
		{
			BaseStep step = _steps[name] as BaseStep;
			if (step == null)
				throw new ArgumentException("The wizard has no step named \"" + name + "\".");
			panelStep.Controls.Clear();
			_currentStep = step;
			step.Dock = DockStyle.Fill;
			panelStep.Controls.Add(step);
			back.Enabled = step.PreviousStep != null && step.PreviousStep.Length > 0;
			next.Enabled = true;
			next.Text = step.IsFinished ? "&Finish" : "&Next >";
			step.RaiseShowStep();
			stepTitleLabel.Text = step.StepTitle;
		}

		protected override void SetVisibleCore(bool value)
		{
			// the steps are laid out in pixels for the step panel: the wizard keeps its designed size
			if (value)
				AutoScale = false;
			base.SetVisibleCore(value);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (_firstStepName != null && _firstStepName.Length > 0 && _steps.Contains(_firstStepName))
				ShowStep(_firstStepName);
		}

		private void next_Click(object sender, System.EventArgs e)
		{
			if (_currentStep == null)
				return;
			try
			{
				CancelEventArgs ce = new CancelEventArgs();
				_currentStep.RaiseValidateStep(ce);
				if (ce.Cancel)
					return;
				string nextName = _currentStep.NextStep;
				if (nextName == FinishedStepName)
				{
					_currentStep.Finish();
					Finish(DialogResult.OK);
				}
				else if (nextName != null && nextName.Length > 0)
				{
					ShowStep(nextName);
				}
			}
			catch (Exception)
			{
				// a step that fails, or a next step that is missing, leads to the error step
				if (!_steps.Contains(ErrorStepName) || _currentStep == _steps[ErrorStepName])
					throw;
				ShowStep(ErrorStepName);
			}
		}

		private void back_Click(object sender, System.EventArgs e)
		{
			if (_currentStep != null && _currentStep.PreviousStep != null && _currentStep.PreviousStep.Length > 0)
				ShowStep(_currentStep.PreviousStep);
		}

		private void cancel_Click(object sender, System.EventArgs e)
		{
			Finish(DialogResult.Cancel);
		}

		private void Finish(DialogResult result)
		{
			DialogResult = result;
			if (!Modal)
				Close();
		}

		private void InitializeComponent()
		{
			this.wizardTop = new System.Windows.Forms.Panel();
			this.titleLabel = new System.Windows.Forms.Label();
			this.stepTitleLabel = new System.Windows.Forms.Label();
			this.cancel = new System.Windows.Forms.Button();
			this.back = new System.Windows.Forms.Button();
			this.next = new System.Windows.Forms.Button();
			this.panelStep = new System.Windows.Forms.Panel();
			this.topLine = new System.Windows.Forms.Label();
			this.bottomLine = new System.Windows.Forms.Label();
			this.wizardTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// wizardTop
			// 
			this.wizardTop.BackColor = System.Drawing.SystemColors.Window;
			this.wizardTop.Controls.Add(this.stepTitleLabel);
			this.wizardTop.Controls.Add(this.titleLabel);
			this.wizardTop.Location = new System.Drawing.Point(0, 0);
			this.wizardTop.Name = "wizardTop";
			this.wizardTop.Size = new System.Drawing.Size(618, 64);
			this.wizardTop.TabIndex = 5;
			// 
			// titleLabel
			// 
			this.titleLabel.Location = new System.Drawing.Point(16, 8);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Size = new System.Drawing.Size(586, 20);
			this.titleLabel.TabIndex = 0;
			// 
			// stepTitleLabel
			// 
			this.stepTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
			this.stepTitleLabel.Location = new System.Drawing.Point(32, 30);
			this.stepTitleLabel.Name = "stepTitleLabel";
			this.stepTitleLabel.Size = new System.Drawing.Size(570, 26);
			this.stepTitleLabel.TabIndex = 1;
			// 
			// topLine
			// 
			this.topLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.topLine.Location = new System.Drawing.Point(0, 64);
			this.topLine.Name = "topLine";
			this.topLine.Size = new System.Drawing.Size(618, 2);
			// 
			// panelStep
			// 
			this.panelStep.Location = new System.Drawing.Point(8, 72);
			this.panelStep.Name = "panelStep";
			this.panelStep.Size = new System.Drawing.Size(602, 296);
			this.panelStep.TabIndex = 0;
			// 
			// bottomLine
			// 
			this.bottomLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.bottomLine.Location = new System.Drawing.Point(0, 376);
			this.bottomLine.Name = "bottomLine";
			this.bottomLine.Size = new System.Drawing.Size(618, 2);
			// 
			// cancel
			// 
			this.cancel.Location = new System.Drawing.Point(330, 384);
			this.cancel.Name = "cancel";
			this.cancel.Size = new System.Drawing.Size(88, 24);
			this.cancel.TabIndex = 3;
			this.cancel.Text = "Cancel";
			this.cancel.Click += new System.EventHandler(this.cancel_Click);
			// 
			// back
			// 
			this.back.Location = new System.Drawing.Point(426, 384);
			this.back.Name = "back";
			this.back.Size = new System.Drawing.Size(88, 24);
			this.back.TabIndex = 2;
			this.back.Text = "< &Back";
			this.back.Click += new System.EventHandler(this.back_Click);
			// 
			// next
			// 
			this.next.Location = new System.Drawing.Point(522, 384);
			this.next.Name = "next";
			this.next.Size = new System.Drawing.Size(88, 24);
			this.next.TabIndex = 1;
			this.next.Text = "&Next >";
			this.next.Click += new System.EventHandler(this.next_Click);
			// 
			// BaseWizard
			// 
			this.ClientSize = new System.Drawing.Size(618, 415);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.panelStep,
				this.next,
				this.back,
				this.cancel,
				this.bottomLine,
				this.topLine,
				this.wizardTop});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BaseWizard";
			this.wizardTop.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
