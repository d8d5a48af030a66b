/*
 * Removes the PrevailForestTypeId link from dbo.Fires and then drops the Yasen.PrevailForestType
 * lookup table, all in one raw SQL batch.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2360)]
    public class RemovePrevailForestTypeTable : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return @"Удаление справочника ""Преобладающие типы леса"" (ПОЛП)"; }
        }

        public void Apply()
        {
            // Order matters here. SQL Server will not drop a column that a foreign key still uses,
            // so the constraint goes first, then the column, then the table. Only the constraint
            // drop and the table drop are guarded by EXISTS; the column drop always runs.
            Database.ExecuteNonQuery(@"IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[dbo].[FK_Fires_PrevailForestTypeId]') AND parent_object_id = OBJECT_ID(N'[dbo].[Fires]'))
ALTER TABLE [dbo].[Fires] DROP CONSTRAINT [FK_Fires_PrevailForestTypeId]
GO

alter table dbo.Fires drop column PrevailForestTypeId
go

IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[PrevailForestType]') AND type in (N'U'))
DROP TABLE [Yasen].[PrevailForestType]
GO");
        }

        public void Revert()
        {
        }
    }
}
