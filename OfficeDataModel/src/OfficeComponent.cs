using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;


namespace OfficeExportWizardAddin
{
	/// <summary>
	/// Summary description for OfficeComponet.
	/// </summary>
    [XmlInclude(typeof(OfficeDocument))]
    [XmlInclude(typeof(OfficePart))]
    public abstract class OfficeComponent
	{
		private OfficeComponent _parent = null;
		/// <summary>
		/// Bytes produced by the first XSLT pass; filled by whichever save method runs first and
		/// reused by both afterwards.
		/// </summary>
		private byte[] savedStream = null;

		public OfficeComponent(OfficeComponent parent)
		{
			// constructor
			Parent = parent;
		}

		public OfficeComponent(): this( null )
		{
			// constructor
		}

		// every item contained in a document can have a parent
		// if it does not have a parent, it's parent is null
		[XmlIgnore]
		public OfficeComponent Parent
		{
			// Kept out of XML, so parent links do not survive serialization; only constructors and
			// List.Add assign them.
			get
			{
				return _parent;
			}
			set
			{
				_parent = value;
			}
		}

		public abstract bool IsEmpty();
            // subclasses need to determine this for auto-header output

		// will generate programmatically the XML-based data model from file located in XSLTPath
		// and then save it to the targetFilePath
        public void SaveXSLTHTML(string xsltPath, string styleSheet, int slideNum, string thisSlideName, string previousSlideName, string nextSlideName, string graphicsDirectory, string lowerResolutionDirectory, string higherResolutionDirectory, string textOnlyDirectory, string textMostlyDirectory, string targetFilePath, string maindir, string indexfilename, bool includeSpeakerNotes, bool includeReviewNotes)
        {
            MemoryStream modelOutputStream;

            // The first pass runs once per object. Later calls reuse its bytes, so changes made to
            // the model after the first save are not seen.
            if (savedStream == null)
            {
                // serialize the document data
                XmlSerializer modelSerializer = new XmlSerializer(typeof(OfficeDocument));
                MemoryStream serializerStream = new MemoryStream();
                // The serializer is built for OfficeDocument, so this object must be one, or
                // Serialize throws.
                modelSerializer.Serialize(serializerStream, this);

                // reset the stream index to zero
                serializerStream.Position = 0;

                // load the XML document from the output stream
                XmlDocument XMLDoc = new XmlDocument();
                // Keeps whitespace in the serialized text so the stylesheets receive it unchanged.
                XMLDoc.PreserveWhitespace = true;
                XMLDoc.Load(serializerStream);

                // load the transformer containing the XSL transformation
                XslTransform XSLDoc = new XslTransform();
                // The first stylesheet has a fixed file name and is looked up under xsltPath.
                XSLDoc.Load(Path.Combine(xsltPath, "RawToProcessedXML.xslt"));

                modelOutputStream = new MemoryStream();
                XSLDoc.Transform(XMLDoc, null, modelOutputStream);
                savedStream = modelOutputStream.ToArray();
            }
            else
            {
                // On a cached run, xsltPath is used only for the second stylesheet.
                modelOutputStream = new MemoryStream(savedStream);
            }

            // reset the stream index to zero
            modelOutputStream.Position = 0;

            // load the XML document from the output stream
            XmlDocument XMLDoc2 = new XmlDocument();
            XMLDoc2.PreserveWhitespace = true;
            XMLDoc2.Load(modelOutputStream);

            // load the transformer containing the XSL transformation
            XslTransform XSLDoc2 = new XslTransform();
            // The second pass runs on every call with the stylesheet chosen by the caller.
            XSLDoc2.Load(Path.Combine(xsltPath, styleSheet));

            // perform the transformation and save the results to the file system
            XsltArgumentList XSLTArgs = new XsltArgumentList();
            // Parameter names must match the stylesheet's parameters; all use the empty namespace.
            XSLTArgs.AddParam("SlideNumberToRender", "", slideNum.ToString());
            XSLTArgs.AddParam("ThisSlideName", "", thisSlideName);
            XSLTArgs.AddParam("PreviousSlideName", "", previousSlideName);
            XSLTArgs.AddParam("NextSlideName", "", nextSlideName);
            XSLTArgs.AddParam("GraphicsDirectory", "", graphicsDirectory);
            XSLTArgs.AddParam("LowerResolutionDirectory", "", lowerResolutionDirectory);
            XSLTArgs.AddParam("HigherResolutionDirectory", "", higherResolutionDirectory);
            XSLTArgs.AddParam("TextOnlyDirectory", "", textOnlyDirectory);
            XSLTArgs.AddParam("TextMostlyDirectory", "", textMostlyDirectory);
            XSLTArgs.AddParam("MainDir", "", maindir);
            XSLTArgs.AddParam("IndexFileName", "", indexfilename);
            // The stylesheet receives "TRUE" or an empty string, not a boolean.
            XSLTArgs.AddParam("IncludeSpeakerNotes", "", (includeSpeakerNotes ? "TRUE" : ""));
            XSLTArgs.AddParam("OmitReviewNotes", "", (includeReviewNotes ? "wrong" : "true" ));



            MemoryStream slideOutputStream = new MemoryStream();
            XSLDoc2.Transform(XMLDoc2, XSLTArgs, slideOutputStream);

            // write the XSLT transform result out to the HTML file
            FileStream targetFile = new FileStream(targetFilePath, FileMode.Create, FileAccess.Write);
            // The first three bytes of the transform output are dropped, and the count shrinks to
            // match. Output shorter than three bytes makes the count negative, and Write throws.
            targetFile.Write(slideOutputStream.ToArray(), 3, slideOutputStream.ToArray().Length - 3);
            targetFile.Close();
        }

