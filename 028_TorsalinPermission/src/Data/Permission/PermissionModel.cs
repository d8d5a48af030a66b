using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Torsalin.Enums;

namespace Data.Permission.Model
{
    /// <summary>
    /// Учетная запись (роль) пользователя: логин, хеш пароля, роль и стартовая страница.
    /// Учетная запись с родительской ролью входит от имени пользователя родительской роли.
    /// </summary>
    [Table(Name = "AccountRoles")]
    public class AccountRole
    {
        private EntityRef<AccountRole> parentRole;

        [Column(IsPrimaryKey = true)]
        public Guid Id { get; set; }

        [Column]
        public string UserName { get; set; }

        /// <summary>
        /// Хеш пароля
        /// </summary>
        [Column]
        public string Password { get; set; }

        [Column]
        public string PageName { get; set; }

        [Column]
        public UserRole UserRole { get; set; }

        [Column]
        public Guid? ParentRoleId { get; set; }

        [Association(Storage = "parentRole", ThisKey = "ParentRoleId", OtherKey = "Id", IsForeignKey = true)]
        public AccountRole ParentRole
        {
            get { return parentRole.Entity; }
            set { parentRole.Entity = value; }
        }
    }

    /// <summary>
    /// Связь учетной записи (Id) с пользователем
    /// </summary>
    [Table(Name = "UserRoles")]
    public class UserRoleEntry
    {
        private EntityRef<User> user;

        [Column(IsPrimaryKey = true)]
        public Guid Id { get; set; }

        [Column]
        public Guid UserId { get; set; }

        [Association(Storage = "user", ThisKey = "UserId", OtherKey = "Id", IsForeignKey = true)]
        public User User
        {
            get { return user.Entity; }
            set { user.Entity = value; }
        }
    }

    /// <summary>
    /// Пользователь
    /// </summary>
    [Table(Name = "Users")]
    public class User
    {
        [Column(IsPrimaryKey = true)]
        public Guid Id { get; set; }

        [Column]
        public string LastName { get; set; }

        [Column]
        public string FirstName { get; set; }

        [Column]
        public string MiddleName { get; set; }

        [Column]
        public string Email { get; set; }

        [Column]
        public string Description { get; set; }

        [Column]
        public bool Active { get; set; }
    }
}
