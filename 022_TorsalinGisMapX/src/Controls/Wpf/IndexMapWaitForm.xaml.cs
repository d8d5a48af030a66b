/*
 * Runs the search for missing table databases of a map on a background task while this window is
 * shown, then closes the window and calls back. The constructor stores the map controller and a
 * callback. On Loaded, the window removes its system menu through Win32 style calls and starts
 * SearchMissTabInternal on the thread pool. A continuation then marshals back to the UI dispatcher
 * to close the window and run the callback. Errors inside the search are shown in message boxes
 * instead of being rethrown.
 */
namespace Torsalin.Gis.MapX.Controls.Wpf
{
    using System;
    using System.Runtime.InteropServices;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using Torsalin.Exceptions;
    using Torsalin.ReferenceCollector;
    using Torsalin.Interfaces.Logging;
    using System.Windows.Interop;

    /// <summary>
    /// Логика взаимодействия для IndexMapWaitForm.xaml
    /// </summary>
    public partial class IndexMapWaitForm : Window
    {
        /// <summary>
        /// GWL_STYLE is the Win32 index of the window style value, and WS_SYSMENU is the style bit
        /// for the title-bar system menu and its close button.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000;
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        private MapController parentMapController;
        private Action afterSearch;

        public IndexMapWaitForm(MapController parentMapController, Action afterSearch)
        {
            this.InitializeComponent();
            this.parentMapController = parentMapController;
            this.afterSearch = afterSearch;
            this.Loaded += new RoutedEventHandler(IndexMapWaitFormLoaded);
        }

        private void IndexMapWaitFormLoaded(object sender, RoutedEventArgs e)
        {
            IntPtr hWnd = new WindowInteropHelper(this).Handle;
            // The native handle exists once Loaded fires, so the style change is made here and not
            // in the constructor. Only the system-menu bit is cleared, and the other style bits
            // are written back unchanged.
            SetWindowLong(hWnd, GWL_STYLE, (GetWindowLong(hWnd, GWL_STYLE) & ~WS_SYSMENU));

            // ContinueWith runs whether the task completes or faults. Dispatcher.Invoke is needed
            // because Close must run on the window's UI thread. The window is closed before
            // afterSearch is called.
            Task.Factory.StartNew(SearchMissTabInternal)
                .ContinueWith(t => Dispatcher.Invoke(new Action(() => { Close(); afterSearch(); })));
        }

        private void SearchMissTabInternal()
        {
            try
            {
                MappingParameter.SearchMissingTabDB(this.parentMapController.Map.DataSets, this.parentMapController.MappingParameters, this.parentMapController.Map.GeoSet);
            }
            catch (UIException ex)
            {
                // A UIException carries its own user-facing text, so it is shown without logging.
                // Any other exception is logged first and replaced by a fixed message.
                MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show("Ошибка создания формы поиска объектов.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
