using System.Windows;
using Torsalin.GenUI.Enums;

namespace Torsalin.GenUI.Controls
{
    /// <summary>
    /// How the current card was opened, and closing the window that shows a card.
    /// </summary>
    public static class WindowManager
    {
        public static CardEditMode EditMode { get; set; }

        /// <summary>
        /// Closes the window that hosts the element.
        /// </summary>
        public static void Close(DependencyObject element)
        {
            Window.GetWindow(element)?.Close();
        }
    }
}
