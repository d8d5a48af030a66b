using System;
using System.Collections.Generic;

using Data.Common.Model;
using Torsalin.Common.Notification;
using Torsalin.UI.Notification;

namespace Torsalin.UI.Interfaces
{
    /// <summary>
    /// Интерфейс для Notification Manager.
    /// </summary>
    /// <remarks>Позволяет Audit Manager'у отправлять уведомления по event'энтам.</remarks>
    public interface INotificationManager
    {
        void MarkAsRead(NotificationModel Notification);

        /// <summary>
        /// These factory overloads build a model without sending it. Only the Level overload lets
        /// the caller choose the level. A null LinkInfo gives a notification with no page link.
        /// </summary>
        NotificationModel NewNotificationModel(Guid NotificationGroupId, PageInfo LinkInfo = null);

        NotificationModel NewNotificationModel(Guid NotificationGroupId, String Message, PageInfo LinkInfo = null);

        NotificationModel NewNotificationModel(Guid NotificationGroupId, String Message, Int16 Level, PageInfo LinkInfo = null);

        /// <summary>
        /// Sends either from a group id and text, or a prepared model together with an audit id.
        /// </summary>
        void SendNotification(Guid NotificationGroupId, String Message);

        void SendNotification(Guid NotificationGroupId, String Message, Int16 Level);

        void SendNotification(NotificationModel toSend, Guid auditId);

        /// <summary>
        /// Отображает уведомление на главном окне
        /// </summary>
        /// <param name="message"></param>
        /// <param name="level"></param>
        /// <param name="linkInfo"></param>
        void ShowNotification(String message, Int16 level, PageInfo linkInfo);

        /// <summary>
        /// Проверить не прочитал ли уведомление авторизированный пользователь на других клиентах.
        /// </summary>
        void CheckExistingNotifications();

        /// <summary>
        /// Получить уведомления авторизированного пользователя. 
        /// </summary>
        /// <returns></returns>
        IList<NotificationGroup> GetNotificationGroups();

        /// <summary>
        /// Returns a concrete List, while GetNotificationGroups returns IList.
        /// </summary>
        List<NotificationModel> GetCurrentNotifications();

        /// <summary>
        /// Открыть страницу по информции в уведомлении
        /// </summary>
        /// <param name="notificationModel"></param>
        void Open(NotificationModel notificationModel);
    }
}
