/*
 * Edit card for a command type record that lets the user pick its fire-fighting resource from a
 * supplied list. Initialize takes a tuple of the view model and the resource list and binds the
 * card to itself. The FireFightingResource property maps between the selected resource and the
 * view model's resource id. Saving hides the parent control only on success, while cancelling
 * restores the resource id stored in the database and then hides it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Torsalin.ReferenceCollector;
using Data.Galretia.Model.Old;
using System.Linq;
using System.Linq.Expressions;
using Torsalin.GenUI.Controls;

using Torsalin.UI.MVVM;
using Priravo.Client.ViewModel;
using System.Windows.Controls;

namespace Priravo.Controls.DictionaryControls
{
	/// <summary>
	/// Interaction logic for CommandTypeDictionaryCard.xaml
	/// </summary>
	public partial class CommandTypeDictionaryCard : UIPageContent
	{
		private ICommand cancelCommand;
		private FireFightingResource fireFightingResource;
		private ICommand saveCommand;

		public override void Initialize(object data)
		{
			// Any other data type leaves the card unbound, with CommandType and the resource list
			// still null.
			var tupleData = data as Tuple<CommandTypeViewModel, List<FireFightingResource>>;
			if (tupleData == null)
			{
				return;
			}

			CommandType = tupleData.Item1;
			FireFightingResourcesList = tupleData.Item2;

			this.Title = "Редактирование записи";

			this.DataContext = this;
		}

		public List<FireFightingResource> FireFightingResourcesList { get; private set; }

		public FireFightingResource FireFightingResource
		{
			get
			{
				// The resource is found in the list by the view model's id and cached. A later
				// change of the id does not refresh a cached value that is not null.
				if (this.fireFightingResource == null && CommandType != null)
				{
					this.fireFightingResource = FireFightingResourcesList.FirstOrDefault(o => o.FireFightingResourceId == CommandType.FireFightingResourceId);
				}
				return fireFightingResource;
			}
			set
			{
				fireFightingResource = value;
				// A null selection clears the cache but leaves the view model's id unchanged.
				if (fireFightingResource != null)
				{
					CommandType.FireFightingResourceId = fireFightingResource.FireFightingResourceId;
				}
			}
		}

		public ICommand CancelCommand
		{
			get { return this.cancelCommand ?? (this.cancelCommand = new RelayCommand(CancelAll)); }
		}

		private void SaveInternal()
		{
			// The card stays open when the view model's save returns false.
			if (CommandType.Save())
			{
				((this.Parent as Control)).Visibility = Visibility.Collapsed;
			}
		}

		public ICommand SaveCommand
		{
			get { return this.saveCommand ?? (this.saveCommand = new RelayCommand(SaveInternal)); }
		}

		public string Title { get; private set; }

		public CommandTypeViewModel CommandType { get; private set; }

		public CommandTypeDictionaryCard()
		{
			InitializeComponent();
		}

		private void CancelAll()
		{
			var context = RC.GetContext<YasenOldEntities>();

			// Reloads the stored Tip row with the same tip_kod, so an unsaved resource choice is
			// reverted. If no such row exists, nothing is reverted.
			var tipEntity =
				context.GetList<Tip>(
					o => o.Where(x => x.tip_kod == CommandType.tip_kod)).FirstOrDefault();

			if (tipEntity != null)
			{
				CommandType.FireFightingResourceId = tipEntity.FireFightingResourceId;
			}

			((this.Parent as Control)).Visibility = Visibility.Collapsed;
		}
	}
}
