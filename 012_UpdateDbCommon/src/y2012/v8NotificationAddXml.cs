using System;
using ELNOVIK.Migrator.Framework;
using System.Data;
using System.Xml.Linq;

namespace UpdateDb.Common.y2012
{
    /// <summary>
    /// Adds a non-null XML MetaData column to Common.Notification, with a default so existing rows
    /// get a value.
    /// </summary>
    [Migration(8)]
    public class v8NotificationAddXml : IMigration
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
            get { return "Добавление XML поля для уведомлений"; }
        }


		/// <summary>
		/// Действие, выполняемое миграцией при обновлении
		/// </summary>
        public void Apply()
        {
			var notificationObjName = new SchemaQualifiedObjectName {  Name = "Notification", Schema = "Common" };

			if (!Database.ColumnExists(notificationObjName, "MetaData"))
			{
				// The default is built as a document holding an empty root element and a UTF-8
				// declaration.
				XDocument xDoc = new XDocument();
				xDoc.Declaration = new XDeclaration("1.0", "UTF-8", null);

				XElement xEl = new XElement("root");
				xDoc.Add(xEl);

				// The document text is put in single quotes to form an SQL literal default;
				// NotNull works on a filled table because existing rows take that default.
				Database.AddColumn(
					notificationObjName,
					new Column("MetaData", new ColumnType(DbType.Xml), ColumnProperty.NotNull, String.Format("'{0}'", xDoc)));
			}
        }


		/// <summary>
		/// Действие, выполняемое миграцией при откате изменений
		/// </summary>
        public void Revert()
        {
			var notificationObjName = new SchemaQualifiedObjectName { Name = "Notification", Schema = "Common" };
			if (Database.ColumnExists(notificationObjName, "MetaData"))
			{
				Database.RemoveColumn(notificationObjName, "MetaData");
			}
		}
    }
}
