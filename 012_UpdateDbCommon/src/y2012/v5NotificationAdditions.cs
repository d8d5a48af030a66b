/*
 * Creates the notification tables in the Common schema and links them together. Apply runs three
 * steps in a fixed order: createTables, then addForeignKeys, which needs every referenced table to
 * exist, then createIndexes. The four readonly table-name fields are shared by these methods and
 * by Revert, so the names stay the same between creation and removal. Every create step is skipped
 * when its table, constraint or index is already present.
 */
using System;
using ELNOVIK.Migrator.Framework;
using System.Data;

namespace UpdateDb.Common.y2012
{
    [Migration(5)]
    public class v5NotificationAdditions : IMigration
    {
		/// <summary>
		/// Ссылка на таблицу Notification
		/// </summary>
		private readonly SchemaQualifiedObjectName notificationTableName =
			new SchemaQualifiedObjectName { Name = "Notification", Schema = "Common" };


		/// <summary>
		/// Ссылка на таблицу NotificationGroup
		/// </summary>
		private readonly SchemaQualifiedObjectName notificationGroupTableName =
			new SchemaQualifiedObjectName { Name = "NotificationGroup", Schema = "Common" };


		/// <summary>
		/// Ссылка на таблицу Notification2User
		/// </summary>
		private readonly SchemaQualifiedObjectName notification2UserTableName =
			new SchemaQualifiedObjectName { Name = "Notification2User", Schema = "Common" };
		
		
		/// <summary>
		/// Ссылка на таблицу NotificationGroup2User
		/// </summary>
		private readonly SchemaQualifiedObjectName notificationGroup2UserTableName =
			new SchemaQualifiedObjectName { Name = "NotificationGroup2User", Schema = "Common" };


		/// <summary>
		/// Интерфейс для работы с БД
		/// </summary>
		public ITransformationProvider Database { get; set; }


		/// <summary>
		/// Описание действия от лица пользователя
		/// </summary>
        public string Name
        {
			get { return "Введение уведомлений"; }
        }


		/// <summary>
		/// Действие миграции при обноления БД
		/// </summary>
		public void Apply()
		{
			// With no provider set, Apply and Revert do nothing instead of failing.
			if (Database != null)
			{
				createTables();
				addForeignKeys();
				createIndexes();
			}
		}


		/// <summary>
		/// Действие миграции при отмене изменений
		/// </summary>
		public void Revert()
		{
			if (Database != null)
			{
				// Tables are dropped children first. The two link tables reference Notification
				// and NotificationGroup, and Notification references NotificationGroup, so any
				// other order would hit a foreign key that is still in place.
				Database.RemoveTable(notificationGroup2UserTableName);
				Database.RemoveTable(notification2UserTableName);
				Database.RemoveTable(notificationTableName);
				Database.RemoveTable(notificationGroupTableName);
			}
		}


