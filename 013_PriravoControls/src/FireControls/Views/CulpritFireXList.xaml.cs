using Priravo.Client.ViewModel;
using Priravo.Common.Model.Adjustments;
using Priravo.Common.ViewModel;
using Priravo.Controls.FireControls.ViewModels;
using Torsalin.ReferenceCollector;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using Xceed.Wpf.DataGrid;

namespace Priravo.Controls.FireControls.Views
{
	/// <summary>
	/// Interaction logic for CulpritFireXList.xaml
	/// </summary>
	public partial class CulpritFireXList
	{
		private readonly CulpritFireListViewModel model;

		private List<CulpritFireViewModel> selected = new List<CulpritFireViewModel>();

		public CulpritFireXList()
		{
			InitializeComponent();
			ViewModelHelper.SwallowBeginEditKeys(dgwGrid);

			model = (CulpritFireListViewModel)FindResource("CulpritFireListViewModel");
			// Unsubscribe first so a second construction path cannot attach the handler twice.
			model.WasRefreshed -= model_WasRefreshed;
			model.WasRefreshed += model_WasRefreshed;
		}

		private void DateRangeExtendedControl_OnFinished(object sender, RoutedEventArgs e)
		{
			// При выборе из ButtonSet тоже обновляем навигацию
			var vm = dgwGrid.DataContext as CulpritFireListViewModel;
			if (vm != null)
				vm.RefreshCommand.Execute(null);
		}

		private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			var command = model.DataGridDoubleClickCommand;
			if (command.CanExecute(null))
				command.Execute(null);
		}

		void model_WasRefreshed(List<CulpritFireViewModel> list)
		{
			selected = list;
			// Selection is applied later on the dispatcher so the grid has loaded the refreshed
			// items before they are selected.
			Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
			{
				if (list != null && list.Count > 0)
				{
					// Grid selection and the view model's SelectedItems are reset and filled
					// together to stay in step.
					dgwGrid.CurrentContext.SelectedItems.Clear();
					model.SelectedItems.Clear();
					foreach (var obj in list)
					{
						dgwGrid.CurrentContext.SelectedItems.Add(obj);
						model.SelectedItems.Add(obj);
					}
					// selected points to the same list as list, so this also empties the caller's
					// list once its items are selected.
					selected.Clear();
				}
			}));
		}
	}

	/// <summary>
	/// Определяет статус пожара для группировки в навигации
	/// </summary>
	public class StateFromXceedGroupingConverter : IValueConverter
	{
		/// <summary>
		/// Returns the group header for a fire state: "Локализ." and "Ликвид." map to their own
		/// headers, any other value, including null, to "Продолжаются".
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var valueAsFw = value as FrameworkElement;
			if (valueAsFw == null)
				return null;

			var dataContext = valueAsFw.DataContext;
			while (true)
			{
				if (dataContext == null)
					return null;

				var fire = dataContext as FireViewModel;
				if (fire != null)
				{
					switch (fire.Sost)
					{
						case "Локализ.":
							return "Локализованы";
						case "Ликвид.":
							return "Ликвидированы";
						default:
							return "Продолжаются";
					}
				}

				// Уровней вглубь (по классу выше) может быть много, и данные располагаются не в последнем (по номеру лесничества), а в первом,
				// поэтому спускаемся вглубь по первому Item-у рекурсивно, пока не доберемся до класса-листа, в Items которого Item-а не будет,
				// откуда и возьмем данные по пожару
				var itemsProp = dataContext.GetType().GetProperty("Items");
				if (itemsProp == null)
					return null;
				// Items is read by reflection so any group type with an Items list can be walked;
				// a missing or empty list ends the walk with null.
				var items = itemsProp.GetValue(dataContext, new object[] { }) as IList;
				if (items == null || items.Count == 0)
					return null;
				dataContext = items[0];
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
