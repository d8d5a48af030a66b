namespace Torsalin.Server.Services.Context
{
    /// <summary>
    /// Класс содержащий методы помошники для работы с объектами базы данных
    /// </summary>
    public static class ContextEntityHelper
    {
        /// <summary>
        /// Always returns null whatever object or data source is passed.
        /// </summary>
        public static object GetObjectId(object obj, string contextDataSource)
        {
            return null;
        }
    }
}
