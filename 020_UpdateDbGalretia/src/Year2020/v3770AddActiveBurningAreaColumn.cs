/*
 * Adds a nullable ActiveBurningArea column to dbo.Dinamika, of DbType.VarNumeric with the
 * arguments 8 and 2, and Revert drops it; being nullable, rows already in the table need no value.
 */
using System.Data;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2020
{
	/// <summary>
	/// Добавляет в таблицу Dinamika столбец площади активного горения.
	/// </summary>
	[Migration(3770)]
	public class v3770AddActiveBurningAreaColumn : IMigration
	{
		private readonly SchemaQualifiedObjectName dinamika = new SchemaQualifiedObjectName { Schema = "dbo", Name = "Dinamika" };

		private const string c_ActiveBurningArea = "ActiveBurningArea";

		public void Apply()
		{
			// Apply and Revert both check ColumnExists first, so a second run of either one does
			// nothing instead of failing.
			if (!Database.ColumnExists(dinamika, c_ActiveBurningArea))
				Database.AddColumn(dinamika, new Column(c_ActiveBurningArea, new ColumnType(DbType.VarNumeric, 8, 2), ColumnProperty.Null, null));
		}

		public void Revert()
		{
			if (Database.ColumnExists(dinamika, c_ActiveBurningArea))
				Database.RemoveColumn(dinamika, c_ActiveBurningArea);
		}

		public string Name
		{
			get { return "Добавление столбца \"Площадь активного горения\""; }
		}

		public ITransformationProvider Database { get; set; }
	}
}
