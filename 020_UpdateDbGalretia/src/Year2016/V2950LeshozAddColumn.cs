/*
 * Adds a non-null cod_leshoz_1lo column of up to 6 characters to dbo.Leshoz, then fills it by
 * copying cod_leshoz in every row. The default "1" lets the NOT NULL column be added to a table
 * that already holds rows, and the UPDATE then overwrites it. The copy runs on every Apply while
 * the table exists, even when the column was already there. Revert only drops the column.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2016
{
    [Migration(2950)]
    public class V2950LeshozAddColumn : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Добавление колонки \"cod_leshoz_1lo\" в таблицу \"Лесничества (dbo.Leshoz)\"";
            }
        }

        private const string cod_leshoz_1lo = "cod_leshoz_1lo";

        readonly SchemaQualifiedObjectName leshoz =
            new SchemaQualifiedObjectName { Schema = "dbo", Name = "Leshoz" };

        public void Apply()
        {
            if (Database.TableExists(leshoz))
            {
                if (!Database.ColumnExists(leshoz, cod_leshoz_1lo))
                    Database.AddColumn(leshoz, new Column(cod_leshoz_1lo, ColumnType.NVarchar(6), ColumnProperty.NotNull, "1"));

                Database.ExecuteNonQuery(@"UPDATE dbo.Leshoz SET cod_leshoz_1lo = cod_leshoz");
            }
        }

        public void Revert()
        {
            if (Database.TableExists(leshoz))
            {
                if (Database.ColumnExists(leshoz, cod_leshoz_1lo))
                    Database.RemoveColumn(leshoz, cod_leshoz_1lo);
            }
        }

        #endregion
    }
}
