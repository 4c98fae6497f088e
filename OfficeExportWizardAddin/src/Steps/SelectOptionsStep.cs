/*
 * Provides the options page shared by each application's options step. Subclasses add their own
 * controls, fill the output formats in ConfigureOutputFormats, and read and write their own values
 * through key. On validation, the format list is cleared and the subclass refills it. The step
 * will not move on while that list is empty; otherwise the index file name, culture code and
 * colour scheme are copied into the wizard's Config.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// The publishing options: output formats, index file name, output language and colour scheme,
	/// saved as defaults in the registry. Each application's step adds its own formats and options.
	/// </summary>
	internal abstract class SelectOptionsStep : OfficeExportBaseStep
	{
		protected System.Windows.Forms.GroupBox OutputGroup;
		protected System.Windows.Forms.CheckBox TextOnlyCheckBox;
		protected System.Windows.Forms.CheckBox TextMostlyCheckBox;
		protected System.Windows.Forms.CheckBox OutlineCheckBox;
		protected System.Windows.Forms.CheckBox HandoutCheckBox;
		protected System.Windows.Forms.CheckBox GraphicalCheckBox;
		protected System.Windows.Forms.Label DefaultFileNameLabel;
		protected System.Windows.Forms.TextBox DefaultFileNameBox;
		protected System.Windows.Forms.Label OutputLanguage;
		protected System.Windows.Forms.ComboBox LanguageBox;
		protected System.Windows.Forms.Label ColorSchemeLabel;
		protected System.Windows.Forms.ComboBox ColorSchemeBox;
		protected System.Windows.Forms.Button RestoreDefaults;
		protected System.Windows.Forms.Button registry_button;

		/// <summary>
		/// The wizard's registry key, where the options are saved as defaults.
		/// </summary>
		protected RegistryKey key;

		/// <summary>
		/// Culture code to language name and back, for the languages the output strings ship in.
		/// A code or name with no entry gives "".
		/// </summary>
		protected Hashtable cult_to_lang = new Lookup();
		protected Hashtable lang_to_cult = new Lookup();

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		internal SelectOptionsStep()
		{
			// CreateSubKey opens the key under the current user, or creates it if it is missing;
			// it stays open until Dispose closes it.
			key = Registry.CurrentUser.CreateSubKey(OfficeExportConfig.RegistryPath);
			// Only English is listed. lang_to_cult is built by inverting this table, so a new
			// language needs only one cult_to_lang entry before the loop.
			cult_to_lang["en"] = "English";
			foreach (DictionaryEntry entry in cult_to_lang)
				lang_to_cult[entry.Value] = entry.Key;
			InitializeComponent();
			// This must come after InitializeComponent, which creates LanguageBox; the box is
			// sorted, so table order does not matter.
			foreach (string lang in lang_to_cult.Keys)
				LanguageBox.Items.Add(lang);
			ColorSchemeBox.Items.AddRange(ColorScheme.Names);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				// The registry key is closed only on explicit disposal.
				key.Close();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Adds the ticked output formats to the wizard's Config.OutputFormats (and sets the step's own options).
		/// </summary>
		protected abstract void ConfigureOutputFormats();

		protected virtual void ConfirmSettingsSaved()
		{
			MessageBox.Show(this, "These options have been saved as your defaults.", "Options Saved",
				MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		protected virtual void ConfirmSettingsRestored()
		{
			MessageBox.Show(this, "The default options have been restored.", "Defaults Restored",
				MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.OutputGroup = new System.Windows.Forms.GroupBox();
			this.TextOnlyCheckBox = new System.Windows.Forms.CheckBox();
			this.TextMostlyCheckBox = new System.Windows.Forms.CheckBox();
			this.OutlineCheckBox = new System.Windows.Forms.CheckBox();
			this.HandoutCheckBox = new System.Windows.Forms.CheckBox();
			this.GraphicalCheckBox = new System.Windows.Forms.CheckBox();
			this.DefaultFileNameLabel = new System.Windows.Forms.Label();
			this.DefaultFileNameBox = new System.Windows.Forms.TextBox();
			this.OutputLanguage = new System.Windows.Forms.Label();
			this.LanguageBox = new System.Windows.Forms.ComboBox();
			this.ColorSchemeLabel = new System.Windows.Forms.Label();
			this.ColorSchemeBox = new System.Windows.Forms.ComboBox();
			this.RestoreDefaults = new System.Windows.Forms.Button();
			this.registry_button = new System.Windows.Forms.Button();
			this.OutputGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// Description
			// 
			this.Description.Name = "Description";
			this.Description.Text = "Choose the versions of your document to publish (at least one), the name of their " +
				"index page, the language of the pages' own text and their colour scheme.";
			// 
			// OutputGroup
			// 
			this.OutputGroup.Controls.Add(this.GraphicalCheckBox);
			this.OutputGroup.Controls.Add(this.HandoutCheckBox);
			this.OutputGroup.Controls.Add(this.OutlineCheckBox);
			this.OutputGroup.Controls.Add(this.TextMostlyCheckBox);
			this.OutputGroup.Controls.Add(this.TextOnlyCheckBox);
			this.OutputGroup.Location = new System.Drawing.Point(8, 48);
			this.OutputGroup.Name = "OutputGroup";
			this.OutputGroup.Size = new System.Drawing.Size(280, 144);
			this.OutputGroup.TabIndex = 1;
			this.OutputGroup.TabStop = false;
			this.OutputGroup.Text = "Output Formats";
			// 
			// TextOnlyCheckBox
			// 
			this.TextOnlyCheckBox.AccessibleName = "Text only version";
			this.TextOnlyCheckBox.Checked = true;
			this.TextOnlyCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.TextOnlyCheckBox.Location = new System.Drawing.Point(8, 20);
			this.TextOnlyCheckBox.Name = "TextOnlyCheckBox";
			this.TextOnlyCheckBox.Size = new System.Drawing.Size(264, 24);
			this.TextOnlyCheckBox.TabIndex = 0;
			this.TextOnlyCheckBox.Text = "&Text only";
			// 
			// TextMostlyCheckBox
			// 
			this.TextMostlyCheckBox.AccessibleName = "Text mostly version";
			this.TextMostlyCheckBox.Checked = true;
			this.TextMostlyCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.TextMostlyCheckBox.Location = new System.Drawing.Point(8, 44);
			this.TextMostlyCheckBox.Name = "TextMostlyCheckBox";
			this.TextMostlyCheckBox.Size = new System.Drawing.Size(264, 24);
			this.TextMostlyCheckBox.TabIndex = 1;
			this.TextMostlyCheckBox.Text = "Text &mostly (text with its pictures)";
			// 
			// OutlineCheckBox
			// 
			this.OutlineCheckBox.AccessibleName = "Outline version";
			this.OutlineCheckBox.Location = new System.Drawing.Point(8, 68);
			this.OutlineCheckBox.Name = "OutlineCheckBox";
			this.OutlineCheckBox.Size = new System.Drawing.Size(264, 24);
			this.OutlineCheckBox.TabIndex = 2;
			this.OutlineCheckBox.Text = "&Outline";
			// 
			// HandoutCheckBox
			// 
			this.HandoutCheckBox.AccessibleName = "Handout version";
			this.HandoutCheckBox.Location = new System.Drawing.Point(8, 92);
			this.HandoutCheckBox.Name = "HandoutCheckBox";
			this.HandoutCheckBox.Size = new System.Drawing.Size(264, 24);
			this.HandoutCheckBox.TabIndex = 3;
			this.HandoutCheckBox.Text = "&Handout";
			// 
			// GraphicalCheckBox
			// 
			this.GraphicalCheckBox.AccessibleName = "Graphical version";
			this.GraphicalCheckBox.Location = new System.Drawing.Point(8, 116);
			this.GraphicalCheckBox.Name = "GraphicalCheckBox";
			this.GraphicalCheckBox.Size = new System.Drawing.Size(264, 24);
			this.GraphicalCheckBox.TabIndex = 4;
			this.GraphicalCheckBox.Text = "&Graphical (pictures of the slides)";
			// 
			// DefaultFileNameLabel
			// 
			this.DefaultFileNameLabel.Location = new System.Drawing.Point(296, 56);
			this.DefaultFileNameLabel.Name = "DefaultFileNameLabel";
			this.DefaultFileNameLabel.Size = new System.Drawing.Size(120, 20);
			this.DefaultFileNameLabel.TabIndex = 2;
			this.DefaultFileNameLabel.Text = "Index &file name:";
			this.DefaultFileNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// DefaultFileNameBox
			// 
			this.DefaultFileNameBox.AccessibleName = "Index file name";
			this.DefaultFileNameBox.Location = new System.Drawing.Point(424, 56);
			this.DefaultFileNameBox.Name = "DefaultFileNameBox";
			this.DefaultFileNameBox.Size = new System.Drawing.Size(168, 20);
			this.DefaultFileNameBox.TabIndex = 3;
			this.DefaultFileNameBox.Text = "index.html";
			// 
			// OutputLanguage
			// 
			this.OutputLanguage.Location = new System.Drawing.Point(296, 88);
			this.OutputLanguage.Name = "OutputLanguage";
			this.OutputLanguage.Size = new System.Drawing.Size(120, 20);
			this.OutputLanguage.TabIndex = 4;
			this.OutputLanguage.Text = "Output &language:";
			this.OutputLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LanguageBox
			// 
			this.LanguageBox.AccessibleName = "Output language";
			this.LanguageBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.LanguageBox.Location = new System.Drawing.Point(424, 88);
			this.LanguageBox.Name = "LanguageBox";
			this.LanguageBox.Size = new System.Drawing.Size(168, 21);
			this.LanguageBox.Sorted = true;
			this.LanguageBox.TabIndex = 5;
			// 
			// ColorSchemeLabel
			// 
			this.ColorSchemeLabel.Location = new System.Drawing.Point(296, 120);
			this.ColorSchemeLabel.Name = "ColorSchemeLabel";
			this.ColorSchemeLabel.Size = new System.Drawing.Size(120, 20);
			this.ColorSchemeLabel.TabIndex = 6;
			this.ColorSchemeLabel.Text = "Colour &scheme:";
			this.ColorSchemeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ColorSchemeBox
			// 
			this.ColorSchemeBox.AccessibleName = "Colour scheme";
			this.ColorSchemeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ColorSchemeBox.Location = new System.Drawing.Point(424, 120);
			this.ColorSchemeBox.Name = "ColorSchemeBox";
			this.ColorSchemeBox.Size = new System.Drawing.Size(168, 21);
			this.ColorSchemeBox.TabIndex = 7;
			// 
			// RestoreDefaults
			// 
			this.RestoreDefaults.AccessibleName = "Restore the default options";
			this.RestoreDefaults.Location = new System.Drawing.Point(296, 256);
			this.RestoreDefaults.Name = "RestoreDefaults";
			this.RestoreDefaults.Size = new System.Drawing.Size(144, 24);
			this.RestoreDefaults.TabIndex = 8;
			this.RestoreDefaults.Text = "&Restore Defaults";
			// 
			// registry_button
			// 
			this.registry_button.AccessibleName = "Save these options as defaults";
			this.registry_button.Location = new System.Drawing.Point(448, 256);
			this.registry_button.Name = "registry_button";
			this.registry_button.Size = new System.Drawing.Size(144, 24);
			this.registry_button.TabIndex = 9;
			this.registry_button.Text = "Save as &Defaults";
			// 
			// SelectOptionsStep
			// 
			this.Controls.Add(this.registry_button);
			this.Controls.Add(this.RestoreDefaults);
			this.Controls.Add(this.ColorSchemeBox);
			this.Controls.Add(this.ColorSchemeLabel);
			this.Controls.Add(this.LanguageBox);
			this.Controls.Add(this.OutputLanguage);
			this.Controls.Add(this.DefaultFileNameBox);
			this.Controls.Add(this.DefaultFileNameLabel);
			this.Controls.Add(this.OutputGroup);
			this.Name = "SelectOptionsStep";
			this.StepTitle = "Publishing Options";
			this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.SelectOptionsStep_ValidateStep);
			this.OutputGroup.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void SelectOptionsStep_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
		{
			OfficeExportConfig config = ((OfficeExportBaseWizard)Wizard).Config;
			config.OutputFormats.Clear();
			// Both are reset before the subclass runs, so a format ticked on an earlier visit is
			// not kept once its box is unticked.
			config.PreferredGraphicOutputFormat = null;
			ConfigureOutputFormats();
			// If every box is unticked, nothing is added, the description turns into a prompt and
			// the page stays.
			if (config.OutputFormats.Count == 0)
			{
				Description.Text = "Tick at least one output format, then select Next.";
				e.Cancel = true;
				return;
			}
			config.IndexFileName = DefaultFileNameBox.Text.Trim();
			// A name with no entry, such as empty text when nothing is selected, maps to ""
			// through Lookup and not to null.
			config.OutputLanguage = lang_to_cult[LanguageBox.Text] as string;
			config.ColorScheme = ColorScheme.FromName(ColorSchemeBox.Text);
		}

		/// <summary>
		/// A table that gives "" for a key it lacks, or for no key.
		/// </summary>
		private class Lookup : Hashtable
		{
			public override object this[object key]
			{
				// Hashtable's own indexer gives null for a missing key and throws for a null key;
				// this gives "" in both cases, so an as-string cast of a missing entry yields "".
				get { return key == null || !ContainsKey(key) ? "" : base[key]; }
				set { base[key] = value; }
			}
		}
	}
}
