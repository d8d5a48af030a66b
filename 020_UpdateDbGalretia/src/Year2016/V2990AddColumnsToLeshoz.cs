/*
 * Adds a non-null two-character cod_lesvo_1lo column to dbo.Leshoz and copies cod_lesvo into it
 * for every row. The default "1" only lets the column be added to a table that already has rows;
 * the UPDATE replaces it right away. Because the copy runs whenever the table exists, rerunning
 * Apply syncs the column from cod_lesvo again. Revert drops only the new column.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2016
{
    [Migration(2990)]
    public class V2990AddColumnsToLeshoz : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Добавление колонки код уч. лесничества для 1-ЛО Р1 в таблицу \"Лесничества (dbo.Leshoz)\"";
            }
        }

        private const string CodLesvo1Lo = "cod_lesvo_1lo";

        readonly SchemaQualifiedObjectName leshoz =
            new SchemaQualifiedObjectName { Schema = "dbo", Name = "Leshoz" };

        public void Apply()
        {
            if (Database.TableExists(leshoz))
            {
                if (!Database.ColumnExists(leshoz, CodLesvo1Lo))
                    Database.AddColumn(leshoz, new Column(CodLesvo1Lo, ColumnType.NVarchar(2), ColumnProperty.NotNull, "1"));


                Database.ExecuteNonQuery(@"UPDATE dbo.Leshoz SET cod_lesvo_1lo = cod_lesvo");
            }
        }

        public void Revert()
        {
            if (Database.TableExists(leshoz))
            {
                if (Database.ColumnExists(leshoz, CodLesvo1Lo))
                    Database.RemoveColumn(leshoz, CodLesvo1Lo);
            }
        }

        #endregion
    }
}
