using System;
using System.Collections.Generic;
using Torsalin.Interfaces.Environment;

namespace Torsalin.Common.Querying
{
    /// <summary>
    /// получение объекта типа IUser с корректно установленными свойствами Login и Password
    /// </summary>
    public interface IAuthenticator
    {
        //получение объекта типа IUser с корректно установленными свойствами Login и Password
        IUser GetUser();

        //установить флаг пользователю, что его необходимо аутентифицировать
        void SetNeedAuthenticate();
        /// <summary>
        /// Reads back the flag set by SetNeedAuthenticate.
        /// </summary>
        bool GetNeedAuthenticate();

        /// <summary>
        /// Login of the current user, as held by the authenticator.
        /// </summary>
        string Login { get; }

        // One session per user: ClientContext then opens its connection on demand, not at once.
        bool UseSingleSession { get; }
    }


    /// <summary>
    /// Disposable, so the connection it opens is released by Dispose as well as by CloseConnection.
    /// </summary>
    public interface IClientAuthentication : System.IDisposable
    {
        /// <returns>Возвращает авторизованного пользователя. Если null - ошибка</returns>
        IUser Authenticate(string login, string password);
        /// <returns>Возвращает авторизованного пользователя. Если null - ошибка</returns>
        IUser AuthenticateByHash(string login, string passwordHash);


        /// <summary>
        /// Takes raw bytes read from a dongle and returns a string result.
        /// </summary>
        string DongleAuthenticate(byte[] data);

        /// <summary>
        /// Lists users known to the authentication service.
        /// </summary>
        IList<IUser> GetUsers();

        /// <summary>
        /// Открывает ссылку.
        /// </summary>
        void Open();


        /// <summary>
        /// Закрывает ссылку.
        /// </summary>
        void CloseConnection();

        /// <summary>
        /// Address of the endpoint the authentication link uses.
        /// </summary>
        string EndPointAdress { get; }
    }
}
