namespace Torsalin.GenUI.Interfaces;

/// <summary>
/// Класс для диспетчеризации особых событий.
/// </summary>
public interface IEventDispatcher
{
    /// <summary>
    /// Передает событие указанного типа экземплярам, подписанным на событие заданного типа.
    /// </summary>
    /// <param name="eventType">Тип передаваемого события.</param>
    /// <param name="args">Аргументы события.</param>
    void DispatchEvent(string eventType, object args);

    /// <summary>
    /// Подписывает subscriber на указанного типа события.
    /// </summary>
    /// <param name="eventType">Тип события.</param>
    /// <param name="subscriber">Обрабытывающий объект.</param>
    void Subscribe(string eventType, IEventSubscriber subscriber);

    /// <summary>
    /// Отписывает subscriber от указанного типа события.
    /// </summary>
    /// <param name="eventType">Тип события</param>
    /// <param name="subscriber">Обрабатывающий события подписчик.</param>
    void Unsubscribe(string eventType, IEventSubscriber subscriber);
}
