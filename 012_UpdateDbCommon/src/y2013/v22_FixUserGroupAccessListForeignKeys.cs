/*
 * Replaces FK_UserGroupAccessList, the key from dbo.AccessList.UserGroupId to
 * dbo.UserGroup.UserGroupId, with the same key using Cascade and NoAction. Deleting a group then
 * removes its access-list rows. The key is rebuilt only if it already exists, and Revert does
 * nothing.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Common.y2013
{
    ///<summary>
    /// При работе процедуры вычислении прав это приводило к двойному применению общих настроек
    ///</summary>
    [Migration(22)]
    public class v22_FixUserGroupAccessListForeignKeys : IMigration
    {
        private const string fkUserGroupAccessList = "FK_UserGroupAccessList";
        /// <summary>
        /// Both tables name the column UserGroupId, so one constant serves as referencing and
        /// referenced column.
        /// </summary>
        private const string ugId = "UserGroupId";

        private readonly SchemaQualifiedObjectName userGroup = new SchemaQualifiedObjectName
                                                               {
                                                                   Schema = "dbo",
                                                                   Name = "UserGroup"
                                                               };

        private readonly SchemaQualifiedObjectName accessList = new SchemaQualifiedObjectName
                                                                {
                                                                    Schema = "dbo",
                                                                    Name = "AccessList"
                                                                };

        public string Name
        {
            get { return "Исправление зависимости UserGroup->AccessList на удаление"; }
        }

        public ITransformationProvider Database { get; set; }

        public void Apply()
        {
            // Without this key the database is left untouched. When it is present, the drop comes
            // first because the new key reuses the name.
            if (Database.ConstraintExists(accessList, fkUserGroupAccessList))
            {
                Database.RemoveConstraint(accessList, fkUserGroupAccessList);

                Database.AddForeignKey(fkUserGroupAccessList,
                                       accessList,
                                       ugId,
                                       userGroup,
                                       ugId,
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
