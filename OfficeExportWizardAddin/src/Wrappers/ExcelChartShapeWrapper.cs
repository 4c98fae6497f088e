using System;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;

namespace OfficeExportWizardAddin
{
    /// <summary>
    /// Thin wrapper around a Excel Chart shape.
    /// </summary>
    class ExcelChartShapeWrapper : OfficeShapeWrapper
    {
        /// <summary>
        /// The chart object getting wrapped.
        /// </summary>
        private Excel.Chart _excelChartShapeObject = null;

        private ExcelDocWrapper _parentDocumentWrapper = null;

        internal ExcelChartShapeWrapper(Excel.Chart shapeObj, ExcelDocWrapper docWrapper)
        {
            _excelChartShapeObject = shapeObj;
            _parentDocumentWrapper = docWrapper;
        }

        /// <summary>
        /// Returns the Chart itself, not an Excel Shape, so callers must not cast this to
        /// Excel.Shape.
        /// </summary>
        public override object ShapeObject
        {
            get { return (ExcelChartShapeObject); }
        }

        public Excel.Chart ExcelChartShapeObject
        {
            get
            {
                return _excelChartShapeObject;
            }
        }

        /// <summary>
        /// Always reads as an empty string. A set value is dropped, and the document is not marked
        /// changed.
        /// </summary>
        public override string AlternativeText
        {
            get
            {
                // Charts don't have Alt Text or support it.
                return ("");
            }
            set
            {
            }
        }


        /// <summary>
        /// Make selected shape object visible in open document.
        /// For a Chart, it is visible if it is in a ChartObject  or explicitly activated if not.
        /// </summary>
        public override void BringIntoView()
        {
            // The casts to Excel._Chart avoid the ambiguity between the Activate method and the
            // Activate event on Excel.Chart. Parent is a ChartObject only for a chart embedded on
            // a worksheet.
            object chartParent = ((Excel._Chart)(ExcelChartShapeObject)).Parent;
            Excel.ChartObject nestedChartObj = chartParent as Excel.ChartObject;
            if (nestedChartObj != null)
            {
                // Story excel is odd -- to activate a particular chart - you need to activate a cell on
                // the sheet that the chart sits in. Activating the inner chart only works for charts on their own sheet.
                // Excel Goto works, so use it (Whether the chart is on its own sheet or not.)
                ((Excel._Application)(((Excel._Chart)(ExcelChartShapeObject)).Application)).Goto(nestedChartObj.TopLeftCell, Office.MsoTriState.msoTrue);
              }
            else
            {
                // We have a chart not nested in chart object -- it is the sole entity on it's sheet
                // -- activate it.
                ((Excel._Chart)(ExcelChartShapeObject)).Activate();

            }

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
            // Always null for charts, so callers get no OLE object rather than an exception.
            get
            {
                return (null);
            }
        }

        public override OfficeShapeWrapper.OfficeShapeType ShapeType
        {
            get
            {
                // We can ask, but just return Chart.
                return (OfficeShapeWrapper.OfficeShapeType.Chart);
            }
        }

        /// <summary>
        /// Always throws. Callers are expected to check ShapeType, which is always Chart here,
        /// before reading this.
        /// </summary>
        public override string ShapeTextEffectText
        {
            get
            {
                // Not supported on Chart
                throw new System.Exception();
            }
        }

        /// <summary>
        /// Always throws, like ShapeTextEffectText.
        /// </summary>
        public override float ShapeBrightness
        {
            get
            {
                // not supported on Chart. PictureFormat only works on drawings.
                throw new System.Exception();
            }
        }


        /// <summary>
        /// A chart is reported as a single, ungrouped item.
        /// </summary>
        public override int ShapeGroupCount
        {
            get
            {
                // can't query
                return 1;
            }
        }

        public override string TextFrameText
        {
            // Null here means the same as a shape with no text frame.
            get
            {
                // can't fetch for chart.
                return (null);
            }
        }

    }
}
