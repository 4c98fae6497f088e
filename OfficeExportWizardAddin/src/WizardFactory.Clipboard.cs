/*
 * Writes the picture now on the clipboard to a PNG file and keeps it in the caller's table of
 * saved images, keyed by file name.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace OfficeExportWizardAddin
{
    internal partial class WizardFactory
    {
        /// <summary>
        /// Save the picture on the clipboard as a PNG file, and record it among the images taken.
        /// </summary>
        /// <exception cref="InvalidOperationException">the clipboard holds no picture.</exception>
        static private SavedImage SaveClipboardAsPNG(string fileName, IntPtr handle, Hashtable images)
        {
            System.Windows.Forms.IDataObject data = Clipboard.GetDataObject();
            System.Drawing.Image picture = null;

            // An enhanced metafile is preferred; a bitmap is used only when no metafile could be
            // read.
            if (data != null && data.GetDataPresent(DataFormats.EnhancedMetafile))
                picture = data.GetData(DataFormats.EnhancedMetafile) as System.Drawing.Image;
            if (picture == null && data != null && data.GetDataPresent(DataFormats.Bitmap))
                picture = data.GetData(DataFormats.Bitmap) as System.Drawing.Image;
            if (picture == null)
                throw new InvalidOperationException("The clipboard holds no picture.");

            // The copy lets the clipboard picture be disposed at once, while the bitmap lives on
            // inside the SavedImage.
            Bitmap bitmap = new Bitmap(picture);
            picture.Dispose();
            bitmap.Save(fileName, ImageFormat.Png);

            SavedImage savedImage = new SavedImage(fileName, bitmap);
            // An existing entry with the same file name is replaced.
            images[fileName] = savedImage;
            return savedImage;
        }
    }
}
