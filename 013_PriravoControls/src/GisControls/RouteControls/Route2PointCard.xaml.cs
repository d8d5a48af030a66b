/*
 * Page content that lets the user pick an existing route point and pass it, together with the
 * state of ctrEndChk, to a caller-supplied callback. Initialize stores that callback and fills the
 * combo box from the data context. Saving validates the choice, hides the parent container, then
 * calls the callback once and drops it. Load and save errors are shown in ctrError; unexpected
 * exceptions are also logged.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Data.Galretia.Model.Old;
using Torsalin.ReferenceCollector;
using Torsalin.Common.Querying;
using System.Collections.Generic;
using Torsalin.Exceptions;
using Torsalin.GenUI.Controls;
using Torsalin.Interfaces.Logging;

namespace Priravo.Controls.GisControls.RouteControls
{
	/// <summary>
	/// Логика взаимодействия для Route2PointCard.xaml
	/// </summary>
	public partial class Route2PointCard : UIPageContent
	{
		private Action<RoutePoint, bool> method;

		#region .ctor

		public Route2PointCard()
		{
			InitializeComponent();
			Loaded += Route2PointCardLoaded;
		}

		/// <summary>
		/// Задать фокус на выпадающем списке ППМ главного пункта при загрузке окна
		/// </summary>
		/// <param name="sender">Объект-отправитель события</param>
		/// <param name="e">Параметры события</param>
		private void Route2PointCardLoaded(object sender, RoutedEventArgs e)
		{
			ctrRoutePointCmb.Focus();
		}

		#endregion

		public override void PageContentLoaded()
		{
			base.PageContentLoaded();
		}

		public override void Initialize(object data)
		{
			try
			{
				// The cast uses "as", so data of any other type leaves method null and Save only
				// hides the card.
				method = data as Action<RoutePoint, bool>;
				ctrInfoTxt.Text = "Добавление новой ППМ";
				LoadData();
			}
			catch(UIException)
			{
				// UIException is rethrown without logging, while other exceptions are logged
				// before being rethrown.
				throw;
			}
			catch(Exception ex)
			{
				RC.Get<ILog>().Error(ex, true);
				throw;
			}
		}

		/// <summary>
		/// Загрузка данных для отображения в контроле. 
		/// </summary>
		private void LoadData()
		{
			try
			{
				var entities = RC.GetContext<YasenOldEntities>();
				if(entities == null)
				{
					throw new UIException("Ошибка получения контекста.");
				}
				// Route points are ordered by Name, and the combo box shows Name while
				// SelectedValue yields Id.
				IList<RoutePoint> reportMaps = entities.GetList<RoutePoint>(r => r.OrderBy(r1 => r1.Name));
				ctrRoutePointCmb.ItemsSource = reportMaps;
				ctrRoutePointCmb.SelectedValuePath = "Id";
				ctrRoutePointCmb.DisplayMemberPath = "Name";
			}
			catch(UIException ex)
			{
				ctrError.Content = ex.UIMessage;
			}
			catch(Exception ex)
			{
				ctrError.Content = "Ошибка при сохранении объекта.";
				RC.Get<ILog>().Error(ex, true);
			}
		}

		private void ctrSave_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if(ctrRoutePointCmb.SelectedItem == null)
				{
					ctrError.Content = "Необходимо выбрать ППМ.";
					return;
				}
				// The card is hidden and the error text cleared before the callback runs, so the
				// callback sees the card already closed.
				ctrCancel_Click(null, null);
				if(method != null)
				{
					method(ctrRoutePointCmb.SelectedItem as RoutePoint, ctrEndChk.IsChecked.Value);
					// Clearing the callback means a second Save does not fire it again until
					// Initialize supplies a new one.
					method = null;
				}
			}
			catch(UIException ex)
			{
				ctrError.Content = ex.UIMessage;
				return;
			}
			catch(Exception ex)
			{
				ctrError.Content = "Ошибка при сохранении объекта.";
				RC.Get<ILog>().Error(ex, true);
			}
		}

		private void ctrCancel_Click(object sender, RoutedEventArgs e)
		{
			ctrError.Content = "";
			(Parent as Control).Visibility = Visibility.Collapsed;
		}
	}
}
