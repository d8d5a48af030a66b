/*
 * Applies to FK_Notification2User_Notification what v25 applies to the user key. It drops the key
 * from Common.Notification2User if present, then always recreates it from NotificationId to
 * Common.Notification.NotificationId with Cascade and NoAction. Deleting a notification then
 * removes its per-user rows.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Common.y2014
{
    ///<summary>
    /// Добавление каскадного удаления к таблице Notification2User 2
    ///</summary>
    [Migration(26)]
    public class v26_AddCascadeDeleteToNotification2User2 : IMigration
    {
        public string Name { get { return "Добавление каскадного удаления к таблице Notification2User FK_Notification2User_Notification"; } }

        public ITransformationProvider Database { get; set; }

        public void Apply()
        {
            var notification2UserTable = new SchemaQualifiedObjectName
            {
                Schema = "Common",
                Name = "Notification2User"
            };

            const string constraintName = "FK_Notification2User_Notification";

            // The drop must come first since the recreated key takes the same name; otherwise
            // AddForeignKey would meet an existing constraint.
            if (Database.ConstraintExists(notification2UserTable, constraintName))
                Database.RemoveConstraint(notification2UserTable, constraintName);

            var notificationTable = new SchemaQualifiedObjectName
            {
                Schema = "Common",
                Name = "Notification"
            };

            // Added unconditionally, so a database that never had this key gains it here.
            Database.AddForeignKey(constraintName,
                           notification2UserTable,
                           "NotificationId",
                           notificationTable,
                           "NotificationId",
                           ForeignKeyConstraint.Cascade,
                           ForeignKeyConstraint.NoAction);
        }

        /// <summary>
        /// Revert is empty; the cascading key stays after a rollback.
        /// </summary>
        public void Revert()
        {
        }
    }
}
