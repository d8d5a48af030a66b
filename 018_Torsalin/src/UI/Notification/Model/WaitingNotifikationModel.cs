namespace Torsalin.UI.Notification.Model
{
    /// <summary>
    /// Оповещение ожидания: пока Show установлен, трей не показывает всплывающее окно для пачки оповещений.
    /// </summary>
    public class WaitingNotifikationModel : NotificationModel
    {
        public bool Show { get; set; }
    }
}
