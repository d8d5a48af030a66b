/*
 * Dialog for entering a stream or web address. It fills a combo box from the shared manager's
 * LastUrls list, seeding three sample entries when the list is empty. On confirm it checks that
 * the text parses as a Uri, then stores it as LastLocation and appends it to LastUrls if it is
 * new. DialogResult tells the caller whether an address was accepted.
 */
using System;
using System.Windows;
using Torsalin.ReferenceCollector;

namespace Torsalin.VlcPlayer.Controls
{
    /// <summary>
    /// Interaction logic for OpenWebForm.xaml
    /// </summary>
    public partial class OpenWebForm : Window
    {
        public OpenWebForm()
        {
            InitializeComponent();
            var man = RC.Get<VlcVideoManager>();
            if (man != null)
            {
                // Seeding happens only on an empty list, so once settings are saved, the user's
                // entries are what appear on later runs.
                if(man.VlcManagerSettings.LastUrls.Count == 0)
                {
                    man.VlcManagerSettings.LastUrls.Add("udp://@");
                    man.VlcManagerSettings.LastUrls.Add("http://192.168.1.1:1000");
                    man.VlcManagerSettings.LastUrls.Add("http://192.168.1.2:1000");
                }
                cmbUrls.ItemsSource = man.VlcManagerSettings.LastUrls;
                cmbUrls.SelectedIndex = 0;
            }
        }

        private void CtrCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void CtrSaveClick(object sender, RoutedEventArgs e)
        {
            var vlcManager = RC.Get<VlcVideoManager>();

            if (vlcManager != null)
            {
                try
                {
                    // A "://@" form is rewritten to a loopback host only for this validity check;
                    // the stored value is the untouched trimmed text. A parse failure throws and
                    // shows the error text instead of closing the dialog.
                    var url = new Uri(cmbUrls.Text.Trim().Replace("://@", "://127.0.0.1"));
                    vlcManager.VlcManagerSettings.LastLocation = cmbUrls.Text.Trim();
                    // Contains is an exact, case-sensitive string match, so variants that differ
                    // in case or a trailing slash are added as separate entries.
                    if (!vlcManager.VlcManagerSettings.LastUrls.Contains(vlcManager.VlcManagerSettings.LastLocation))
                    {
                        vlcManager.VlcManagerSettings.LastUrls.Add(vlcManager.VlcManagerSettings.LastLocation);
                    }
                    DialogResult = true;
                    Close();
                }
                catch (Exception)
                {
                    txtError.Text = "Неправильный адрес.";
                    txtError.Visibility = Visibility.Visible;
                }
            }
        }
    }
}
