/*
 * Recreates both foreign keys of the dbo.UserUserGroup link table with Cascade and NoAction, so
 * deleting a user or a group also removes its membership rows. Apply drops
 * FK_UserUserGroup_UserGroup and FK_UserUserGroup_User where they exist, then adds them again. The
 * new keys sit on UserGroups_UserGroupId and Users_UserId.
 */
using System.Data;
using ELNOVIK.Migrator.Framework;
using ForeignKeyConstraint = ELNOVIK.Migrator.Framework.ForeignKeyConstraint;

namespace UpdateDb.Common.y2013
{
    ///<summary>
    /// Исправить ForeignKey для сопоставления пользователей
    ///</summary>
    [Migration(20)]
    public class v20_FixUserUserGroupForeignKeys : IMigration
    {
        public string Name { get { return "Исправить ForeignKey для сопоставления пользователей"; } }

        public ITransformationProvider Database { get; set; }

        public void Apply()
        {
            var tblUserUserGroup = new SchemaQualifiedObjectName
                                   {
                                       Schema = "dbo",
                                       Name = "UserUserGroup"
                                   };

            // Both drops come before the adds. The adds below are unconditional, so an old key
            // left in place would clash with the reused name.
            if (Database.ConstraintExists(tblUserUserGroup, "FK_UserUserGroup_UserGroup"))
                Database.RemoveConstraint(tblUserUserGroup, "FK_UserUserGroup_UserGroup");

            if (Database.ConstraintExists(tblUserUserGroup, "FK_UserUserGroup_User"))
                Database.RemoveConstraint(tblUserUserGroup, "FK_UserUserGroup_User");

            var tblUser = new SchemaQualifiedObjectName
                          {
                              Schema = "dbo",
                              Name = "User"
                          };

            var tblUserGroup = new SchemaQualifiedObjectName
                               {
                                   Schema = "dbo",
                                   Name = "UserGroup"
                               };

            Database.AddForeignKey("FK_UserUserGroup_UserGroup", tblUserUserGroup,
                                   "UserGroups_UserGroupId", tblUserGroup, "UserGroupId",
                                   false, ForeignKeyConstraint.Cascade, ForeignKeyConstraint.NoAction);

            Database.AddForeignKey("FK_UserUserGroup_User", tblUserUserGroup,
                                   "Users_UserId", tblUser, "UserId",
                                   false, ForeignKeyConstraint.Cascade, ForeignKeyConstraint.NoAction);
        }

        /// <summary>
        /// Revert is empty, so the cascading keys remain after a rollback.
        /// </summary>
        public void Revert()
        {
        }
    }
}
