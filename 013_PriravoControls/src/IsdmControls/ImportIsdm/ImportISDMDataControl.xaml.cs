/*
 * Lets a user pick a date range, subjects and kinds of data, then queues an ISDM import request as
 * a message to a processing center. At construction the control loads the meteo adjustment
 * settings and subscribes to adjustment notifications. Those settings decide whether the meteo and
 * forecast checkboxes of the embedded subject tree can be used, and each later notification
 * re-runs that check on the UI thread. On first load the control may authenticate against the
 * management server, then reads the ISDM login and password properties and disables fire import if
 * either is empty. The import command validates the inputs and sends the request, and the cancel
 * command raises ClosingControl only when handlers are attached.
 */
using System;
using System.Windows;

using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Controls;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.Common.Notification;

using Torsalin.UI.Adjustment;

using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;
using Torsalin.Server.Management.Client;
using Priravo.Common.Model;
using Priravo.Common.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF;
using JetBrains.Annotations;
using System.Windows.Input;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox;

namespace Priravo.Controls.IsdmControls.ImportIsdm
{
    /// <summary>
    /// Логика взаимодействия для ImportISDMDataControl.xaml
    /// </summary>
    public partial class ImportISDMDataControl : UIPageContent, IEntityMonitorSubscriber<AdjustmentNotification>, INotifyPropertyChanged
    {
        /// <summary>
        /// Counts handlers attached through the ClosingControl accessors; Loaded shows the cancel
        /// button only if it is above zero, and cancel raises the event only then.
        /// </summary>
        int number;
        string wcfRoot;
        string loginDeveloper;
        string passwordDeveloper;
        /// <summary>
        /// Set once the Loaded handler starts its real work, so a later Loaded (for example after
        /// the control is removed and re-added) repeats neither the authentication nor the property
        /// reads.
        /// </summary>
        bool loaded = false;
        /// <summary>
        /// Either passed in directly or filled by authenticating with the developer login; if it is
        /// still null on load, the ISDM credential check is skipped.
        /// </summary>
        IUser currentUser = null;

        private ICommand importCommand;
        private ICommand cancelCommand;

        /// <summary>
        /// Starts visible, and UserControl_Loaded hides it when the registered user's role is
        /// anything other than -1.
        /// </summary>
        private bool isForm1Lo1RVisible = true;

        /// <summary>
        /// Конструктор
        /// </summary>
        public ImportISDMDataControl()
        {
            // InitializeComponent must run first, because RecheckAndReenableMeteoCheckboxes below
            // reaches into ctrSubjectsTree, which only exists after the XAML is loaded.
            InitializeComponent();
            this.Loaded += UserControl_Loaded;

            var meteoAdjustmentData = new MeteoAdjustmentModel();
            meteoAdjustmentModel = meteoAdjustmentData;
            // Fills the model before the checkbox check runs, because MeteoAuto reads from this
            // model.
            RC.Get<IAdjustmentSaver>().Fill(meteoAdjustmentModel);
            // From here on, Notify may replace meteoAdjustmentModel and re-run the checkbox check
            // whenever adjustments change.
            RC.Get<IEntityMonitor>().Subscribe<AdjustmentNotification>(this);
            RecheckAndReenableMeteoCheckboxes();
        }

        /// <summary>
        /// Конструктор, создающий соединение с сервером управления
        /// </summary>
        public ImportISDMDataControl(string wcfRoot, string login, string password) : this()
        {
            // Runs after the parameterless constructor, so settings and the subscription already
            // exist; wcfRoot and the credentials are only read later, in UserControl_Loaded.
            this.wcfRoot = wcfRoot;
            this.loginDeveloper = login;
            this.passwordDeveloper = password;
        }

        /// <summary>
        /// Конструктор, создающий соединение с сервером управления
        /// </summary>
        public ImportISDMDataControl(string wcfRoot, IUser user) : this()
        {
            // With a user supplied and no developer login, the Loaded handler skips authentication
            // and uses this user for the management context.
            this.wcfRoot = wcfRoot;
            this.currentUser = user;
        }

        // дата начала импорта
        public static readonly DependencyProperty BeginDateProperty = DependencyProperty.Register
            ("BeginDate", typeof(DateTime), typeof(ImportISDMDataControl),
                new PropertyMetadata(DateTime.Now, new PropertyChangedCallback(BeginDateChanged)));

