/*
 * Adds a nullable NVARCHAR(250) column ProtocolCreator to dbo.Fires, and Revert drops it.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2019
{
	[Migration(3680)]
	public class v3680AddProtocolCreatorToFires : IMigration
	{
		#region Implementation of IMigration

		public string Name
		{
			get { return "Добавляет поле \"Составитель акта\" в сущность пожара"; }
		}

		public void Apply()
		{
			// Each existence check makes a repeated Apply or Revert leave the table unchanged, and
			// existing rows get NULL in the new column.
			if (!Database.ColumnExists(fires, c_ProtocolCreator))
				Database.AddColumn(fires, new Column(c_ProtocolCreator, ColumnType.NVarchar(250), ColumnProperty.Null));
		}

		public void Revert()
		{
			if (Database.ColumnExists(fires, c_ProtocolCreator))
				Database.RemoveColumn(fires, c_ProtocolCreator);
		}

		/// <summary>
		/// Возвращает или задает Database
		/// </summary>
		public ITransformationProvider Database { get; set; }

		#endregion

		#region Properties

		private readonly SchemaQualifiedObjectName fires = new SchemaQualifiedObjectName {Schema = "dbo", Name = "Fires"};

		private const string c_ProtocolCreator = "ProtocolCreator";

		#endregion
	}
}
