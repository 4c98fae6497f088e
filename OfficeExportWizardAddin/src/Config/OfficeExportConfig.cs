using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// What the user chose for one run of the wizard, and where the run keeps its files.
	/// </summary>
	public class OfficeExportConfig
	{
		/// <summary>
		/// The wizard's key under HKEY_CURRENT_USER (saved options, registration).
		/// </summary>
		internal const string RegistryPath = @"Software\Evronia\AccessibleWebPublishingWizard";

		// the public key registration keys are checked against: a key is a signature of the registered name, made with a private key this code never holds
		private const string RegistrationPublicKey = "<RSAKeyValue><Modulus>2YlfdsKDBPSFQsQRqdj0aiTU8PQvhxVPr9hbTA7ZxyOSP0Y12R1/nmitjTvH60BXOHlJ9Wl6+kh7WVXaD+Q1em68jhMZMbhQLTTyK0zgy1ldEhPxVv5+YSnzpl0RCSyLxnUKIvxVslfLrc4XG6DKbRFNJE9RgWvZ7+7kyhlXk/s=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

		private OutputFormatCollection _outputFormats = new OutputFormatCollection();
		private GraphicOutputFormat _preferredGraphicOutputFormat = null;
		private string _indexFileName = "index.html";
		private string _outputLanguage = "";
		private ColorScheme _colorScheme = ColorScheme.FromName(ColorScheme.DefaultName);
		private bool _includeSpeakerNotes = false;
		private bool _includeReviewNotes = false;
		private string _includeIndices = "";
		private DirectoryInfo _temporaryWorkingDirectory = null;
		private DirectoryInfo _imageDirectory = null;
		private string _finalURL = null;
		/// <summary>
		/// Only CheckRegistration sets this; it stays false until that runs.
		/// </summary>
		private bool _installationRegistered = false;

		public OutputFormatCollection OutputFormats
		{
			get { return _outputFormats; }
		}

		public GraphicOutputFormat PreferredGraphicOutputFormat
		{
			get { return _preferredGraphicOutputFormat; }
			set { _preferredGraphicOutputFormat = value; }
		}

		public string IndexFileName
		{
			get { return _indexFileName; }
			set { _indexFileName = value; }
		}

		/// <summary>Culture code of the published pages' strings ("" for the neutral ones).</summary>
		public string OutputLanguage
		{
			get { return _outputLanguage; }
			set { _outputLanguage = value; }
		}

		public ColorScheme ColorScheme
		{
			get { return _colorScheme; }
			set { _colorScheme = value; }
		}

		public bool IncludeSpeakerNotes
		{
			get { return _includeSpeakerNotes; }
			set { _includeSpeakerNotes = value; }
		}

		public bool IncludeReviewNotes
		{
			get { return _includeReviewNotes; }
			set { _includeReviewNotes = value; }
		}

		/// <summary>"true" to show the row and column indices of sheets, "" not to (an XSLT parameter).</summary>
		public string IncludeIndices
		{
			get { return _includeIndices; }
			set { _includeIndices = value; }
		}

		/// <summary>A new folder under the temp folder, made on first use; saved with the pages.</summary>
		public DirectoryInfo TemporaryWorkingDirectory
		{
			get
			{
				// Made once per config and kept: every later use gets the same folder. The GUID in
				// "N" form (32 hex digits) gives each run a folder of its own.
				if (_temporaryWorkingDirectory == null)
					_temporaryWorkingDirectory = Directory.CreateDirectory(
						Path.Combine(Path.GetTempPath(), "AccessibleWebPublishing-" + Guid.NewGuid().ToString("N")));
				return _temporaryWorkingDirectory;
			}
		}

		/// <summary>The pictures taken from the document; pages in a format folder reach them as ../images/NAME.</summary>
		public DirectoryInfo ImageDirectory
		{
			get
			{
				// Asking for it also makes the working folder if that does not exist yet.
				if (_imageDirectory == null)
					_imageDirectory = TemporaryWorkingDirectory.CreateSubdirectory("images");
				return _imageDirectory;
			}
		}

		/// <summary>Where the published index can be opened, once saved.</summary>
		public string FinalURL
		{
			get { return _finalURL; }
			set { _finalURL = value; }
		}

		public bool InstallationRegistered
		{
			get { return _installationRegistered; }
		}

		/// <summary>Folder of the add-in's assembly (templates beside it; CodeBase: a shadow copy has none).</summary>
		public static string ProgramDirectory
		{
			get { return Path.GetDirectoryName(new System.Uri(typeof(OfficeExportConfig).Assembly.CodeBase).LocalPath); }
		}

		public static string SSLDirectory
		{
			get { return Path.Combine(ProgramDirectory, "ssl"); }
		}

		/// <summary>
		/// Reads the registration (RegisteredName, RegistrationKey) and checks the key is Evronia's
		/// signature of the name. Without a valid one the unregistered limits apply.
		/// </summary>
		public void CheckRegistration()
		{
			// Cleared first so that a missing key, missing value or any failure below leaves the
			// installation unregistered, even after an earlier check passed.
			_installationRegistered = false;
			try
			{
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath))
				{
					if (key == null)
						return;
					string name = key.GetValue("RegisteredName") as string;
					string regKey = key.GetValue("RegistrationKey") as string;
					// "as string" makes a value of another registry type count as missing.
					if (name == null || regKey == null)
						return;
					using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
					{
						rsa.FromXmlString(RegistrationPublicKey);
						// The UTF-8 bytes of the name are hashed with SHA-256 and checked against
						// the signature, so a name changed by one character fails. A key that is
						// not Base64 throws and lands in the catch.
						_installationRegistered = rsa.VerifyData(Encoding.UTF8.GetBytes(name),
							new SHA256CryptoServiceProvider(), Convert.FromBase64String(regKey));
					}
				}
			}
			catch (Exception)
			{
				// an unreadable or malformed registration is no registration
				_installationRegistered = false;
			}
		}
	}
}
