/*
 * Rebuilds the foreign keys from Common.NotificationGroup2User and Common.Notification2User to
 * dbo.User.UserId with Cascade and NoAction, so deleting a user removes these link rows. Each key
 * is replaced only when it already exists; a missing key is not created. Revert does nothing.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Common.y2013
{
    ///<summary>
    /// Исправление внешних связей на пользователя в уведомлениях
    ///</summary>
    [Migration(21)]
    public class v21_FixUserNotificationForeignKeys : IMigration
    {
        /// <summary>
        /// Each constraint name is used for both the drop and the re-add, so every key keeps its
        /// original name.
        /// </summary>
        private const string fkNotifyGroup2User = "FK_NotificationGroup2User_User";
        private const string fkNotify2User = "FK_Notification2User_User";
        /// <summary>
        /// Referencing and referenced columns share the name UserId, so one constant serves both
        /// sides.
        /// </summary>
        private const string uId = "UserId";

        private readonly SchemaQualifiedObjectName tblUser = new SchemaQualifiedObjectName
        {
            Schema = "dbo",
            Name = "User"
        };

        private readonly SchemaQualifiedObjectName tblNG2User = new SchemaQualifiedObjectName
        {
            Schema = "Common",
            Name = "NotificationGroup2User"
        };

        private readonly SchemaQualifiedObjectName tblN2User = new SchemaQualifiedObjectName
        {
            Schema = "Common",
            Name = "Notification2User"
        };

        public string Name
        {
            get { return "Исправление связи пользователь => уведомление"; }
        }

        public ITransformationProvider Database { get; set; }

        public void Apply()
        {
            if (Database.ConstraintExists(tblNG2User, fkNotifyGroup2User))
            {
                // The drop must precede the add because the new key takes the same name.
                Database.RemoveConstraint(tblNG2User, fkNotifyGroup2User);

                Database.AddForeignKey(fkNotifyGroup2User,
                                       tblNG2User,
                                       uId,
                                       tblUser,
                                       uId,
                                       false,
                                       ForeignKeyConstraint.Cascade,
                                       ForeignKeyConstraint.NoAction);
            }

            // Same replacement as above for the per-notification link table, again only if the key
            // is present.
            if (Database.ConstraintExists(tblN2User, fkNotify2User))
            {
                Database.RemoveConstraint(tblN2User, fkNotify2User);

                Database.AddForeignKey(fkNotify2User,
                                       tblN2User,
                                       uId,
                                       tblUser,
                                       uId,
                                       false,
                                       ForeignKeyConstraint.Cascade,
                                       ForeignKeyConstraint.NoAction);
            }
        }

        public void Revert()
        {
        }
    }
}
