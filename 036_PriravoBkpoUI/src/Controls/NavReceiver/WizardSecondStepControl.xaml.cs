/*
 * Code-behind for the second step of the wizard; the constructor only loads the layout defined in
 * markup through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Priravo.Bkpo.UI.Controls.NavReceiver
{
    /// <summary>
    /// Логика взаимодействия для WizardSecondStepControl.xaml
    /// </summary>
    public partial class WizardSecondStepControl : UserControl
    {
        public WizardSecondStepControl()
        {
            InitializeComponent();
        }
    }
}
