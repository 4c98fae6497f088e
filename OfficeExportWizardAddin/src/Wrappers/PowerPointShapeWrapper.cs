/*
 * Backs the shared shape wrapper with a PowerPoint shape and the wrapper of the presentation
 * holding it. Most members read straight through to the shape. Writing alt text also marks that
 * presentation changed, and the OLE and text frame readers turn failures into null. BringIntoView
 * moves the active window to the shape's slide before selecting the shape.
 */
using System;

using Office = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace OfficeExportWizardAddin
{
    /// <summary>
    /// Thin wrapper around a PowerPoint shape.
    /// </summary>
    class PowerPointShapeWrapper : OfficeShapeWrapper
    {
        /// <summary>
        /// The shape object getting wrapped.
        /// </summary>
        private PowerPoint.Shape _powerPointShapeObject = null;

        /// <summary>
        /// Used by the AlternativeText setter to mark the presentation changed.
        /// </summary>
        private PowerPointDocWrapper _parentDocumentWrapper = null;

        internal PowerPointShapeWrapper(PowerPoint.Shape shapeObj, PowerPointDocWrapper docWrapper)
        {
            _powerPointShapeObject = shapeObj;
            _parentDocumentWrapper = docWrapper;
        }

        public override object ShapeObject
        {
            get { return (PowerPointShapeObject); }
        }

        public PowerPoint.Shape PowerPointShapeObject
        {
            get
            {
                return _powerPointShapeObject;
            }
        }

        public override string AlternativeText
        {
            get
            {
                return (_powerPointShapeObject.AlternativeText);
            }
            set
            {
                _powerPointShapeObject.AlternativeText = value;

                // Dirty page -- Have to set here in addition to regular spot since CommandBar Button can adjust Alt text.
                _parentDocumentWrapper.DocumentHasChanged();  // Dirty document
            }
        }

        /// <summary>
        /// Make selected shape object visible in open document.
        /// </summary>
        public override void BringIntoView()
        {
            // Go to the shape's slide, then select the shape.
            PowerPoint.Slide slide = PowerPointShapeObject.Parent as PowerPoint.Slide;
            // When the parent is not a slide, the view is left where it is and the shape is only
            // selected.
            if (slide != null)
                PowerPointShapeObject.Application.ActiveWindow.View.GotoSlide(slide.SlideIndex);
            // msoTrue replaces the current selection instead of adding to it.
            PowerPointShapeObject.Select(Office.MsoTriState.msoTrue);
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
                    // Any exception while reading it yields null instead of reaching the caller.
                    retOLEObj = PowerPointShapeObject.OLEFormat.Object;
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
                // Goes through the Office shape kind overload, so kinds it does not map come back
                // as Unknown.
                return OfficeShapeWrapper.MsoToShapeType(PowerPointShapeObject.Type);
            }
        }

        public override string ShapeTextEffectText
        {
            get
            {
                return PowerPointShapeObject.TextEffect.Text;
            }
        }

        public override float ShapeBrightness
        {
            get
            {
                return PowerPointShapeObject.PictureFormat.Brightness;
            }
        }

        public override int ShapeGroupCount
        {
            get
            {
                return PowerPointShapeObject.GroupItems.Count;
            }
        }

        public override string TextFrameText
        {
            get
            {
                string textFrameText = null;

                try
                {
                    // Both checks are needed because a shape can have a frame with no text. In
                    // either case, and when reading throws, the result is null rather than an
                    // empty string.
                    if (PowerPointShapeObject.HasTextFrame == Office.MsoTriState.msoTrue
                        && PowerPointShapeObject.TextFrame.HasText == Office.MsoTriState.msoTrue)
                    {
                        textFrameText = PowerPointShapeObject.TextFrame.TextRange.Text;
                    }
                }
                catch (System.Exception)
                {
                    // Must not have a text frame.
                    textFrameText = null;
                }

                return textFrameText;
            }
        }
    }
}
