/*
 * Builds export wizards for PowerPoint, Word and Excel. It walks the active Office document,
 * converts its text, tables, charts, WordArt and pictures into the add-in's document model, and
 * produces an ordered list of wizard steps. Each NewXxxWizard method starts that list with an
 * intro step and a meta-info step. It then adds one image-type step for each picture or chart it
 * saves to the configured image directory, and hands the list to PostDocumentSteps, which appends
 * the closing steps and chains every step by name. Rich text is read by copying an Office range to
 * the clipboard, taking its RTF, clearing the clipboard and feeding the RTF to a static RtfParser,
 * so each builder must create its parser before the helpers that use it run.
 */
using System;
using System.Collections;

using System.Windows.Forms;

using System.Drawing;
using System.IO;

using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

using WPW.UI.Doodads;
using WPW.IO;

namespace OfficeExportWizardAddin
{
    /// <summary>
    /// Summary description for WizardFactory.
    /// </summary>
    internal partial class WizardFactory
    {
        /// <summary>
        /// Counter appended to per-bullet style names. It is static and never reset, so names stay
        /// unique across every call in the process, e.g. ListItemStyle0, then ListItemStyle1.
        /// </summary>
        static int listitemstylenum = 0;
        /// <summary>
        /// RTF parser used by ExtractText. NewPowerPointWizard assigns it for the current
        /// presentation before any slide text is extracted, so ExtractText must not run before that
        /// assignment.
        /// </summary>
        static RtfParser etparser = null;

        /// <summary>
        /// Pairs the path of a saved PNG with the bitmap taken from the clipboard, so a part can
        /// receive the file name and the image-type step can show the bitmap.
        /// </summary>
        private class SavedImage
        {
            private string _filename;
            private Bitmap _bitmap;

            /// <summary>
            /// The getter returns only the file-name portion of the stored path, e.g. a stored
            /// ...\image3.png yields image3.png, which is the value parts receive as PathName.
            /// </summary>
            internal string Filename 
            {
                get 
                {
                    return Path.GetFileName(_filename);
                }
                set 
                {
                    _filename = value; 
                }
            }

            internal Bitmap Bitmap 
            {
                get 
                {
                    return _bitmap;
                }
                set 
                {
                    _bitmap = value; 
                }
            }

            internal SavedImage(string filename, Bitmap bitmap)
            {
                _filename = filename;
                _bitmap = bitmap;
            }
        }

        internal WizardFactory()
        {
        }

        /// given a list of steps that have been constructed by the other methods,
        /// post-process the steps to fix their transitions from one to the next
        static private void PostDocumentSteps(ArrayList listOfSteps, OfficeExportBaseWizard theWiz, bool omitted)
        {
            // Appends the background, options, save, optional omitted-image and finish steps, then
            // names every step StepN by its list position and links it to its neighbours. The
            // first step gets an empty previous link and the last one goes to FINISHED. For
            // example, a list holding intro, meta-info and one image step grows to seven entries,
            // Step0 through Step6, and Step6 is the finish step.
            OfficeExportBaseStep btmp = null;

            // tack on the background color step
            btmp = new BackgroundColorStep();
            listOfSteps.Add(btmp);

            // tack on the set options step
            if (theWiz is PowerPointWizard)
            {
                // The options step is chosen by the wizard's concrete type, so each application
                // gets its own options page.
                btmp = new SelectOptionsStepPowerPoint();
            }
            else if (theWiz is WordWizard)
            {
                btmp = new SelectOptionsStepWord();
            }
            else if (theWiz is ExcelWizard)
            {
                btmp = new SelectOptionsStepExcel();
            }
            
            // The options step always follows the background step, so these two come right after
            // the last image step.
            listOfSteps.Add(btmp);

            // tack on the save document step
            btmp = new SaveDocumentStep();
            listOfSteps.Add(btmp);

            // The builders set omitted when saving or converting any image threw, so the user is
            // shown a step about the images left out.
            if (omitted)
            {
                // tack on the omitted image step
                btmp = new ImageOmittedStep();
                listOfSteps.Add(btmp);
            }
            
            // tack on the finish step
            btmp = new FinishStep();
            listOfSteps.Add(btmp);

            // add an error to the wizard
            theWiz.AddStep("ERROR", new ErrorFinishStep());

            // iterate through all the steps, connecting the previous, next steps
            int last = 0;
            int next = 0;
            int prev = 0;

            // count is taken after all closing steps are appended, so only the very last entry is
            // linked to FINISHED and every earlier step points to its successor.
            int count = listOfSteps.Count;
            foreach (OfficeExportBaseStep step in listOfSteps)
            {
                // last is the zero-based position of the current step, and prev and next are its
                // neighbours. For the step at position 0, prev is -1 and its previous link stays
                // empty.
                prev = last - 1;
                next = last + 1;

                // The same StepN string is used as the step's own name and as the key passed to
                // AddStep below, so the previous and next links resolve to registered steps.
                step.ThisStep = "Step" + last.ToString();

                // if this is the first step, prev is the IntroStep
                if (prev >= 0)
                    step.PreviousStep = "Step" + prev.ToString();
                else
                    step.PreviousStep = "";

                // if this is the last step, next is finished.
                if (next < count)
                    step.NextMajorStep = step.NextStep = "Step" + next.ToString();
                else
                    step.NextMajorStep = step.NextStep = "FINISHED";

                theWiz.AddStep("Step" + last.ToString(), step);

                last++;
            }
        }

        /// <summary>
        /// Builds the PNG name from a 1-based number. Callers pass images.Count + 1, e.g. 3 gives
        /// image3.png.
        /// </summary>
        static private string GetImageFileName(int imageNum)
        {
            return "image" + imageNum.ToString() + ".png";
        }

        /// <summary>
        /// Chooses the builder by the runtime type of the host application object. For any other
        /// host it shows a notice and returns null, so callers must handle a null wizard.
        /// </summary>
        static internal OfficeExportBaseWizard NewWizard(object applicationObject, object addInInstance)
        {
            OfficeExportBaseWizard theWiz = null;

            if(applicationObject is PowerPoint.Application)
                theWiz = NewPowerPointWizard((PowerPoint.Application)applicationObject, addInInstance);
            else if(applicationObject is Excel.Application)
                theWiz = NewExcelWizard((Excel.Application)applicationObject, addInInstance);
            else if(applicationObject is Word.Application)
                theWiz = NewWordWizard((Word.Application)applicationObject, addInInstance);
            else
                MessageBox.Show("This is an unsupported application", "Microsoft Office Export Wizard", MessageBoxButtons.OK, MessageBoxIcon.Information);

            return theWiz;
        }

        /// <summary>
        /// Copies a PowerPoint font into a new TextStyle with the given name. Each effect is On
        /// only when the property is exactly msoTrue, so false or mixed values become Off.
        /// </summary>
        static private TextStyle PowerPointFontToTextStyle(PowerPoint.Font font, string name)
        {
            TextStyle ts = new TextStyle(name);

            if(font.Bold == Office.MsoTriState.msoTrue)
                ts.Bold = TextStyle.TextEffectStatus.On;
            else
                ts.Bold = TextStyle.TextEffectStatus.Off;

            // Reading the colour can throw for some fonts. In that case 0 is used, so the rest of
            // the font is still converted.
            int rgb = 0;
            try
            {
                rgb = font.Color.RGB;
            }
            catch (Exception)
            {
                rgb = 0;
            }
            // The Office RGB integer is passed unchanged to WebColor.
            ts.FontColor = new WebColor(rgb);

            if(font.Emboss == Office.MsoTriState.msoTrue)
                ts.Emboss = TextStyle.TextEffectStatus.On;
            else
                ts.Emboss = TextStyle.TextEffectStatus.Off;

            if(font.Italic == Office.MsoTriState.msoTrue)
                ts.Italic = TextStyle.TextEffectStatus.On;
            else
                ts.Italic = TextStyle.TextEffectStatus.Off;

            if(font.Shadow == Office.MsoTriState.msoTrue)
                ts.Shadow = TextStyle.TextEffectStatus.On;
            else
                ts.Shadow = TextStyle.TextEffectStatus.Off;

            if(font.Subscript == Office.MsoTriState.msoTrue)
                ts.SubScript = TextStyle.TextEffectStatus.On;
            else
                ts.SubScript = TextStyle.TextEffectStatus.Off;

            if(font.Superscript == Office.MsoTriState.msoTrue)
                ts.SuperScript = TextStyle.TextEffectStatus.On;
            else
                ts.SuperScript = TextStyle.TextEffectStatus.Off;

            if(font.Underline == Office.MsoTriState.msoTrue)
                ts.Underline = TextStyle.TextEffectStatus.On;
            else
                ts.Underline = TextStyle.TextEffectStatus.Off;

            ts.FontName = font.Name;

            // The cast truncates fractional point sizes, e.g. 10.5 becomes 10.
            ts.FontSize = (int)font.Size;

            return ts;
        }

