/*
 * Opens FILE in the application named by the first argument, then calls the add-in's start-up
 * methods in the order Office uses and executes every Standard command bar control whose caption
 * matches the wizard's. Once the controls have run, it prints every shape's alternative text for
 * the document kind and saves it. The shutdown calls come last. Bad usage exits with 2, a
 * completed run with 0.
 */
using System;
using System.Text.RegularExpressions;

using Extensibility;
using OfficeExportWizardAddin;
using Office = Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace OfficeHost
{
    /// <summary>
    /// Plays the Office host: opens a document in the stand-in application, connects the add-in, presses its
    /// button, and when the wizard has closed prints each picture's alternative text and saves the document.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The control's caption must equal this text exactly; if the add-in's button caption
        /// differs, no control is executed.
        /// </summary>
        private const string ButtonCaption = "Accessible Web Publishing Wizard";

        /// <summary>
        /// Clipboard calls made through the interop objects need a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            // Anything but exactly two arguments returns 2 before any application is created.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: OfficeHost word|powerpoint|excel FILE");
                return 2;
            }

            object application;
            // Lower-invariant matching lets "Word" or "EXCEL" choose the same branch; any other
            // name takes the usage exit.
            switch (args[0].ToLowerInvariant())
            {
                case "word":
                    application = new Word.Application();
                    ((Word.Application)application).Documents.Open(args[1]);
                    break;
                case "powerpoint":
                    application = new PowerPoint.Application();
                    ((PowerPoint.Application)application).Presentations.Open(args[1]);
                    break;
                case "excel":
                    application = new Excel.Application();
                    ((Excel.Application)application).Workbooks.Open(args[1]);
                    break;
                default:
                    Console.Error.WriteLine("usage: OfficeHost word|powerpoint|excel FILE");
                    return 2;
            }

            // Load the add-in as Office does at start-up.
            Connect connect = new Connect();
            // One empty array is passed by ref through all four add-in calls, as the host's custom
            // parameter.
            Array custom = new object[0];
            // The Connect object is passed as its own add-in instance.
            connect.OnConnection(application, ext_ConnectMode.ext_cm_Startup, connect, ref custom);
            connect.OnStartupComplete(ref custom);

            // The user presses the wizard's button.
            Office.CommandBars commandBars = (Office.CommandBars)application.GetType().GetProperty("CommandBars").GetValue(application, null);
            foreach (Office.CommandBarControl control in commandBars["Standard"].Controls)
                if (control.Caption == ButtonCaption)
                    control.Execute();

            // The annotated document as the host now holds it.
            if (application is Word.Application)
            {
                Word.Document doc = ((Word.Application)application).ActiveDocument;
                // The counter restarts for each collection, so floating shapes and inline shapes
                // are each numbered from 1.
                int n = 0;
                foreach (Word.Shape shape in doc.Shapes)
                    Print("Shape " + (++n), shape.AlternativeText);
                n = 0;
                foreach (Word.InlineShape shape in doc.InlineShapes)
                    Print("Inline shape " + (++n), shape.AlternativeText);
                doc.Save();
            }
            else if (application is PowerPoint.Application)
            {
                PowerPoint.Presentation presentation = ((PowerPoint.Application)application).ActivePresentation;
                int slideNumber = 0;
                foreach (PowerPoint.Slide slide in presentation.Slides)
                {
                    slideNumber++;
                    int n = 0;
                    foreach (PowerPoint.Shape shape in slide.Shapes)
                        Print("Slide " + slideNumber + " shape " + (++n), shape.AlternativeText);
                }
                presentation.Save();
            }
            else
            {
                Excel.Workbook workbook = ((Excel.Application)application).ActiveWorkbook;
                foreach (object sheetObj in workbook.Sheets)
                {
                    // Sheets also holds chart sheets, which have no Shapes; the as-cast gives null
                    // for them, and they are skipped.
                    Excel.Worksheet sheet = sheetObj as Excel.Worksheet;
                    if (sheet == null)
                        continue;
                    int n = 0;
                    foreach (Excel.Shape shape in sheet.Shapes)
                        Print("Sheet " + sheet.Name + " shape " + (++n), shape.AlternativeText);
                }
                workbook.Save();
            }

            // OnBeginShutdown precedes OnDisconnection, after the save, mirroring the start-up
            // pair.
            connect.OnBeginShutdown(ref custom);
            connect.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
            return 0;
        }

        // One line per shape: its alternative text with the line ends folded.
        private static void Print(string shapeName, string altText)
        {
            // Each run of line ends, with the spaces around it, becomes one " / ", so "Logo
            // \r\n\r\n Company" prints as "Logo / Company"; null prints as empty.
            Console.WriteLine(shapeName + ": " + Regex.Replace(altText == null ? "" : altText, @"\s*[\r\n\v]+\s*", " / ").Trim());
        }
    }
}
