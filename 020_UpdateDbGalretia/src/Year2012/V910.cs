/*
 * Makes sure an administrators group, an administrator user and the link between them exist, and
 * creates only the pieces that are missing. Each step looks a row up by name or login and inserts
 * it with a fixed Guid when it is absent. The found or fixed Guids then feed the final link check,
 * so running Apply again adds nothing.
 */
using System;
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(910)]
    public class v910 : IMigration
    {
        SchemaQualifiedObjectName userGroupTable = new SchemaQualifiedObjectName { Name = "UserGroup", Schema = "dbo" };
        SchemaQualifiedObjectName userTable = new SchemaQualifiedObjectName { Name = "User", Schema = "dbo" };
        SchemaQualifiedObjectName userUserGroupTable = new SchemaQualifiedObjectName { Name = "UserUserGroup", Schema = "dbo" };


        public ITransformationProvider Database
        {
            get;
            set;
        }

        /// <summary>
        /// Одна строка, в DDL, поясняющая что именно выполняется в миграции
        /// </summary>
        public string Name
        {
            get
            {
                return @" Добавление пользователя Администратор, если необходимо.";
            }
        }

        /// <summary>
        /// Накатывает миграцию на базу данных
        /// </summary>
        public void Apply()
        {

            // A null result is treated as "no such group". A found value is cast straight to Guid,
            // so UserGroupId must come back as a uniqueidentifier or the cast throws.
            object admUg = Database.ExecuteScalar("SELECT UserGroupId from dbo.UserGroup where Name='Администраторы'");
            Guid admUgGuid;
            if (admUg == null)
            {
                admUgGuid = Guid.Parse("62df7ece-76b6-47cb-ac0b-7c38a2a007ea");
                Database.Insert(userGroupTable, new[] { "UserGroupId", "Name", "Active" }, new[] { admUgGuid.ToString(), "Администраторы", "1" });
            }
            else
            {
                admUgGuid = (Guid)admUg;
            }

            // The user lookup follows the same rule as the group: null means insert with the fixed
            // Guid, anything else is cast to Guid.
            object adm = Database.ExecuteScalar("SELECT UserId from dbo.[User] where Login='Администратор'");
            Guid admGuid;
            if (adm == null)
            {
                admGuid = Guid.Parse("a690c17d-616b-4473-8ad9-48554403d16a");
                // All values go in as strings, with Active as "1" and UserRoleId as "0"; the
                // password value is stored exactly as written here.
                Database.Insert(userTable, new[] { "UserId", "Login", "Password", "Active", "UserRoleId" }, new[] { admGuid.ToString(), "Администратор", "2251022057731868917119086224872421513662", "1", "0" });
            }
            else
            {
                admGuid = (Guid)adm;
            }

            // Both Guids are formatted into the query text. The link row is inserted only when no
            // row has this exact user and group pair, so repeated runs never add the pair twice.
            object _exists = Database.ExecuteScalar(string.Format("SELECT Users_UserId from dbo.UserUserGroup where Users_UserId='{0}' AND UserGroups_UserGroupId='{1}'", admGuid, admUgGuid));
            if(_exists == null)
            {
                Database.Insert(userUserGroupTable, new[] { "Users_UserId", "UserGroups_UserGroupId" }, new[] { admGuid.ToString(), admUgGuid.ToString() });
            }
        }

        /// <summary>
        /// Откатывает миграцию с базы данных
        /// </summary>
        public void Revert()
        {
        }
    }
}
