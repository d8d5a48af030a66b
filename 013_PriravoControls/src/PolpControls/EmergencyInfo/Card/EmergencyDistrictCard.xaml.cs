using System.Windows.Controls;

namespace Priravo.Controls.PolpControls.EmergencyInfo.Card
{
    /// <summary>
    /// Карточка района режима ЧС: DataContext - EmergencyDistrictCardViewModel, заданный списком.
    /// </summary>
    public partial class EmergencyDistrictCard : UserControl
    {
        public EmergencyDistrictCard()
        {
            InitializeComponent();
        }
    }
}
