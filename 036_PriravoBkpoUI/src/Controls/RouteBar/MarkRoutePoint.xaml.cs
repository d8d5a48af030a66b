/*
 * A dialog for choosing a route point: it lists stored marks in a filterable combo box, copies the
 * chosen mark's latitude and longitude into the text boxes, and on OK parses the result fields
 * into GpsPoint. Marks are loaded once the window has loaded, through LoadMarks, which first
 * rebuilds allMarks from DalNavigator.Bkpo.Marks. The caller reads GpsPoint and DialogResult after
 * the window closes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Priravo.Common;
using Data.Gis.Model.BaseObject;
using Data.Galretia.Model.Old;
using Torsalin.Common;
using Torsalin.Enums;
using Torsalin.UI.WPF.Controls;

namespace Priravo.Bkpo.UI.Controls.RouteBar
{
	/// <summary>
	///     Interaction logic for MarkRoutePoint.xaml
	/// </summary>
	public partial class MarkRoutePoint : Window, IRoutePointSelector
	{
		#region Private member fields

		private CoordinatesFormatEnum coordinatesFormat;
		private ObservableCollection<MarkDecorator> allMarks;

		#endregion

		#region Properties

		private CoordinatesFormatEnum CoordinatesFormat
		{
			get { return coordinatesFormat; }
			set { coordinatesFormat = value; }
		}

		public GPSPoint GpsPoint { get; private set; }

		#endregion

		#region .ctor

		/// <summary>
		/// The lat/lon boxes are bound to the passed point, so they show its values before any mark
		/// is chosen.
		/// </summary>
		public MarkRoutePoint(GPSPoint pnt)
		{
			InitializeComponent();
			GpsPoint = pnt;
			txtLat.DataContext = GpsPoint;
			txtLon.DataContext = GpsPoint;
			Loaded += MarkRoutePointLoaded;
		}

		#endregion

		#region Event handlers

		private void MarkRoutePointLoaded(object sender, RoutedEventArgs e)
		{
			LoadMarks(null, DateTime.MinValue, DateTime.MaxValue);
			RefreshFiresByDate();
		}

		#endregion
		#region Private methods

		private void RefreshFiresByDate()
		{
		}

		/// <summary>
		/// With a null source the combo gets every loaded mark; otherwise it gets only the marks
		/// whose DateTime lies between begin and end.
		/// </summary>
		private void LoadMarks(ObservableCollection<MarkDecorator> itemsSource, DateTime begin,
			DateTime end)
		{
			DataLoaded();
			// The combo's DataContext must hold a CoordinatesFormatEnum, or this cast throws.
			CoordinatesFormat = (CoordinatesFormatEnum)comboMarks.DataContext;
			if (itemsSource == null)
			{
				comboMarks.ItemsSource = allMarks;
				return;
			}

			comboMarks.ItemsSource = new MarkDecoratorCollection(from MarkDecorator mark in itemsSource
																 where mark.DateTime.IsBetween(begin, end)
																 select mark);
		}

		private void DataLoaded()
		{
			// Each call replaces the collection rather than appending, so repeated loads do not
			// duplicate marks.
			allMarks = new ObservableCollection<MarkDecorator>();
			var database = DalNavigator.Bkpo.Marks;
			database.ForEach(m => AddItemToCollection(allMarks, new MarkDecorator(m)));
		}

		private void AddItemToCollection(ObservableCollection<MarkDecorator> items, MarkDecorator item)
		{
			items.Add(item);
		}

		private DateTime GetFilterDate()
		{
			DateTime result = DateTime.Now;
			return result;
		}

		private void ComboMarksFilterItemsSource(object sender, FilteredComboBoxFilterItemsSourceRoutedEventArgs e)
		{
			// The match is a case-insensitive substring test, so filter text "ab" keeps a mark
			// named "Cabin".
			e.FilteredItemsSource = new MarkDecoratorCollection(( from MarkDecorator x in (System.Collections.IEnumerable)e.ItemsSource
																  where x.Name.ToLower().Contains(e.FilterText.ToLower())
																  select x ));
			e.Cancel = true;
		}

		private void ComboMarksRecordSelected(object sender, FilteredComboBoxRecordSelectedRoutedEventArgs e)
		{
			// Selections that are not MarkDecorator, including null, leave the boxes unchanged.
			if (!(e.SelectedItem is MarkDecorator mark))
			{
				return;
			}

			txtLat.Text = mark.Lat;
			txtLon.Text = mark.Lon;
		}

		#endregion
		#region Event handlers

		private void ButtonOkClick(object sender, RoutedEventArgs e)
		{
			// Empty result fields close the dialog with GpsPoint null and no DialogResult, so
			// ShowDialog returns false.
			if (String.IsNullOrEmpty(txtResLat.Text) || String.IsNullOrEmpty(txtResLon.Text))
			{
				GpsPoint = null;
				Close();
				return;
			}

			bool determinate = GpsPoint.TryParse(CoordinatesFormat, txtResLat.Text, txtResLon.Text);
			if (false == determinate)
			{
				GpsPoint = null;
				Close();
				return;
			}

			// In the Degress format the error text is shown and the window stays open.
			if (CoordinatesFormat == CoordinatesFormatEnum.Degress)
			{
				txtError.Visibility = Visibility.Visible;
				return;
			}

			DialogResult = true;
			Close();
		}

		private void BtnClearAzimutClick(object sender, RoutedEventArgs e)
		{
			ClearErrorTxt();
			txtAzim.Text = String.Empty;
			// Rebinding the lat/lon boxes to GpsPoint brings back the point's own coordinates.
			txtLat.DataContext = GpsPoint;
			txtLon.DataContext = GpsPoint;
		}

		private void BtnClearUdalClick(object sender, RoutedEventArgs e)
		{
			ClearErrorTxt();
			txtUdalen.Text = String.Empty;
			txtLat.DataContext = GpsPoint;
			txtLon.DataContext = GpsPoint;
		}

		private void ToggleButtonClick(object sender, RoutedEventArgs e)
		{
		}

		#endregion
		#region Helper methods

		private void ClearErrorTxt()
		{
			txtError.Visibility = Visibility.Hidden;
		}

		#endregion
	}
}
