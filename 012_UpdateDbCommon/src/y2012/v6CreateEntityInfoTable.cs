using System;
using ELNOVIK.Migrator.Framework;
using System.Data;

namespace UpdateDb.Common.y2012
{
    /// <summary>
    /// Creates the table that keeps, per entity, the last sync time and free-form XML metadata.
    /// </summary>
    [Migration(6)]
    public class v6CreateEntityInfoTable : IMigration
    {
		/// <summary>
		/// Интерфейс для работы с базой данных
		/// </summary>
		public ITransformationProvider Database { get; set; }


		/// <summary>
		/// Описание действия от лица пользователя
		/// </summary>
        public string Name
        {
			get { return "Создание таблиц для подсистемы синхронизации данных таблиц"; }
        }


		/// <summary>
		/// Действие, выполняемое миграцией при обновлении БД
		/// </summary>
		public void Apply()
		{
			// EntityName is the primary key, so each entity has exactly one row; both other
			// columns start null until a first sync writes them.
			Database.AddTable(
						new SchemaQualifiedObjectName
						{
							Name = "EntityInfo",
							Schema = "Common"
						},
						new Column("EntityName", new ColumnType(DbType.String, 120), ColumnProperty.PrimaryKey),
						new Column("LastSyncDate", new ColumnType(DbType.DateTime), ColumnProperty.Null),
						new Column("MetaData", new ColumnType(DbType.Xml), ColumnProperty.Null));
		}


		/// <summary>
		/// Действие, выполняемое миграцией при откате изменений
		/// </summary>
		public void Revert()
		{
			Database.RemoveTable(new SchemaQualifiedObjectName
			{
				Name = "EntityInfo",
				Schema = "Common"
			});
		}
    }
}
