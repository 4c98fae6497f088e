using System;

namespace OfficeExportWizardAddin
{
    /// <summary>
    /// Thin wrapper around the host Office application.
    /// </summary>
    public abstract class OfficeAppWrapper
    {
        /// <summary>
        /// The document open in the application.
        /// </summary>
        public abstract OfficeDocWrapper ActiveDocument { get; }
    }

    /// <summary>
    /// Thin wrapper around an Office document.
    /// </summary>
    public abstract class OfficeDocWrapper
    {
        /// <summary>
        /// Mark the document as changed (so the host asks to save it).
        /// </summary>
        public abstract void DocumentHasChanged();
    }
}
