/*
 * Code-behind for the first step of the wizard; the constructor only loads the layout defined in
 * markup through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Priravo.Bkpo.UI.Controls.NavReceiver
{
    /// <summary>
    /// Логика взаимодействия для WizardFirstStepControl.xaml
    /// </summary>
    public partial class WizardFirstStepControl : UserControl
    {
        public WizardFirstStepControl()
        {
            InitializeComponent();
        }
    }
}
