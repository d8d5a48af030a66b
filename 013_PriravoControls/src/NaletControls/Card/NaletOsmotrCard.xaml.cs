using System.Windows.Controls;

namespace Priravo.Controls.NaletControls.Card
{
    /// <summary>
    /// Карточка осмотра территории: DataContext - NaletOsmotrViewModel, заданный карточкой налета.
    /// </summary>
    public partial class NaletOsmotrCard : UserControl
    {
        public NaletOsmotrCard()
        {
            InitializeComponent();
        }
    }
}
