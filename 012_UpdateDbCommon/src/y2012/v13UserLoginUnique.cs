/*
 * Enforces unique user logins and group names with real unique indexes. For dbo.User and then
 * dbo.UserGroup, it narrows the column to a fixed length and sets it NOT NULL, then adds a unique
 * index if none exists. Revert widens the columns back to max and drops the indexes. If dbo.User
 * is missing, either method returns before touching UserGroup.
 */
using Db = UpdateDb.Common.y2012;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Common.y2012
{
    ///<summary>
    /// Создание НАСТОЩИХ уникальных индексов на таблице пользователей (вместо триггеров и т.д. расположенных и созданных в подквартире)
    ///</summary>
    [Migration(13)]
    public class v13UserLoginUnique : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name { get { return "Уникальные индексы на пользователей и группы"; } }

        public void Apply()
        {
            var table = new SchemaQualifiedObjectName { Name = "User", Schema = "dbo" };

            if (!Database.TableExists(table))
                return;

            // Narrowing must come before indexing, since SQL Server cannot use an nvarchar(max)
            // column as an index key. A null or a login over 100 characters makes this statement
            // fail.
            Database.ExecuteNonQuery("alter table [dbo].[User] alter column [Login] nvarchar(100) not null");

            // The check keeps a rerun from failing; duplicate logins already stored make AddIndex
            // fail instead.
            if (!Database.IndexExists("UX_User_Login", table))
            {
                Database.AddIndex("UX_User_Login", true, table, "Login");
            }

            table = new SchemaQualifiedObjectName { Name = "UserGroup", Schema = "dbo" };

            // A missing UserGroup ends Apply here but keeps the User changes already made.
            if (!Database.TableExists(table))
                return;

            Database.ExecuteNonQuery("alter table [dbo].[UserGroup] alter column [Name] nvarchar(200) not null");

            if (!Database.IndexExists("UX_UserGroup_Name", table))
            {
                Database.AddIndex("UX_UserGroup_Name", true, table, "Name");
            }
        }

        public void Revert()
        {
            var table = new SchemaQualifiedObjectName { Name = "User", Schema = "dbo" };

            if (!Database.TableExists(table))
                return;

            Database.ExecuteNonQuery("alter table [dbo].[User] alter column [Login] nvarchar(MAX) not null");

            if (Database.IndexExists("UX_User_Login", table))
            {
                Database.RemoveIndex("UX_User_Login", table);
            }

            table = new SchemaQualifiedObjectName { Name = "UserGroup", Schema = "dbo" };

            if (!Database.TableExists(table))
                return;

            Database.ExecuteNonQuery("alter table [dbo].[UserGroup] alter column [Name] nvarchar(max) not null");

            if (Database.IndexExists("UX_UserGroup_Name", table))
            {
                Database.RemoveIndex("UX_UserGroup_Name", table);
            }
        }
    }
}
