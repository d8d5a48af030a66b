using System.Windows.Controls;

namespace Priravo.Controls.NaletControls.Card
{
    /// <summary>
    /// Карточка работы ВС на пожаре: DataContext - NaletWorkCardViewModel, заданный карточкой налета.
    /// </summary>
    public partial class NaletWorkCard : UserControl
    {
        public NaletWorkCard()
        {
            InitializeComponent();
        }
    }
}
