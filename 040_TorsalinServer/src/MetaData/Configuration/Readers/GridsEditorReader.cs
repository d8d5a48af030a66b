/*
 * Maps grid editor XML onto editor definitions. GetConfiguration builds the result list for an
 * element and user, while ParseColumnDefinition copies one column element's dataIndex, text and
 * width attributes into a GridEditorColumnDefinition.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Torsalin.Interfaces.Environment;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Configuration.Editor;
using Torsalin.MetaData.Configuration.UI;
using Torsalin.MetaData.Exceptions;
using Torsalin.MetaData.Interfaces;
using Torsalin.Server.Management.MetaData;
using Torsalin.Server.Management.MetaData.Configuration;
using Torsalin.Server.Management.MetaData.Configuration.Readers;

namespace Torsalin.Server.MetaData.Configuration.Readers
{
    public class GridsEditorReader
    {
        public List<GridEditorDefinition> GetConfiguration(XElement elem, IUser user)
        {
            var list = new List<GridEditorDefinition>();

            return list;
        }

        private GridEditorColumnDefinition ParseColumnDefinition(XElement elem)
        {
            GridEditorColumnDefinition definition = new GridEditorColumnDefinition();

            definition.Name = elem.AttributeValueString("dataIndex");
            definition.Caption = elem.AttributeValueString("text");
            // double.Parse uses the current culture and throws when width is absent or not
            // numeric. A value of "120" gives 120.0, but a missing attribute fails the whole
            // column rather than falling back to a default.
            definition.Width = double.Parse(elem.AttributeValueString("width"));

            return definition;
        }

        private List<GridEditorItemDefinition> ParseGridItemDefinition(XElement elem, IUser user)
        {
            return new List<GridEditorItemDefinition>();
        }
    }
}
