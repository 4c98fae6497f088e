using System;

using Excel = Microsoft.Office.Interop.Excel;

namespace OfficeExportWizardAddin
{
    /// <summary>
    /// Wrapper around an Excel chart (a chart sheet, a chart object's chart or an embedded Excel chart).
    /// </summary>
    internal class ExcelChartWrapper : OfficeChartWrapper
    {
        private Excel.Chart _excelChartObject = null;

        internal ExcelChartWrapper(Excel.Chart chartObj)
        {
            _excelChartObject = chartObj;
        }

        public Excel.Chart ExcelChartObject
        {
            get { return _excelChartObject; }
        }

        public override Chart ToChart(OfficeComponent parent)
        {
            Chart chart = new Chart(parent);
            ToChart(parent, chart);
            return chart;
        }

        public override void ToChart(OfficeComponent parent, Chart chart)
        {
            // Fills the caller's chart in place. The overload above uses it for a new Chart.
            FillChart(chart, ReadSeries());
        }

        /// <summary>
        /// Lay the chart's series out as a datasheet: the first series' categories (XValues) along row 0,
        /// then a row per series, its Name first, then its Values.
        /// </summary>
        private string[,] ReadSeries()
        {
            // Missing.Value for the optional index returns the whole collection, not one series.
            Excel.SeriesCollection serieses = (Excel.SeriesCollection)_excelChartObject.SeriesCollection(System.Reflection.Missing.Value);
            // Categories come from the first series only. With no series, the table is a single
            // empty corner cell.
            Array categories = serieses.Count > 0 ? (Array)serieses.Item(1).XValues : new object[0];

            // One extra row and column for headers, e.g. 2 series and 3 categories give a 3 x 4
            // table.
            string[,] table = new string[serieses.Count + 1, categories.Length + 1];
            table[0, 0] = "";
            int col = 1;
            // foreach is used because COM arrays may be 1-based, and it walks any lower bound.
            foreach (object category in categories)
                table[0, col++] = Convert.ToString(category);

            int row = 1;
            foreach (Excel.Series series in serieses)
            {
                table[row, 0] = series.Name;
                // Pre-blanks the row, so a series shorter than the categories leaves "" rather
                // than null cells.
                for (col = 1; col <= categories.Length; col++)
                    table[row, col] = "";
                col = 1;
                foreach (object value in (Array)series.Values)
                {
                    // A series longer than the categories is cut off at the category count.
                    if (col > categories.Length)
                        break;
                    table[row, col++] = Convert.ToString(value);
                }
                row++;
            }
            return table;
        }
    }
}
