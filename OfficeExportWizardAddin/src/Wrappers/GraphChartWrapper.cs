using System;

using Graph = Microsoft.Office.Interop.Graph;

namespace OfficeExportWizardAddin
{
    /// <summary>
    /// Wrapper around an MS Graph chart (an OLE object in Word or PowerPoint).
    /// </summary>
    internal class GraphChartWrapper : OfficeChartWrapper
    {
        /// <summary>
        /// The datasheet is read through this chart's own Graph application, so it must still be
        /// open and active when ToChart runs.
        /// </summary>
        private Graph.Chart _graphChartObject = null;

        internal GraphChartWrapper(Graph.Chart chartObj)
        {
            _graphChartObject = chartObj;
        }

        public Graph.Chart GraphChartObject
        {
            get { return _graphChartObject; }
        }

        public override Chart ToChart(OfficeComponent parent)
        {
            Chart chart = new Chart(parent);
            ToChart(parent, chart);
            return chart;
        }

        public override void ToChart(OfficeComponent parent, Chart chart)
        {
            FillChart(chart, ReadDataSheet());
        }

        /// <summary>
        /// Read the datasheet: categories along row 1 from column 2, series names down column 1
        /// from row 2; the first empty header ends each.
        /// </summary>
        private string[,] ReadDataSheet()
        {
            Graph.DataSheet sheet = _graphChartObject.Application.DataSheet;
            // Both counts include the header row or column: three categories and two series give
            // cols 4 and rows 3, so a 3 by 4 table.
            int rows = 1, cols = 1;
            // The first empty header cell ends the scan, and any filled cells past that gap are
            // not read.
            while (CellText(sheet, 1, cols + 1) != "")
                cols++;
            while (CellText(sheet, rows + 1, 1) != "")
                rows++;

            string[,] table = new string[rows, cols];
            for (int row = 0; row < rows; row++)
                for (int col = 0; col < cols; col++)
                    table[row, col] = CellText(sheet, row + 1, col + 1);
            return table;
        }

        private static string CellText(Graph.DataSheet sheet, int row, int col)
        {
            // Cells are 1-based. A null Value reads as an empty string, the same as an empty
            // header, which is what ends the scans above.
            object value = ((Graph.Range)sheet.Cells.get_Item(row, col)).Value;
            return value == null ? "" : value.ToString();
        }
    }
}
