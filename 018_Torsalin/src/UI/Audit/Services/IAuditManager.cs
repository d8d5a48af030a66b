using System;
using System.Collections.Generic;
using System.Xml.Linq;

using Torsalin.UI.Audit.Model;

namespace Torsalin.UI.Audit.Services
{
    /// <summary>
    /// Six WriteUserAction overloads combine two ways of naming the object, a Guid or a string
    /// ObjectId, with three notification choices: none, one NotificationModel, or a list. Remark is
    /// optional only in the overloads without notifications. Where a notification parameter follows
    /// Remark, that parameter is required, and C# does not allow a required parameter after an
    /// optional one. Changes is optional in every overload, and null means the record carries no
    /// field description. A bare null as the sixth argument matches the Changes,
    /// single-notification and list overloads alike, so cast it to the intended type.
    /// GetXmlDescription builds a Changes value from the named fields of an object. ParseXmlToModel
    /// turns an XDocument back into that same model.
    /// </summary>
    public interface IAuditManager
    {
        /// <summary>
        /// Пишет в аудит по Guid
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="ActionId"></param>
        /// <param name="EntityName"></param>
        /// <param name="ObjectGuid"></param>
        /// <param name="Remark"></param>
        /// <param name="Changes"></param>
        void WriteUserAction(String ObjectType, Int32 ActionId, String EntityName, Guid ObjectGuid, String Remark = "", AuditXmlDescription Changes = null);

        /// <summary>
        /// Пишет в аудит по ObjectId 
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="ActionId"></param>
        /// <param name="EntityName"></param>
        /// <param name="ObjectId"></param>
        /// <param name="Remark"></param>
        /// <param name="Changes"></param>
        void WriteUserAction(String ObjectType, Int32 ActionId, String EntityName, String ObjectId, String Remark = "", AuditXmlDescription Changes = null);

        /// <summary>
        /// Пишет в аудит по Id и отправляет уведромления
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="ActionId"></param>
        /// <param name="EntityName"></param>
        /// <param name="ObjectGuid"></param>
        /// <param name="Remark"></param>
        /// <param name="notifToSend"></param>
        /// <param name="Changes"></param>
        void WriteUserAction(String ObjectType, Int32 ActionId, String EntityName, Guid ObjectGuid, String Remark, Notification.NotificationModel notifToSend, AuditXmlDescription Changes = null);

        /// <summary>
        /// Пишет в аудит по ObjectId и отправляет уведомления
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="ActionId"></param>
        /// <param name="EntityName"></param>
        /// <param name="ObjectId"></param>
        /// <param name="Remark"></param>
        /// <param name="notifToSend"></param>
        /// <param name="Changes"></param>
        void WriteUserAction(String ObjectType, Int32 ActionId, String EntityName, String ObjectId, String Remark, Notification.NotificationModel notifToSend, AuditXmlDescription Changes = null);

        /// <summary>
        /// Пишет в аудит по Id и отправляет уведомления
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="ActionId"></param>
        /// <param name="EntityName"></param>
        /// <param name="ObjectGuid"></param>
        /// <param name="Remark"></param>
        /// <param name="notificsToSend"></param>
        /// <param name="Changes"></param>
        void WriteUserAction(String ObjectType, Int32 ActionId, String EntityName, Guid ObjectGuid, String Remark, IList<Notification.NotificationModel> notificsToSend, AuditXmlDescription Changes = null);

        /// <summary>
        /// Пишет в аудит по ObjectId и отправляет уведомления
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="ActionId"></param>
        /// <param name="EntityName"></param>
        /// <param name="ObjectId"></param>
        /// <param name="Remark"></param>
        /// <param name="notificsToSend"></param>
        /// <param name="Changes"></param>
        void WriteUserAction(String ObjectType, Int32 ActionId, String EntityName, String ObjectId, String Remark, IList<Notification.NotificationModel> notificsToSend, AuditXmlDescription Changes = null);

        #region Helper functions

        /// <summary>
        /// Создает AuditXml Описание из полей сущности
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="fields"></param>
        /// <returns></returns>
        AuditXmlDescription GetXmlDescription(Object obj, String[] fields);

        /// <summary>
        /// Разбирает XDocument, сглаживает ненужные данные и отдает на выход Model
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        AuditXmlDescription ParseXmlToModel(XDocument xml);

        #endregion
    }
}
