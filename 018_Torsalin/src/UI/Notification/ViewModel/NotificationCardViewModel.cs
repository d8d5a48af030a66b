namespace Torsalin.UI.Notification.ViewModel
{
    /// <summary>
    /// Представляет ViewModel карточки оповещения (DataContext NotificationCard; разметка карточки
    /// пока не привязана ни к одному свойству).
    /// </summary>
    public class NotificationCardViewModel
    {
    }
}
