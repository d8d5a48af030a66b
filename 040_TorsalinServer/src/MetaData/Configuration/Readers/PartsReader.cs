/*
 * Reads every direct child of a parts element through the held PartReader and returns the results
 * in document order.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Torsalin.Interfaces.Environment;
using Torsalin.MetaData.Configuration.Part;
using Torsalin.MetaData.Configuration.UI;
using Torsalin.MetaData.Interfaces;
using Torsalin.Server.Management.MetaData.Configuration.Readers;
using Torsalin.Server.MetaData.Interfaces;

namespace Torsalin.Server.MetaData.Configuration.Readers
{
    public class PartsReader
    {
       private PartReader partReader;

        public List<IConfiguration> GetConfiguration(XElement elem, ViewDefinition dodView, IUser user)
        {
            List<IConfiguration> result = new List<IConfiguration>();

            // Only direct children are visited, so an empty element yields an empty list. Each Get
            // result is added as is, so a null result sits at that child's position.
            foreach (var el in elem.Elements())
            {
                result.Add(this.partReader.Get(el, user));
            }

            return result;
        }
    }
}