        /// <summary>
        /// Registers a style for each level of the master's body, default and title text styles,
        /// named from the prefix, the kind and the level. Level 1 has no number suffix, so the body
        /// levels of the slide master become SlideMaster-Body, SlideMaster-Body2 and so on. Text
        /// style kinds other than these three add nothing.
        /// </summary>
        static private void ProcessMasterStyles(PowerPoint.Master master, OfficeDocument doc, string StylePrefix)
        {
            TextStyle ts = null;
            
            foreach (PowerPoint.TextStyle pts in master.TextStyles)
            {
                // Levels are counted from 1 for each text style, because the inner loop gives no
                // index of its own.
                int level = 0;
                foreach (PowerPoint.TextStyleLevel ptsl in pts.Levels)
                {
                    level++;
                    // The kind of the current style is found by comparing it with the master's
                    // item for each type, because the enumeration does not expose the type.
                    if (pts == master.TextStyles.Item(PowerPoint.PpTextStyleType.ppBodyStyle))
                    {
                        // For example, level 3 of the body style with prefix TitleMaster gives
                        // TitleMaster-Body3.
                        ts = new TextStyle(StylePrefix + "-Body" + (level > 1 ? level.ToString() : ""));
                    }
                    else if (pts == master.TextStyles.Item(PowerPoint.PpTextStyleType.ppDefaultStyle))
                    {
                        ts = new TextStyle(StylePrefix + "-Default" + (level > 1 ? level.ToString() : ""));
                    }
                    else if (pts == master.TextStyles.Item(PowerPoint.PpTextStyleType.ppTitleStyle))
                    {
                        ts = new TextStyle(StylePrefix + "-Title" + (level > 1 ? level.ToString() : ""));
                    }
            
                    // The temporary style only carries the chosen name into
                    // PowerPointFontToTextStyle, which builds the style that is actually stored.
                    if (ts != null)
                    {
                        ts = PowerPointFontToTextStyle(ptsl.Font, ts.Name);
                        doc.AddStyle(ts.Name, ts);
                    }
                    // Reset so that a later unmatched kind cannot register a style under this
                    // name.
                    ts = null;
                }
            }
        }

        /// <summary>
        /// Returns the level-1 style name registered by ProcessMasterStyles for where a part sits.
        /// It reads part.LayoutRegion, so callers must set the region first. On a model slide with
        /// the Title layout, the title region maps to TitleMaster-Title and the subtitle region to
        /// TitleMaster-Body. On other layouts those regions use SlideMaster-Title and
        /// SlideMaster-Body, and every other region uses SlideMaster-Body.
        /// </summary>
        private static string GetTextFrameStyle(Slide slide, OfficePart part)
        {
            string result = "";
            string TM = "TitleMaster-";
            string SM = "SlideMaster-";

            if (part.LayoutRegion == Slide.SlideRegions.Title)
            {
                // The layout checked here is the model slide's layout, which comes from
                // MsoLayout2OewLayout, so only ppLayoutTitle slides use the title master names.
                result = (slide.Layout == Slide.SlideLayouts.Title ? TM : SM) + "Title";
            }
            else if (part.LayoutRegion == Slide.SlideRegions.SubTitle)
            {
                result = (slide.Layout == Slide.SlideLayouts.Title ? TM : SM) + "Body";
            }
            else
                result = SM + "Body";
            return result;
        }

        /// <summary>
        /// Reduces PowerPoint's layout values to the model's smaller set, and several PowerPoint
        /// layouts share one model layout. For example, the text, table, chart and title-only
        /// layouts all become TitleAndSingleRegion, and any unlisted layout falls back to Blank.
        /// </summary>
        private static Slide.SlideLayouts MsoLayout2OewLayout(PowerPoint.PpSlideLayout mso)
        {
            switch(mso)
            {
                case PowerPoint.PpSlideLayout.ppLayoutBlank: 
                    return Slide.SlideLayouts.Blank;
                case PowerPoint.PpSlideLayout.ppLayoutTitle: 
                    return Slide.SlideLayouts.Title;
                case PowerPoint.PpSlideLayout.ppLayoutFourObjects: 
                    return Slide.SlideLayouts.TitleAndQuadrants;
                case PowerPoint.PpSlideLayout.ppLayoutLargeObject: 
                    return Slide.SlideLayouts.SingleRegion;
                case PowerPoint.PpSlideLayout.ppLayoutText: 
                case PowerPoint.PpSlideLayout.ppLayoutTable: 
                case PowerPoint.PpSlideLayout.ppLayoutOrgchart: 
                case PowerPoint.PpSlideLayout.ppLayoutChart: 
                case PowerPoint.PpSlideLayout.ppLayoutTitleOnly: 
                case PowerPoint.PpSlideLayout.ppLayoutObject: 
                    return Slide.SlideLayouts.TitleAndSingleRegion;
                case PowerPoint.PpSlideLayout.ppLayoutTwoColumnText:
                case PowerPoint.PpSlideLayout.ppLayoutTextAndChart: 
                case PowerPoint.PpSlideLayout.ppLayoutChartAndText: 
                case PowerPoint.PpSlideLayout.ppLayoutTextAndClipart: 
                case PowerPoint.PpSlideLayout.ppLayoutClipartAndText: 
                case PowerPoint.PpSlideLayout.ppLayoutTextAndObject: 
                case PowerPoint.PpSlideLayout.ppLayoutObjectAndText: 
                case PowerPoint.PpSlideLayout.ppLayoutTextAndMediaClip: 
                case PowerPoint.PpSlideLayout.ppLayoutMediaClipAndText: 
                    return Slide.SlideLayouts.TitleAndLeftRightHalves;
                case PowerPoint.PpSlideLayout.ppLayoutTextAndTwoObjects: 
                    return Slide.SlideLayouts.TitleAndLeftRightHalvesRightSplit;
                case PowerPoint.PpSlideLayout.ppLayoutTextOverObject: 
                    return Slide.SlideLayouts.TitleAndUpDownHalves;
                case PowerPoint.PpSlideLayout.ppLayoutObjectOverText: 
                    return Slide.SlideLayouts.TitleAndUpDownHalves;
                case PowerPoint.PpSlideLayout.ppLayoutTwoObjectsAndText: 
                    return Slide.SlideLayouts.TitleAndLeftRightHalvesLeftSplit;
                case PowerPoint.PpSlideLayout.ppLayoutTwoObjectsOverText: 
                    return Slide.SlideLayouts.TitleAndUpDownHalvesUpSplit;
                default:
                    return Slide.SlideLayouts.Blank;
            }
        }

        /// <summary>
        /// Finds the 1-based placeholder index at which the shape appears, then maps that index to
        /// a region according to the slide's PowerPoint layout. For example, on a ppLayoutTitle
        /// slide, placeholder 2 is SubTitle. Shapes that are not placeholders, indexes that a
        /// layout does not list, and layouts without a case all give NoRegion.
        /// </summary>
        private static Slide.SlideRegions GetLayoutRegion(PowerPoint.Slide slide, PowerPoint.Shape shape)
        {
            Slide.SlideRegions otherResult = Slide.SlideRegions.NoRegion;
            // The shape is compared with each placeholder using ==, which for these interop
            // interface types is a reference comparison.
            for(int phNumber = 1; phNumber <= slide.Shapes.Placeholders.Count ; phNumber++)
            {
                if(shape == slide.Shapes.Placeholders.Item(phNumber))
                {
                    switch(slide.Layout)
                    {
                        case (PowerPoint.PpSlideLayout.ppLayoutLargeObject):
                            switch(phNumber)
                            {
                                case 1: otherResult = Slide.SlideRegions.MainRegion; break;
                            }
                            break;
                        case (PowerPoint.PpSlideLayout.ppLayoutTitle):
                            switch(phNumber)
                            {
                                case 1: otherResult = Slide.SlideRegions.Title; break;
                                case 2: otherResult = Slide.SlideRegions.SubTitle; break;
                            }
                            break;
                        case (PowerPoint.PpSlideLayout.ppLayoutText):
                        case (PowerPoint.PpSlideLayout.ppLayoutTable):
                        case (PowerPoint.PpSlideLayout.ppLayoutOrgchart):
                        case (PowerPoint.PpSlideLayout.ppLayoutChart):
                        case (PowerPoint.PpSlideLayout.ppLayoutTitleOnly):
                        case (PowerPoint.PpSlideLayout.ppLayoutObject):
                            switch(phNumber)
                            {
                                case 1: otherResult = Slide.SlideRegions.Title; break;
                                case 2: otherResult = Slide.SlideRegions.MainRegion; break;
                            }
                            break;
                        case (PowerPoint.PpSlideLayout.ppLayoutTwoColumnText):
                        case (PowerPoint.PpSlideLayout.ppLayoutTextAndChart):
                        case (PowerPoint.PpSlideLayout.ppLayoutChartAndText):
                        case (PowerPoint.PpSlideLayout.ppLayoutTextAndClipart):
                        case (PowerPoint.PpSlideLayout.ppLayoutClipartAndText):
                        case (PowerPoint.PpSlideLayout.ppLayoutTextAndObject):
                        case (PowerPoint.PpSlideLayout.ppLayoutObjectAndText):
                        case (PowerPoint.PpSlideLayout.ppLayoutTextAndMediaClip):
                        case (PowerPoint.PpSlideLayout.ppLayoutMediaClipAndText):
                            switch(phNumber)
                            {
                                case 1: otherResult = Slide.SlideRegions.Title; break;
                                case 2: otherResult = Slide.SlideRegions.LeftHalf; break;
                                case 3: otherResult = Slide.SlideRegions.RightHalf; break;
                            }
                            break;
                        case (PowerPoint.PpSlideLayout.ppLayoutTwoObjectsAndText):
                            switch(phNumber)
                            {
                                case 1: otherResult = Slide.SlideRegions.Title; break;
                                case 2: otherResult = Slide.SlideRegions.QuadrantII; break;
                                case 3: otherResult = Slide.SlideRegions.QuadrantIII; break;
                                case 4: otherResult = Slide.SlideRegions.RightHalf; break;
                            }
                            break;
                        case (PowerPoint.PpSlideLayout.ppLayoutTextAndTwoObjects):
                            switch(phNumber)
                            {
                                case 1: otherResult = Slide.SlideRegions.Title; break;
                                case 2: otherResult = Slide.SlideRegions.LeftHalf; break;
                                case 3: otherResult = Slide.SlideRegions.QuadrantI; break;
                                case 4: otherResult = Slide.SlideRegions.QuadrantIV; break;
                            }
                            break;
                        case (PowerPoint.PpSlideLayout.ppLayoutObjectOverText):
                        case (PowerPoint.PpSlideLayout.ppLayoutTextOverObject):
                            switch(phNumber)
                            {
                                case 1: otherResult = Slide.SlideRegions.Title; break;
                                case 2: otherResult = Slide.SlideRegions.UpHalf; break;
                                case 3: otherResult = Slide.SlideRegions.DownHalf; break;
                            }
                            break;
                        case (PowerPoint.PpSlideLayout.ppLayoutTwoObjectsOverText):
                            switch(phNumber)
                            {
                                case 1: otherResult = Slide.SlideRegions.Title; break;
                                case 2: otherResult = Slide.SlideRegions.QuadrantII; break;
                                case 3: otherResult = Slide.SlideRegions.QuadrantI; break;
                                case 4: otherResult = Slide.SlideRegions.DownHalf; break;
                            }
                            break;
                        case (PowerPoint.PpSlideLayout.ppLayoutFourObjects):
                            switch(phNumber)
                            {
                                case 1: otherResult = Slide.SlideRegions.Title; break;
                                case 2: otherResult = Slide.SlideRegions.QuadrantII; break;
                                case 3: otherResult = Slide.SlideRegions.QuadrantI; break;
                                case 4: otherResult = Slide.SlideRegions.QuadrantIII; break;
                                case 5: otherResult = Slide.SlideRegions.QuadrantIV; break;
                            }
                            break;
                    }
                }
            }

            return otherResult;
        }

