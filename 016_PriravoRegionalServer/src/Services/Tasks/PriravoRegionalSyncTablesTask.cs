/*
 * Sync-tables task that removes a fixed set of tables, matched by exact name, from the sync list
 * and passes the rest through in their original order.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Torsalin.Server.Services.DataBase;
using System.Collections.Generic;

namespace Priravo.Regional.Server.Services.Tasks
{
    [Guid("c2fd8a66-7bcf-4c8f-87a2-9193dfb48f96")]
    public class PriravoRegionalSyncTablesTask : SyncTablesTask
    {
        protected override List<SyncTable> FilterTables(List<SyncTable> originalCollection)
        {
            var listRemoveTablesName = (new[]
                {
                    "messagelog", "task", "msgbyjobres", "msgbyjobres_queue_tmp", "queue", "massgrouper",
                    "queue_copy"
                })
                .ToList();

            // Matching is case-sensitive, so a table named "Queue" would still be synced.
            return originalCollection.Where(w => !listRemoveTablesName.Contains(w.TableName)).ToList();
        }
    }
}