        /// <summary>
        /// Like BeginDate, the default is the DateTime.Now taken once when the static field is
        /// initialized, not the time each control is created.
        /// </summary>
        public static readonly DependencyProperty EndDateProperty = DependencyProperty.Register
            ("EndDate", typeof(DateTime), typeof(ImportISDMDataControl), new PropertyMetadata(DateTime.Now));

        public static readonly DependencyProperty EnabledDownloadFiresProperty = DependencyProperty.Register
            ("EnabledDownloadFires", typeof(bool), typeof(ImportISDMDataControl),
                new PropertyMetadata(true));
    
        public static readonly DependencyProperty DownloadFiresProperty = DependencyProperty.Register
            ("DownloadFires", typeof(bool), typeof(ImportISDMDataControl),
                new PropertyMetadata(false));

        public static readonly DependencyProperty DownloadDetailFiresProperty = DependencyProperty.Register
            ("DownloadDetailFires", typeof(bool), typeof(ImportISDMDataControl),
                new PropertyMetadata(false));

        public static readonly DependencyProperty DownloadMeteoProperty = DependencyProperty.Register
           ("DownloadMeteo", typeof(bool), typeof(ImportISDMDataControl),
               new PropertyMetadata(false));

        public static readonly DependencyProperty DownloadMeteoForecastProperty = DependencyProperty.Register
           ("DownloadMeteoForecast", typeof(bool), typeof(ImportISDMDataControl),
               new PropertyMetadata(false));

        public static readonly DependencyProperty DownloadMeteostationsProperty = DependencyProperty.Register
           ("DownloadMeteostations", typeof(bool), typeof(ImportISDMDataControl),
               new PropertyMetadata(false));

        // дата начала импорта (полная)
        public DateTime BeginDate
        {
            get => (DateTime)GetValue(BeginDateProperty);
            set => SetValue(BeginDateProperty, value);
        }

        // дата конца импорта
        public DateTime EndDate
        {
            get => (DateTime)GetValue(EndDateProperty);
            set => SetValue(EndDateProperty, value);
        }

        // загружать пожары
        public bool EnabledDownloadFires
        {
            get => (bool)GetValue(EnabledDownloadFiresProperty);
            set => SetValue(EnabledDownloadFiresProperty, value);
        }
        
        // загружать пожары
        public bool DownloadFires
        {
            get => (bool)GetValue(DownloadFiresProperty);
            set => SetValue(DownloadFiresProperty, value);
        }

        // загружать детальную информацию о пожарах
        public bool DownloadDetailFires
        {
            get => (bool)GetValue(DownloadDetailFiresProperty);
            set => SetValue(DownloadDetailFiresProperty, value);
        }

        public bool DownloadMeteo
        {
            get => (bool)GetValue(DownloadMeteoProperty);
            set => SetValue(DownloadMeteoProperty, value);
        }

        public bool DownloadMeteoForecast
        {
            get => (bool)GetValue(DownloadMeteoForecastProperty);
            set => SetValue(DownloadMeteoForecastProperty, value);
        }
        
        public bool DownloadMeteostations
        {
            get => (bool)GetValue(DownloadMeteostationsProperty);
            // The setter writes false whatever value is given, so this property only changes
            // through the dependency property itself, for example by a binding.
            set => SetValue(DownloadMeteostationsProperty, false);
        }

        public static readonly DependencyProperty DownloadLo1R1Property = DependencyProperty.Register(
            "DownloadLo1R1", typeof(bool), typeof(ImportISDMDataControl),
            new PropertyMetadata(false));

        public bool DownloadLo1R1 
        { 
            get => (bool)GetValue(DownloadLo1R1Property); 
            // As with DownloadMeteostations, the setter writes false regardless of the value.
            set => SetValue(DownloadLo1R1Property, false); 
        }

        private MeteoAdjustmentModel meteoAdjustmentModel;
        /// <summary>
        /// Reads through the current model, so it reflects the latest model that Notify stored.
        /// </summary>
        public int MeteoAuto => meteoAdjustmentModel.MeteoAuto;

