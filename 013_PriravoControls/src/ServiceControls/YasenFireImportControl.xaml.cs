/*
 * Builds a page that takes a date range and an address, then sends a fire card download request
 * carrying those values and the subject codes given at construction. The constructor fills the
 * address box only when the association's branch type is not Slave, and raises a warning
 * notification when no address is known; a menu item turns the box back on. Key and text handlers
 * filter what can be typed into the address, and the two date handlers keep BeginDate no later
 * than EndDate. btnImportBtn_Click splits the address into host and optional port and passes the
 * request to the context's SendMessage.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Data.Galretia.Model.Old;
using Torsalin.Common.Notification;
using Torsalin.Exceptions;
using Torsalin.GenUI.Controls;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Microsoft.Win32;
using Torsalin.UI.Notification;

namespace Priravo.Controls.ServiceControls
{
    /// <summary>
    /// Interaction logic for YasenFireImportControl.xaml
    /// </summary>
    public partial class YasenFireImportControl : UIPageContent
    {
        /// <summary>
        /// Both defaults are computed once, when the type is initialised. Every instance starts
        /// from the same January 1 and the same moment, not from the time the page opens.
        /// </summary>
        public static readonly DependencyProperty BeginDateProperty = DependencyProperty.Register("BeginDate", typeof(DateTime),
            typeof(YasenFireImportControl), new PropertyMetadata(new DateTime(DateTime.Now.Year, 1, 1)));

        public DateTime BeginDate { get { return (DateTime)GetValue(BeginDateProperty); } set { SetValue(BeginDateProperty, value); } }

        public static readonly DependencyProperty EndDateProperty = DependencyProperty.Register("EndDate", typeof(DateTime),
            typeof(YasenFireImportControl), new PropertyMetadata(DateTime.Now));

        public DateTime EndDate { get { return (DateTime)GetValue(EndDateProperty); } set { SetValue(EndDateProperty, value); } }


        private string subjectCodes;

        public YasenFireImportControl(string ipAdress, string subjectCodes)
        {
            InitializeComponent();

            // On a Slave branch the address box is left untouched, so neither the passed address
            // nor the warning is used.
            if (RC.Get<IPriravoAssociation>().BranchType != Priravo.Common.Model.PriravoBranchType.Slave)
            {
                if (string.IsNullOrWhiteSpace(ipAdress))
                {
                    // With no address, the box is disabled until MenuItem_Click enables it again,
                    // and a warning notification for the current user is raised.
                    txtIp.IsEnabled = false;

                    var eventBus = RC.Get<IEntityMonitor>();
                    eventBus?.Notify(EntityMonitorEvent.NotificationRaised,
                        new NotificationModel
                        {
                            Date = DateTime.Now,
                            IsMass = false,
                            Level = (short) NotificationLevel.Warning,
                            Message =
                                "Не указан IP-адрес центрального абонента. Указать " +
                                "можно в меню 'Настройки->Связь.",
                            NotificationGroupId = Guid.NewGuid(),
                            NotificationId = Guid.NewGuid(),
                            UserId = RC.Get<IUser>().Id
                        });
                }

                txtIp.Text = ipAdress;
            }
            
            this.subjectCodes = subjectCodes;

            // These handlers are attached here in code, so the filtering applies whatever the
            // markup wires up.
            txtIp.PreviewTextInput += txtIp_PreviewTextInput;
            txtIp.PreviewKeyDown += txtIp_PreviewKeyDown;
        }

        private void txtIp_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space is blocked at key level because the single-character check in the text handler
            // lets it through: it is neither a letter nor a control character.
            if (e.Key == System.Windows.Input.Key.Space)
                e.Handled = true;
        }

        void txtIp_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.Text.Length > 1)
            {
                var rx = new Regex(
                    @"([01]?\d\d?|2[0-4]\d|25[0-5])\.([01]?\d\d?|2[0-4]\d|25[0-5])\.([01]?\d\d?|2[0-4]\d|25[0-5])\.([01]?\d\d?|2[0-4]\d|25[0-5])");
                if (!rx.Match(e.Text).Success)
                    e.Handled = true;
            }
            else
            {
                // Letters and control characters are blocked. Digits, '.' and ':' pass, along with
                // other symbols.
                if (char.IsLetter(e.Text[0]) || char.IsControl(e.Text[0]))
                    e.Handled = true;
            }
        }

        public override string GetPageTitle()
        {
            return "Импорт пожаров из системы Ясень";
        }

        private void btnOpenFile_Click(object sender, RoutedEventArgs e)
        {
         
        }

        private void btnImportBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing is sent unless the first radio button is checked.
                if (radBut1.IsChecked.Value)
                {
                    string ip = null;
                    string port = null;
                    // A UIException thrown inside the delegate reaches the UIException handler
                    // below and is shown as a message box.
                    Dispatcher.Invoke(() =>
                    {
                        var ipSplit = txtIp.Text.Split(new[] {':'}, StringSplitOptions.RemoveEmptyEntries);
                        if (ipSplit.Length == 0)
                            throw new UIException("Не указан IP-адрес.");
                        if (ipSplit.Length > 2)
                            throw new UIException("Неправильный формат IP-адрес.");
                        if (ipSplit.Length > 0)
                            ip = ipSplit[0];
                        if (ipSplit.Length > 1)
                            port = ipSplit[1];
                    });

                    var request = new FireCardDownloadRequest
                    {
                        DateFrom = BeginDate,
                        DateTo = EndDate,
                        SubjectsCodes = subjectCodes,
                        IpAdress = ip,
                        Port = string.IsNullOrEmpty(port) ? "2666" : port
                    };
                    RC.GetContext<YasenOldEntities>().SendMessage("MessageDrivenProcessingCenter.Yasen",
                        "AppManager", "FireCardDownloadRequest", request);
                }
            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            radBut1.IsChecked = true;
            txtIp.IsEnabled = true;
        }

        /// <summary>
        /// For example, moving the begin date to 10 March while the end date is 1 March pulls the
        /// end date up to 10 March. EndFilter_ValueChanged mirrors this in the other direction.
        /// </summary>
        private void BeginFilter_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (BeginDate > EndDate)
                SetValue(EndDateProperty, BeginDate);
        }

        private void EndFilter_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (EndDate < BeginDate)
                SetValue(BeginDateProperty, EndDate);
        }
    }
}
