/*
 * Hosts a persistable page that lists analytic rate dictionary entries through a view model taken
 * from the XAML resources, and starts a download of those entries for a territory or okrug. The
 * constructor connects the view model's dirty callback to the page, reads the system current year
 * from the stored coordinate format adjustments, and subscribes to adjustment notifications so
 * that year stays current. The button handler builds a semicolon-separated code string and passes
 * it, with the data context, to the view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using Torsalin.ReferenceCollector;
using Xceed.Wpf.DataGrid;
using Torsalin.GenUI.Controls;
using Torsalin.UI.MVVM;
using Data.Galretia.Model.Old;

using Priravo.Controls.DictionaryControls.ViewModels;
using Torsalin.Exceptions;
using Torsalin.GenUI.Interfaces;

using Torsalin.Interfaces.Environment;
using Priravo.Common.Model;
using Torsalin.UI.Adjustment;
using Torsalin.Common.Notification;


namespace Priravo.Controls.DictionaryControls
{
	/// <summary>
	/// Interaction logic for AnalyticRateDictionaryList.xaml
	/// </summary>
	public partial class AnalyticRateDictionaryList : PersistablePageContent, IEntityMonitorSubscriber<AdjustmentNotification>
	{
		private readonly Dictionary<string, Action<int, XElement>> callbacks = new Dictionary<string, Action<int, XElement>>();
		private AnalyticRateDictionaryListViewModel viewModel;

		/// <summary>
		/// Year used to filter territories by okrug. The constructor sets it, and it is replaced
		/// whenever a notification carries a coordinate format adjustment.
		/// </summary>
		private int currentYear;

		public AnalyticRateDictionaryList()
		{
			this.InitializeComponent();

			ViewModelHelper.SwallowBeginEditKeys(ctrDataGrid);

			// This must run after InitializeComponent because the view model is a resource
			// declared in the XAML. Edits in the view model call ChangeIsDirty, which marks this
			// page dirty.
			this.viewModel = this.FindResource("viewModel") as AnalyticRateDictionaryListViewModel;
			this.viewModel.ChangeIsDirty = ChangeIsDirty;

			var adjustMobel = new CoordinateFormatAdjustmentModel();

			RC.GetUnsafe<IAdjustmentSaver>().Fill(adjustMobel);

			this.currentYear = adjustMobel.SystemCurrentYear;

			RC.GetUnsafe<IEntityMonitor>().Subscribe<AdjustmentNotification>(this);
		}

		public override bool Save()
		{
			// The view model is saved first. If it reports failure, the base save is skipped and
			// false is returned.
			if (!((IPersistable)viewModel).Save())
			{
				return false;
			}
			return base.Save();
		}

		/// <summary>
		/// Any failure while raising the change notification keeps the requested IsDirty.
		/// </summary>
		private void ChangeIsDirty(bool value)
		{
			try
			{
				this.IsDirty = value;
				if (RC.Get<IEntityMonitor>() != null)
				{
					RC.Get<IEntityMonitor>().Notify<IPersistable>(EntityMonitorEvent.Changed, this);
				}
			}
			catch
			{
				this.IsDirty = value;
			}
		}

		private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
		{
			try
			{
				var context = RC.GetContext<YasenOldEntities>();

				if (context != null)
				{
					// Despite its name, this collects the codes sent to the view model. It stays
					// empty when neither a territory code nor an okrug code is set.
					var year = "";

					if (this.viewModel != null)
					{
						if (!String.IsNullOrEmpty(this.viewModel.territoryCode))

							year = this.viewModel.territoryCode;

						if (!String.IsNullOrEmpty(this.viewModel.okrugCode))
						{
							// Picks the codes of territories whose okrug code matches after
							// trimming on both sides and whose year equals currentYear.
							List<string> listTerCode = context.GetList<Ter>(t => t.Include("Okrug")).Where(w => (w.Okrug != null) && (w.Okrug.cod.Trim() == this.viewModel.okrugCode.Trim() && w.Year == this.currentYear)).Select(s => s.ter1).ToList();
							if (listTerCode != null)
							{
								foreach (var code in listTerCode)
								{
									year = string.Format("{0}{1};", year, code);
								}

								// Strips the trailing separator. For example, with no territory
								// code and matching codes 01 and 02, the loop yields "01;02;",
								// which becomes "01;02".
								if (!String.IsNullOrEmpty(year) && year.EndsWith(";"))
								{
									year = year.Substring(0, year.Length - 1);
								}
							}
						}

						this.viewModel.SubscribeListenerAndSendMessage(context, year);
					}
				}
				else
				{
					// Raised as a UIException so the first catch shows its message to the user.
					// Any other exception is logged and reported with a generic message.
					throw new UIException(string.Format("Не удалось получить ClientContext"));
				}
			}
			catch (UIException uiex)
			{
				MessageBox.Show("Ошибка при скачивании аналитических показателей пожарной опасности из ИСДМ-Рослесхоз:\n\n" + uiex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (Exception ex)
			{
				RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
				MessageBox.Show("Неизвестная ошибка при скачивании аналитических показателей пожарной опасности из ИСДМ-Рослесхоз", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			var viewModel = (AnalyticRateDictionaryListViewModel)this.FindResource("viewModel");

			var command = viewModel.DataGridDoubleClickCommand;

			if (command.CanExecute(null))
			{
				command.Execute(null);
			}
		}

		#region IEntityMonitorSubscriber


		public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
		{
			if (entities != null && entities.Count > 0)
			{
				if (entities.First().Adjustments.ContainsKey("CoordinateFormatAdjustment"))
				{
					// Only the first notification in the batch is read.
					this.currentYear = (entities.First().Adjustments["CoordinateFormatAdjustment"] as CoordinateFormatAdjustmentModel).SystemCurrentYear;
				}
			}
		}

		#endregion
	}
}
