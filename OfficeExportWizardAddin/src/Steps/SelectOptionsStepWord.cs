/*
 * Options step of the Word export wizard: it reuses the controls of SelectOptionsStep and keeps
 * its settings in key under value names prefixed with Wd. The constructor fills the controls from
 * stored values, ConfigureOutputFormats turns the checked boxes into WordWizard output formats,
 * saving writes the controls back, and restoring deletes the values and reloads, so the fallbacks
 * in LoadFromRegistry serve as the defaults.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Word=Microsoft.Office.Interop.Word;

namespace OfficeExportWizardAddin {
	internal class SelectOptionsStepWord : SelectOptionsStep {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		internal SelectOptionsStepWord() {
			InitializeComponent();
			LoadFromRegistry();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
            this.GraphicalCheckBox.Checked = false;
            this.GraphicalCheckBox.CheckState = System.Windows.Forms.CheckState.Unchecked;
            this.GraphicalCheckBox.Enabled = false;
            this.GraphicalCheckBox.Name = "GraphicalCheckBox";
            this.TextMostlyCheckBox.Name = "TextMostlyCheckBox";
            this.TextOnlyCheckBox.Name = "TextOnlyCheckBox";
            this.DefaultFileNameBox.Name = "DefaultFileNameBox";
            this.DefaultFileNameLabel.Name = "DefaultFileNameLabel";
            this.OutputGroup.Name = "OutputGroup";
            this.registry_button.Name = "registry_button";
            this.registry_button.TabIndex = 9;
            this.registry_button.Click += new System.EventHandler(this.registry_button_Click);
            this.OutputLanguage.Name = "OutputLanguage";
            this.LanguageBox.Name = "LanguageBox";
            this.OutlineCheckBox.Checked = true;
            this.OutlineCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.OutlineCheckBox.Name = "OutlineCheckBox";
            this.HandoutCheckBox.Enabled = false;
            this.HandoutCheckBox.Name = "HandoutCheckBox";
            this.ColorSchemeLabel.Name = "ColorSchemeLabel";
            this.ColorSchemeLabel.TabIndex = 6;
            this.ColorSchemeBox.Name = "ColorSchemeBox";
            this.ColorSchemeBox.TabIndex = 7;
            this.RestoreDefaults.Name = "RestoreDefaults";
            this.RestoreDefaults.TabIndex = 8;
            this.RestoreDefaults.Click += new System.EventHandler(this.RestoreDefaults_Click);
            this.Description.Name = "Description";
            this.Name = "SelectOptionsStepWord";

		}
		#endregion

        override protected void ConfigureOutputFormats() {
            // GfxConstants is initialised from the current boxes before its textOnly, textMostly
            // and outline values are read below; the handout state is passed on, but no format is
            // added for it here.
            GfxConstants.InitConstants(TextOnlyCheckBox.Checked, TextMostlyCheckBox.Checked, HandoutCheckBox.Checked, OutlineCheckBox.Checked, false, false, false, false, false);

            if (TextOnlyCheckBox.Checked) {
                ((WordWizard)Wizard).Config.OutputFormats.Add(GfxConstants.textOnly);
            }
            if (TextMostlyCheckBox.Checked) {
                ((WordWizard)Wizard).Config.OutputFormats.Add(GfxConstants.textMostly);
            }
            if (OutlineCheckBox.Checked) {
                ((WordWizard)Wizard).Config.OutputFormats.Add(GfxConstants.outline);
            }
        }

        private void LoadFromRegistry() {
            // Flags are stored as 1 or 0 by registry_button_Click; an absent value falls back to
            // 1, so each format box starts checked.
            TextOnlyCheckBox.Checked = ((int)key.GetValue("WdTextOnly", 1) == 1);
            TextMostlyCheckBox.Checked = ((int)key.GetValue("WdTextMostly", 1) == 1);
            OutlineCheckBox.Checked = ((int)key.GetValue("WdOutline", 1) == 1);
            DefaultFileNameBox.Text = key.GetValue("WdDefaultFileName", "index.html") as string; 
            // The stored value is a two-letter culture code, the current culture's when none is
            // saved, turned into the box text through cult_to_lang; lang_to_cult reverses this on
            // save.
            LanguageBox.Text = cult_to_lang[key.GetValue("WdOutputLanguage", System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName) as string] as string;
            ColorSchemeBox.Text = key.GetValue("WdColorScheme", "(Default)") as string;
        }

        private void registry_button_Click(object sender, System.EventArgs e) {
            key.SetValue("WdTextOnly", this.TextOnlyCheckBox.Checked ? 1 : 0);
            key.SetValue("WdTextMostly", this.TextMostlyCheckBox.Checked ? 1 : 0);
            key.SetValue("WdOutline", this.OutlineCheckBox.Checked ? 1 : 0);
            key.SetValue("WdDefaultFileName", this.DefaultFileNameBox.Text);
            key.SetValue("WdOutputLanguage", lang_to_cult[this.LanguageBox.Text] as string);
            key.SetValue("WdColorScheme", this.ColorSchemeBox.Text);
            ConfirmSettingsSaved();
        }

        private void RestoreDefaults_Click(object sender, System.EventArgs e) {
            key.DeleteValue("WdTextOnly", false);
            key.DeleteValue("WdTextMostly", false);
            key.DeleteValue("WdOutline", false);
            key.DeleteValue("WdDefaultFileName", false);
            key.DeleteValue("WdOutputLanguage", false);
            key.DeleteValue("WdColorScheme", false);
            LoadFromRegistry();
            ConfirmSettingsRestored();
        }
	}
}
