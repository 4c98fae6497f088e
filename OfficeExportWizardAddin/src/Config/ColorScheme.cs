/*
 * Holds a fixed table of named colour schemes, each fifteen CSS colours in header, main and footer
 * groups of five. FromName picks a scheme by exact name and falls back to the first entry, the
 * default, so an unknown or null name still yields a usable scheme. Names lists the schemes in
 * table order for the options. Instances are made only in the static table, and the colour
 * properties read fixed array positions, so each array must keep fifteen entries in the order
 * text, background, link, hover, inactive.
 */
using System;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// The colours of the published pages' header, main part and footer (CSS colour values),
	/// filled into the OfficeExport.css template.
	/// </summary>
	public class ColorScheme
	{
		/// <summary>
		/// The first table entry is built with this name, so FromName(DefaultName) and FromName's
		/// fallback give the same scheme.
		/// </summary>
		public const string DefaultName = "(Default)";

		// text, background, link, hover, inactive for the header, the main part and the footer
		private static readonly ColorScheme[] _schemes = {
			new ColorScheme(DefaultName, new string[] {
				"#FFFFFF", "#003366", "#FFFF99", "#FFFFFF", "#99AABB",
				"#000000", "#FFFFFF", "#0000CC", "#CC0000", "#666666",
				"#FFFFFF", "#003366", "#FFFF99", "#FFFFFF", "#99AABB" }),
			new ColorScheme("High Contrast", new string[] {
				"#FFFFFF", "#000000", "#FFFF00", "#00FFFF", "#C0C0C0",
				"#000000", "#FFFFFF", "#0000CC", "#990000", "#595959",
				"#FFFFFF", "#000000", "#FFFF00", "#00FFFF", "#C0C0C0" }),
			new ColorScheme("Black on White", new string[] {
				"#000000", "#FFFFFF", "#0000EE", "#551A8B", "#767676",
				"#000000", "#FFFFFF", "#0000EE", "#551A8B", "#767676",
				"#000000", "#FFFFFF", "#0000EE", "#551A8B", "#767676" }),
			new ColorScheme("Soft Cream", new string[] {
				"#333333", "#E8DFC8", "#1A4D80", "#80331A", "#7A7060",
				"#333333", "#FAF6EC", "#1A4D80", "#80331A", "#7A7060",
				"#333333", "#E8DFC8", "#1A4D80", "#80331A", "#7A7060" })
		};

		private string _name;
		private string[] _colors;

		/// <summary>
		/// The array is kept as given, not copied; with fewer than fifteen entries the later colour
		/// properties throw IndexOutOfRangeException.
		/// </summary>
		private ColorScheme(string name, string[] colors)
		{
			_name = name;
			_colors = colors;
		}

		/// <summary>The names the options offer, the default first.</summary>
		public static string[] Names
		{
			get
			{
				// A new array on each get, so a caller may change it without touching the table.
				string[] names = new string[_schemes.Length];
				for (int i = 0; i < _schemes.Length; i++)
					names[i] = _schemes[i].Name;
				return names;
			}
		}

		/// <summary>The scheme of that name, or the default one.</summary>
		public static ColorScheme FromName(string name)
		{
			// The comparison is exact and case-sensitive: "high contrast" matches no entry and
			// yields the default scheme.
			foreach (ColorScheme scheme in _schemes)
				if (scheme.Name == name)
					return scheme;
			return _schemes[0];
		}

		public string Name { get { return _name; } }

		/// <summary>
		/// Each group starts at a multiple of five, so a property reads group start plus its place
		/// in the order; e.g. MainLinkColor is 5 + 2 = index 7.
		/// </summary>
		public string HeaderTextColor { get { return _colors[0]; } }
		public string HeaderBgColor { get { return _colors[1]; } }
		public string HeaderLinkColor { get { return _colors[2]; } }
		public string HeaderHoverColor { get { return _colors[3]; } }
		public string HeaderInactiveColor { get { return _colors[4]; } }
		public string MainTextColor { get { return _colors[5]; } }
		public string MainBgColor { get { return _colors[6]; } }
		public string MainLinkColor { get { return _colors[7]; } }
		public string MainHoverColor { get { return _colors[8]; } }
		public string MainInactiveColor { get { return _colors[9]; } }
		public string FooterTextColor { get { return _colors[10]; } }
		public string FooterBgColor { get { return _colors[11]; } }
		public string FooterLinkColor { get { return _colors[12]; } }
		public string FooterHoverColor { get { return _colors[13]; } }
		public string FooterInactiveColor { get { return _colors[14]; } }
	}
}