        /// <summary>
        /// Same two-pass flow for Word, with fewer parameters. It shares savedStream with
        /// SaveXSLTHTML, so whichever method runs first fills the cache for both.
        /// </summary>
        public void WordSaveXSLTHTML(string xsltPath, string styleSheet, string textOnlyDirectory, string textMostlyDirectory, string targetFilePath, string maindir, string indexfilename)
        {
            MemoryStream modelOutputStream;

            if (savedStream == null)
            {
                // serialize the document data
                XmlSerializer modelSerializer = new XmlSerializer(typeof(OfficeDocument));
                MemoryStream serializerStream = new MemoryStream();
                modelSerializer.Serialize(serializerStream, this);

                // reset the stream index to zero
                serializerStream.Position = 0;

                // load the XML document from the output stream
                XmlDocument XMLDoc = new XmlDocument();
                XMLDoc.PreserveWhitespace = true;
                XMLDoc.Load(serializerStream);

                // load the transformer containing the XSL transformation
                XslTransform XSLDoc = new XslTransform();
                XSLDoc.Load(Path.Combine(xsltPath, "RawToProcessedXML.xslt"));

                modelOutputStream = new MemoryStream();
                XSLDoc.Transform(XMLDoc, null, modelOutputStream);

                savedStream = modelOutputStream.ToArray();
            }
            else
            {
                modelOutputStream = new MemoryStream( savedStream );
            }

            // reset the stream index to zero
            modelOutputStream.Position = 0;

            // load the XML document from the output stream
            XmlDocument XMLDoc2 = new XmlDocument();
            XMLDoc2.PreserveWhitespace = true;
            XMLDoc2.Load(modelOutputStream);

            // load the transformer containing the XSL transformation
            XslTransform XSLDoc2 = new XslTransform();
            XSLDoc2.Load(Path.Combine(xsltPath, styleSheet));

            // perform the transformation and save the results to the file system
            XsltArgumentList XSLTArgs = new XsltArgumentList();
            XSLTArgs.AddParam("TextOnlyDirectory", "", textOnlyDirectory);
            XSLTArgs.AddParam("TextMostlyDirectory", "", textMostlyDirectory);
            XSLTArgs.AddParam("MainDir", "", maindir);
            XSLTArgs.AddParam("IndexFileName", "", indexfilename);


            MemoryStream slideOutputStream = new MemoryStream();
            XSLDoc2.Transform(XMLDoc2, XSLTArgs, slideOutputStream);

            // write the XSLT transform result out to the HTML file
            FileStream targetFile = new FileStream(targetFilePath, FileMode.Create, FileAccess.Write);
            // Same three-byte skip as SaveXSLTHTML.
            targetFile.Write(slideOutputStream.ToArray(), 3, slideOutputStream.ToArray().Length - 3);
            targetFile.Close();
        }
    }
}
