using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace OfficeExportWizardAddin
{
    /// <summary>
    /// Abstact wrapper class for wordart.
    /// </summary>
    internal abstract class WordArtWrapper : ShapeContentWrapper
    {
        /// <summary>
        /// WordArtWrapperFactory for getting the wordart.
        /// </summary>
        /// <param name="wrap">main Wrapper.</param>
        /// <returns>office-wordart-wrapper.</returns>
        internal static WordArtWrapper WordArtWrapperFactory(OfficeShapeWrapper wrap)
        {
            // Checks run in order and the first matching interop type wins; any other ShapeObject
            // type, including null, falls through to null.
            if (wrap.ShapeObject is PowerPoint.Shape)
                return new PpWordArtWrapper(wrap.ShapeObject as PowerPoint.Shape);

            if (wrap.ShapeObject is Word.Shape)
                return new WdWordArtWrapper(wrap.ShapeObject as Word.Shape);

            // InlineShape is a separate Word type from Shape, so it needs its own check and
            // wrapper.
            if (wrap.ShapeObject is Word.InlineShape)
                return new WdInWordArtWrapper(wrap.ShapeObject as Word.InlineShape);

            if (wrap.ShapeObject is Excel.Shape)
                return new XlWordArtWrapper(wrap.ShapeObject as Excel.Shape);

            // Callers must check for null before reading Text.
            return null;
        }

        /// <summary>
        /// Text-attribute for the object when it is a wordart.
        /// </summary>
        public abstract string Text { get; }
    }

    /// <summary>
    /// Power-point wordart wrapper-class.
    /// </summary>
    internal class PpWordArtWrapper : WordArtWrapper
    {
        //PowerPoint.Shape that contains the wordart. Contained in base.ShapeObject.
        private PowerPoint.Shape shape;

        /// <summary>
        /// Constructor for the class.
        /// </summary>
        /// <param name="shape">powerpoint-object.</param>
        internal PpWordArtWrapper(PowerPoint.Shape shape)
        {
            // Keeps a typed reference so Text needs no cast on each read.
            this.shape = shape;
        }

        /// <summary>
        /// Text attribute Implementation.
        /// </summary>
        public override string Text
        {
            // TextEffect is fetched from the shape on every read, so the value follows the shape's
            // current wordart text rather than a copy taken here.
            get { return this.shape.TextEffect.Text; }
        }
    }

    /// <summary>
    /// Word wordart wrapper-class.
    /// </summary>
    internal class WdWordArtWrapper : WordArtWrapper
    {
        private Word.Shape shape;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="shape">Word-object-shape.</param>
        internal WdWordArtWrapper(Word.Shape shape)
        {
            this.shape = shape;
        }

        /// <summary>
        /// Text-attribute for the object when it is a wordart.
        /// </summary>
        public override string Text
        {
            get { return this.shape.TextEffect.Text; }
        }
    }

    /// <summary>
    /// Onlineshape specific/sub wordart wrapper-class.
    /// </summary>
    internal class WdInWordArtWrapper : WordArtWrapper
    {
        private Word.InlineShape shape;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="shape">inlineShape.</param>
        internal WdInWordArtWrapper(Word.InlineShape shape)
        {
            this.shape = shape;
        }

        /// <summary>
        /// Text-attribute for the object when it is a wordart.
        /// </summary>
        public override string Text
        {
            get { return this.shape.TextEffect.Text; }
        }
    }

    /// <summary>
    /// Excel specific/sub wordart wrapper-class.
    /// </summary>
    internal class XlWordArtWrapper : WordArtWrapper
    {
        private Excel.Shape shape;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="shape">excel-shape.</param>
        internal XlWordArtWrapper(Excel.Shape shape)
        {
            this.shape = shape;
        }

        /// <summary>
        /// Text-attribute for the object when it is a wordart.
        /// </summary>
        public override string Text
        {
            get { return this.shape.TextEffect.Text; }
        }
    }
}
