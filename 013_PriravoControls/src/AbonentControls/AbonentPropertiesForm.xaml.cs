using System.Windows;

namespace Priravo.Controls.AbonentControls
{
    /// <summary>
    /// Свойства абонента: краткое имя и (для РСТ) адрес канала. OK закрывает окно с DialogResult = true.
    /// </summary>
    public partial class AbonentPropertiesForm : Window
    {
        public AbonentPropertiesForm()
        {
            InitializeComponent();
        }

        public string ValueNick
        {
            get { return txtnickname.Text; }
            set { txtnickname.Text = value; }
        }

        public string ValueAdress
        {
            get { return txtadressname.Text; }
            set { txtadressname.Text = value; }
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
