using System;

namespace OfficeExportWizardAddin
{
    /// <summary>
    /// Wrapper around what a shape holds (a chart, wordart), kept with the shape's wrapper.
    /// </summary>
    public abstract class ShapeContentWrapper
    {
    }
}
