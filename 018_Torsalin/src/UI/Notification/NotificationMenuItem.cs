using Torsalin.Common.Notification;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Torsalin.UI.Notification {
public class NotificationMenuItem : System.Windows.Forms.ToolStripMenuItem, IEntityMonitorSubscriber<NotificationModel>
{
    private bool _subscribed;
    private System.ComponentModel.IContainer components;


    public NotificationMenuItem()
    {

    }

    /// <summary>
    /// Opens its own context per call, so it needs no shared state.
    /// </summary>
    public void UpdateNotifications() {
        using (var context = DbContextHelper.GetTorsalinDbContext())
        {
            var count = context.Notif2User.Count(
                x =>
                    !x.IsArchived &&
                    x.UserId == Settings.CurrentUserName);
            // Rows are loaded with their Notification before AsEnumerable, so ordering by
            // CreatedDate runs in memory.
            var msg =
                context.Notif2User.Where(
                    x =>
                        !x.IsArchived &&
                        x.UserId == Settings.CurrentUserName)
                        .Include(x => x.Notification)
                        .AsEnumerable()
                        .OrderByDescending(o => o.Notification.CreatedDate)
                       .Select(x => x.Notification.Text)
                       .FirstOrDefault();
            // Clearing first keeps the menu at exactly these two entries on each refresh.
            this.DropDownItems.Clear();
            this.DropDownItems.Add($"Сообщения [{count}]");
            // With no unarchived rows, msg is null and the entry shows only the prefix.
            this.DropDownItems.Add("Последнее: " + msg);
        }
    }

    private void setMenuParams(int count, string msg) {
    }

    public void Notify(EntityMonitorEvent monitorEvent, ICollection<NotificationModel> entities) {
        monitorEvent.Match(EntityMonitorEvent.INITED, obj => UpdateNotifications());
        monitorEvent.Match(EntityMonitorEvent.ADDING,
            obj =>
            this.Invoke(new Action(() => {
                var messages =
                    entities.Cast<NotificationMessageView>()
                        .Where(x => x.ToUserId == Settings.CurrentUserName && !x.IsArchived)
                        .ToArray();
                this.setMenuParams(messages.Count(), messages.LastOrDefault()?.Text ?? "");
            })));
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        // The flag is cleared so a repeated Dispose does not unsubscribe twice.
        if (_subscribed) TorsalinMonitorService.Instance.Unsubscribe(this);
        _subscribed = false;
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
    }
}
}
