/*
 * Adds a nullable HardwareId column to Common.Adjustment, and Revert removes it. Both act only
 * when the table exists and the column's presence matches, so a repeated run does nothing.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Common.y2015
{
    ///<summary>
    /// Добавление полся HardwareId в таблицу настроек Adjustment
    ///</summary>
    [Migration(27)]
    public class v27AddHardwareIdInAdjustment : IMigration
    {
        public void Apply()
        {
            // The check uses the column object's own Name, keeping the checked name and the added
            // column in step.
            if (Database.TableExists(adjustment) && !Database.ColumnExists(adjustment, hardwareId.Name))
                Database.AddColumn(adjustment, hardwareId);
        }

        public void Revert()
        {
            if (Database.TableExists(adjustment) && Database.ColumnExists(adjustment, hardwareId.Name))
                Database.RemoveColumn(adjustment, hardwareId.Name);
        }

        public string Name
        {
            get { return "Добавление поля HardwareId в таблицу настроек Adjustment"; }
        }

        private readonly SchemaQualifiedObjectName adjustment = new SchemaQualifiedObjectName
        {
            Schema = "Common",
            Name = "Adjustment"
        };

        /// <summary>
        /// One Column instance is shared by Apply and Revert, so both refer to the same column
        /// name.
        /// </summary>
        private readonly Column hardwareId = new Column("HardwareId", ColumnType.NVarchar(8000), ColumnProperty.Null);

        public ITransformationProvider Database { get; set; }
    }
}
