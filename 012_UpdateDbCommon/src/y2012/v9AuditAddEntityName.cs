using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Common.y2012
{
    /// <summary>
    /// Adds EntityName to Common.Audit so records can be filtered by entity.
    /// </summary>
    [Migration(9)]
    public class v9AuditAddEntityName : IMigration
    {
		/// <summary>
		/// Интерфейс работы с БД
		/// </summary>
		public ITransformationProvider Database { get; set; }

		
		/// <summary>
		/// Описание действия от лица пользователя
		/// </summary>
        public string Name
        {
            get { return "Добавление поля \"Имя сущности\" для мониторинга записей"; }
        }


		/// <summary>
		/// Действие, выполняемое миграцией при обновлении
		/// </summary>
        public void Apply()
        {
            var auditObjName = new SchemaQualifiedObjectName { Schema = "Common", Name = "Audit" };
            // Existing audit rows receive an empty string, as the column is non-null with a ''
            // default.
            if (!Database.ColumnExists(auditObjName, "EntityName"))
                Database.AddColumn(
                            auditObjName,
                            new Column("EntityName", ColumnType.NVarchar(50), ColumnProperty.NotNull, "''"));
        }


		/// <summary>
		/// Действие, выполняемое миграцией при откате изменений
		/// </summary>
        public void Revert()
        {
			var auditObjName = new SchemaQualifiedObjectName { Schema = "Common", Name = "Audit" };
            // Revert drops the column only if present, so running it twice does no harm.
            if (Database.ColumnExists(auditObjName, "EntityName"))
                Database.RemoveColumn(auditObjName, "EntityName");
        }
    }
}
