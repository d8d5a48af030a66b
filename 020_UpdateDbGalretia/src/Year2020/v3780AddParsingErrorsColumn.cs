/*
 * Adds a nullable ParsingErrors string column of length 1024 to dbo.Fires and drops it on Revert.
 * Apply and Revert each test ColumnExists before acting, so a repeated run does nothing instead of
 * raising an error.
 */
namespace UpdateDb.Galretia.Year2020
{
    using System.Data;

    using ELNOVIK.Migrator.Framework;

    /// <summary>
    /// Миграция добавляет необходимые поля в таблицу Fires для ошибок
    /// которые возникают при декомпозиции вновь принятых пожаров.
    /// </summary>
    [Migration(3780)]
    public class v3780AddParsingErrorsColumn : IMigration
    {
        private readonly SchemaQualifiedObjectName fires = new SchemaQualifiedObjectName
        {
            Schema = "dbo",
            Name = "Fires"
        };

        private const string c_ParsingErrors = "ParsingErrors";

        public string Name
        {
            get
            {
                return "Добавляет столбец для ошибок парсинга вновь принятых пожаров.";
            }
        }

        public ITransformationProvider Database { get; set; }

        public void Apply()
        {
            if (!Database.ColumnExists(fires, c_ParsingErrors))
            {
                // ColumnProperty.Null lets the column be added to a table that already holds rows,
                // and those rows are left without a value in it.
                Database.AddColumn(fires, new Column(c_ParsingErrors, new ColumnType(DbType.String, 1024), ColumnProperty.Null, null));
            }
        }

        public void Revert()
        {
            if (Database.ColumnExists(fires, c_ParsingErrors))
            {
                Database.RemoveColumn(fires, c_ParsingErrors);
            }
        }
    }
}
