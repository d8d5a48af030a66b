/*
 * Plain mutable record for one audited field: the name that AuditXmlDescription matches on, its
 * current value, its previous value and a description, each stored as a string with no checks.
 */
namespace Torsalin.UI.Audit.Model
{
    public class AuditXmlField
    {
        private string _name;
        private string _value;
        private string _oldValue;
        private string _description;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public string OldValue
        {
            get { return _oldValue; }
            set { _oldValue = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
    }
}
