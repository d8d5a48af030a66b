/*
 * Drops FK_Notification2User_User from Common.Notification2User if present, then adds it again
 * from UserId to dbo.User.UserId with Cascade and NoAction. Deleting a user then removes that
 * user's notification links. Unlike v21, the key is added even when it did not exist before.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Common.y2014
{
    ///<summary>
    /// Добавление каскадного удаления к таблице Notification2User
    ///</summary>
    [Migration(25)]
    public class v25_AddCascadeDeleteToNotification2User : IMigration
    {
        public string Name { get { return "Добавление каскадного удаления к таблице Notification2User"; } }

        public ITransformationProvider Database { get; set; }

        public void Apply()
        {
            var notification2UserTable = new SchemaQualifiedObjectName
            {
                Schema = "Common",
                Name = "Notification2User"
            };

            const string constraintName = "FK_Notification2User_User";

            // Dropping first is required because the unconditional add below reuses the same
            // constraint name.
            if (Database.ConstraintExists(notification2UserTable,constraintName))
                Database.RemoveConstraint(notification2UserTable,constraintName);

            var userTable = new SchemaQualifiedObjectName
            {
                Schema = "dbo",
                Name = "User"
            };

            // This overload takes no boolean flag, unlike the AddForeignKey calls in v20 to v22.
            Database.AddForeignKey(constraintName,
                           notification2UserTable,
                           "UserId",
                           userTable,
                           "UserId",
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
