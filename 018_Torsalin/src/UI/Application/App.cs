using System.Linq;
using System.Windows;
using Torsalin.Interfaces.Environment;
using Torsalin.ReferenceCollector;

namespace Torsalin.UI
{
    /// <summary>
    /// Приложение клиента с менеджером настроек
    /// </summary>
    public interface ITorsalinApp
    {
        IAdjustmentSaver GetAdjustmentManager();
    }

    /// <summary>
    /// Основа приложения клиента: то, что код библиотеки берёт у App. Приложение (exe) наследует от неё.
    /// </summary>
    public class App : Application, ITorsalinApp
    {
        /// <summary>
        /// Текущее приложение клиента
        /// </summary>
        public static App Instance
        {
            get { return Current as App; }
        }

        /// <summary>
        /// Активное окно приложения (или главное)
        /// </summary>
        public static Window TopWindow
        {
            get { return Current == null ? null : Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? Current.MainWindow; }
        }

        /// <summary>
        /// Модель представления главного окна; задаёт приложение при открытии главного окна
        /// </summary>
        public static object MainWindowViewModel { get; set; }

        public static object getMainWindowViewModel()
        {
            return MainWindowViewModel;
        }

        /// <summary>
        /// Менеджер настроек, зарегистрированный в RC
        /// </summary>
        public virtual IAdjustmentSaver GetAdjustmentManager()
        {
            return RC.Get<IAdjustmentSaver>();
        }
    }
}
