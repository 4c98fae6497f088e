/*
 * A plain pair of a name and its abbreviation, set through the two-argument constructor or later
 * through the properties; both stay null until assigned.
 */
namespace OfficeExportWizardAddin {
    public class NameAndAbbr {
        private string _name = null;
        private string _abbr = null;

        public NameAndAbbr() {

        }

        public NameAndAbbr(string name, string abbr) {
            Name = name;
            Abbr = abbr;
        }

        public string Name {
            get {
                return _name;
            }
            set {
                _name = value;
            }
        }
        
        public string Abbr {
            get {
                return _abbr;
            }
            set {
                _abbr = value;
            }
        }

    }
}
