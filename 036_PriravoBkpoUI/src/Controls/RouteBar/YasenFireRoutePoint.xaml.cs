/*
 * Dialog window in which the user picks a fire from a grid filled from the GIS, enters an azimuth
 * and a distance, and gets a route point offset from that fire's position. On load it reads the
 * forestry list and binds an empty grid. It then starts a batched GIS query whose callback filters
 * fires by date and district and, through DataLoaded, refilters and rebinds the grid. A refresh is
 * skipped while the wait container is visible. Selecting a row stores the fire's position, and OK
 * turns it plus azimuth and distance into GpsPoint.
 */
using PriravoGis.Bkpo.UI.Converters;
using PriravoGis.Bkpo.UI.Models;
using PriravoGis.Bkpo.Utils;
using Data.Gis.DataBase;
using Data.Galretia.DataBase;
using Data.Galretia.Model.New;
using Data.Galretia.Model.Old;
using Torsalin.CommandsWPF;
using Torsalin.Enums;
using Torsalin.UI.WPF.Behaviors;
using Torsalin.VlcPlayer.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Priravo.Bkpo.UI.Controls.RouteBar
{
	/// <summary>
	/// Логика взаимодействия для YasenFireRoutePoint.xaml
	/// </summary>
	public partial class YasenFireRoutePoint : Window, IRoutePointSelector
	{
		CoordinatesFormatEnum coordinatesFormat;
		/// <summary>
		/// Forestry districts sorted by name with a placeholder first; null if loading failed,
		/// which turns off the district check in LoadFires.
		/// </summary>
		IList<Leshoz> forestry;
		/// <summary>
		/// Fires kept from the first loaded batch; FilterResults filters this list, and each
		/// DataLoaded call in LoadFires comes after it is assigned.
		/// </summary>
		IList<Fires> firesInList;

		/// <summary>
		/// Pushes the format into the FormatsDegree of all four coordinate boxes, so it can only be
		/// set after InitializeComponent.
		/// </summary>
		CoordinatesFormatEnum CoordinatesFormat
		{
			get => coordinatesFormat;
			set
			{
				coordinatesFormat = value;
				((FormatsDegree)txtLat.GetValue(FormatsDegreeBehavior.FormatProperty)).CoordinatesFormat = value;
				((FormatsDegree)txtLon.GetValue(FormatsDegreeBehavior.FormatProperty)).CoordinatesFormat = value;
				((FormatsDegree)txtResLat.GetValue(FormatsDegreeBehavior.FormatProperty)).CoordinatesFormat = value;
				((FormatsDegree)txtResLon.GetValue(FormatsDegreeBehavior.FormatProperty)).CoordinatesFormat = value;
			}
		}
		string codTerritory;
		/// <summary>
		/// Set by the first DataLoaded that finds fires; afterwards toggles reload from GIS and
		/// LoadFires no longer replaces firesInList.
		/// </summary>
		bool isLoaded = false;
		/// <summary>
		/// Result for the caller, set only in ButtonOK_Click just before DialogResult becomes true.
		/// </summary>
		public Data.Gis.Model.BaseObject.GPSPoint GpsPoint { get; private set; }
		/// <summary>
		/// Position of the selected fire, the origin for azimuth and range; null until a row is
		/// selected.
		/// </summary>
		Data.Gis.Model.BaseObject.GPSPoint adc;

		/// <summary>
		/// Grid sorting, kept so FilterResults can restore it after assigning a new ItemsSource.
		/// </summary>
		List<System.ComponentModel.SortDescription> oldSortingFires;

		public YasenFireRoutePoint(Data.Gis.Model.BaseObject.GPSPoint pnt)
		{
			InitializeComponent();
			CoordinatesFormat = AppSettings.GpsCoordinatesFormat;
			var lat = ((FormatsDegree)txtLat.GetValue(FormatsDegreeBehavior.FormatProperty));
			lat.OldValue = pnt.Lat;
			var lon = ((FormatsDegree)txtLon.GetValue(FormatsDegreeBehavior.FormatProperty));
			lon.OldValue = pnt.Lon;
			this.Loaded += YasenFireRoutePointLoaded;
		}

		private void YasenFireRoutePointLoaded(object sender, RoutedEventArgs e)
		{
			// Captured before the first FilterResults replaces ItemsSource.
			oldSortingFires = FireListDataGrid.Items.SortDescriptions.ToList();
			FillFlorestry();
			// With firesInList still null this binds an empty ObservableCollection, which
			// RefreshFiresByDate casts and LoadFires clears.
			FilterResults();
			RefreshFiresByDate();
			// Unsubscribing keeps this setup to a single run.
			this.Loaded -= YasenFireRoutePointLoaded;

		}

		private void FillFlorestry()
		{
			try
			{
				var ctx = new YasenDataContext();
				forestry = ctx.Forestry.OrderBy(x => x.Name).ToList();
				// Code -1 means no district filter in FilterResults; it also lets a fire with
				// district code -1 pass the check in LoadFires.
				Leshoz empty = new Leshoz() { CodLeshoz = -1, Name = "пусто" };
				forestry.Insert(0, empty);
				forestryFilter.ItemsSource = forestry;
				forestryFilter.SelectedItem = empty;
			}
			catch
			{
				// ошибка при подключении к базе
			}
		}

		private void RefreshFiresByDate()
		{
			// While the wait container is visible a query is running and the call is dropped.
			DateTime begin = GetFilterDate();
			if (waitContainer.Visibility == Visibility.Visible)
				return; // дождаться завершения обновления
			waitContainer.Visibility = Visibility.Visible;
			LoadFires(FireListDataGrid.ItemsSource as System.Collections.ObjectModel.ObservableCollection<Fires>, begin, DateTime.Now);
		}

		private void LoadFires(System.Collections.ObjectModel.ObservableCollection<Fires> itemsSource, DateTime begin, DateTime end)
		{
			Fires itemBigDate = null;
			itemsSource.Clear();
			// Invoking an empty action at Background priority waits until higher-priority
			// dispatcher work, such as rendering the cleared grid and wait container, has run.
			Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, (Action)(() => { }));
			FirePosition.GetFiresFromGisToPoint(pos =>
			{
				var fires = pos.Data.Fires.FiresCollection.FirstOrDefault();
				// An empty result only hides the wait container; DataLoaded is not called.
				if (fires == null)
				{
					waitContainer.Visibility = Visibility.Collapsed;
					return;
				}
				// itemBigDate tracks the newest detection time seen so far. After the first
				// load, a record newer than the tracked one is dropped and triggers DataLoaded
				// instead of being kept.
				IList<Fires> itemsList = fires.Select(f => f as Fires).Where(f =>
				{
					if (f.DateTimeDetection < new DateTime(1960, 1, 1, 0, 0, 0))
						return false;
					else if (isLoaded && !(itemBigDate is null) && f.DateTimeDetection > itemBigDate.DateTimeDetection)
					{
						itemBigDate = f;
						DataLoaded();
						return false;
					}
					else if (itemBigDate is null)
						itemBigDate = f;
					else if (itemBigDate.DateTimeDetection < f.DateTimeDetection)
						itemBigDate = f;

                    // An older record is dropped only if it is before begin, more than a year old,
                    // and btnMonth.IsChecked is exactly false, since the negated nullable is
                    // compared with true.
                    if (f.DateTimeDetection < itemBigDate.DateTimeDetection)
                    {

                        if (f.DateTimeDetection < begin && !btnMonth.IsChecked == true && f.DateTimeDetection < DateTime.Now.AddYears(-1))
                            return false;

                    }
					// Only fires whose district code matches a loaded forestry entry are kept. If
					// the forestry load failed, forestry is null and the district check is skipped.
					return forestry is null || forestry.Any(l => l.CodLeshoz.ToString() == f.CodLeshoz);
				}).ToList();
				// Once loaded, this batch is not kept; DataLoaded refilters the list stored on the
				// first load.
				if (isLoaded)
					DataLoaded();
				else
					firesInList = itemsList;

				// On the first batch of a multi-batch result, only that batch is kept and the
				// query stops.
				if (pos.StartCount == 0 && pos.TotalCount != pos.Data.Count)
				{
					pos.NeedStop = true;
					// itemsSource is the collection bound before this call; DataLoaded then binds
					// a new one built from firesInList.
					AddItemToCollection(itemsSource, itemsList.FirstOrDefault());
					DataLoaded();
					waitContainer.Visibility = Visibility.Collapsed;
					return;
				}
				// Last or empty batch finishes the query; otherwise the dispatcher runs queued
				// work before the next batch.
				if (pos.StartCount == pos.TotalCount || pos.Data.Count == 0)
				{
					pos.NeedStop = true;
					DataLoaded();
					waitContainer.Visibility = Visibility.Collapsed;
				}
				else
					Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, (Action)(() => { }));
			}, end);
		}

		private void FilterResults()
		{
			// Before the first load firesInList is null, giving an empty grid.
			IList<Fires> result = firesInList ?? new List<Fires>();
			var begin = GetFilterDate();
			// The date cut applies only when btnAll.IsChecked is false; true or null keep every
			// date.
			if (!btnAll.IsChecked == true)
				result = result.Where(f => f.DateTimeDetection >= begin).ToList();

			string codleshozFilter = ((Leshoz)forestryFilter.SelectedItem)?.CodLeshoz.ToString();
			// No selection or the -1 placeholder means no district filter; fires hold the code as
			// a string, so the numeric code is compared through ToString.
			if (!string.IsNullOrWhiteSpace(codleshozFilter) && codleshozFilter != "-1")
				result = result.Where(f => f.CodLeshoz == codleshozFilter).ToList();


			List<System.ComponentModel.SortDescription> oldSorting = oldSortingFires;
			// A new ItemsSource gives the grid a fresh view, so the saved sorting is re-added to
			// it; a failure while doing so is ignored.
			FireListDataGrid.ItemsSource = new System.Collections.ObjectModel.ObservableCollection<Fires>(result);
            try
            {
				FireListDataGrid.Items.SortDescriptions.Clear();
				foreach (var oldSort in oldSorting)
				{
					FireListDataGrid.Items.SortDescriptions.Add(oldSort);
				}
			}
			catch { }
			oldSortingFires = FireListDataGrid.Items.SortDescriptions.ToList();
		}
		private void DataLoaded()
		{
			// An empty firesInList closes the window with a message; for example, a first batch
			// whose fires are all before 1960 ends here.
			if (firesInList.FirstOrDefault() is null)
			{
				MessageBox.Show($"Не удалось получить данные о пожарах");
				this.Close();
			}
			else
			{
				isLoaded = true;
				FilterResults();
				waitContainer.Visibility = Visibility.Collapsed;
			}
		}

		private void AddItemToCollection(System.Collections.ObjectModel.ObservableCollection<Fires> items, Fires item)
		{
			// Skips null and any fire with the same detection time and coordinates.
			if (item != null && !items.Any(i => i.DateTimeDetection == item.DateTimeDetection && i.Lat == item.Lat && i.Lon == item.Lon))
				items.Add(item);
		}

		private DateTime GetFilterDate()
		{
			// Today at midnight before loading; afterwards the day of the newest fire, or today if
			// the grid shows no rows. Newest at 14:30 on day D gives D 00:00; Week subtracts 7
			// days, Month one month, neither keeps D.
			var begin = DateTime.Now.Date;
			if (isLoaded)
			{
				begin = (FireListDataGrid.Items.Count > 0) ? firesInList.Max(i => i.DateTimeDetection).Date : DateTime.Now.Date;
			}
			if (btnWeek.IsChecked == true)
				begin = begin.AddDays(-7);
			else if (btnMonth.IsChecked == true)
				begin = begin.AddMonths(-1);
			return begin;
		}

		private void ButtonOK_Click(object sender, RoutedEventArgs e)
		{
			var azimut = ((FormatsDegree)txtAzim.GetValue(FormatsDegreeBehavior.FormatProperty)).OldValue;
			var udal = ((FormatsDegree)txtUdalen.GetValue(FormatsDegreeBehavior.FormatProperty)).OldValue;
			// Checks run as azimuth, distance, selected fire; the first failure is shown and the
			// dialog stays open.
			if (azimut is null)
			{
				txtError.Visibility = Visibility.Visible;
				txtError.Text = "Задайте значение азимута";
				return;
			}
			if (udal is null)
			{
				txtError.Visibility = Visibility.Visible;
				txtError.Text = "Задайте значение удаления";
				return;
			}
			if (adc is null)
			{
				txtError.Visibility = Visibility.Visible;
				txtError.Text = "Адрес пожара ещё загружается";
				return;
			}

			// The nullable values are cast only after the null checks; setting DialogResult closes
			// a dialog opened with ShowDialog.
			GpsPoint = adc.PointByAzimuthAndRange((double)azimut, (double)udal);
			this.DialogResult = true;
		}

		/// <summary>
		/// Clears the azimuth and the shown fire coordinates; adc is kept, so OK still uses the
		/// last selected fire.
		/// </summary>
		private void btnClearAzimut_Click(object sender, RoutedEventArgs e)
		{
			((FormatsDegree)txtAzim.GetValue(FormatsDegreeBehavior.FormatProperty)).OldValue = null;
			((FormatsDegree)txtResLat.GetValue(FormatsDegreeBehavior.FormatProperty)).OldValue = null;
			((FormatsDegree)txtResLon.GetValue(FormatsDegreeBehavior.FormatProperty)).OldValue = null;
		}
		/// <summary>
		/// Same as btnClearAzimut_Click, but for the distance field.
		/// </summary>
		private void btnClearUdal_Click(object sender, RoutedEventArgs e)
		{
			((FormatsDegree)txtUdalen.GetValue(FormatsDegreeBehavior.FormatProperty)).OldValue = null;
			((FormatsDegree)txtResLat.GetValue(FormatsDegreeBehavior.FormatProperty)).OldValue = null;
			((FormatsDegree)txtResLon.GetValue(FormatsDegreeBehavior.FormatProperty)).OldValue = null;
		}

		private void ToggleButton_Click(object sender, RoutedEventArgs e)
		{
			// After the first load a toggle re-queries GIS; before it only the local list is
			// refiltered.
			if (isLoaded)
				RefreshFiresByDate();
			else
				FilterResults();
		}

		private void FireListDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var sel = FireListDataGrid.SelectedItem as Fires;
			// A null selection, as after ItemsSource is replaced, keeps the previous adc.
			if (sel is null)
				return;
			adc = new Data.Gis.Model.BaseObject.GPSPoint(sel.Lat, sel.Lon, null, this.Name);
			((FormatsDegree)txtResLat.GetValue(FormatsDegreeBehavior.FormatProperty)).OldValue = sel.Lat;
			((FormatsDegree)txtResLon.GetValue(FormatsDegreeBehavior.FormatProperty)).OldValue = sel.Lon;
		}

		private void filter_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			FilterResults();
		}

		private void ClearErrorTxt()
		{
			// Hides the error text and empties it.
			txtError.Visibility = Visibility.Collapsed;
			txtError.Text = string.Empty;
		}
	}
}
