using System.Collections.Generic;


namespace Torsalin.Common.Reporting
{
    /// <summary>
    /// Представляет менеджер создателей отчетов.
    /// </summary>
    public interface IReportGeneratorManager
    {
        /// <summary>
        /// Регистрирует создателя отчетов.
        /// </summary>
        /// <param name="name">Уникальное наименование (должно соответстввовать имени класса).</param>
        /// <param name="groups"></param>
        /// <param name="generator"></param>
        void Register(string name, IEnumerable<string> groups, IReportGenerator generator);

        /// <summary>
        /// Регистрирует создателя отчетов.
        /// </summary>
        /// <param name="name">Уникальное наименование (должно соответстввовать имени класса).</param>
        /// <param name="groups"></param>
        /// <param name="type"></param>
        void Register(string name, IEnumerable<string> groups, string type);

        /// <summary>
        /// Отменяет регистрацию создателя отчетов.
        /// </summary>
        /// <param name="name"></param>
        void Unregister(string name);

        /// <summary>
        /// Проверяет существует ли создатель с именем name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        bool Exists(string name);

        /// <summary>
        /// Возвращает вcех зарегистрированых создателей отчетов.
        /// </summary>
        /// <returns></returns>
        IEnumerable<IReportGenerator> GetReportGenerators();

        /// <summary>
        /// Возвращает вcех зарегистрированых создателей отчетов.
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        IEnumerable<IReportGenerator> GetReportGenerators(string group);

        /// <summary>
        /// Выполняет создателя отчетов. Возвращает путь к созданному отчету.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="args"></param>
        /// <param name="openAfterExecute"></param>
        /// <returns></returns>
        string Execute(string name, Dictionary<string, object> args, bool openAfterExecute = false);

        /// <summary>
        /// Выполняет создателя отчетов. После завершения вызывает обратный метод.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="args"></param>
        /// <param name="callback"></param>
        /// <param name="state"></param>
        /// <param name="openAfterExecute"></param>
        void Execute(string name, Dictionary<string, object> args, ExecuteReportGeneratorAsyncCallback callback, object state, bool openAfterExecute = false);

        /// <summary>
        /// Отменяет выполнение создателя отчетов.
        /// </summary>
        /// <param name="name"></param>
        void Cancel(string name);
    }
}
