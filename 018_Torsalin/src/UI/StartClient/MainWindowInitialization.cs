using System.Windows;
using System.Windows.Media;
using System;

using Torsalin.UI.Authentication;
using Torsalin.Server.Management;
using System.Threading;

using System.Threading.Tasks;
using Torsalin.Common;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Windows.Controls;
#if DEBUG
#endif

#nullable enable

namespace Torsalin.UI.StartClient
{
    /// <summary>
    /// Инициализатор Ribbon-формы
    /// </summary>
    public class MainWindowInitialization : IScreenInitialization
    {
        private int _progress;
        private readonly string _title;
        private readonly ImageSource? _icon;
        private readonly string _arrangement;
        private readonly ShutdownMode _shutdownMode;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="arrangementName">Arrangement</param>
        /// <param name="title">Имя главного окна</param>
        /// <param name="icon">Иконка формы</param>
        public MainWindowInitialization(string arrangementName, string title, ImageSource icon, ShutdownMode shutdownMode = ShutdownMode.OnMainWindowClose)
        {
            _arrangement = arrangementName;
            _title = title;
            _icon = icon;
            _shutdownMode = shutdownMode;
        }

        public MainWindowInitialization(string arrangementName, string title, System.Uri iconSource, ShutdownMode shutdownMode = ShutdownMode.OnMainWindowClose)
        {
            _arrangement = arrangementName;
            _title = title;
            _icon = new System.Windows.Media.Imaging.BitmapImage(iconSource);
            _shutdownMode = shutdownMode;
        }

        public string Name { get; } = string.Empty;

        public int Progress => _progress;

        public bool IsPostAuthentication => true;

        public void SettingsLinkClick(IAuthenticationForm form) { }

        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            Application.Current.MainWindow.Hide();
            form.SetErrorMessage(StartClientStrings.MainWindowLoading);
            try
            {
                Thread thread = new Thread(init);

                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
                while (thread.IsAlive)
                {
                    Thread.Sleep(100);
                }

                return new ScreenInitStruct { Result = true };
            }
            catch (Exception exception)
            {
                form.SetErrorMessage($"Ошибка загрузки текущего рабочего пространства ({exception.Message})");
                return new ScreenInitStruct { Result = false };
            }
        }

        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            form.MakeStandartMode();

            return new ScreenInitStruct { Result = true };
        }

        private void init()
        {
#if DEBUG
            Nlog.DebugWithException(@"старт логирования");
#endif

            Task taskStart = new Func<Task>(async () =>
            {
                var manager = ServiceFactory.Instance.Resolve<AbstractMainWindowProvider>();

                int progress = 0;
                var activeProvider = manager.MainWindow?.ActiveProvider;
                var menuForm = new TreeWindow(_arrangement, _title, _icon, false);
                Dispatcher.CurrentDispatcher.Invoke(delegate
                {
                    var mainWindow = manager.MainWindow;
                    var ribbon = manager.Ribbon;
                    menuForm.CloseActionProvider = activeProvider;
                    ((Page)menuForm.Content).Width = 400;
                    ((Page)menuForm.Content).Height = 500;
                    menuForm.Topmost = true;
                    menuForm.Show();
#if DEBUG
                    var w = new LogViewerForm();
                    w.Show();
#endif
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => mainWindow.IsEnabled = false));

                    ServiceFactory.Instance.Resolve<MainWindowOpeDataProvidersService>().Init();
                });

                await Task.Run(async () =>
                {
                    for (; progress < 100; progress += 5)
                    {
                        _progress = progress;
                        Thread.Sleep(100);
                    }
                });

                while (!menuForm.IsClosed)
                {
                    Thread.Sleep(1000);
                }

                _progress = 95;
                _progress = 100;
            })();

            var frame = new DispatcherFrame();
            taskStart.ContinueWith(t => frame.Continue = false);
            Dispatcher.PushFrame(frame);
            taskStart.Wait();

            DataCacheSingleton.Instance.AppendTask(new InboxIndicatorTask());
        }

    }
}
