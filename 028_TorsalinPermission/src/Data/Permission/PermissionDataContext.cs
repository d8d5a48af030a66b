using System.Data.Linq;
using Data.Permission.Model;

namespace Data.Permission.Services.Context
{
    /// <summary>
    /// Контекст базы прав (SQL Server): учетные записи и пользователи
    /// </summary>
    public class PermissionDataContext : DataContext
    {
        public PermissionDataContext(string connection)
            : base(connection)
        {
        }

        public Table<AccountRole> AccountRoles
        {
            get { return GetTable<AccountRole>(); }
        }

        public Table<UserRoleEntry> UserRoles
        {
            get { return GetTable<UserRoleEntry>(); }
        }
    }
}
