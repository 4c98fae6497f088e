/*
 * Builds the PowerPoint page of the options step: the shared format boxes from the base class,
 * plus five slide picture sizes, a preferred size, and switches for speaker and review notes. The
 * constructor lays out the controls and ties the size boxes by index to the parallel Resolutions
 * and ResolutionDefaults arrays. It then fills every control from registry values whose names
 * start with Pp. ConfigureOutputFormats turns the ticked boxes into GfxConstants settings and the
 * config's output list. The save button writes the same names back, and restore deletes them so
 * the next load falls back to the built-in defaults.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace OfficeExportWizardAddin {
	/// <summary>
	/// The publishing options of a presentation: the text formats, the handout, pictures of the
	/// slides in the sizes of GfxConstants with a preferred one, speaker notes and review notes.
	/// </summary>
	internal class SelectOptionsStepPowerPoint : SelectOptionsStep {
		private System.Windows.Forms.CheckBox Res320CheckBox;
		private System.Windows.Forms.CheckBox Res640CheckBox;
		private System.Windows.Forms.CheckBox Res800CheckBox;
		private System.Windows.Forms.CheckBox Res1024CheckBox;
		private System.Windows.Forms.CheckBox Res1280CheckBox;
		private System.Windows.Forms.Label PreferredResolutionLabel;
		private System.Windows.Forms.ComboBox PreferredResolutionBox;
		private System.Windows.Forms.CheckBox SpeakerNotesCheckBox;
		private System.Windows.Forms.CheckBox ReviewNotesCheckBox;

		// the slide picture sizes, as GfxConstants names them, with their check boxes and registry values
		private static readonly string[] Resolutions = { "320x240", "640x480", "800x600", "1024x768", "1280x1024" };
		/// <summary>
		/// Default ticks for a size with no stored value, index for index with Resolutions, so only
		/// 640x480 and 800x600 start ticked.
		/// </summary>
		private static readonly int[] ResolutionDefaults = { 0, 1, 1, 0, 0 };
		private CheckBox[] ResolutionBoxes;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		internal SelectOptionsStepPowerPoint() {
			InitializeComponent();
			// Must run after InitializeComponent, which creates the boxes, and must keep the order
			// of Resolutions, since loading and saving pair the two arrays by index.
			ResolutionBoxes = new CheckBox[] { Res320CheckBox, Res640CheckBox, Res800CheckBox, Res1024CheckBox, Res1280CheckBox };
			PreferredResolutionBox.Items.AddRange(Resolutions);
			// Runs last because it needs ResolutionBoxes and the combo items filled above.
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
			this.Res320CheckBox = new System.Windows.Forms.CheckBox();
			this.Res640CheckBox = new System.Windows.Forms.CheckBox();
			this.Res800CheckBox = new System.Windows.Forms.CheckBox();
			this.Res1024CheckBox = new System.Windows.Forms.CheckBox();
			this.Res1280CheckBox = new System.Windows.Forms.CheckBox();
			this.PreferredResolutionLabel = new System.Windows.Forms.Label();
			this.PreferredResolutionBox = new System.Windows.Forms.ComboBox();
			this.SpeakerNotesCheckBox = new System.Windows.Forms.CheckBox();
			this.ReviewNotesCheckBox = new System.Windows.Forms.CheckBox();
			this.OutputGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// OutputGroup
			// 
			this.OutputGroup.Controls.Add(this.Res320CheckBox);
			this.OutputGroup.Controls.Add(this.Res640CheckBox);
			this.OutputGroup.Controls.Add(this.Res800CheckBox);
			this.OutputGroup.Controls.Add(this.Res1024CheckBox);
			this.OutputGroup.Controls.Add(this.Res1280CheckBox);
			this.OutputGroup.Size = new System.Drawing.Size(280, 224);
			// 
			// GraphicalCheckBox
			// 
			this.GraphicalCheckBox.CheckedChanged += new System.EventHandler(this.GraphicalCheckBox_CheckedChanged);
			// 
			// Res320CheckBox
			// 
			this.Res320CheckBox.Location = new System.Drawing.Point(24, 140);
			this.Res320CheckBox.Name = "Res320CheckBox";
			this.Res320CheckBox.Size = new System.Drawing.Size(112, 24);
			this.Res320CheckBox.TabIndex = 5;
			this.Res320CheckBox.Text = "320 x 240";
			// 
			// Res640CheckBox
			// 
			this.Res640CheckBox.Location = new System.Drawing.Point(144, 140);
			this.Res640CheckBox.Name = "Res640CheckBox";
			this.Res640CheckBox.Size = new System.Drawing.Size(112, 24);
			this.Res640CheckBox.TabIndex = 6;
			this.Res640CheckBox.Text = "640 x 480";
			// 
			// Res800CheckBox
			// 
			this.Res800CheckBox.Location = new System.Drawing.Point(24, 164);
			this.Res800CheckBox.Name = "Res800CheckBox";
			this.Res800CheckBox.Size = new System.Drawing.Size(112, 24);
			this.Res800CheckBox.TabIndex = 7;
			this.Res800CheckBox.Text = "800 x 600";
			// 
			// Res1024CheckBox
			// 
			this.Res1024CheckBox.Location = new System.Drawing.Point(144, 164);
			this.Res1024CheckBox.Name = "Res1024CheckBox";
			this.Res1024CheckBox.Size = new System.Drawing.Size(112, 24);
			this.Res1024CheckBox.TabIndex = 8;
			this.Res1024CheckBox.Text = "1024 x 768";
			// 
			// Res1280CheckBox
			// 
			this.Res1280CheckBox.Location = new System.Drawing.Point(24, 188);
			this.Res1280CheckBox.Name = "Res1280CheckBox";
			this.Res1280CheckBox.Size = new System.Drawing.Size(112, 24);
			this.Res1280CheckBox.TabIndex = 9;
			this.Res1280CheckBox.Text = "1280 x 1024";
			// 
			// SpeakerNotesCheckBox
			// 
			this.SpeakerNotesCheckBox.Location = new System.Drawing.Point(296, 152);
			this.SpeakerNotesCheckBox.Name = "SpeakerNotesCheckBox";
			this.SpeakerNotesCheckBox.Size = new System.Drawing.Size(296, 24);
			this.SpeakerNotesCheckBox.TabIndex = 10;
			this.SpeakerNotesCheckBox.Text = "Include s&peaker notes";
			// 
			// ReviewNotesCheckBox
			// 
			this.ReviewNotesCheckBox.Location = new System.Drawing.Point(296, 176);
			this.ReviewNotesCheckBox.Name = "ReviewNotesCheckBox";
			this.ReviewNotesCheckBox.Size = new System.Drawing.Size(296, 24);
			this.ReviewNotesCheckBox.TabIndex = 11;
			this.ReviewNotesCheckBox.Text = "Include re&view notes (comments)";
			// 
			// PreferredResolutionLabel
			// 
			this.PreferredResolutionLabel.Location = new System.Drawing.Point(296, 208);
			this.PreferredResolutionLabel.Name = "PreferredResolutionLabel";
			this.PreferredResolutionLabel.Size = new System.Drawing.Size(120, 20);
			this.PreferredResolutionLabel.TabIndex = 12;
			this.PreferredResolutionLabel.Text = "Preferred slide si&ze:";
			this.PreferredResolutionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// PreferredResolutionBox
			// 
			this.PreferredResolutionBox.AccessibleName = "Preferred slide picture size";
			this.PreferredResolutionBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.PreferredResolutionBox.Location = new System.Drawing.Point(424, 208);
			this.PreferredResolutionBox.Name = "PreferredResolutionBox";
			this.PreferredResolutionBox.Size = new System.Drawing.Size(168, 21);
			this.PreferredResolutionBox.TabIndex = 13;
			// 
			// registry_button
			// 
			this.registry_button.Click += new System.EventHandler(this.registry_button_Click);
			// 
			// RestoreDefaults
			// 
			this.RestoreDefaults.Click += new System.EventHandler(this.RestoreDefaults_Click);
			// 
			// SelectOptionsStepPowerPoint
			// 
			this.Controls.Add(this.PreferredResolutionBox);
			this.Controls.Add(this.PreferredResolutionLabel);
			this.Controls.Add(this.ReviewNotesCheckBox);
			this.Controls.Add(this.SpeakerNotesCheckBox);
			this.Name = "SelectOptionsStepPowerPoint";
			this.OutputGroup.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		override protected void ConfigureOutputFormats() {
			bool gfx = GraphicalCheckBox.Checked;
			// Sizes go in as off whenever the graphical box is unticked, whatever their own boxes
			// show, because a disabled check box keeps its Checked state.
			GfxConstants.InitConstants(TextOnlyCheckBox.Checked, TextMostlyCheckBox.Checked, HandoutCheckBox.Checked, OutlineCheckBox.Checked,
				gfx && Res320CheckBox.Checked, gfx && Res640CheckBox.Checked, gfx && Res800CheckBox.Checked, gfx && Res1024CheckBox.Checked, gfx && Res1280CheckBox.Checked);

			OfficeExportConfig config = ((OfficeExportBaseWizard)Wizard).Config;
			if (TextOnlyCheckBox.Checked) {
				config.OutputFormats.Add(GfxConstants.textOnly);
			}
			if (TextMostlyCheckBox.Checked) {
				config.OutputFormats.Add(GfxConstants.textMostly);
			}
			if (HandoutCheckBox.Checked) {
				config.OutputFormats.Add(GfxConstants.handout);
			}
			if (OutlineCheckBox.Checked) {
				config.OutputFormats.Add(GfxConstants.outline);
			}
			// the slide pictures; the preferred size, or else the smallest ticked, is the one the text pages link to
			GraphicOutputFormat[] gfxFormats = { GfxConstants.gfx320x240, GfxConstants.gfx640x480,
				GfxConstants.gfx800x600, GfxConstants.gfx1024x768, GfxConstants.gfx1280x1024 };
			// Example: 640x480 and 800x600 are ticked, the preferred size is 800x600, and no
			// preferred format is set yet. 640x480 is taken first because the preferred format is
			// still null. Then 800x600 replaces it, since its Name equals the box text.
			foreach (GraphicOutputFormat fmt in gfxFormats) {
				// Null entries are skipped, so they neither join the output list nor become the
				// preferred format.
				if (fmt == null)
					continue;
				config.OutputFormats.Add(fmt);
				if (config.PreferredGraphicOutputFormat == null || fmt.Name == PreferredResolutionBox.Text)
					config.PreferredGraphicOutputFormat = fmt;
			}
			// The preferred format chosen by the loop is handed back to GfxConstants only after
			// every size has been seen.
			GfxConstants.DefaultGfxFormat(config.PreferredGraphicOutputFormat);

			config.IncludeSpeakerNotes = SpeakerNotesCheckBox.Checked;
			config.IncludeReviewNotes = ReviewNotesCheckBox.Checked;
		}

		private void GraphicalCheckBox_CheckedChanged(object sender, System.EventArgs e) {
			foreach (CheckBox box in ResolutionBoxes)
				box.Enabled = GraphicalCheckBox.Checked;
			PreferredResolutionBox.Enabled = GraphicalCheckBox.Checked;
		}

		private void LoadFromRegistry() {
			// Each stored flag is read as an int and counts as on only when it equals 1; the
			// second argument is used when the value is absent.
			TextOnlyCheckBox.Checked = ((int)key.GetValue("PpTextOnly", 1) == 1);
			TextMostlyCheckBox.Checked = ((int)key.GetValue("PpTextMostly", 1) == 1);
			HandoutCheckBox.Checked = ((int)key.GetValue("PpHandout", 1) == 1);
			OutlineCheckBox.Checked = ((int)key.GetValue("PpOutline", 1) == 1);
			GraphicalCheckBox.Checked = ((int)key.GetValue("PpGraphical", 1) == 1);
			for (int i = 0; i < Resolutions.Length; i++)
				ResolutionBoxes[i].Checked = ((int)key.GetValue("Pp" + Resolutions[i], ResolutionDefaults[i]) == 1);
			PreferredResolutionBox.Text = key.GetValue("PpPreferredResolution", "800x600") as string;
			SpeakerNotesCheckBox.Checked = ((int)key.GetValue("PpSpeakerNotes", 1) == 1);
			ReviewNotesCheckBox.Checked = ((int)key.GetValue("PpReviewNotes", 0) == 1);
			DefaultFileNameBox.Text = key.GetValue("PpDefaultFileName", "index.html") as string;
			// The stored value is a two-letter culture code, by default the current culture's, and
			// is mapped to the language name shown in the box; lang_to_cult does the reverse when
			// saving.
			LanguageBox.Text = cult_to_lang[key.GetValue("PpOutputLanguage", System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName) as string] as string;
			ColorSchemeBox.Text = key.GetValue("PpColorScheme", "(Default)") as string;
			// Called by hand because setting Checked raises CheckedChanged only when the value
			// changes, so a graphical box that stays unticked would otherwise leave the size
			// controls enabled.
			GraphicalCheckBox_CheckedChanged(this, EventArgs.Empty);
		}

		private void registry_button_Click(object sender, System.EventArgs e) {
			// Flags are stored as 1 or 0, the form LoadFromRegistry reads back.
			key.SetValue("PpTextOnly", this.TextOnlyCheckBox.Checked ? 1 : 0);
			key.SetValue("PpTextMostly", this.TextMostlyCheckBox.Checked ? 1 : 0);
			key.SetValue("PpHandout", this.HandoutCheckBox.Checked ? 1 : 0);
			key.SetValue("PpOutline", this.OutlineCheckBox.Checked ? 1 : 0);
			key.SetValue("PpGraphical", this.GraphicalCheckBox.Checked ? 1 : 0);
			for (int i = 0; i < Resolutions.Length; i++)
				key.SetValue("Pp" + Resolutions[i], ResolutionBoxes[i].Checked ? 1 : 0);
			key.SetValue("PpPreferredResolution", this.PreferredResolutionBox.Text);
			key.SetValue("PpSpeakerNotes", this.SpeakerNotesCheckBox.Checked ? 1 : 0);
			key.SetValue("PpReviewNotes", this.ReviewNotesCheckBox.Checked ? 1 : 0);
			key.SetValue("PpDefaultFileName", this.DefaultFileNameBox.Text);
			key.SetValue("PpOutputLanguage", lang_to_cult[this.LanguageBox.Text] as string);
			key.SetValue("PpColorScheme", this.ColorSchemeBox.Text);
			ConfirmSettingsSaved();
		}

		private void RestoreDefaults_Click(object sender, System.EventArgs e) {
			// Passing false as the second argument skips names that are not stored instead of
			// throwing. This list and the size loop below must together cover every name written
			// in registry_button_Click.
			foreach (string name in new string[] { "PpTextOnly", "PpTextMostly", "PpHandout", "PpOutline", "PpGraphical",
				"PpPreferredResolution", "PpSpeakerNotes", "PpReviewNotes", "PpDefaultFileName", "PpOutputLanguage", "PpColorScheme" })
				key.DeleteValue(name, false);
			foreach (string res in Resolutions)
				key.DeleteValue("Pp" + res, false);
			// Reloading once the values are gone makes every control take its built-in default.
			LoadFromRegistry();
			ConfirmSettingsRestored();
		}
	}
}
