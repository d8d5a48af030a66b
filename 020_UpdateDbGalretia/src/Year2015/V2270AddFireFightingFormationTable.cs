/*
 * Creates a directory of forest-fire-fighting formation types, fills it with seven fixed rows, and
 * lets PeopleWork and TechnicWork rows point at one formation through a new nullable
 * FireFightingFormationId column. Apply creates the table, seeds it, adds the columns and foreign
 * keys, and then swaps each work table's old index for a wider one that ends with the new column.
 * Revert undoes these steps in reverse order, and each step checks first that the object exists.
 * The two table-name fields are shared by Apply and Revert, so both act on the same Galretia
 * tables.
 */
using System;
using System.Data;
using ELNOVIK.Migrator.Framework;
using Torsalin.Common;
using ELNOVIK.Migrator.Providers;
 
namespace UpdateDb.Galretia.Year2015
{
/// <summary>
/// Добавление справочника "Лесопожарные формирования"
/// </summary>
[Migration(2270)]
public class V2270AddFireFightingFormationTable : IMigration
{
 
/// <summary>
/// Shared by Apply and Revert, so the names used to add columns, keys and indexes match the ones
/// later removed.
/// </summary>
private SchemaQualifiedObjectName peopleWork = new SchemaQualifiedObjectName() { Name = "PeopleWork", Schema = "Galretia" };
private SchemaQualifiedObjectName technicWork = new SchemaQualifiedObjectName() { Name = "TechnicWork", Schema = "Galretia" };
 
        /// <summary>
        /// Every schema change and insert goes through this provider, so it has to be assigned
        /// before Apply or Revert is called.
        /// </summary>
        public ITransformationProvider Database { get; set; }
 
        public string Name
        {
            get { return "Добавление справочника \"Лесопожарные формирования\""; }
        }
 
