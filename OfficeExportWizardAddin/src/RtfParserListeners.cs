using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word;

namespace OfficeExportWizardAddin
{
    /// <summary>
    /// Method to check if the processing of rtf-data should be cancelled.
    /// </summary>
    /// <param name="obj">object to test.</param>
    /// <returns>true- if task should be cancelled.</returns>
    public delegate bool RtfIsParseCancelled(object obj);

    /// <summary>
    /// Method to report the progress for the parsing of RTF data.
    /// </summary>
    /// <param name="obj">object on which to report progress.</param>
    /// <param name="count">percent-complete as a value from 0-100.</param>
    public delegate void RtfProgressListener(object obj, int count);
}
