/*
 * Selects, by type name and state list, which entity changes AuditCenter records.
 */
using System.Collections.Generic;

namespace Torsalin.Server.Services.Processing.Audit
{
    public class AuditFilter
    {
        private string objectType;
        private string triggers;
        private List<string> propertiesToAudit;

        public AuditFilter()
        {
            propertiesToAudit = new List<string>();
        }

        public string ObjectType
        {
            get { return objectType; }
            set { objectType = value; }
        }

        /// <summary>
        /// Null or empty lets every state through; otherwise AuditCenter audits a state only if its
        /// name occurs in this string.
        /// </summary>
        public string Triggers
        {
            get { return triggers; }
            set { triggers = value; }
        }

        /// <summary>
        /// Created in the constructor and read-only, so it is never null.
        /// </summary>
        public List<string> PropertiesToAudit
        {
            get { return propertiesToAudit; }
        }
    }
}
