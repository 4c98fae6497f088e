/*
 * Wraps the Excel application and its active workbook behind the shared application and document
 * wrapper types. Callers can then reach the active document and mark it changed without knowing
 * which host they run in.
 */
using System;

using Excel = Microsoft.Office.Interop.Excel;

namespace OfficeExportWizardAddin
{
    /// <summary>
    /// Thin wrapper around Excel.
    /// </summary>
    public class ExcelAppWrapper : OfficeAppWrapper
    {
        private Excel.Application _excelApplicationObject = null;
        /// <summary>
        /// Cached wrapper for the last active workbook; it is checked against ActiveWorkbook on
        /// every read.
        /// </summary>
        private ExcelDocWrapper _activeExcelDocument = null;

        public ExcelAppWrapper(Excel.Application appObj)
        {
            // Only the application object is kept; the active workbook is looked up again on each
            // read of ActiveExcelDocument.
            _excelApplicationObject = appObj;
        }

        public Excel.Application ExcelApplicationObject
        {
            get { return _excelApplicationObject; }
        }

        public override OfficeDocWrapper ActiveDocument
        {
            get { return ActiveExcelDocument; }
        }

        public ExcelDocWrapper ActiveExcelDocument
        {
            get
            {
                // One wrapper per workbook, made again when the user switched workbooks.
                if (_activeExcelDocument == null
                    || _activeExcelDocument.ExcelDocumentObject != _excelApplicationObject.ActiveWorkbook)
                {
                    _activeExcelDocument = new ExcelDocWrapper(_excelApplicationObject.ActiveWorkbook);
                }
                return _activeExcelDocument;
            }
        }
    }

    /// <summary>
    /// Thin wrapper around an Excel workbook.
    /// </summary>
    public class ExcelDocWrapper : OfficeDocWrapper
    {
        private Excel.Workbook _excelDocumentObject = null;

        public ExcelDocWrapper(Excel.Workbook docObj)
        {
            _excelDocumentObject = docObj;
        }

        public Excel.Workbook ExcelDocumentObject
        {
            get { return _excelDocumentObject; }
        }

        public override void DocumentHasChanged()
        {
            // Clearing Saved makes Excel treat the workbook as having unsaved changes, so it asks
            // to save on close.
            _excelDocumentObject.Saved = false;
        }
    }
}
