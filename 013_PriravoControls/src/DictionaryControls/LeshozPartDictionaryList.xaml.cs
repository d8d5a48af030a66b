using System.Windows;
using System.Windows.Input;
using Priravo.Controls.DictionaryControls.ViewModels;
using Torsalin.Common.Notification;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Interfaces;
using Torsalin.ReferenceCollector;

namespace Priravo.Controls.DictionaryControls
{
	/// <summary>
	/// Логика взаимодействия для LeshozPartDictionaryList.xaml.
	/// </summary>
	public partial class LeshozPartDictionaryList : PersistablePageContent
	{
		#region Fields.

		/// <summary>
		/// Модель представления данной формы.
		/// </summary>
		private LeshozPartDictionaryListViewModel viewModel;

		#endregion

		#region Constructors.

		/// <summary>
		/// Форма визуального отображения списка элементов словаря.
		/// </summary>
		public LeshozPartDictionaryList()
		{
			this.InitializeComponent();

			this.viewModel = this.FindResource("viewModel") as LeshozPartDictionaryListViewModel;
			// The view model reports its dirty state through this delegate, so the page's IsDirty
			// follows the model.
			this.viewModel.ChangeIsDirty = this.ChangeIsDirty;
		}

		#endregion

		#region Operations.

		/// <summary>
		/// Позволяет сохранить название словаря.
		/// </summary>
		public override bool Save()
		{
			// The view model is saved first; base.Save runs only when that succeeds.
			return ((IPersistable)this.viewModel).Save() && base.Save();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Собщает объекту, что его свойства-модели были изменены.
		/// </summary>
		private void ChangeIsDirty(bool value)
		{
			try
			{
				this.IsDirty = value;
				IEntityMonitor monitor = RC.Get<IEntityMonitor>();
				monitor?.Notify<IPersistable>(EntityMonitorEvent.Modified, this);
			}
			catch
			{
				// If notifying the monitor throws, the page keeps the requested dirty state.
				this.IsDirty = value;
			}
		}

		#endregion

		#region Event Handling

		/// <summary>
		/// The grid's selection goes to the view model, whose edit and delete act on it.
		/// </summary>
		private void ctrDataGrid_SelectionChanged(object sender, RoutedEventArgs e)
		{
			(this.FindResource("viewModel") as LeshozPartDictionaryListViewModel).DataGridSelectionChangedCommand.Execute(ctrDataGrid.SelectedItems);
		}

		private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			LeshozPartDictionaryListViewModel model = (this.FindResource("viewModel") as LeshozPartDictionaryListViewModel);
			var command = model.DataGridDoubleClickCommand;
			if (command.CanExecute(null)) command.Execute(null);
		}

		#endregion
	}
}
