/*
 * Publishes over WebDAV. Validate accepts only absolute http or https URLs. Begin makes the folder
 * URL end in '/', forgets earlier folders, reloads the trusted certificate hashes and creates the
 * target folder. Store creates each folder of a relative path with MKCOL and sends the file with
 * PUT, and Commit returns the first URL put, or the folder when nothing was put. Any reply outside
 * 2xx ends the save with SaveAbortedException.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using WPW.IO.Exceptions;

namespace WPW.IO
{
	/// <summary>
	/// Saves into a WebDAV folder, the location (a URL typed in): MKCOL for each folder, PUT for each file.
	/// An https server is trusted when its certificate is one of those in the SSL directory.
	/// </summary>
	public class WebSaveStrategy : SaveStrategy
	{
		private const string Caption = "Save to WebDAV directory";
		private const string BeginCertificate = "-----BEGIN CERTIFICATE-----";
		private const string EndCertificate = "-----END CERTIFICATE-----";

		private string _sslDirectory;
		private string _folderURL;						// the location, ending in '/'
		private string _topPage;						// the first page put: the intro index
		private ArrayList _folders = new ArrayList();	// URLs of the folders made
		private ArrayList _trusted = new ArrayList();	// hashes of the certificates in the SSL directory

		public WebSaveStrategy(Control owner, string sslDirectory)
		{
			_sslDirectory = sslDirectory;
		}

		public override bool LocationIsEditable
		{
			get { return true; }
		}

		// The URL is typed in.
		public override void ChangeLocation()
		{
		}

		public override StrategyStatus Validate(string location, bool quiet)
		{
			Location = location;
			if (Location == "")
				return StrategyStatus.NotReady;

			Uri uri;
			if (!Uri.TryCreate(Location, UriKind.Absolute, out uri)
				|| (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
				return Refuse(Location + " is not the address of a web folder.\nType an address that begins with http:// or https://.", Caption, quiet);
			return StrategyStatus.OK;
		}

		public override void Begin()
		{
			_folderURL = Location.EndsWith("/") ? Location : Location + "/";
			_topPage = null;
			_folders.Clear();
			LoadCertificates();
			// The server root is never sent MKCOL; any deeper path is.
			if (new Uri(_folderURL).AbsolutePath != "/")
				MakeFolder(_folderURL);
		}

		protected override void Store(string relPath, byte[] data)
		{
			// Backslashes become '/' and each part is escaped: "slides\a b.html" makes .../slides/
			// and then PUTs .../slides/a%20b.html.
			string[] names = relPath.Replace('\\', '/').Split('/');
			string url = _folderURL;
			for (int i = 0; i < names.Length - 1; i++)
			{
				url += Uri.EscapeDataString(names[i]) + "/";
				MakeFolder(url);
			}
			url += Uri.EscapeDataString(names[names.Length - 1]);

			string answer;
			Check(Send("PUT", url, data, out answer), "PUT", url, answer);
			// The first file stored becomes the top page, so the intro index must be stored first
			// for Commit to return it.
			if (_topPage == null)
				_topPage = url;
		}

		public override string Commit()
		{
			base.Commit();
			return _topPage == null ? _folderURL : _topPage;
		}

		public override void Reset()
		{
			base.Reset();
			_folders.Clear();
		}

		private void MakeFolder(string url)
		{
			// Each folder gets MKCOL at most once per run; Reset and Begin clear the list.
			if (_folders.Contains(url))
				return;
			string answer;
			int status = Send("MKCOL", url, null, out answer);
			string parent = url.Substring(0, url.TrimEnd('/').LastIndexOf('/') + 1);
			// On 409 the missing ancestors are made recursively, stopping at the root, and MKCOL
			// is then retried once.
			if (status == 409 && new Uri(parent).AbsolutePath != "/")	// 409: its parent is missing
			{
				MakeFolder(parent);
				status = Send("MKCOL", url, null, out answer);
			}
			if (status != 405)	// 405: it is there
				Check(status, "MKCOL", url, answer);
			// Recorded even after a 405 reply, since the folder exists.
			_folders.Add(url);
		}

		// One request. Returns the status.
		private int Send(string method, string url, byte[] data, out string answer)
		{
			HttpWebResponse response;
			try
			{
				HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url);
				request.Method = method;
				// Redirects are not followed, so a 3xx reply fails Check.
				request.AllowAutoRedirect = false;
				// Each request carries its own callback, so the trusted list applies only to this
				// strategy's requests.
				request.ServerCertificateValidationCallback = CheckCertificate;
				if (data != null)
				{
					request.ContentLength = data.Length;
					using (Stream s = request.GetRequestStream())
						s.Write(data, 0, data.Length);
				}
				response = (HttpWebResponse) request.GetResponse();
			}
			catch (WebException e)
			{
				// For 4xx and 5xx the exception carries the response, whose status goes back to
				// the caller to judge; only a failure with no response (name lookup, connection,
				// TLS) aborts here.
				response = e.Response as HttpWebResponse;
				if (response == null)
					throw new SaveAbortedException("Could not " + method + " " + url + ":\n" + e.Message, Caption);
			}

			int status = (int) response.StatusCode;
			answer = status + " " + response.StatusDescription;
			response.Close();
			return status;
		}

		private void Check(int status, string method, string url, string answer)
		{
			// Only 2xx passes; 3xx fails as well.
			if (status < 200 || status >= 300)
				throw new SaveAbortedException("The server refused " + method + " " + url + ":\n" + answer, Caption);
		}

		// The certificates (DER or PEM) in the SSL directory.
		private void LoadCertificates()
		{
			_trusted.Clear();
			if (_sslDirectory == null || !Directory.Exists(_sslDirectory))
				return;
			foreach (string file in Directory.GetFiles(_sslDirectory))
			{
				string ext = Path.GetExtension(file).ToLower();
				if (ext != ".crt" && ext != ".pem" && ext != ".cer")
					continue;
				byte[] bytes = File.ReadAllBytes(file);
				string text = Encoding.ASCII.GetString(bytes);
				// A file with no PEM marker is read as one DER certificate; otherwise each
				// BEGIN/END block is base64-decoded, and a block with no END stops the scan.
				int begin = text.IndexOf(BeginCertificate);
				if (begin < 0)
					Trust(bytes);
				while (begin >= 0)
				{
					begin += BeginCertificate.Length;
					int end = text.IndexOf(EndCertificate, begin);
					if (end < 0)
						break;
					Trust(Convert.FromBase64String(text.Substring(begin, end - begin)));
					begin = text.IndexOf(BeginCertificate, end);
				}
			}
		}

		private void Trust(byte[] der)
		{
			try
			{
				// Matching is by the certificate's hash, so the server's own certificate must be
				// listed, not only its issuer.
				_trusted.Add(new X509Certificate(der).GetCertHashString());
			}
			catch (CryptographicException)
			{
				// not a certificate
			}
		}

		private bool CheckCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
		{
			// A listed certificate is accepted whatever errors the platform found, name mismatch
			// and untrusted chain alike.
			return errors == SslPolicyErrors.None
				|| (certificate != null && _trusted.Contains(certificate.GetCertHashString()));
		}
	}
}
