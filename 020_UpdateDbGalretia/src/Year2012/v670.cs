/*
 * Adds two nullable columns to dbo.Dogovor: an int FlightTime and a currency FinancingAmount.
 * Revert drops both by name, and any values stored in them are lost.
 */
using System;
using System.Data;

using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    // Якутия. Расширение формы Финансирование договоров
    [Migration(670)]
    public class v670 : IMigration
    {
        readonly SchemaQualifiedObjectName dogovor = new SchemaQualifiedObjectName { Name = "Dogovor", Schema = "dbo" };

        public ITransformationProvider Database {get;set;}

        public string Name
        {
            get { return "Добавление полей в таблицу Договор для Якутии"; }
        }

        public void Apply()
        {
            // ColumnProperty.Null lets these columns be added to a table that already holds rows;
            // those rows get null.
            Database.AddColumn(dogovor, new Column("FlightTime", new ColumnType(DbType.Int32), ColumnProperty.Null));
            Database.AddColumn(dogovor, new Column("FinancingAmount", new ColumnType(DbType.Currency), ColumnProperty.Null));
        }

        public void Revert()
        {
            Database.RemoveColumn("Dogovor", "FlightTime");
            Database.RemoveColumn("Dogovor", "FinancingAmount");
        }
    }
}
