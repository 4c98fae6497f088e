using System;
using System.Collections;
using System.Windows.Forms;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// A step of the export wizard: the part of the document it is about, the shape it came from,
	/// its own name, the major step after it and the steps it added behind itself.
	/// </summary>
	internal class OfficeExportBaseStep : TSWizards.BaseStep
	{
		private OfficePart _officePart = null;
		private OfficeShapeWrapper _shapeWrapper = null;
		private string _thisStep = "";
		private string _nextMajorStep = "";
		private ArrayList _slaveSteps = new ArrayList();

		internal OfficeExportBaseStep()
		{
			// Hooking ShowStep in the base constructor means every derived step scrolls to its
			// shape when shown, alongside any ShowStep handler the step adds itself.
			this.ShowStep += new System.EventHandler(this.OfficeExportBaseStep_ShowStep);
		}

		public OfficePart OfficePart
		{
			get { return _officePart; }
			set { _officePart = value; }
		}

		public OfficeShapeWrapper ShapeWrapper
		{
			get { return _shapeWrapper; }
			set { _shapeWrapper = value; }
		}

		/// <summary>The name the step has in the wizard.</summary>
		public string ThisStep
		{
			get { return _thisStep; }
			set { _thisStep = value; }
		}

		/// <summary>The step that follows this one once its slave steps are done.</summary>
		public string NextMajorStep
		{
			get { return _nextMajorStep; }
			set { _nextMajorStep = value; }
		}

		/// <summary>Names of the steps this step added to the wizard.</summary>
		public ArrayList SlaveSteps
		{
			// There is no setter, so callers change this one list in place rather than replacing
			// it.
			get { return _slaveSteps; }
		}

		private void OfficeExportBaseStep_ShowStep(object sender, System.EventArgs e)
		{
			// show the user the shape the step is about
			if (ShapeWrapper != null)
			{
				// A failure to bring the shape into view is swallowed, so showing a step never
				// fails because of it.
				try
				{
					ShapeWrapper.BringIntoView();
				}
				catch (Exception)
				{
				}
			}
		}
	}
}
