/*
 * Gives each fire row a GUID in a new FiresId column: Apply fills the existing rows once, and an
 * insert trigger fills rows inserted later without a FiresId. The column is nullable so it can be
 * added to a table that already holds rows. Revert drops the trigger before the column it writes
 * to.
 */
using System;
using ELNOVIK.Migrator.Framework;
using ELNOVIK.Migrator.Framework.TableNameMappers;
using ELNOVIK.Migrator.Framework.LoggerProviders;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(1860)]
    public class V1860AddingFiresGuid : IMigration
    {
        private SchemaQualifiedObjectName fires = new SchemaQualifiedObjectName()
        {
            Schema = "dbo",
            Name = "Fires",
        };

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление столбца FiresId (Guid) в таблицу пожаров, добавление триггера на Insert с генерацией Guidа"; }
        }

        public void Apply()
        {
            Database.AddColumn(fires, new Column("FiresId", ColumnType.Guid(), ColumnProperty.Null));
            // Raised before the update, which touches every row of Fires.
            Database.CommandTimeOut = 6000;
            Database.ExecuteNonQuery(String.Format(@"UPDATE [dbo].[Fires] SET FiresId = NEWID()"));
            // The trigger joins inserted to Fires on id and skips rows that arrived with a
            // FiresId, so values supplied by the caller are kept.
            Database.ExecuteNonQuery(String.Format(@"CREATE TRIGGER Insert_FiresId
ON dbo.Fires
FOR INSERT
AS BEGIN
  UPDATE dbo.Fires SET dbo.Fires.FiresId = NEWID()
  FROM INSERTED
  WHERE dbo.Fires.id = inserted.id and inserted.FiresId is null
END"));
        }

        public void Revert()
        {
            Database.ExecuteNonQuery(String.Format(@"IF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[Insert_FiresId]'))
DROP TRIGGER [dbo].[Insert_FiresId]"));

            Database.RemoveColumn(fires, "FiresId");
        }
    }
}
