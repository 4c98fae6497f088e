/*
 * Saves the published pages to a local file. ChangeLocation lets the user pick the top page's
 * path, and Validate checks that path and asks before replacing an existing file. Begin creates
 * the "_files" folder, Store writes each page under it, and Commit returns the top page's full
 * path. FilesDirectory and every later step derive from Location, which Validate or ChangeLocation
 * set. Write failures become SaveAbortedException carrying this strategy's caption.
 */
using System;
using System.IO;
using System.Windows.Forms;
using WPW.IO.Exceptions;

namespace WPW.IO
{
	/// <summary>
	/// Saves to disk: the location is the top page ("Name.html"); the pages go into "Name_files"
	/// beside it, so a path "../Name.html" is the top page itself.
	/// </summary>
	public class DiskSaveStrategy : SaveStrategy
	{
		/// <summary>
		/// Virtual, so a subclass can change the dialog's title and file types.
		/// </summary>
		protected virtual string Caption
		{
			get { return "Save to disk"; }
		}

		protected virtual string Filter
		{
			get { return "Web page (*.html)|*.html"; }
		}

		// The folder of the pages: "Name_files" beside the location.
		protected string FilesDirectory
		{
			get
			{
				// e.g. C:\Web\Deck.html gives C:\Web\Deck_files.
				string full = Path.GetFullPath(Location);
				return Path.Combine(Path.GetDirectoryName(full), Path.GetFileNameWithoutExtension(full) + "_files");
			}
		}

		public override void ChangeLocation()
		{
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Filter = Filter;
			// The text after the filter's last '.', so "Web page (*.html)|*.html" gives "html".
			dialog.DefaultExt = Filter.Substring(Filter.LastIndexOf('.') + 1);
			dialog.OverwritePrompt = false;	// Validate asks
			dialog.FileName = Location;
			if (dialog.ShowDialog() == DialogResult.OK)
				Location = dialog.FileName;
			dialog.Dispose();
		}

		public override StrategyStatus Validate(string location, bool quiet)
		{
			Location = location;
			// An empty location is not an error, only not ready, and shows no message.
			if (Location == "")
				return StrategyStatus.NotReady;

			string dir;
			try
			{
				// GetFullPath throws on malformed paths; that becomes a refusal instead of an
				// exception.
				dir = Path.GetDirectoryName(Path.GetFullPath(Location));
			}
			catch (Exception)
			{
				return Refuse(Location + " is not a valid file name.", Caption, quiet);
			}
			// GetDirectoryName gives null for a root path, which is refused too.
			if (dir == null || !Directory.Exists(dir))
				return Refuse("The folder " + dir + " does not exist.", Caption, quiet);
			if (File.Exists(Location) && (File.GetAttributes(Location) & FileAttributes.ReadOnly) != 0)
				return Refuse(Location + " is read-only and can't be replaced.", Caption, quiet);

			// Asked only when not quiet; declining throws SaveCancelledNotification instead of
			// returning a status, so the caller must catch it.
			if (!quiet && File.Exists(Location)
				&& MessageBox.Show(Location + " already exists.\nDo you want to replace it?", Caption,
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
				throw new SaveCancelledNotification();
			return StrategyStatus.OK;
		}

		public override void Begin()
		{
			try
			{
				// CreateDirectory also succeeds when the folder already exists.
				Directory.CreateDirectory(FilesDirectory);
			}
			catch (IOException e)
			{
				throw Unwritable(FilesDirectory, e);
			}
			catch (UnauthorizedAccessException e)
			{
				throw Unwritable(FilesDirectory, e);
			}
		}

		protected override void Store(string relPath, byte[] data)
		{
			// GetFullPath resolves "..", so relPath "../Deck.html" writes C:\Web\Deck.html, the
			// top page itself; subfolders of relPath are created first.
			string path = Path.GetFullPath(Path.Combine(FilesDirectory, relPath));
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllBytes(path, data);
			}
			catch (IOException e)
			{
				throw Unwritable(path, e);
			}
			catch (UnauthorizedAccessException e)
			{
				throw Unwritable(path, e);
			}
		}

		public override string Commit()
		{
			// The base commit runs first; the result is the absolute path of the top page.
			base.Commit();
			return Path.GetFullPath(Location);
		}

		/// <summary>
		/// Returns the exception instead of throwing it, so callers write throw Unwritable(...) and
		/// the compiler sees the path end.
		/// </summary>
		protected SaveAbortedException Unwritable(string path, Exception e)
		{
			return new SaveAbortedException("Could not write " + path + ":\n" + e.Message, Caption);
		}
	}
}
