/*
 * Window that turns a GPS point into a new route point and hands it to the embedded ctrPPMadd card
 * in insert mode. When the card reports a successful add through OnAddMethod, any open
 * RoutePointList page is refreshed and the window closes.
 */
using System;
using System.Linq;
using System.Windows;
using Data.Gis.Model.BaseObject;
using Data.Galretia.Model.Old;
using Torsalin.ReferenceCollector;
using Torsalin.GenUI.Interfaces;
using Torsalin.GenUI.Enums;

namespace Priravo.Controls.GisControls.RouteControls
{
	/// <summary>
	/// Логика взаимодействия для AddPPMRoutePoint.xaml
	/// </summary>
	public partial class AddPPMRoutePoint : Window
	{
		public AddPPMRoutePoint(GPSPoint gPnt)
		{
			InitializeComponent();
			ctrPPMadd.ctrInfoTxt.Visibility = Visibility.Collapsed;
			// The name falls back to "ППМ" when the GPS point's name is null or empty, coordinates
			// are cast to decimal, and the GPS point's IsSelected flag becomes IsAirField.
			ctrPPMadd.Initialize(new Tuple<RoutePoint, Action, CardEditMode, Tuple<Action<bool>>>(
				new RoutePoint { Id = Guid.NewGuid(), Name = !string.IsNullOrEmpty(gPnt.Name) ? gPnt.Name.Trim() : "ППМ", Latitude = (decimal)gPnt.Latitude, Longitude = (decimal)gPnt.Longitude,IsAirField = gPnt.IsSelected},
				OnAddMethod,
				CardEditMode.Insert,
				new Tuple<Action<bool>>(null)));

		}

		private void OnAddMethod()
		{
			var pageMananger = RC.Get<IUIPageManager>();
			// The first page registered under RoutePointList's full type name is used; if none is
			// open, the refresh is skipped and the window still closes.
			var routePointListUI = pageMananger.Find(typeof(RoutePointList).FullName).FirstOrDefault();

			if(routePointListUI != null)
			{
				((((routePointListUI.PageContent as RoutePointList).dgwGrid)
				   .DataContext as ViewModel.RoutePointListViewModel)).UpdateData();
			}
			OnCloseMethod();
		}

		private void OnCloseMethod()
		{
			this.Close();
		}


	}
}
