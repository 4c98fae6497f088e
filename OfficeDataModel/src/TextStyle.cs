namespace OfficeExportWizardAddin
{
    using System;
	using System.Text;
	using System.Drawing;

	/// <summary>
	/// Holds only red, green and blue. Color.FromArgb(r, g, b) always gives full alpha.
	/// </summary>
	public class WebColor
	{
		private Color _color;

		public WebColor()
			: this(0, 0, 0)
		{}

		public WebColor(byte r, byte g, byte b)
		{
            _color = Color.FromArgb(r, g, b);
		}

		/// <summary>
		/// The red channel is taken from the low byte, then green, then blue, as in a Win32
		/// COLORREF. The top byte is ignored. For example, 0x0080FF gives R=255, G=128, B=0, which
		/// prints as "#FF8000".
		/// </summary>
		public WebColor(Int32 c)
			: this((byte)(c&0xFF), (byte)((c>>8)&0xFF), (byte)((c>>16)&0xFF))
		{ }

		public WebColor(WebColor orig)
			: this(orig.R, orig.G, orig.B)
		{ }

		public byte R
		{
			get { return(_color.R); }
			set { _color = Color.FromArgb(value, _color.G, _color.B); }
		}

		public byte G
		{
			get { return(_color.G); }
			set { _color = Color.FromArgb(_color.R, value, _color.B); }
		}

		public byte B
		{
			get { return(_color.B); }
			set { _color = Color.FromArgb(_color.R, _color.G, value); }
		}

		public override string ToString()
		{
			// Upper-case "#RRGGBB", the form CSS takes.
			return "#" + _color.R.ToString("X2") + _color.G.ToString("X2") + _color.B.ToString("X2");
		}
		public override bool Equals(object o)
		{
            if (o == null || !(o is WebColor))
				return false;

			// Colours are equal when their channels match, even if they are different objects.
			return (this == (WebColor)o);
		}

		public override int GetHashCode()
		{
			// The hash is the 24-bit RGB value, e.g. (1, 2, 3) gives 65536 + 512 + 3 = 66051. It
			// uses the same three channels as ==, so equal colours hash alike.
			return ((R*256*256)+(G*256)+B);
		}

		public static bool operator == (WebColor lhs, WebColor rhs)
		{
			if (Object.ReferenceEquals(lhs, null) && Object.ReferenceEquals(rhs, null))
			{
				return true;
			}	
			if (Object.ReferenceEquals(lhs, null) || Object.ReferenceEquals(rhs, null))
			{
				return false;
			}
			return ((lhs.R == rhs.R) && (lhs.G == rhs.G) && (lhs.B == rhs.B));
		}

		public static bool operator != (WebColor lhs, WebColor rhs)
		{
			return !(lhs == rhs);
		}

	}

	public class TextStyle
	{
		public enum TextAlignStatus { none, center, left, right, justify };

		/// <summary>
		/// None means the attribute is not known for this style. On and Off are explicit, and only
		/// they produce a CSS declaration.
		/// </summary>
		public enum TextEffectStatus { None, On, Off };
		public enum StyleOutputMode { Screen, Print };
		public enum FontFamily { None=0, Serif, SansSerif, Cursive, Fantasy, Monospace }
		/// <summary>
		/// None, or a value with no case below, gives "".
		/// </summary>
		public static string FontFamilyCSSName(FontFamily family)
		{
			switch (family)
			{
			case FontFamily.Cursive:		return "cursive";
			case FontFamily.Fantasy:		return "fantasy";
			case FontFamily.Monospace:		return "monospace";
			case FontFamily.SansSerif:		return "sans-serif";
			case FontFamily.Serif:			return "serif";
			case FontFamily.None:			return "";
			}
			return "";
		}

		public enum ListStyle {None=0, Decimal, LowerAlpha, LowerRoman, UpperAlpha, UpperRoman, Circle, Disc, Square, HangingBullet, Hyphen};
		/// <summary>
		/// A "" result means ToString writes no list-style-type line.
		/// </summary>
		public static string ListStyleCSSName(ListStyle style)
		{
			switch (style)
			{
				case ListStyle.Decimal:				return "decimal";
				case ListStyle.LowerAlpha:			return "lower-alpha";
				case ListStyle.LowerRoman:			return "lower-roman";
				case ListStyle.UpperAlpha:			return "upper-alpha";
				case ListStyle.UpperRoman:			return "upper-roman";
				case ListStyle.Circle:				return "circle";
				case ListStyle.Disc:				return "disc";
				case ListStyle.Square:				return "square";
				// the lists' own style: the items' markers hang as the browser draws them
				case ListStyle.HangingBullet:		return "";
				// a dash is no CSS list-style-type; a plain bullet is the closest
				case ListStyle.Hyphen:				return "disc";
				case ListStyle.None:				return "";
			}
			return "";
		}
		
		
		// The style name
		private string _name="";

		//
		// Text styles should store ONLY THE ATTRIBUTES WE CARE ABOUT
		// we can turn these into CSS style tags later.
		//
		private string _fontName=null;	// if it's not instantiated, it doesn't
										// really know this value yet
		private Int32 _fontSize=-1; // negative values mean we don't know yet
		private WebColor _fontColor=null;
		private WebColor _backgroundColor=null;
		private FontFamily _genericFontFamily = FontFamily.None;


		// these are non-binary states, as we could represent text as
		// being upper case or non-bold, but not have a style
		// these serve as state flags
		private TextEffectStatus _statusBold=TextEffectStatus.None;
		private TextEffectStatus _statusItalic=TextEffectStatus.None;
		private TextEffectStatus _statusUnderline=TextEffectStatus.None;
		private TextEffectStatus _statusShadow=TextEffectStatus.None;
		private TextEffectStatus _statusEmboss=TextEffectStatus.None;
		private TextEffectStatus _statusSubScript=TextEffectStatus.None;
		private TextEffectStatus _statusSuperScript=TextEffectStatus.None;

		private TextAlignStatus _statusAlign = TextAlignStatus.none;

		private ListStyle _listStyle = ListStyle.None;

		public TextStyle(string name)
		{
			Name = name;
		}

		/// <summary>
		/// Colours are copied so that changing the copy leaves orig alone. Name is not copied, so
		/// this constructor leaves it "".
		/// </summary>
		public TextStyle(TextStyle orig)
		{
			Bold = orig.Bold;
			Italic = orig.Italic;
			Underline = orig.Underline;
			Emboss = orig.Emboss;
			Shadow = orig.Shadow;
			SubScript = orig.SubScript;
			SuperScript = orig.SuperScript;
			FontColor = (orig.FontColor == null) ? null : new WebColor(orig.FontColor);
			BackgroundColor = (orig.BackgroundColor == null) ? null : new WebColor(orig.BackgroundColor);
			FontName = orig.FontName;
			FontSize = orig.FontSize;
			GenericFontFamily = orig.GenericFontFamily;
			Align = orig.Align;
			ListItemStyle = orig.ListItemStyle;
		}

		public TextStyle(TextStyle orig, string name)
			:this(orig)
		{
			Name = name;
		}

		/// <summary>
		/// A TextStyle only is concerned about the attributes we care
		/// about, so we can produce a TextStyle that is the difference from two
		/// textstyles
		/// </summary>
		public TextStyle Difference(TextStyle ts, string newName)
		{
			// With no style to compare against, the difference is a full copy under the new name.
			if (Object.ReferenceEquals(ts, null))
				return new TextStyle(this, newName);
			
			TextStyle temp = new TextStyle(newName);

			// these are all singular types, so we can deal with them thusly
			temp.Bold = (Bold == ts.Bold) ? TextEffectStatus.None : Bold;
			temp.Emboss = (Emboss == ts.Emboss) ? TextEffectStatus.None : Emboss;
			temp.Italic = (Italic == ts.Italic) ? TextEffectStatus.None : Italic;
			temp.Align = (Align == ts.Align) ? TextAlignStatus.none : Align;
			temp.Shadow = (Shadow == ts.Shadow) ? TextEffectStatus.None : Shadow;
			temp.SubScript = (SubScript == ts.SubScript) ? TextEffectStatus.None : SubScript;
			temp.SuperScript = (SuperScript == ts.SuperScript) ? TextEffectStatus.None : SuperScript;
			temp.Underline = (Underline == ts.Underline) ? TextEffectStatus.None : Underline;

			// if they're the same, then don't have a different attribute.
			temp.FontColor = (FontColor == ts.FontColor || FontColor == null) ? null : new WebColor(FontColor.R, FontColor.G, FontColor.B);
			temp.FontName = (FontName == ts.FontName) ? null : FontName;
			// -1 is the "size unknown" marker that ToString skips.
			temp.FontSize = (FontSize == ts.FontSize) ? -1: FontSize;

			temp.GenericFontFamily = (GenericFontFamily == ts.GenericFontFamily) ? FontFamily.None : GenericFontFamily;
			temp.ListItemStyle = (ListItemStyle == ts.ListItemStyle)? ListStyle.None : ListItemStyle;
			
			return temp;
		}

		/// <summary>
		/// List item style is percieved to only exist within lists, so if we don't have
		/// a string defined,  we don't have any text styles
		/// otherwise, we need to check against every single other attribute
		/// </summary>
		public bool IsZeroStyle
		{
			get
			{
				// True only when every attribute is at its unknown value, which is what Difference
				// yields for two equal styles.
				if (Bold == TextEffectStatus.None && 
					Emboss == TextEffectStatus.None && 
					Italic == TextEffectStatus.None && 
					Shadow == TextEffectStatus.None && 
					SubScript == TextEffectStatus.None && 
					SuperScript == TextEffectStatus.None && 
					Underline == TextEffectStatus.None && 
					Align == TextAlignStatus.none &&
					FontColor == null && 
					FontName == null && 
					FontSize == -1 && 
					GenericFontFamily == FontFamily.None &&
					ListItemStyle == ListStyle.None)
					return true;
 

				return false;
			}
		}

		/// <summary>
		/// The name of the style
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// The name of the preferred font
		/// </summary>
		public string FontName
		{
			set { _fontName = value; }
			get { return _fontName; }
		}

		/// <summary>
		/// The font size in points
		/// </summary>
		public Int32 FontSize
		{
			set { _fontSize = value; }
			get { return _fontSize; }
		}

		/// <summary>
		/// The font color, which can be null
		/// </summary>
		public WebColor FontColor
		{
			set { _fontColor = value; }
			get { return _fontColor; }
		}

		public WebColor BackgroundColor
		{
			set { _backgroundColor = value; }
			get { return _backgroundColor; }
		}

		/// <summary>
		/// The generic font family to use in case
		/// </summary>
		public FontFamily GenericFontFamily
		{
			set { _genericFontFamily = value; }
			get { return _genericFontFamily; }
		}

		public TextEffectStatus Bold
		{
			set { _statusBold = value; }
			get { return _statusBold; }
		}

		public TextEffectStatus Italic
		{
			set { _statusItalic = value; }
			get { return _statusItalic; }
		}

		public TextEffectStatus Underline
		{
			set { _statusUnderline = value; }
			get { return _statusUnderline; }
		}

		public TextEffectStatus Shadow
		{
			set
			{
				// Shadow and emboss exclude each other. Turning one On sets the other to an
				// explicit Off.
				_statusShadow = value;
				if (value == TextEffectStatus.On)
					_statusEmboss = TextEffectStatus.Off;
			}
			get { return _statusShadow; }
		}
		
		public TextEffectStatus Emboss
		{
			set
			{
				_statusEmboss = value;
				if (value == TextEffectStatus.On)
					_statusShadow = TextEffectStatus.Off;
			}
			get { return _statusEmboss; }
		}

		// superscript and subscript are by their nature, after an alignment determination,
		// mutually exclusive.
		public TextEffectStatus SuperScript
		{
			set
			{
				_statusSuperScript = value;
				// Unlike shadow and emboss, the other script goes back to None (unknown), not to
				// Off.
				if (value == TextEffectStatus.On)
					_statusSubScript = TextEffectStatus.None;
			}
			get { return _statusSuperScript; }
		}

		public TextEffectStatus SubScript
		{
			set
			{
				_statusSubScript = value;
				if (value == TextEffectStatus.On)
					_statusSuperScript = TextEffectStatus.None;
			}
			get { return _statusSubScript; }
		}

		public TextAlignStatus Align
		{
			set { _statusAlign = value; }
			get { return _statusAlign; }
		}

		public ListStyle ListItemStyle
		{
			set { _listStyle = value; }
			get { return _listStyle; }
		}


		/// <summary>
		/// The string representation is a CSS textual description
		/// </summary>
		public override string ToString()
		{
			return ToString(StyleOutputMode.Screen);
		}

		/// <summary>
		/// The CSS for screen, or for print (black text, no background colour)
		/// </summary>
		public string ToString(StyleOutputMode mode)
		{
			StringBuilder sb=new StringBuilder();

            // The style name becomes a CSS class selector, e.g. ".Quote { ... }".
            sb.Append("." + Name + "\r\n");
			sb.Append("{\r\n");

			if (FontColor != null)
				sb.Append("\tcolor: " + (mode == StyleOutputMode.Print ? "#000000" : FontColor.ToString()) + ";\r\n");

			// With no generic family, a named font falls back to sans-serif, e.g. font-family:
			// "Arial", sans-serif;
			if (GenericFontFamily == FontFamily.None)
			{
				if (FontName != null)
                    sb.Append("\tfont-family: \"" + FontName + "\", " + FontFamilyCSSName(FontFamily.SansSerif) + ";\r\n");
				
			}
			else
			{
				if (FontName == null)
                    sb.Append("\tfont-family: " + FontFamilyCSSName(GenericFontFamily) + ";\r\n");
				else
                    sb.Append("\tfont-family: \"" + FontName + "\", " + FontFamilyCSSName(GenericFontFamily) + ";\r\n");
			}

			// Only a negative size is skipped, so 0 is written as "0pt".
			if (FontSize>=0)
                sb.Append("\tfont-size: " + FontSize + "pt;\r\n");
			if (Italic == TextEffectStatus.On)
                sb.Append("\tfont-style: italic;\r\n");
			else if (Italic == TextEffectStatus.Off)
                sb.Append("\tfont-style: normal;\r\n");
			

			if (Bold == TextEffectStatus.On)
                sb.Append("\tfont-weight: bold;\r\n");
			else if (Bold == TextEffectStatus.Off)
                sb.Append("\tfont-weight: normal;\r\n");

			if (Underline == TextEffectStatus.On)
				sb.Append("\ttext-decoration: underline;\r\n");
			else if (Underline == TextEffectStatus.Off)
				sb.Append("\ttext-decoration: none;\r\n");
			
			// The enum member's name is written as the CSS value, e.g. center gives "text-align:
			// center;". Renaming a member changes the CSS.
			if (Align != TextAlignStatus.none)
				sb.Append("\ttext-align: " + Align + ";\r\n");

			// if have a preference towards subscript or superscript
            if (SuperScript == TextEffectStatus.On)
				sb.Append("\tvertical-align: super;\r\n");
			else if (SubScript == TextEffectStatus.On)
				sb.Append("\tvertical-align: sub;\r\n");
			else if (SuperScript == TextEffectStatus.Off || SubScript == TextEffectStatus.Off)
				sb.Append("\tvertical-align: baseline;\r\n");
			
			// The background colour is written for screen only.
			if (BackgroundColor != null && mode == StyleOutputMode.Screen)
				sb.Append("\tbackground-color: " + BackgroundColor + ";\r\n");
			// this is applied to a list item
			if (ListStyleCSSName(ListItemStyle) != "")
				sb.Append("\tlist-style-type: " + ListStyleCSSName(ListItemStyle) + ";\r\n");


            sb.Append("}\r\n");
			return sb.ToString();
		}

		public static bool operator == (TextStyle lhs, TextStyle rhs)
		{
			if (Object.ReferenceEquals(lhs, null) && Object.ReferenceEquals(rhs, null))
			{
				return true;
			}
			if (Object.ReferenceEquals(lhs, null) || Object.ReferenceEquals(rhs, null))
			{
				return false;
			}
				
			// Two styles are equal when every attribute except Name and BackgroundColor matches.
			if (lhs.FontName != rhs.FontName)
			{
				return false;
			}

			if (lhs.FontSize != rhs.FontSize)
			{
				return false;
			}

			if (lhs.FontColor != rhs.FontColor)
			{
				return false;
			}

			if (lhs.GenericFontFamily != rhs.GenericFontFamily)
			{
				return false;
			}

			if (lhs.Bold != rhs.Bold)
			{
				return false;
			}

			if (lhs.Italic != rhs.Italic)
			{
				return false;
			}

			if (lhs.Underline != rhs.Underline)
			{
				return false;
			}

			if (lhs.Shadow != rhs.Shadow)
			{
				return false;
			}
			
			if (lhs.Emboss != rhs.Emboss)
			{
				return false;
			}

			if (lhs.SuperScript != rhs.SuperScript)
			{
				return false;
			}

			if (lhs.SubScript != rhs.SubScript)
			{
				return false;
			}

			if (lhs.Align != rhs.Align)
			{
				return false;
			}

			if (lhs.ListItemStyle != rhs.ListItemStyle)
			{
				return false;
			}

			return true;
		}

		public static bool operator != (TextStyle lhs, TextStyle rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object o)
		{
			if (o == null || !(o is TextStyle))
				return false;

			return (this == (TextStyle)o);
		}

		public override int GetHashCode()
		{
			// The hash uses only fields that == also compares, so equal styles hash alike.
			return (FontName == null ? 0 : FontName.GetHashCode()) ^ FontSize ^ ((int)Bold << 8) ^ ((int)Italic << 12) ^ ((int)Align << 16) ^ ((int)ListItemStyle << 20);
		}

	}
}
