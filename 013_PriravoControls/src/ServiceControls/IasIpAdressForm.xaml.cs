/*
 * A dialog for entering a host with an optional port, which it turns into a net.tcp address ending
 * in /Intranet. Setting IpAdress fills the text box. OK checks the text, builds the Uri back
 * through the same setter and closes with DialogResult true. Cancel closes with false.
 */
using System;
using System.Windows;
using System.Text.RegularExpressions;

namespace Priravo.Controls.ServiceControls
{
    /// <summary>
    /// Interaction logic for IasIpAdressForm.xaml
    /// </summary>
    public partial class IasIpAdressForm : Window
    {
        private Uri ipAdress;
        public Uri IpAdress
        {
            get { return ipAdress; }
            set
            {
                txtIp.Text = value.Host + (value.Port.ToString() != "2666" ? ":" + value.Port.ToString() : "");
                ipAdress = value;
            }
        }
        public IasIpAdressForm()
        {
            InitializeComponent();
        }

        private void ButtonOK_Click_1(object sender, RoutedEventArgs e)
        {
            // Splitting on ":" gives the host and an optional port. An empty box gives zero parts
            // and "a:b:c" gives three, and both are rejected.
            string[] strAdp = txtIp.Text.Split(new[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
            if (strAdp.Length == 0 || strAdp.Length > 2)
            {
                txtError.Visibility = Visibility.Visible;
                return;
            }
            Regex regex = new Regex(@"([01]?\d\d?|2[0-4]\d|25[0-5])\.([01]?\d\d?|2[0-4]\d|25[0-5])\.([01]?\d\d?|2[0-4]\d|25[0-5])\.([01]?\d\d?|2[0-4]\d|25[0-5])");
            // Only "localhost" skips the dotted-quad pattern, and the pattern is matched against
            // the whole text rather than just the host part.
            if (strAdp[0] != "localhost" && !regex.Match(txtIp.Text).Success)
            {
                txtError.Visibility = Visibility.Visible;
                return;
            }
            string ip = strAdp[0];
            int port = 2666;
            // Because of short-circuiting, TryParse runs only when a port part exists, so a bare
            // host keeps 2666.
            if (strAdp.Length > 1 && (!Int32.TryParse(strAdp[1], out port) || port < 0 || port > 65535))
            {
                txtError.Visibility = Visibility.Visible;
                return;
            }
            // Assigning through the property also rewrites the text box in its normalized form.
            IpAdress = new Uri(string.Format("net.tcp://{0}:{1}/Intranet", ip, port));
            DialogResult = true;
            this.Close();
        }

        private void ButtonCancel_Click_1(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