        public static readonly RoutedEvent ClosingControlEvent = EventManager.RegisterRoutedEvent("ClosingControl",
            RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(ImportISDMDataControl));
        
        public bool IsForm1Lo1RVisible
        {
            get => isForm1Lo1RVisible;
            set
            {
                isForm1Lo1RVisible = value;
                OnPropertyChanged();
            }
        }

        public event RoutedEventHandler ClosingControl
        {
            add
            {
                this.AddHandler(ClosingControlEvent, value);
                // Adds and removes keep number in step with the attached handlers, and number
                // never drops below zero.
                number++;
            }
            remove
            {
                this.RemoveHandler(ClosingControlEvent, value);
                if (number > 0)
                    number--;
            }
        }

        /// <summary>
        /// Рассчитать и изменить значения дат в файлтре в зависимости от перетаскиваемой даты
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BeginFilter_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Pushes the end date forward so the range never inverts: begin 10 March with end 5
            // March sets end to 10 March.
            if (BeginDate > EndDate)
            {
                EndDate = BeginDate;
            }
            // Refreshes the subject tree only when the year changes, because the tree's data is
            // loaded per year.
            if (e.NewValue != null && e.OldValue != null)
                if (((DateTime)e.NewValue).Year != ((DateTime)e.OldValue).Year)
                {
                    ctrSubjectsTree.UpdateData(BeginDate);
                }
        }

