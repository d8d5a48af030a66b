using System.Windows;
using System.Windows.Controls;

namespace Torsalin.UI.WPF.Controls.Label
{
    /// <summary>
    /// Логика взаимодействия для InfoLabel.xaml
    /// </summary>
    public partial class InfoLabel : UserControl
    {
        public string InfoText
        {
            // The wrapper only forwards to the dependency property, so bindings and styles that
            // set InfoText skip this setter.
            get { return (string)GetValue(InfoTextCommandProperty); }
            set { SetValue(InfoTextCommandProperty, value); }
        }
        /// <summary>
        /// Defaults to true, so a label with no IsError set shows in the error color.
        /// </summary>
        public bool IsError
        {
            get { return (bool)GetValue(IsErrorCommandProperty); }
            set { SetValue(IsErrorCommandProperty, value); }
        }

        /// <summary>
        /// Свойство накладки информационной надписи
        /// </summary>
       public static readonly DependencyProperty InfoTextCommandProperty = DependencyProperty.Register("InfoText",
           typeof(string), typeof(InfoLabel), new PropertyMetadata(""));
       /// <summary>
       /// свойство рисования информационной метки красным цветом
       /// TRUE - красный
       /// FALSE - синий
       /// </summary>
       public static readonly DependencyProperty IsErrorCommandProperty = DependencyProperty.Register("IsError",
           typeof(bool), typeof(InfoLabel), new PropertyMetadata(true));
       /// <summary>
       /// InitializeComponent must run before any named element from the markup is used.
       /// </summary>
       public InfoLabel()
       {
           InitializeComponent();
       } 
    }
}
