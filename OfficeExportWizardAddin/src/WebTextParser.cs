/*
 * Reads and writes labelled description text for an export part: parse splits the text at five
 * known labels and stores what follows each in ShortDesc, LongDesc, ImageSerial, TextFrame or a
 * Chart, and ToString writes the fields back out under the same labels. The public fields and the
 * properties over them hold the same state; ShortDesc falls back to TextFrame when never set.
 */
using System;
using System.Text.RegularExpressions;

namespace OfficeExportWizardAddin {
	/// <summary>
	/// Utility class for extracting Web oriented information from an OfficePart and representing it in
	/// a consistent manner.
	/// </summary>
	internal class WebTextParser {
		public string _shortDesc = null, _longDesc = null, _textFrame = null, _imageSerial = null;
		public Chart	 TheChart = null;
		public Table	 TheTable = null;

        public string ShortDesc {
            get {
                if (_shortDesc == null)
                    return TextFrame;
                else
                    return _shortDesc;
            }
            set {
                _shortDesc = value;
            }
        }
        
        public string LongDesc {
            get {
                return _longDesc;
            }
            set {
                _longDesc = value;
            }
        }

        public string TextFrame {
            get {
                return _textFrame;
            }
            set {
                _textFrame = value;
            }
        }

        public string ImageSerial {
            get {
                return _imageSerial;
            }
            set {
                _imageSerial = value;
            }
        }

		internal WebTextParser() {
		}

		/// <summary>
		/// Constructor used for using parse method on plain text.
		/// </summary>
		internal WebTextParser(string text) {
			parse(text);
		}

		private void parse(string text) {
			string[] alts = { "Short Description:", "Long Description:", "Manual Chart Data:", "Image Serial:", "Text Frame:" };
			// The labels form one capture group, so Regex.Split keeps each matched label as its
			// own element; "Short Description: Sales Long Description: Q1" splits into "", "Short
			// Description:", " Sales ", "Long Description:" and " Q1".
			string pattern = "(" + alts[0];
			for (int i = 1; i < alts.Length; ++i)
				pattern += "|" + alts[i];
			pattern += ")";
			Regex r = new Regex(pattern);
			string[] split = r.Split(text == null ? "" : text);
			// A label element is consumed together with the next element through ++i; a later copy
			// of a label overwrites the earlier value, non-empty text outside any label goes to
			// ShortDesc, and null text sets nothing.
			for (int i = 0; i < split.Length; ++i) {
                // Vertical tabs, line feeds and carriage returns become spaces so each stored
                // value is a single line.
                string trimmed = split[i].Trim().Replace('\u000B', ' ').Replace('\n', ' ').Replace('\r', ' ');
				if (trimmed.Equals(alts[0])) {
                    ShortDesc = split[++i].Trim().Replace('\u000B', ' ').Replace('\n', ' ').Replace('\r', ' ');
				} else if (trimmed.Equals(alts[1])) {
                    LongDesc = split[++i].Trim().Replace('\u000B', ' ').Replace('\n', ' ').Replace('\r', ' ');
				} else if (trimmed.Equals(alts[2])) {
					TheChart = new Chart(null, split[++i].Trim().Replace('\u000B', ' ').Replace('\n', ' ').Replace('\r', ' '));
				} else if (trimmed.Equals(alts[3])) {
                    ImageSerial = split[++i].Trim().Replace('\u000B', ' ').Replace('\n', ' ').Replace('\r', ' ');
				} else if (trimmed.Equals(alts[4])) {
                    TextFrame = split[++i].Trim().Replace('\u000B', ' ').Replace('\n', ' ').Replace('\r', ' ');
                } else if (trimmed.Length > 0) {
                    // if it does not have the descriptors then its all short description
                    ShortDesc = trimmed.Replace('\u000B', ' ').Replace('\n', ' ').Replace('\r', ' ');
                }
			}

			// Caption and summary are set after the loop so they see the final values whatever
			// order the labels came in; ShortDesc here may be the TextFrame fallback.
			if (TheChart != null) {
				TheChart.Caption = ShortDesc == null ? "" : ShortDesc;
				TheChart.Summary = LongDesc == null ? "" : LongDesc;
			}
		}

        public override string ToString() {
            string ret = null;

            // A set TextFrame is written alone, leaving out every other field.
            if (TextFrame != null) {
                ret = "Text Frame: " + TextFrame + " " + Environment.NewLine;
            } else {
                ret = "Short Description: " + (ShortDesc == null ? "" : ShortDesc) + " " + Environment.NewLine;
                // Without a chart, unset long description and serial lines are left out; with one,
                // the Long Description line is always written before the chart data.
                if (TheChart == null) {
                    ret += LongDesc == null ? "" : "Long Description: " + LongDesc + " " + Environment.NewLine;
                    ret += ImageSerial == null ? "" : "Image Serial: " + ImageSerial + " " + Environment.NewLine;
                } else {
                    ret = ret + "Long Description: " + (LongDesc == null ? "" : LongDesc) + " " + Environment.NewLine;
                    ret = ret + "Manual Chart Data: " + Environment.NewLine + TheChart.ToWebText() + " " + Environment.NewLine;
                    ret += ImageSerial == null ? "" : "Image Serial: " + ImageSerial + " " + Environment.NewLine;
                }
            }

            return ret;
        }
	}
}
