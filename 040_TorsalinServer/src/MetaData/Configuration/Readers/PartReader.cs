/*
 * Reads part elements of the configuration into IConfiguration objects. One Get overload takes
 * only the element and user, and the other also takes the object definition and view the part
 * belongs to. The fields hold readers for actions, item lists, stacks and sections.
 */
using System.Xml.Linq;
using Torsalin.Interfaces.Environment;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.DataSourceDefinition;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Configuration.Part;
using Torsalin.MetaData.Configuration.UI;
using Torsalin.MetaData.Exceptions;
using Torsalin.MetaData.Interfaces;
using Torsalin.Server.Management.MetaData;
using Torsalin.Server.Management.MetaData.Configuration;
using Torsalin.Server.Management.MetaData.Configuration.Readers;
using Torsalin.Server.MetaData.Configuration.DataSourceDefinition;
using Torsalin.Server.MetaData.Interfaces;

namespace Torsalin.Server.MetaData.Configuration.Readers
{
    public class PartReader : IConfigurationReader
    {
        private ActionsReader actionsReader;
        private ItemListReader itemListReader;
        private StackReader stackReader;
        private SectionReader sectionReader;

        public IConfiguration Get(XElement element, IUser user)
        {
            return null;
        }

        public IConfiguration Get(XElement element, IUser user, ObjectDefinition dod, ViewDefinition dodView)
        {
            return null;
        }

        /// <summary>
        /// Returns nothing and works on the PartDefinition it is given, so any child content must
        /// be placed into that definition.
        /// </summary>
        private void ParseChildItems(PartDefinition definition, XElement element, IUser user, ViewDefinition partDodView)
        {
        }
    }
}