        /// <summary>
        /// Order matters: rows can only be inserted once the table exists, a foreign key needs both
        /// its column and the referenced table, and the old index is dropped before its replacement
        /// is added.
        /// </summary>
        public void Apply()
        {
            // Code is numeric(2,0), so it holds 0 to 99, and Year is numeric(4,0). The unique
            // index on (Code, Year) lets a code appear again in another year but never twice
            // within one year. For example, code 3 for 2015 and code 3 for 2016 can both exist,
            // but a second code 3 for 2015 is rejected. The Caption extended property stores the
            // display name on the table itself.
            Database.ExecuteNonQuery(string.Format(@"CREATE TABLE [Galretia].[FireFightingFormation](
	[FireFightingFormationId] [uniqueidentifier] NOT NULL,
	[Code] [numeric](2, 0) NOT NULL,
	[Name] [varchar](max) NOT NULL,
	[ShortName] [varchar](100) NOT NULL,
	[Year] [numeric](4, 0) NOT NULL,
 CONSTRAINT [PK_FireFightingFormation] PRIMARY KEY CLUSTERED 
(
	[FireFightingFormationId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

CREATE UNIQUE NONCLUSTERED INDEX [IX_FireFightingFormation_Code_Year] ON [Galretia].[FireFightingFormation] 
(
	[Code] ASC,
	[Year] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO

EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Лесопожарные формирования' , @level0type=N'SCHEMA',@level0name=N'Galretia', @level1type=N'TABLE',@level1name=N'FireFightingFormation'
GO
"));
            // One name object serves all seven inserts and both foreign keys.
            var fireFightingFormationTableName = new SchemaQualifiedObjectName { Name = "FireFightingFormation", Schema = "Galretia" };
            // All values are passed as strings and converted to the column types by the database.
            // The GUID keys are fixed, so each formation has the same id in every database this
            // runs on. All seven rows are for 2015 with codes 1 to 7, so none of them clash under
            // the (Code, Year) unique index.
            Database.Insert(fireFightingFormationTableName, new[] { "FireFightingFormationId", "Code", "Name", "ShortName", "Year" }, new[] { "98E4698D-B146-489D-B182-ECDF3C66218B", "1", "Лесопожарные формирования уполномоченного органа", "ЛПФ субъекта", "2015" });
            Database.Insert(fireFightingFormationTableName, new[] { "FireFightingFormationId", "Code", "Name", "ShortName", "Year" }, new[] { "0B0A24B6-F4DA-4492-BD88-F7CD2DD165A1", "2", "Лесопожарные формирования Минобороны России (военных лесничеств)", "ЛПФ Минобороны", "2015" });
            Database.Insert(fireFightingFormationTableName, new[] { "FireFightingFormationId", "Code", "Name", "ShortName", "Year" }, new[] { "D37F1D33-F841-43E1-8CDB-0A057C0732FA", "3", "Лесопожарные формирования учреждений Минприроды России (ООПТ федерального значения)", "ЛПФ ООПТ", "2015" });
            Database.Insert(fireFightingFormationTableName, new[] { "FireFightingFormationId", "Code", "Name", "ShortName", "Year" }, new[] { "39DAA709-41E2-4323-A928-858481CBD761", "4", "Аварийно-спасательные формирования и пожарная охрана", "АСФ и ПО", "2015" });
            Database.Insert(fireFightingFormationTableName, new[] { "FireFightingFormationId", "Code", "Name", "ShortName", "Year" }, new[] { "1D7DC533-0F20-41F7-94AD-F2944C980A16", "5", "Лица, использующие леса", "Арендаторы", "2015" });
            Database.Insert(fireFightingFormationTableName, new[] { "FireFightingFormationId", "Code", "Name", "ShortName", "Year" }, new[] { "E382461E-20C5-4839-B10E-1B02C1811994", "6", "Прочие силы субъекта РФ", "Прочие", "2015" });
            Database.Insert(fireFightingFormationTableName, new[] { "FireFightingFormationId", "Code", "Name", "ShortName", "Year" }, new[] { "C0C7FEF9-4064-406F-B26E-76F411BBE018", "7", "Привлекаемые по межрегиональному маневрированию", "Межрегиональные", "2015" });

            // The column is nullable and no default value is passed, so rows already in
            // PeopleWork and TechnicWork keep no formation.
            Database.AddColumn(peopleWork, new Column("FireFightingFormationId", new ColumnType(DbType.Guid), ColumnProperty.Null, null));
            Database.AddColumn(technicWork, new Column("FireFightingFormationId", new ColumnType(DbType.Guid), ColumnProperty.Null, null));

            // A work row with a formation must point at an existing one. A row whose formation id
            // is not in the directory is rejected, and a referenced formation cannot be deleted.
            Database.AddForeignKey("FK_PeopleWork_FireFightingFormationId_FireFightingFormation", peopleWork, "FireFightingFormationId", fireFightingFormationTableName, "FireFightingFormationId");
            Database.AddForeignKey("FK_TechnicWork_FireFightingFormationId_FireFightingFormation", technicWork, "FireFightingFormationId", fireFightingFormationTableName, "FireFightingFormationId");
            // Each old index is dropped only if it is present, so Apply still proceeds on a
            // database where it was never created.
            if (Database.IndexExists("IX_PeopleWork_DinamikaId_PeopleTypeId", peopleWork)) Database.RemoveIndex("IX_PeopleWork_DinamikaId_PeopleTypeId", peopleWork);
            if (Database.IndexExists("IX_TechnicWork_DinamikaId_TechnicTypeId_PeopleTypeId", technicWork)) Database.RemoveIndex("IX_TechnicWork_DinamikaId_TechnicTypeId_PeopleTypeId", technicWork);
            // The replacement index keeps the old key columns in their old order and adds
            // FireFightingFormationId as the last key column.
            Database.AddIndex("IX_PeopleWork_DinamikaId_PeopleTypeId_FireFightingFormationId", true, peopleWork, "DinamikaId", "PeopleTypeId", "FireFightingFormationId");
            Database.AddIndex("IX_TechnicWork_DinamikaId_TechnicTypeId_PeopleTypeId_FireFightingFormationId", true, technicWork, "DinamikaId", "TechnicTypeId", "PeopleTypeId", "FireFightingFormationId");


        }
 
        /// <summary>
        /// Foreign keys are dropped first because the directory table cannot be dropped while they
        /// reference it. The new indexes go before the columns because a column that is part of an
        /// index cannot be removed. Thanks to the existence checks, Revert can also finish after an
        /// Apply that stopped partway.
        /// </summary>
        public void Revert()
        {
           if (Database.ConstraintExists(peopleWork, "FK_PeopleWork_FireFightingFormationId_FireFightingFormation")) Database.RemoveConstraint(peopleWork, "FK_PeopleWork_FireFightingFormationId_FireFightingFormation");
           if (Database.ConstraintExists(technicWork, "FK_TechnicWork_FireFightingFormationId_FireFightingFormation")) Database.RemoveConstraint(technicWork, "FK_TechnicWork_FireFightingFormationId_FireFightingFormation");
           if (Database.IndexExists("IX_PeopleWork_DinamikaId_PeopleTypeId_FireFightingFormationId", peopleWork)) Database.RemoveIndex("IX_PeopleWork_DinamikaId_PeopleTypeId_FireFightingFormationId", peopleWork);
           if (Database.IndexExists("IX_TechnicWork_DinamikaId_TechnicTypeId_PeopleTypeId_FireFightingFormationId", technicWork)) Database.RemoveIndex("IX_TechnicWork_DinamikaId_TechnicTypeId_PeopleTypeId_FireFightingFormationId", technicWork);            
           // The narrower old indexes are rebuilt only if they are absent, which restores the work
           // tables' earlier index layout.
           if (!Database.IndexExists("IX_PeopleWork_DinamikaId_PeopleTypeId", peopleWork)) Database.AddIndex("IX_PeopleWork_DinamikaId_PeopleTypeId", true, peopleWork, "DinamikaId", "PeopleTypeId");
           if (!Database.IndexExists("IX_TechnicWork_DinamikaId_TechnicTypeId_PeopleTypeId", technicWork)) Database.AddIndex("IX_TechnicWork_DinamikaId_TechnicTypeId_PeopleTypeId", true, technicWork, "DinamikaId", "TechnicTypeId", "PeopleTypeId");            
           // Dropping the columns discards every formation link stored in the work tables.
           if (Database.ColumnExists(peopleWork, "FireFightingFormationId")) Database.RemoveColumn(peopleWork, "FireFightingFormationId");
           if (Database.ColumnExists(technicWork, "FireFightingFormationId")) Database.RemoveColumn(technicWork, "FireFightingFormationId");
           // The sys.objects check with type 'U' limits the drop to a user table of that name, and
           // the drop is skipped if the table is already gone. It runs last, after nothing
           // references the table any more.
           Database.ExecuteNonQuery(string.Format(@"IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Galretia].[FireFightingFormation]') AND type in (N'U'))
DROP TABLE [Galretia].[FireFightingFormation]
GO"));
        }
 
}
}
