using System.Windows.Controls;

namespace Priravo.Controls.PolpControls.EmergencyInfo.Card
{
    /// <summary>
    /// Карточка последствий режима ЧС: DataContext - EmergencyAffectCardViewModel, заданный списком.
    /// </summary>
    public partial class EmergencyAffectCard : UserControl
    {
        public EmergencyAffectCard()
        {
            InitializeComponent();
        }
    }
}
