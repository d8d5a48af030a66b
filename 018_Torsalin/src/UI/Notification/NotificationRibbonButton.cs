/*
 * Defines a ribbon button that subscribes to entity-monitor events for notification models and can
 * read a dependency property's value out of a named style resource.
 */
using Torsalin.Common.Notification;
using Torsalin.Server.Management;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using Torsalin.UI.Interfaces;
using System.Windows.Media;

namespace Torsalin.UI.Notification
{
    public class NotificationRibbonButton : Microsoft.Windows.Controls.Ribbon.RibbonButton, IEntityMonitorSubscriber<NotificationModel>
    {
        Brush _defaultBrush;
        private INotificationManager _manager;

        public NotificationRibbonButton()
            : base()
        {
        }

        private void setCount(int count, short level = 0)
        {
        }

        private object GetValueFromStyle(object styleKey, DependencyProperty property)
        {
            object result = null;
            // FindResource throws when the key is not found; the as-cast yields null when the
            // resource exists but is not a Style, and the method then returns null.
            var style = FindResource(styleKey) as Style;

            if (style == null)
            {
                return null;
            }

            // Checks the style itself first, then each BasedOn ancestor in turn, so the most
            // derived setter for the property wins; if no level sets it, null is returned.
            do
            {
                var setter = style.Setters.OfType<Setter>().FirstOrDefault(s => s.Property == property);
                if (setter != null) return setter.Value;

                style = style.BasedOn;
            }
            while (style != null);

            return result;
        }



        #region IEntityMonitorSubscriber implementations
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<NotificationModel> entities)
        {
        }
        #endregion
    }
}
