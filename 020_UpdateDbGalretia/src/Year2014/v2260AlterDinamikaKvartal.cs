/*
 * Widens Kvartal and Vydel in Yasen.DinamikaKvartal to varchar(900) while the unique index over
 * them is dropped and then rebuilt. SQL Server does not alter a column that an index depends on.
 */
namespace UpdateDb.Galretia.Year2014
{
    using ELNOVIK.Migrator.Framework;

    [Migration(2260)]
    public class v2260AlterDinamikaKvartal : IMigration
    {
        #region Fields
        private readonly SchemaQualifiedObjectName DinamikaKvartal = new SchemaQualifiedObjectName { Name = "DinamikaKvartal", Schema = "Yasen" };
        #endregion

        #region Properties

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Изменение столбцов Kvartal, Vydel в таблице DinamikaKvartal"; }
        }

        #endregion

        #region Methods

        public void Apply()
        {
            // The drop is conditional, so this step also runs where the index does not exist.
            Database.ExecuteNonQuery(
@"IF  EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'[Yasen].[DinamikaKvartal]') AND name = N'IX_DinamikaKvartal_DinamikaId_LeshozPartId_Kvartal_Vydel')
DROP INDEX [IX_DinamikaKvartal_DinamikaId_LeshozPartId_Kvartal_Vydel] ON [Yasen].[DinamikaKvartal] WITH ( ONLINE = OFF )
GO
");

            // Kvartal becomes NOT NULL, so this ALTER fails if any row holds null there.
            if (Database.TableExists(DinamikaKvartal) && Database.ColumnExists(DinamikaKvartal, "Kvartal"))
				Database.ExecuteNonQuery(@"alter table Yasen.DinamikaKvartal alter column Kvartal varchar(900) not null");

            if (Database.TableExists(DinamikaKvartal) && Database.ColumnExists(DinamikaKvartal, "Vydel"))
				Database.ExecuteNonQuery(@"alter table Yasen.DinamikaKvartal alter column Vydel varchar(900) null");

            // With IGNORE_DUP_KEY off, the build fails if two rows share DinamikaId, LeshozPartId,
            // Kvartal and Vydel. SQL Server treats nulls as equal in a unique index, so rows that
            // differ only by a null Vydel also collide.
            Database.ExecuteNonQuery(
@"
CREATE UNIQUE NONCLUSTERED INDEX [IX_DinamikaKvartal_DinamikaId_LeshozPartId_Kvartal_Vydel] ON [Yasen].[DinamikaKvartal] 
(
	[DinamikaId] ASC,
	[LeshozPartId] ASC,
	[Kvartal] ASC,
	[Vydel] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO
");
        }

        public void Revert()
        {
        }

        #endregion

    }
}
