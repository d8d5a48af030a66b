/*
 * Stores adjustment records through an entity context made by the shared context factory, reads
 * them back, and hooks that storage into the adjustments client when the service starts up.
 * AdjustmentsSaverService.InitializeService creates the client only when AdjustmentsApiCache holds
 * no manager, caches it there, and adds an AdjustmentSaver to it. AdjustmentSaver overrides
 * SaveToDb and LoadFromDb from AdjustmentSaverBase. Each of the two opens its own context and
 * disposes it before returning.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Data.Common.Model;
using ExpressionBuilder.Common;
using Torsalin.Common;
using Torsalin.Common.Adjustment;
using Torsalin.Common.Helpers;
using Torsalin.Common.Logging;
using Torsalin.Common.SystemObjects.AdjutmentServices;
using Torsalin.Common.SystemObjects.Services;
using Torsalin.Server.Services.Context;
using Torsalin.Server.Services.XmlHelper;
using Newtonsoft.Json;
using ExpressionBuilder;

/// <summary>
/// Known limitation - this service saves ONLY "USER" level adjustments.
/// </summary>

namespace Torsalin.Server.Services.Adjustments
{
    internal class AdjustmentSaver : AdjustmentSaverBase
    {
        readonly object commonProcessingCenterName;

        public AdjustmentSaver(string commonProcCenterName)
        {
            commonProcessingCenterName = commonProcCenterName;
        }

        /// <summary>
        /// Maps each record to a new Adjustment entity and inserts the whole batch with one
        /// SaveChanges. Nothing here looks up or updates an existing row.
        /// </summary>
        protected override void SaveToDb(List<AdjustmentDatabaseRecord> propertiesToSave)
        {
            using (var context = (IAdjustmentContext)GlobalManager.GetInstance().CommonServices.EfContextFactory.CreateContext(EntityContext.ChrSettingsAdjustments))
            {
                // ToList runs the projection before AddRange. A record with a null or empty UserId
                // therefore throws before anything is added to the context, and one bad record
                // stops the whole batch from being written.
                var dbList = propertiesToSave.Select(savedProp =>
                {
                    if (savedProp.UserId == null || savedProp.UserId == Guid.Empty)
                        throw new ArgumentNullException("UserId");
                    // The cast from Guid? cannot fail here, because null was rejected just above.
                    return new Adjustment
                    {
                        UserId = (Guid)savedProp.UserId,
                        HardwareId = savedProp.HardwareId,
                        Version = savedProp.Version,
                        SubSystemKey = savedProp.SubSystemKey,
                        KeyName = savedProp.KeyName,
                        Value = savedProp.Value,
                    };
                }
                    ).ToList();

                context.Adjustments.AddRange(dbList);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Builds one equality filter per column and ANDs the four by chaining Where. A null userId
        /// is compared as Guid.Empty, so it matches only rows stored with an empty Guid, and
        /// SaveToDb refuses to write those.
        /// </summary>
        protected override IEnumerable<AdjustmentDatabaseRecord> LoadFromDb(string subSystemKey, string keyName, Guid? userId, string hardwareId)
        {
            Expression<Func<Adjustment, bool>> subSysWhere;
            Expression<Func<Adjustment, bool>> keyNameWhere;
            Expression<Func<Adjustment, bool>> userIdWhere;
            Expression<Func<Adjustment, bool>> hardwareIdWhere;

            var builder = new ExpressionBuilder<Adjustment>();

            subSysWhere = builder.Where(a => a.SubSystemKey).Set(subSystemKey).Build();
            keyNameWhere = builder.Where(a => a.KeyName).Set(keyName).Build();
            userIdWhere = builder.Where(a => a.UserId).Set(userId??Guid.Empty).Build();
            hardwareIdWhere = builder.Where(a => a.HardwareId).Set(hardwareId).Build();

            using (var context = (IAdjustmentContext)GlobalManager.GetInstance().CommonServices.EfContextFactory.CreateContext(EntityContext.ChrSettingsAdjustments))
            {
                // ToList runs the query while the context is still open. The Select after it works
                // on the in-memory list, so the result can be enumerated after the using block
                // disposes the context. Each enumeration builds new record objects. Rows come back
                // in ascending Version order: versions 3, 1, 2 are returned as 1, 2, 3.
                return context.Adjustments.
                    Where(subSysWhere).
                    Where(keyNameWhere).
                    Where(userIdWhere).
                    Where(hardwareIdWhere).
                    OrderBy(a => a.Version).
                    ToList().
                    Select(x => new AdjustmentDatabaseRecord { UserId = x.UserId, KeyName = x.KeyName, SubSystemKey = x.SubSystemKey, HardwareId = x.HardwareId, Value = x.Value });
            }
        }

    }
    public class AdjustmentsSaverService : ServiceBasis
    {
        public string CommonProcessingCenterName { get; set; }

        /// <summary>
        /// Throws when CommonServices is missing. A failing AdjustmentsClient constructor is
        /// swallowed and leaves the cached manager null, so initialization still completes without
        /// a saver.
        /// </summary>
        protected override void InitializeService()
        {
            if (GlobalManager.GetInstance().CommonServices == null)
                throw new ArgumentNullException("Common service is not avaliable");

            AdjustmentsClient adjustmentsClient = null;
            if (AdjustmentsApiCache.Instance.AdjustmentsManager == null)
            {
                try
                {
                    adjustmentsClient = new AdjustmentsClient(GlobalManager.GetInstance().CommonServices.CommonSettings.CommonAdjustmentClientName);
                    AdjustmentsApiCache.Instance.AdjustmentsManager = adjustmentsClient;
                }
                catch
                {
                    AdjustmentsApiCache.Instance.AdjustmentsManager = null;
                }
            }


            // adjustmentsClient is non-null only when this call created it. The saver is therefore
            // added once, by the initialization that filled the cache; a later call that finds a
            // cached manager adds nothing.
            if (AdjustmentsApiCache.Instance.AdjustmentsManager != null && adjustmentsClient != null)
                adjustmentsClient.AddSaver(new AdjustmentSaver(CommonProcessingCenterName));
        }

        protected override void StartService()
        {
            // no action
        }

        protected override void StopService()
        {
            // no action
        }

        protected override void UnInitializeService()
        {
            // no action
        }
    }
}
