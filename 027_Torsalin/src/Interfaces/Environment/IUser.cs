using System;
using Torsalin.Enums;
using Torsalin.Common.Environment;
using System.Collections.Generic;

namespace Torsalin.Interfaces.Environment
{
    /// <summary>
    /// Пользователь
    /// </summary>
    public interface IUser
    {
        /// <summary>
        /// Описание
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// ID
        /// </summary>
        Guid Id { get; set; }

        ///<summary>
        /// Логин
        ///</summary>
        string Login { get; set; }

        ///<summary>
        ///Фамилия
        ///</summary>
        string LastName { get; set; }

        ///<summary>
        ///Отчество
        ///</summary>
        string MiddleName { get; set; }

        ///<summary>
        ///Имя
        ///</summary>
        string FirstName { get; set; }

        ///<summary>
        ///Email
        ///</summary>
        string Email { get; set; }

        ///<summary>
        ///Роль пользователя в системе
        ///</summary>
        UserRole UserRole { get; set; }

        ///<summary>
        ///Статус пользователя
        ///</summary>
        bool Active { get; set; }

        /// <summary>
        /// ID сессии пользователя
        /// </summary>
        Guid SessionId { get; set; }

        /// <summary>
        /// Токен доступа (на данный момент — имя сессии WCF, OperationContext.Current.SessionId)
        /// </summary>
        string Token { get; set; }

        /// <summary>
        /// Адрес (ip или imsi) для сотовых сетей
        /// </summary>
        string Address { get; set; }

        /// <summary>
        /// Id интерфейсной учетной записи, которой принадлежат клиентские учетные записи
        /// </summary>
        Guid? UserAccountId { get; set; }

        /// <summary>
        /// Принадлежность к должностям
        /// </summary>
        List<UserAffilation> Affilations { get; }
        
        /// <summary>
        /// Утверждения
        /// </summary>
        List<UserClaim> Claims { get; }
    }
}
