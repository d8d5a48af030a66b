namespace Priravo.Controls.Model
{
    /// <summary>Direction of a message in the queue; the names are shown in the queue list.</summary>
    public enum QueueKind
    {
        Неопределено,
        Входящее,
        Исходящее,
        Отправленные
    }
}
