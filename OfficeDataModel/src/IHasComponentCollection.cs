/*
 * Lets a type expose its contained parts as one untyped ArrayList.
 */
namespace OfficeExportWizardAddin
{
    using System.Collections;

    public interface IHasComponentCollection
    {
        ArrayList Collection { get; }
    }
}
