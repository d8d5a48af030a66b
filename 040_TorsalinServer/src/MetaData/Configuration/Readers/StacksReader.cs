/*
 * Parses the Stack children of the first Sections element under the given node with StackReader.
 * The results come back in document order, or as an empty list when there is no Sections element.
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
    public class StacksReader
    {
        private StackReader stackReader = new StackReader();
        
        public List<IConfiguration> GetConfiguration(XElement elem, IUser user, ObjectDefinition dod, ViewDefinition dodView)
        {
            var ret = new List<IConfiguration>();
            var sections = elem.Elements().FirstOrDefault(x =>String.Equals(x.Name.LocalName,"Sections",StringComparison.OrdinalIgnoreCase));
            if (sections == null) return ret;
            // Stacks are looked for inside Sections, the same container SectionsReader reads
            // Section elements from. One Sections element can therefore feed both readers.
            var stacks = sections.Elements().Where(x => string.Equals(x.Name.LocalName, "Stack", StringComparison.OrdinalIgnoreCase));
            // A local StackReader is created per call and used in place of the field.
            var stackReader = new StackReader();
            foreach (var node in stacks)
            {
                var stack = stackReader.Get(node, user, dod, dodView);
                ret.Add(stack);
            }
            return ret;
        }
    }
}
