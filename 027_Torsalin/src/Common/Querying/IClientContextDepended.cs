namespace Torsalin.Common.Querying
{
    /// <summary>
    /// Компонент, работа которого зависит от клиентского контекста
    /// </summary>
    public interface IClientContextDepended
    {
        /// <summary>
        /// Called when the client context stops, so work that needs it can halt.
        /// </summary>
        void Stop();

        /// <summary>
        /// Called when the client context starts again.
        /// </summary>
        void Start();
    }
}
