/*
 * Card that shows the Fio of a TklParticipant. Initialize only stores the data; the text is filled
 * when the Loaded handler runs, so Initialize must come first, and other data leaves it empty.
 */
using System.Windows;
using System.Windows.Controls;
using Torsalin.GenUI.Controls;
using Data.Galretia.Model.Old;

namespace Priravo.Bkpo.UI.Controls.Tkl
{
    public partial class TklParticipantCard : UIPageContent
    {
        public TklParticipantCard()
        {
            InitializeComponent();
        }

        void TklParticipantCardLoaded(object sender, RoutedEventArgs e)
        {
            ctrFio.Text = (Data as TklParticipant)?.Fio;
        }
        
        /// <summary>
        /// Инициализация
        /// </summary>
        public override void Initialize(object data)
        {
            Data = data;
        }
    }
}
