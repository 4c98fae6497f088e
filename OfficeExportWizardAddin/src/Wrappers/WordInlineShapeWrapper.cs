using System;
using Office = Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;

namespace OfficeExportWizardAddin
{
    /// <summary>
    /// Thin wrapper around a Word Inline shape.
    /// </summary>
    class WordInlineShapeWrapper : OfficeShapeWrapper
    {
        /// <summary>
        /// The inline shape object getting wrapped.
        /// </summary>
        // Inline shape object -- A member of the InlineShape collection that operates within the text layer.
        private Word.InlineShape _wordInlineShapeObject = null;

        /// <summary>
        /// Used by the AlternativeText setter to mark the document changed. It must not be null,
        /// since it is used after the shape has already been changed.
        /// </summary>
        private WordDocWrapper _parentDocumentWrapper = null;


        internal WordInlineShapeWrapper(Word.InlineShape shapeObj, WordDocWrapper docWrapper)
        {
            _wordInlineShapeObject = shapeObj;
            _parentDocumentWrapper = docWrapper;
        }

        public override object ShapeObject
        {
            get { return (WordInlineShapeObject); }
        }

        public Word.InlineShape WordInlineShapeObject
        {
            get
            {
                return _wordInlineShapeObject;
            }
        }

        //added property to retrieve alt text if available
        public override string AlternativeText
        {
            get
            {
                // Be sure to not throw an error on retrieving alt text if the underlying shape doesn't support it.
                try
                {
                    return (_wordInlineShapeObject.AlternativeText);
                }
                catch (System.Exception)
                {
                    // This is the same value as a shape with no alt text, so callers cannot tell
                    // the two apart.
                    return ("");
                }
            }
            set
            {
                _wordInlineShapeObject.AlternativeText = value;

                // Dirty page -- Have to set here in addition to regular spot since CommandBar Button can adjust Alt text.
                _parentDocumentWrapper.DocumentHasChanged();  // Dirty document
            }
        }


        /// <summary>
        /// Make selected shape object visible in open document.
        /// </summary>
        public override void BringIntoView()
        {
            // Scroll to shape by its text range.
            object selectPara = Office.MsoTriState.msoTrue;
            ((Word._Application)(WordInlineShapeObject.Application)).ActiveWindow.ScrollIntoView(WordInlineShapeObject.Range, ref selectPara);


        }

        public override OfficeDocWrapper ParentDocumentWrapper
        {
            get
            {
                return (_parentDocumentWrapper);
            }
        }

        /// <summary>
        /// Only OLE shapes should have or be queried for any OLE data.
        /// </summary>
        public override object OLEObject
        {
            get
            {
                object retOLEObj = null;
                try
                {
                    // The host throws for a shape that is not OLE. The exception is swallowed, so
                    // the result is null.
                    retOLEObj = WordInlineShapeObject.OLEFormat.Object;
                }
                catch (System.Exception)
                {
                }
                return (retOLEObj);
            }
        }

        public override OfficeShapeWrapper.OfficeShapeType ShapeType
        {
            get
            {
                // Type is a WdInlineShapeType, so the Word overload is chosen, and only four
                // inline kinds map to a known type.
                return OfficeShapeWrapper.MsoToShapeType(WordInlineShapeObject.Type);
            }
        }

        public override string ShapeTextEffectText
        {
            get
            {
                // Not guarded: the host throws for an inline shape that is not wordart, so check
                // IsTextEffect first.
                return WordInlineShapeObject.TextEffect.Text;
            }
        }

        public override float ShapeBrightness
        {
            get
            {
                // Not guarded: the host throws for an inline shape without a picture format.
                return WordInlineShapeObject.PictureFormat.Brightness;
            }
        }

        public override int ShapeGroupCount
        {
            get
            {

                // Inline shape (so, no unique group items here).
                return 1;
            }
        }


        /// <summary>
        /// Callers get null, just as for a shape whose frame holds no text.
        /// </summary>
        public override string TextFrameText
        {
            get

            {
                // Inline shape has no text frame inside of it.
                return null;
            }
        }
    }
}
