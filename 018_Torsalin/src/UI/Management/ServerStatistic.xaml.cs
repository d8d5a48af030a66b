/*
 * Shows subscriber statistics fetched from the server. GetData requests "statabonents", then on
 * the UI dispatcher binds the Abonent elements to ctrAbonents and the abonent_op entries to
 * ctrEvents, filtered by the event chosen in cmbEvent. ctrWait is shown for the length of each
 * request and hidden again in the callback. setInfo clears the message after a load, or shows a
 * red error and binds sample XML when the response is null. The converters turn date strings into
 * relative "ago" text or DateTime values, and turn a statistic XElement into "name: count" text
 * for bindings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Xml.Linq;
using Torsalin.GenUI.Controls;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Globalization;

namespace Torsalin.UI.Management
{
    /// <summary>
    /// Логика взаимодействия для ServerStatistic.xaml
    /// </summary>
    public partial class ServerStatistic : UIPageContent
    {
        /// <summary>
        /// Source list for the cmbEvent text filter; it is returned whole when the typed filter is
        /// blank or already equals an item.
        /// </summary>
        private List<string> eventList;

        public ServerStatistic()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every Initialize call starts a fresh load; the data argument is not used.
        /// </summary>
        public override void Initialize(object data)
        {
            GetData();
        }


        void GetData()
        {
            ctrWait.Visibility = Visibility.Visible;

            var serverReq = new ServerRequest("statabonents?isVerbose=true");
            serverReq.ExecuteOut(response =>
            {
                // Controls are changed only inside Dispatcher.Invoke, so the update runs on the UI
                // thread whichever thread delivers the response.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (response != null)
                    {
                        var doc = response.GetXDocument. Element("StatAbonents");
                        ctrAbonents.ItemsSource = doc.Elements("Abonent");

                        // With nothing selected or item 0 selected, index 1 is forced whenever the
                        // combo has items. This sets the default for the first load and also
                        // replaces a choice of item 0 on each refresh.
                        if (cmbEvent.SelectedIndex<=0 && cmbEvent.Items != null && cmbEvent.Items.Count > 0)
                        {
                            cmbEvent.SelectedIndex = 1;
                        }
                        
                        string eventFilterBy = (cmbEvent.SelectedValue != null) ? cmbEvent.SelectedValue.ToString() : "";
                        // An empty value, or any value containing "all", binds every abonent_op
                        // node. Otherwise only abonent_op nodes whose op_id_str contains the value
                        // are kept, and their child elements, not the nodes themselves, become the
                        // source.
                        if (string.IsNullOrEmpty(eventFilterBy) || eventFilterBy.Contains("all"))
                            ctrEvents.ItemsSource = doc.Element("abonents_op_statistic").Element("stat_abonent").Elements("abonent_op");
                        else
                            ctrEvents.ItemsSource = doc.Element("abonents_op_statistic").Element("stat_abonent").Elements("abonent_op")
                                                                                 .Where(v => v.Attribute("op_id_str").Value.ToString().Contains(eventFilterBy)).Elements();

                        // Calling setInfo with no arguments collapses any error text left by an
                        // earlier failed load.
                        setInfo();
                    }
                    else
                    {
                        setInfo("Ошибка загрузки", true);
                        // On failure both lists show sample XML, so the grids are not left empty.
                        ctrAbonents.ItemsSource = ObjectsProvider.SampleXmlObjects.UserAccounts.Descendants();
                        ctrEvents.ItemsSource = ObjectsProvider.SampleXmlObjects.UserAccounts.Descendants();
                    }
                    // Runs in both branches, so the wait indicator is hidden after success and
                    // after failure alike.
                    ctrWait.Visibility = Visibility.Hidden;
                });
            });
        }

        /// <summary>
        /// Sends a fixed query and splits the returned value on ";", dropping empty pieces; evt
        /// does not enter the request.
        /// </summary>
        void loadStatistic(string evt)
        {
            ctrWait.Visibility = Visibility.Visible;

            var serverReq = new ServerRequest("abonents_op?abonent_id=1;time_range=month;statistic=2&time_interv=real");
            serverReq.ExecuteOut(response =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (response != null)
                    {
                        var evr = response.GetValue("").Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    }
                    else
                    {
                        setInfo("Ошибка загрузки", true);
                        ctrAbonents.ItemsSource = ObjectsProvider.SampleXmlObjects.UserAccounts.Descendants();
                    }
                    ctrWait.Visibility = Visibility.Hidden;
                });
            });

        }

        /// <summary>
        /// Empty text collapses the info line; otherwise the text is shown in red for errors and in
        /// black for other messages.
        /// </summary>
        private void setInfo(string txt = "", bool isError = false)
        {
            ctrInfo.Text = txt;
            ctrInfo.Foreground = isError ? new SolidColorBrush(Colors.Red) : new SolidColorBrush(Colors.Black);
            ctrInfo.Visibility = (string.IsNullOrEmpty(txt)) ? Visibility.Collapsed : Visibility.Visible;
        }

        private void ctrButtonRefresh_Click(object sender, RoutedEventArgs e)
        {
            GetData();
        }

        
        private void ctrGrid_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // SelectedItem can be null when the selection is cleared, and it is passed on as is.
            var item = ((System.Windows.Controls.DataGrid)sender).SelectedItem;
            ButtonEditAction(item);
        }


        /// <summary>
        /// A blank filter, or text equal to an existing item, offers the whole list. Any other text
        /// keeps only entries that contain it, case-sensitively: "log" keeps "login" but not
        /// "Login".
        /// </summary>
        void cmbEvent_FilterItemsSource(object sender, Torsalin.UI.WPF.Controls.FilteredComboBoxFilterItemsSourceRoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(e.EditFilter))
            {
                e.FilteredSource = eventList;
            }
            else
            {
                var filtered = new List<string>();
                if (!cmbEvent.Items.Contains(e.EditFilter))
                {
                    filtered = eventList.Where(it => it.Contains(e.EditFilter)).ToList();
                    e.FilteredSource = filtered;
                }
                else
                {
                    e.FilteredSource = eventList;
                }
            }
        }
    }

    /// <summary>
    /// Turns a date string into coarse relative text. Null gives null, and non-string values pass
    /// through unchanged.
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    class StringDate2AgoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
           CultureInfo culture)
        {
            if (value == null)
                return null;

            if (value != null && value is string)
            {
                var date = DateTime.Now;
                // If parsing fails, TryParse sets date to DateTime.MinValue, so the next check
                // returns the unparseable text unchanged; future dates are also returned as they
                // are.
                DateTime.TryParse((string)value, out date);
                DateTime now = DateTime.Now;
                if (date == DateTime.MinValue || date > now)
                    return value;

                // Buckets use integer division of whole days. For example, 400 days gives 400/365
                // = 1, so "1г. назад"; 45 days gives 1 month, 10 days gives 1 week, and 2.5 days
                // gives "2д. назад".
                TimeSpan diff = now - date;
                if (diff.TotalDays > 365) return $"{(int)diff.TotalDays / 365}г. назад";
                if (diff.TotalDays > 30) return $"{(int)diff.TotalDays / 30}м. назад";
                if (diff.TotalDays > 7) return $"{(int)diff.TotalDays / 7}н. назад";
                if (diff.TotalDays > 1) return $"{(int)diff.TotalDays}д. назад";

                if (diff.TotalHours > 24) return "вчера";
                if (diff.TotalHours > 1) return $"{(int)diff.TotalHours}ч. назад";
                if (diff.TotalMinutes > 5) return $"{(int)diff.TotalMinutes}мин. назад";

                if (diff.TotalMinutes > 1) return $"{(int)diff.TotalMinutes}мин. назад";
                if (diff.TotalSeconds > 0) return $"только что";
            }


            // Reached for non-string values and for a date exactly equal to now.
            return value;
        }

        /// <summary>
        /// No reverse conversion is done; the value is returned unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter,
          CultureInfo culture)
        {
            return value;
        }
    }

    /// <summary>
    /// Parses a date string into a DateTime for bindings. Unparseable text becomes
    /// DateTime.MinValue, because TryParse overwrites the Now default on failure, and non-string
    /// values pass through.
    /// </summary>
    class StringDate2DateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
           CultureInfo culture)
        {
            if (value == null)
                return null;

            if (value != null && value is string)
            {
                var date = DateTime.Now;
                DateTime.TryParse((string)value, out date);
                return date;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
          CultureInfo culture)
        {
            return value;
        }
    }


    [ValueConversion(typeof(object), typeof(string))]
    class XElementStatistic2StringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
           CultureInfo culture)
        {
            if (value == null)
                return null;
            

            if (value != null && value is System.Xml.Linq.XElement)
            {
                // Takes the first element that has attributes from GetDescendantsOrSelf. If there
                // is none, both lookups yield null and the result is ": ".
                var el = ((System.Xml.Linq.XElement)value).GetDescendantsOrSelf().FirstOrDefault(v => v.HasAttributes);                

                return $"{el?.Attribute("name")?.Value}: {el?.Attribute("count")?.Value}";
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
          CultureInfo culture)
        {
            return value;
        }
    }
}
