using System.Collections.Generic;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using Torsalin.Common;
using Torsalin.Common.Ex;
using Torsalin.Common.Configuration;
using Torsalin.Common.Helpers;
using Torsalin.Common.Logging;
using Torsalin.Data;

using Torsalin.Enums;

using Torsalin.Server.Data;
using Torsalin.Server.Services.Management.Data;
using Torsalin.Server.Services.Management.Exceptions;

using Torsalin.Server.Services.Permission;
using Torsalin.Interfaces.Environment;
namespace Torsalin.Server.Services.Management
{
    /// <summary>
    /// Аутентификация менеджмента
    /// </summary>
    public class ManagementAuthentication : IAuthentication {
        private string ur = null;
    
        /// <summary>
        /// Создание класса
        /// </summary>
        public ManagementAuthentication() {
        }

        #region IAutentification Members
        /// <summary>
        /// Метод аутентифицирует пользователя
        /// </summary>
        /// <param name="login">Логин пользователя</param>
        /// <param name="password">Пароль пользователя</param>
        public virtual IUser Authenticate(string login, string password) {
            // Null for any login and password, so callers must treat null as a failed login.
            return null;
        }

        public string DongleAuthenticate(byte[] data) {
            // The dongle data is not read, and the result is null for any input, including a null
            // or empty array.
            return null;
        }

    /// <summary>
        /// Получить всех пользователей
        /// </summary>
        public IList<IUser> GetUsers() {
           // Returns null rather than an empty list, so check for null before iterating.
           return null;
            }

    /// <summary>
        /// Аутентификация по логину и заранее зашифрованному паролю
    /// </summary>
        public IUser AuthenticateByHash(string login, string enCodePass) {
            // Gives the same null result as Authenticate for any login and hash.
            return null;
             }
        /// <summary>
        /// Пусть до файла с данными о донглах
        /// </summary>
        public string DonglesPath {
        [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                // The getter always returns null and the setter discards its value, so a read
                // never reflects an earlier write.
                return null;
            }
        [MethodImpl(MethodImplOptions.NoInlining)]
            set {
            }
        }
        #endregion
    }
}
