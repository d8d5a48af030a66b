/*
 * Read-only card that shows a forest character record. Initialize binds the card to itself when it
 * is given a ForestCharacterViewModel, and the cancel command hides the parent control.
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
	/// Interaction logic for ForestCharacterDictionaryCard.xaml
	/// </summary>
	public partial class ForestCharacterDictionaryCard : UIPageContent
	{
		private ICommand cancelCommand;

        public override void Initialize(object data)
        {
            // Any other data leaves the card without a data context, title or record.
            var tupleData = data as ForestCharacterViewModel;
            if (tupleData == null)
            {
                return;
            }

            ForestCharacter = tupleData;

            this.Title = "Просмотр записи";

            this.DataContext = this;
        }

        public ICommand CancelCommand
        {
            // The command is created on first access and reused afterwards.
            get { return this.cancelCommand ?? (this.cancelCommand = new RelayCommand(CancelAll)); }
        }

        public string Title { get; private set; }

        public ForestCharacterViewModel ForestCharacter { get; private set; }
		
		public ForestCharacterDictionaryCard()
		{
			InitializeComponent();
		}

        private void CancelAll()
        {
            ((this.Parent as Control)).Visibility = Visibility.Collapsed;
        }
	}
}