		/// <summary>
		/// Создание таблиц для работы уведомлений
		/// </summary>
		private void createTables()
		{
			// These shared ColumnType instances are used by the two link tables. The first two
			// tables build their types through ColumnType factory methods instead.
			var guidType = new ColumnType(DbType.Guid);
			var boolType = new ColumnType(DbType.Boolean);
			var dateTimeType = new ColumnType(DbType.DateTime);

			// Notification holds NotificationGroupId here only as a plain NOT NULL column. The
			// link to NotificationGroup is added later by addForeignKeys.
			var notificationColumns = new Column[]
				{
					new Column("NotificationId", ColumnType.Guid(), ColumnProperty.PrimaryKey),
					new Column("NotificationGroupId", ColumnType.Guid(), ColumnProperty.NotNull),
					new Column("Message", ColumnType.NVarchar(500), ColumnProperty.NotNull),
					new Column("IsMass", ColumnType.Boolean(), ColumnProperty.NotNull),
					new Column("Level", ColumnType.Int16(), ColumnProperty.NotNull),
					new Column("Date", ColumnType.DateTime(), ColumnProperty.NotNull)
				};
			if (!Database.TableExists(notificationTableName))
				Database.AddTable(notificationTableName, notificationColumns);

			var notificationGroupColumns = new Column[]
				{
					new Column("NotificationGroupId", ColumnType.Guid(), ColumnProperty.PrimaryKey),
					new Column("Name", ColumnType.NVarchar(50), ColumnProperty.NotNull),
					new Column("DefaultMessage", ColumnType.NVarchar(500), ColumnProperty.NotNull),
					new Column("IsMass", ColumnType.Boolean(), ColumnProperty.NotNull),
					new Column("Level", ColumnType.Int16(), ColumnProperty.NotNull)
				};
			if (!Database.TableExists(notificationGroupTableName))
				Database.AddTable(notificationGroupTableName, notificationGroupColumns);

			// DateRead is the only nullable column in this table, while IsRealRead must always be
			// set.
			var notification2UserColumns = new Column[]
				{
					new Column("Notification2UserId", guidType, ColumnProperty.PrimaryKey),
					new Column("NotificationId", guidType, ColumnProperty.NotNull),
					new Column("UserId", guidType, ColumnProperty.NotNull),
					new Column("DateRead", dateTimeType, ColumnProperty.Null),
					new Column("IsRealRead", boolType, ColumnProperty.NotNull)
				};

			if (!Database.TableExists(notification2UserTableName))
				Database.AddTable(notification2UserTableName, notification2UserColumns);

			// Both columns carry PrimaryKey, so the key is the pair, and a given group and user
			// can be linked only once.
			var notificationGroup2UserColumns = new Column[]
				{
					new Column("NotificationGroupId", guidType, ColumnProperty.PrimaryKey),
					new Column("UserId", guidType, ColumnProperty.PrimaryKey)
				};

			if (!Database.TableExists(notificationGroup2UserTableName))
				Database.AddTable(notificationGroup2UserTableName, notificationGroup2UserColumns);

		}


		/// <summary>
		/// Добавление внешних ключей к таблицам
		/// </summary>
		private void addForeignKeys()
		{
			// dbo.User is not created here. It must already exist with a UserId column, or the two
			// user foreign keys below fail.
			var userName = new SchemaQualifiedObjectName { Name = "User", Schema = "dbo" };

			// Each constraint is looked up by name on the referencing table, so a rerun adds only
			// the missing keys.
			if (!Database.ConstraintExists(notificationTableName, "FK_Notification_NotificationGroup"))
				Database.AddForeignKey(
					"FK_Notification_NotificationGroup",
					notificationTableName,
					"NotificationGroupId",
					notificationGroupTableName,
					"NotificationGroupId");

			if (!Database.ConstraintExists(notificationGroup2UserTableName, "FK_NotificationGroup2User_NotificationGroup"))
				Database.AddForeignKey(
					"FK_NotificationGroup2User_NotificationGroup",
					notificationGroup2UserTableName,
					"NotificationGroupId",
					notificationGroupTableName,
					"NotificationGroupId");

			// Both link tables point their UserId at dbo.User.UserId.
			if (!Database.ConstraintExists(notificationGroup2UserTableName, "FK_NotificationGroup2User_User"))
				Database.AddForeignKey(
					"FK_NotificationGroup2User_User",
					notificationGroup2UserTableName,
					"UserId",
					userName,
					"UserId");

			if (!Database.ConstraintExists(notification2UserTableName, "FK_Notification2User_Notification"))
				Database.AddForeignKey(
					"FK_Notification2User_Notification",
					notification2UserTableName,
					"NotificationId",
					notificationTableName,
					"NotificationId");

			if (!Database.ConstraintExists(notification2UserTableName, "FK_Notification2User_User"))
				Database.AddForeignKey(
					"FK_Notification2User_User",
					notification2UserTableName,
					"UserId",
					userName,
					"UserId");
		}


		/// <summary>
		/// Создание индексов таблиц уведомлений
		/// </summary>
		private void createIndexes()
		{
			// Indexes cover Notification.Date, NotificationGroup.Name and
			// Notification2User.DateRead. The foreign key columns are indexed separately by
			// migration 7.
			if (!Database.IndexExists("IX_Notification_Date", notificationTableName))
				Database.AddIndex("IX_Notification_Date", false, notificationTableName, "Date");

			if (!Database.IndexExists("IX_NotificationGroup_Name", notificationGroupTableName))
				Database.AddIndex("IX_NotificationGroup_Name", false, notificationGroupTableName, "Name");

			if (!Database.IndexExists("IX_Notification2User_DateRead", notification2UserTableName))
				Database.AddIndex(
					"IX_Notification2User_DateRead",
					false,
					notification2UserTableName,
					"DateRead");
		}
    }
}
