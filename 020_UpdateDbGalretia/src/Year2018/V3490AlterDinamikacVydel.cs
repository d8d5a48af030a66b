/*
 * Widens dbo.Dinamika.cVydel to varchar(MAX) when it has a fixed maximum length. Apply reads
 * CHARACTER_MAXIMUM_LENGTH from information_schema, closes the reader, and alters the column only
 * if that length is not -1. Revert leaves the column unchanged.
 */
using System.Data;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2018
{
    [Migration(3490)]
    public class v3490AlterDinamikacVydel : IMigration
    {
        private SchemaQualifiedObjectName Dinamika = new SchemaQualifiedObjectName() { Name = "Dinamika", Schema = "dbo" };

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Изменение столбца cVydel в таблице Dinamika"; }
        }

        public void Apply()
        {
            if (Database.TableExists(Dinamika) && Database.ColumnExists(Dinamika, "cVydel"))
            {
                IDataReader reader = Database.ExecuteReader(@"SELECT 
CHARACTER_MAXIMUM_LENGTH 

FROM 
information_schema.COLUMNS 

WHERE 
    TABLE_NAME='Dinamika' 
AND COLUMN_NAME='cVydel'");

                bool needAlter = false;
                if (reader.Read())
                {
                    // information_schema reports -1 for MAX types, so a column that has already
                    // been widened is skipped. For example, a varchar(50) column reads 50 and is
                    // altered.
                    if (reader.GetInt32(0) != -1)
                        needAlter = true;
                }
                // The reader is closed before the ALTER runs on the same database connection.
                reader.Close();

                if (needAlter)
                    Database.ExecuteNonQuery("alter table Dinamika alter column cVydel varchar(MAX) null");
            }
        }

        public void Revert()
        {
        }
    }
}
