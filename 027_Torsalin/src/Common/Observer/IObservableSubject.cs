namespace Torsalin.Common.Observer
{
    /// <summary>
    /// Наблюдаемый субьект в шаблоне Observer
    /// </summary>
    public interface IObservableSubject
    {
        /// <summary>
        /// Время ожидания в милисекундах,
        /// когда нету новых отслеживаемых объектов.
        /// </summary>
        int WaitTimeout { get; set; }

        /// <summary>
        ///  Максымальный размер очереди
        /// </summary>
        int MaxCapacity { get; set; }

        /// <summary>
        /// Запустить процесс отслеежввания
        /// </summary>
        void StartNotify();

        /// <summary>
        /// Остановить отслеживание
        /// </summary>
        void StopNotify();

        /// <summary>
        /// Добавить наблюдателя
        /// </summary>
        /// <param name="observer"></param>
        void AddObserver(IObserver observer);

        /// <summary>
        /// Отключить подписку
        /// </summary>
        /// <param name="observer"></param>
        void RemoveObserver(IObserver observer);

        /// <summary>
        /// Выслать наблюдателям обьект
        /// </summary>
        /// <param name="obj"></param>
        void NotifyObservers(object obj);
    }
}
