/*
 * Page holding the dictionaries tree. The constructor creates the view model and sets it as the
 * DataContext, passing it a callback that updates the page's IsDirty flag. Tree selection changes
 * go to the view model's command, and Initialize can open a dictionary by name.
 */
using Priravo.Controls.DictionaryControls.ViewModels;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Interfaces;
using System.Windows;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Логика взаимодействия для DictionariesTree.xaml
    /// </summary>
    public partial class DictionariesTree : PersistablePageContent
    {
        private DictionariesTreeViewModel viewModel;

        public override string GetPageTitle()
        {
            return "Справочники";
        }

        public override bool Save()
        {
            // && short-circuits: when the view model's save returns false, base.Save is skipped
            // and the method returns false.
            return ((IPersistable)viewModel).Save() && base.Save();
        }
        
        public override void Initialize(object data)
        {
            var dictionaryName = data as string;
            // Null, empty or non-string data leaves the tree showing what it already shows.
            if(string.IsNullOrEmpty(dictionaryName))
                return;
            viewModel.ShowDictionary(dictionaryName);
        }

        public DictionariesTree()
        {
            InitializeComponent();
            // Created after InitializeComponent and before DataContext is set, so Save, Initialize
            // and the selection handler can rely on it.
            viewModel = new DictionariesTreeViewModel(ChangeIsDirty);
            DataContext = viewModel;
        }

        private void ctrTree_SelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            // Opens the dictionary of the chosen node.
            viewModel.DictionaryChangedCommand.Execute(e.NewValue);
        }

        private void ChangeIsDirty(
            bool value)
        {
            IsDirty = value;
        }
    }
}
