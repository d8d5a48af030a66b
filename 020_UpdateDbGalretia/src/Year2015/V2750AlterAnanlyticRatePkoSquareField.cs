/*
 * Changes the PokSquare column of Yasen.AnalyticRate to a DbType.VarNumeric type with size
 * arguments 12 and 2. The column definition is otherwise left to ChangeColumn.
 */
using System.Data;
using ELNOVIK.Migrator.Framework;
using System.Security.Cryptography;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2750)]
    public class V2750AlterAnanlyticRatePkoSquareField : IMigration
    {
        public ITransformationProvider Database { get; set; }
        public string Name { get { return "Изменение поля PokSquare таблицы AnalyticRate - увеличена длина поля"; } }
        public void Apply()
        {
            var alterTableName = new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "AnalyticRate" };
            // Passes false as the last argument, where the Count change in migration 2930 passes
            // true.
            Database.ChangeColumn(alterTableName, "PokSquare", new ColumnType(DbType.VarNumeric, 12, 2), false);
        }

        /// <summary>
        /// Empty, so the column keeps its new type after a revert.
        /// </summary>
        public void Revert() { }
    }
}
