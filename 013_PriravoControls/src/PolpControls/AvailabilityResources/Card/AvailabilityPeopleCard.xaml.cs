using System.Windows.Controls;

namespace Priravo.Controls.PolpControls.AvailabilityResources.Card
{
    /// <summary>
    /// Карточка готовности людей: DataContext - AvailabilityPeopleCardViewModel, заданный списком.
    /// </summary>
    public partial class AvailabilityPeopleCard : UserControl
    {
        public AvailabilityPeopleCard()
        {
            InitializeComponent();
        }
    }
}
