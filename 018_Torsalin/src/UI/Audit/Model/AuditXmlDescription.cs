/*
 * Keeps a list of audit fields and sets a field's new value, old value or description by finding
 * the field whose name matches exactly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Torsalin.UI.Audit.Model
{
    public class AuditXmlDescription
    {
        private readonly List<AuditXmlField> _changeList;

        public IEnumerable<AuditXmlField> CollectionView
        {
            get { return _changeList; }
        }

        /// <summary>
        /// Single throws if no field or more than one field has this name, so a missing name fails
        /// loudly here.
        /// </summary>
        public void SetNewValue(string fieldName, string value)
        {
            _changeList.Single(l => l.Name == fieldName).Value = value;
        }

        /// <summary>
        /// Returns false and changes nothing when no field matches; two fields with one name still
        /// throw.
        /// </summary>
        public bool SetOldValue(string fieldName, string value)
        {
            var changeListElement = _changeList.SingleOrDefault(l => l.Name == fieldName);
            if (changeListElement != null)
            {
                changeListElement.OldValue = value;
                return true;
            }
            return false;
        }

        public bool SetDescription(string fieldName, string value)
        {
            var changeListElement = _changeList.SingleOrDefault(l => l.Name == fieldName);
            if (changeListElement != null)
            {
                changeListElement.Description = value;
                return true;
            }
            return false;
        }

        public XDocument GetXmlRepresentation()
        {
            return null;
        }
    }
}
