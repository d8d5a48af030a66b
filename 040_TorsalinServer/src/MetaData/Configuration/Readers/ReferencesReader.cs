/*
 * Turns the reference child elements of an XML node into ReferenceDefinition objects. If a
 * References child exists, its children are read; otherwise the node's own children are read. Each
 * entry needs name, caption and ole attributes and may carry refEditor, required (default false)
 * and guides (default true). A ref value without a dot is resolved against the owning object
 * definition's references or details. Resolving a detail adds a separate generated reference to
 * the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Torsalin.Common.Helpers;
using Torsalin.Interfaces.Environment;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Configuration.Part;

namespace Torsalin.Server.MetaData.Configuration.Readers {
    internal class ReferencesReader {
        public List<ReferenceDefinition> GetConfiguration(XElement element, IUser user, ObjectDefinition dod) {
            List<XElement> secRefs = null;
            var refs = new List<ReferenceDefinition>();
            XElement referencesNode = element.Element("References");
            if (referencesNode != null) {
                secRefs = referencesNode.Elements().ToList();
            }
            else {
                // Without a References wrapper, every child of element is treated as a reference
                // entry.
                secRefs = element.Elements().ToList();
            }
            foreach (XElement refsElems in secRefs) {
                var refd = new ReferenceDefinition();
                // Attribute returns null when the attribute is absent, so a missing name, caption
                // or ole throws NullReferenceException here.
                refd.Name = refsElems.Attribute("name").Value;
                refd.Caption = refsElems.Attribute("caption").Value;
                refd.Ole = refsElems.Attribute("ole").Value.ToUpper() == "TRUE";
                {
                    var attr = refsElems.Attribute("refEditor");
                    if (attr != null) refd.RefEditor = attr.Value;
                }
                {
                    var attr = refsElems.Attribute("required");
                    if (attr != null) {
                        refd.Required = attr.Value.ToUpper() == "TRUE";
                    }
                    else {
                        refd.Required = false;
                    }
                }
                {
                    var attr = refsElems.Attribute("guides");
                    if (attr != null) {
                        // Only "FALSE", in any case, turns guides off; a value such as "no" leaves
                        // it true.
                        refd.Guides = attr.Value.ToUpper() != "FALSE";
                    }
                    else {
                        refd.Guides = true;
                    }
                }

                #region ref="Unit.Id"
                if (refsElems.Attribute("ref") != null) {
                    refd.Reference = refsElems.Attribute("ref").Value;
                    // A value that already contains a dot, such as "Unit.Id", is kept as written;
                    // only a bare name is resolved.
                    if (refd.Reference.Contains('.') == false) {
                        if (refd.Reference.Contains('.') == false) {
                            // An existing reference with the same name, compared
                            // case-insensitively, supplies its target, so the bare name works as
                            // an alias.
                            var r = dod.References.Select(x => x).FirstOrDefault(x => string.Equals(x.Name, refd.Reference, StringComparison.InvariantCultureIgnoreCase));
                            if (r == null) {
                                var det = (from d in dod.Details where string.Equals(d.Name, refd.Reference, StringComparison.InvariantCultureIgnoreCase) select d).FirstOrDefault();
                                if (det != null) {
                                    // Example: with ref="Lines" and a detail named Lines whose
                                    // model is Sales and table is OrderLines, the generated entry
                                    // gets Reference "Sales.OrderLines" and refd.Reference becomes
                                    // "Lines.OrderLines".
                                    var rd = new ReferenceDefinition {
                                        Name = det.Name,
                                        Reference = det.Source.ModelName + "." + det.TableName,
                                        Caption = det.Caption,
                                        Required = true,
                                        Guides = true,
                                        Ole = false
                                    };
                                    refd.Reference += "." + det.TableName;
                                    // The generated entry is added before refd, so it comes ahead
                                    // of the reference that points at it.
                                    refs.Add(rd);
                                } else {
                                    // A bare name that matches neither a reference nor a detail
                                    // stops the whole read.
                                    throw new ConfigurationException("Не найдена связь " + refd.Reference);
                                }
                            } else {
                                refd.Reference = r.Reference;
                            }
                        }
                    }
                }
                #endregion

                refs.Add(refd);
            }
            return refs;
        }
    }
}
