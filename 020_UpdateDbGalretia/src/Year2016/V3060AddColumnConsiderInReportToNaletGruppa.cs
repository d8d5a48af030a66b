/*
 * Adds a non-null Boolean ConsiderInReport column to dbo.NaletGruppa with default 1, so every
 * existing group starts out included; Revert drops the column. Both directions return silently
 * when the table is missing and test the column before acting. Running either one again has no
 * further effect.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2016
{
    [Migration(3060)]
    public class V3060AddColumnConsiderInReportToNaletGruppa : IMigration
    {
        #region IMigration Members

        private const string ConsiderInReport = "ConsiderInReport";

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return
                    "Добавление столбцов таблицы NaletGruppa - использовать ли данную группу налета в отчете \'Ведомость оплаты...\'";
            }
        }

        private readonly SchemaQualifiedObjectName table =
            new SchemaQualifiedObjectName { Schema = "dbo", Name = "NaletGruppa" };

        public void Apply()
        {
            if (Database.TableExists(table))
            {
                if (!Database.ColumnExists(table, ConsiderInReport))
                    Database.AddColumn(table, new Column(ConsiderInReport,
                                      ColumnType.Boolean(), ColumnProperty.NotNull, 1));
            }
        }

        public void Revert()
        {
            if (Database.TableExists(table))
            {
                if (Database.ColumnExists(table, ConsiderInReport))
                    Database.RemoveColumn(table, ConsiderInReport);
            }
        }

        #endregion
    }
}
