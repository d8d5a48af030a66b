using System.Linq;
using System.Windows;

namespace Priravo.Controls.PolpControls.AvailabilityResources
{
    /// <summary>
    /// Поиск открытых окон приложения.
    /// </summary>
    public static class WpfWindowHelper
    {
        /// <summary>
        /// Возвращает открытое окно типа T (с именем name, если оно задано) или null.
        /// </summary>
        public static T IsWindowOpen<T>(string name = "") where T : Window
        {
            return string.IsNullOrEmpty(name)
                ? Application.Current.Windows.OfType<T>().FirstOrDefault()
                : Application.Current.Windows.OfType<T>().FirstOrDefault(w => w.Name.Equals(name));
        }
    }
}
