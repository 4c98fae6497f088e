using System;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;

namespace OfficeExportWizardAddin
{
    /// <summary>
    /// Thin wrapper around a Excel shape.
    /// </summary>
    class ExcelShapeWrapper : OfficeShapeWrapper
    {
        /// <summary>
        /// The shape object getting wrapped.
        /// </summary>
        private Excel.Shape _excelShapeObject = null;

        private ExcelDocWrapper _parentDocumentWrapper = null;

        internal ExcelShapeWrapper(Excel.Shape shapeObj, ExcelDocWrapper docWrapper)
        {
            _excelShapeObject = shapeObj;
            _parentDocumentWrapper = docWrapper;
        }

        public override object ShapeObject
        {
            get { return (ExcelShapeObject); }
        }

        public Excel.Shape ExcelShapeObject
        {
            get
            {
                return _excelShapeObject;
            }
        }

        public override string AlternativeText
        {
            get
            {
                return (_excelShapeObject.AlternativeText);
            }
            set
            {
                // Also marks the document changed, because alt text can be edited from outside the
                // usual change path.
                _excelShapeObject.AlternativeText = value;

                // Dirty page -- Have to set here in addition to regular spot since CommandBar Button can adjust Alt text.
                _parentDocumentWrapper.DocumentHasChanged();  // Dirty document
            }
        }


        /// <summary>
        /// Make selected shape object visible in open document.
        /// </summary>
        public override void BringIntoView()
        {
            // Goto the shape's top left cell, which brings the shape's sheet forward.
            // (We are calling this for any workbook shape.)

            object selectShape = Office.MsoTriState.msoTrue;
            ((Excel._Application)(ExcelShapeObject.Application)).Goto(ExcelShapeObject.TopLeftCell, selectShape);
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
                    // OLEFormat throws for shapes that are not OLE objects. Any exception is
                    // swallowed and yields null.
                    retOLEObj = ExcelShapeObject.OLEFormat.Object;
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
                return OfficeShapeWrapper.MsoToShapeType(ExcelShapeObject.Type);
            }
        }

        public override string ShapeTextEffectText
        {
            get
            {
                // Throws for shapes without a text effect. The exception is not caught here.
                return ExcelShapeObject.TextEffect.Text;
            }
        }

        public override float ShapeBrightness
        {
            get
            {
                // Throws for shapes that are not pictures, and it propagates to the caller.
                return ExcelShapeObject.PictureFormat.Brightness;
            }
        }


        public override int ShapeGroupCount
        {
            get
            {
                // Throws for shapes that are not groups, and it propagates to the caller.
                return ExcelShapeObject.GroupItems.Count;
            }
        }

        public override string TextFrameText
        {
            get

            {
                string textFrameText = null;

                try
                {
                    // Missing.Value for Start and Length selects all characters.
                    Excel.Characters textChars = ExcelShapeObject.TextFrame.Characters(System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                    // Empty text gives null, the same as having no text frame at all.
                    if ((textChars != null) && (textChars.Count > 0))
                    {
                        textFrameText = textChars.Text;
                    }
                    else
                    {
                        textFrameText = null;
                    }
                }
                catch (System.Exception)
                {

                    // Must not have a text frame - they often do not.
                    textFrameText = null;
                }

                return textFrameText;
            }
        }



    }
}
