using System;
using System.Windows.Forms;

using Word = Microsoft.Office.Interop.Word;

namespace OfficeExportWizardAddin
{
    /// <summary>
    /// Thin wrapper around Word.
    /// </summary>
    public class WordAppWrapper : OfficeAppWrapper
    {
        private Word.Application _wordApplicationObject = null;
        private WordDocWrapper _activeWordDocument = null;

        public WordAppWrapper(Word.Application appObj)
        {
            _wordApplicationObject = appObj;
        }

        public Word.Application WordApplicationObject
        {
            get { return _wordApplicationObject; }
        }

        public override OfficeDocWrapper ActiveDocument
        {
            get { return ActiveWordDocument; }
        }

        public WordDocWrapper ActiveWordDocument
        {
            get
            {
                // One wrapper per document, made again when the user switched documents.
                if (_activeWordDocument == null
                    || _activeWordDocument.WordDocumentObject != _wordApplicationObject.ActiveDocument)
                {
                    _activeWordDocument = new WordDocWrapper(_wordApplicationObject.ActiveDocument);
                }
                return _activeWordDocument;
            }
        }
    }

    /// <summary>
    /// Thin wrapper around a Word document.
    /// </summary>
    public class WordDocWrapper : OfficeDocWrapper
    {
        private Word.Document _wordDocumentObject = null;

        public WordDocWrapper(Word.Document docObj)
        {
            _wordDocumentObject = docObj;
        }

        public Word.Document WordDocumentObject
        {
            get { return _wordDocumentObject; }
        }

        public override void DocumentHasChanged()
        {
            // Marks the document changed so Word asks to save it on close.
            _wordDocumentObject.Saved = false;
        }

        /// <summary>
        /// The whole document as RTF (copied through the clipboard).
        /// </summary>
        public string DocToRTF()
        {
            // Copy overwrites whatever the user had on the clipboard, and ClipboardRTF then
            // empties it.
            _wordDocumentObject.Content.Copy();
            return ClipboardRTF();
        }

        /// <summary>
        /// The characters start to end of the document as RTF (copied through the clipboard).
        /// </summary>
        public string RangeToRTF(int start, int end)
        {
            // Range takes its bounds by ref as objects. Word counts characters from 0, start
            // included and end excluded, so 0 and 10 copy ten characters.
            object startObj = start;
            object endObj = end;
            _wordDocumentObject.Range(ref startObj, ref endObj).Copy();
            return ClipboardRTF();
        }

        private static string ClipboardRTF()
        {
            // The result is null when the clipboard holds no RTF. Clipboard calls need an STA
            // thread.
            string rtf = Clipboard.GetDataObject().GetData(DataFormats.Rtf) as string;
            try
            {
                // Clears the copied content; false keeps it from staying after exit. A failure
                // here, such as another process holding the clipboard, is ignored because the RTF
                // was already read.
                Clipboard.SetDataObject("", false);
            }
            catch (Exception)
            {
            }
            return rtf;
        }
    }
}
