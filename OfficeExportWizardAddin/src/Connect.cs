using System;
using System.Reflection;
using System.Runtime.InteropServices;

using Extensibility;
using Office = Microsoft.Office.Core;

namespace OfficeExportWizardAddin
{
    /// <summary>
    /// The add-in's start: the Office application loads it and talks to it through IDTExtensibility2.
    /// </summary>
    [GuidAttribute("5B1C7E2A-3D4F-4B6A-9E8C-0F2A1D3C4B5E"), ProgId("OfficeExportWizardAddin.Connect")]
    public class Connect : Object, IDTExtensibility2
    {
        private const string ButtonCaption = "Accessible Web Publishing Wizard";

        private object applicationObject = null;
        private object addInInstance = null;
        private Office.CommandBarButton wizardButton = null;

        public Connect()
        {
        }

        /// <summary>
        /// The add-in is being loaded: keep the application and our add-in instance.
        /// </summary>
        public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref System.Array custom)
        {
            applicationObject = application;
            addInInstance = addInInst;

            // Loaded after the application started: there will be no OnStartupComplete.
            if (connectMode != ext_ConnectMode.ext_cm_Startup)
                OnStartupComplete(ref custom);
        }

        /// <summary>
        /// The add-in is being unloaded: take our button away.
        /// </summary>
        public void OnDisconnection(ext_DisconnectMode disconnectMode, ref System.Array custom)
        {
            if (wizardButton != null)
            {
                // Without this the button would stay on the bar after the add-in is unloaded.
                wizardButton.Delete(Missing.Value);
                wizardButton = null;
            }
        }

        public void OnAddInsUpdate(ref System.Array custom)
        {
        }

        /// <summary>
        /// The application has started: add the wizard's button to its Standard command bar.
        /// </summary>
        public void OnStartupComplete(ref System.Array custom)
        {
            object omitted = Missing.Value;
            // The application is held as a plain object, so CommandBars is read late-bound. Any
            // host exposing that property will do.
            Office.CommandBars commandBars = (Office.CommandBars)applicationObject.GetType().InvokeMember(
                "CommandBars", BindingFlags.GetProperty, null, applicationObject, null);
            Office.CommandBar standardBar = commandBars["Standard"];

            // The last argument (Temporary) is true, so the button is not saved with the bar and
            // must be added again each start.
            wizardButton = (Office.CommandBarButton)standardBar.Controls.Add(
                Office.MsoControlType.msoControlButton, omitted, omitted, omitted, true);
            wizardButton.Caption = ButtonCaption;
            wizardButton.Style = Office.MsoButtonStyle.msoButtonCaption;
            wizardButton.Tag = ButtonCaption;
            // "!<ProgId>" sends the click to this add-in; it must match the ProgId attribute on
            // the class.
            wizardButton.OnAction = "!<OfficeExportWizardAddin.Connect>";
            wizardButton.Visible = true;
            // The button is kept in a field: the reference keeps its event sink alive, and with it
            // the Click handler.
            wizardButton.Click += new Office._CommandBarButtonEvents_ClickEventHandler(this.OnWizardButtonClick);
        }

        public void OnBeginShutdown(ref System.Array custom)
        {
        }

        /// <summary>
        /// Build the wizard for the open document and show it.
        /// </summary>
        private void OnWizardButtonClick(Office.CommandBarButton ctrl, ref bool cancelDefault)
        {
            // The factory may give null, and then nothing is shown.
            OfficeExportBaseWizard wizard = WizardFactory.NewWizard(applicationObject, addInInstance);
            if (wizard != null)
            {
                wizard.ShowDialog();
                // A form shown with ShowDialog is not disposed when it closes, so it is disposed
                // here.
                wizard.Dispose();
            }
        }
    }
}
