using System.Windows.Controls;

namespace Priravo.Controls.NaletControls.Card
{
    /// <summary>
    /// Карточка группы налета: DataContext - NaletGruppaViewModel, заданный карточкой налета.
    /// </summary>
    public partial class NaletGruppaCard : UserControl
    {
        public NaletGruppaCard()
        {
            InitializeComponent();
        }
    }
}
