/*
 * Code-behind for a card page that takes its data from the value passed to Initialize, using it as
 * the binding context only when it is a FireForecastCardViewModel.
 */
using Priravo.Controls.FireForecastControls.ViewModel;
using Torsalin.GenUI.Controls;


namespace Priravo.Controls.FireForecastControls
{
    /// <summary>
    /// FireForecastCard.xaml
    /// </summary>
    public partial class FireForecastCard : UIPageContent
    {
        public FireForecastCard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Устанавливает модель представления.
        /// </summary>
        public override void Initialize(object data)
        {
            base.Initialize(data);

            FireForecastCardViewModel vM = data as FireForecastCardViewModel;

            // Any other value, including null, leaves DataContext as it was.
            if (vM == null)
                return;

            DataContext = vM;
        }
    }
}
