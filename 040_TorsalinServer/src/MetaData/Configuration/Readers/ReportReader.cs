/*
 * Reads a report XML element into a ReportDefinition. The Name (capital N), caption, impl, code
 * and DOD attributes are required, and a missing one throws NullReferenceException. The element
 * must have exactly one Part child and one Actions child, matched by case-insensitive local name;
 * these are parsed by PartReader and ActionsReader. The imageIndex attribute is optional.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Torsalin.Common.Helpers;
using Torsalin.Interfaces.Environment;
using Torsalin.MetaData.Configuration.Report;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.Server.MetaData.Configuration.Readers {
    public class ReportReader : Torsalin.Server.MetaData.Interfaces.IConfigurationReader {
        private PartReader partReader;
        private ActionsReader actionsReader;


        public IConfiguration Get(XElement element, IUser user) {
            // New readers are created on every Get call and kept in fields, replacing those from
            // any earlier call.
            partReader = new PartReader();
            actionsReader = new ActionsReader();


            var definition = new ReportDefinition();
            definition.Name = element.Attribute("Name").Value;
            definition.Caption = element.Attribute("caption").Value;
            definition.Impl = element.Attribute("impl").Value;
            definition.Code = element.Attribute("code").Value;
            // Single throws when there is no Part child or more than one; the Actions lookup below
            // behaves the same way.
            definition.Part = (PartDefinition) partReader.Get(element.Elements().Single(x => String.Equals(x.Name.LocalName, "Part", StringComparison.InvariantCultureIgnoreCase)), user);
            definition.Actions = (ActionsDefinition) actionsReader.Get(element.Elements().Single(x => String.Equals(x.Name.LocalName, "Actions", StringComparison.InvariantCultureIgnoreCase)), user);
            definition.DOD = element.Attribute("DOD").Value;
            try {
                // The definition is new, so ImageIndex is set only when the imageIndex attribute
                // exists and otherwise keeps its initial value.
                if (definition.ImageIndex == null) {
                    var attr = element.Attribute("imageIndex");
                    if (attr != null) {
                        definition.ImageIndex = attr.Value;
                    }
                }
            } catch (Exception) {
                definition.ImageIndex = null;
            }

            ParseChildItems(definition, element, user);
            return definition;
        }

        private void ParseChildItems(ReportDefinition definition, XElement element, IUser user) {
        }
    }
}
