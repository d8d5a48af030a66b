/*
 * Adds a clustered primary key named PK_Org on the id column of fdrl.Org using raw SQL. The
 * statement fails if id holds duplicate or null values, or if the table already has a primary key,
 * because SQL Server allows only one per table. Revert leaves the key in place.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2014
{
    /// <summary>
    /// Добавление первичного ключа [id] в таблицу fdrl.Org
    /// </summary>
    [Migration(2150)]
    public class v2150AddOrgPK: IMigration
    {
        public ITransformationProvider Database { get; set; }

        private SchemaQualifiedObjectName orgTable = new SchemaQualifiedObjectName
        {
            Name = "Org",
            Schema = "fdrl"
        };
        public string Name
        {
            get { return "Добавление первичного ключа в таблицу Org"; }
        }

        public void Apply()
        {
            Database.ExecuteNonQuery(@"ALTER TABLE fdrl.Org ADD CONSTRAINT 
		        PK_Org PRIMARY KEY CLUSTERED 
		        (
		        id
		        ) WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
		        ");
            
        }

        public void Revert()
        {
        }
    }
}
