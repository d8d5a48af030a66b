using System.Windows.Controls;

namespace Priravo.Controls.NaletControls.Card
{
    /// <summary>
    /// Карточка лица на борту ВС: DataContext - NaletLichCardViewModel, заданный карточкой налета.
    /// </summary>
    public partial class NaletLichCard : UserControl
    {
        public NaletLichCard()
        {
            InitializeComponent();
        }
    }
}
