/*
 * Listens for entity state entries; Update does nothing with them.
 */
using Torsalin.Common.Querying;

namespace Torsalin.Server.Services.DataBase
{
    class SyncTableSubscription : IContextListener
    {

        public void Update(EntityStateEntry entry)
        {
            
        }
    }
}
