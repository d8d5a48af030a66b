/*
 * Migration 2140 adds the nullable columns IsMain and FamiliarWithAct to Yasen.TklParticipant and
 * InspectMethod to Yasen.TklProject, then sets both participant flags to false on existing rows.
 * Revert drops all three columns.
 */
using System;
using ELNOVIK.Migrator.Framework;
using System.Data;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(2140)]
    public class v2140AddTklParticipantOptions : IMigration
    {
        private SchemaQualifiedObjectName tklParticipant = new SchemaQualifiedObjectName { Name = "TklParticipant", Schema = "Yasen" };
        private SchemaQualifiedObjectName tklProject = new SchemaQualifiedObjectName { Name = "TklProject", Schema = "Yasen" };
        
        #region IMigration Members
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление типа участника в проекте ТКЛ"; }
        }

        public void Apply()
        {

            // Only IsMain is checked, in both Apply and Revert. Its presence is taken to mean that
            // all three columns exist.
            if (!Database.ColumnExists(tklParticipant, "IsMain"))
            {
                Database.AddColumn(tklParticipant, new Column("IsMain", new ColumnType(DbType.Boolean), ColumnProperty.Null));
                Database.AddColumn(tklParticipant, new Column("FamiliarWithAct", new ColumnType(DbType.Boolean), ColumnProperty.Null));
                Database.AddColumn(tklProject, new Column("InspectMethod", new ColumnType(DbType.Byte), ColumnProperty.Null));
                // This Update overload takes no where clause, so the value is written to every
                // existing row. Rows that were there before the migration read false instead of
                // NULL, while rows added later still start as NULL.
                Database.Update(tklParticipant, new string[] { "IsMain" }, new string[] { "false" });
                Database.Update(tklParticipant, new string[] { "FamiliarWithAct" }, new string[] { "false" });
            }
        }

        public void Revert()
        {
            if (Database.ColumnExists(tklParticipant, "IsMain"))
            {
                Database.RemoveColumn(tklParticipant, "IsMain");
                Database.RemoveColumn(tklParticipant, "FamiliarWithAct");
                Database.RemoveColumn(tklProject, "InspectMethod");
            }
        }

        #endregion
    }
}
