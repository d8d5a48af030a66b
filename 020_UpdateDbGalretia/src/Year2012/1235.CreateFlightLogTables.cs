/*
 * Adds six nullable columns to dbo.Marka and fills them for the Ан-2, Ми-8 and Ми-2 rows. Values
 * are matched by the Marka text column. Each update sets only the listed columns, so the unlisted
 * ones stay null. Revert is empty, so the columns and values remain after rollback.
 */
using System;
using ELNOVIK.Migrator.Framework;
using System.Data;

namespace UpdateDb.Galretia.Year2012
{
    /// <summary>
    /// Добавление полей в таблицу Marka
    /// </summary>
    [Migration(1235)]
    public class v1235CreateFlightLogTables : IMigration
	{
		public ITransformationProvider Database { get; set; }
		public string Name { get { return "Добавление полей в таблицу Marka"; } }


        SchemaQualifiedObjectName marka = new SchemaQualifiedObjectName
        {
            Schema="dbo",
            Name="Marka"
        };

		public void Apply()
		{
            // FuelConsumption serves as the marker column: if it already exists, the whole
            // migration is skipped, which makes a repeated Apply a no-op.
            if (Database.ColumnExists(marka, "FuelConsumption"))
                return;

            // The columns are added as nullable, so the rows the Marka table already holds need
            // no value on addition.
            Database.AddColumn(marka, new Column("Class", new ColumnType(DbType.Byte), ColumnProperty.Null));
            // VarNumeric with precision 4 and scale 0 holds whole numbers up to 9999;
            // FuelConsumption allows 5 digits and FuelCapacity allows 6 digits.
            Database.AddColumn(marka, new Column("Speed", new ColumnType(DbType.VarNumeric, 4, 0), ColumnProperty.Null));
            Database.AddColumn(marka, new Column("FuelConsumption", new ColumnType(DbType.VarNumeric, 5, 0), ColumnProperty.Null));
            Database.AddColumn(marka, new Column("FuelCapacity", new ColumnType(DbType.VarNumeric, 6, 0), ColumnProperty.Null));
            Database.AddColumn(marka, new Column("AirstripLenght", new ColumnType(DbType.VarNumeric, 4, 0), ColumnProperty.Null));
            Database.AddColumn(marka, new Column("AeroTimeShift", new ColumnType(DbType.Byte), ColumnProperty.Null));

            // Ан-2
            Database.Update(marka, new string[] { "Class", "Speed", 
                "FuelConsumption", "FuelCapacity", "AirstripLenght", "AeroTimeShift" },
                new string[] { "4", "180", "198", "1200", "650", "45" }, "Marka='Ан-2'");

            // Ми-8
            Database.Update(marka, new string[] {"Speed", "FuelConsumption", "FuelCapacity", "AeroTimeShift" },
                new string[] { "225", "680", "1470", "30" }, "Marka='Ми-8'");

            // Ми-2
            Database.Update(marka, new string[]{"Speed","FuelConsumption", "AeroTimeShift" },
                new string[] { "170", "235", "30" }, "Marka='Ми-2'");
		}

        public void Revert()
        {
        }

		
    }
}
