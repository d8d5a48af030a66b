/*
 * Changes the Count column of Yasen.AvailabilityTechnic to DbType.Int32 with one ChangeColumn
 * call, passing true as the last argument.
 */
using System;
using System.Data;
using ELNOVIK.Migrator.Framework;
using System.Security.Cryptography;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2015
{
    /// <summary>
    /// 1. Изменение длины поля Count таблицы [Yasen].[AvailabilityTechnic]
    /// </summary>
    [Migration(2930)]
    public class V2930AlterAvailabilityTechnicCountField : IMigration
    {
        public ITransformationProvider Database { get; set; }
        public string Name { get { return "Изменение поля Count таблицы [AvailabilityTechnic] - увеличена длина поля"; } }
        public void Apply()
        {
            var alterTableName = new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "AvailabilityTechnic" };
            // No size arguments are given, unlike the VarNumeric change in migration 2750.
            Database.ChangeColumn(alterTableName, "Count", new ColumnType(DbType.Int32), true);
        }

        /// <summary>
        /// Empty, so the new column type stays.
        /// </summary>
        public void Revert() { }
    }
}
