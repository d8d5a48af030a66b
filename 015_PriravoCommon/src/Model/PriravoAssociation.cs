/*
 * Holds the codes, branch type and abonent number that identify an association, and can fill them
 * from an XML document. IsMobile is derived from AbonentNumber rather than stored. IsCenter falls
 * back to false while its nullable field is unset.
 */
using System;
using System.Xml.Linq;
using Priravo.Common.Interfaces;
using System.Windows;

namespace Priravo.Common.Model
{
    public class PriravoAssociation : Priravo.Common.Interfaces.IPriravoAssociation
    {
        private string subSystemName;
        private bool haveMobileAbonents;
        private bool? isCenter;

        public string SubjectCode { get; set; }
        public string OkrugCode { get; set; }
        public PriravoBranchType BranchType { get; set; }
        public string AviabaseCode { get; set; }
        public string LhCode { get; set; }
        public string LoCode { get; set; }
        public string AbonentNumber { get; set; }
        public object DongleUniqueNumber { get; set; }
        public string TerritoryChangedEventName { get { return "AssociationTerritoryChanged"; } }
        /// <summary>
        /// Any non-null AbonentNumber, even an empty one, counts as mobile. An instance parsed with
        /// an association root is therefore mobile, because a missing abonentNumber element throws
        /// instead.
        /// </summary>
        public bool IsMobile { get { return AbonentNumber != null; } }
        public bool HaveMobileAbonents { get { return haveMobileAbonents; } set { haveMobileAbonents = value; } }
        public bool IsCenter { get { return isCenter ?? false; } }
        public string SubSystemName { get { return subSystemName; } set { subSystemName = value; } }
        public bool HasAviaBase { get; set; } = false;


        public PriravoAssociation() { }

        /// <summary>
        /// XDocument.Parse throws on malformed XML.
        /// </summary>
        public PriravoAssociation(string xmlData)
        {
            var xDoc = XDocument.Parse(xmlData);
            var mainElement = xDoc.Element("association");
            // If the root element is not named association, nothing is read and every property
            // keeps its default.
            if (mainElement != null)
            {
                // okrugCode, subjectCode, branchType and abonentNumber are required: reading Value
                // on a missing element throws NullReferenceException. aviabaseCode and
                // dongleUniqueNumber may be absent and then leave null.
                OkrugCode = mainElement.Element("okrugCode").Value;
                SubjectCode = mainElement.Element("subjectCode").Value;
                // The text must be a PriravoBranchType member name or number. This overload of
                // Enum.Parse is case-sensitive.
                BranchType = (PriravoBranchType)Enum.Parse(typeof(PriravoBranchType), mainElement.Element("branchType").Value);
                AviabaseCode = mainElement.Element("aviabaseCode")?.Value;
                AbonentNumber = mainElement.Element("abonentNumber").Value;
                // DongleUniqueNumber is typed object, but here it receives the element's text as a
                // string.
                if (mainElement.Element("dongleUniqueNumber") != null)
                    DongleUniqueNumber = mainElement.Element("dongleUniqueNumber").Value;
            }
        }
    }
}
