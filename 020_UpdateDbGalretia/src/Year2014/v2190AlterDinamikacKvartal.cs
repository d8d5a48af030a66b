/*
 * Widens Dinamika.cKvartal to a nullable varchar(MAX) when both the table and the column exist.
 */
namespace UpdateDb.Galretia.Year2014
{
    using ELNOVIK.Migrator.Framework;

    [Migration(2190)]
    public class v2190AlterDinamikacKvartal : IMigration
    {
        #region Fields

        public ITransformationProvider Database { get; set; }

        SchemaQualifiedObjectName Dinamika = new SchemaQualifiedObjectName { Name = "Dinamika", Schema = "dbo" };
        #endregion

        #region Properties

        public string Name
        {
            get { return "Изменение столбца cKvartal в таблице Dinamika"; }
        }

        #endregion

        #region Methods

        public void Apply()
        {
            // If the table or column is absent, nothing happens. The check looks at dbo.Dinamika,
            // while the ALTER names the table without a schema.
            if (Database.TableExists(Dinamika) && Database.ColumnExists(Dinamika, "cKvartal"))
                Database.ExecuteNonQuery(@"alter table Dinamika alter column cKvartal varchar(MAX) null");
        }

        public void Revert()
        {
        }
        #endregion
    }
}
