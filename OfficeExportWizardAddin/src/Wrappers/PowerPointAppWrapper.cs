/*
 * Wraps PowerPoint and its active presentation in the same way as the Excel wrappers, behind the
 * shared application and document types. The application wrapper hands out a cached document
 * wrapper and builds a new one once the active presentation is a different object. The document
 * wrapper marks its presentation as unsaved.
 */
using System;

using Office = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace OfficeExportWizardAddin
{
    /// <summary>
    /// Thin wrapper around PowerPoint.
    /// </summary>
    public class PowerPointAppWrapper : OfficeAppWrapper
    {
        private PowerPoint.Application _powerPointApplicationObject = null;
        /// <summary>
        /// Null until the first read of ActivePowerPointDocument.
        /// </summary>
        private PowerPointDocWrapper _activePowerPointDocument = null;

        public PowerPointAppWrapper(PowerPoint.Application appObj)
        {
            // Only the application object is kept; the active presentation is looked up again on
            // each read of ActivePowerPointDocument.
            _powerPointApplicationObject = appObj;
        }

        public PowerPoint.Application PowerPointApplicationObject
        {
            get { return _powerPointApplicationObject; }
        }

        public override OfficeDocWrapper ActiveDocument
        {
            get { return ActivePowerPointDocument; }
        }

        public PowerPointDocWrapper ActivePowerPointDocument
        {
            get
            {
                // One wrapper per presentation, made again when the user switched presentations.
                if (_activePowerPointDocument == null
                    || _activePowerPointDocument.PowerPointDocumentObject != _powerPointApplicationObject.ActivePresentation)
                {
                    _activePowerPointDocument = new PowerPointDocWrapper(_powerPointApplicationObject.ActivePresentation);
                }
                return _activePowerPointDocument;
            }
        }
    }

    /// <summary>
    /// Thin wrapper around a PowerPoint presentation.
    /// </summary>
    public class PowerPointDocWrapper : OfficeDocWrapper
    {
        private PowerPoint.Presentation _powerPointDocumentObject = null;

        public PowerPointDocWrapper(PowerPoint.Presentation docObj)
        {
            _powerPointDocumentObject = docObj;
        }

        public PowerPoint.Presentation PowerPointDocumentObject
        {
            get { return _powerPointDocumentObject; }
        }

        public override void DocumentHasChanged()
        {
            // PowerPoint's Saved property takes an MsoTriState rather than a bool, so msoFalse
            // marks the presentation as having unsaved changes.
            _powerPointDocumentObject.Saved = Office.MsoTriState.msoFalse;
        }
    }
}
