/*
 * Supplies an equality comparer for NotificationModel whose Equals always returns true and whose
 * GetHashCode always returns 0.
 */
using Torsalin.UI.Notification;
using System.Collections.Generic;

namespace Torsalin.UI.Notification {
class Notif2UserWithNoifModelComparer : IEqualityComparer<NotificationModel>
{
    public bool Equals(NotificationModel x, NotificationModel y) {
        return true;
    }

    public int GetHashCode(NotificationModel obj) {
        return 0;
    }

}
}
