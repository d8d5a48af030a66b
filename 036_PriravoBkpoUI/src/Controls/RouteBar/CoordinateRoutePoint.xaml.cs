/*
 * A modal WPF dialog for entering or editing a route point by longitude, latitude, optional
 * azimuth and a region or city picked from a filtered combo box. On load it fills the fields from
 * the supplied point and sets the combo's region from the point's region code through a database
 * lookup, or falls back to a fixed default region. The combo's filter handler converts the typed
 * coordinates to degrees, finds the enclosing region and fills the combo with that region's cities
 * plus the region itself. That list and a territorial code are cached in static fields shared by
 * every instance of the window. OK parses the fields in the configured coordinate format, checks
 * ranges and writes the values into GpsPoint before closing with a true dialog result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Priravo.Bkpo.UI.Utility;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.Helpers;
using ET = Data.Galretia.Model.Old;

using System.Collections.ObjectModel;
using Data.Gis.Services;
using Torsalin.UI.WPF.Behaviors;
using Torsalin.UI.WPF.Controls;
using Torsalin.Enums;

namespace Priravo.Bkpo.UI.Controls.RouteBar
{
    /// <summary>
    /// Interaction logic for CoordinateRoutePoint.xaml
    /// </summary>
    public partial class CoordinateRoutePoint : Window, IRoutePointSelector
    {
        #region Static Fields

        /// <summary>
        /// Static, so the list built by one dialog survives into the next one opened; the filter
        /// handler rebuilds it from the cache when the combo has no fresh coordinates to work from.
        /// </summary>
        private static IList<CityDecorator> CityList = null;
        /// <summary>
        /// Territorial code of the region found for the current coordinates, shared across
        /// instances; a selected city whose OldTerCod equals it counts as the point's own region.
        /// </summary>
        private static string OldTerCod = null;

        #endregion

        /// <summary>
        /// Only used once coordinatesFormatAssigned is set by the property setter.
        /// </summary>
        private CoordinatesFormatEnum coordinatesFormat;
        private bool coordinatesFormatAssigned;

        /// <summary>
        /// Формат координат.
        /// </summary>
        private CoordinatesFormatEnum CoordinatesFormat
        {
            get
            {
                BkpoSettings curSettings = null;

                // Until the setter runs, each read loads the settings from the ini file again and
                // returns the format stored there.
                if ( !coordinatesFormatAssigned )
                {
                    curSettings = BkpoSettings.FromIniFile ( I_BkpoSettings.I_BkpoSettings_SetDefValues );
                    return curSettings.BkpoSettings_cordFrm;
                }
                else
                    return coordinatesFormat;
            }

            set { coordinatesFormat = value; coordinatesFormatAssigned = true; }
        }

        /// <summary>
        /// Возвращает pnt
        /// </summary>
        public GPSPoint GpsPoint { get; private set; }

        #region Constructors and Destructor

        /// <summary>
        /// pnt may be null for a new point; the Loaded handler and ButtonOK_Click both handle that
        /// case.
        /// </summary>
        public CoordinateRoutePoint ( GPSPoint pnt )
        {
            // InitializeComponent runs first so the named controls exist before any handler can
            // touch them.
            InitializeComponent ();
            GpsPoint = pnt;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Обработчик события срабатывающего при загрузке контрола.Из коллекции в БД подтягиваются данные о регионе и заполняются поля.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CoordinateRoutePointLoaded ( object sender, RoutedEventArgs e )
        {
            // Resets both coordinate boxes to the black style; an existing point then switches
            // them to gray straight away.
            ClearErrorTxt ();
            if ( GpsPoint != null )
            {
                this.txtLon.Style = FindResource ( "textbox_gray" ) as Style;
                this.txtLat.Style = FindResource ( "textbox_gray" ) as Style;
                this.txtLon.Text = GpsPoint.Lon.ToString ();
                this.txtLat.Text = GpsPoint.Lat.ToString ();

                var newDbContext = DbContextTkl.CreateNewInstance();
                // Looks up the record whose Yt_k equals the point's region code; with no match the
                // combo keeps no region.
                ET.Yt cur_Yt = newDbContext.Yt.FirstOrDefault ( obj =>  obj.Yt_k == GpsPoint.RgnONkod );
                if ( cur_Yt == null )
                    return;                  

                // The region code drops the last character of Yt_Ok_k, e.g. "12345" becomes
                // "1234", while RowUID is computed from the full value.
                this.comboCity.Region = new ET.Okatok { Ok_k = cur_Yt.Yt_Ok_k.Substring ( 0, cur_Yt.Yt_Ok_k.Length - 1 ), RowUID = ET.Okatok.RowUidBySomeId ( cur_Yt.Yt_Ok_k ) };
            }
            else
            {
                // With no point supplied, a fixed default region is used.
                this.comboCity.Region = new ET.Okatok { Ok_k = "42", RowUID = ET.Okatok.RowUidBySomeId ( "Okat_4200000000000001" ) };
            }
        }

        /// <summary>
        /// Rebuilds the combo's items from the typed coordinates, or restores the cached list when
        /// the coordinates can't be used.
        /// </summary>
        private void comboCity_FilterItemsSource ( object sender, FilteredComboBoxFilterItemsSourceRoutedEventArgs e )
        {
            // The non-degree format test and the empty-region check are ORed, and either one
            // requires non-empty text in both coordinate fields before the list is rebuilt.
            if ( ( CoordinatesFormatHelper.ParseFormatsDegree ( CoordinatesFormat ) != FormatsDegree.Degree || ( e.Region != null && e.Region.RowUID == Guid.Empty ) ) && this.txtLon != null && this.txtLon.Text != String.Empty &&
                 this.txtLat != null && this.txtLat.Text != String.Empty )
            {
                // Existing items are removed before the new list is added, so the combo never
                // shows entries from two regions.
                comboCity.RemoveAllItems ();
                var frmDeg = CoordinatesFormatHelper.ParseFormatsDegree ( CoordinatesFormat );
                // The latitude is converted from the configured format to degrees, and values
                // above 90 have 360 subtracted, e.g. 300 becomes -60.
                var lat =
                    Convert.ToDouble ( XmlHelper.FormatOutput ( this.txtLat.Text.Replace ( '.', ',' ), frmDeg, FormatsDegree.Degree ) ) > 90 ?
                    Convert.ToDouble ( XmlHelper.FormatOutput ( this.txtLat.Text.Replace ( '.', ',' ), frmDeg, FormatsDegree.Degree ) ) - 360 : Convert.ToDouble ( XmlHelper.FormatOutput ( this.txtLat.Text.Replace ( '.', ',' ), frmDeg, FormatsDegree.Degree ) );

                var cur_Row = Gis.RegionRowByCoord ( new GPSPoint { Lat = lat, Lon = Convert.ToDouble ( XmlHelper.FormatOutput ( this.txtLon.Text.Replace ( '.', ',' ), frmDeg, FormatsDegree.Degree ) ) } );

                // Continues when the coordinates fall inside a known region or the event carries a
                // region with a non-empty RowUID; a found row takes precedence over the event's
                // region.
                if ( cur_Row != null || ( e.Region != null && e.Region.RowUID != Guid.Empty ) )
                {
                    // Получение по найденному региону списка ближайших городов/районов.

                    var yasenLst = DbContextTkl.Instance.Okatok.Where ( c => c.Ok_k != null && c.Ok_k.ToLower ().IndexOf ( "00000" ) == ( c.Ok_k.Length - 5 ) && c.Ok_k.Substring ( 0, 2 ) == ( cur_Row != null ? cur_Row.Ok_k.Substring ( 0, 2 ) : e.Region.Ok_k.Substring ( 0, 2 ) ) );

                    // The new list replaces the static cache that later dialogs also read.
                    CityList = yasenLst == null ? null : new ObservableCollection<CityDecorator> ();
                    if ( yasenLst != null )
                        foreach ( var item in yasenLst )
                            CityList.Add ( item.AsGalaConverter<ET.Okatok, CityDecorator> () );

                    // Если есть границы для региона past_ktp, то проверим, что наша точка в них входит.
                    var reg = Gis.RegionFromTable ( row: "past_ktp",
                        pnt: new GPSPoint { Lat = lat, Lon = Convert.ToDouble ( XmlHelper.FormatOutput ( this.txtLon.Text.Replace ( '.', ',' ), frmDeg, FormatsDegree.Degree ) ) } );

                    // When a region was passed in but the point lies outside the past_ktp bounds,
                    // the code comes from that region record's Ok_uter, or is empty if no record
                    // matches.
                    if ( e.Region != null && reg == null )
                        OldTerCod = DbContextTkl.Instance.Okatok.FirstOrDefault ( c => c.Ok_k == e.Region.Ok_k )?.Ok_uter ?? String.Empty;
                    else
                        OldTerCod = cur_Row == null ? String.Empty : cur_Row.Ok_k.Substring ( 0, cur_Row.Ok_k.Length - 1 );

                    // Добавляем регион в список.
                    var surRegItem = DbContextTkl.Instance.Okatok.FirstOrDefault ( c => c.Ok_k.Substring ( 0, c.Ok_k.Length - 1 ) == OldTerCod );
                    if ( yasenLst != null && surRegItem != null )
                        CityList.Insert ( 0, surRegItem.AsGalaConverter<ET.Okatok, CityDecorator> () );

                    comboCity.AddItemsSource ( CityList );

                    // Re-selects the event's region in the freshly filled combo so the user's
                    // choice isn't lost by the rebuild.
                    if ( e.Region != null && e.Region.RowUID != Guid.Empty )
                        comboCity.SelectedValue = DbContextTkl.Instance.Okatok.FirstOrDefault ( c => c.Ok_k == e.Region.Ok_k )?.AsGalaConverter<ET.Okatok, CityDecorator> ();
                }
            }
            else if ( CityList != null && CityList.FirstOrDefault ( c => c.OldTerCod == OldTerCod ) == null )
            {
                comboCity.RemoveAllItems ();
                comboCity.AddItemsSource ( CityList );
            }
        }

        /// <summary>
        /// Обработчик события срабатывающий после успешного выбора элмента в комбобоксе.
        /// Меняется текст в комбобоксе
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboCity_RecordSelected ( object sender, FilteredComboBoxRecordSelectedRoutedEventArgs e )
        {
            // Runs only when a city is actually selected; the combo text becomes the name prefix,
            // a space and the name.
            if ( ( (CityDecorator)( (FilteredComboBox)sender ).SelectedValue ) != null )
            {
                ( (FilteredComboBox)sender ).Text =
                   ( (CityDecorator)( (FilteredComboBox)sender ).SelectedValue ).NamePreffix + " "
                   + ( (CityDecorator)( (FilteredComboBox)sender ).SelectedValue ).Name;

                // Selecting the point's own region puts the point's stored coordinates back into
                // the boxes, converted from degrees to the display format.
                if ( String.Compare ( ( (CityDecorator)( (FilteredComboBox)sender ).SelectedValue ).OldTerCod, OldTerCod ) == 0 )
                {
                    this.txtLat.Text = Convert.ToString ( XmlHelper.FormatOutput ( GpsPoint.Lat.ToString ().Replace ( '.', ',' ), FormatsDegree.Degree, CoordinatesFormatHelper.ParseFormatsDegree ( CoordinatesFormat ) ) );
                    this.txtLon.Text = Convert.ToString ( XmlHelper.FormatOutput ( GpsPoint.Lon.ToString ().Replace ( '.', ',' ), FormatsDegree.Degree, CoordinatesFormatHelper.ParseFormatsDegree ( CoordinatesFormat ) ) );
                }
                else
                {
                    // For another city, the typed coordinates are converted to degrees and both
                    // have 360 added before the lookup in that city's table.
                    var frmDeg = CoordinatesFormatHelper.ParseFormatsDegree ( CoordinatesFormat );
                    var lat = Convert.ToDouble ( XmlHelper.FormatOutput ( this.txtLat.Text.Replace ( '.', ',' ), frmDeg, FormatsDegree.Degree ) ) + 360;
                    var lon = Convert.ToDouble ( XmlHelper.FormatOutput ( this.txtLon.Text.Replace ( '.', ',' ), frmDeg, FormatsDegree.Degree ) ) + 360;
                    var cur_Row = Gis.RegionFromTable ( ( (CityDecorator)( (FilteredComboBox)sender ).SelectedValue ).OldTerCod, new GPSPoint { Lat = lat, Lon = lon } );


                    // If no row is found the boxes keep what the user typed; otherwise they take
                    // the row's coordinates rounded to six decimals.
                    if ( cur_Row != null )
                    {
                        this.txtLon.Text = XmlHelper.FormatOutput ( Math.Round ( (double)cur_Row.Lon_gr, 6 ).ToString ().Replace ( '.', ',' ), FormatsDegree.Degree, CoordinatesFormatHelper.ParseFormatsDegree ( CoordinatesFormat ) );
                        this.txtLat.Text = XmlHelper.FormatOutput ( Math.Round ( (double)cur_Row.Lat_gr, 6 ).ToString ().Replace ( '.', ',' ), FormatsDegree.Degree, CoordinatesFormatHelper.ParseFormatsDegree ( CoordinatesFormat ) );
                    }

                    
                }
            }
        }

        /// <summary>
        /// Обработчик события нажатия кнопки "Ок".
        /// Если координаты, определенные автоматически по ОКАТО ,не попадают в выбранный регион, то точка не создается и выводится информация об этом в txtError
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonOK_Click ( object sender, RoutedEventArgs e )
        {
            // A new point is created when the dialog was opened without one.
            if ( GpsPoint == null )
                GpsPoint = new GPSPoint ();

            // KP_User changes only when it already has a value or a city is selected with text;
            // whitespace-only text stores null.
            if ( GpsPoint != null && ( GpsPoint.KP_User != null || ( comboCity.SelectedValue != null && comboCity.Text != String.Empty ) ) )
                GpsPoint.KP_User = string.IsNullOrWhiteSpace ( comboCity.Text ) ? null : comboCity.Text;

            // Longitude is checked before latitude, so only the first empty field is marked and
            // reported.
            if ( string.IsNullOrWhiteSpace ( this.txtLon.Text ) )
            {
                this.txtLon.Style = FindResource ( "comboBoxStylePlaceHolder" ) as Style;
                this.txtError.Text = "Введена необрабатываемая информация о долготе объекта.";
                return;
            }

            if ( string.IsNullOrWhiteSpace ( this.txtLat.Text ) )
            {
                this.txtLat.Style = FindResource ( "comboBoxStylePlaceHolder" ) as Style;
                this.txtError.Text = "Введена необрабатываемая информация о широте объекта.";
                return;
            }

            if ( !string.IsNullOrWhiteSpace ( this.txtAzim.Text ) )
            {
                if ( txtAzim.Text.IndexOf ( "." ) != txtAzim.Text.Length - 1 )
                    GpsPoint.Azimut = Convert.ToDouble ( this.txtAzim.Text.Replace ( '.', ',' ) );
                else
                    GpsPoint.Azimut = null;
            }
            else
            {
                GpsPoint.Azimut = null;
            }

            // Saved so an out-of-range result can be rolled back without changing the point.
            var prevLon = GpsPoint.Lon;
            var prevLat = GpsPoint.Lat;

            if ( this.CoordinatesFormat == null || this.CoordinatesFormat == CoordinatesFormatEnum.Degree )
            {
                // In degree format the same trailing-dot test rejects unfinished input such as
                // "55." in either box.
                if ( txtLon.Text.IndexOf ( "." ) == txtLon.Text.Length - 1 || txtLat.Text.IndexOf ( "." ) == txtLat.Text.Length - 1 )
                {
                    this.txtError.Text = "Неправильный формат ввода координат.";
                    return;
                }

                GpsPoint.Lon = Convert.ToDouble ( this.txtLon.Text.Replace ( '.', ',' ) );
                GpsPoint.Lat = Convert.ToDouble ( this.txtLat.Text.Replace ( '.', ',' ) );
            }
            else if ( this.CoordinatesFormat == CoordinatesFormatEnum.Coordinates )
            {
                // In the Coordinates format each box is parsed by a coordinate object and
                // converted to degrees.
                CoordinatesHelper.LongitudeObject lon = new CoordinatesHelper.LongitudeObject ( this.txtLon.Text );
                CoordinatesHelper.LatitudeObject lat = new CoordinatesHelper.LatitudeObject ( this.txtLat.Text );


                GpsPoint.Lon = lon.ToDouble ();
                GpsPoint.Lat = lat.ToDouble ();

            }
            else
            {
                // Every other format goes through the KGS coordinate objects.
                CoordinatesHelper.KGSLongitudeObject lonKGS = new CoordinatesHelper.KGSLongitudeObject ( this.txtLon.Text );
                CoordinatesHelper.KGSLatitudeObject latKGS = new CoordinatesHelper.KGSLatitudeObject ( this.txtLat.Text );


                GpsPoint.Lon = lonKGS.ToDouble ();
                GpsPoint.Lat = latKGS.ToDouble ();
            }

            // Out-of-range values leave the dialog open with a message, and the point keeps its
            // previous coordinates.
            if ( GpsPoint.Lon > 180 || GpsPoint.Lon < -180 || GpsPoint.Lat > 90 || GpsPoint.Lat < -90 )
            {
                GpsPoint.Lon = prevLon;
                GpsPoint.Lat = prevLat;
                this.txtError.Text = "Координаты вне допустимого диапазона.";
                return;
            }

            // Reset first so a point with no selected city doesn't keep an old region code.
            GpsPoint.RgnONkod = "\0";

            if ( !( (CityDecorator)this.comboCity.SelectedValue == null ) )
                GpsPoint.RgnONkod = ( (CityDecorator)this.comboCity.SelectedValue ).OldTerCod;

            // Setting DialogResult to true tells the caller that GpsPoint now holds the accepted
            // values.
            this.DialogResult = true;
            this.Close ();
        }

        /// <summary>
        /// Обработчик события нажатия кнопки "Очистить". (Удаляет регион)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClearCity_Click ( object sender, RoutedEventArgs e )
        {
            // Builds the list from the stored point's coordinates, not from the text boxes, and
            // replaces the shared cache.
            this.comboCity.RemoveAllItems ();

            // With no point there are no coordinates to search from, so the combo stays empty.
            if ( GpsPoint == null )
                return;

            CityList = Gis.NearestRegionList ( new GPSPoint { Lat = GpsPoint.Lat, Lon = GpsPoint.Lon } ).Select ( c => c.AsGalaConverter<ET.Okatok, CityDecorator> () ).ToList ();

            foreach ( var item in CityList )
            {
                comboCity.AddItem ( item );
            }
        }

        /// <summary>
        /// Обработчик события нажатия кнопки "Очистить" из поля с Азимутом
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClearAzimut_Click ( object sender, RoutedEventArgs e )
        {
            txtAzim.Text = "";
        }

        /// <summary>
        /// Обработчик события нажатия кнопки "Очистить" из поля с Удалением
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClearUdal_Click ( object sender, RoutedEventArgs e )
        {
            txtUdalen.Text = "";
        }

        /// <summary>
        /// Обработчик события нажатия кнопки "Отмена".
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonCancel_Click ( object sender, RoutedEventArgs e )
        {
            // A false result leaves it to the caller to ignore the point.
            this.DialogResult = false;
            this.Close ();
        }

        /// <summary>
        /// Отчищает поля ошибок, если они были.
        /// </summary>
        private void ClearErrorTxt ()
        {
            txtError.Text = "";
            // Restores the normal style after a field was marked with the placeholder style by
            // ButtonOK_Click.
            txtLat.Style = FindResource ( "textbox_black" ) as Style;
            txtLon.Style = FindResource ( "textbox_black" ) as Style;
        }

    }
    #endregion
}
