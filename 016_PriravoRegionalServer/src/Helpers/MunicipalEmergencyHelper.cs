/*
 * Exposes one method that takes a data context, a date, a territory, that territory's active fires
 * and a by-reference fire list, and returns null without reading or changing any of them.
 */
using Data.Common.Model;
using Data.Galretia.Client;
using Data.Galretia.Model.Old;
using Torsalin.Server;
using Torsalin.Server.ItkOs.Bridge;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Xml.Linq;

namespace Priravo.Regional.Server.Helpers
{
    /// <summary>
    /// Сфера мун чс
    /// </summary>
    public class MunicipalEmergencyHelper
    {
        public XElement GetMunicipalemergency(YasenOldEntities context, DateTime date, Ter ter,
            List<Fires> activeFiresByTer,
            ref List<Fires> dangerFires)
        {
            return null;
        }
    }
}
