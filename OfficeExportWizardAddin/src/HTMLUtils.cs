namespace OfficeExportWizardAddin
{
}
