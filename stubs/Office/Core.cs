// Stand-in for Microsoft.Office.Core (office.dll, the Office shared type library):
// only the enums and command bar types the add-in and the example host use.
// The stand-in applications (Word, PowerPoint, Excel) each expose
// "public Microsoft.Office.Core.CommandBars CommandBars { get; }" holding a "Standard" bar,
// where the add-in's Connect puts its button; the host presses it with Execute().
using System;
using System.Collections;

namespace Microsoft.Office.Core
{
	public enum MsoTriState
	{
		msoTrue = -1,
		msoFalse = 0,
		msoCTrue = 1,
		msoTriStateToggle = -3,
		msoTriStateMixed = -2
	}

	public enum MsoShapeType
	{
		msoShapeTypeMixed = -2,
		msoAutoShape = 1,
		msoCallout = 2,
		msoChart = 3,
		msoComment = 4,
		msoFreeform = 5,
		msoGroup = 6,
		msoEmbeddedOLEObject = 7,
		msoFormControl = 8,
		msoLine = 9,
		msoLinkedOLEObject = 10,
		msoLinkedPicture = 11,
		msoOLEControlObject = 12,
		msoPicture = 13,
		msoPlaceholder = 14,
		msoTextEffect = 15,
		msoMedia = 16,
		msoTextBox = 17,
		msoTable = 19
	}

	public enum MsoControlType
	{
		msoControlButton = 1
	}

	public enum MsoButtonStyle
	{
		msoButtonAutomatic = 0,
		msoButtonIcon = 1,
		msoButtonCaption = 2,
		msoButtonIconAndCaption = 3
	}

	public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

	/// <summary>The application's command bars, by name; every application has "Standard".</summary>
	public class CommandBars
	{
		private ArrayList _bars = new ArrayList();

		public CommandBars()
		{
			_bars.Add(new CommandBar("Standard"));
		}

		public CommandBar this[object Index]
		{
			get
			{
				// Index is cast to string, so a number throws InvalidCastException here, unlike
				// Office, which also accepts a 1-based position.
				foreach (CommandBar bar in _bars)
					if (bar.Name == (string)Index)
						return bar;
				throw new ArgumentException("No command bar " + Index);
			}
		}
	}

	public class CommandBar
	{
		private string _name;
		private CommandBarControls _controls;

		public CommandBar(string name)
		{
			_name = name;
			_controls = new CommandBarControls();
		}

		public string Name
		{
			get { return _name; }
		}

		public CommandBarControls Controls
		{
			get { return _controls; }
		}
	}

	public class CommandBarControls : IEnumerable
	{
		private ArrayList _controls = new ArrayList();

		/// <summary>Adds a control (only msoControlButton is stood in for).</summary>
		public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
		{
			// Type and every other argument are ignored here, and a button always results; Office
			// creates the control Type asks for.
			CommandBarControl control = new CommandBarButton(this);
			_controls.Add(control);
			return control;
		}

		internal void Remove(CommandBarControl control)
		{
			_controls.Remove(control);
		}

		public IEnumerator GetEnumerator()
		{
			return _controls.GetEnumerator();
		}
	}

	public class CommandBarControl
	{
		private CommandBarControls _owner;

		internal CommandBarControl(CommandBarControls owner)
		{
			_owner = owner;
		}

		public string Caption = "";
		public string Tag = "";
		public string OnAction = "";
		public bool Visible = true;

		/// <summary>Runs the control as a click of the user would.</summary>
		public virtual void Execute()
		{
		}

		public void Delete(object Temporary)
		{
			_owner.Remove(this);
		}
	}

	public class CommandBarButton : CommandBarControl
	{
		internal CommandBarButton(CommandBarControls owner) : base(owner)
		{
		}

		public MsoButtonStyle Style = MsoButtonStyle.msoButtonAutomatic;

		public event _CommandBarButtonEvents_ClickEventHandler Click;

		public override void Execute()
		{
			bool cancelDefault = false;
			if (Click != null)
				Click(this, ref cancelDefault);
		}
	}
}
