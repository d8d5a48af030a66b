using System;
using System.Collections.Generic;
using Data.Permission.Model;
using Torsalin.Common.Environment;
using Torsalin.Enums;
using Torsalin.Interfaces.Environment;

namespace Data.Permission.Services
{
    /// <summary>
    /// Пользователь базы прав как IUser, с учетной записью, под которой он вошел
    /// </summary>
    public class UserWrapper : IUser
    {
        private readonly List<UserAffilation> affilations = new List<UserAffilation>();
        private readonly List<UserClaim> claims = new List<UserClaim>();

        public UserWrapper(Data.Permission.Model.User user)
        {
            Id = user.Id;
            LastName = user.LastName;
            FirstName = user.FirstName;
            MiddleName = user.MiddleName;
            Email = user.Email;
            Description = user.Description;
            Active = user.Active;
        }

        /// <summary>
        /// Учетная запись, под которой вошел пользователь
        /// </summary>
        public Guid AccountRoleId { get; set; }

        public string PageName { get; set; }

        /// <summary>
        /// Роль учетной записи (то же, что UserRole)
        /// </summary>
        public UserRole Role
        {
            get { return UserRole; }
            set { UserRole = value; }
        }

        /// <summary>
        /// Хеш пароля учетной записи
        /// </summary>
        public string Password { get; set; }

        public string Description { get; set; }
        public Guid Id { get; set; }
        public string Login { get; set; }
        public string LastName { get; set; }
        public string MiddleName { get; set; }
        public string FirstName { get; set; }
        public string Email { get; set; }
        public UserRole UserRole { get; set; }
        public bool Active { get; set; }
        public Guid SessionId { get; set; }
        public string Token { get; set; }
        public string Address { get; set; }
        public Guid? UserAccountId { get; set; }
        public List<UserAffilation> Affilations { get { return affilations; } }
        public List<UserClaim> Claims { get { return claims; } }
    }
}