        private void EndFilter_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Mirror of the begin handler: end 5 March with begin 10 March pulls begin back to 5
            // March.
            if (EndDate < BeginDate)
            {
                BeginDate = EndDate;
            }
        }

        /// <summary>
        /// Created lazily on first access, and the same instance is returned after that, so
        /// bindings always see one command.
        /// </summary>
        public ICommand ImportCommand => importCommand ?? (importCommand = new RelayCommand(ctrImportBtn_Click));

        public ICommand CancelCommand => cancelCommand ?? (cancelCommand = new RelayCommand(ctrCancelBtn_Click));

        private static void BeginDateChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // Runs for any change to BeginDate, including changes made in code such as in
            // EndFilter_ValueChanged, and reloads the subject tree for the new year.
            if (((DateTime)dependencyPropertyChangedEventArgs.NewValue).Year !=
                ((DateTime)dependencyPropertyChangedEventArgs.OldValue).Year)
            {
                (dependencyObject as ImportISDMDataControl).ctrSubjectsTree.UpdateData(
                    (DateTime)dependencyPropertyChangedEventArgs.NewValue);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Skipped in the designer, where no RC services or server are available.
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                return;
            if(loaded == true)
                return;

            IUser user = RC.Get<IUser>();
            if (user != null && (int)user.UserRole != -1)
            {
                IsForm1Lo1RVisible = false;
            }

            // Visibility is decided once, at first load; handlers attached afterwards do not make
            // the cancel button appear.
            if (this.number > 0)
                this.ctrCancelBtn.Visibility = Visibility.Visible;
            else
                this.ctrCancelBtn.Visibility = Visibility.Collapsed;

            try
            {
                // Set before the server calls, so even a failed load is not retried on the next
                // Loaded.
                loaded = true;
                // авторизация
                if (!string.IsNullOrEmpty(this.wcfRoot) && !string.IsNullOrEmpty(this.loginDeveloper) && !string.IsNullOrEmpty(this.passwordDeveloper))
                {
                    // The developer login, used only when root, login and password are all
                    // non-empty, replaces any user passed in; the authentication connection is
                    // disposed once the user is obtained.
                    using (ManagementAuthentication authentication = new ManagementAuthentication(this.wcfRoot))
                    {
                        authentication.Open();
                        this.currentUser = authentication.Authenticate(this.loginDeveloper, this.passwordDeveloper);
                    }
                }

                if (this.currentUser == null || string.IsNullOrEmpty(this.wcfRoot))
                    return;

                this.wcfRoot = this.wcfRoot.Trim('/');
                using (ManagementContext managementContext = new Torsalin.Server.Management.Client.ManagementContext(this.wcfRoot + "/Management/Management", this.currentUser))
                {
                    Torsalin.Common.Management.Property 
                        isdmLoginProperty = managementContext.GetProperty("ImportDataISDMService", "ISDMLoginFires"),
                        isdmPasswordProperty = managementContext.GetProperty("ImportDataISDMService", "ISDMPasswordFires");

                    // If either stored ISDM credential is empty, fire import is switched off in
                    // the subject tree and the reason is shown in errorBox; meteo imports stay
                    // available.
                    if (String.IsNullOrEmpty(isdmLoginProperty.Value.ToString()) || String.IsNullOrEmpty(isdmPasswordProperty.Value.ToString()))
                    {
                        this.errorBox.Text = "Импорт пожаров невозможен, т.к. не указан логин или пароль для доступа в систему ИСДМ-Рослесхоз.";
                        this.ctrSubjectsTree.EnabledDownloadFires = false;
                    }
                }
            }
            catch (UIException)
            {
                // UIException already carries a user-facing message, so it is passed on unchanged.
                throw;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);

                // Any other failure is logged first, then rethrown as a UIException that keeps
                // only the message text.
                throw new UIException(ex.Message);
            }
        }

        /// <summary>
        /// Перепроверить и включить по надобности галки метеоинформации и метеопрогноза
        /// </summary>
        private void RecheckAndReenableMeteoCheckboxes() // вызывается также при подписке на сообщение об изменении настроек в метеоразделе нсси
        {
            var disableMessage = "Для импорта {0} выберите" + Environment.NewLine + "в настройках метеоинформации автоматический способ ввода";
            // ManualInput enables both checkboxes, while MeteoInfoServer and DatabaseDriver
            // uncheck and disable them; any other value leaves their current state as it is.
            switch (MeteoAuto)
            {
                case (int)MeteoAutoType.ManualInput:
                    this.ctrSubjectsTree.ctrMeteoInfoChk.IsEnabled = true;
                    this.ctrSubjectsTree.ctrMeteoForecastChk.IsEnabled = true;
                    break;
                case (int)MeteoAutoType.MeteoInfoServer:
                    this.ctrSubjectsTree.ctrMeteoInfoChk.IsChecked = false;
                    this.ctrSubjectsTree.ctrMeteoInfoChk.IsEnabled = false;
                    this.ctrSubjectsTree.ctrMeteoForecastChk.IsChecked = false;
                    this.ctrSubjectsTree.ctrMeteoForecastChk.IsEnabled = false;
                    break;
                case (int)MeteoAutoType.DatabaseDriver:
                    this.ctrSubjectsTree.ctrMeteoInfoChk.IsChecked = false;
                    this.ctrSubjectsTree.ctrMeteoInfoChk.IsEnabled = false;
                    this.ctrSubjectsTree.ctrMeteoForecastChk.IsChecked = false;
                    this.ctrSubjectsTree.ctrMeteoForecastChk.IsEnabled = false;
                    break;
            }
            // The tooltip goes on the surrounding panel because a disabled WPF control shows no
            // tooltip by default; it is cleared whenever the checkbox is enabled.
            this.ctrSubjectsTree.ctrMeteoInfoSp.ToolTip = this.ctrSubjectsTree.ctrMeteoInfoChk.IsEnabled ? null : string.Format(disableMessage, "метеоинформации");
            this.ctrSubjectsTree.ctrMeteoForecastSp.ToolTip = this.ctrSubjectsTree.ctrMeteoForecastChk.IsEnabled ? null : string.Format(disableMessage, "метеопрогноза");
        }

        /// <summary>
        /// Обработчик нажатия кнопки "Выполнить"
        /// </summary>
        private void ctrImportBtn_Click()
        {
            try
            {
                // Clears the previous message first, so each validation failure below shows only
                // its own text.
                errorBox.Text = "";
                // Only the year is compared, so any range inside one calendar year passes, for
                // example 1 January to 31 December.
                if (this.BeginDate.Year != this.EndDate.Year)
                {
                    this.errorBox.Text = "Даты должны быть заданы в одном годовом интервале.";
                    return;
                }
                if (!this.DownloadFires && !this.DownloadMeteo && !this.DownloadMeteoForecast 
                    && !this.DownloadMeteostations && !this.DownloadLo1R1)
                {
                    this.errorBox.Text = "Не указан тип данных для импорта.";
                    return;
                }
                if (this.DownloadDetailFires)
                {
                    // The years already match, so the DayOfYear difference is the span in days: 1
                    // January to 8 January gives 7 and passes, 1 January to 9 January gives 8 and
                    // is rejected.
                    if (this.EndDate.DayOfYear - this.BeginDate.DayOfYear > 7)
                    {
                        this.errorBox.Text = "Для импорта детальной информации о пожарах выберите период времени не более недели.";
                        return;
                    }
                }

                string codesSubject = ctrSubjectsTree.GetImportData().Subjects;
                // коды выбранных субъектов и филиалов

                IClientContext ctx = RC.GetContext<Data.Galretia.Model.Old.YasenOldEntities>();

                // With no IPriravoAssociation registered, the request falls back to the Pushkino
                // branch type.
                IPriravoAssociation priravoAssociation = RC.Get<IPriravoAssociation>();
                PriravoBranchType systemType = PriravoBranchType.Pushkino;
                if (priravoAssociation != null)
                    systemType = priravoAssociation.BranchType;

                // Only the date part is sent, so the time of day picked in the filters is dropped.
                IsdmDownloadRequest impData = new IsdmDownloadRequest() { DateFrom = this.BeginDate.Date, DateTo = this.EndDate.Date,
                    SubjectsCodes = codesSubject, SystemType = systemType
                };
                if (this.DownloadMeteo)
                {
                    impData.IsMeteoData = true;
                }
                if (this.DownloadMeteoForecast)
                {
                    impData.IsMeteoForecastData = true;
                }
                if (this.DownloadFires)
                {
                    impData.IsFireData = true;
                    // Detail data is requested only together with fire data; DownloadDetailFires
                    // on its own adds nothing to the request.
                    if (this.DownloadDetailFires)
                    {
                        impData.IsFireDetailData = true;
                    }
                }
                if(this.DownloadMeteostations)
                {
                    impData.IsMeteostationsData = true;
                }
                if (this.DownloadLo1R1)
                {
                    impData.IsDownloadLo1R1 = true;
                }
                // The request is only queued here; its result is not awaited, and nothing reports
                // success to the user.
                ctx.SendMessage("MessageDrivenProcessingCenter.Yasen", 
                    nameof(ImportISDMDataControl), nameof(IsdmDownloadRequest),
                    impData);
            }
            catch (UIException ex)
            {
                // UIException messages are shown to the user, while other exceptions are logged
                // and get a generic error box instead.
                ModalMessageBox.MessageBox.Show("Ошибка при импорте данных из ИСДМ-Рослесхоз:\n\n" + ex.UIMessage, "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.MessageBox.Show("Неизвестная ошибка при импорте данных из ИСДМ-Рослесхоз", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void ctrCancelBtn_Click()
        {
            // With no handlers attached, raising the event would reach nobody, so the command does
            // nothing.
            if (this.number > 0)
            {
                var args = new RoutedEventArgs(ImportISDMDataControl.ClosingControlEvent, this);
                this.RaiseEvent(args);
            }
        }


        /// <summary>
        /// The data argument is ignored: any key equal to this type's full name counts as the same
        /// page, so only one such page matches per key.
        /// </summary>
        public override bool IsSameData(string key, object data)
        {
            if (key == null)
            {
                return false;
            }
            return string.Equals(key, this.GetType().FullName);
            
        }

        public override string GetPageTitle()
        {
            return "Импорт ИСДМ";
        }

        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
            // Empty or null notifications are ignored, and only the first entry in the collection
            // is examined.
            if (entities != null && entities.Count > 0)
            {
                // The model is replaced only when this key is present; otherwise the checkboxes
                // are rechecked against the model already held.
                if (entities.First().Adjustments.ContainsKey("CONSTMeteoAdjustmentNotification"))
                    meteoAdjustmentModel = entities.First().Adjustments["CONSTMeteoAdjustmentNotification"] as MeteoAdjustmentModel;
                // Invoke runs the update on the UI thread and waits for it, because the
                // notification may arrive on another thread and WPF controls can only be changed
                // from their own thread.
                Application.Current.Dispatcher.Invoke(RecheckAndReenableMeteoCheckboxes);
            }
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Raised by the IsForm1Lo1RVisible setter, and CallerMemberName supplies that
            // property's name automatically.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
