/*
 * Contract for raising notifications to a named group or to given users, and for checking and
 * creating notification groups. The overloads differ in which of level, mass flag, metadata, user
 * ids and group override the caller supplies.
 */
using System;
using Torsalin.Common.Querying;
namespace Torsalin.Server.Services.Notification
{
    public interface INotificationManager
    {
        void CreateNotification(string NotificationGroupName, string Message, NotificationMetaModel Meta = null);
        void CreateNotification(string NotificationGroupName, string Message, short Level, NotificationMetaModel Meta = null);
        void CreateNotification(string NotificationGroupName, string Message, bool IsMass, NotificationMetaModel Meta = null);
        void CreateNotification(string NotificationGroupName, string Message, short Level, bool IsMass, NotificationMetaModel Meta = null);
        void CreateNotification(string NotificationGroupName, string Message, short Level, bool IsMass, NotificationMetaModel Meta, params Guid[] UserIds);
        void CreateNotification(string NotificationGroupName, string Message, short Level, bool IsMass, NotificationMetaModel Meta, bool IgnoreNotificationGroup, params Guid[] UserIds);
        /// <summary>
        /// This is the only overload without a group name.
        /// </summary>
        void CreateNotification(string Message, short Level, bool IsMass, NotificationMetaModel Meta, params Guid[] UserIds);
        bool CheckGroup(string GroupName);
        /// <summary>
        /// Omitted arguments give level 2, a non-mass group and the shown message. Defaults come
        /// from this interface when called through it, whatever an implementation declares.
        /// </summary>
        void CreateGroup(string Name, short DefaultLevel = 2, bool IsMass = false, string DefaultMessage = "Внимание!");
    }
}
