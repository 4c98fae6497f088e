using System;

namespace WPW.IO.Exceptions
{
	/// <summary>
	/// The save can't go on: Text says why, to be shown with Caption.
	/// </summary>
	public class SaveAbortedException : Exception
	{
		private string _caption;

		/// <summary>
		/// Text is the message and Caption the title to show it under.
		/// </summary>
		public SaveAbortedException(string text, string caption) : base(text)
		{
			_caption = caption;
		}

		public string Text
		{
			get { return Message; }
		}

		public string Caption
		{
			get { return _caption; }
		}
	}

	/// <summary>
	/// The user called the save off (a refused overwrite, a cancelled login).
	/// </summary>
	public class SaveCancelledNotification : Exception
	{
		/// <summary>
		/// This signals a stop chosen by the user, not an error; its message is always the same.
		/// </summary>
		public SaveCancelledNotification() : base("The save was cancelled.")
		{
		}
	}
}
