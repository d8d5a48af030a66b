/*
 * Builds a differences view. Its DataContext is either an ObjectDifference or, for a fire with no
 * recorded differences, a plain text message.
 */
namespace Priravo.Controls.TempFireControls
{
    using Priravo.Common.ViewModel;
    using Torsalin.Processing;
    using System.Windows.Controls;

    /// <summary>
    /// Логика взаимодействия для TempDifferencesControl.xaml
    /// </summary>
    public partial class TempDifferencesControl : UserControl
    {
        public TempDifferencesControl()
        {
            InitializeComponent();
        }

        public static TempDifferencesControl GetDifferencesControl(ObjectDifference diff)
        {
            return new TempDifferencesControl() { DataContext = diff };
        }

        public static TempDifferencesControl GetDifferencesControl(FireViewModel firevm)
        {
            ObjectDifference diff = firevm.GetDifferences();
            // A null result is treated as a new fire, so the control shows that text instead of a
            // difference.
            if (diff == null)
            {
                return new TempDifferencesControl() { DataContext = "Это новый пожар" };
            }

            return new TempDifferencesControl() { DataContext = diff };
        }
    }
}
