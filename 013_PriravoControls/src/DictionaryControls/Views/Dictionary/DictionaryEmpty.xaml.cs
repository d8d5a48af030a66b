/*
 * Shows an empty dictionary page whose content comes entirely from its XAML; the code only loads
 * that markup.
 */
using System.Windows;
using System.Windows.Controls;
using Torsalin.GenUI.Controls;

namespace Priravo.Controls.DictionaryControls.Views.Dictionary
{
    /// <summary>
    /// Логика взаимодействия для DictionaryEmpty.xaml
    /// </summary>
    public partial class DictionaryEmpty : UIPageContent
    {
        public DictionaryEmpty()
        {
            InitializeComponent();
        }
    }
}
