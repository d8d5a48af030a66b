/*
 * Edits the link settings held in a LinkAdjustmentModel, which is loaded and stored through
 * IAdjustmentSaver, and lets the user test the central address by opening a TCP connection on a
 * background task. The constructor fills the model and binds it to mainGrid. It also looks up the
 * central subscriber's address in the database and hides parts of the form according to the branch
 * type. Address checks run off the UI thread and report back through Dispatcher.Invoke, with Fail
 * setting the error state. When Save finds that the address text changed since load, it calls the
 * service-side drop, restarts table synchronisation and asks the server to resync reference
 * tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Management;


using Torsalin.UI.Adjustment;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Interfaces;

using Torsalin.Exceptions;
using Torsalin.Interfaces.Environment;
using Torsalin.ReferenceCollector;

using Priravo.Common.Interfaces;
using Priravo.Common.Model;

using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;

using Torsalin.Common.Data;
using Priravo.Client.Linking;
using Torsalin.Server.Management.Client;

namespace Priravo.Controls.ServiceControls.Adjustments
{
    /// <summary>
    /// Interaction logic for LinkingAdjustmentControl.xaml
    /// </summary>
    public partial class LinkingAdjustmentControl : PersistablePageContent, IAdjustmentControl
    {
        /// <summary>
        /// Supplies every icon the control shows; it is resolved in the constructor before Source
        /// or the check handlers use it.
        /// </summary>
        IUIImageResolver imageReolver;

        /// <summary>
        /// Bound to mainGrid; any property change on it marks the page dirty.
        /// </summary>
        private LinkAdjustmentModel linkAdjustmentInfo;
        /// <summary>
        /// Number of the central subscriber whose channel address fills txtIp; null or zero
        /// disables the address check.
        /// </summary>
        private int? defaultSendCenterAbonentNumber;
        /// <summary>
        /// Address text as it stood at the end of construction or at the last save that resynced;
        /// Save compares against it to decide whether to resync.
        /// </summary>
        private string oldIP;

        /// <summary>
        /// The parameterless form passes null, so the number is taken from ILinkingClient.
        /// </summary>
        public LinkingAdjustmentControl() : this(null)
        {
        }

        private LinkingAdjustmentControl(int? sendCenterAbonentNumber)
        {
            this.defaultSendCenterAbonentNumber = sendCenterAbonentNumber;
            InitializeComponent();
            imageReolver = RC.GetUnsafe<IUIImageResolver>();
            IAdjustmentSaver adjustmentSaver = RC.Get<IAdjustmentSaver>();
            linkAdjustmentInfo = new LinkAdjustmentModel();
            // The saver may be absent; the model then keeps its defaults.
            if (adjustmentSaver != null)
            {
                adjustmentSaver.Fill(linkAdjustmentInfo, null, null);
            }
            this.mainGrid.DataContext = linkAdjustmentInfo;

            // Subscribed after Fill, so loading stored values does not mark the page dirty.
            linkAdjustmentInfo.PropertyChanged += (x, e) =>
            {
                this.IsDirty = true;
            };

            var priravoBranch = RC.Get<IPriravoAssociation>();
            // Mobile branches hide the center grid and the mobile-subscriber controls.
            if (priravoBranch.BranchType == Priravo.Common.Model.PriravoBranchType.Mobile)
            {
                IsCenterGrid.Visibility = txbSelMobAbon.Visibility = chkMobInGroup.Visibility = Visibility.Collapsed;                
            }

            // Without a number passed to the constructor, it comes from ILinkingClient.
            if (!defaultSendCenterAbonentNumber.HasValue)
            {
                var linkingClient = RC.Get<ILinkingClient>();
                if (linkingClient != null)
                {
                    this.defaultSendCenterAbonentNumber = linkingClient.DefaultSendCenterAbonentNumber;
                }
            }

            // A zero number is treated like no number. The value is padded to five digits to match
            // cVip, so 42 becomes "00042". The first channel of that subscriber whose idChannel is
            // "a" supplies its cOptions as the address.
            if (defaultSendCenterAbonentNumber.HasValue && defaultSendCenterAbonentNumber.Value != 0)
            {
                var context = RC.GetContext<YasenOldEntities>();
                string abon = defaultSendCenterAbonentNumber.Value.ToString("00000");
                var list = context.GetList<C_AbonentChannel>(q => q.Where(a => a.C_Abonent.cVip == abon && a.C_ChannelSub.idChannel == "a"));
                if (list.Count > 0)
                {
                     this.txtIp.Text = list.First().cOptions;
                }
            }
            else
            {
                // Without a central subscriber nothing can be checked, so the address box and
                // button are disabled; the temp fires controls stay visible only on Extra
                // branches.
                btnCheckIp.IsEnabled = txtIp.IsEnabled = false;
                if (priravoBranch.BranchType != PriravoBranchType.Extra)
                {
                    chkTempFires.Visibility = lblTempFires.Visibility = Visibility.Collapsed;
                }
                VisibilityAdjustment = Visibility.Collapsed;
            }

            // Extra branches hide the adjustment part whatever the number.
            if(priravoBranch.BranchType == PriravoBranchType.Extra)
            {
                VisibilityAdjustment = Visibility.Collapsed;
            }

            // Taken after the database lookup, so the loaded address does not count as a change on
            // Save.
            oldIP = this.txtIp.Text;
            // Only center branches keep IsCenterGrid visible.
            if(priravoBranch.IsCenter == false)
            {
                IsCenterGrid.Visibility = Visibility.Collapsed;                
            }
        }

        public LinkingAdjustmentControl(int defaultSendCenterAbonentNumber):this((int?)defaultSendCenterAbonentNumber)
        {
        }

        #region События режима изменения IP-адреса
        /// <summary>
        /// Leaving the box runs the same check as the button; null sender and args are passed
        /// because the handler does not read them.
        /// </summary>
        private void txtIp_LostFocus(object sender, RoutedEventArgs e)
        {
            btnCheckIp_Click(null, null);
        }

        private void txtIp_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
                btnCheckIp_Click(null, null);
        }

        /// <summary>
        /// Spaces are stopped at key level, and letters and control characters at text input, so
        /// digits, dots and punctuation remain.
        /// </summary>
        private void txtIp_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Space)
                e.Handled = true;
        }

        private void txtIp_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (char.IsLetter(e.Text[0]) || char.IsControl(e.Text[0]))
                e.Handled = true;
        }

        private void btnCheckIp_Click(object sender, RoutedEventArgs e)
        {
            // Shows the checking state and disables the box until the task's final dispatcher call
            // re-enables it.
            this.imageResult.Visibility = this.txtResult.Visibility = Visibility.Visible;
            this.txtIp.IsEnabled = false;
            // The text is read here because the controls cannot be touched from the background
            // task.
            string ip = this.txtIp.Text;
            bool sucsess = false;
            imageResult.Source = imageReolver.Resolve("refresh.ico", 16);
            imageResult.ToolTip = txtResult.Text = "Проверка...";
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // An empty input and an address of this computer are thrown as
                    // TorsalinException and end in the generic catch, whose message becomes the
                    // tooltip.
                    if (string.IsNullOrWhiteSpace(ip))
                        throw new TorsalinException("IP-адрес не введен");

                    if (!CheckIp(ip))
                        throw new TorsalinException("IP-адрес принадлежит данному компьютеру");

                    using (System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient())
                    {
                        // BeginConnect followed at once by EndConnect waits for the connection to
                        // port 2666 to finish; reaching sucsess = true means the connection was
                        // accepted.
                        var result = client.BeginConnect(ip, 2666, null, null);

                        client.EndConnect(result);
                    }
                    sucsess = true;
                }
                catch (System.Net.Sockets.SocketException exc)
                {
                    // Three socket error codes get their own message with the SocketErrorCode
                    // name; any other code shows the exception text.
                    if (exc.ErrorCode == 11004)
                        Fail(string.Format("Не удалось распознать IP-адрес ({0})", exc.SocketErrorCode));
                    else if (exc.ErrorCode == 11001)
                        Fail(string.Format("Неизвестный адрес ({0})", exc.SocketErrorCode));
                    else if (exc.ErrorCode == 11060)
                        Fail(string.Format("Не удалось подключиться ({0})", exc.SocketErrorCode));
                    else
                        Fail(exc.Message);
                }
                catch (Exception exc)
                {
                    Fail(exc.Message);
                }
                finally
                {
                    // Fail has already run synchronously on the dispatcher, so this final pass
                    // only adds the success image and re-enables the box; on failure the cancel
                    // image set by Fail stays.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        if (sucsess)
                        {
                            imageResult.Source = imageReolver.Resolve("yes16x16_24-bit.png");
                            imageResult.ToolTip = txtResult.Text = "Успешно";
                        }
                        txtResult.Visibility = imageResult.Visibility = Visibility.Visible;
                        this.txtIp.IsEnabled = true;
                    }));
                }
            });
        }

        /// <summary>
        /// Marshals to the UI thread; the detailed reason goes into the tooltip, while the text
        /// shows a fixed failure message.
        /// </summary>
        private void Fail(string msg)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                imageResult.Source = imageReolver.Resolve("cancel.png");
                imageResult.ToolTip = msg;
                txtResult.Text = "Не удалось установить подключение";
            }));
        }

        private bool CheckIp(string ip)
        {
            if (ip.ToLower().Contains("localhost") || ip.Contains("127.0.0.1")) return false;

            using (ManagementClass networkCfg = new ManagementClass("Win32_NetworkAdapterConfiguration"))
            {
                using (var objCol = networkCfg.GetInstances())
                {
                    foreach (var objCfg in objCol)
                    {
                        if ((bool)objCfg["ipEnabled"] == true)
                        {
                          foreach (string ipAddress in ((string[])(objCfg["IPAddress"])))
                            {
                                if (ip == ipAddress)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// Asks the management service to stop and then start TableSync, and then sends a
        /// SyncTablesRequest for the branch subject code and the stored current year. The two steps
        /// have separate try blocks, so a failed restart is only logged and the request is still
        /// attempted.
        /// </summary>
        private void RestartSyncTableService()
        {
            try
            { 
                string wcfServerAddress = "";
                if (string.IsNullOrEmpty(wcfServerAddress))
                {
                    wcfServerAddress = RC.GetUnsafe<Torsalin.Environment.IPathManager>().GetPath("uriWcfRoot");
                }
                IUser providerUser = RC.Get<IUser>();
                wcfServerAddress = wcfServerAddress.Trim(new char[] { '/' });
                using (ManagementContext context = new ManagementContext(wcfServerAddress + "/Management/Management", providerUser))
                {
                    context.InvokeOperation("ServiceManager", "Stop", new object[] { "TableSync", true});
                    context.InvokeOperation("ServiceManager", "Start", new object[] { "TableSync", true });
                }
            }
            catch(Exception exc)
            {

                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Ошибка при попытке перезапуска сервиса SyncTableService", exc, true);

            }

            try
            {
                // Settings are read again through the saver rather than from the bound model; a
                // missing or unparsable central address stops here with a message and no request.
                LinkAdjustmentModel info = new LinkAdjustmentModel();
                RC.Get<IAdjustmentSaver>().Fill(info, null, null);
                if (string.IsNullOrEmpty(info.IpAddressText))
                {
                    MessageBox.Show(string.Format("Не указан IP-адрес центрального абонента. Указать можно в меню 'Настройки->Связь.'"));
                    return;
                }
                if (!IsIpAddress(info.IpAddressText))
                {
                    MessageBox.Show(string.Format("Не верно указан IP-адрес центрального абонента. Изменить можно в меню 'Настройки->Связь.'"));
                    return;
                }

                IPriravoAssociation branch = RC.Get<IPriravoAssociation>();
                CoordinateFormatAdjustmentModel info2 = new CoordinateFormatAdjustmentModel();
                RC.Get<IAdjustmentSaver>().Fill(info2, null, null);
                RC.GetContext<YasenOldEntities>().SendMessage(
                        "MessageDrivenProcessingCenter.Yasen"
                    , "AppManager"
                    , "SyncTablesRequest"
                    , new Torsalin.Common.DataBase.SyncTablesRequest() { SubjectCode = branch.SubjectCode, Year = info2.SystemCurrentYear }
                );
            }
            catch (Exception exc)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Ошибка запуска синхронизации справочников", exc, true);
                MessageBox.Show("Ошибка запуска синхронизации справочников. Подробности в логе");
            }

        }

        /// <summary>
        /// Validity is only what IPAddress.TryParse accepts, so host names give false.
        /// </summary>
        private static bool IsIpAddress(string ipAddress)
        {
            var isValid = false;

            try
            {

                IPAddress addr;
                isValid = IPAddress.TryParse(ipAddress, out addr);
            }
            catch(Exception exc)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Info("Неверно указан ip-адрес", exc);
            }
            return isValid;
        }

        /// <summary>
        /// Builds the management address the same way as RestartSyncTableService and opens a
        /// context there; errors are logged, not thrown.
        /// </summary>
        private void DropBuffConfigXmlStringOnServiceSide()
        {
            try
            {
                string wcfServerAddress = "";
                if (string.IsNullOrEmpty(wcfServerAddress))
                {
                    wcfServerAddress = RC.GetUnsafe<Torsalin.Environment.IPathManager>().GetPath("uriWcfRoot");
                }
                IUser providerUser = RC.Get<IUser>();
                wcfServerAddress = wcfServerAddress.Trim(new char[] { '/' });
                using (ManagementContext context = new ManagementContext(wcfServerAddress + "/Management/Management", providerUser))
                {
                }
            }
            catch (Exception exc)
            {

                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Ошибка при попытке перезапуска сервиса SyncTableService", exc, true);

            }
        }

        #endregion

        #region IAdjustmentControl members
        /// <summary>
        /// Stores the link settings and hands them back for the adjustment notification. A changed
        /// central address makes the server drop its cached configuration and resynchronise tables.
        /// </summary>
        Dictionary<string, object> IAdjustmentControl.Save()
        {
            var result = new Dictionary<string, object>();
            IAdjustmentSaver providerSaver = RC.Get<IAdjustmentSaver>();
            // Without a saver nothing is stored and the result stays empty, yet the address
            // comparison below still runs.
            if (providerSaver != null)
            {
                providerSaver.Save(linkAdjustmentInfo, null, null);
                this.IsDirty = false;
                result.Add(LinkAdjustmentModel.CONSTLinkAdjustmentNotification, linkAdjustmentInfo);
            }
            // Compares against txtIp.Text, not the model; oldIP is updated only after both calls,
            // so a later Save with the same text does not resync again.
            if (oldIP != txtIp.Text)
            {
                DropBuffConfigXmlStringOnServiceSide();
                RestartSyncTableService();
                oldIP = txtIp.Text;
            }
            return result;
        }

        public string Header
        {
            get { return "Связь"; }
        }

        public ImageSource Source
        {
            get { return imageReolver.Resolve("server_client.ico", 24); }
        }

        public bool IsScrollable { get { return false; } }
        #endregion

        /// <summary>
        /// Defaults to Visible; the constructor collapses it when there is no central subscriber
        /// number or the branch is Extra.
        /// </summary>
        public System.Windows.Visibility VisibilityAdjustment
        {
            get { return (System.Windows.Visibility)GetValue(VisibilityAdjustmentProperty); }
            set { SetValue(VisibilityAdjustmentProperty, value); }
        }

         public static readonly DependencyProperty VisibilityAdjustmentProperty =
        DependencyProperty.Register("VisibilityAdjustment",
            typeof(System.Windows.Visibility), typeof(LinkingAdjustmentControl), new PropertyMetadata(Visibility.Visible));

    }
}
