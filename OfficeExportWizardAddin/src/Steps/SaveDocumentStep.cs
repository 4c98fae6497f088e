/*
 * Drives the wizard step where the user picks a save method (disk, ZIP or WebDAV) and a location,
 * then writes the whole HTML export when Next is pressed. The three radio buttons swap which
 * SaveStrategy instance is current, and SetupButtons asks that strategy whether Next may be
 * enabled. On validation, the step loads localized output strings and creates the save area with
 * Begin. It then runs the document's XSLT transforms into streams from the strategy, renders slide
 * images and CSS files, and copies the temporary working directory into the output. Commit then
 * returns the final URL. Any exception resets the strategy and cancels the step, so the wizard
 * stays on this page.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.ComponentModel;
using System.Resources;
using System.Xml.Xsl;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;
using Microsoft;
using WPW;
using WPW.IO;
using WPW.IO.Exceptions;
using WPW.UI.Doodads;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// Wizard page that turns the already processed document into a set of HTML pages, images and
	/// style sheets through the currently selected SaveStrategy.
	/// </summary>
	internal class SaveDocumentStep : OfficeExportBaseStep
	{
		private System.Windows.Forms.Button ChangeFileLocationButton;
		private System.Windows.Forms.TextBox FileLocationTextBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton DiskRadio;
		private System.Windows.Forms.RadioButton ZipRadio;
		private System.Windows.Forms.RadioButton WebDavRadio;
		/// <summary>
		/// The strategy currently in use; it always points at one of the three instances below and
		/// is replaced only by the radio button handlers.
		/// </summary>
		private SaveStrategy save_strategy;
		/// <summary>
		/// One instance per save method is kept for the life of the step, so a location chosen for
		/// one method is still there if the user switches away and back.
		/// </summary>
		private SaveStrategy disk, zip, webdav;
		/// <summary>
		/// Assigned by SetupResources during validation; res and AddOutputStrings read it, so they
		/// must not run before SetupResources has succeeded.
		/// </summary>
		private System.Resources.ResourceManager resources;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Builds the controls, then creates the three strategies; the WebDAV one gets this control
		/// and the configured SSL directory.
		/// </summary>
		internal SaveDocumentStep()
		{
			//
			// Required for Windows Form Designer support
			//

			InitializeComponent();
			disk = new DiskSaveStrategy();
			zip = new ZipSaveStrategy();
			webdav = new WebSaveStrategy( this, OfficeExportConfig.SSLDirectory );

			// Disk is the starting strategy, matching DiskRadio being checked by default in
			// InitializeComponent.
			save_strategy = disk;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are disposed only on an explicit Dispose call, not from a
			// finalizer, before the base class cleans up.
			if( disposing )
			{
				if (components != null) 
				{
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
			this.ChangeFileLocationButton = new System.Windows.Forms.Button();
			this.FileLocationTextBox = new System.Windows.Forms.TextBox();
			this.DiskRadio = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.ZipRadio = new System.Windows.Forms.RadioButton();
			this.WebDavRadio = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// Description
			// 
			this.Description.Name = "Description";
			this.Description.Text = "Select a save method and a location in which to save, then select Next to save. A new directory will be created with the name you provide.";
			// 
			// ChangeFileLocationButton
			// 
			this.ChangeFileLocationButton.AccessibleDescription = "Change save location";
			this.ChangeFileLocationButton.AccessibleName = "Change save location";
			this.ChangeFileLocationButton.Location = new System.Drawing.Point(472, 192);
			this.ChangeFileLocationButton.Name = "ChangeFileLocationButton";
			this.ChangeFileLocationButton.Size = new System.Drawing.Size(88, 24);
			this.ChangeFileLocationButton.TabIndex = 6;
			this.ChangeFileLocationButton.Text = "Change...";
			this.ChangeFileLocationButton.Click += new System.EventHandler(this.ChangeFileLocationButton_Click);
			// 
			// FileLocationTextBox
			// 
			this.FileLocationTextBox.AccessibleDescription = "Current save location";
			this.FileLocationTextBox.AccessibleName = "Current save location";
			this.FileLocationTextBox.Location = new System.Drawing.Point(104, 192);
			this.FileLocationTextBox.Name = "FileLocationTextBox";
			this.FileLocationTextBox.ReadOnly = true;
			this.FileLocationTextBox.Size = new System.Drawing.Size(360, 20);
			this.FileLocationTextBox.TabIndex = 5;
			this.FileLocationTextBox.Text = "";
			this.FileLocationTextBox.TextChanged += new System.EventHandler(this.FileLocationTextBox_TextChanged);
			// 
			// DiskRadio
			// 
			this.DiskRadio.AccessibleDescription = "Save to Disk";
			this.DiskRadio.AccessibleName = "Save to Disk";
			this.DiskRadio.Checked = true;
			this.DiskRadio.Location = new System.Drawing.Point(16, 80);
			this.DiskRadio.Name = "DiskRadio";
			this.DiskRadio.TabIndex = 1;
			this.DiskRadio.TabStop = true;
			this.DiskRadio.Text = "Save to disk";
			this.DiskRadio.CheckedChanged += new System.EventHandler(this.DiskRadio_CheckedChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(40, 192);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 23);
			this.label1.TabIndex = 4;
			this.label1.Text = "Location:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ZipRadio
			// 
			this.ZipRadio.AccessibleDescription = "Save to ZIP file";
			this.ZipRadio.AccessibleName = "Save to ZIP file";
			this.ZipRadio.Location = new System.Drawing.Point(16, 104);
			this.ZipRadio.Name = "ZipRadio";
			this.ZipRadio.TabIndex = 2;
			this.ZipRadio.Text = "Save to ZIP file";
			this.ZipRadio.CheckedChanged += new System.EventHandler(this.ZipRadio_CheckedChanged);
			// 
			// WebDavRadio
			// 
			this.WebDavRadio.AccessibleDescription = "Save to WebDAV directory";
			this.WebDavRadio.AccessibleName = "Save to WebDAV directory";
			this.WebDavRadio.Location = new System.Drawing.Point(16, 128);
			this.WebDavRadio.Name = "WebDavRadio";
			this.WebDavRadio.Size = new System.Drawing.Size(184, 24);
			this.WebDavRadio.TabIndex = 3;
			this.WebDavRadio.Text = "Save to WebDAV directory";
			this.WebDavRadio.CheckedChanged += new System.EventHandler(this.WebDavRadio_CheckedChanged);
			// 
			// SaveDocumentStep
			// 
			this.Controls.Add(this.WebDavRadio);
			this.Controls.Add(this.ZipRadio);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.DiskRadio);
			this.Controls.Add(this.ChangeFileLocationButton);
			this.Controls.Add(this.FileLocationTextBox);
			this.Name = "SaveDocumentStep";
			this.StepTitle = "Save Output";
			this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.SaveDocumentStep_ValidateStep);
			this.ShowStep += new System.EventHandler(this.SaveDocumentStep_ShowStep);
			this.Controls.SetChildIndex(this.FileLocationTextBox, 0);
			this.Controls.SetChildIndex(this.ChangeFileLocationButton, 0);
			this.Controls.SetChildIndex(this.DiskRadio, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.ZipRadio, 0);
			this.Controls.SetChildIndex(this.WebDavRadio, 0);
			this.Controls.SetChildIndex(this.Description, 0);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Lets the current strategy pick a new location; it may throw SaveAbortedException, whose
		/// text and caption are shown instead of the location being updated.
		/// </summary>
		private void ChangeFileLocationButton_Click(object sender, System.EventArgs ea)
		{
			try
			{
				save_strategy.ChangeLocation();
				// The box is refreshed from the strategy rather than from user input, because
				// ChangeLocation sets the strategy's own Location.
				FileLocationTextBox.Text = save_strategy.Location;
			}
			catch(SaveAbortedException e)
			{
				MessageBox.Show( e.Text, e.Caption );
			}
			finally
			{
				// Runs whether or not the change succeeded, so Next reflects the strategy's state
				// after the attempt.
				SetupButtons();
			}
		}

		/// <summary>
		/// Handler for Next: performs the entire export, and sets e.Cancel to keep the wizard on
		/// this step when validation fails or any exception is raised.
		/// </summary>
		private void SaveDocumentStep_ValidateStep (object sender, System.ComponentModel.CancelEventArgs e)
		{
			ProgressDialog progress = null;
			try
			{
				// Both navigation buttons are disabled while saving; the failure paths re-enable
				// them through SetupButtons.
				Wizard.NextEnabled = Wizard.BackEnabled = false;
				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
				// Validate is called here with false, while SetupButtons passes true; anything
				// other than OK stops the save before Begin is called.
				if ( save_strategy.Validate( FileLocationTextBox.Text, false ) != StrategyStatus.OK )
				{
					e.Cancel = true;
					SetupButtons();
					System.Windows.Forms.Cursor.Current = Cursors.Default;
					return;
				}

				OfficeExportBaseWizard wizard = Wizard as OfficeExportBaseWizard;
				if ( wizard == null ) return;	// In principle, this could never happen.

				// Must come before the first AddOutputStrings call, which reads the resources
				// field this sets.
				SetupResources( wizard.Config.OutputLanguage );

				// Set up the save area.
				save_strategy.Begin();

				// Set up the common directories, and entities, beforehand.
				string	textonlydir = wizard.Config.OutputFormats["TextOnly"] == null ? ""
					: wizard.Config.OutputFormats["TextOnly"].FormatDirectory;
				string	textmostlydir = wizard.Config.OutputFormats["TextMostly"] == null ? ""
					: wizard.Config.OutputFormats["TextMostly"].FormatDirectory;
				string	graphicsdir = wizard.Config.PreferredGraphicOutputFormat == null ? ""
					: wizard.Config.PreferredGraphicOutputFormat.FormatDirectory;
				string	outlinedir = wizard.Config.OutputFormats["Outline"] == null ? ""
					: wizard.Config.OutputFormats["Outline"].FormatDirectory;
				string	handoutdir = wizard.Config.OutputFormats["Handout"] == null ? ""
					: wizard.Config.OutputFormats["Handout"].FormatDirectory;

				// Each directory parameter is an empty string when the matching format is not
				// configured, so the stylesheet gets a value for every name.
				XsltArgumentList args = new XsltArgumentList();
				args.AddParam( "GraphicsDirectory", "", graphicsdir );
				args.AddParam( "TextOnlyDirectory", "", textonlydir);
				args.AddParam( "TextMostlyDirectory", "", textmostlydir );
				args.AddParam( "OutlineDirectory", "", outlinedir );
				args.AddParam( "HandoutDirectory", "", handoutdir );
				args.AddParam( "MainDir", "", "." );
				args.AddParam( "IndexFileName", "", wizard.Config.IndexFileName );
				AddOutputStrings( args );

				// Writes the top-level index with MainDir ".", meaning the format directories sit
				// beside it.
				wizard.TheDocument.Transform(Transforms.ProcessedToIntroIndex, args, save_strategy.CreateStream( wizard.Config.IndexFileName ));
				// Disk saves get a second copy of the intro index one level up. For a location
				// "C:\out\talk.html", MainDir becomes "talk_files" and the stream name becomes
				// "..\talk.html", so links from that copy point into the talk_files directory.
				if ( save_strategy is DiskSaveStrategy )
				{
					args.RemoveParam("MainDir","");
					args.AddParam("MainDir","",Path.GetFileNameWithoutExtension(save_strategy.Location) + "_files");
					wizard.TheDocument.Transform(Transforms.ProcessedToIntroIndex, args, save_strategy.CreateStream(Path.Combine("..", Path.GetFileName(save_strategy.Location)) ));
				}

			// Every format with HasIndex gets its own index page inside its format directory; a
			// fresh argument list keeps the intro index's directory parameters out of it.
			foreach ( OutputFormat ofmt in wizard.Config.OutputFormats )
			{
				if ( ofmt.HasIndex )
				{
					args = new XsltArgumentList();
					args.AddParam( "IndexFileName", "", wizard.Config.IndexFileName );
					AddOutputStrings( args );

					wizard.TheDocument.Transform(Transforms.ProcessedToIndex, args, save_strategy.CreateStream(
						Path.Combine(ofmt.FormatDirectory,wizard.Config.IndexFileName)));
				}
			}
				// Produce screenshots.
				
				if ( wizard.TheDocument is Presentation )
				{
					// Counts slides from 1 as they are enumerated, giving image names slide1.png,
					// slide2.png and so on.
					int currslide = 0;

					// The cast assumes a presentation document is always paired with a PowerPoint
					// app wrapper; any other wrapper throws and falls into the general catch.
					PowerPointAppWrapper	appwrapper = (PowerPointAppWrapper) wizard.AppWrapper;

					// For each graphic format, a plain white PNG of that format's width and height
					// is written to its folder in the temporary working directory as
					// blankslide.png; it reaches the output through the copy loops near the end.
					foreach ( OutputFormat ofmt in wizard.Config.OutputFormats )
					{
						GraphicOutputFormat	gfmt = ofmt as GraphicOutputFormat;
						if ( gfmt != null )
						{
							string	dirname = Path.Combine(wizard.Config.TemporaryWorkingDirectory.FullName, gfmt.FormatDirectory);
							if (!Directory.Exists(dirname))
								Directory.CreateDirectory(dirname);
							
							Bitmap	b = new Bitmap(gfmt.Width, gfmt.Height);
							Graphics	g = Graphics.FromImage(b);
							
							g.Clear(System.Drawing.Color.White);
							
							b.Save(Path.Combine(dirname, "blankslide.png"), System.Drawing.Imaging.ImageFormat.Png);
							g.Dispose();
							b.Dispose();
						}
					}

					// Exports images from the live PowerPoint slides, not from the processed
					// document, so the two are matched only by position.
					foreach ( PowerPoint.Slide slide in appwrapper.ActivePowerPointDocument.PowerPointDocumentObject.Slides )
					{
						currslide++;
						if (currslide > wizard.TheDocument.Count) break;	// the slides the wizard took (an unregistered copy takes five)
						
						// Comment shapes are hidden before the export so that review comments do
						// not appear in the slide images.
						if (!wizard.Config.IncludeReviewNotes)
							foreach ( PowerPoint.Shape shape in slide.Shapes )
								if ( shape.Type == Office.MsoShapeType.msoComment )
									shape.Visible = Office.MsoTriState.msoFalse;
						
						// One PNG per slide is written for every graphic format, each at that
						// format's size, into the temporary working directory and not through the
						// save strategy.
						foreach ( OutputFormat ofmt in wizard.Config.OutputFormats )
						{
							GraphicOutputFormat	gfmt = ofmt as GraphicOutputFormat;
							if ( gfmt != null )
							{
								string	dirname = Path.Combine(wizard.Config.TemporaryWorkingDirectory.FullName, gfmt.FormatDirectory);
								if (!Directory.Exists(dirname))
										Directory.CreateDirectory(dirname);
									
								slide.Export (Path.Combine(dirname, "slide" + currslide.ToString() + ".png"), "png", gfmt.Width, gfmt.Height);
							}
						}
						
						// Makes every comment shape visible again after export, whatever the
						// IncludeReviewNotes setting was.
						foreach ( PowerPoint.Shape shape in slide.Shapes )
							if ( shape.Type == Office.MsoShapeType.msoComment )
								shape.Visible = Office.MsoTriState.msoTrue;
						// Pumps pending window messages between slides so the UI keeps repainting
						// during a long export.
						Application.DoEvents();
					}

					// Second pass over formats writes the HTML: formats with an index get one page
					// per slide, others get one page under the index file name.
					foreach ( OutputFormat ofmt in wizard.Config.OutputFormats )
					{
						if ( ofmt.HasIndex )
						{
								// Builds the navigation names for each slide. With 3 slides, slide
								// 1 gets previous "", next "slide2", last "slide3"; slide 3 gets
								// previous "slide2", next "" and last "slide3".
								for (int i = 0; i < wizard.TheDocument.Count; i++)
								{
									// Each item is assumed to be a Slide; an item of another type
									// gives null here and an exception on the next line.
									Slide olSlide = wizard.TheDocument[i] as Slide;
									string thisslide = "slide" + olSlide.SlideNum;
									int    prevslide = olSlide.SlideNum - 1;
									int    nextslide = olSlide.SlideNum + 1;
									int    lastslide = wizard.TheDocument.Count;
									string prevslidename = "";
									string nextslidename = "";
									string lastslidename = "";
									if (prevslide > 0)                             prevslidename = "slide"+prevslide;
									if (nextslide <= wizard.TheDocument.Count) nextslidename = "slide"+nextslide;
									if (lastslide > 0)                             lastslidename = "slide"+lastslide;

									string dir = Path.Combine(ofmt.FormatDirectory, thisslide+".html");

									graphicsdir = wizard.Config.PreferredGraphicOutputFormat == null ? ""
										: wizard.Config.PreferredGraphicOutputFormat.FormatDirectory;

									args = new XsltArgumentList();
									args.AddParam( "SlideNumberToRender", "", olSlide.SlideNum.ToString() );
									args.AddParam( "ThisPageName", "", thisslide );
									args.AddParam( "PreviousPageName", "", prevslidename );
									args.AddParam( "NextPageName", "", nextslidename );
									args.AddParam( "LastPageName", "", lastslidename );
									args.AddParam( "GraphicsDirectory", "", graphicsdir );
									args.AddParam( "IndexFileName", "", wizard.Config.IndexFileName );
									args.AddParam( "IncludeSpeakerNotes", "", (wizard.Config.IncludeSpeakerNotes?"TRUE":"") );
									args.AddParam( "OmitReviewNotes", "", (wizard.Config.IncludeReviewNotes?"wrong":"true") );

									// Non-graphic formats take their sibling directories from
									// themselves; graphic formats also pass the directories of
									// their lower- and higher-resolution neighbours so pages can
									// offer zoom links, with "" when a neighbour is missing.
									GraphicOutputFormat gfmt = ofmt as GraphicOutputFormat;
									if ( gfmt == null )
									{
										textonlydir = ofmt.OtherOutputFormats["TextOnly"] == null ? ""
											: ofmt.OtherOutputFormats["TextOnly"].FormatDirectory;
										textmostlydir = ofmt.OtherOutputFormats["TextMostly"] == null ? ""
											: ofmt.OtherOutputFormats["TextMostly"].FormatDirectory;
										outlinedir = ofmt.OtherOutputFormats["Outline"] == null ? ""
											: ofmt.OtherOutputFormats["Outline"].FormatDirectory;
										handoutdir = ofmt.OtherOutputFormats["Handout"] == null ? ""
											: ofmt.OtherOutputFormats["Handout"].FormatDirectory;
									}
									else
									{
										textonlydir = gfmt.OtherOutputFormats["TextOnly"] == null ? ""
											: gfmt.OtherOutputFormats["TextOnly"].FormatDirectory;
										textmostlydir = gfmt.OtherOutputFormats["TextMostly"] == null ? ""
											: gfmt.OtherOutputFormats["TextMostly"].FormatDirectory;
										outlinedir = gfmt.OtherOutputFormats["Outline"] == null ? ""
											: gfmt.OtherOutputFormats["Outline"].FormatDirectory;
										handoutdir = gfmt.OtherOutputFormats["Handout"] == null ? ""
											: gfmt.OtherOutputFormats["Handout"].FormatDirectory;

										string		loresdir =
											gfmt.LowerResolutionGraphicOutputFormat == null ? ""
											: gfmt.LowerResolutionGraphicOutputFormat.FormatDirectory;
										string		hiresdir =
											gfmt.HigherResolutionGraphicOutputFormat == null ? ""
											: gfmt.HigherResolutionGraphicOutputFormat.FormatDirectory;
										
										args.AddParam( "LowerResolutionDirectory", "", loresdir );
										args.AddParam( "HigherResolutionDirectory", "", hiresdir );
									}

									args.AddParam( "TextOnlyDirectory", "", textonlydir );
									args.AddParam( "TextMostlyDirectory", "", textmostlydir );
									args.AddParam( "OutlineDirectory", "", outlinedir );
									args.AddParam( "HandoutDirectory", "", handoutdir );
									AddOutputStrings( args );

									wizard.TheDocument.Transform(ofmt.Stylesheet, args, save_strategy.CreateStream(dir));
								}
						}
						else
						{
							// Formats without per-slide pages produce a single page named after
							// the index file, placed in the format's directory.
							string	indexname = wizard.Config.IndexFileName;
							string	dirname = Path.Combine(ofmt.FormatDirectory, indexname);

							// Output the presentation title slide.
							graphicsdir = wizard.Config.PreferredGraphicOutputFormat == null ? ""
								: wizard.Config.PreferredGraphicOutputFormat.FormatDirectory;

							args = new XsltArgumentList();
							string	imageloc = "";
							// A zero-size placeholder is the starting point, so the widest graphic
							// format wins; with no graphic formats, ImageLocation is the
							// placeholder's directory.
							GraphicOutputFormat biggestgraphicformat = new GraphicOutputFormat( "", Transforms.ProcessedToImage, "", 0, 0 );
							foreach ( OutputFormat graphicoutfmt in wizard.Config.OutputFormats )
							{
								GraphicOutputFormat g = graphicoutfmt as GraphicOutputFormat;
								if ( g != null )
									if ( g.Width > biggestgraphicformat.Width )
										biggestgraphicformat = g;
							}
							imageloc = biggestgraphicformat.FormatDirectory;
							args.AddParam( "ImageLocation", "", imageloc );
							args.AddParam( "ThisPageName", "", indexname );
							args.AddParam( "GraphicsDirectory", "", graphicsdir );
							args.AddParam( "IndexFileName", "", wizard.Config.IndexFileName );
							args.AddParam( "IncludeSpeakerNotes", "", (wizard.Config.IncludeSpeakerNotes?"TRUE":"") );
							args.AddParam( "OmitReviewNotes", "", (wizard.Config.IncludeReviewNotes?"wrong":"true") );

							GraphicOutputFormat gfmt = ofmt as GraphicOutputFormat;
							if ( gfmt == null )
							{
								textonlydir = ofmt.OtherOutputFormats["TextOnly"] == null ? ""
									: ofmt.OtherOutputFormats["TextOnly"].FormatDirectory;
								textmostlydir = ofmt.OtherOutputFormats["TextMostly"] == null ? ""
									: ofmt.OtherOutputFormats["TextMostly"].FormatDirectory;
								outlinedir = ofmt.OtherOutputFormats["Outline"] == null ? ""
									: ofmt.OtherOutputFormats["Outline"].FormatDirectory;
								handoutdir = ofmt.OtherOutputFormats["Handout"] == null ? ""
									: ofmt.OtherOutputFormats["Handout"].FormatDirectory;
							}
							else
							{
								textonlydir = gfmt.OtherOutputFormats["TextOnly"] == null ? ""
									: gfmt.OtherOutputFormats["TextOnly"].FormatDirectory;
								textmostlydir = gfmt.OtherOutputFormats["TextMostly"] == null ? ""
									: gfmt.OtherOutputFormats["TextMostly"].FormatDirectory;
								outlinedir = gfmt.OtherOutputFormats["Outline"] == null ? ""
									: gfmt.OtherOutputFormats["Outline"].FormatDirectory;
								handoutdir = gfmt.OtherOutputFormats["Handout"] == null ? ""
									: gfmt.OtherOutputFormats["Handout"].FormatDirectory;

								string		loresdir =
									gfmt.LowerResolutionGraphicOutputFormat == null ? ""
									: gfmt.LowerResolutionGraphicOutputFormat.FormatDirectory;
								string		hiresdir =
									gfmt.HigherResolutionGraphicOutputFormat == null ? ""
									: gfmt.HigherResolutionGraphicOutputFormat.FormatDirectory;
										
								args.AddParam( "LowerResolutionDirectory", "", loresdir );
								args.AddParam( "HigherResolutionDirectory", "", hiresdir );
							}

							args.AddParam( "TextOnlyDirectory", "", textonlydir );
							args.AddParam( "TextMostlyDirectory", "", textmostlydir );
							args.AddParam( "OutlineDirectory", "", outlinedir );
							args.AddParam( "HandoutDirectory", "", handoutdir );
							AddOutputStrings( args );

							wizard.TheDocument.Transform(ofmt.Stylesheet, args, save_strategy.CreateStream(dirname));
						}
					
						Application.DoEvents();
					}
				}
				else if ( wizard.TheDocument is Spreadsheet )
				{
					// Each sheet is written once per output format as sheetN.html, where N is the
					// sheet's own SheetNum rather than the loop index.
					for (int i = 0; i < wizard.TheDocument.Count; i++)
					{
						Sheet sh = wizard.TheDocument[i] as Sheet;

						string	thissheet = "sheet"+sh.SheetNum;

						foreach ( OutputFormat ofmt in wizard.Config.OutputFormats )
						{
							string	dir = Path.Combine(ofmt.FormatDirectory, thissheet+".html");

							args = new XsltArgumentList();
							args.AddParam( "SheetNumberToRender", "", sh.SheetNum.ToString() );
							args.AddParam( "ThisPageName", "", thissheet );
							args.AddParam( "IndexFileName", "", wizard.Config.IndexFileName );
							args.AddParam( "IncludeIndices", "", wizard.Config.IncludeIndices );

							GraphicOutputFormat gfmt = ofmt as GraphicOutputFormat;
							// Only non-graphic formats recompute the two text directories; for a
							// graphic format the variables keep the last value they held, from an
							// earlier iteration or from the setup above.
							if ( gfmt == null )
							{
								textonlydir = ofmt.OtherOutputFormats["TextOnly"] == null ? ""
									: ofmt.OtherOutputFormats["TextOnly"].FormatDirectory;
								textmostlydir = ofmt.OtherOutputFormats["TextMostly"] == null ? ""
									: ofmt.OtherOutputFormats["TextMostly"].FormatDirectory;
							}

							args.AddParam( "TextOnlyDirectory", "", textonlydir );
							args.AddParam( "TextMostlyDirectory", "", textmostlydir );
							AddOutputStrings( args );

							wizard.TheDocument.Transform(ofmt.Stylesheet, args, save_strategy.CreateStream(dir));
						}
						Application.DoEvents();
					}
				}
				else if ( wizard.TheDocument is WordDocument )
				{
					// Word output: formats with an index get one page per section, named
					// documentN.html from the section number; the others get a single page under
					// the index file name.
					foreach ( OutputFormat ofmt in wizard.Config.OutputFormats )
					{
						if ( ofmt.HasIndex )
						{
							for (int i = 0; i < wizard.TheDocument.Count; i++)
							{
								Section		olsection = wizard.TheDocument[i] as Section;
						
								// Navigation names follow the same rule as slides: with 4
								// sections, section 1 gets previous "", next "document2" and last
								// "document4".
								int	prevsection = olsection.Number - 1;
								int	nextsection = olsection.Number + 1;
								int	lastsection = wizard.TheDocument.Count;
								string prevsectionname = "";
								string nextsectionname = "";
								string lastsectionname = "";
								if (prevsection > 0)                                   prevsectionname = "document"+prevsection;
								if (nextsection <= wizard.TheDocument.Count) nextsectionname = "document"+nextsection;
								if (lastsection > 0)                                   lastsectionname = "document"+lastsection;

								string	dir = Path.Combine(ofmt.FormatDirectory, "document"+olsection.Number+".html");

								// Only non-graphic formats write pages in this branch; a graphic
								// format passes through without a transform.
								GraphicOutputFormat gfmt = ofmt as GraphicOutputFormat;
								if ( gfmt == null )
								{
									textonlydir = ofmt.OtherOutputFormats["TextOnly"] == null ? ""
										: ofmt.OtherOutputFormats["TextOnly"].FormatDirectory;
									textmostlydir = ofmt.OtherOutputFormats["TextMostly"] == null ? ""
										: ofmt.OtherOutputFormats["TextMostly"].FormatDirectory;

									args = new XsltArgumentList();
									args.AddParam( "TextOnlyDirectory", "", textonlydir );
									args.AddParam( "TextMostlyDirectory", "", textmostlydir );
									// OutlineDirectory here reuses outlinedir as it was last set
									// earlier in this method; the Word branch does not recompute
									// it.
									args.AddParam( "OutlineDirectory", "", outlinedir );
									args.AddParam( "MainDir", "", "" );
									args.AddParam( "IndexFileName", "", wizard.Config.IndexFileName );
									args.AddParam( "ThisPageName", "", "document"+olsection.Number );
									args.AddParam( "SectionNumber", "", olsection.Number.ToString() );
									args.AddParam( "PreviousPageName", "", prevsectionname );
									args.AddParam( "NextPageName", "", nextsectionname );
									args.AddParam( "LastPageName", "", lastsectionname );
						
									AddOutputStrings( args );

									wizard.TheDocument.Transform(ofmt.Stylesheet, args, save_strategy.CreateStream(dir));
								}
								Application.DoEvents();
							}
						}
						else
						{
							string	dir = Path.Combine(ofmt.FormatDirectory, wizard.Config.IndexFileName);

							GraphicOutputFormat gfmt = ofmt as GraphicOutputFormat;
							if ( gfmt == null )
							{
								textonlydir = ofmt.OtherOutputFormats["TextOnly"] == null ? ""
									: ofmt.OtherOutputFormats["TextOnly"].FormatDirectory;
								textmostlydir = ofmt.OtherOutputFormats["TextMostly"] == null ? ""
									: ofmt.OtherOutputFormats["TextMostly"].FormatDirectory;

								args = new XsltArgumentList();
								args.AddParam( "TextOnlyDirectory", "", textonlydir );
								args.AddParam( "TextMostlyDirectory", "", textmostlydir );
								args.AddParam( "OutlineDirectory", "", outlinedir );

								// The page name is the index file name with ".html" removed, so
								// "index.html" becomes "index".
								args.AddParam( "ThisPageName", "", wizard.Config.IndexFileName.Replace(".html","") );

								args.AddParam( "MainDir", "", "" );
						
								AddOutputStrings( args );

								wizard.TheDocument.Transform(ofmt.Stylesheet, args, save_strategy.CreateStream(dir));
							}
							Application.DoEvents();
						}
					}
				}
				Application.DoEvents();

				// CSS files.
				WriteColoredCSS( Path.Combine(OfficeExportConfig.ProgramDirectory, "OfficeExport.css"), save_strategy.CreateStreamWriter("officeexport.css"), wizard.Config.ColorScheme );
				// Two style sheets are generated from the document's text styles, one line per
				// style, in screen and print form.
				StreamWriter sw = save_strategy.CreateStreamWriter("generatedstyles_screen.css");
				foreach (TextStyle style in wizard.TheDocument.Styles)
					sw.WriteLine( style.ToString( TextStyle.StyleOutputMode.Screen ) );
				sw.Close();
				sw = save_strategy.CreateStreamWriter("generatedstyles_print.css");
				foreach (TextStyle style in wizard.TheDocument.Styles)
					sw.WriteLine( style.ToString( TextStyle.StyleOutputMode.Print ) );
				sw.Close();

				Application.DoEvents();

				// Save CSS, and any other ancillary files.
				foreach ( FileInfo file in wizard.Config.TemporaryWorkingDirectory.GetFiles() )
					save_strategy.Copy( file.FullName, file.Name );
					
				foreach ( DirectoryInfo dir in wizard.Config.TemporaryWorkingDirectory.GetDirectories() )
					foreach ( FileInfo file in dir.GetFiles() )
						save_strategy.Copy( file.FullName, Path.Combine(dir.Name, file.Name) );

				// Commit ends the save and its return value is stored as the address of the
				// finished output.
				wizard.Config.FinalURL = save_strategy.Commit();

				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
			catch (SaveAbortedException saException)
			{
				// progress is never assigned in this method, so the Close calls in the handlers do
				// not run as written.
				if ( progress != null ) progress.Close();
				MessageBox.Show( saException.Text, saException.Caption );
				// Reset is called on every failure path so the next attempt starts with Begin on a
				// fresh save area.
				save_strategy.Reset();
				e.Cancel = true;
				SetupButtons();
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
			catch (SaveCancelledNotification)
			{
				if ( progress != null ) progress.Close();
				save_strategy.Reset();
				e.Cancel = true;
				SetupButtons();
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
			catch (Exception exc)
			{
				if ( progress != null ) progress.Close();
				// Unexpected errors show the full exception text, including the stack trace.
				MessageBox.Show(exc.ToString());
				save_strategy.Reset();
				e.Cancel = true;
				SetupButtons();
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}

		private void SaveDocumentStep_ShowStep (
			object sender,
			System.EventArgs e
			)
		{
			SetupButtons();
		}

		/// <summary>
		/// An editable location is typed straight into the box, and the Change button is disabled;
		/// otherwise the box is read-only and the button is the only way to set it.
		/// </summary>
		private void SaveStrategyChanged()
		{
			FileLocationTextBox.ReadOnly = !save_strategy.LocationIsEditable;
			ChangeFileLocationButton.Enabled = !save_strategy.LocationIsEditable;
			FileLocationTextBox.Text = save_strategy.Location;
		}

		/// <summary>
		/// The radio handlers act only on the button that became checked, so the unchecking event
		/// from the button that lost its check does not switch strategies a second time.
		/// </summary>
		private void DiskRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			if (DiskRadio.Checked)
			{
				save_strategy = disk;
				SaveStrategyChanged();
				SetupButtons();
			}
		}
		
		private void ZipRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			if (ZipRadio.Checked)
			{
				save_strategy = zip;
				SaveStrategyChanged();
				SetupButtons();
			}
		}

		private void WebDavRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			if (WebDavRadio.Checked)
			{
				save_strategy = webdav;
				SaveStrategyChanged();
				SetupButtons();
			}
			else save_strategy.Location = FileLocationTextBox.Text;
		}

		private void FileLocationTextBox_TextChanged (object sender, System.EventArgs e)
		{
			// Any non-empty text enables Next at once, without asking the strategy; SetupButtons
			// applies the stricter check.
			Wizard.NextEnabled = ( FileLocationTextBox.Text != "" );
		}

		private void SetupButtons()
		{
			Wizard.BackEnabled = true;
			// Next stays enabled for any status except NotReady, so a location that later fails
			// full validation can still reach ValidateStep, which rejects it there.
			Wizard.NextEnabled = save_strategy.Validate(FileLocationTextBox.Text, true) != StrategyStatus.NotReady;
		}

		/// <summary>
		/// Falls back through less specific resource sets until one loads. For "de-AT" it tries
		/// OutputStrings_de-AT, then OutputStrings_de, then OutputStrings with no suffix; a
		/// language of two characters or fewer drops straight to no suffix.
		/// </summary>
		private void SetupResources( string lang )
		{
			while ( true )
			{
				try
				{
					this.resources = new ResourceManager(
						"OfficeExportWizardAddin.OutputStrings" + (lang=="" ? "" : "_" + lang),
						typeof(OfficeDocument).Assembly);
					// Fill cache.
					resources.GetString("available_formats");
					break;
				}
				catch ( MissingManifestResourceException )
				{
					if ( lang.Length > 2 ) lang = lang.Substring(0,2);
					else lang = "";
				}
			}
		}

		private string res( string key )
		{
			string	val = resources.GetString(key);
			// A missing key becomes the visible text "(null)", so the stylesheet parameter always
			// has a string value.
			return val == null ? "(null)" : val;
		}

		/// <summary>
		/// Passes every localized label as an XSLT parameter named STR_ plus its resource key; a
		/// stylesheet that needs a new label needs a matching line here.
		/// </summary>
		private void AddOutputStrings( XsltArgumentList args )
		{
			args.AddParam( "STR_available_formats", "", res("available_formats") );
			args.AddParam( "STR_created_with1", "", res("created_with1") );
			args.AddParam( "STR_created_with2", "", res("created_with2") );
			args.AddParam( "STR_document_index", "", res("document_index") );
			args.AddParam( "STR_graphics_version", "", res("graphics_version") );
			args.AddParam( "STR_index_of_slides", "", res("index_of_slides") );
			args.AddParam( "STR_index_of_sheets", "", res("index_of_sheets") );
			args.AddParam( "STR_return_to_formats", "", res("return_to_formats") );
			args.AddParam( "STR_table_of_contents", "", res("table_of_contents") );
			args.AddParam( "STR_text_mostly_version", "", res("text_mostly_version") );
			args.AddParam( "STR_text_only_version", "", res("text_only_version") );
			args.AddParam( "STR_the_document", "", res("the_document") );
			args.AddParam( "STR_wizard_name", "", res("wizard_name") );
			args.AddParam( "STR_skip_navigation", "", res("skip_navigation") );
			args.AddParam( "STR_index_access", "", res("index_access") );
			args.AddParam( "STR_index_key", "", res("index_key") );
			args.AddParam( "STR_previous_access", "", res("previous_access") );
			args.AddParam( "STR_previous_key", "", res("previous_key") );
			args.AddParam( "STR_next_access", "", res("next_access") );
			args.AddParam( "STR_next_key", "", res("next_key") );
			args.AddParam( "STR_slide", "", res("slide") );
			args.AddParam( "STR_zoom_out", "", res("zoom_out") );
			args.AddParam( "STR_zoom_in", "", res("zoom_in") );
			args.AddParam( "STR_text_only_access", "", res("text_only_access") );
			args.AddParam( "STR_text_mostly_access", "", res("text_mostly_access") );
			args.AddParam( "STR_graphics_access", "", res("graphics_access") );
			args.AddParam( "STR_text_only_key", "", res("text_only_key") );
			args.AddParam( "STR_text_mostly_key", "", res("text_mostly_key") );
			args.AddParam( "STR_graphics_key", "", res("graphics_key") );
			args.AddParam( "STR_of", "", res("of") );
			args.AddParam( "STR_no_title", "", res("no_title") );
			args.AddParam( "STR_image_of_slide", "", res("image_of_slide") );
			args.AddParam( "STR_chart_image", "", res("chart_image") );
			args.AddParam( "STR_summary", "", res("summary") );
			args.AddParam( "STR_image", "", res("image") );
			args.AddParam( "STR_decorative_image", "", res("decorative_image") );
			args.AddParam( "STR_informative_image", "", res("informative_image") );
			args.AddParam( "STR_long_description", "", res("long_description") );
			args.AddParam( "STR_speaker_notes", "", res("speaker_notes") );
			args.AddParam( "STR_styled_text", "", res("styled_text") );
			args.AddParam( "STR_section", "", res("section") );
			args.AddParam( "STR_outline_version", "", res("outline_version") );
			args.AddParam( "STR_outline_access", "", res("outline_access") );
			args.AddParam( "STR_outline_key", "", res("outline_key") );
			args.AddParam( "STR_handout_version", "", res("handout_version") );
			args.AddParam( "STR_handout_access", "", res("handout_access") );
			args.AddParam( "STR_handout_key", "", res("handout_key") );
		}

		/// <summary>
		/// Reads the whole CSS template, swaps each two-letter placeholder for the color scheme's
		/// value and writes the result. For example, if HeaderTextColor is "#FFFFFF", "color:
		/// __HT__;" becomes "color: #FFFFFF;".
		/// </summary>
		private void WriteColoredCSS (
															string			path,
															StreamWriter	sw,
															ColorScheme		cs
					)
		{
			string			filestring;
			
			StreamReader	sr = new StreamReader(path);
			filestring = sr.ReadToEnd();
			sr.Close();
			filestring = filestring.Replace("__HT__", cs.HeaderTextColor);
			filestring = filestring.Replace("__HB__", cs.HeaderBgColor);
			filestring = filestring.Replace("__HL__", cs.HeaderLinkColor);
			filestring = filestring.Replace("__HH__", cs.HeaderHoverColor);
			filestring = filestring.Replace("__HI__", cs.HeaderInactiveColor);
			filestring = filestring.Replace("__MT__", cs.MainTextColor);
			filestring = filestring.Replace("__MB__", cs.MainBgColor);
			filestring = filestring.Replace("__ML__", cs.MainLinkColor);
			filestring = filestring.Replace("__MH__", cs.MainHoverColor);
			filestring = filestring.Replace("__MI__", cs.MainInactiveColor);
			filestring = filestring.Replace("__FT__", cs.FooterTextColor);
			filestring = filestring.Replace("__FB__", cs.FooterBgColor);
			filestring = filestring.Replace("__FL__", cs.FooterLinkColor);
			filestring = filestring.Replace("__FH__", cs.FooterHoverColor);
			filestring = filestring.Replace("__FI__", cs.FooterInactiveColor);
			sw.Write(filestring);
			// Closing here means the caller must not write to or reuse the writer afterwards.
			sw.Close();
		}
	}
}
