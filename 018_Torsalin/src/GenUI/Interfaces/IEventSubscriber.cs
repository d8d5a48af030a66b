namespace Torsalin.GenUI.Interfaces;

/// <summary>
/// Интерфейс для описания слушателя системных событий.
/// </summary>
public interface IEventSubscriber
{
    /// <summary>
    /// Вызывается при передаче события, на который было осуществлена подписка.
    /// </summary>
    /// <param name="eventType">Тип события.</param>
    /// <param name="args">Аргументы события.</param>
    void Notify(string eventType, object args);
}
