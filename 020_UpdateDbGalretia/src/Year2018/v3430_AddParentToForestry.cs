namespace UpdateDb.Galretia.Year2018
{
	using ELNOVIK.Migrator.Framework;

	/// <summary>
	/// Добавление поля ParentId для таблицы "Лесничество"
	/// </summary>
	[Migration(3430)]
	public class v3430_AddParentToForestry : IMigration
	{
		private readonly SchemaQualifiedObjectName leshozTable =
			new SchemaQualifiedObjectName {Name = "Leshoz", Schema = "dbo"};

		private const string ParentId = "ParentId";

		public ITransformationProvider Database { get; set; }

		public void Apply()
		{
			// The column check makes Apply a no-op when ParentId is already there, including the
			// foreign key step.
			if (!Database.ColumnExists(leshozTable, ParentId))
			{
				//Добавляем поле содержащее Id лесхоза, для которого выполнялась импортирование данного лесничества
				Column column = new Column(ParentId, ColumnType.Guid(), ColumnProperty.Null, null);
				// The column is nullable, so existing rows keep NULL and need no parent.
				Database.AddColumn(leshozTable, column);

				//Добавляем внешний ключ для Id лесхоза, из которого загружалось данное лесничество
				Database.AddForeignKey("FK_Leshoz_Leshoz", 
					leshozTable, ParentId, 
					leshozTable, "LeshozId",
					ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
			}
		}

		public void Revert()
		{
			if (Database.ColumnExists(leshozTable, ParentId))
			{
				// The constraint goes before the column, because a column referenced by a foreign
				// key cannot be dropped.
				Database.RemoveConstraint(leshozTable, "FK_Leshoz_Leshoz");
				Database.RemoveColumn(leshozTable, ParentId);
			}
		}

		public string Name
		{
			get { return "Добавление поля ParentId для таблицы \"Лесничество\""; }
		}
	}
}
