/*
 * Read-only card that shows a fire-fighting instrument. Initialize binds the card to itself when
 * it is given a FireFightingInstrumentViewModel, and the cancel command hides the parent control.
 */
using System.Windows;
using System.Windows.Input;
using Torsalin.GenUI.Controls;
using System.Windows.Controls;
using Torsalin.UI.MVVM;
using Priravo.Client.ViewModel;

namespace Priravo.Controls.DictionaryControls
{
	/// <summary>
	/// Interaction logic for FireFightingInstrumentDictionaryCard.xaml
	/// </summary>
	public partial class FireFightingInstrumentDictionaryCard : UIPageContent
	{
		private ICommand cancelCommand;

		public FireFightingInstrumentDictionaryCard()
		{
			InitializeComponent();
		}

		public override void Initialize(object data)
		{
			// Any other data leaves the card without a data context or title.
			var tupleData = data as FireFightingInstrumentViewModel;
			if (tupleData == null)
			{
				return;
			}

			FireFightingInstrument = tupleData;

			Title = "Просмотр записи";

			DataContext = this;
		}

		public ICommand CancelCommand
		{
			// The command is created on first access and reused afterwards.
			get { return cancelCommand ?? (cancelCommand = new RelayCommand(CancelAll)); }
		}

		public string Title { get; private set; }

		public FireFightingInstrumentViewModel FireFightingInstrument { get; private set; }

		private void CancelAll()
		{
			((Parent as Control)).Visibility = Visibility.Collapsed;
		}
	}
}
