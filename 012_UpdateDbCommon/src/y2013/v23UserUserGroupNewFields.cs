/*
 * Adds FirstName, MiddleName, LastName and Email to dbo.User and Description to dbo.UserGroup.
 * Every new column is NOT NULL with an empty-string default, so existing rows receive '' and do
 * not block the add. Apply skips a missing table but does not check for existing columns. Revert
 * removes each column only if it exists.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Common.y2013
{
    ///<summary>
    /// Расширение таблицы пользователей ФИО и e-mail
    ///</summary>
    [Migration(23)]
    public class v23UserUserGroupNewFields : IMigration
    {
        readonly SchemaQualifiedObjectName user = new SchemaQualifiedObjectName
        {
            Schema = "dbo",
            Name = "User"
        };

        readonly SchemaQualifiedObjectName userGroup = new SchemaQualifiedObjectName
        {
            Schema = "dbo",
            Name = "UserGroup"
        };

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Расширение таблиц User и UserGroup"; }
        }

        public void Apply()
        {
            if (Database.TableExists(user))
            {
                // The default is given as the SQL literal '', which fills existing rows; each
                // column holds up to 50 characters.
                Database.AddColumn(user, new Column("FirstName", ColumnType.NVarchar(50), ColumnProperty.NotNull, "''"));
                Database.AddColumn(user, new Column("MiddleName", ColumnType.NVarchar(50), ColumnProperty.NotNull, "''"));
                Database.AddColumn(user, new Column("LastName", ColumnType.NVarchar(50), ColumnProperty.NotNull, "''"));
                Database.AddColumn(user, new Column("Email", ColumnType.NVarchar(50), ColumnProperty.NotNull, "''"));
            }

            if (Database.TableExists(userGroup))
            {
                // Description takes up to 4000 characters, the largest fixed nvarchar length in
                // SQL Server.
                Database.AddColumn(userGroup, new Column("Description", ColumnType.NVarchar(4000), ColumnProperty.NotNull, "''"));
            }
        }

        public void Revert()
        {
            if (Database.TableExists(user))
            {
                // Each column is checked on its own, so a partly applied migration can still be
                // reverted.
                if (Database.ColumnExists(user, "FirstName"))
                    Database.RemoveColumn(user, "FirstName");
                if (Database.ColumnExists(user, "MiddleName"))
                    Database.RemoveColumn(user, "MiddleName");
                if (Database.ColumnExists(user, "LastName"))
                    Database.RemoveColumn(user, "LastName");
                if (Database.ColumnExists(user, "Email"))
                    Database.RemoveColumn(user, "Email");
            }

            if (Database.TableExists(userGroup))
            {
                if (Database.ColumnExists(userGroup, "Description"))
                    Database.RemoveColumn(userGroup, "Description");
            }
        }
    }
}
