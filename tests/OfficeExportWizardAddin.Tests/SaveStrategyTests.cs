/*
 * Runs the disk, zip and web SaveStrategy implementations against real targets. Disk and zip write
 * into a unique temporary folder. Web talks to an in-process WebDAV listener that records each
 * request. Publish replays the same sequence of writes through the common interface after Begin,
 * and each test then checks what Commit returns and what arrived at the target. Validate returns a
 * status when its second argument is true and throws SaveAbortedException when it is false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using WPW.IO;
using WPW.IO.Exceptions;
using Xunit;

namespace OfficeExportWizardAddin.Tests
{
	/// <summary>
	/// xUnit creates a new instance for each test, so every test gets its own folder, which Dispose
	/// deletes with all its contents.
	/// </summary>
	public class SaveStrategyTests : IDisposable
	{
		private string _dir = Path.Combine(Path.GetTempPath(), "wpw-save-" + Guid.NewGuid().ToString("N"));

		public SaveStrategyTests()
		{
			Directory.CreateDirectory(_dir);
		}

		public void Dispose()
		{
			Directory.Delete(_dir, true);
		}

		// What SaveDocumentStep writes, in its order: pages, the top page (disk only), CSS, a copied picture.
		private void Publish(SaveStrategy save)
		{
			// Begin comes before any CreateStream or Copy.
			save.Begin();
			Write(save.CreateStream("index.html"), "intro");
			// The top page's path climbs out of the files folder to the location's own file name.
			// The zip test expects this entry as well, so ZipSaveStrategy passes the type check
			// too.
			if (save is DiskSaveStrategy)
				Write(save.CreateStream(Path.Combine("..", Path.GetFileName(save.Location))), "top");
			Write(save.CreateStream(Path.Combine("textonly", "index.html")), "textonly index");
			Write(save.CreateStream(Path.Combine("textonly", "document1.html")), "document 1");
			StreamWriter sw = save.CreateStreamWriter("officeexport.css");
			sw.Write("body { color: black }");
			sw.Close();
			// The picture is first written into the test folder, then copied under "graphics" like
			// any other published file.
			string picture = Path.Combine(_dir, "slide1.png");
			File.WriteAllText(picture, "png");
			save.Copy(picture, Path.Combine("graphics", "slide1.png"));
		}

		/// <summary>
		/// Closes each stream right after writing it, so each file is complete before the next one
		/// starts.
		/// </summary>
		private static void Write(Stream s, string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			s.Write(bytes, 0, bytes.Length);
			s.Close();
		}

		[Fact]
		public void DiskSave_TopPageAtLocation_RestInFilesFolder()
		{
			DiskSaveStrategy disk = new DiskSaveStrategy();
			string location = Path.Combine(_dir, "Talk.html");
			// true asks for a status instead of an exception.
			Assert.Equal(StrategyStatus.OK, disk.Validate(location, true));
			Publish(disk);

			// Commit returns the location. The top page is written there, and everything else goes
			// into a sibling folder named after the file without its extension, plus "_files".
			Assert.Equal(location, disk.Commit());
			Assert.Equal("top", File.ReadAllText(location));
			string files = Path.Combine(_dir, "Talk_files");
			Assert.Equal("intro", File.ReadAllText(Path.Combine(files, "index.html")));
			Assert.Equal("document 1", File.ReadAllText(Path.Combine(files, "textonly", "document1.html")));
			Assert.Equal("body { color: black }", File.ReadAllText(Path.Combine(files, "officeexport.css")));
			Assert.Equal("png", File.ReadAllText(Path.Combine(files, "graphics", "slide1.png")));
		}

		[Fact]
		public void DiskValidate_EmptyIsNotReady_MissingFolderIsRefused()
		{
			DiskSaveStrategy disk = new DiskSaveStrategy();
			string location = Path.Combine(_dir, "nowhere", "Talk.html");
			// An empty location is not ready. A location whose folder is missing is invalid, and
			// asking again with false throws with the reason.
			Assert.Equal(StrategyStatus.NotReady, disk.Validate("", true));
			Assert.Equal(StrategyStatus.Invalid, disk.Validate(location, true));
			SaveAbortedException e = Assert.Throws<SaveAbortedException>(() => disk.Validate(location, false));
			Assert.Contains("does not exist", e.Text);
		}

		[Fact]
		public void ZipSave_EveryFileUnderItsDiskPath()
		{
			ZipSaveStrategy zip = new ZipSaveStrategy();
			string location = Path.Combine(_dir, "Talk.zip");
			Assert.Equal(StrategyStatus.OK, zip.Validate(location, true));
			Publish(zip);
			Assert.Equal(location, zip.Commit());

			Dictionary<string, string> entries = ReadZip(location);
			// Six entries, one for each file Publish writes. Names use forward slashes and are
			// rooted at the same names the disk save uses.
			Assert.Equal(6, entries.Count);
			Assert.Equal("top", entries["Talk.html"]);
			Assert.Equal("intro", entries["Talk_files/index.html"]);
			Assert.Equal("textonly index", entries["Talk_files/textonly/index.html"]);
			Assert.Equal("document 1", entries["Talk_files/textonly/document1.html"]);
			Assert.Equal("body { color: black }", entries["Talk_files/officeexport.css"]);
			Assert.Equal("png", entries["Talk_files/graphics/slide1.png"]);
		}

		// Name and text of each entry, read by ZipArchive (late-bound: this project doesn't reference System.IO.Compression).
		private static Dictionary<string, string> ReadZip(string path)
		{
			Dictionary<string, string> entries = new Dictionary<string, string>();
			// Loaded by its full assembly name. The types are then reached through reflection, and
			// each entry is read to its end while the archive is open.
			Assembly compression = Assembly.Load("System.IO.Compression, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089");
			using (Stream file = File.OpenRead(path))
			using (IDisposable archive = (IDisposable) Activator.CreateInstance(compression.GetType("System.IO.Compression.ZipArchive"), file))
				foreach (object entry in (IEnumerable) archive.GetType().GetProperty("Entries").GetValue(archive))
					using (StreamReader r = new StreamReader((Stream) entry.GetType().GetMethod("Open").Invoke(entry, null)))
						entries.Add((string) entry.GetType().GetProperty("FullName").GetValue(entry), r.ReadToEnd());
			return entries;
		}

		[Fact]
		public void WebSave_FoldersBeforeFiles_EveryFilePut()
		{
			using (DavPeer peer = new DavPeer())
			{
				WebSaveStrategy web = new WebSaveStrategy(null, _dir);
				// The location has no trailing slash, yet it is treated as a folder. Commit later
				// points at index.html inside it.
				Assert.Equal(StrategyStatus.OK, web.Validate(peer.URL + "pub/talk", true));
				Publish(web);

				Assert.Equal(peer.URL + "pub/talk/index.html", web.Commit());
				// Each folder is made once, before the first file that goes into it. After the
				// peer's 409, the strategy makes the parent and then retries the child.
				Assert.Equal(new string[] {
					"MKCOL /pub/talk/",		// 409: its parent is missing
					"MKCOL /pub/",
					"MKCOL /pub/talk/",
					"PUT /pub/talk/index.html",
					"MKCOL /pub/talk/textonly/",
					"PUT /pub/talk/textonly/index.html",
					"PUT /pub/talk/textonly/document1.html",
					"PUT /pub/talk/officeexport.css",
					"MKCOL /pub/talk/graphics/",
					"PUT /pub/talk/graphics/slide1.png" }, peer.Requests.ToArray());
				Assert.Equal("document 1", peer.Bodies["/pub/talk/textonly/document1.html"]);
				Assert.Equal("png", peer.Bodies["/pub/talk/graphics/slide1.png"]);
			}
		}

		[Fact]
		public void WebSave_RefusedPut_AbortsWithTheAnswer_ResetAllowsRetry()
		{
			using (DavPeer peer = new DavPeer())
			{
				// Refuse the stylesheet so that Publish fails partway through.
				peer.Refuse = "/talk/officeexport.css";
				WebSaveStrategy web = new WebSaveStrategy(null, _dir);
				web.Validate(peer.URL + "talk/", true);
				SaveAbortedException e = Assert.Throws<SaveAbortedException>(() => Publish(web));
				// The exception text carries both the HTTP status and the refused path.
				Assert.Contains("403 Forbidden", e.Text);
				Assert.Contains("/talk/officeexport.css", e.Text);

				// After Reset, a new Publish on the same strategy starts over and makes its folder
				// again, which is why the first request recorded is MKCOL /talk/.
				web.Reset();
				peer.Refuse = null;
				peer.Requests.Clear();
				Publish(web);
				Assert.Equal(peer.URL + "talk/index.html", web.Commit());
				Assert.Equal("MKCOL /talk/", peer.Requests[0]);
				Assert.Contains("PUT /talk/officeexport.css", peer.Requests);
			}
		}

		[Fact]
		public void WebValidate_EmptyIsNotReady_NonHttpIsRefused()
		{
			WebSaveStrategy web = new WebSaveStrategy(null, _dir);
			Assert.True(web.LocationIsEditable);
			Assert.Equal(StrategyStatus.NotReady, web.Validate("", true));
			Assert.Equal(StrategyStatus.Invalid, web.Validate("ftp://127.0.0.1/talk/", true));
			SaveAbortedException e = Assert.Throws<SaveAbortedException>(() => web.Validate("127.0.0.1/talk", false));
			Assert.Contains("http://", e.Text);
		}

		// A WebDAV peer on 127.0.0.1: records "METHOD path" and the bodies; answers 201, except 403 for
		// Refuse and 409 for the first MKCOL of a folder whose parent it hasn't been asked to make.
		private class DavPeer : IDisposable
		{
			internal List<string> Requests = new List<string>();
			internal Dictionary<string, string> Bodies = new Dictionary<string, string>();
			internal string Refuse;
			internal string URL;
			private HttpListener _listener = new HttpListener();
			private Thread _thread;

			internal DavPeer()
			{
				// Binding port 0 gets a free port from the system. The probe is stopped so that
				// HttpListener can take that port.
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint) probe.LocalEndpoint).Port;
				probe.Stop();
				URL = "http://127.0.0.1:" + port + "/";
				_listener.Prefixes.Add(URL);
				_listener.Start();
				_thread = new Thread(Serve);
				_thread.IsBackground = true;
				_thread.Start();
			}

			private void Serve()
			{
				try
				{
					while (true)
					{
						// GetContext blocks until a request arrives. Closing the listener makes it
						// throw, and the catches below end the thread quietly.
						HttpListenerContext context = _listener.GetContext();
						string path = context.Request.Url.AbsolutePath;
						// The body is read in full before answering, so PUT contents can be
						// recorded.
						string body = new StreamReader(context.Request.InputStream).ReadToEnd();
						int status = 201;
						// The lock guards Requests and Bodies, which the test thread also reads.
						lock (Requests)
						{
							// Cuts after the last slash, ignoring a trailing one. Example:
							// "/pub/talk/" trims to "/pub/talk", its last '/' is at index 4, and
							// the parent is "/pub/". For "/pub/", the parent is "/".
							string parent = path.Substring(0, path.TrimEnd('/').LastIndexOf('/') + 1);
							if (path == Refuse)
								status = 403;
							else if (context.Request.HttpMethod == "MKCOL" && parent != "/" && !Requests.Contains("MKCOL " + parent))
								status = 409;
							// Recorded after the check, so a MKCOL counts toward its children's
							// parent test only once it has been seen, even if it was answered with
							// 409.
							Requests.Add(context.Request.HttpMethod + " " + path);
							if (context.Request.HttpMethod == "PUT")
								Bodies[path] = body;
						}
						context.Response.StatusCode = status;
						context.Response.Close();
					}
				}
				catch (HttpListenerException)
				{
				}
				catch (ObjectDisposedException)
				{
				}
				catch (InvalidOperationException)
				{
				}
			}

			/// <summary>
			/// Closing the listener unblocks Serve. The thread is a background thread, so it cannot
			/// keep the test process alive.
			/// </summary>
			public void Dispose()
			{
				_listener.Close();
			}
		}
	}
}
