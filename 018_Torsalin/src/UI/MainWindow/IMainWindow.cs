/*
 * Main window contract covering ribbon building, removal and color, closing windows, and window
 * state.
 */
using System.Windows.Media;
using Torsalin.MetaData.Configuration.Arrangement;

namespace Torsalin.UI.MainWindow
{
    public interface IMainWindow
    {
        string ArrangementName { set; get; }

        void CloseAllWindows(bool force = false);
        void BuildRibbon();
        /// <summary>
        /// Builds the ribbon from the given arrangement; the parameterless overload takes none.
        /// </summary>
        void BuildRibbon(ArrangementItem arrangement);
        void RemoveRibbon();
        void Close();

        void SetRibbonColor(Brush brush);

        System.Windows.WindowState State { get; set; }
    }
}
