using System;
using System.Windows;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.Arrangement;
using Torsalin.MetaData.Interfaces;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MainWindow;

namespace Torsalin.UI.StartClient
{
    /// <summary>
    /// Состояние приложения клиента: лента главного окна по компоновке сервера и завершение работы.
    /// </summary>
    public static class ApplicationState
    {
        /// <summary>
        /// Описание ленты в компоновке с этим именем: первый пункт её корня (его пункты — вкладки
        /// подсистем); null, если компоновки нет или она пуста.
        /// </summary>
        public static ArrangementItem GetRibbonDefinition(IGenUIConfigurationManager configuration, string arrangementName)
        {
            var arrangement = configuration?.GetConfiguration(ConfigurationConsumerType.Arrangement, "default", arrangementName) as ArrangementItem;
            return arrangement != null && arrangement.Items.Count > 0 ? arrangement.Items[0] : null;
        }

        /// <summary>
        /// Строит ленту главного окна по компоновке сервера, названной окном.
        /// </summary>
        public static void StartRibbonApplication()
        {
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                var window = Application.Current.MainWindow as IMainWindow;
                if (window == null)
                    return;
                var ribbon = GetRibbonDefinition(RC.GetUnsafe<IGenUIConfigurationManager>(), window.ArrangementName);
                if (ribbon != null)
                    window.BuildRibbon(ribbon);
            }));
        }

        /// <summary>
        /// Завершает работу приложения.
        /// </summary>
        public static void Shutdown()
        {
            Application.Current.Dispatcher.BeginInvoke((Action)(() => Application.Current.Shutdown()));
        }
    }
}