        /// <summary>
        /// Copies the paragraph's alignment into ts. Any alignment outside the four listed, such as
        /// distributed, becomes none.
        /// </summary>
        static public void SetAlignStyle(PowerPoint.TextRange paragraph, TextStyle ts)
        {
            switch(paragraph.ParagraphFormat.Alignment)
            {
                case PowerPoint.PpParagraphAlignment.ppAlignCenter: ts.Align = TextStyle.TextAlignStatus.center; break;
                case PowerPoint.PpParagraphAlignment.ppAlignJustify: ts.Align = TextStyle.TextAlignStatus.justify; break;
                case PowerPoint.PpParagraphAlignment.ppAlignLeft: ts.Align = TextStyle.TextAlignStatus.left; break;
                case PowerPoint.PpParagraphAlignment.ppAlignRight: ts.Align = TextStyle.TextAlignStatus.right; break;
                default: ts.Align = TextStyle.TextAlignStatus.none; break;
            }
        }

        /// <summary>
        /// Shared hanging-bullet style passed to every ListBuilder. It is cached across calls and
        /// recreated whenever the target document no longer holds a style with its name, as happens
        /// with a new document.
        /// </summary>
        static private TextStyle indentStyle = null;
        /// <summary>
        /// Converts a text frame into parts appended to targetOps, one paragraph at a time.
        /// Consecutive bulleted paragraphs are gathered into one ListBuilder, whose lists are
        /// merged into targetOps when a plain paragraph arrives or the frame ends, so lists and
        /// plain text keep their order. Paragraph RTF comes from the clipboard and is parsed by
        /// etparser.
        /// </summary>
        static public void ExtractText(OfficeDocument doc, PowerPoint.TextFrame tf, OfficeParts targetOps)
        {
            // Checking the document as well as the cache makes sure the style passed to
            // ListBuilder is registered in the document being filled.
            if (indentStyle == null || doc.GetStyle(indentStyle.Name) == null)
            {
                indentStyle = new TextStyle("hangingbullet");
                indentStyle.ListItemStyle = TextStyle.ListStyle.HangingBullet;
                doc.AddStyle(indentStyle.Name, indentStyle);
            }

            ListBuilder lb = null;
            OfficeParts op = null;

            // Paragraphs(-1, -1) enumerates every paragraph of the frame.
            foreach (PowerPoint.TextRange tr1 in tf.TextRange.Paragraphs(-1, -1))
            {
                if (tr1.ParagraphFormat.Bullet.Type == PowerPoint.PpBulletType.ppBulletNone)
                {
                    // A plain paragraph ends the current list, so the lists built so far are
                    // merged before this paragraph's own parts.
                    if (lb != null)
                        targetOps.Merge(lb.TheLists);
                    lb = null;

                    tr1.Copy();
                    // The paragraph is copied so that its formatted text can be read back from the
                    // clipboard as RTF.
                    string rtf = Clipboard.GetDataObject().GetData(DataFormats.Rtf) as string;
                    try
                    {
                        // The clipboard is then cleared. A failure here is ignored because the RTF
                        // has already been read.
                        Clipboard.SetDataObject("", false);
                    }
                    catch (Exception)
                    {

                    }
                    // Each paragraph is parsed into a fresh container, so the merge below adds
                    // only this paragraph's parts.
                    op = new OfficeParts();

                    // get the string from the clipboard
                    etparser.Parse(rtf, op);

                    // Alignment is written onto the document style that each parsed part names.
                    // Every part sharing that style therefore takes the alignment of the paragraph
                    // processed last.
                    for(int count = 0; count < op.Count; count++)
                    {
                        OfficePart part = op[count];
                        TextStyle ts = null;
                        ts = doc.GetStyle(part.Style);

                        SetAlignStyle(tr1, ts);
                    }

                    // Plain paragraphs are merged immediately, while bulleted ones wait in the
                    // ListBuilder.
                    targetOps.Merge(op);
                }
                else if (tr1.ParagraphFormat.Bullet.Type == PowerPoint.PpBulletType.ppBulletUnnumbered ||
                    tr1.ParagraphFormat.Bullet.Type == PowerPoint.PpBulletType.ppBulletPicture ||
                    tr1.ParagraphFormat.Bullet.Type == PowerPoint.PpBulletType.ppBulletNumbered)
                {

                    if (lb == null)
                    {
                        // The first bulleted paragraph after plain text starts a new ListBuilder,
                        // and later bulleted ones join it. Paragraphs with any other bullet type
                        // match neither branch, so they are dropped and do not end the list.
                        lb = new ListBuilder(targetOps, indentStyle);
                    }

                    tr1.Copy();
                    string rtf = Clipboard.GetDataObject().GetData(DataFormats.Rtf) as string;
                    try
                    {
                        Clipboard.SetDataObject("", false);
                    }
                    catch (Exception)
                    {

                    }
                    op = new OfficeParts();

                    // get the string from the clipboard
                    etparser.Parse(rtf, op);

                    // Each list item gets its own style, built from the bullet's font, so items
                    // whose bullets use different fonts keep those fonts.
                    TextStyle ts = PowerPointFontToTextStyle(tr1.ParagraphFormat.Bullet.Font,
                        "ListItemStyle" + (listitemstylenum++).ToString());

                    // Alignment is copied before the style is registered, so the stored style
                    // already carries it.
                    SetAlignStyle(tr1, ts);

                    doc.AddStyle(ts.Name, ts);

                    // Unnumbered and picture bullets become bulleted items. Numbered ones choose a
                    // list style below and also pass the bullet's number and indent level to the
                    // builder.
                    if(tr1.ParagraphFormat.Bullet.Type == PowerPoint.PpBulletType.ppBulletUnnumbered
                        || tr1.ParagraphFormat.Bullet.Type == PowerPoint.PpBulletType.ppBulletPicture)
                        lb.AddItemBulleted(op, ts, tr1.IndentLevel);
                    else if(tr1.ParagraphFormat.Bullet.Type == PowerPoint.PpBulletType.ppBulletNumbered)
                    {
                        // Letter, Arabic and Roman bullet styles map to lower or upper alpha,
                        // decimal, and lower or upper Roman. Punctuation such as a period or
                        // parentheses is not kept, and any other style becomes Decimal. For
                        // example, ppBulletRomanUCParenRight gives UpperRoman.
                        switch(tr1.ParagraphFormat.Bullet.Style)
                        {
                            case PowerPoint.PpNumberedBulletStyle.ppBulletAlphaLCPeriod:
                            case PowerPoint.PpNumberedBulletStyle.ppBulletAlphaLCParenBoth:
                            case PowerPoint.PpNumberedBulletStyle.ppBulletAlphaLCParenRight:
                                ts.ListItemStyle = TextStyle.ListStyle.LowerAlpha;
                                break;
                            case PowerPoint.PpNumberedBulletStyle.ppBulletAlphaUCPeriod:
                            case PowerPoint.PpNumberedBulletStyle.ppBulletAlphaUCParenBoth:
                            case PowerPoint.PpNumberedBulletStyle.ppBulletAlphaUCParenRight:
                                ts.ListItemStyle = TextStyle.ListStyle.UpperAlpha;
                                break;
                            case PowerPoint.PpNumberedBulletStyle.ppBulletArabicParenRight:
                            case PowerPoint.PpNumberedBulletStyle.ppBulletArabicPeriod:
                            case PowerPoint.PpNumberedBulletStyle.ppBulletArabicParenBoth:
                            case PowerPoint.PpNumberedBulletStyle.ppBulletArabicPlain:
                            case PowerPoint.PpNumberedBulletStyle.ppBulletArabicAlphaDash:
                            case PowerPoint.PpNumberedBulletStyle.ppBulletArabicAbjadDash:
                            case PowerPoint.PpNumberedBulletStyle.ppBulletArabicDBPlain:
                            case PowerPoint.PpNumberedBulletStyle.ppBulletArabicDBPeriod:
                                ts.ListItemStyle = TextStyle.ListStyle.Decimal;
                                break;
                            case PowerPoint.PpNumberedBulletStyle.ppBulletRomanLCParenBoth:
                            case PowerPoint.PpNumberedBulletStyle.ppBulletRomanLCParenRight:
                            case PowerPoint.PpNumberedBulletStyle.ppBulletRomanLCPeriod:
                                ts.ListItemStyle = TextStyle.ListStyle.LowerRoman;
                                break;
                            case PowerPoint.PpNumberedBulletStyle.ppBulletRomanUCPeriod:
                            case PowerPoint.PpNumberedBulletStyle.ppBulletRomanUCParenBoth:
                            case PowerPoint.PpNumberedBulletStyle.ppBulletRomanUCParenRight:
                                ts.ListItemStyle = TextStyle.ListStyle.UpperRoman;
                                break;
                            default:
                                ts.ListItemStyle = TextStyle.ListStyle.Decimal;
                                break;
                        }
                        // The style's list kind is set after the style was added to the document,
                        // on the same style object.
                        lb.AddItemNumbered(op, ts, tr1.IndentLevel, tr1.ParagraphFormat.Bullet.Number);
                    }
                }
            }

            // Flushes a list that is still open because the last paragraph was bulleted.
            if (lb != null)
                targetOps.Merge(lb.TheLists);
        }

