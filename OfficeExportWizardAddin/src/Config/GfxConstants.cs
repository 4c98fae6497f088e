/*
 * Builds a static set of output formats from on/off flags and links them to each other: four
 * document formats and five fixed-size graphic formats. InitConstants first clears every field, so
 * each call replaces the whole set and any links added before are lost, and the field of an
 * excluded format stays null. Each included document format lists every other included one, each
 * included graphic format lists every included document format, and each graphic format points to
 * its nearest included neighbours by size. DefaultGfxFormat then adds one chosen graphic format to
 * each document format, so it has to be called after InitConstants.
 */
namespace OfficeExportWizardAddin
{
	/// <summary>
	/// Constants for possible output formats for graphics.
	/// </summary>
	public class GfxConstants
	{
		//
		// Outputformats available to graphics.
		//
		internal static GraphicOutputFormat gfx320x240 = null;
		/// <summary>
		/// These and the document format fields below are null unless their flag was set in the
		/// latest InitConstants call, so every reader has to check for null.
		/// </summary>
		internal static GraphicOutputFormat gfx640x480 = null;
		internal static GraphicOutputFormat gfx800x600 = null;
		internal static GraphicOutputFormat gfx1024x768 = null;
		internal static GraphicOutputFormat gfx1280x1024 = null;
		//
		// Document outputformats are available graphics.
		//
		internal static OutputFormat textOnly;
		internal static OutputFormat textMostly;
		internal static OutputFormat handout;
		internal static OutputFormat outline;

