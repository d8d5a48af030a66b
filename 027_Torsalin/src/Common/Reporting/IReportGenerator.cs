using System.Collections.Generic;


namespace Torsalin.Common.Reporting
{
    /// <summary>
    /// Представляет создателя отчетов.
    /// </summary>
    public interface IReportGenerator
    {
        /// <summary>
        /// Выполняет создание отчета. Возвращает путь к созданному отчету.
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        string Execute(Dictionary<string, object> args);

        /// <summary>
        /// Заголовок создателя отчетов.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Описание создателя отчетов.
        /// </summary>
        string Description { get; }
    }
}
