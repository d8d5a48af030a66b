using System.Windows;

namespace Priravo.Client.Interfaces
{
    /// <summary>
    /// Управление приложением клиента: смена пользователя и базы данных, завершение работы.
    /// Реализуется стартовым классом приложения.
    /// </summary>
    public interface IAppManager
    {
        /// <summary>
        /// Показывает окно настроек базы данных
        /// </summary>
        /// <returns>новая строка подключения или null, если пользователь отказался</returns>
        string ShowDbSettings(Window owner);

        /// <summary>
        /// Показывает окно адреса сервера приложений
        /// </summary>
        /// <returns>новый корневой адрес WCF или null, если пользователь отказался</returns>
        System.Uri ShowIasIpSettings(Window owner, System.Uri current);

        /// <summary>
        /// Завершает приложение с показом сообщения
        /// </summary>
        void ApplicationShutdown(string message);

        /// <summary>
        /// Перезапуск со входом другого пользователя
        /// </summary>
        void ChangeUser();

        /// <summary>
        /// Перезапуск со сменой базы данных
        /// </summary>
        void ChangeDb();
    }
}
