using System.Windows.Controls;

namespace Priravo.Controls.FireControls
{
    /// <summary>
    /// Логика взаимодействия для ErrorControl.xaml
    /// </summary>
    public partial class ErrorControl : UserControl
    {
        public ErrorControl()
        {
            // Loads the XAML and assigns TextError; before this the field is null.
            InitializeComponent();
        }

       
    }
}