        /// <summary>
        /// Builds the PowerPoint wizard from the active presentation. It registers master styles
        /// and creates the shared RTF parser. For each slide it then creates a model slide with its
        /// layout and title, converts every shape into a table, image, chart, WordArt or text part,
        /// adds speaker notes, and appends the slide to the presentation model. Every saved image
        /// that stays as a part gets an image-type step in slide order, placed ahead of the closing
        /// steps.
        /// </summary>
        static internal PowerPointWizard NewPowerPointWizard(PowerPoint.Application appObj, object addinInst)
        {
            // build a hash table of shapes we've copied
            // then in post-processing we create images from the shapes
            Hashtable images = new Hashtable();
            // Reused for each saved image and valid only for the shape currently being processed.
            SavedImage savedImageInfo;
            // Set when any image copy or conversion throws, so PostDocumentSteps adds the
            // omitted-image step.
            bool imagesSkipped = false;

            // make some temporary variables that we'll use later, (when hooking image steps together)
            OfficeExportBaseStep step = null;
	
	        // this is the ArrayList of steps that creates our wizard
            ArrayList listOfSteps = new ArrayList();

            // build the wizard
            PowerPointWizard wizard = new PowerPointWizard(appObj, addinInst);
            if (wizard == null)
                return null;

            // check if we've been registered
            wizard.Config.CheckRegistration();

            // get our wrapper of the app
            PowerPointAppWrapper appWrapper = wizard.AppWrapper as PowerPointAppWrapper;

            // add the IntroStep
            step = new IntroStep();
            // Intro and meta-info are always Step0 and Step1, because image steps are appended
            // after them.
            listOfSteps.Add(step);

            // add the MetaInfoStep
            step = new MetaInfoStep();
            listOfSteps.Add(step);

            // build the document's styles
            //
            if (appWrapper.ActivePowerPointDocument.PowerPointDocumentObject.SlideMaster != null)
                ProcessMasterStyles(appWrapper.ActivePowerPointDocument.PowerPointDocumentObject.SlideMaster, wizard.TheDocument, "SlideMaster");
            // Title styles come from the title master when one exists and otherwise from the slide
            // master, so the TitleMaster-* names used by GetTextFrameStyle are registered either
            // way.
            if(appWrapper.ActivePowerPointDocument.PowerPointDocumentObject.HasTitleMaster == Office.MsoTriState.msoTrue)
                ProcessMasterStyles(appWrapper.ActivePowerPointDocument.PowerPointDocumentObject.TitleMaster, wizard.TheDocument, "TitleMaster");
            else
                ProcessMasterStyles(appWrapper.ActivePowerPointDocument.PowerPointDocumentObject.SlideMaster, wizard.TheDocument, "TitleMaster");

            Slide oslide = null;
            OfficePart oPart = null;
            OfficePart oIPart = null;

            // slide_count is the 1-based slide number used for the model slide and for position
            // text. pict_count counts images per slide and is reset for each slide.
            int slide_count = 0;
            int pict_count = 0;
            // Must be set before ExtractText is called for any shape below.
            etparser = new RtfParser(wizard.TheDocument);

            // iterate through the slides
            foreach (PowerPoint.Slide slide in appWrapper.ActivePowerPointDocument.PowerPointDocumentObject.Slides)
            {
                pict_count = 0;
                slide_count++;

                // Without a registered installation, only the first five slides are exported.
                if (!wizard.Config.InstallationRegistered && slide_count > 5)
                    break;

                oslide = new Slide(wizard.TheDocument, slide_count);
                // The model layout is set before any shape is processed, because GetTextFrameStyle
                // reads it.
                oslide.Layout = MsoLayout2OewLayout(slide.Layout);

                // The title is read only when a title shape exists and has text. Otherwise the
                // model slide gets an empty title.
                if (slide.Shapes.HasTitle == Office.MsoTriState.msoTrue
                    && slide.Shapes.Title.HasTextFrame == Office.MsoTriState.msoTrue
                    && slide.Shapes.Title.TextFrame.HasText == Office.MsoTriState.msoTrue)
                {
                    string texttitle = "";

                    // Paragraph texts are joined into one line: vertical tabs and line feeds
                    // become spaces and carriage returns are dropped. For example, Line\vTwo
                    // becomes Line Two.
                    foreach (PowerPoint.TextRange tr in slide.Shapes.Title.TextFrame.TextRange.Paragraphs(-1, -1))
                        texttitle += tr.Text.Replace('\v', ' ').Replace('\n', ' ').Replace("\r", "");
                    oslide.SlideTitle = texttitle;
                }
                else
                    oslide.SlideTitle = "";

                foreach (PowerPoint.Shape shape in slide.Shapes)
                {
                    // The wrapper classifies the shape through members such as IsImage and
                    // IsTextEffect, and it is handed to any image-type step made for the shape.
                    OfficeShapeWrapper shapewrapper = OfficeShapeWrapper.OfficeShapeWrapperFactory(shape, appWrapper.ActiveDocument);

                    // if the shape is a table, ... let's make one
                    //
                    if (shape.HasTable == Office.MsoTriState.msoTrue)
                    {
                        // A table shape becomes a model table whose cells are filled row by row.
                        // The loop does not continue to the next shape afterwards, so the same
                        // shape is also tested as an image and for a text frame below.
                        TableBuilder tableBuilder = new TableBuilder(oslide);

                        // set the layout region for this
                        tableBuilder.TheTable.LayoutRegion = GetLayoutRegion(slide, shape);
                        // The region is set on the table before its style is looked up, since the
                        // style name depends on the region.
                        tableBuilder.TheTable.PartStyle = wizard.TheDocument.GetStyle(GetTextFrameStyle(oslide, tableBuilder.TheTable));

                        // Office table rows and columns are 1-based.
                        for (int i = 1; i <= shape.Table.Rows.Count; i++)
                        {
                            tableBuilder.StartNewRow();

                            for (int j = 1; j <= shape.Table.Columns.Count; j++)
                            {
                                // A cell is emitted only at the top-left of a block. A cell that
                                // is the same object as the cell above it, or the cell to its
                                // left, is treated as part of a block that was already emitted.
                                if ((i == 1 || !Object.ReferenceEquals(shape.Table.Cell(i, j), shape.Table.Cell(i - 1, j)))
                                    && (j == 1 || !Object.ReferenceEquals(shape.Table.Cell(i, j), shape.Table.Cell(i, j - 1))))
                                {
                                    // merge cells
                                    int rs;
                                    int cs;

                                    // rs and cs count how far the same cell object repeats
                                    // downward and rightward, giving the row and column span. For
                                    // example, if cells (1,1) and (2,1) are the same object but
                                    // (3,1) is not, rs is 2.
                                    for (rs = 1; i + rs <= shape.Table.Rows.Count; rs++)
                                        if (!Object.ReferenceEquals(shape.Table.Cell(i, j), shape.Table.Cell(i + rs, j)))
                                            break;

                                    for (cs = 1; j + cs <= shape.Table.Columns.Count; cs++)
                                        if (!Object.ReferenceEquals(shape.Table.Cell(i, j), shape.Table.Cell(i, j + cs)))
                                            break;

                                    PowerPoint.Shape cellShape = shape.Table.Cell(i, j).Shape;

                                    // does this cell have any text?
                                    if (cellShape.HasTextFrame == Office.MsoTriState.msoTrue
                                        && cellShape.TextFrame.HasText == Office.MsoTriState.msoTrue)
                                    {
                                        // get our RTF converted text
                                        oPart = new OfficeParts(tableBuilder.NextCell());
                                        // Region and style are taken from the table shape, and the
                                        // region must be set before GetTextFrameStyle reads it.
                                        oPart.LayoutRegion = GetLayoutRegion(slide, shape);
                                        oPart.PartStyle = wizard.TheDocument.GetStyle(GetTextFrameStyle(oslide, oPart));
                                        ExtractText(wizard.TheDocument, cellShape.TextFrame, (OfficeParts)oPart);

                                    }// if
                                    // AddCell runs for every emitted cell, whether or not it has
                                    // text, using the spans counted above.
                                    tableBuilder.AddCell(oPart, rs, cs);
                                    oPart = null;

                                } // if
                            } // for
                        } // for

                        if(shape.Type == Office.MsoShapeType.msoComment)
                            oPart.IsReviewNote = true;
                        // The table is added to the slide once all of its rows are built.
                        oslide.Add(tableBuilder.TheTable);
                    }

                    // else, if the shape is an image, ... we need to save the shape image
                    //
                    if (shapewrapper.IsImage)
                    {
                        // The picture is copied and saved first. Any exception from here to the
                        // end of the branch leaves the shape out and marks images as skipped.
                        try
                        {
                            shape.Copy();
                            // The file name uses images.Count + 1, so it depends on how many
                            // entries the images table holds so far.
                            savedImageInfo = SaveClipboardAsPNG(Path.Combine(wizard.Config.ImageDirectory.FullName, GetImageFileName(images.Count + 1)), wizard.Handle, images);
                            pict_count++;

                            // OLE objects whose ProgID starts with MSGraph.Chart or Excel.Chart
                            // become chart parts through a chart wrapper, and fall back to a plain
                            // Image when no wrapper is produced. Other OLE objects become Images.
                            if (shape.Type == Office.MsoShapeType.msoEmbeddedOLEObject || shape.Type == Office.MsoShapeType.msoLinkedOLEObject)
                            {
                                if (shape.OLEFormat.ProgID.StartsWith("MSGraph.Chart")
                                    || shape.OLEFormat.ProgID.StartsWith("Excel.Chart"))
                                {
                                    OfficeChartWrapper chartWrapper = OfficeChartWrapper.OfficeChartWrapperFactory(shapewrapper);
                                    shapewrapper.ShapeContent = chartWrapper;
                                    if (chartWrapper == null) {
                                        oPart = new Image(oslide);
                                    } else {
                                        oPart = chartWrapper.ToChart(oslide);
                                    }
                                }
                                else
                                {
                                    oPart = new Image(oslide);
                                }
                            }
                            else
                            {
                                // WordArt with text is added to the slide directly with its saved
                                // file name, and oPart is cleared so that no image-type step is
                                // made for it. A failure while reading the text effect is ignored
                                // and leaves oPart null, so that shape is not added.
                                if (shapewrapper.IsTextEffect)
                                {
                                    try
                                    {
                                        if (shape.TextEffect.Text != null)
                                        {
                                            WordArtWrapper wawrapper = WordArtWrapper.WordArtWrapperFactory(shapewrapper);
                                            shapewrapper.ShapeContent = wawrapper;
                                            // The WordArt part keeps the effect's text as well as
                                            // the PNG that was saved above.
                                            oPart = new WordArt(oslide, shape.TextEffect.Text);
                                            ((Image)oPart).PathName = savedImageInfo.Filename;
                                            oPart.LayoutRegion = GetLayoutRegion(slide, shape);
                                            oPart.PartStyle = wizard.TheDocument.GetStyle(GetTextFrameStyle(oslide, oPart));
                                            oslide.Add(oPart);
                                            oPart = null;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                else
                                {
                                    oPart = new Image(oslide);
                                }

                            }

                            // Only parts still held here get an image-type step. This path casts
                            // oPart to Image, so chart parts must be Images too.
                            if (oPart != null)
                            {
                                // if this shape is a text comment & it has a textframe, 
                                // let's add that text to this image's textframe
                                if (shape.HasTextFrame == Office.MsoTriState.msoTrue
                                    && shape.TextFrame.HasText == Office.MsoTriState.msoTrue)
                                {
                                    // Text inside the picture shape is parsed into a separate
                                    // parts container with its own region and style, and that
                                    // container is attached as the image's text frame.
                                    oIPart = new OfficeParts(oslide);
                                    if(shape.Type == Office.MsoShapeType.msoComment)
                                        oIPart.IsReviewNote = true;
                                    oIPart.LayoutRegion = GetLayoutRegion(slide, shape);
                                    oIPart.PartStyle = wizard.TheDocument.GetStyle(GetTextFrameStyle(oslide, oIPart));
                                    ExtractText(wizard.TheDocument, shape.TextFrame, (OfficeParts)oIPart);
                                    ((Image)oPart).TextFrame = oIPart;
                                }

                                // build an image step for it
                                ((Image)oPart).PathName = savedImageInfo.Filename;
                                ((Image)oPart).PositionDescription = "Image " + pict_count.ToString() + " on Slide " + slide_count.ToString();
                                // Steps are appended in shape order, so the wizard asks about the
                                // images in the order they appear on the slides.
                                step = new GetImageTypeStep();
                                ((GetImageTypeStep)step).TheImage = savedImageInfo.Bitmap;

                                // The step keeps the part and the shape wrapper together with the
                                // bitmap.
                                step.OfficePart = oPart;
                                step.ShapeWrapper = shapewrapper;

                                listOfSteps.Add(step);

                                oPart.LayoutRegion = GetLayoutRegion(slide, shape);
                                oPart.PartStyle = wizard.TheDocument.GetStyle(GetTextFrameStyle(oslide, oPart));
                                if(shape.Type == Office.MsoShapeType.msoComment)
                                    oPart.IsReviewNote = true;
                                // The image part is added to the slide after its step is created,
                                // and only on this success path.
                                oslide.Add(oPart);
                                oPart = null;

                            }// if

                            // continue skips the text-frame handling below, since any text of an
                            // image shape was already attached to it.
                            continue;

                        }
                        catch (Exception)
                        {
                            // The failing shape is left off the slide, and the flag makes
                            // PostDocumentSteps add the omitted-image step.
                            imagesSkipped = true;
                            continue;
                        }
                    }// if

                    // else, if the shape is not an image, ... let's grab any textframe text
                    //
                    if (shape.HasTextFrame == Office.MsoTriState.msoTrue
                        && shape.TextFrame.HasText == Office.MsoTriState.msoTrue)
                    {
                        // Any other shape with text becomes a parts container, and comment shapes
                        // are marked as review notes.
                        oPart = new OfficeParts(oslide);
                        if(shape.Type == Office.MsoShapeType.msoComment)
                            oPart.IsReviewNote = true;
                        // The region must be set before the style lookup on the next line.
                        oPart.LayoutRegion = GetLayoutRegion(slide, shape);
                        oPart.PartStyle = wizard.TheDocument.GetStyle(GetTextFrameStyle(oslide, oPart));
                        ExtractText(wizard.TheDocument, shape.TextFrame, (OfficeParts)oPart);

                        oslide.Add(oPart);
                        oPart = null;

                    }//if
                }// foreach

                // get Notes
                foreach (PowerPoint.Slide slideNotes in slide.NotesPage)
                {
                    // Text shapes on the notes page become speaker-note parts. Unlike slide
                    // shapes, they get no region or style.
                    foreach (PowerPoint.Shape shape in slideNotes.Shapes)
                    {
                        if (shape.HasTextFrame == Office.MsoTriState.msoTrue
                            && shape.TextFrame.HasText == Office.MsoTriState.msoTrue)
                        {
                            oPart = new OfficeParts(oslide);
                            ExtractText(wizard.TheDocument, shape.TextFrame, (OfficeParts)oPart);
                            oPart.IsSpeakerNote = true;
                            oslide.Add(oPart);

                            oPart = null;

                        }// if
                    }
                } // foreach notes

                // set the layout appropriately

                // add the slide to the document
                Presentation presentation = wizard.TheDocument as Presentation;
                // The slide is added to the model only when the wizard's document is a
                // Presentation.
                if (presentation != null)
                    presentation.Add(oslide);

                // process some Windows events
                Application.DoEvents();

            }// foreach

            // The closing steps are appended after all image steps.
            PostDocumentSteps(listOfSteps, wizard, imagesSkipped);
            return wizard;
        }

        /// <summary>
        /// Maps an integer flag to an effect status: 0 is Off and any other value is On.
        /// </summary>
        private static TextStyle.TextEffectStatus Int2OewTriState(int i)
        {
            if (i == 0)
                return TextStyle.TextEffectStatus.Off;
            else
                return TextStyle.TextEffectStatus.On;
        }

        /// <summary>
        /// Progress callback given to the RTF parser. The state object must be a ProgressDialog,
        /// whose value is set to the count. DoEvents lets the dialog repaint and receive a cancel
        /// while parsing runs on this thread.
        /// </summary>
        private static void WordProgressListener(object obj, int count)
        {
            ProgressDialog prog = obj as ProgressDialog;
            prog.Value = count;
            Application.DoEvents();
        }

        /// <summary>
        /// Cancel callback polled by the parser. It returns the dialog's Cancelled flag.
        /// </summary>
        private static bool WordParseCancelled(object obj)
        {
            ProgressDialog prog = obj as ProgressDialog;
            return prog.Cancelled;
        }

        /// <summary>
        /// Tags shapes with serials stored in their AlternativeText through WebTextParser. Floating
        /// shapes of the eight listed types get SH1, SH2 and so on, and inline pictures and OLE
        /// objects get IN1, IN2 and so on. The separate prefixes keep the two numberings apart.
        /// NewWordWizard later reads a shape's serial and looks up its part with FindImageBySerial.
        /// </summary>
        private static void WordSetShapeSerials(Word.Document doc)
        {
            int count = 0;
            WebTextParser parser;

            foreach (Word.Shape shape in doc.Shapes)
            {
                if (shape.Type == Office.MsoShapeType.msoEmbeddedOLEObject
                    || shape.Type == Office.MsoShapeType.msoLinkedOLEObject
                    || shape.Type == Office.MsoShapeType.msoPicture
                    || shape.Type == Office.MsoShapeType.msoLinkedPicture
                    || shape.Type == Office.MsoShapeType.msoAutoShape
                    || shape.Type == Office.MsoShapeType.msoLine
                    || shape.Type == Office.MsoShapeType.msoGroup
                    || shape.Type == Office.MsoShapeType.msoTextEffect)
                {
                    parser = new WebTextParser(shape.AlternativeText);
                    // The counter is pre-incremented, so the first matching floating shape gets
                    // SH1. Shapes of other types are skipped and take no number.
                    parser.ImageSerial = "SH" + (++count).ToString();
                    shape.AlternativeText = parser.ToString();
                }
            }

            // Reset so that inline shapes are numbered from 1, independently of floating shapes.
            count = 0;

            foreach (Word.InlineShape shape in doc.InlineShapes)
            {
                if (shape.Type == Word.WdInlineShapeType.wdInlineShapeEmbeddedOLEObject ||
                    shape.Type == Word.WdInlineShapeType.wdInlineShapeLinkedOLEObject ||
                    shape.Type == Word.WdInlineShapeType.wdInlineShapePicture ||
                    shape.Type == Word.WdInlineShapeType.wdInlineShapeLinkedPicture)
                {
                    parser = new WebTextParser(shape.AlternativeText);
                    parser.ImageSerial = "IN" + (++count).ToString();
                    shape.AlternativeText = parser.ToString();
                }
            }
        }

        /// <summary>
        /// Clears the serial on every floating and inline shape, whatever its type, so no tag is
        /// left from an earlier run or after this one.
        /// </summary>
        private static void WordUnsetShapeSerials(Word.Document doc)
        {
            WebTextParser parser;
            foreach (Word.Shape shape in doc.Shapes)
            {
                parser = new WebTextParser(shape.AlternativeText);
                parser.ImageSerial = null;
                shape.AlternativeText = parser.ToString();
            }

            foreach (Word.InlineShape shape in doc.InlineShapes)
            {
                parser = new WebTextParser(shape.AlternativeText);
                parser.ImageSerial = null;
                shape.AlternativeText = parser.ToString();
            }
        }

        /// <summary>
        /// Builds the Word wizard. Shapes are tagged with serials, and the document is converted to
        /// RTF and parsed into the model while a cancellable progress dialog is shown; an
        /// unregistered installation converts only a leading range. Every floating and inline image
        /// is then saved as a PNG, matched to its parsed part by serial, and given an image-type
        /// step. The serials are removed again on cancel and at the end.
        /// </summary>
        static internal WordWizard NewWordWizard(Word.Application appObj, object addinInst)
        {
            // initial image number
            int picCount = 1;
            // Set when an image fails, so the omitted-image step is added.
            bool imagesSkipped = false;

            // create a reference to the parent of the new image
            OfficePart thisOutlineDocumentPart;

            // set up a generic step variable for hookup
            OfficeExportBaseStep step = null;

            // prepare a string where the clipboard which we'll use below is stored...
            string rtfString;

            // build a hash table of shapes we've copied
            // then in post-processing we create images from the shapes
            Hashtable images = new Hashtable();
            SavedImage savedImageInfo;

            RtfParser theParser;

            // Missing.Value is passed for optional COM arguments.
            object MISSING = System.Reflection.Missing.Value;

            // build the wizard
            WordWizard wizard = new WordWizard(appObj, addinInst);
            if (wizard == null)
                return null;

            WordAppWrapper appWrapper = wizard.AppWrapper as WordAppWrapper;

            // check if we've been registered and copy the document info in RTF
            //
            wizard.Config.CheckRegistration();

            // Serials are cleared and reassigned before the RTF is produced, and the serial
            // lookups further down rely on this order.
            WordUnsetShapeSerials(appObj.ActiveDocument);
            WordSetShapeSerials(appObj.ActiveDocument);

            // An unregistered installation exports only the range from character 0 to 4000.
            rtfString = (wizard.Config.InstallationRegistered ?
                appWrapper.ActiveWordDocument.DocToRTF() :
    	        appWrapper.ActiveWordDocument.RangeToRTF(0, 4000));
	
	        // this is the ArrayList of steps that creates our wizard
            ArrayList listOfSteps = new ArrayList();

            // add the IntroStep
            step = new IntroStep();
            listOfSteps.Add(step);

            // add the MetaInfoStep
            step = new MetaInfoStep();
            listOfSteps.Add(step);

            // build document content
            WordDocument wordDocument = wizard.TheDocument as WordDocument;
            // This parser fills the Word model and is reused later for the text inside shapes.
            theParser = new RtfParser(wordDocument);
            // show the progress while the RTF is parsed; its Cancel stops the wizard
            WordStartupDialog startup = new WordStartupDialog(appObj, wordDocument, wizard, listOfSteps, appWrapper);
            startup.Show();
            // The progress and cancel callbacks receive the startup dialog as their state object.
            // They are registered only for this parse and cleared right after it.
            theParser.RegisterListeners(new RtfProgressListener(WordProgressListener), startup, new RtfIsParseCancelled(WordParseCancelled), startup);
            theParser.Parse(rtfString, wordDocument);
            theParser.RegisterListeners(null, null, null, null);
            // On cancel, the dialog is closed, the serials are removed and the wizard is disposed.
            // Null is then returned, just as for an unsupported host.
            if (startup.Cancelled)
            {
                startup.Close();
                WordUnsetShapeSerials(appObj.ActiveDocument);
                wizard.Dispose();
                return null;
            }
            startup.Close();

            OfficeShapeWrapper shapeWrapper;
            OfficeChartWrapper chartWrapper;
            WordArtWrapper wawrapper;

            // iterate through all the shapes in the document
            foreach (Word.Shape shape in appObj.ActiveDocument.Shapes)
            {
                // Floating shapes are handled before inline ones, and each gets a wrapper that
                // classifies it.
                shapeWrapper = OfficeShapeWrapper.OfficeShapeWrapperFactory(shape, appWrapper.ActiveDocument);

                if (shapeWrapper.IsImage)
                {
                    try
                    {
                        // The shape is selected and the selection copied, so that the clipboard
                        // holds its picture for SaveClipboardAsPNG.
                        shape.Select(ref MISSING);
                        appObj.Selection.Copy();
                        savedImageInfo = SaveClipboardAsPNG(Path.Combine(wizard.Config.ImageDirectory.FullName,
                            GetImageFileName(images.Count + 1)), wizard.Handle, images);

                        // Activation is attempted for every image shape, and any failure to
                        // activate is ignored.
                        try
                        {
                            shape.OLEFormat.Activate();
                        }
                        catch (Exception)
                        {
                        }

                        // "derive" the part from the serial number using AlternativeText
                        //
                        thisOutlineDocumentPart = wordDocument.FindImageBySerial((new WebTextParser(shape.AlternativeText)).ImageSerial);

                        // if this shape is a charth, create a chart
                        //
                        if (shape.Type == Office.MsoShapeType.msoEmbeddedOLEObject
                            || shape.Type == Office.MsoShapeType.msoLinkedOLEObject)
                        {
                            // Chart data fills, in place, the part that was found by serial and
                            // passed as a Chart. The part then continues through the image
                            // handling below.
                            if (shape.OLEFormat.ProgID.StartsWith("MSGraph.Chart")
                                || shape.OLEFormat.ProgID.StartsWith("Excel.Chart"))
                            {
                                chartWrapper = OfficeChartWrapper.OfficeChartWrapperFactory(shapeWrapper);
                                shapeWrapper.ShapeContent = chartWrapper;
                                // skip the chart if it could not be converted
                                if (chartWrapper != null) 
                                    chartWrapper.ToChart(thisOutlineDocumentPart.Parent, thisOutlineDocumentPart as Chart);
                            }
                        }
                        else if(shapeWrapper.IsTextEffect)
                        {
                            // WordArt with text gets only its file name and no image-type step,
                            // because the part is cleared.
                            try
                            {
                                if (shape.TextEffect.Text != null)
                                {
                                    wawrapper = WordArtWrapper.WordArtWrapperFactory(shapeWrapper);
                                    shapeWrapper.ShapeContent = wawrapper;

                                    ((Image)thisOutlineDocumentPart).PathName = savedImageInfo.Filename;
                                    thisOutlineDocumentPart = null;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }

                        // process the image here
                        //
                        if (thisOutlineDocumentPart != null)
                        {
                            // Text in the shape's frame is parsed with the same parser into a
                            // parts container, which becomes the image's text frame. An error here
                            // is shown to the user, but the image is still processed.
                            try
                            {
                                if (shape.TextFrame.HasText != 0)
                                {
                                    // Copying the text range puts its RTF on the clipboard, which
                                    // is read and then cleared before parsing.
                                    shape.TextFrame.TextRange.Copy();
                                    rtfString = Clipboard.GetDataObject().GetData(DataFormats.Rtf) as string;
                                    try
                                    {
                                        Clipboard.SetDataObject("", false);
                                    }
                                    catch (Exception)
                                    {
                                    }

                                    OfficeParts theParts = new OfficeParts(wizard.TheDocument);

                                    // get the string from the clipboard
                                    theParser.Parse(rtfString, theParts);

                                    ((Image)thisOutlineDocumentPart).TextFrame = theParts;
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.ToString());
                            }

                            // give the image part a path name
                            ((Image)thisOutlineDocumentPart).PathName = savedImageInfo.Filename;

                            ((Image)thisOutlineDocumentPart).PositionDescription = "Image " + picCount.ToString() + " in Document";
                            // picCount is shared by floating and inline shapes, so inline images
                            // continue the same numbering.
                            picCount++;

                            // create an image step
                            //
                            step = new GetImageTypeStep();
                            ((GetImageTypeStep)step).TheImage = savedImageInfo.Bitmap;

                            step.OfficePart = thisOutlineDocumentPart;
                            step.ShapeWrapper = shapeWrapper;

                            listOfSteps.Add(step);

                            thisOutlineDocumentPart = null;

                        }
                    }
                    catch (Exception)
                    {
                        // A failure anywhere in this shape's handling drops its step and marks
                        // images as skipped.
                        imagesSkipped = true;
                    }
                }
            }


            // iterate through all the *inline* shapes in the document
            foreach (Word.InlineShape shape in appObj.ActiveDocument.InlineShapes)
            {
                // Inline shapes follow the same flow as floating ones. The difference is that the
                // WordArt check applies only to inline pictures and no text frame is read.
                shapeWrapper = OfficeShapeWrapper.OfficeShapeWrapperFactory(shape, appWrapper.ActiveDocument);

                if (shapeWrapper.IsImage)
                {
                    try
                    {
                        // Selection copies the inline shape to the clipboard in the same way as
                        // for floating shapes.
                        shape.Select();
                        appObj.Selection.Copy();
                        savedImageInfo = SaveClipboardAsPNG(Path.Combine(wizard.Config.ImageDirectory.FullName,
                            GetImageFileName(images.Count + 1)), wizard.Handle, images);

                        try
                        {
                            shape.OLEFormat.Activate();
                        }
                        catch (Exception)
                        {
                        }

                        // "derive" the part from the serial number using AlternativeText
                        //
                        thisOutlineDocumentPart = wordDocument.FindImageBySerial(new WebTextParser(shape.AlternativeText).ImageSerial);

                        // if this shape is a charth, create a chart
                        //
                        if (shape.Type == Word.WdInlineShapeType.wdInlineShapeEmbeddedOLEObject
                            || shape.Type == Word.WdInlineShapeType.wdInlineShapeLinkedOLEObject)
                        {
                            if (shape.OLEFormat.ProgID.StartsWith("MSGraph.Chart")
                                || shape.OLEFormat.ProgID.StartsWith("Excel.Chart"))
                            {
                                // As above, the chart fills the existing part found by serial, and
                                // the image step is still made for it.
                                chartWrapper = OfficeChartWrapper.OfficeChartWrapperFactory(shapeWrapper);
                                shapeWrapper.ShapeContent = chartWrapper;

                                if (chartWrapper != null)
                                    chartWrapper.ToChart(thisOutlineDocumentPart.Parent, thisOutlineDocumentPart as Chart);
                            }
                        }
                        else if (shape.Type == Word.WdInlineShapeType.wdInlineShapePicture)
                        {
                            try
                            {
                                // For an inline picture that carries text-effect text, only the
                                // file name is set and no step is made. An exception while reading
                                // it is ignored and the picture is treated as an ordinary image.
                                if (shape.TextEffect.Text != null)
                                {
                                    wawrapper = WordArtWrapper.WordArtWrapperFactory(shapeWrapper);
                                    shapeWrapper.ShapeContent = wawrapper;

                                    ((Image)thisOutlineDocumentPart).PathName = savedImageInfo.Filename;
                                    thisOutlineDocumentPart = null;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }

                        // process the image here
                        //
                        if (thisOutlineDocumentPart != null)
                        {
                            // give the image part a path name
                            ((Image)thisOutlineDocumentPart).PathName = savedImageInfo.Filename;
                            ((Image)thisOutlineDocumentPart).PositionDescription = "Inline Image " + picCount.ToString() + " in Document";
                            picCount++;

                            // create an image step
                            //
                            step = new GetImageTypeStep();
                            ((GetImageTypeStep)step).TheImage = savedImageInfo.Bitmap;

                            step.OfficePart = thisOutlineDocumentPart;
                            step.ShapeWrapper = shapeWrapper;

                            listOfSteps.Add(step);

                            thisOutlineDocumentPart = null;

                        }
                    }
                    catch (Exception)
                    {
                        imagesSkipped = true;
                    }
                }
            }

            // The closing steps are added before the serials are cleared.
            PostDocumentSteps(listOfSteps, wizard, imagesSkipped);

            // Removes the serial tags from the shapes of the active document now that every part
            // has been matched.
            WordUnsetShapeSerials(appObj.ActiveDocument);

            return wizard;
        }


        /// <summary>
        /// Converts a sheet range into a table appended to targetOps. The table starts with an
        /// empty corner cell and a header row of column letters; then each range row gets a
        /// row-number header followed by that row's cells. Cell RTF is read through the clipboard
        /// and parsed with prparser, which must already be set. Cells covered by a merge, other
        /// than its top-left cell, are skipped, and the top-left cell spans the whole merge area.
        /// </summary>
        static internal void ProcessRange(OfficeDocument doc, Excel.Range range, OfficeParts targetOps)
        {
            TableBuilder tableBuilder = new TableBuilder(targetOps);
            OfficeParts op = null;
            string rtfString;
            // add col 0 row 0
            tableBuilder.StartNewRow();
            // The corner cell is an empty container, so the column headers line up above the data
            // columns.
            tableBuilder.AddCell(new OfficeParts(tableBuilder.TheTable),
                1, 1, TableData.HeaderType.Row);
            // add col header row 0
            for (int col = 1; col <= range.Columns.Count; col++)
            {
                Excel.Range cell = range.Cells.get_Item(1, col) as Excel.Range;
                // The address is the cell's sheet address without dollar signs, e.g. C1, and
                // trimming the trailing digits leaves the column letters C. Because it is a sheet
                // address, a range starting at B3 gets the headers B, C and so on rather than A.
                string address = cell.get_Address(Office.MsoTriState.msoFalse,
                    Office.MsoTriState.msoFalse, Excel.XlReferenceStyle.xlA1, Office.MsoTriState.msoFalse, System.Reflection.Missing.Value);
                address = address.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');

                Paragraph p = new Paragraph(tableBuilder.TheTable, address);
                tableBuilder.AddCell(p, 1, 1, TableData.HeaderType.Row);
            }

            // add row header col zero, and insert the other cells;
            for (int row = 1; row <= range.Rows.Count; row++)
            {
                tableBuilder.StartNewRow();

                // add row header
                Excel.Range cell0 = range.Cells.get_Item(row, 1) as Excel.Range;
                string address0 = cell0.get_Address(Office.MsoTriState.msoFalse,
                     Office.MsoTriState.msoFalse, Excel.XlReferenceStyle.xlA1, Office.MsoTriState.msoFalse, System.Reflection.Missing.Value);
                // Trimming the leading letters leaves the row number, e.g. B7 gives 7.
                address0 = address0.TrimStart('A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L',
                    'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z');

                Paragraph p = new Paragraph(tableBuilder.TheTable, address0);
                // Row numbers are added as Column-type headers, while column letters use the Row
                // type.
                tableBuilder.AddCell(p, 1, 1, TableData.HeaderType.Column);

                // insert the rest of the cells
                for (int col = 1; col <= range.Columns.Count; col++)
                {
                    // Each cell's merge area decides whether the cell is emitted.
                    Excel.Range cell = range.Cells.get_Item(row, col) as Excel.Range;
                    // if we were able to get the cell..
                    if (cell != null)
                    {
                        // find the merged area the cell is in..
                        Excel.Range mergeArea = cell.MergeArea;

                        // if the cell is actual, not an offset from a parent merge
                        //
                        if (mergeArea != null
                            && mergeArea.Row >= cell.Row
                            && mergeArea.Column >= cell.Column)
                        {
                            // Only a cell that is the top-left of its merge area passes the check
                            // above. For a merge of B2:C3, only B2 is copied, with a span of 2
                            // rows and 2 columns, while C2, B3 and C3 are skipped. An unmerged
                            // cell is its own merge area, so it spans 1 by 1.
                            cell.Copy(System.Reflection.Missing.Value);
                            rtfString = Clipboard.GetDataObject().GetData(DataFormats.Rtf) as string;
                            try
                            {
                                Clipboard.SetDataObject("", false);
                            }
                            catch (Exception)
                            {
                            }

                            // Each cell's RTF is parsed into its own container, which becomes that
                            // cell.
                            op = new OfficeParts();

                            // get the string from the clipboard
                            prparser.Parse(rtfString, op);

                            tableBuilder.AddCell(op, mergeArea.Rows.Count, mergeArea.Columns.Count);
                        }
                    }
                }
            }

            // The finished table is added to targetOps as a single part.
            targetOps.Add(tableBuilder.TheTable);
        }

        /// <summary>
        /// RTF parser used by ProcessRange. NewExcelWizard creates it for the current workbook
        /// before any range is processed.
        /// </summary>
        static RtfParser prparser = null;

        /// <summary>
        /// Builds the Excel wizard by walking the workbook's sheets in order. A chart sheet becomes
        /// a model sheet holding one chart part. A worksheet becomes a model sheet holding its used
        /// range as a table, followed by its embedded charts and then its shapes. Each saved chart
        /// or picture gets an image-type step, and an unregistered installation exports only the
        /// first sheet.
        /// </summary>
        static internal ExcelWizard NewExcelWizard(Excel.Application appObj, object addinInst)
        {
            Hashtable images = new Hashtable();
            SavedImage savedImageInfo = null;
            bool imagesSkipped = false;
            int sheetNumber;

            ExcelWizard wizard = new ExcelWizard(appObj, addinInst);
            if (wizard == null)
                return null;

            // check if we've been registered and copy the document info in RTF
            //
            wizard.Config.CheckRegistration();

            ExcelAppWrapper appWrapper = wizard.AppWrapper as ExcelAppWrapper;

            // Must be set before ProcessRange runs below.
            prparser = new RtfParser(wizard.TheDocument);

            // make some temporary variables that we'll use later, (when hooking image steps together)
            OfficeExportBaseStep step = null;

            OfficeShapeWrapper shapeWrapper;

            OfficeChartWrapper chartWrapper;

            // this is the ArrayList of steps that creates our wizard
            ArrayList listOfSteps = new ArrayList();

            // add the IntroStep
            step = new IntroStep();
            listOfSteps.Add(step);

            // add the MetaInfoStep
            step = new MetaInfoStep();
            listOfSteps.Add(step);


            // iterate through each of the sheets in the workbook
            Excel.Workbook book = appWrapper.ActiveExcelDocument.ExcelDocumentObject;
            OfficePart thisOutlineDocumentPart = null;
            OfficeParts thisOutlineDocumentContent = null;
            sheetNumber = 0;
            Excel.Chart chart = null;
            Sheet sheetPart = null;
            // sheetNumber counts every sheet, charts and worksheets alike, and is used in the
            // position text.
            foreach (object curobj in book.Sheets)
            {
                sheetNumber++;

                // Unregistered installations stop after the first sheet.
                if (!wizard.Config.InstallationRegistered && sheetNumber > 1)
                    break;

                // make sheet case object
                if (curobj is Excel.Chart)
                {
                    try
                    {
                        chart = (Excel.Chart)curobj;

                        // The chart sheet is added to the document before its picture is copied,
                        // so the sheet exists even if the copy fails.
                        sheetPart = new Sheet(wizard.TheDocument, sheetNumber, chart.Name);
                        wizard.TheDocument.Add(sheetPart);

                        // The chart is copied to the clipboard as a screen bitmap, which
                        // SaveClipboardAsPNG then saves.
                        chart.CopyPicture(Excel.XlPictureAppearance.xlScreen,
                            Excel.XlCopyPictureFormat.xlBitmap, Excel.XlPictureAppearance.xlScreen);
                        savedImageInfo = SaveClipboardAsPNG(Path.Combine(wizard.Config.ImageDirectory.FullName, GetImageFileName(images.Count + 1)),
                            wizard.Handle, images);
                        shapeWrapper = OfficeShapeWrapper.OfficeShapeWrapperFactory(chart, appWrapper.ActiveDocument);

                        // Chart sheets always go through ExcelChartWrapper, so the part comes from
                        // ToChart.
                        chartWrapper = new ExcelChartWrapper(chart);
                        if (chartWrapper == null)
                        {
                            thisOutlineDocumentPart = new Image(sheetPart);
                        }
                        else
                        {
                            thisOutlineDocumentPart = chartWrapper.ToChart(sheetPart);
                        }
                        // The position text is left empty for a chart sheet, and the part is added
                        // to that sheet.
                        if (thisOutlineDocumentPart != null)
                        {
                            // give the image part a path name
                            ((Image)thisOutlineDocumentPart).PathName = savedImageInfo.Filename;
                            ((Image)thisOutlineDocumentPart).PositionDescription = "";

                            // create an image step
                            step = new GetImageTypeStep();
                            ((GetImageTypeStep)step).TheImage = savedImageInfo.Bitmap;
                            step.OfficePart = thisOutlineDocumentPart;
                            step.ShapeWrapper = shapeWrapper;
                            listOfSteps.Add(step);
                            sheetPart.Add(thisOutlineDocumentPart);
                            thisOutlineDocumentPart = null;
                        }
                    }
                    catch (Exception)
                    {
                        imagesSkipped = true;
                    }
                }

                if (curobj is Excel.Worksheet)
                {
                    Excel.Worksheet worksheetObj = (Excel.Worksheet)curobj;
                    // The worksheet is activated before its range, charts and shapes are copied.
                    worksheetObj.Activate();

                    // new sheet
                    Sheet thisSheet = new Sheet(wizard.TheDocument, sheetNumber, worksheetObj.Name);

                    // add a table to that sheet
                    thisOutlineDocumentContent = new OfficeParts(thisSheet);
                    // The whole used range becomes one table inside a parts container, which is
                    // added to the sheet before the sheet is added to the document.
                    ProcessRange(wizard.TheDocument, worksheetObj.UsedRange, thisOutlineDocumentContent);
                    thisSheet.Add(thisOutlineDocumentContent);
                    wizard.TheDocument.Add(thisSheet);
                    thisOutlineDocumentContent = null;

                    int chartcount = 0;
                    // Embedded charts are numbered per sheet, e.g. the second chart on sheet 3 is
                    // described as Chart 2 on Sheet 3.
                    foreach (Excel.ChartObject aChartObj in (Excel.ChartObjects)worksheetObj.ChartObjects(System.Reflection.Missing.Value))
                    {
                        try
                        {
                            chartcount++;
                            // Each embedded chart is copied as a screen bitmap, saved, and
                            // converted through ExcelChartWrapper.
                            Excel.Chart chartImage = aChartObj.Chart;

                            chartImage.CopyPicture(Excel.XlPictureAppearance.xlScreen,
                                Excel.XlCopyPictureFormat.xlBitmap, Excel.XlPictureAppearance.xlScreen);
                            savedImageInfo = SaveClipboardAsPNG(Path.Combine(wizard.Config.ImageDirectory.FullName,
                                GetImageFileName(images.Count + 1)), wizard.Handle, images);
                            shapeWrapper = OfficeShapeWrapper.OfficeShapeWrapperFactory(chartImage, appWrapper.ActiveDocument);
                            chartWrapper = new ExcelChartWrapper(chartImage);
                            if (chartWrapper == null)
                            {
                                thisOutlineDocumentPart = new Image(thisSheet);
                            }
                            else
                            {
                                thisOutlineDocumentPart = chartWrapper.ToChart(thisSheet);
                            }

                            // create an image step
                            //
                            if (thisOutlineDocumentPart != null)
                            {
                                // give the image part a path name
                                ((Image)thisOutlineDocumentPart).PathName = savedImageInfo.Filename;
                                ((Image)thisOutlineDocumentPart).PositionDescription = "Chart " + chartcount.ToString()
                                    + " on Sheet " + sheetNumber.ToString();

                                // create an image step
                                step = new GetImageTypeStep();
                                ((GetImageTypeStep)step).TheImage = savedImageInfo.Bitmap;

                                step.OfficePart = thisOutlineDocumentPart;
                                step.ShapeWrapper = shapeWrapper;

                                // exporting clipboard bitmap: chart
                                listOfSteps.Add(step);

                                // Chart parts follow the range table on the sheet, in chart-object
                                // order.
                                thisSheet.Add(thisOutlineDocumentPart);

                                thisOutlineDocumentPart = null;
                            }
                        }
                        catch (Exception)
                        {
                            // A failing chart skips only that chart and marks images as skipped.
                            imagesSkipped = true;
                        }
                    }

                    // get all the shapes
                    for (int curShapeIndex = 1; curShapeIndex <= worksheetObj.Shapes.Count; curShapeIndex++)
                    {
                        // Shapes are read by 1-based index, and that index also appears in the
                        // image's position text, so it counts every shape and not only images.
                        Excel.Shape shape = worksheetObj.Shapes.Item(curShapeIndex);
                        shapeWrapper = OfficeShapeWrapper.OfficeShapeWrapperFactory(shape, appWrapper.ActiveDocument);

                        if (shapeWrapper.IsImage)
                        {
                            try
                            {
                                // The shape is copied as a screen bitmap, unlike in Word and
                                // PowerPoint, where the shape itself is copied.
                                shape.CopyPicture(Excel.XlPictureAppearance.xlScreen, Excel.XlCopyPictureFormat.xlBitmap);
                                savedImageInfo = SaveClipboardAsPNG(Path.Combine(wizard.Config.ImageDirectory.FullName,
                                    GetImageFileName(images.Count + 1)), wizard.Handle, images);

                                // OLE charts become chart parts and other OLE objects plain
                                // Images, as in the PowerPoint builder.
                                if (shape.Type == Office.MsoShapeType.msoEmbeddedOLEObject
                                    || shape.Type == Office.MsoShapeType.msoLinkedOLEObject)
                                {
                                    if (shape.OLEFormat.ProgId.StartsWith("MSGraph.Chart")
                                        || shape.OLEFormat.ProgId.StartsWith("Excel.Chart"))
                                    {
                                        chartWrapper = OfficeChartWrapper.OfficeChartWrapperFactory(shapeWrapper);
                                        shapeWrapper.ShapeContent = chartWrapper;
                                        if (chartWrapper == null)
                                        {
                                            thisOutlineDocumentPart = new Image(thisSheet);
                                        }
                                        else
                                        {
                                            thisOutlineDocumentPart = chartWrapper.ToChart(thisSheet);
                                        }
                                    }
                                    else
                                    {
                                        thisOutlineDocumentPart = new Image(thisSheet);
                                    }
                                }
                                else
                                {
                                    if (shapeWrapper.IsTextEffect)
                                    {
                                        try
                                        {
                                            // WordArt with text is added to the sheet directly and
                                            // gets no image-type step.
                                            if (shape.TextEffect.Text != null)
                                            {
                                                WordArtWrapper wawrapper = WordArtWrapper.WordArtWrapperFactory(shapeWrapper);
                                                shapeWrapper.ShapeContent = wawrapper;
                                                thisOutlineDocumentPart = new WordArt(thisSheet, shape.TextEffect.Text);
                                                ((Image)thisOutlineDocumentPart).PathName = savedImageInfo.Filename;

                                                thisSheet.Add(thisOutlineDocumentPart);
                                                thisOutlineDocumentPart = null;
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    else
                                    {
                                        thisOutlineDocumentPart = new Image(thisSheet);
                                    }
                                }

                                // process the image here
                                //
                                if (thisOutlineDocumentPart != null)
                                {
                                    // get the text of the shape
                                    try
                                    {
                                        Excel.Characters textcharacters;
                                        // Any plain text of the shape becomes a single Paragraph
                                        // used as the text frame, and a failure while reading it
                                        // leaves the image without text.
                                        textcharacters = shape.TextFrame.Characters(System.Reflection.Missing.Value, System.Reflection.Missing.Value);

                                        if (textcharacters != null && textcharacters.Count > 0)
                                        {
                                            OfficePart theTextFrame = new Paragraph(wizard.TheDocument,
                                                textcharacters.Text);

                                            // Add the part
                                            ((Image)thisOutlineDocumentPart).TextFrame = theTextFrame;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }

                                    // give the image part a path name
                                    ((Image)thisOutlineDocumentPart).PathName = savedImageInfo.Filename;
                                    ((Image)thisOutlineDocumentPart).PositionDescription = "Image " + curShapeIndex.ToString()
                                        +" on Sheet " + sheetNumber.ToString();

                                    // create an image step
                                    step = new GetImageTypeStep();
                                    ((GetImageTypeStep)step).TheImage = savedImageInfo.Bitmap;

                                    step.OfficePart = thisOutlineDocumentPart;
                                    step.ShapeWrapper = shapeWrapper;

                                    listOfSteps.Add(step);

                                    if (shape.Type == Office.MsoShapeType.msoComment)
                                        thisOutlineDocumentPart.IsReviewNote = true;

                                    // The image part is added to the sheet only on this path,
                                    // after its step is created.
                                    thisSheet.Add(thisOutlineDocumentPart);

                                    thisOutlineDocumentPart = null;

                                }

                                // continue skips the plain-text handling below for every image
                                // shape, including ones that failed.
                                continue;

                            }
                            catch (Exception)
                            {
                                imagesSkipped = true;
                                continue;
                            }
                        }

                        try
                        {
                            // Non-image shapes contribute their plain text as a Paragraph. Shapes
                            // whose text cannot be read are left out without setting the skipped
                            // flag.
                            string shapetext = shape.TextFrame.Characters(System.Reflection.Missing.Value, System.Reflection.Missing.Value).Text;

                            thisOutlineDocumentPart = new Paragraph(thisSheet, shapetext);

                            if (shape.Type == Office.MsoShapeType.msoComment)
                                thisOutlineDocumentPart.IsReviewNote = true;

                            thisSheet.Add(thisOutlineDocumentPart);

                            thisOutlineDocumentPart = null;

                        }
                        catch (Exception)
                        {
                        }

                    } // iterate through all of the shapes
                } // if local type says this is a worksheet (ie we haven't skipped a chart)

            } // iterate through all the sheets

            // The closing steps follow all chart and image steps.
            PostDocumentSteps(listOfSteps, wizard, imagesSkipped);

            // done
            return wizard;
        }
    }
}
