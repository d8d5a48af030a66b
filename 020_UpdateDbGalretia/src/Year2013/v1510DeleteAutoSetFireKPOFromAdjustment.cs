using System;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2013
{
    /// <summary>
    /// Удаление записи AutoSetFireKPO из таблицы Adjustment
    /// </summary>
    [Migration(1510)]
    public class v1510DeleteAutoSetFireKPOFromAdjustment : IMigration
    {
        #region Implementation of IMigration

        private static SchemaQualifiedObjectName adjustment = new SchemaQualifiedObjectName { Name = "Adjustment", Schema = "Common" };
        /// <summary>
        /// Gets the database.
        /// </summary>
        /// <value>The database.</value>
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return "Удаление записи AutoSetFireKPO из таблицы Adjustment";
            }
        }

        /// <summary>
        /// Применяет изменения
        /// </summary>
        public void Apply()
        {
            // Only the row matching both the key and the subsystem is removed. A rerun finds
            // nothing to delete.
            Database.Delete(adjustment, "KeyName = 'AutoSetFireKPO' and SubSystem = 'Пожары'");
        }

        /// <summary>
        /// Отменяет изменения
        /// </summary>
        public void Revert()
        {
            // Inserting only when no matching row exists keeps repeated reverts from creating
            // duplicate settings.
            if (Convert.ToInt32(Database.ExecuteScalar("select count(*) from Common.Adjustment where KeyName = 'AutoSetFireKPO' and SubSystem = 'Пожары'")) == 0)
            {
                // The restored setting holds boolean false with a new id and no user.
                Database.Insert(adjustment, new[] { "AdjustmentId", "SubSystem", "KeyName", "Value", "TypeName", "UserId" }, new[] { Guid.NewGuid().ToString(), "Пожары", "AutoSetFireKPO", "False", "System.Boolean", null });
            }
        }
        #endregion
    }
}
