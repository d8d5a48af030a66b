/*
 * Adds single-column indexes on the foreign key columns of the notification tables that migration
 * 5 creates. These are NotificationGroupId on Notification, UserId and NotificationId on
 * Notification2User, and NotificationGroupId and UserId on NotificationGroup2User. Apply creates
 * each index only when no index of that name exists, and Revert drops each only when it does, so
 * both can run again without error. Each method builds its own table-name objects rather than
 * sharing fields.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Common.y2012
{
    [Migration(7)]
    public class v7AdditionalIndexesToNotification : IMigration
    {
        /// <summary>
        /// Must be set before Apply or Revert is called, since neither method checks it for null.
        /// </summary>
        public ITransformationProvider Database { get; set; }
 
        public string Name
        {
            get { return "Дополнительные индексы к таблицам уведомлений"; }
        }

        public void Apply()
        {
            var notificationTableName = 
				new SchemaQualifiedObjectName() { Name = "Notification", Schema = "Common" };
			// Notification already has IX_Notification_Date from migration 5; this adds a second
			// index, for lookups by group.
			if (!Database.IndexExists("IX_Notification_NotificationGroupId", notificationTableName))
				Database.AddIndex(
					"IX_Notification_NotificationGroupId", 
					false, 
					notificationTableName, 
					"NotificationGroupId");


            var notification2UserTableName =
			new SchemaQualifiedObjectName() { Name = "Notification2User", Schema = "Common" };
			if (!Database.IndexExists("IX_Notification2User_UserId", notification2UserTableName))
				Database.AddIndex(
					"IX_Notification2User_UserId",
					false,
					notification2UserTableName,
					"UserId");

            if (!Database.IndexExists("IX_Notification2User_NotificationId", notification2UserTableName))
				Database.AddIndex(
					"IX_Notification2User_NotificationId",
					false,
					notification2UserTableName,
					"NotificationId");


			var notificationGroup2UserTableName =
			new SchemaQualifiedObjectName() { Name = "NotificationGroup2User", Schema = "Common" };
			// The key of NotificationGroup2User already spans both columns together. These
			// separate indexes let each column be searched on its own.
			if (!Database.IndexExists("IX_NotificationGroup2User_NotificationGroupId", notificationGroup2UserTableName))
				Database.AddIndex(
					"IX_NotificationGroup2User_NotificationGroupId",
					false,
					notificationGroup2UserTableName,
					"NotificationGroupId");

			if (!Database.IndexExists("IX_NotificationGroup2User_UserId", notificationGroup2UserTableName))
				Database.AddIndex(
					"IX_NotificationGroup2User_UserId",
					false,
					notificationGroup2UserTableName,
					"UserId");
        }

        /// <summary>
        /// Revert removes the same five indexes under the same names, leaving the tables and their
        /// keys in place.
        /// </summary>
        public void Revert()
        {
			var notificationTableName =
				new SchemaQualifiedObjectName() { Name = "Notification", Schema = "Common" };
			if (Database.IndexExists("IX_Notification_NotificationGroupId", notificationTableName))
				Database.RemoveIndex("IX_Notification_NotificationGroupId", notificationTableName);

			var notification2UserTableName =
				new SchemaQualifiedObjectName() { Name = "Notification2User", Schema = "Common" };
			if (Database.IndexExists("IX_Notification2User_UserId", notification2UserTableName))
				Database.RemoveIndex("IX_Notification2User_UserId", notification2UserTableName);

			if (Database.IndexExists("IX_Notification2User_NotificationId", notification2UserTableName))
				Database.RemoveIndex("IX_Notification2User_NotificationId", notification2UserTableName);

			var notificationGroup2UserTableName =
				new SchemaQualifiedObjectName() { Name = "NotificationGroup2User", Schema = "Common" };
			if (Database.IndexExists("IX_NotificationGroup2User_NotificationGroupId", notificationGroup2UserTableName))
				Database.RemoveIndex("IX_NotificationGroup2User_NotificationGroupId", notificationGroup2UserTableName);

			if (Database.IndexExists("IX_NotificationGroup2User_UserId", notificationGroup2UserTableName))
				Database.RemoveIndex("IX_NotificationGroup2User_UserId", notificationGroup2UserTableName);
        }
    }
}
