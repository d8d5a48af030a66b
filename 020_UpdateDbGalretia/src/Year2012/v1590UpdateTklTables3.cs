/*
 * Migration 1590 adds eight nullable columns to Yasen.TklStage, in two groups of four with the
 * suffixes Act and Bj. Each group has two DateTime columns and two VarNumeric columns. Revert
 * removes the same eight columns. Both methods address the table through the shared tklStage name.
 */
using System;
using System.Data;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1590)]
    public class v1590UpdateTklTables3 : IMigration
    {
        public ITransformationProvider Database { get; set; }
        public string Name
        {
            get { return "Обновление таблиц для ТКЛ"; }
        }
        /// <summary>
        /// Apply and Revert share this name, so both always target Yasen.TklStage.
        /// </summary>
        SchemaQualifiedObjectName tklStage = new SchemaQualifiedObjectName { Name = "TklStage", Schema = "Yasen" };
        public void Apply()
        {
            // The columns are nullable, so rows already in TklStage stay valid without values.
            Database.AddColumn(tklStage, new Column("DateObnAct", ColumnType.DateTime(), ColumnProperty.Null));
            Database.AddColumn(tklStage, new Column("DateLiqAct", ColumnType.DateTime(), ColumnProperty.Null));
            // All four numeric columns use the same VarNumeric type with the arguments 8 and 2.
            // Keep them the same if one of them changes.
            Database.AddColumn(tklStage, new Column("PlObnAct", new ColumnType(DbType.VarNumeric, 8, 2), ColumnProperty.Null));
            Database.AddColumn(tklStage, new Column("PlLiqAct", new ColumnType(DbType.VarNumeric, 8, 2), ColumnProperty.Null));

            Database.AddColumn(tklStage, new Column("DateObnBj", ColumnType.DateTime(), ColumnProperty.Null));
            Database.AddColumn(tklStage, new Column("DateLiqBj", ColumnType.DateTime(), ColumnProperty.Null));
            Database.AddColumn(tklStage, new Column("PlObnBj", new ColumnType(DbType.VarNumeric, 8, 2), ColumnProperty.Null));
            Database.AddColumn(tklStage, new Column("PlLiqBj", new ColumnType(DbType.VarNumeric, 8, 2), ColumnProperty.Null));
        }

        public void Revert()
        {
            // Revert must drop exactly the columns that Apply adds. A column added in Apply needs
            // a matching removal here.
            Database.RemoveColumn(tklStage, "DateObnAct");
            Database.RemoveColumn(tklStage, "DateLiqAct");
            Database.RemoveColumn(tklStage, "PlObnAct");
            Database.RemoveColumn(tklStage, "PlLiqAct");

            Database.RemoveColumn(tklStage, "DateObnBj");
            Database.RemoveColumn(tklStage, "DateLiqBj");
            Database.RemoveColumn(tklStage, "PlObnBj");
            Database.RemoveColumn(tklStage, "PlLiqBj");
        }
    }
}
