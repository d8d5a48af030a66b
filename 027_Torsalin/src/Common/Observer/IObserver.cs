namespace Torsalin.Common.Observer
{
    /// <summary>
    /// Наблюдатель в шаблоне Обзервер /Observer pattern/
    /// </summary>
    public interface IObserver
    {
        /// <summary>
        /// Новий обьект для обработки
        /// </summary>
        /// <param name="obj"></param>
        void Update(object obj);

        /// <summary>
        /// Начать обработку
        /// </summary>
        void StartObserve();

        /// <summary>
        /// Остановить обработку
        /// </summary>
        void StopObserve();
    }
}
