using System;
using System.IO;
using System.IO.Compression;

namespace WPW.IO
{
	/// <summary>
	/// Saves into a ZIP file, the location, with the paths the pages have on disk:
	/// "Name_files/..." and the top page "Name.html" at the root.
	/// </summary>
	public class ZipSaveStrategy : DiskSaveStrategy
	{
		private ZipArchive _zip;

		protected override string Caption
		{
			get { return "Save to ZIP file"; }
		}

		protected override string Filter
		{
			get { return "ZIP file (*.zip)|*.zip"; }
		}

		public override void Begin()
		{
			try
			{
				_zip = new ZipArchive(new FileStream(Location, FileMode.Create), ZipArchiveMode.Create);
			}
			catch (IOException e)
			{
				throw Unwritable(Location, e);
			}
			catch (UnauthorizedAccessException e)
			{
				throw Unwritable(Location, e);
			}
		}

		protected override void Store(string relPath, byte[] data)
		{
			// Entries are named after the location's file name: "Report.zip" gives "Report.html"
			// and "Report_files/...".
			string name = Path.GetFileNameWithoutExtension(Location);
			// ZIP entry names separate folders with '/', so Windows separators are turned round
			// before the "../" test.
			relPath = relPath.Replace('\\', '/');
			// SaveDocumentStep writes the top page beside the files' folder, as "../" + the location's name.
			if (relPath.StartsWith("../"))
				name += ".html";
			else
				name += "_files/" + relPath;
			try
			{
				using (Stream s = _zip.CreateEntry(name).Open())
					s.Write(data, 0, data.Length);
			}
			catch (IOException e)
			{
				throw Unwritable(Location, e);
			}
		}

		public override string Commit()
		{
			string url = base.Commit();
			// Disposing the archive writes its directory and closes the file stream it owns.
			_zip.Dispose();
			_zip = null;
			return url;
		}

		public override void Reset()
		{
			base.Reset();
			if (_zip != null)
				_zip.Dispose();
			_zip = null;
		}
	}
}