		/// <summary>
		/// Set the various output formats that are available to graphics.
		/// </summary>
		/// <param name="includeTextOnly"></param>
		/// <param name="includeTextMostly"></param>
		/// <param name="includeHandout"></param>
		/// <param name="includeOutline"></param>
		/// <param name="include320x240"></param>
		/// <param name="include640x480"></param>
		/// <param name="include800x600"></param>
		/// <param name="include1024x768"></param>
		/// <param name="include1280x1024"></param>
		public static void InitConstants(bool includeTextOnly, bool includeTextMostly, bool includeHandout,
			bool includeOutline, bool include320x240, bool include640x480,
			bool include800x600, bool include1024x768, bool include1280x1024) 
		{
			// Reset output formats available to graphics.
			gfx1280x1024 = null;
			// Clearing first means a format whose flag is now off does not keep its object from an
			// earlier call.
			gfx1024x768 = null;
			gfx800x600 = null;
			gfx640x480 = null;
			gfx320x240 = null;
			// Reset document formats available to graphics.
			outline = null;
			handout = null;
			textMostly = null;
			textOnly = null;

			//
			// Have possible document output formats include other document output formats.
			//
			if (includeTextOnly) 
			{
				// Document formats are built in a fixed order, and each new one is linked both
				// ways with every earlier one already built, so the included ones list each other;
				// e.g. with text only, handout and outline set, handout lists text only and
				// outline, and outline lists text only and handout.
				textOnly = new OutputFormat("TextOnly", "Text Only",
					Transforms.ProcessedToTextOnly, "textonly", true);
			}
			if (includeTextMostly) 
			{
				textMostly = new OutputFormat("TextMostly", "Text Mostly",
					Transforms.ProcessedToTextMostly, "textmostly", true);
				// The flag, not a null check, guards this link; textOnly is non-null here only
				// because it was built under the same flag above.
				if (includeTextOnly) 
				{
					textOnly.OtherOutputFormats.Add(textMostly);
					textMostly.OtherOutputFormats.Add(textOnly);
				}
			}
			if (includeHandout) 
			{
				handout = new OutputFormat("Handout", "Handout",
					Transforms.ProcessedToHandout, "handout", false);
				if (includeTextOnly) 
				{
					textOnly.OtherOutputFormats.Add(handout);
					handout.OtherOutputFormats.Add(textOnly);
				}
				if (includeTextMostly) 
				{
					textMostly.OtherOutputFormats.Add(handout);
					handout.OtherOutputFormats.Add(textMostly);
				}
			}
			if (includeOutline) 
			{
				outline = new OutputFormat("Outline", "Outline",
					Transforms.ProcessedToOutline,"outline", false);
				if (includeTextOnly) 
				{
					textOnly.OtherOutputFormats.Add(outline);
					outline.OtherOutputFormats.Add(textOnly);
				}
				if (includeTextMostly) 
				{
					textMostly.OtherOutputFormats.Add(outline);
					outline.OtherOutputFormats.Add(textMostly);
				}
				if (includeHandout) 
				{
					handout.OtherOutputFormats.Add(outline);
					outline.OtherOutputFormats.Add(handout);
				}
			}
			// Skipped entirely when no graphic flag is set, which leaves all five graphic fields
			// null.
			if (include320x240 || include640x480 || 
				include800x600 || include1024x768 || include1280x1024) 
			{
				//
				// Have graphic output formats include other output formats as possibilities
				// and create its own output formats specified.
				//
				if (include320x240) 
				{
					// Graphic formats get one-way links: each lists the included document formats,
					// but a document format only learns of a graphic format through
					// DefaultGfxFormat.
					gfx320x240 = new GraphicOutputFormat("320x240",
						Transforms.ProcessedToImage, "320x240", 320, 240);
					if (includeTextOnly) 
					{
						gfx320x240.OtherOutputFormats.Add(textOnly);
					}
					if (includeTextMostly) 
					{
						gfx320x240.OtherOutputFormats.Add(textMostly);
					}
					if (includeHandout) 
					{
						gfx320x240.OtherOutputFormats.Add(handout);
					}
					if (includeOutline) 
					{
						gfx320x240.OtherOutputFormats.Add(outline);
					}
				}
				if (include640x480) 
				{
					gfx640x480 = new GraphicOutputFormat("640x480",
						Transforms.ProcessedToImage, "640x480", 640, 480);
					if (includeTextOnly) 
					{
						gfx640x480.OtherOutputFormats.Add(textOnly);
					}
					if (includeTextMostly) 
					{
						gfx640x480.OtherOutputFormats.Add(textMostly);
					}
					if (includeHandout) 
					{
						gfx640x480.OtherOutputFormats.Add(handout);
					}
					if (includeOutline) 
					{
						gfx640x480.OtherOutputFormats.Add(outline);
					}
				}
				if (include800x600) 
				{
					gfx800x600 = new GraphicOutputFormat("800x600",
						Transforms.ProcessedToImage, "800x600", 800, 600);
					if (includeTextOnly) 
					{
						gfx800x600.OtherOutputFormats.Add(textOnly);
					}
					if (includeTextMostly) 
					{
						gfx800x600.OtherOutputFormats.Add(textMostly);
					}
					if (includeHandout) 
					{
						gfx800x600.OtherOutputFormats.Add(handout);
					}
					if (includeOutline) 
					{
						gfx800x600.OtherOutputFormats.Add(outline);
					}
				}
				if (include1024x768) 
				{
					gfx1024x768 = new GraphicOutputFormat("1024x768",
						Transforms.ProcessedToImage, "1024x768", 1024, 768);
					if (includeTextOnly) 
					{
						gfx1024x768.OtherOutputFormats.Add(textOnly);
					}
					if (includeTextMostly) 
					{
						gfx1024x768.OtherOutputFormats.Add(textMostly);
					}
					if (includeHandout) 
					{
						gfx1024x768.OtherOutputFormats.Add(handout);
					}
					if (includeOutline) 
					{
						gfx1024x768.OtherOutputFormats.Add(outline);
					}
				}
				if (include1280x1024) 
				{
					gfx1280x1024 = new GraphicOutputFormat("1280x1024",
						Transforms.ProcessedToImage, "1280x1024", 1280, 1024);
					if (includeTextOnly) 
					{
						gfx1280x1024.OtherOutputFormats.Add(textOnly);
					}
					if (includeTextMostly) 
					{
						gfx1280x1024.OtherOutputFormats.Add(textMostly);
					}
					if (includeHandout) 
					{
						gfx1280x1024.OtherOutputFormats.Add(handout);
					}
					if (includeOutline) 
					{
						gfx1280x1024.OtherOutputFormats.Add(outline);
					}
				}
				//
				// Have the graphic outputFormats know of other
				// potential graphic outputformats that are higher or lower in specification.
				//
				GraphicOutputFormat[] allOfThem = {gfx320x240, gfx640x480, 
					gfx800x600, gfx1024x768, gfx1280x1024};
				// This relies on allOfThem being in ascending size. For each included size, the
				// first inner loop walks up from the smallest, and the last non-null it meets is
				// the nearest smaller size; the second walks down from the largest and ends on the
				// nearest larger one. E.g. with 320x240, 800x600 and 1280x1024 included, 800x600
				// gets 320x240 as lower and 1280x1024 as higher, while 320x240 gets no lower
				// assignment at all.
				for (int i=0; i<allOfThem.Length; i++) 
				{
					if (allOfThem[i] != null) 
					{
						for (int j=0; j<i; j++) 
						{
							if (allOfThem[j] != null)
								allOfThem[i].LowerResolutionGraphicOutputFormat = allOfThem[j];
						}
						for (int j=allOfThem.Length-1; j>i; j--) 
						{
							if (allOfThem[j] != null)
								allOfThem[i].HigherResolutionGraphicOutputFormat = allOfThem[j];
						}
					}
				}
				  
			}
		}

		/// <summary>
		/// Make sure that all text and document outputformats have the organizationally
		/// defaultGfxFormat possible as an outputFormat
		/// </summary>
		/// <param name="fmt"></param>
		internal static void DefaultGfxFormat(GraphicOutputFormat fmt) 
		{
			// A null format adds nothing, and document formats left out of the last InitConstants
			// call are null and skipped. A later InitConstants call builds new document formats
			// and so drops these additions.
			if (fmt != null) 
			{
				if (textOnly != null) 
				{
					textOnly.OtherOutputFormats.Add(fmt);
				}
				if (textMostly != null) 
				{
					textMostly.OtherOutputFormats.Add(fmt);
				}
				if (handout != null) 
				{
					handout.OtherOutputFormats.Add(fmt);
				}
				if (outline != null) 
				{
					outline.OtherOutputFormats.Add(fmt);
				}
			}
		}
	}
}
