/*
 * Reads the Section children of the first Sections element under the given node. Each one is
 * parsed with SectionReader, and the results come back in document order. Without a Sections
 * element the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Torsalin.Interfaces.Environment;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Configuration.UI;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.Server.MetaData.Configuration.Readers
{
    public class SectionsReader
    {
        private readonly SectionReader sectionReader;

        
        public List<IConfiguration> GetSections(XElement element, IUser user, ObjectDefinition dod, ViewDefinition dodView)
        {
            var ret = new List<IConfiguration>();
            // Only the first Sections child is read, and element names are compared ignoring case.
            var sectionsElement = element.Elements().FirstOrDefault(x => string.Equals(x.Name.LocalName, "Sections", StringComparison.OrdinalIgnoreCase));
            if (sectionsElement == null) return ret;
            var sections = sectionsElement.Elements().Where(x => string.Equals(x.Name.LocalName, "Section", StringComparison.OrdinalIgnoreCase));
            // A new SectionReader is created on each call and used in place of the field.
            var sectionReader = new SectionReader();
            foreach (var node in sections)
            {
                ret.Add(sectionReader.Get(node, user, dod, dodView));
            }
            return ret;
        }
    }
}
