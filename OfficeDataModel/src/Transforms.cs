using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace OfficeExportWizardAddin
{
	// the page kinds of the published document: one stylesheet each, in the xslt folder
	public enum Transforms
	{
		/// <summary>
		/// Each member name plus ".xslt" is a stylesheet file name, e.g. ProcessedToHandout.xslt.
		/// Renaming a member means renaming its file.
		/// </summary>
		ProcessedToTextOnly,
		ProcessedToTextMostly,
		ProcessedToHandout,
		ProcessedToOutline,
		ProcessedToImage,
		ProcessedToIndex,
		ProcessedToIntroIndex
	}

	// runs the stylesheets that ship beside this assembly (xslt folder)
	internal class Stylesheets
	{
		/// <summary>
		/// Compiled stylesheets, keyed by file name, kept for the life of the process.
		/// </summary>
		private static Hashtable _loaded = new Hashtable();

		// the assembly's own folder (CodeBase: a shadow copy has no xslt folder beside it)
		internal static string XsltDirectory
		{
			get
			{
				// CodeBase is a file URI, and LocalPath turns it into a plain path.
				return Path.Combine(Path.GetDirectoryName(new System.Uri(typeof(Stylesheets).Assembly.CodeBase).LocalPath), "xslt");
			}
		}

		private static XslCompiledTransform Load(string name)
		{
			XslCompiledTransform xslt = (XslCompiledTransform)_loaded[name];
			if (xslt == null)
			{
				xslt = new XslCompiledTransform();
				// If Load throws, nothing is cached, so the next call tries again.
				xslt.Load(Path.Combine(XsltDirectory, name));
				_loaded[name] = xslt;
			}
			return xslt;
		}

		// the document serialized, then through RawToProcessedXML.xslt
		internal static byte[] Process(OfficeDocument doc)
		{
			MemoryStream raw = new MemoryStream();
			new XmlSerializer(typeof(OfficeDocument)).Serialize(raw, doc);
			// Rewind the stream so the reader starts at the serialized XML rather than at its end.
			raw.Position = 0;

			MemoryStream processed = new MemoryStream();
			// XmlSpace.Preserve keeps whitespace-only text nodes, so spaces between text ranges
			// survive.
			Load("RawToProcessedXML.xslt").Transform(new XPathDocument(XmlReader.Create(raw), XmlSpace.Preserve), null, processed);
			return processed.ToArray();
		}

		// the processed XML through the stylesheet of transform, into output, which is closed
		internal static void Apply(Transforms transform, byte[] processed, XsltArgumentList args, Stream output)
		{
			try
			{
				Load(transform.ToString() + ".xslt").Transform(new XPathDocument(XmlReader.Create(new MemoryStream(processed)), XmlSpace.Preserve), args, output);
			}
			finally
			{
				// The output is closed even when the transform throws, so callers cannot write to
				// it afterwards.
				output.Close();
			}
		}
	}
}
