using System.Windows.Controls;

namespace Priravo.Controls.PolpControls.AvailabilityResources.Card
{
    /// <summary>
    /// Карточка готовности техники: DataContext - AvailabilityTechnicCardViewModel, заданный списком.
    /// </summary>
    public partial class AvailabilityTechnicCard : UserControl
    {
        public AvailabilityTechnicCard()
        {
            InitializeComponent();
        }
    }
}
