using System;
using Office = Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;

namespace OfficeExportWizardAddin
{
    /// <summary>
    /// Thin wrapper around a Word shape.
    /// </summary>
    class WordShapeWrapper : OfficeShapeWrapper
    {
        /// <summary>
        /// The shape object getting wrapped.
        /// </summary>
        // Shape object -- a non-inline member of a Shapes collection that does not interact with the text layer.
        private Word.Shape _wordShapeObject = null;

        /// <summary>
        /// Used by the AlternativeText setter to mark the document changed. It must not be null,
        /// since it is used after the shape has already been changed.
        /// </summary>
        private WordDocWrapper _parentDocumentWrapper = null;

        internal WordShapeWrapper(Word.Shape shapeObj, WordDocWrapper docWrapper)
        {
            _wordShapeObject = shapeObj;
            _parentDocumentWrapper = docWrapper;
        }

        public override object ShapeObject
        {
            get { return (WordShapeObject); }
        }


        public Word.Shape WordShapeObject
        {
            get
            {
                return _wordShapeObject;
            }
        }

        public override string AlternativeText
        {
            get
            {
                // Be sure to not throw an error on retrieving alt text if the underlying shape doesn't support it.
                try
                {
                    return (_wordShapeObject.AlternativeText);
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
                _wordShapeObject.AlternativeText = value;

                // Dirty page -- Have to set here in addition to regular spot since CommandBar Button can adjust Alt text.
                _parentDocumentWrapper.DocumentHasChanged();  // Dirty document
            }
        }


        public override void BringIntoView()
        {
            // The floating shape itself is passed here, unlike the inline wrapper, which passes
            // its text range.
            object selectPara = Office.MsoTriState.msoTrue;
            ((Word._Application)(WordShapeObject.Application)).ActiveWindow.ScrollIntoView(WordShapeObject, ref selectPara);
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
                    retOLEObj = WordShapeObject.OLEFormat.Object;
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
                // Type is an MsoShapeType, so the general overload is chosen.
                return OfficeShapeWrapper.MsoToShapeType(WordShapeObject.Type);
            }
        }

        public override string ShapeTextEffectText
        {
            get
            {
                // Not guarded: the host throws for a shape that is not wordart, so check
                // IsTextEffect first.
                return WordShapeObject.TextEffect.Text;
            }
        }

        public override float ShapeBrightness
        {
            get
            {
                // Not guarded: the host throws for a shape without a picture format.
                return WordShapeObject.PictureFormat.Brightness;
            }
        }

        public override int ShapeGroupCount
        {
            get
            {
                // Not guarded: GroupItems throws for a shape that is not a group.
                return WordShapeObject.GroupItems.Count;
            }
        }

        public override string TextFrameText
        {
            get
            {
                string textFrameText = null;

                try
                {
                    // HasText is an int here, and any nonzero value counts as text. TextFrame on a
                    // shape without one throws, and the catch turns that into null.
                    if (WordShapeObject.TextFrame.HasText != 0)
                    {
                        textFrameText = WordShapeObject.TextFrame.TextRange.Text;
                    }
                    else
                    {
                        textFrameText = null;
                    }
                }
                catch (System.Exception)
                {
                    textFrameText = null;
                }

                return textFrameText;
            }
        }
    }
}
