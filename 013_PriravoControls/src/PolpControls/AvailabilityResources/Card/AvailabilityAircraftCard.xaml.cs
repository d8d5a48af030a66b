using System.Windows.Controls;

namespace Priravo.Controls.PolpControls.AvailabilityResources.Card
{
    /// <summary>
    /// Карточка готовности воздушных судов: DataContext - AvailabilityAircraftCardViewModel, заданный списком.
    /// </summary>
    public partial class AvailabilityAircraftCard : UserControl
    {
        public AvailabilityAircraftCard()
        {
            InitializeComponent();
        }
    }
}
