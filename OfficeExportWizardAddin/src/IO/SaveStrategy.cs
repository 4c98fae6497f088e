using System;
using System.Collections;
using System.IO;
using System.Text;
using WPW.IO.Exceptions;

namespace WPW.IO
{
	/// <summary>
	/// What SaveStrategy.Validate thinks of a location.
	/// </summary>
	public enum StrategyStatus
	{
		OK,
		/// <summary>
		/// Not an error: nothing is shown for it.
		/// </summary>
		NotReady,	// no location yet: Next stays disabled
		Invalid		// a location that can't be used
	}

	/// <summary>
	/// Where the published pages go: a folder on disk, a ZIP file or a WebDAV folder.
	/// The paths given to CreateStream and Copy are relative to the publication's folder.
	/// A stream is kept in memory and stored when it is closed; Commit closes those still open.
	/// </summary>
	public abstract class SaveStrategy
	{
		protected string _location = "";
		private ArrayList _open = new ArrayList();

		public virtual string Location
		{
			get { return _location; }
			// Null and whitespace both become "", the only empty value that Validate checks for.
			set { _location = value == null ? "" : value.Trim(); }
		}

		public virtual bool LocationIsEditable
		{
			get { return false; }
		}

		public abstract void ChangeLocation();

		// Takes location as the Location; quiet: no message, only the status.
		public abstract StrategyStatus Validate(string location, bool quiet);

		public abstract void Begin();

		// Puts data at relPath.
		protected abstract void Store(string relPath, byte[] data);

		public Stream CreateStream(string relPath)
		{
			SaveStream s = new SaveStream(this, relPath);
			// Tracked until closed, so that Commit or Reset can still reach a stream its writer
			// never closed.
			_open.Add(s);
			return s;
		}

		public StreamWriter CreateStreamWriter(string relPath)
		{
			// UTF8Encoding(false) writes no byte-order mark.
			return new StreamWriter(CreateStream(relPath), new UTF8Encoding(false));
		}

		public virtual void Copy(string srcFile, string relPath)
		{
			Store(relPath, File.ReadAllBytes(srcFile));
		}

		// Returns the URL of the result.
		public virtual string Commit()
		{
			// A while loop, because closing a stream removes it from _open and would break a
			// foreach. The stream is removed before Store, so the loop still moves on when Store
			// throws.
			while (_open.Count > 0)
				((Stream) _open[0]).Close();
			return Location;
		}

		// Drops what is not stored yet, so that the user can try again.
		public virtual void Reset()
		{
			// Discard sets _done first, so Dispose neither removes from _open during this foreach
			// nor stores anything.
			foreach (SaveStream s in _open)
				s.Discard();
			_open.Clear();
		}

		// A location that can't be used: Invalid when quiet, else the message.
		protected StrategyStatus Refuse(string text, string caption, bool quiet)
		{
			if (quiet)
				return StrategyStatus.Invalid;
			// When not quiet, the refusal is thrown rather than returned.
			throw new SaveAbortedException(text, caption);
		}

		private class SaveStream : MemoryStream
		{
			private SaveStrategy _strategy;
			private string _relPath;
			private bool _done;

			internal SaveStream(SaveStrategy strategy, string relPath)
			{
				_strategy = strategy;
				_relPath = relPath;
			}

			internal void Discard()
			{
				_done = true;
				Close();
			}

			protected override void Dispose(bool disposing)
			{
				// Close can be called more than once; the data is stored at most once.
				if (_done)
				{
					base.Dispose(disposing);
					return;
				}
				_done = true;
				// This is removed before Store, so a Store that throws leaves nothing for Commit
				// to try again.
				_strategy._open.Remove(this);
				byte[] data = ToArray();
				base.Dispose(disposing);
				_strategy.Store(_relPath, data);
			}
		}
	}
}
