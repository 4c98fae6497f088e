namespace OfficeExportWizardAddin
{
    using System;
    using System.Text;
    using WPW.UI.Doodads;
    using WPW.IO;

    // RTF Spec Available: http://www.biblioscape.com/rtf15_spec.htm
	// Microsoft Extended RTF Spec: http://go.microsoft.com/fwlink/?linkid=39162

	// By choice, this parser is line-ignorant; 
	// Duplicate whitespace is also often ignored
	// rquote and lquote are special cmd bindings

	// For example, 
	//  {\*\datafield0d0a393d30}
	// Would be read in as its contents, followed immediately by a property feed, with no FPD in between.
	// Since the *datafield type is ignored and \*\datafield does not appear in the fixed printable
	// data exclusion list, the contents are read.

	// First feed: 
	// 0 
	// 
	// 
	// Second feed:
	// newline
	// newline
	
	// Ignored in either circumstance
	// bleedthru of cmd after newline underscore FPD pattern (only when encapsulated)
	// double feed if encapsulated -- one for parent, one for child property

	// The decision to ignore whitespaces altogether means that quotes bracketed by spaces
	// that we would normally want to display go missing.  The accepted fix is to, in bracketed
	// text, change the character pattern for a quote from " to \'22.  This fix seems to work
	// all the way to IE 6.

	// For pretty HTML when exporting paragraph blocks, the parser uses rootstate to hold those local settings,
	// because when passing pure text, state tables disappear.  
	// For consistency, color values are also stored there (can hold a color that expires).

	//  First text feed
	//  12012    02022222222  3        012
	// {\*\ddwe {\*\d {\*\e ASC{\*\v ERTPATH}}    {\*\p {\*\tc1 \v ASCERTPATH}} {\*\e  {\*\b 1}{\*\i 1}DDWE}{\*\e }{\*\e ddwe}\line BOX ONE...}
	// {\fs20\shad\f1 This two liner\line{\fs24\shad\f0 this one-liner}\par }

	/// <summary>
	/// Rich Text Parser.
	/// </summary> 
	internal class RtfParser
	{
        //
        // Control Vars
        //
        
        // Skip the next cell end because cell mementos are one behind for vertmerges
        // When the row is done, add it only if skiprowend
        private bool skiprowend; 

        // Self-explanatory
        private int stylenum;
        /// <summary>
        /// Index the next colour-table entry gets; entries are numbered from 0.
        /// </summary>
        private int numcolors;
        /// <summary>
        /// Last list level seen by parselistnum; -1 after a listtext group closes, so the next
        /// marker counts as a deeper level.
        /// </summary>
        private int lastilvl;

        /// <summary>
        /// Running right edge of the cells defined so far in the current row; reset by trowd.
        /// </summary>
        private int lastcellend;
        /// <summary>
        /// Next heading anchor number; headings and their contents links share it.
        /// </summary>
        private int anchornum;
        private int sectionnum;

        // Slot for processing a number period combo before list contents discovered
        private string listnumber;

        // Little data structures for state/rootstate traversal
        private System.Collections.Stack        stack;
		/// <summary>
		/// CellMemento and RowEndMemento entries for the table being built, in document order;
		/// created at the first intbl.
		/// </summary>
		private System.Collections.Queue        mementos;
        private System.Collections.Queue        widths; 
        private System.Collections.Queue        vertmerges;
        /// <summary>
        /// state is the innermost group's table; rootstate is the outermost and keeps values across
        /// groups until Init.
        /// </summary>
        private System.Collections.Hashtable     state;
		private System.Collections.Hashtable     rootstate;
        private System.Collections.Hashtable     colors;
        private System.Collections.Hashtable     anchorsections;
        private System.Collections.Hashtable     anchorlinks;
        /// <summary>
        /// Distinct cell right edges across all rows of the table; their sorted order gives column
        /// numbers.
        /// </summary>
        private System.Collections.SortedList    cellends;

        // Listeners
        private RtfProgressListener progress_listener;
        private object progress_object;
        private RtfIsParseCancelled cancelled;
        private object cancelled_object;


        // Part stuff
        private OfficeDocument owner;
        private OfficePart origtarget;
        private OfficePart target;
        private TextRangeContainer para;
        private TextRangeContainer footer;

        private ListBuilder lb;
        private ListBuilder toc;
        private TableBuilder tb;
        private OfficeParts ops;

        // Style stuff for numbered lists
        private TextStyle.ListStyle liststyle;
        
        // Little bit of unicode support via the decoder of the current font
        private System.Text.Decoder dec;

		/// <summary>
		/// Set up in its simplest state.
		/// </summary>
		/// <param name="owningDoc">
        /// The document that receives the styles created while parsing.
        /// </param>
		internal RtfParser(OfficeDocument owningDoc)
		{
			// Specialized state processing to preserve formatting settings
            // of the document.
            FullInit();
            // Init does not touch owner, so it survives the per-block reinitialisation.
            owner = owningDoc;
        }

        internal void FullInit()
        {
			stylenum = 0;
            Init();
        }

        /// <summary>
        /// Used to initialize before each block* of RTF is exported.  This means that unbolded, left-alignment is the default.
        /// </summary>
        /// <remarks>
        /// *&quot;Block&quot; is an RTF/HTML field or paragraph for this Parser.
        /// </remarks>
        internal void Init()
		{
			stack = new System.Collections.Stack();
			// state and rootstate start as the same table. With balanced braces it is never
			// popped, so rootstate is always the bottom of the stack.
			state = rootstate = new System.Collections.Hashtable();
			stack.Push(state);
			numcolors = anchornum = 0;
            sectionnum = 0;
			colors = new System.Collections.Hashtable();
            anchorsections = new System.Collections.Hashtable();
            anchorlinks = new System.Collections.Hashtable();
			lb = null;
			tb = null;
            
            widths = new System.Collections.Queue();
            vertmerges = new System.Collections.Queue();
            skiprowend = true;
            ops = null;
            footer = null;
            cellends = null;

            // Default character settings
			rootstate["fs"] = "24";
            rootstate["up"] = "0";
            rootstate["dn"] = "0";
            rootstate["f"] = "0";
            rootstate["cf"] = "0";
            rootstate["ilvl"] = "0";

            // null outside list markers; "skip" while a listtext group is read; "echo" after it
            // closes, until the next par turns the paragraph into a list item.
            rootstate["listtext"] = null;
		}

        internal void RegisterListeners(RtfProgressListener prog, object p_param, RtfIsParseCancelled can, object c_param)
        {
            progress_listener = prog;
            progress_object = p_param;
            cancelled = can;
            cancelled_object = c_param;
        }

        internal void Parse(string str, OfficePart targetPart) 
		{
            // Leading and trailing whitespace is removed so the scan ends on the last closing
            // brace, not on trailing text.
            str = str.Trim();
			int c = 0;
			string data_type,num,hex;
			string hchars = "", chars = "";
			TextStyle style;

            // HACK: Paragraphs are entitled to be bullets on their own.
            TextStyle hangingBullet = owner.GetStyle("hangingbullet");

            if (hangingBullet == null)
            {
                hangingBullet = new TextStyle("hangingbullet");
                hangingBullet.ListItemStyle = TextStyle.ListStyle.HangingBullet;
                owner.AddStyle(hangingBullet.Name, hangingBullet);
            }

            // Init resets per-call state but not stylenum, so style names stay unique across calls
            // on one parser.
            Init();
            origtarget = target = targetPart;
		
			para = new Paragraph(target);
            toc = new ListBuilder(target, null);	// its links carry no font size of their own: not the bullets' 1pt style

            if (targetPart is WordDocument)
            {
                // A Word document opens section 1 before any text, so all content lands inside a
                // Section.
                handlecmd("sect", "", str, ref c);
            }

            // Send text as it reveals itself
			while (c < str.Length)
			{
                // Handle Listeners
                if (cancelled != null && cancelled_object != null && cancelled(cancelled_object)) return;
                // Percent done, e.g. c = 500 of 2000 gives 25. The long cast keeps c * 100 from
                // overflowing int past about 21 million characters.
                if (progress_listener != null) progress_listener(progress_object, (int)((long)c * 100 / str.Length));
                System.Windows.Forms.Application.DoEvents();

				if (str[c] == '{') 
				{
                    // Each group gets its own table. Lookups fall through to outer groups, so a
                    // setting lasts until the group's closing brace.
                    state = new System.Collections.Hashtable();
					stack.Push(state);
					c++;
                    continue;
				}
				else if(str[c] == '}') 
				{
                    stack.Pop();
                    // Popping restores the enclosing group's settings.
                    state = stack.Peek() as System.Collections.Hashtable;
					c++;

                    // HACK: Don't want legal numbered lists
                    if (lookup("listtext") == "skip")
                    {
                        // Closing the listtext group switches "skip" to "echo", so the next par
                        // emits a list item. The builder is created lazily with the hanging-bullet
                        // style.
                        rootstate["listtext"] = "echo";
                        if (lb == null) lb = new ListBuilder(target, hangingBullet);
                        lastilvl = -1; // Reset
                    }

                    if (state["ilvl"] != null)
                    {
                        // Unset
                        state["ilvl"] = "0";
                    }

                    // Leaving a group may change the font, so the decoder is chosen again.
                    refresh_decoder();
                    continue;
				}
				else if (str[c] == '\\') 
				{
					data_type = ""; hex = "";
                    c++;

                    // Written decoder does not handle   \ldblquote{}Example filler text to see\ab how it\par can \ldblquote transcend {quotes}!\rdblquote;

                    // PRECONDITION: while Control Symbol does not contain half-lettered lines.
                    while (char.IsLetter(str[c]) && char.IsLower(str[c])) data_type += str[c++];

                    if (data_type.ToString() == "")
                    {
						// No letters means a control symbol: exactly one character after the
						// backslash.
						data_type += (str[c++]);
                        if (data_type == "*") 
                        {
                            // Skips the backslash after "*" and reads the destination name: for
                            // \*\fldinst, data_type is "*" and num is "fldinst".
                            c++;
                            num = "";
                            while (char.IsLetterOrDigit(str[c])) num += str[c++];
                            handlecmd(data_type, num, str, ref c);
                            continue;
                        }
                        else if (data_type == "'")
                        {
                            chars = "" + read_8bit_char(str, ref c);
                            hchars = "";
                        }
                        else if (data_type == "\\" || data_type == "{" || data_type == "}") // \{ or backslash or \}
                        {
                            chars = "" + data_type;
                            hchars = "";
                        }
                        else continue;
                    }
                    else if (data_type == "u") 
                    {
                        hchars = "" + read_unicode_char(str, ref c);
                        chars = "";
                    }
                    else if (data_type == "rquote" || data_type == "lquote") 
                    {
                        chars = "'";
                        hchars = "";
                        // One space after \rquote or \lquote is its delimiter, not text.
                        if (str[c] == ' ') c++;
                    }
                    else if (data_type == "tab")
                    {
                        chars = " ";
                        hchars = "";
                    }
                    else
                    {
                        // PRECONDITION: if param is a number, its trailing space is a delimiter, removed with it.
                        if(char.IsLetterOrDigit(str[c]) || str[c] == '-')
                        {
                            // The parameter may start with '-' and run over letters and digits:
                            // for "\fs20 " data_type is "fs", hex is "20", and the space is
                            // consumed.
                            hex += (str[c++]);
                            while(char.IsLetterOrDigit(str[c])) hex += (str[c++]);
                        }
                        if (str[c] == ' ') c++;

                        handlecmd(data_type, hex, str, ref c);
                        continue;
                    }
				}
				else if (HasHexToSkip)
				{
					while(str[c] != '{' && str[c] != '}') c++;
                    continue;
				}
				else
				{
					// Plain text: nothing was carried over from a control symbol.
					chars = "";
					hchars = "";
				}


                
				// Collapse all the text we can
				while(str[c] != '{' && str[c] != '}') 
				{
					if(str[c] == '\\')
					{
						// Is \u1234?
						if(str[c+1] == 'u')
						{
							// Yes..
							if(str[c+2] == '-' || char.IsNumber(str[c+2]))
							{
								c+=2;
                                hchars += decode_text(chars) + read_unicode_char(str, ref c);
                                chars = "";
								continue;
							}
						}

						if(str[c+1] == '\'') 
						{
							c+=2;
							chars += read_8bit_char(str, ref c);
						}
                        else if (string.CompareOrdinal(str, c + 1, "rquote", 0, 6) == 0
                            || string.CompareOrdinal(str, c + 1, "lquote", 0, 6) == 0)
                        {
                            // 7 is the backslash plus the six letters of rquote or lquote.
                            c += 7;
                            if (str[c] == ' ') c++;
                            chars += "'";
						}
                        else if (string.CompareOrdinal(str, c + 1, "tab", 0, 3) == 0)
                        {
                            chars += " ";
                            // 4 is the backslash plus "tab".
                            c += 4;
                        }
						else break;
                        continue;
					}

					// Raw characters stay as 8-bit code units until decode_text maps them through
					// the current font's decoder.
					chars += (str[c++]);
                    
				}

                // For RTF extension:
                hchars += decode_text(chars); // Bastardized ASCII
				chars = "";

                // VS.NET makes a multiline string constant to a single-line string with       \r\n       yeah I know
                hchars = hchars.Replace("\r", "");
                // CR and LF in the RTF source are not text; breaks come only from \par and \line.
                hchars = hchars.Replace("\n", "");

				// A run that was only line breaks adds nothing.
				if(hchars == "") continue;

                if (Dest != null && Dest != "do")
                {
                    // Text in a destination other than "do" is handed over with the rest of its
                    // group. nextgrouptext leaves c on the group's closing brace, which the loop
                    // then pops.
                    handledesttext(hchars + nextgrouptext(str, ref c));
                    continue;
                }

                // Assumes we're in a paragraph, because fields, lists, RTF don't mix
                // Otherwise, we're in something that till now had no special handling, like a label
                // Merge all outputs only when styles change
                else if (Section == null)
                {
                    // HACK:  All non-listed parts will play on lb, but be scrapped
                    if (lookup("listtext") == "skip")
                    {
                        // Breaks a perfectly good listbuilder algorithm because of a period as javascript continuation bug
                        // Later <MID> says to start new list, so sticking with old no worries
                        listnumber = hchars.Trim().Replace(".", "");
                        continue;
                    }

                    // Numbered list workaround call
                    if(Dest == "do" && lookup("do_started") == null)
                    {
                        // Dest cmd goes to text ; Dest text goes here
                        handlecmd("par", "", str, ref c);
                        // Recorded in rootstate, so the opening par is issued once per Init, not
                        // once per "do" run.
                        rootstate["do_started"] = "true";
                    }

                    // The first range of a paragraph also creates the paragraph style from the
                    // current alignment. stylenum is advanced so the range style gets a different
                    // name.
                    if (para.Count == 0) 
					{
                        style = new TextStyle("style-" + stylenum++);
                        initparastyle(style);
                        para.PartStyle = style;
                        owner.AddStyle("style-" + (stylenum - 1), style);
					}

                    // The range style uses the current stylenum, which is advanced only after the
                    // range is added.
                    style = new TextStyle("style-" + stylenum);                    
                    initstyle(style);

                    if (lookup("url") == null)
                        AddTextRangeToParagraph(hchars, para, "style-" + stylenum, owner, style);
                    else
                    {
                        string url = lookup("url");
                        string section = anchorsections[url] as string;
                        // A link to a bookmark already seen in another section gets that section's
                        // file. "#intro" bookmarked in section 2 and linked from section 3 becomes
                        // "document2.html#intro".
                        if (section != null && int.Parse(section) != sectionnum)
                        {
                            url = "document" + section + ".html" + url;
                        }

                        LinkRange l = AddLinkRangeToParagraph(hchars, url, para, "style-" + stylenum, owner, style);
                        // The bookmark is not known yet, so the link is recorded for bkmkstart to
                        // prefix later.
                        if (section == null)
                        {
                            System.Collections.ArrayList ar = anchorlinks[url] as System.Collections.ArrayList;
                            if(ar == null)
                            {
                                ar = new System.Collections.ArrayList();
                                anchorlinks[url] = ar;
                            }
                            ar.Add(l);
                        }
                        // The URL is used by one range only, so text after the field result is
                        // plain.
                        rootstate.Remove("url");
                    }

                    stylenum++;
                }

                // Font Table
                else if (Section == "fonttbl")
                {
                    hchars = hchars.Trim();
                    // text enters fonttable through {\f---- Text;}
                    if(hchars.Length > 0)
                    {
                        string fnum = "f" + lookup("f");
                        // Font names are stored under "f<n>" without the trailing ';': {\f1
                        // Arial;} gives rootstate["f1"] = "Arial".
                        rootstate[fnum] = hchars.Replace(";","");

                        // Every font number is guaranteed its own \f except for obvious tricks with tables
                        rootstate[fnum + "_decoder"] = decoder(lookup("fcharset"));
                    }
                }

                // Color Table
                else if (Section == "colortbl" && hchars == ";")
                {
                    // Each ';' closes one colour entry. Components not given stay "0", so an entry
                    // with none is black.
                    colors[numcolors++] = new WebColor(Red,Green,Blue);
                    state["red"] = state["blue"] = state["green"] = "0";
                }

                // Text Styles
                else if (Section == "stylesheet" && lookup("s") != null)
                {
                    // Style names are stored under "s<n>", e.g. "s2" = "heading 2", which the
                    // heading checks parse later.
                    rootstate["s" + lookup("s")] = hchars.Replace(";", "");
                }
			}

            // Finished
            handlecmd("par", "", str, ref c);

            // Add last paragraph (happens when you don't end w/ a paragraph\par)
            OfficeParts oeons = target as OfficeParts;
            if (footer != null && oeons != null) oeons.Add(footer);

            WordDocument wd = owner as WordDocument;
            // The table of contents is attached only when the whole document is the parse target.
            if (wd != null && origtarget == wd) wd.TableOfContents = toc.TheLists;
		}

		private void handlecmd(string cmd, string param, string str, ref int i)
		{
            if (cmdcases == null)
            {
                // Standard, tested, and cut
                cmdcases = new System.Collections.Hashtable(92, 0.5F);
                cmdcases.Add("colortbl", 0);
                cmdcases.Add("fonttbl", 1);
                cmdcases.Add("stylesheet", 2);
                cmdcases.Add("*", 3);
                cmdcases.Add("red", 4);
                cmdcases.Add("blue", 5);
                cmdcases.Add("green", 6);
                cmdcases.Add("line", 7);
                cmdcases.Add("par", 8);
                cmdcases.Add("b", 9);
                cmdcases.Add("i", 10);
                cmdcases.Add("ul", 11);
                cmdcases.Add("embo", 12);
                cmdcases.Add("shad", 13);
                cmdcases.Add("fldrslt", 14);
                cmdcases.Add("header", 15);
                cmdcases.Add("footer", 16);
                cmdcases.Add("bliptag", 17);
                cmdcases.Add("shp", 18);
                cmdcases.Add("pict", 19);
                cmdcases.Add("f", 20);
                cmdcases.Add("fs", 21);
                cmdcases.Add("up", 22);
                cmdcases.Add("dn", 23);
                cmdcases.Add("cf", 24);
                cmdcases.Add("ilvl", 25);
                cmdcases.Add("uc", 26);
                cmdcases.Add("fcharset", 27);
                cmdcases.Add("plain", 28);
                cmdcases.Add("ql", 29);
                cmdcases.Add("qc", 30);
                cmdcases.Add("qr", 31);
                cmdcases.Add("qj", 32);
                cmdcases.Add("sn", 33);
                cmdcases.Add("sv", 34);
                cmdcases.Add("clvmgf", 35);
                cmdcases.Add("clvmrg", 36);
                cmdcases.Add("listtext", 37);
                cmdcases.Add("intbl", 38);
                cmdcases.Add("cell", 39);
                cmdcases.Add("clw", 40);
                cmdcases.Add("trowd", 41);
                cmdcases.Add("pard", 42);
                cmdcases.Add("s", 43);
                cmdcases.Add("pntext", 44);
                cmdcases.Add("sect", 45);
            }

			int Width=0;
			OfficeParts oeons = target as OfficeParts;

            // Unknown control words are ignored
            object index = cmd == null ? null : cmdcases[cmd];
            if (index == null) return;

            switch ((int)index)
            {
                #region Standard Cuts
                case 0: // "colortbl":
                    state["red"] = state["blue"] = state["green"] = "0";
                    // The colour components are reset so that an entry with none given is black.
                    Section = cmd;
                    break;
                case 1: // "fonttbl":
                case 2: // "stylesheet":
                    Section = cmd;
                    break;
                case 3: // "*":
                    // Dest is stored in the current group, so the destination ends with that
                    // group.
                    Dest = param;
                    break;
                case 4: // "red":
                case 5: // "blue":
                case 6: // "green":
                    state[cmd] = param;
                    break;
                case 7: // "line":
                    // A line break at the start of a paragraph is dropped.
                    if (para.Count != 0) para.Add(new Break(para));
                    break;
                case 8: // "par":
                    // Paragraph Cut
                    if (lookup("listtext") != "echo")
                    {
                        if (lb != null)
                        {
                            if (oeons != null && lookup("__skiptext__") == null) oeons.Merge(lb.TheLists);
                            lb = null;
                        }
                    }

                    // handle a potential numbered list. does not break
                    if (lookup("listtext") == "echo")
                    {
                        rootstate["listtext"] = null;
                        // ilvl counts from 0 but ListBuilder levels from 1, hence lvl + 1 below.
                        int lvl = int.Parse(lookup("ilvl"));
                        int ordn = 0;

                        switch (listnumber)
                        {
                            case "-": liststyle = TextStyle.ListStyle.Hyphen; break;
                            case "o": liststyle = TextStyle.ListStyle.Circle; break;
                            // Symbols aren't supported as fonts, so use webdings or wingdings
                            case "§": liststyle = TextStyle.ListStyle.Square; break;
                            case "·": liststyle = TextStyle.ListStyle.Hyphen; break;
                            // Any marker not in the bullet cases is a number; parselistnum also
                            // sets liststyle.
                            default: ordn = parselistnum(listnumber, lvl); break;
                        }

                        TextStyle style = new TextStyle("style-" + stylenum++);
                        initliststyle(style);
                        owner.AddStyle("style-" + (stylenum - 1), style); // Let our style cache deal with it

                        // Within the numbered lists
                        if (listnumber == "-" || listnumber == "o" || listnumber == "§" || listnumber == "·")
                            lb.AddItemBulleted(para, style, lvl + 1);
                        else lb.AddItemNumbered(para, style, lvl + 1, ordn);
                    }

                    // Table Cell/Row Cut
                    else if (tb != null && lookup("intbl") == null)
                    {
                        // A par outside intbl ends the table. All cells gathered so far are turned
                        // into rows here.
                        skiprowend = true;
                        // Add a cell memento with cumulative width
                        // Maps widths from each cell end cmd
                        System.Collections.Hashtable w2c = new System.Collections.Hashtable();
                        // Maps each cumulative right edge to its column index. With edges 1000,
                        // 2500 and 4000, w2c is {0:0, 1000:1, 2500:2, 4000:3}, so a cell from 1000
                        // to 4000 spans 3 - 1 = 2 columns.
                        w2c[0] = 0;
                        int x = 1;
                        foreach (int i1 in cellends.Keys) w2c[i1] = x++;

                        // Families from the last row
                        System.Collections.Hashtable familylast = new System.Collections.Hashtable();
                        System.Collections.Hashtable family = new System.Collections.Hashtable();

                        // Translate from width to column numbers
                        Width = 0;
                        foreach (object o in mementos)
                        {
                            // After a memento exists, the next entity is always a row.
                            // This is very unlikely to change.  In any case, I know where it was
                            // supposed to go when it was made.
                            if (o is CellMemento)
                            {
                                // Add to family tree w/ parent '-1'
                                CellMemento cm = o as CellMemento;
                                // A merge start is recorded by its left edge. A continuation finds
                                // the cell at the same left edge in the previous row and makes it
                                // one row taller, so chains of continuations keep pointing at the
                                // start cell.
                                if (cm.VertMergeBegin) family[Width] = cm; // Said to be the multiple key
                                if (cm.VertMergeCont)
                                {
                                    // Help inherit from the parent, who is then one taller
                                    family[Width] = familylast[Width];
                                    (family[Width] as CellMemento).Height++;
                                }

                                // Move on to next cell ...
                                Width += cm.Width;
                            }
                            else if (o is RowEndMemento)
                            {
                                // Check vert merges
                                Width = 0;
                                familylast = family;
                                family = new System.Collections.Hashtable();
                            }
                        }

                        // ...and translate from cumulative width to number of cells spanned
                        Width = 0;
                        tb.StartNewRow();
                        foreach (object o in mementos)
                        {
                            if (o is CellMemento)
                            {
                                CellMemento cm = o as CellMemento;
                                // Continuation cells emit nothing; the taller cell above covers
                                // their place.
                                if (!cm.VertMergeCont)
                                {
                                    int span = (int)w2c[cm.Width + Width] - (int)w2c[Width];
                                    tb.AddCell(cm.Body, cm.Height, span);
                                }

                                Width += cm.Width;
                            }
                            else if (o is RowEndMemento)
                            {
                                // Next row plz
                                tb.StartNewRow();
                                Width = 0;
                            }
                        }

                        if (oeons != null) oeons.Add(tb.TheTable);
                        tb = null;
                        cellends = null;
                        // tb is now null, so this emits the paragraph that followed the table
                        // through the ordinary branches.
                        handlecmd("par", "", str, ref i);	// the paragraph that ended the table
                    }
                    // Inner Table Cut
                    // HACK: NOTE: DOES NOT HANDLE MERGES!
                    else if (tb != null)
                    {
                        // Section()s can't (shouldn't later if I write it) be in any other object than an OfficeParts
                        if (ops == null) ops = new OfficeParts();
                        // Inside a cell, paragraphs gather in ops until \cell closes it.
                        ops.Add(para);
                    }

                    // Footer handled specially
                    else if (lookup("footer") != null) footer = para;

                        // Standard paragraph cut
                    else
                    {
                        // An empty paragraph returns before the flush, so the same Paragraph
                        // object stays current.
                        if (para.Count == 0) return;
                        if (oeons != null && lookup("__skiptext__") == null) oeons.Add(para);

                        // Add everything that can be a Heading within a specified TOC
                        try
                        {
                            // Throws exceptions
                            int level = int.Parse(lookup("s" + lookup("s")).Replace("heading ", ""));

                            // Make an anchor and a boiler
                            Paragraph label = new Paragraph(target);

                            // The link uses the anchor number the Heading took when \s created it.
                            // Incrementing here gives the next heading a new number.
                            label.Add(new LinkRange(label, para.ToString(), "document"+sectionnum+".html#" + (anchornum++)));
                            toc.AddItemNumbered(label, null, level, -1);
                        }
                        catch (Exception) { }
                    }

                    // Flush!
                    para = new Paragraph(target);
                    break;                   
				case 9: // "b":
				case 10: // "i":
                case 11: // "ul":
                case 12: // "embo":
                case 13: // "shad":
                case 14: // "fldrslt":
                case 15: // "header":
                case 16: // "footer"
                case 17: // "bliptag"
                case 18: // "shp":
                case 19: // "pict":
                    // These switch on whatever the parameter is.
                    state[cmd] = "on";
                    break;
				case 20: // "f":
				case 21: // "fs":
                case 22: // "up":
                case 23: // "dn":
				case 24: // "cf":
                case 25: // "ilvl":
                case 26: // "uc":
                case 27: // "fcharset":
                    state[cmd] = param;
                    // A new font can bring a different charset decoder.
                    if(cmd == "f") refresh_decoder();
                    break;
                case 28: // "plain":
                    // A null entry makes lookup fall through to outer groups, so this clears only
                    // what this group set.
                    state["f"] = state["b"] = state["i"] = state["ul"] = state["embo"] = state["shad"] = null;
                    break;
                case 29: // "ql":
                case 30: // "qc":
                case 31: // "qr":
                case 32: // "qj":
                    // Alignment lives in rootstate so it outlasts groups; at most one of the four
                    // is on.
                    rootstate["ql"] = rootstate["qc"] = rootstate["qr"] = rootstate["qj"] = null;
                    rootstate[cmd] = "on";
                    break;
                case 33: // "sn":
                    // The value is read up to the next closing brace, and i is left on that brace.
                    param = nexttext(str, ref i);
                    rootstate[cmd] = param;
                    break;
                case 34: // "sv":
                    // The WordArt text is kept for the wzDescription that follows in the same
                    // shape.
                    if (lookup("sn") == "gtextUNICODE") rootstate["__wordart__"] = nexttext(str, ref i);
                    else if (lookup("sn") == "wzDescription")
                    {
                        Image img;
                        if (lookup("__chart__") != null)
                        {
                            img = new Chart(target);
                            rootstate.Remove("__chart__");
                        }
                        else if (lookup("__wordart__") != null)
                        {
                            img = new WordArt(target, lookup("__wordart__"));
                            rootstate.Remove("__wordart__");
                        }
                        else img = new Image(target);

                        param = nexttext(str, ref i);

                        // \'0d in the description stands for line breaks when the parser reads it.
                        WebTextParser wtp = new WebTextParser(param.Replace("\\'0d", Environment.NewLine));

                        // A shape whose description carries no serial adds no image.
                        if (wtp.ImageSerial == null) break;
                        img.Serial = wtp.ImageSerial;

                        // The only place where I see the shp should be slam-dunk here
                        // HACK!
                        System.Collections.Hashtable s = table_lookup("shp");
                        // Marking the shape group stops its text and lists from reaching the
                        // target. Outside a shape group, the running paragraph is flushed first so
                        // the image follows it.
                        if (s != null) s["__skiptext__"] = "on";
                        else handlecmd("par","",str,ref i);

                        oeons.Add(img);
                    }
                    break;
                case 35: // "clvmgf":
                case 36: // "clvmrg":
                    // We pass the cmd flag above
                    // Last occurrence wins
                    state["clvm"] = cmd;
                    break;
                case 37: // "listtext"
                    rootstate["listtext"] = "skip";
                    break;
                case 38: // "intbl":
                    if (tb == null)
                    {
                        tb = new TableBuilder(target);
                        // The first intbl starts the table builder and its memento queue.
                        mementos = new System.Collections.Queue();
                    }
                    rootstate[cmd] = "on";
                    break;
                case 39: //"cell":
                    // cell is the only robust delimiter cell.  Row delimiting is there to keep lazy
                    // buildhtml calls from using it as a paragraph.  A new row w/o a cell mementos as
                    // a single empty paragraph.

                    // Assign cell height delegation as is done above for width
                    string ch = vertmerges.Dequeue() as string;

                    // Automagically, the ending cell can contain tables
                    handlecmd("par", "", str, ref i);

                    if (ops == null) ops = new OfficeParts();
                    // Add trailing lists if present
                    if (lb != null)
                    {
                        ops.Merge(lb.TheLists);
                    }

                    // Height starts at 1 and grows when later rows continue a vertical merge.
                    mementos.Enqueue(new CellMemento(ops, (int) widths.Dequeue(), 1,
                        ch == "clvmgf", ch == "clvmrg"));

                    para = new Paragraph(target);
                    ops = null;
                    lb = null;

                    // This isn't ideal, but it preserves cell vs row for later,
                    // and because it's a low-level feature is all right.
                    skiprowend = false;
                    break;
                case 40: // "clw":
                    // Delegate cell width
                    if (cellends == null) cellends = new System.Collections.SortedList();

                    try
                    {
                        vertmerges.Enqueue(lookup("clvm"));
                        state["clvm"] = null;
                        // Edges are cumulative: clw 1000 then clw 1500 give keys 1000 and 2500. An
                        // edge already present from an earlier row makes SortedList.Add throw
                        // ArgumentException, which is caught, so each edge is kept once. The
                        // finally still advances lastcellend.
                        Width = int.Parse(param.Replace("Width", ""));
                        widths.Enqueue(Width);

                        // Smallest Width apart from parent table is now Width + parent end offset
                        cellends.Add(lastcellend + Width, null);
                    }
                    catch (ArgumentException)
                    {
                    }
                    finally { lastcellend += Width; }
                    break;
                case 41: // "trowd":
                    // A new row definition restarts the edges. A row end is queued only if a cell
                    // came since the last one.
                    lastcellend = 0;
                    if (mementos != null)
                    {
                        if (!skiprowend) mementos.Enqueue(new RowEndMemento());
                        skiprowend = true;
                    }
                    rootstate["intbl"] = null;
                    // Clears what the previous row definition left, so its widths and merge flags
                    // do not reach this row's cells.
                    vertmerges.Clear();
                    widths.Clear();
                    break;
                case 42: // "pard":
                    state["s"] = null;
                    break;
                case 43: // "s":
                    state[cmd] = param;

                    // If in stylesheet, don't bother
                    if (Section == "stylesheet") break;

                    // Create a paragraph number id if a Heading (record local to paragraph
                    // in case the document changes)
                    try
                    {
                        // A heading style turns the running paragraph into a Heading. It takes the
                        // anchor number its contents link will use.
                        int n = int.Parse(lookup("s" + lookup("s")).Replace("heading ", ""));

                        para = new Heading(target, n, anchornum);
                    }
                    catch (Exception) { }
                    break;
                case 44: // "pntext"
                    while (str[i] != '}') i++;
                    break;
                case 45: // "sect"
                    // Close the running paragraph if a section is already open
                    if(target != origtarget) handlecmd("par","",str,ref i);

                    // Sections are numbered from 1, and each is added to origtarget, which must be
                    // an OfficeParts.
                    target = new Section(origtarget, ++sectionnum);
                    (origtarget as OfficeParts).Add(target);
                    break;

                default:
                    break;
                #endregion
            }
        }

        private void handledesttext(string text)
        {
            switch (Dest)
            {
                case "fldinst": // e.g. HYPERLINK "url"
                    // Strips datafield groups, braces and control words, then collapses
                    // whitespace, leaving e.g. HYPERLINK "name".
                    text = System.Text.RegularExpressions.Regex.Replace(text, @"{\\\*\\datafield[ \r\n]*[0-9a-f]*}", "");
                    text = text.Replace("{", "").Replace("}", "");
                    text = System.Text.RegularExpressions.Regex.Replace(text, @"\\[a-zA-Z0-9]*", "");
                    text = System.Text.RegularExpressions.Regex.Replace(text, @"[ \r\n][ \r\n]*", " ");
                    text = text.Trim();

                    string[] cmds = text.Split(' ');
                    int i;

                    if (cmds[0] == "SHAPE")
                    {
                        break; // Ignore it for the moment
                    }

                    for (i = 0; i < cmds.Length; i++)
                        cmds[i] = cmds[i].Replace("\"", "");

                    if (cmds[0] == "HYPERLINK")
                    {
                        // An empty first argument falls back to the second.
                        string url = cmds[1] != "" ? cmds[1] : cmds[2];
                        try
                        {
                            // Anything Uri cannot parse as absolute is taken as a bookmark name:
                            // "intro" becomes "#intro".
                            Uri u = new Uri(url);
                            rootstate["url"] = url;
                        }
                        catch (Exception)
                        {
                            rootstate["url"] = "#" + url;
                        }
                    }
                    else if (cmds[0] == "REF")
                    {
                        rootstate["url"] = "#" + cmds[1];
                    }
                    break;
                case "objclass":
                    // Charts are embedded as graph or spreadsheet objects
                    if (text.Trim().StartsWith("MSGraph.Chart") || text.Trim().StartsWith("Excel.Chart"))
                    {
                        rootstate["__chart__"] = "true";
                    }
                    break;
                case "bkmkstart":
                    // The bookmark's section is recorded so later links get the right file. Links
                    // collected before it are fixed up below.
                    para.Add(new Anchor(para,text.Trim()));
                    anchorsections["#"+text.Trim()] = sectionnum+"";
                    System.Collections.ArrayList al = anchorlinks["#"+text.Trim()] as System.Collections.ArrayList;
                    if(al != null)
                    {
                        foreach(LinkRange l in al)
                        {
                            int thissect = sectionnum;
                            try
                            {
                                OfficeComponent parent = l.Parent;
                                while(!(parent is Section)) parent = parent.Parent;
                                thissect = ((Section)parent).Number;
                            }
                            catch(Exception){}
                            // Links in the same section keep "#name"; others get the
                            // "documentN.html" prefix. A link with no Section ancestor throws
                            // during the walk, leaving thissect equal to sectionnum.
                            l.URL = (thissect == sectionnum ? "" : "document"+sectionnum+".html") + l.URL;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        private void initstyle(TextStyle style)
        {
            try { style.FontName = cleanup_font_name(lookup("f" + lookup("f"))); }
            catch (Exception) { style.FontName = ""; }

            // Half-points to points with integer division: 24 gives 12 and 21 gives 10. A missing
            // or unparsable size gives -1.
            try { style.FontSize = int.Parse(lookup("fs")) / 2; }
            catch (Exception) { style.FontSize = -1; }

            // cf indexes the colour table; a missing entry gives null.
            try { style.FontColor = colors[int.Parse(lookup("cf"))] as WebColor; }
            catch (Exception) { style.FontColor = null; }

            style.GenericFontFamily = TextStyle.FontFamily.Monospace;
            style.Bold = gettristate("b");
            style.Italic = gettristate("i");
            style.Underline = gettristate("ul");
            style.Shadow = gettristate("shad");
            style.Emboss = gettristate("embo");
            style.SuperScript = gettrifromint("up");
            style.SubScript = gettrifromint("dn");
        }

        private void initparastyle(TextStyle style)
        {
            // Paragraph alignment flags; don't bleed across
            style.Align = TextStyle.TextAlignStatus.none;

            if (lookup("ql") != null)
                style.Align = TextStyle.TextAlignStatus.left;
            else if (lookup("qc") != null)
                style.Align = TextStyle.TextAlignStatus.center;
            else if (lookup("qr") != null)
                style.Align = TextStyle.TextAlignStatus.right;
            else if (lookup("qj") != null)
                style.Align = TextStyle.TextAlignStatus.justify;
        }

        private void initliststyle(TextStyle style)
        {
            // LIST INIT
            style.ListItemStyle = liststyle;
        }

        /// <summary>
        /// Strips one trailing charset word: "Arial Cyr" becomes "Arial". Null passes through.
        /// </summary>
        private static string cleanup_font_name(string orig)
        {
            __cleanup_font_name(ref orig, "Baltic");
            __cleanup_font_name(ref orig, "Cyr");
            __cleanup_font_name(ref orig, "Greek");
            return orig;
        }

        private static void __cleanup_font_name(ref string orig, string ending)
        {
            if (orig != null && orig.EndsWith(" " + ending))
            {
                orig = System.Text.RegularExpressions.Regex.Replace(orig, " " + ending + "$", "");
            }
        }

        /// <summary>
        /// At a deeper level than the last, the marker is tried as decimal, then roman, then
        /// letters, and the kind is remembered for that level. Later markers at that level reuse
        /// it. So "c" opening a level is read as roman 100, not letter 3, while "a" fails as roman
        /// and gives 1.
        /// </summary>
        private int parselistnum(string text, int level)
        {
            int x = 0;
            if (lastilvl < level)
            {
                // Basically: Who is first? No one knows!
                try
                {
                    x = int.Parse(text);
                    rootstate["_lastnum" + level + "_"] = "num";
                    liststyle = TextStyle.ListStyle.Decimal;
                }
                catch (Exception)
                {
                    try
                    {
                        x = parseroman(text);
                        rootstate["_lastnum" + level + "_"] = "roman";
                    }
                    catch (Exception)
                    {
                        x = parsebase26(text);
                        rootstate["_lastnum" + level + "_"] = "alpha";
                    }
                }
            }
            else
            {
                // With no kind remembered for this level, x stays 0 and liststyle keeps its last
                // value.
                switch (lookup("_lastnum" + level + "_"))
                {
                    case "num":
                        x = int.Parse(text);
                        liststyle = TextStyle.ListStyle.Decimal;
                        break;
                    case "roman":
                        x = parseroman(text);
                        liststyle = char.IsUpper(text[0]) ? TextStyle.ListStyle.UpperRoman : TextStyle.ListStyle.LowerRoman;
                        break;
                    case "alpha":
                        x = parsebase26(text);
                        liststyle = char.IsUpper(text[0]) ? TextStyle.ListStyle.UpperAlpha : TextStyle.ListStyle.LowerAlpha;
                        break;
                }
            }

            // Returning to a shallower level forgets the kinds of the deeper ones, so a later
            // sublist is detected again.
            for (int i = lastilvl; i > level; i--)
                rootstate["_lastnum" + i + "_"] = null;

            lastilvl = level;
            return x;
        }

        private int parseroman(string text)
        {
            int x, i;
            string up = text.ToUpper();

            for (x = i = 0; x < up.Length; x++)
            {

                // A smaller digit before a larger one is subtracted as a pair: "XIV" is 10 + (5 -
                // 1) = 14. Any other letter throws.
                if (x == up.Length - 1 || romandigit(up[x]) >= romandigit(up[x + 1]))
                    i += romandigit(up[x]);
                else
                {
                    i += romandigit(up[x + 1]) - romandigit(up[x]);
                    x++;
                }
            }

            liststyle = char.IsUpper(text[0]) ? TextStyle.ListStyle.UpperRoman : TextStyle.ListStyle.LowerRoman;
            return i;
        }

        private static int romandigit(char c)
        {
            switch (c)
            {
                case 'I': return 1;
                case 'V': return 5;
                case 'X': return 10;
                case 'L': return 50;
                case 'C': return 100;
                case 'D': return 500;
                case 'M': return 1000;
                default:
                    throw new Exception("invalid roman numeric string");
            }
        }

        private int parsebase26(string text)
        {
            int x, mult = 1, sum = 0;
            string up = text.ToUpper();
            for (x = up.Length - 1; x >= 0; x--)
            {
                // Letters with no zero digit: "A" = 1, "Z" = 26, "AA" = 27. Non-letters give
                // out-of-range values without throwing.
                sum += mult * (up[x] - 'A' + 1);
                mult *= 26;
            }

            liststyle = char.IsUpper(text[0]) ? TextStyle.ListStyle.UpperAlpha : TextStyle.ListStyle.LowerAlpha;
            return sum;
        }

        private string lookup(string key)
        {
            string x = _lookup(key);
            // An empty cf counts as colour 0.
            if (key == "cf" && x == "") x = "0";
            return x;
        }

        private string _lookup(string key)
        {
            // Works on a clone so the scan leaves the real stack intact. The innermost group is
            // searched first.
            System.Collections.Stack s = (System.Collections.Stack)stack.Clone();
            object o;
            System.Collections.Hashtable h;
            while (s.Count > 0)
            {
                o = s.Pop();
                h = o as System.Collections.Hashtable;
                // A null entry falls through to the next outer group.
                if (h[key] != null) return (o as System.Collections.Hashtable)[key] as string;
            }

            return null;
        }

        private System.Collections.Hashtable table_lookup(string key)
        {
            System.Collections.Stack s = (System.Collections.Stack)stack.Clone();
            object o;
            System.Collections.Hashtable h;
            while (s.Count > 0)
            {
                o = s.Pop();
                h = o as System.Collections.Hashtable;
                if (h[key] != null) return o as System.Collections.Hashtable;
            }

            return null;
        }

        // Object properties
        public string Section
        {
            // Section and Dest are written into the current group, so they end with its closing
            // brace.
            get { return lookup("__section__"); }
            set { state["__section__"] = value; }
        }
		public string Dest
		{
			get { return lookup("__dest__"); }
			set { state["__dest__"] = value; }
		}

        // Returns true if hex should not be treated as text
		public bool HasHexToSkip
		{
			get
			{			
				return (lookup("pict") != null || Dest == "objdata");
			}
		}
		public bool InShape
		{
			get
			{return (lookup("shp")!=null);}
		}

		public byte Red
		{
			// Throws if the component is missing or above 255.
			get { return byte.Parse(lookup("red")); }
            set { state["red"] = value; }
		}
		public byte Green
		{
            get { return byte.Parse(lookup("green")); }
            set { state["green"] = value; }
		}
		public byte Blue
		{
            get { return byte.Parse(lookup("blue")); }
            set { state["blue"] = value; }
		}

        private TextStyle.TextEffectStatus gettristate(string attr)
		{
			// Any value other than null or "off" counts as on.
			if (lookup(attr) != null && lookup(attr) != "off") return TextStyle.TextEffectStatus.On;
			return TextStyle.TextEffectStatus.Off;
		}
        private TextStyle.TextEffectStatus gettrifromint(string attr)
		{
            if (lookup(attr) == null) return TextStyle.TextEffectStatus.Off;
            // up and dn hold numbers; any nonzero value is on.
            if (int.Parse(lookup(attr)) == 0) return TextStyle.TextEffectStatus.Off;
            return TextStyle.TextEffectStatus.On;
		}

        private System.Text.Decoder decoder(string num)
        {
            // Charsets 0, 1 and 2 get no decoder, so bytes pass through as code units.
            if (num == "0" || num == "1" || num == "2") return null;
            // Windows-1252 (also known as Western) is the ASCII charset that 
            // we default to.  Win1252 is ISO 8859-1 extended with 40 useful characters in its range.
            // First range for each is IBM extended

            if (num == "128" && !(target is Section)) return __decoder("shift_jis");
            if (num == "129" && !(target is Section)) return __decoder("ks_c_5601-1987");
            if (num == "134" && !(target is Section)) return __decoder("gb2312");
            if (num == "161") return __decoder("iso-8859-7");
            if (num == "186") return __decoder("iso-8859-13");
            if (num == "204") return __decoder("windows-1251");
            return null;
        }

        private static System.Text.Decoder __decoder(string name)
        {
            System.Text.Decoder x = null;
            try
            {
                // GetEncoding throws when the encoding is unavailable; the font then gets no
                // decoder.
                x = System.Text.Encoding.GetEncoding(name).GetDecoder();
            }
            catch (Exception)
            {
                x = null;
            }
            return x;
        }

        private char int2char(int i)
        {
            // Unicode check: if we're here, we don't check for things we don't want to duplicate
            if (dec != null) return (char)i;

            switch (i)
            {  // #'-## are extended ascii
                // Without a decoder, cp1252 curly quotes and the ellipsis are mapped to Unicode.
                case 145: case 146: return '\'';
                case 147: case 148: return '\"';
                case 133: return '…';
                default:
                    return (char)i;
            }
        }

		private string read_8bit_char(string str, ref int i)
		{
            // Read #-## hexadecimal character, assuming cp1252
            string hex = str.Substring(i,2);
            i+=2;
            char c = int2char(int.Parse(hex,System.Globalization.NumberStyles.HexNumber));
            return new string(c,1);
		}

        private char read_unicode_char(string str, ref int i)
        {
            string dec = "";

            // If first word char isn't a number it is assumed to be negative
            if (str[i] == '-') dec += str[i++];
            while (char.IsNumber(str[i]))
                dec += str[i++];

            // Skip \' X skippable fillers, as many as \uc says (1 by default)
            // Newlines seem to be skippable fillers too!
            int check = i, fillers = int.Parse(lookup("uc") ?? "1");
            while (true)
            {
                if (fillers > 0 && str.Length - i >= 2 && str.Substring(i, 2) == "\\'") { i += 4; fillers--; }
                else if (str[i] == '\r' || str[i] == '\n') i++;
                else break;
            }
            if (check == i) i++;

            // Trust me, you don't want to use .Replace
            return int2char(int.Parse(dec));
        }

        private string decode_text(string text) 
        {
            // Skip if invalid
            string result = text;

            if (text != "" && dec != null)
            {	// Alg: string -> chars -> byte -> chars -> string
                // Each char is narrowed to its low byte. This holds because these chars came from
                // \'hh bytes or raw 8-bit text.
                byte[] bytes = new Byte[text.Length];
                char[] chars = text.ToCharArray();
                int copykounter;

                for(copykounter = 0; copykounter < chars.Length; copykounter++)
					bytes[copykounter] = (byte)chars[copykounter];

                chars = new char[dec.GetCharCount(bytes, 0, bytes.Length)];
                dec.GetChars(bytes, 0, bytes.Length, chars, 0);
                result = new string(chars);
            }

            return result;
        }
        private void refresh_decoder()
        {
            // Decoders are cached per font under "f<n>_decoder" when the font table is read.
            dec =  rootstate["f" + lookup("f") + "_decoder"] as System.Text.Decoder;
        }

        private static string nexttext(string str, ref int i)
        {
            // With no closing brace ahead, IndexOf returns -1 and Substring throws.
            int end = str.IndexOf('}', i);
            string ret = str.Substring(i, end - i);
		
            i = end; // i equals closing } of field            
            return ret.Replace("\n","").Replace("\r","");
        }

        private static string nextgrouptext(string str, ref int i)
        {
            // Traverse the next block to have a read, then trim len-1 off the end
            int c = i, brack;

            // Starts at depth 1 because the opening brace was already passed. The text excludes
            // the closing brace, and i is left on it.
            for (brack = 1; brack > 0; i++)
            {
                if (str[i] == '{') brack++;
                else if (str[i] == '}') brack--;
            }

            // One too many
            i--;

            // c is first, i-1 is last
            return str.Substring(c, i - c);
        }

        private static void AddTextRangeToParagraph(string text, TextRangeContainer oewp, string stylename,
            OfficeDocument doc, TextStyle laststyle)
        {
            TextRange newtr = new TextRange(oewp, text);
            doc.AddStyle(stylename, laststyle);
            newtr.PartStyle = laststyle;
            oewp.Add(newtr);
        }

        private static LinkRange AddLinkRangeToParagraph(string text, string url, TextRangeContainer oewp, string stylename,
            OfficeDocument doc, TextStyle laststyle)
        {
            LinkRange newtr = new LinkRange(oewp, text, url);
            doc.AddStyle(stylename, laststyle);
            newtr.PartStyle = laststyle;
            oewp.Add(newtr);
            return newtr;
        }

        /// <summary>
        /// Holds one cell until the table ends and column spans can be worked out from all rows.
        /// Height grows for vertical merges.
        /// </summary>
        private class CellMemento
        {
            private bool vmbegin, vmcont;
            private int width, height;
            private OfficePart body;

            public CellMemento(OfficePart body, int width, int height, bool vmbegin, bool vmcont)
            {
                this.body = body;
                this.width = width;
                this.height = height;
                this.vmbegin = vmbegin;
                this.vmcont = vmcont;
            }

            public int Width
            {
                get { return width; }
                set { width = value; }
            }

            public int Height
            {
                get { return height; }
                set { height = value; }
            }

            public OfficePart Body
            {
                get { return body; }
            }

            public bool VertMergeBegin
            {
                get { return vmbegin; }
            }

            public bool VertMergeCont
            {
                get { return vmcont; }
            }
        }

        // Lookup table from control word to handler case, built once
        private static System.Collections.Hashtable cmdcases = null;
        /// <summary>
        /// Marks a row boundary in the memento queue.
        /// </summary>
        private class RowEndMemento { public RowEndMemento() { } }
	}
}
