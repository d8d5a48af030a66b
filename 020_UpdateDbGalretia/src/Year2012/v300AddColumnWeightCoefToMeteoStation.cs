/*
 * Adds a decimal WeightCoef column to MeteoStation and removes it on revert; each step is guarded
 * by ColumnExists, so a second run of either method does nothing.
 */
using System.Data;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
	[Migration(300)]
	public class v300AddColumnWeightCoefToMeteoStation : IMigration
	{
		public ITransformationProvider Database { get; set; }

		public string Name
		{
			get { return "Добавление колонки WeightCoef в таблицу MeteoStation"; }
		}

		public void Apply()
		{
			if (!Database.ColumnExists("MeteoStation", "WeightCoef"))
				Database.AddColumn("MeteoStation", new Column("WeightCoef", new ColumnType(DbType.Decimal, 5, 2)));
		}

		public void Revert()
		{
			if (Database.ColumnExists("MeteoStation", "WeightCoef"))
				Database.RemoveColumn("MeteoStation", "WeightCoef");
		}
	}
}
