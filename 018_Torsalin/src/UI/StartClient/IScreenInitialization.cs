using Torsalin.UI.Authentication;

namespace Torsalin.UI.StartClient
{
    /// <summary>
    /// Класс интерфеса для инициализации программы
    /// </summary>
    public interface IScreenInitialization
    {
        /// <summary>
        /// Имя загрузчика
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Выполняет
        /// </summary>
        /// <returns></returns>
        ScreenInitStruct Execute(IAuthenticationForm form);

        /// <summary>
        /// Попытка востановить
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        ScreenInitStruct TryRepair(IAuthenticationForm form);

        /// <summary>
        /// Действие при нажатие на кнопку настроек запуска
        /// </summary>
        /// <param name="form"></param>
        void SettingsLinkClick(IAuthenticationForm form);

        /// <summary>
        /// Прогресс выполнения
        /// </summary>
        int Progress { get; }

        /// <summary>
        /// Загрузчик пост аутентификации
        /// </summary>
        bool IsPostAuthentication { get; }
    }
}
