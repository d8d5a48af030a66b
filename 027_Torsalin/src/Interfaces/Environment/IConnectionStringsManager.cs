namespace Torsalin.Interfaces.Environment
{
    /// <summary>
    /// Интерфейс к менеджеру строк соединения среды
    /// </summary>
    public interface IConnectionStringsManager
    {
        /// <summary>
        /// Takes no arguments, so there is a single connection string per implementation.
        /// </summary>
        string GetConnectionString();
    }
}
