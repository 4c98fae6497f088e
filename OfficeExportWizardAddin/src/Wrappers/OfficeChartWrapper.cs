using System;

using Excel = Microsoft.Office.Interop.Excel;
using Graph = Microsoft.Office.Interop.Graph;

namespace OfficeExportWizardAddin
{
    /// <summary>
    /// Wrapper around a chart (MS Graph or Excel) found in a shape.
    /// </summary>
    public abstract class OfficeChartWrapper : ShapeContentWrapper
    {
        /// <summary>
        /// Wrap the chart a shape holds: its OLE object, or the shape itself for an Excel chart.
        /// </summary>
        /// <returns>null when the shape holds no chart we can read.</returns>
        public static OfficeChartWrapper OfficeChartWrapperFactory(OfficeShapeWrapper shape)
        {
            // A Graph chart in Word or PowerPoint comes through OLEObject. The wrappers give null
            // rather than throwing for a shape with no OLE data, and such a shape is then tested
            // as itself.
            object chartObj = shape.OLEObject;
            if (chartObj == null)
                chartObj = shape.ShapeObject;

            if (chartObj is Graph.Chart)
                return new GraphChartWrapper((Graph.Chart)chartObj);
            if (chartObj is Excel.Chart)
                return new ExcelChartWrapper((Excel.Chart)chartObj);
            // Any other OLE object or shape gives null, so callers must check before use.
            return null;
        }

        /// <summary>
        /// Build a chart part from the chart's own categories and series.
        /// </summary>
        public abstract Chart ToChart(OfficeComponent parent);

        /// <summary>
        /// Fill a chart part (made by the RTF parser) with the chart's categories and series.
        /// </summary>
        public abstract void ToChart(OfficeComponent parent, Chart chart);

        /// <summary>
        /// Fill a chart from a table laid out as a datasheet: row 0 holds the categories
        /// from column 1 on; each further row is a series, its name in column 0, then its values.
        /// </summary>
        protected static void FillChart(Chart chart, string[,] table)
        {
            // Both collections are replaced, so any categories or series the chart already held
            // are dropped.
            chart.Categories = new DataItemCollection();
            chart.Serieses = new SeriesCollection();

            // A one-column table gives no categories and series with no values. A one-row table
            // gives no series.
            for (int col = 1; col < table.GetLength(1); col++)
            {
                StringDataItem category = new StringDataItem(table[0, col]);
                category.IsHeader = true;
                chart.Categories.Add(category);
            }

            for (int row = 1; row < table.GetLength(0); row++)
            {
                StringDataItem label = new StringDataItem(table[row, 0]);
                Series series = new Series(label, 0);
                for (int col = 1; col < table.GetLength(1); col++)
                {
                    DataItem item = new StringDataItem(table[row, col]);
                    // Categories must be filled first: value column col belongs to category col -
                    // 1. With row 2 and col 1, the value's headers get the first category's id and
                    // that row's label id.
                    item.headers += " " + chart.Categories[col - 1].id + " " + label.id;
                    series.DataItems.Add(item);
                }
                chart.Serieses.Add(series);
            }
        }
    }
}
