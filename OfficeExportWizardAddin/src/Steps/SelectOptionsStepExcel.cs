/*
 * Provides the workbook version of the options page. It disables the outline, handout and
 * graphical boxes, adds a box for row and column indices, and keeps its choices in Xl-prefixed
 * values of the shared registry key. The constructor loads saved values once the controls exist.
 * Save as Defaults writes them; Restore Defaults deletes them and reloads, so the fallbacks in
 * LoadFromRegistry apply again.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace OfficeExportWizardAddin {
	/// <summary>
	/// The publishing options of a workbook: the text formats, and whether the sheets' tables
	/// show their row and column indices.
	/// </summary>
	internal class SelectOptionsStepExcel : SelectOptionsStep {
		private System.Windows.Forms.CheckBox IndicesCheckBox;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		internal SelectOptionsStepExcel() {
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
			this.IndicesCheckBox = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// GraphicalCheckBox
			// 
			this.GraphicalCheckBox.Checked = false;
			this.GraphicalCheckBox.Enabled = false;
			// 
			// HandoutCheckBox
			// 
			this.HandoutCheckBox.Checked = false;
			this.HandoutCheckBox.Enabled = false;
			// 
			// OutlineCheckBox
			// 
			this.OutlineCheckBox.Checked = false;
			this.OutlineCheckBox.Enabled = false;
			// 
			// IndicesCheckBox
			// 
			this.IndicesCheckBox.Location = new System.Drawing.Point(296, 152);
			this.IndicesCheckBox.Name = "IndicesCheckBox";
			this.IndicesCheckBox.Size = new System.Drawing.Size(296, 24);
			this.IndicesCheckBox.TabIndex = 10;
			this.IndicesCheckBox.Text = "Show row and column &indices";
			// 
			// registry_button
			// 
			this.registry_button.Click += new System.EventHandler(this.registry_button_Click);
			// 
			// RestoreDefaults
			// 
			this.RestoreDefaults.Click += new System.EventHandler(this.RestoreDefaults_Click);
			// 
			// SelectOptionsStepExcel
			// 
			this.Controls.Add(this.IndicesCheckBox);
			this.Name = "SelectOptionsStepExcel";
			this.ResumeLayout(false);

		}
		#endregion

		override protected void ConfigureOutputFormats() {
			// Only the two text flags are passed through, with false for every other argument;
			// this call comes before GfxConstants.textOnly and textMostly are read below.
			GfxConstants.InitConstants(TextOnlyCheckBox.Checked, TextMostlyCheckBox.Checked, false, false, false, false, false, false, false);

			OfficeExportConfig config = ((OfficeExportBaseWizard)Wizard).Config;
			if (TextOnlyCheckBox.Checked) {
				config.OutputFormats.Add(GfxConstants.textOnly);
			}
			if (TextMostlyCheckBox.Checked) {
				config.OutputFormats.Add(GfxConstants.textMostly);
			}
			// an XSLT parameter: "true" shows the indices, "" hides them
			config.IncludeIndices = IndicesCheckBox.Checked ? "true" : "";
		}

		private void LoadFromRegistry() {
			// Values written by registry_button_Click are ints, so the casts unbox them; a missing
			// value falls back to 1, which leaves both formats and the indices ticked.
			TextOnlyCheckBox.Checked = ((int)key.GetValue("XlTextOnly", 1) == 1);
			TextMostlyCheckBox.Checked = ((int)key.GetValue("XlTextMostly", 1) == 1);
			IndicesCheckBox.Checked = ((int)key.GetValue("XlIndices", 1) == 1);
			DefaultFileNameBox.Text = key.GetValue("XlDefaultFileName", "index.html") as string;
			// The saved culture code, or the current culture's two-letter code on first run, is
			// turned into a language name; a code with no entry, such as "fr", gives "".
			LanguageBox.Text = cult_to_lang[key.GetValue("XlOutputLanguage", System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName) as string] as string;
			ColorSchemeBox.Text = key.GetValue("XlColorScheme", "(Default)") as string;
		}

		private void registry_button_Click(object sender, System.EventArgs e) {
			key.SetValue("XlTextOnly", this.TextOnlyCheckBox.Checked ? 1 : 0);
			key.SetValue("XlTextMostly", this.TextMostlyCheckBox.Checked ? 1 : 0);
			key.SetValue("XlIndices", this.IndicesCheckBox.Checked ? 1 : 0);
			key.SetValue("XlDefaultFileName", this.DefaultFileNameBox.Text);
			// The name is stored as its culture code; a name with no entry stores "".
			key.SetValue("XlOutputLanguage", lang_to_cult[this.LanguageBox.Text] as string);
			key.SetValue("XlColorScheme", this.ColorSchemeBox.Text);
			ConfirmSettingsSaved();
		}

		private void RestoreDefaults_Click(object sender, System.EventArgs e) {
			// Passing false means an already-absent value raises no error, so pressing Restore
			// Defaults twice does no harm.
			key.DeleteValue("XlTextOnly", false);
			key.DeleteValue("XlTextMostly", false);
			key.DeleteValue("XlIndices", false);
			key.DeleteValue("XlDefaultFileName", false);
			key.DeleteValue("XlOutputLanguage", false);
			key.DeleteValue("XlColorScheme", false);
			// The reload runs after every delete, so each control gets its fallback value.
			LoadFromRegistry();
			ConfirmSettingsRestored();
		}
	}
}
