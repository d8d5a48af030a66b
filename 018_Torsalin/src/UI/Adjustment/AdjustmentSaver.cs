/*
 * Implements the database side of AdjustmentSaverBase by sending operations through an
 * IClientContext. Saving maps each AdjustmentDatabaseRecord field for field onto a
 * Data.Common.Model.Adjustment wrapped in a SaveOperation, and loading builds four column
 * predicates for a ReadListOperation and maps the returned entities back to records.
 */
using System;
using System.Collections.Generic;
using Torsalin.Common.Adjustment;
using Torsalin.Common.Querying;
using System.Linq;
using System.Linq.Expressions;
using Data.Common.Model;

namespace Torsalin.UI.Adjustment
{
    public class AdjustmentSaver : AdjustmentSaverBase
    {        
        private readonly IClientContext clientContext;

        /// <summary>
        /// Keeps the given context for every later save and load call.
        /// </summary>
        public AdjustmentSaver(IClientContext clientContextCommon) 
        {
            this.clientContext = clientContextCommon;
        }

        #region AdjustmentSaverBase

        protected override void SaveToDb(List<AdjustmentDatabaseRecord> propertiesToSave)
        {
            // Makes one PerformOperation call per record, in list order; an empty list makes no
            // call, and if a call throws, the records after it are not sent.
            foreach (var adj in propertiesToSave)
            {
                this.clientContext.PerformOperation(
                    new SaveOperation(new Data.Common.Model.Adjustment
                    {
                        SubSystem = adj.SubSystem,
                        KeyName = adj.KeyName,
                        TypeName = adj.TypeName,
                        Value = adj.Value,
                        AdjustmentId = adj.AdjustmentId,
                        UserId = adj.UserId,
                        HardwareId = adj.HardwareId
                    }));
            }
        }

        protected override System.Collections.Generic.IEnumerable<AdjustmentDatabaseRecord> LoadFromDb(string subSystemKey, string keyName, Guid? userId, string hardwareId)
        {
            // Each predicate compares one entity column with the matching parameter, whose value
            // is captured in the expression.
            Expression<Func<Data.Common.Model.Adjustment, Boolean>> subSysWhere =
                t => t.SubSystem == subSystemKey;
            Expression<Func<Data.Common.Model.Adjustment, Boolean>> keyNameWhere =
                t => t.KeyName == keyName;
            Expression<Func<Data.Common.Model.Adjustment, Boolean>> userIdWhere =
                t => t.UserId == userId;
            Expression<Func<Data.Common.Model.Adjustment, Boolean>> hardwareIdWhere =
                t => t.HardwareId == hardwareId;

            // The Select is deferred, so record objects are built only when the caller enumerates
            // the result, and again on each enumeration.
            var adjustments =
                this.clientContext.PerformOperation(
                    new ReadListOperation<Data.Common.Model.Adjustment>(subSysWhere, keyNameWhere, userIdWhere,
                        hardwareIdWhere))
                        .Select(x => new AdjustmentDatabaseRecord
                        {
                            AdjustmentId = x.AdjustmentId,
                            HardwareId = x.HardwareId,
                            KeyName = x.KeyName,
                            TypeName = x.TypeName,
                            Value = x.Value,
                            SubSystem = x.SubSystem,
                            UserId = x.UserId
                        });

            return adjustments;
        }

        #endregion
    }
}
