/*
 * Gives the wizard one shape type for Word, PowerPoint and Excel shapes. Each host wrapper fills
 * in the abstract members, while this base maps host shape kinds onto one enum and decides from
 * that enum which shapes count as images. OfficeShapeWrapperFactory picks the host wrapper from
 * the object's runtime type and pairs it with the document wrapper of the same host. ShapeContent
 * is a slot that other code fills with the chart or wordart found in the shape.
 */
using System;

using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace OfficeExportWizardAddin
{
    /// <summary>
    /// Thin wrapper around a shape of any Office application.
    /// </summary>
    public abstract class OfficeShapeWrapper
    {
        /// <summary>
        /// The kinds of shape the wizard tells apart.
        /// </summary>
        public enum OfficeShapeType
        {
            /// <summary>
            /// Fallback for any host kind that neither MsoToShapeType overload maps.
            /// </summary>
            Unknown,
            AutoShape,
            Callout,
            Chart,
            Comment,
            Freeform,
            Group,
            EmbeddedOLEObject,
            FormControl,
            Line,
            LinkedOLEObject,
            LinkedPicture,
            OLEControlObject,
            Picture,
            Placeholder,
            TextEffect,
            Media,
            TextBox,
            Table
        }

        /// <summary>
        /// Null until something assigns ShapeContent; the wrapper never fills it itself.
        /// </summary>
        private ShapeContentWrapper _shapeContent = null;

        public abstract object ShapeObject { get; }

        public abstract string AlternativeText { get; set; }

        /// <summary>
        /// Make the shape visible in the open document.
        /// </summary>
        public abstract void BringIntoView();

        public abstract OfficeDocWrapper ParentDocumentWrapper { get; }

        public abstract object OLEObject { get; }

        public abstract OfficeShapeType ShapeType { get; }

        public abstract string ShapeTextEffectText { get; }

        public abstract float ShapeBrightness { get; }

        public abstract int ShapeGroupCount { get; }

        public abstract string TextFrameText { get; }

        /// <summary>
        /// The chart or wordart found in the shape, if any.
        /// </summary>
        public ShapeContentWrapper ShapeContent
        {
            get { return _shapeContent; }
            set { _shapeContent = value; }
        }

        /// <summary>
        /// True for shapes published as a picture (and so described by the user).
        /// </summary>
        public bool IsImage
        {
            get
            {
                // Only the eleven kinds listed below count as images. Comments, form and OLE
                // controls, placeholders, media, text boxes, tables and Unknown do not. Example: a
                // picture returns true and a text box returns false.
                switch (ShapeType)
                {
                    case OfficeShapeType.AutoShape:
                    case OfficeShapeType.Callout:
                    case OfficeShapeType.Chart:
                    case OfficeShapeType.Freeform:
                    case OfficeShapeType.Group:
                    case OfficeShapeType.EmbeddedOLEObject:
                    case OfficeShapeType.Line:
                    case OfficeShapeType.LinkedOLEObject:
                    case OfficeShapeType.LinkedPicture:
                    case OfficeShapeType.Picture:
                    case OfficeShapeType.TextEffect:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// True for wordart.
        /// </summary>
        public bool IsTextEffect
        {
            get { return ShapeType == OfficeShapeType.TextEffect; }
        }

        /// <summary>
        /// Maps each listed Office shape kind one to one onto the enum; every other value becomes
        /// Unknown.
        /// </summary>
        public static OfficeShapeType MsoToShapeType(Office.MsoShapeType msoType)
        {
            switch (msoType)
            {
                case Office.MsoShapeType.msoAutoShape: return OfficeShapeType.AutoShape;
                case Office.MsoShapeType.msoCallout: return OfficeShapeType.Callout;
                case Office.MsoShapeType.msoChart: return OfficeShapeType.Chart;
                case Office.MsoShapeType.msoComment: return OfficeShapeType.Comment;
                case Office.MsoShapeType.msoFreeform: return OfficeShapeType.Freeform;
                case Office.MsoShapeType.msoGroup: return OfficeShapeType.Group;
                case Office.MsoShapeType.msoEmbeddedOLEObject: return OfficeShapeType.EmbeddedOLEObject;
                case Office.MsoShapeType.msoFormControl: return OfficeShapeType.FormControl;
                case Office.MsoShapeType.msoLine: return OfficeShapeType.Line;
                case Office.MsoShapeType.msoLinkedOLEObject: return OfficeShapeType.LinkedOLEObject;
                case Office.MsoShapeType.msoLinkedPicture: return OfficeShapeType.LinkedPicture;
                case Office.MsoShapeType.msoOLEControlObject: return OfficeShapeType.OLEControlObject;
                case Office.MsoShapeType.msoPicture: return OfficeShapeType.Picture;
                case Office.MsoShapeType.msoPlaceholder: return OfficeShapeType.Placeholder;
                case Office.MsoShapeType.msoTextEffect: return OfficeShapeType.TextEffect;
                case Office.MsoShapeType.msoMedia: return OfficeShapeType.Media;
                case Office.MsoShapeType.msoTextBox: return OfficeShapeType.TextBox;
                case Office.MsoShapeType.msoTable: return OfficeShapeType.Table;
                default: return OfficeShapeType.Unknown;
            }
        }

        /// <summary>
        /// Overload for Word inline shapes. Only embedded and linked OLE objects and embedded and
        /// linked pictures are told apart and all else is Unknown, so an inline shape counts as an
        /// image only in those four cases.
        /// </summary>
        public static OfficeShapeType MsoToShapeType(Word.WdInlineShapeType wdType)
        {
            switch (wdType)
            {
                case Word.WdInlineShapeType.wdInlineShapeEmbeddedOLEObject: return OfficeShapeType.EmbeddedOLEObject;
                case Word.WdInlineShapeType.wdInlineShapeLinkedOLEObject: return OfficeShapeType.LinkedOLEObject;
                case Word.WdInlineShapeType.wdInlineShapePicture: return OfficeShapeType.Picture;
                case Word.WdInlineShapeType.wdInlineShapeLinkedPicture: return OfficeShapeType.LinkedPicture;
                default: return OfficeShapeType.Unknown;
            }
        }

        /// <summary>
        /// Wrap a shape of whichever application it comes from.
        /// </summary>
        public static OfficeShapeWrapper OfficeShapeWrapperFactory(object shape, OfficeDocWrapper doc)
        {
            // The tests run in this order on the runtime type. The doc argument must be the
            // wrapper of the matching host, since the cast fails otherwise, and an object of any
            // other type gives null.
            if (shape is Word.Shape)
                return new WordShapeWrapper((Word.Shape)shape, (WordDocWrapper)doc);
            if (shape is Word.InlineShape)
                return new WordInlineShapeWrapper((Word.InlineShape)shape, (WordDocWrapper)doc);
            if (shape is PowerPoint.Shape)
                return new PowerPointShapeWrapper((PowerPoint.Shape)shape, (PowerPointDocWrapper)doc);
            if (shape is Excel.Shape)
                return new ExcelShapeWrapper((Excel.Shape)shape, (ExcelDocWrapper)doc);
            // A bare Excel chart, not held in a shape, gets a wrapper of its own.
            if (shape is Excel.Chart)
                return new ExcelChartShapeWrapper((Excel.Chart)shape, (ExcelDocWrapper)doc);
            return null;
        }
    }
}
