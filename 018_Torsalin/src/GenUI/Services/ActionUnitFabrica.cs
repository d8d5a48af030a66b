using System.Collections.Generic;
using Torsalin.Common.Querying;
using Torsalin.GenUI.Data;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.GenUI.Services
{
    /// <summary>
    /// Builds the action units of a configured action for the selected entities.
    /// </summary>
    public class ActionUnitFabrica
    {
        /// <summary>
        /// The unit of the action (by its name) for one entity: the entity, its state, the sender
        /// and its configuration travel in ExtraData; the caption becomes the friendly name.
        /// </summary>
        public ActionUnit CreateActionUnit(ActionDefinition actionDefinition, EntityStateEntry entry, object sender, IConfiguration senderConfig)
        {
            return new ActionUnit(actionDefinition.Name, null, new Dictionary<string, object>
            {
                { "data", entry.Entity },
                { "state", entry.State },
                { "sender", sender },
                { "senderConfig", senderConfig }
            })
            {
                FriendlyName = actionDefinition.Caption,
                UIDescrition = actionDefinition.Tooltip
            };
        }
    }
}
