using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torsalin.Enums;
using Torsalin.Interfaces.Environment;

namespace Torsalin.Common.Environment
{
    /// <summary>
    /// The user the authentication services send back (a known type of their contracts).
    /// Claims are not sent: UserClaim is no data contract.
    /// </summary>
    [DataContract]
    [Serializable]
    public class User : IUser
    {
        [DataMember]
        private List<UserAffilation> _affilations = new List<UserAffilation>();

        [NonSerialized]
        private List<UserClaim> _claims;

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Login { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string MiddleName { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public UserRole UserRole { get; set; }

        [DataMember]
        public bool Active { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public string Token { get; set; }

        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public Guid? UserAccountId { get; set; }

        public List<UserAffilation> Affilations
        {
            get { return _affilations ?? (_affilations = new List<UserAffilation>()); }
        }

        public List<UserClaim> Claims
        {
            get { return _claims ?? (_claims = new List<UserClaim>()); }
        }

        /// <summary>
        /// The server's own user (role System, IAS), under which the server's tasks log in to
        /// its local services, e.g. management.
        /// </summary>
        public static IUser GetSystemUser()
        {
            return new User
            {
                Login = "System",
                Description = "Система (IAS)",
                UserRole = UserRole.System,
                Active = true,
                SessionId = Guid.NewGuid()
            };
        }
    }
}
