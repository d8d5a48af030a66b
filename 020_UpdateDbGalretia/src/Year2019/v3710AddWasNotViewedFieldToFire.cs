/*
 * Adds a NOT NULL boolean column WasNotViewed to dbo.Fires with default false, and Revert drops
 * it.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2019
{
	[Migration(3710)]
	public class v3710AddWasNotViewedFieldToFire : IMigration
	{
		#region Implementation of IMigration

		public string Name
		{
			get { return "Добавляет в пожар логический флаг WasNotViewed о просмотре после получения по системе связи"; }
		}

		/// <summary>
		/// Возвращает или задает Database
		/// </summary>
		public ITransformationProvider Database { get; set; }

		public void Apply()
		{
			// Because the column has a default of false, existing rows are filled with false,
			// which lets the column be NOT NULL. Each existence check makes a repeated Apply or
			// Revert leave the table unchanged.
			if (!Database.ColumnExists(fires, wasNotViewed))
				Database.AddColumn(fires, new Column(wasNotViewed, ColumnType.Boolean(), ColumnProperty.NotNull, false));
		}

		public void Revert()
		{
			if (Database.ColumnExists(fires, wasNotViewed))
				Database.RemoveColumn(fires, wasNotViewed);
		}

		#endregion

		#region Properties

		private readonly SchemaQualifiedObjectName fires = new SchemaQualifiedObjectName {Schema = "dbo", Name = "Fires"};
		private const string wasNotViewed = "WasNotViewed";

		#endregion
	}
}
