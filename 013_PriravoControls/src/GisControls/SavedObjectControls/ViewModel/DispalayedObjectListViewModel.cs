using System;
using System.Windows.Input;
using Torsalin.UI.MVVM;

namespace Priravo.Controls.GisControls.SavedObjectControls.ViewModel
{
	/// <summary>
	/// Модель представления списка отображаемых объектов (DisplayedObjectList).
	/// Nothing in the program stores the saved objects the list shows, so saving only marks the page clean.
	/// </summary>
	public class DispalayedObjectListViewModel
	{
		public DispalayedObjectListViewModel()
		{
			SaveCommand = new RelayCommand(() => SetDirtyAction?.Invoke(false));
		}

		/// <summary>
		/// Set by the page: tells it whether it holds unsaved changes.
		/// </summary>
		public Action<bool> SetDirtyAction { get; set; }

		public ICommand SaveCommand { get; private set; }
	}
}
