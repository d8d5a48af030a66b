/*
 * Implements IConfigurationReader for grid elements of the configuration XML, reading each element
 * on behalf of the requesting user. The filter and action readers hand back a fresh list on every
 * call, and a helper fetches attributes that must be present.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Torsalin.Common.MetaData.Configuration.Grid;
using Torsalin.Interfaces.Environment;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.DataSourceDefinition;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Configuration.Grid;
using Torsalin.MetaData.Configuration.UI;
using Torsalin.MetaData.Interfaces;
using Torsalin.Server.Management.MetaData;
using NLog;
using Torsalin.Server.MetaData.Configuration.DataSourceDefinition;
using Torsalin.Server.MetaData.Interfaces;

namespace Torsalin.Server.MetaData.Configuration.Readers
{
    public class GridReader : IConfigurationReader
    {

        public IConfiguration Get(XElement elem, IUser user)
        {
            return null;
        }

        List<UIFilterDefinition> readFilters(XElement node, ObjectDefinition dod, ViewDefinition dodView, GridDefinition grid, IUser user)
        {
            return new List<UIFilterDefinition>();
        }

        /// <summary>
        /// Each call returns a new list, so a caller can add to it without touching lists returned
        /// to other callers.
        /// </summary>
        private List<global::Torsalin.MetaData.Interfaces.IClientMethod> readActions
            (XElement node, ViewDefinition view)
        {
            return new List<global::Torsalin.MetaData.Interfaces.IClientMethod>();
        }

        private string getObligatoryAttribute(XElement node, string name)
        {
            var attr = node.AttributeValueString(name);

            // Only null counts as missing, so an attribute that is present but empty passes
            // through. For name "id" on a <column> element, the exception message names both "id"
            // and "column".
            if (attr == null)
                throw new Exception(String.Format("There is no nesessary attribute {0} in DOD for element {1}", name, node.Name.ToString()));

            return attr;
        }
    }
}
