/*
 * Drops the Yasen.EmergencyKpo table. The existence check before RemoveTable lets Apply run
 * against a database that never had the table, or run a second time after the table is gone.
 */
#region

using ELNOVIK.Migrator.Framework;

#endregion

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2760)]
    public class v2760RemoveEmergencyKpoTable : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Удаление таблицы КПО (Режимы ЧС, ПОЛП)"; }
        }

        public void Apply()
        {
            var emergencyKpo = new SchemaQualifiedObjectName
            {
                Name = "EmergencyKpo",
                Schema = "Yasen"
            };
            if (Database.TableExists(emergencyKpo))
                Database.RemoveTable(emergencyKpo);
        }

        public void Revert()
        {
        }

        #endregion
    }
}
