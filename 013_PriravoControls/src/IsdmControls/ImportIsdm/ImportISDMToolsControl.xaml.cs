/*
 * Provides an administrator page that configures scheduled automatic import on a remote management
 * server. It reads the import service's schedule and per-data-type flags into the scheduler and
 * data sub-controls, then writes them back. On the first Loaded event, GetData resolves the
 * default subjects, authenticates with developer credentials if all three are set, and reads the
 * service properties through a ManagementContext. Save validates the UI, stores the local
 * adjustment through IAdjustmentSaver, writes the service properties and restarts the managed
 * service. A shared IsDirty flag is raised by change callbacks from both sub-controls and the
 * adjustment model, and is cleared only after a load or a complete save; a notification about the
 * weather adjustment re-evaluates the weather checkboxes and saves at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Media;
using System.Collections;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using Torsalin.GenUI.Controls;
using Torsalin.UI.Adjustment;


using Torsalin.ReferenceCollector;
using Torsalin.GenUI.Helper;
using Torsalin.Interfaces.Environment;
using Priravo.Common.Interfaces;

using Torsalin.Exceptions;
using Torsalin.Server.Management.Client;
using Torsalin.Environment;
using Priravo.Common.Model.Adjustments;
using System.Windows.Threading;
using Torsalin.Common.Management;
using Priravo.Common.Model;
using Torsalin.Common.Notification;
using Torsalin.Interfaces.Logging;
using Torsalin.Common.Scheduling;
using Torsalin.Common.Querying;

namespace Priravo.Controls.IsdmControls.ImportIsdm
{
    /// <summary>
    /// Компонент "Регулирование" для администратора
    /// </summary>
    public partial class ImportISDMToolsControl : PersistablePageContent, IAdjustmentControl, IEntityMonitorSubscriber<AdjustmentNotification>
    {
        #region Свойства

        /// <summary>
        /// Service and property names used on the management server; GetData and Save both look
        /// properties up by these names, so a change here must match the server's configuration.
        /// </summary>
        private const string isdmService = "ImportDataISDMService";
        private const string schedules = "Schedule";
        private const string subjectsCodes = "SubjectsCodes";
        /// <summary>
        /// Name passed to the ServiceManager operations that stop, save the configuration of, and
        /// restart the import service after a save.
        /// </summary>
        private const string isdmManager = "ISDMManagerImportService";
        private const string isdmDoAutoLoad = "DoAutoLoadAll";
        private const string isdmAutoLoadFires = "AutoLoadFires";
        private const string isdmAutoLoadDetailFires = "AutoLoadDetailFires";
        private const string isdmAutoLoadMeteo = "AutoLoadMeteo";
        private const string isdmAutoLoadMeteoForecast = "AutoLoadMeteoForecast";
        private const string isdmAutoLoadForm28 = "AutoLoadForm28";
        /// <summary>
        /// Server root; the default constructor fills it from the path manager, the overloaded
        /// constructors replace it, and GetData trims slashes from both ends before building the
        /// management endpoint.
        /// </summary>
        private string wcfRoot;
        /// <summary>
        /// When this and the password are both non-empty along with the root, GetData authenticates
        /// with them and replaces currentUser with the result.
        /// </summary>
        private string loginDeveloper;
        private string passwordDeveloper;
        /// <summary>
        /// Set after the first Loaded handling finishes; it stops a second Loaded from reloading
        /// server data, and lets the auto-load checkbox handler mark the page dirty only for user
        /// changes.
        /// </summary>
        private bool isLoadedData;
        /// <summary>
        /// Текущий пользователь
        /// </summary>
        private IUser currentUser;
        /// <summary>
        /// Регулирование ИСДМ
        /// </summary>
        private IsdmAdjustmentModel isdmAdjustment;
        /// <summary>
        /// Регулирование метеоинформации
        /// </summary>
        private MeteoAdjustmentModel meteoAdjustmentModel;
        /// <summary>
        /// Список субъектов по умолчанию
        /// </summary>
        public static readonly DependencyProperty DefaultSubjectsProperty =
            DependencyProperty.Register("DefaultSubjects", typeof(List<string>), typeof(ImportISDMToolsControl), new PropertyMetadata(null));
        /// <summary>
        /// Включен / отключен автоматический импорт (запуск сервиса ImportDataISDMService)
        /// </summary>
        public static readonly DependencyProperty EnabledAutoDownloadProperty =
            DependencyProperty.Register("EnabledAutoDownload", typeof(bool), typeof(ImportISDMToolsControl), new PropertyMetadata(true));
        /// <summary>
        /// Отображение ошибки
        /// </summary>
        public static readonly DependencyProperty VisibleErrorTxtProperty =
            DependencyProperty.Register("VisibleErrorTxt", typeof(Visibility), typeof(ImportISDMToolsControl), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// Заголовок элемента
        /// </summary>
        public override string GetPageTitle()
        {
            // Fixed title shown for the page.
            return "Автозагрузка ИСДМ";
        }

        /// <summary>
        /// Определяет, содержатся ли в сохраненных данных в ключе "ключ" данные "значение"
        /// </summary>
        public override bool IsSameData(string key, object data)
        {
            // A null key never matches.
            if (key == null) return false;

            // Matches only when the key is this type's full name; the data argument is ignored, so
            // every instance of this control matches the same key.
            return string.Equals(key, GetType().FullName);
        }

        /// <summary>
        /// Вызывается, когда страницу закрывают на кнопку CH. Аналогично DO
        /// </summary>
        public override void PageContentUnloaded()
        {
            // Detaches the handler the constructor attached, so the adjustment model no longer
            // marks this page dirty after it is closed.
            isdmAdjustment.PropertyChanged -= controls_OnDirtyChanged;
            base.PageContentUnloaded();
        }

        /// <summary>
        /// Explicit interface form: it runs the public Save and always returns null, so callers
        /// receive no dictionary of values.
        /// </summary>
        Dictionary<string, object> IAdjustmentControl.Save()
        {
            // Can throw UIException, because Save rethrows or wraps every failure as UIException.
            Save();
            return null;
        }

        /// <summary>
        /// Заголовок компонента
        /// </summary>
        public string Header
        {
            // Fixed header text shown for the component.
            get { return "ИСДМ-Рослесхоз"; }
        }

        /// <summary>
        /// Иконка для панели с закладками компонента
        /// </summary>
        public ImageSource Source
        {
            get
            {
                // A new resolver is built on every get, and the icon is resolved at size 24 each
                // time.
                var resolver = new WPFImageResolver("/Priravo.Controls;component/Images/");
                return resolver.Resolve("isdm.ico", 24);
            }
        }

        /// <summary>
        /// Доступность скроллирования содержимого компонента
        /// </summary>
        public bool IsScrollable
        {
            // Always false, so the host does not scroll this component's content.
            get { return false; }
        }

        /// <summary>
        /// Список субъектов по умолчанию
        /// </summary>
        public List<string> DefaultSubjects
        {
            // Filled once by GetData when still null; the setter is private, so outside code can
            // only read it.
            get { return (List<string>)GetValue(DefaultSubjectsProperty); }
            private set { SetValue(DefaultSubjectsProperty, value); }
        }

        /// <summary>
        /// Включен / отключен автоматический импорт (запуск сервиса ImportDataISDMService)
        /// </summary>
        public bool EnabledAutoDownload
        {
            get { return (bool)GetValue(EnabledAutoDownloadProperty); }
            set { SetValue(EnabledAutoDownloadProperty, value); }
        }

        /// <summary>
        /// Адресс сервера
        /// </summary>
        public string WcfRoot
        {
            get { return this.wcfRoot; }
            set { this.wcfRoot = value; }
        }

        /// <summary>
        /// Логин
        /// </summary>
        public string LoginDeveloper
        {
            get { return this.loginDeveloper; }
            set { this.loginDeveloper = value; }
        }

        /// <summary>
        /// Пароль
        /// </summary>
        public string PasswordDeveloper
        {
            get { return this.passwordDeveloper; }
            set { this.passwordDeveloper = value; }
        }

        /// <summary>
        /// Видимость кнопки "Сохранить"
        /// </summary>
        public bool VisibleSaveButton
        {
            // Write-only; the default constructor sets it to false, which collapses the save
            // button until a host sets it to true.
            set { ctrSaveBtn.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// Видимость окна с ошибкой
        /// </summary>
        public Visibility VisibleErrorTxt
        {
            get { return (Visibility)GetValue(VisibleErrorTxtProperty); }
            set { SetValue(VisibleErrorTxtProperty, value); }
        }

        /// <summary>
        /// Способ метеоинформации
        /// </summary>
        public int MeteoAuto => meteoAdjustmentModel.MeteoAuto;

        #endregion

        #region Конструкторы

        #region Конструктор для Developer/Програмное определение настроек соединения

        /// <summary>
        /// Инициализация программного определения настроек соединения
        /// </summary>
        /// <param name="wcfRoot"></param>
        /// <param name="login"></param>
        /// <param name="password"></param>
        public ImportISDMToolsControl(string wcfRoot, string login, string password)
            : this()
        {
            // Developer credentials are stored here and are only used later in GetData, not at
            // construction.
            this.wcfRoot = wcfRoot;
            this.loginDeveloper = login;
            this.passwordDeveloper = password;
        }

        #endregion

        #region Конструктор для взаимодействия с сервером

        /// <summary>
        /// Инициализация взаимодействия с сервером посредством Web-сервиса
        /// </summary>
        public ImportISDMToolsControl(string wcfRoot, IUser user)
            : this()
        {
            // The user given here replaces the one the default constructor resolved, because
            // this() runs before these assignments.
            this.wcfRoot = wcfRoot;
            this.currentUser = user;            
        }

        #endregion

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public ImportISDMToolsControl()
        {
            // The overloaded constructors run this constructor first and assign their own
            // arguments afterward, replacing whatever is resolved here.
            if (string.IsNullOrEmpty(wcfRoot))
            {
                wcfRoot = RC.GetUnsafe<IPathManager>().GetPath("uriWcfRoot");
            }
            
            if (currentUser == null)
            {
                currentUser = RC.Get<IUser>();
            }

            // Must run before any ctr* field is touched, since those controls are created by the
            // generated XAML code.
            InitializeComponent();

            // The save button starts hidden; hosts can show it through VisibleSaveButton.
            VisibleSaveButton = false;

            // GetData runs from Loaded instead of here, so creating the page does not contact the
            // server until it is shown.
            Loaded += ImportISDMToolsControl_Loaded;
            // Leaving the visual tree triggers Save, which contacts the server and can throw
            // UIException.
            Unloaded += ImportISDMToolsControl_UnLoaded;

            // Watches the scheduler's IsDirty dependency property through a descriptor, since it
            // is not raised as a regular event; any change, including a reset to false, calls the
            // shared handler.
            var dpd = DependencyPropertyDescriptor.FromProperty(ScheduleControl.IsDirtyProperty, typeof(ScheduleControl));
            dpd.AddValueChanged(ctrScheduler, controls_OnDirtyChanged);

            // Same watch for the subject and data selection control; the Loaded handler removes
            // and re-adds this one around the initial load.
            var dpdSS = DependencyPropertyDescriptor.FromProperty(SelectSubjectControl.IsDirtyProperty, typeof(SelectSubjectControl));
            dpdSS.AddValueChanged(ctrData, controls_OnDirtyChanged);

            // The local adjustment model is filled from IAdjustmentSaver and bound to the group
            // box, so its edits raise PropertyChanged and mark the page dirty.
            this.isdmAdjustment = new IsdmAdjustmentModel();
            RC.Get<IAdjustmentSaver>().Fill(this.isdmAdjustment);
            compateGrb.DataContext = this.isdmAdjustment;
            this.isdmAdjustment.PropertyChanged += controls_OnDirtyChanged;

            // Weather adjustment copy whose MeteoAuto decides whether the weather checkboxes can
            // be used; Notify replaces it when the adjustment changes.
            meteoAdjustmentModel = new MeteoAdjustmentModel();
            RC.Get<IAdjustmentSaver>().Fill(meteoAdjustmentModel);

            //подписываемся на изменения регулирования метеоинформации
            RC.Get<IEntityMonitor>().Subscribe(this);

            //проверяем чекбоксы метеоинформации/метеопрогноза и разрешаем/запрещаем
            RecheckAndReenableMeteoCheckboxes();
        }

        #endregion

        /// <summary>
        /// Участки вкладки Администрирование, и общие настройки импорта отметили как dirty
        /// </summary>
        private void controls_OnDirtyChanged(object sender, EventArgs e)
        {
            // Shared by the descriptor callbacks and PropertyChanged; it only ever sets the flag,
            // and clearing happens in ResetIsDirty.
            IsDirty = true;
        }

        /// <summary>
        /// Список субъектов из настроек видеостены
        /// </summary>
        /// <returns></returns>
        private List<string> GetCurrentSubjects()
        {
            // Returns the association's own subject code when it has one; otherwise it lists every
            // subject of the association's district, or an empty list if no client context is
            // available.
            var result = new List<string>();
            IPriravoAssociation assotiationInfo = RC.Get<IPriravoAssociation>();
            if (string.IsNullOrEmpty(assotiationInfo.SubjectCode))
            {
                IClientContext context = RC.Get<IClientContext>();
                if (context != null)
                {
                    // Loads territories with their district included and keeps those whose trimmed
                    // district code equals the association's district code; the code with
                    // surrounding spaces would otherwise fail the comparison.
                    var feds = context.GetList<Data.Galretia.Model.Old.Ter>(
                        q => q.Include("Okrug").Where(a => a.Okrug.cod.Trim() == assotiationInfo.OkrugCode));
                    if (feds != null && feds.Count > 0)
                    {
                        foreach (var subject in feds)
                        {
                            // Subject codes are trimmed before being added, matching the trimmed
                            // comparison above.
                            result.Add(subject.ter1.Trim());
                        }
                    }
                }
            }
            else
            {
                result.Add(assotiationInfo.SubjectCode);
            }
            return result;
        }

        /// <summary>
        /// Вызывается один раз при создании экземпляра. Если грузится много данных – 
        /// нужно обратить внимание – формы часто создаются заранее, и грузят данные в момент 
        /// когда их показывать не нужно.
        /// И имеет смысл вызывать загрузку данных из Loaded
        /// </summary>
        private void ImportISDMToolsControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the page is re-shown; after the first load the server is
            // not queried again.
            if (isLoadedData)
            {
                return;
            }

            // The data control's dirty callback is detached while values are pushed into it, so
            // loading does not look like a user edit; it is reattached only after the flags are
            // reset.
            var dpd = DependencyPropertyDescriptor.FromProperty(SelectSubjectControl.IsDirtyProperty, typeof(SelectSubjectControl));
            dpd.RemoveValueChanged(ctrData, controls_OnDirtyChanged);

            GetData();
            // Runs after GetData so the scheduler change raised by SetSchedule is cleared as well.
            ResetIsDirty();

            dpd.AddValueChanged(ctrData, controls_OnDirtyChanged);

            // Not reached if GetData throws, so the next Loaded tries again.
            isLoadedData = true;
        }

        /// <summary>
        /// При выгрузке сохранить настройки
        /// </summary>
        private void ImportISDMToolsControl_UnLoaded(object sender, RoutedEventArgs e)
        {
            // Any error from Save escapes this handler as UIException.
            Save();
        }

        /// <summary>
        /// Сбросить IsDirty
        /// </summary>
        private void ResetIsDirty()
        {
            // Clearing each child flag raises its value-changed callback, which sets IsDirty to
            // true through the shared handler.
            ctrScheduler.IsDirty = false;
            ctrData.IsDirty = false;
            // Must come last, because the two resets above can raise the page flag again through
            // their callbacks.
            IsDirty = false;
        }

        /// <summary>
        /// Заполняет данные из сервиса
        /// </summary>
        private void GetData()
        {
            // Skips all server and service lookups when the control is shown in the designer.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            try
            {
                // Default subjects are resolved only once; later calls keep the first list.
                if (DefaultSubjects == null)
                {
                    DefaultSubjects = GetCurrentSubjects();
                }

                // Используеться при программном соединении, например при использ. Priravo.Controls(+TorsalinViales.UI.Controls) в WindowsFormsHost
                if (!string.IsNullOrEmpty(this.wcfRoot) && !string.IsNullOrEmpty(this.loginDeveloper) && !string.IsNullOrEmpty(this.passwordDeveloper))
                {
                    // With developer credentials, a short-lived authentication channel is opened
                    // and disposed here; its result replaces currentUser.
                    using (var sr = new ManagementAuthentication(this.wcfRoot))
                    {
                        sr.Open();
                        this.currentUser = sr.Authenticate(this.loginDeveloper, this.passwordDeveloper);
                    }
                }

                // Without a user or a root, the error text is shown and the method returns without
                // throwing, leaving the sub-controls at their defaults.
                if (currentUser == null || string.IsNullOrEmpty(wcfRoot))
                {
                    ctrErrorTxt.Text = "Не указаны данные для доступа к серверу.";
                    VisibleErrorTxt = Visibility.Visible;
                    return;
                }
                else
                {
                    VisibleErrorTxt = Visibility.Collapsed;
                }

                wcfRoot = wcfRoot.Trim('/');
                // Получение состояния сервиса
                using (ManagementContext mServer = new ManagementContext(wcfRoot + @"/Management/Management", currentUser))
                {
                    Property schedulesProp = mServer.GetProperty(isdmService, schedules);
                    Property doAutoLoad = mServer.GetProperty(isdmService, isdmDoAutoLoad);
                    Property isdmAutoLoadFiresProp = mServer.GetProperty(isdmService, isdmAutoLoadFires);
                    Property isdmAutoLoadDetailFiresProp = mServer.GetProperty(isdmService, isdmAutoLoadDetailFires);
                    Property isdmAutoLoadMeteoProp = mServer.GetProperty(isdmService, isdmAutoLoadMeteo);
                    Property isdmAutoLoadMeteoForecastProp = mServer.GetProperty(isdmService, isdmAutoLoadMeteoForecast);

                    // All six properties are read before any control is updated; a null property
                    // or value throws here and is reported through the general catch below.
                    ctrScheduler.SetSchedule(schedulesProp.Value.ToString());
                    bool result;
                    // bool.TryParse is case-insensitive, so "True" and "true" both give true; any
                    // other text, such as "1", falls back to false instead of failing.
                    if (!bool.TryParse(doAutoLoad.Value.ToString(), out result))
                    {
                        result = false;
                    }
                    EnabledAutoDownload = result;

                    if (!bool.TryParse(isdmAutoLoadFiresProp.Value.ToString(), out result))
                    {
                        result = false;
                    }
                    ctrData.DownloadFires = result;

                    if (!bool.TryParse(isdmAutoLoadDetailFiresProp.Value.ToString(), out result))
                    {
                        result = false;
                    }
                    ctrData.DownloadDetailFires = result;

                    if (!bool.TryParse(isdmAutoLoadMeteoProp.Value.ToString(), out result))
                    {
                        result = false;
                    }
                    ctrData.DownloadMeteo = result;

                    if (!bool.TryParse(isdmAutoLoadMeteoForecastProp.Value.ToString(), out result))
                    {
                        result = false;
                    }
                    ctrData.DownloadMeteoForecast = result;
                }
            }
            catch (UIException)
            {
                // UIException passes through unchanged, so its message is not wrapped twice.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is logged and rethrown as UIException carrying only the
                // original message.
                RC.Get<ILog>().Error(ex, true);
                throw new UIException(ex.Message);
            }
        }

        /// <summary>
        /// Получить из контрола максимум данных в строковом представлении
        /// </summary>
        public string GetSchedulesString()
        {
            // Delegates to the scheduler; Save sends this string as the server's schedule value,
            // and an empty result makes Save throw while auto-load is checked.
            return ctrScheduler.GetSheduleString();
        }

        /// <summary>
        /// Получить из контрола максимум данных в объектном представлении
        /// </summary>
        public List<Torsalin.Common.Scheduling.ISchedule> GetSchedulesObject()
        {
            // Returns the scheduler's schedule as objects rather than the string form that Save
            // writes.
            return ctrScheduler.GetSheduleObject();
        }

        /// <summary>
        /// Сохранить все в сервис
        /// </summary>        
        public void Save()
        {
            try
            {
                string schedules;
                SubjectsData subjectsCodes;
                if (ctrDoAutoLoadChk.IsChecked!=null && ctrDoAutoLoadChk.IsChecked.Value)
                {
                    string errMsg = string.Empty;

                    // True when none of the seven weekday checkboxes is checked; a null IsChecked
                    // counts as unchecked.
                    if (!(ctrScheduler.ctrSundayChk.IsChecked != null && ctrScheduler.ctrSundayChk.IsChecked.Value) &&
                        !(ctrScheduler.ctrMondayChk.IsChecked != null && ctrScheduler.ctrMondayChk.IsChecked.Value) &&
                        !(ctrScheduler.ctrTuesdayChk.IsChecked != null && ctrScheduler.ctrTuesdayChk.IsChecked.Value) &&
                        !(ctrScheduler.ctrFridayChk.IsChecked != null && ctrScheduler.ctrFridayChk.IsChecked.Value) &&
                        !(ctrScheduler.ctrThursdayChk.IsChecked != null && ctrScheduler.ctrThursdayChk.IsChecked.Value) &&
                        !(ctrScheduler.ctrWednesdayChk.IsChecked != null && ctrScheduler.ctrWednesdayChk.IsChecked.Value) &&
                        !(ctrScheduler.ctrSaturdayChk.IsChecked != null && ctrScheduler.ctrSaturdayChk.IsChecked.Value))
                    {
                        errMsg = string.Format("Нет выбранных дней в \"Расписании автозагрузки\"{0}", Environment.NewLine);
                    }

                    // At least one of these three data checkboxes must be checked while auto-load
                    // is on.
                    if (!((ctrData.ctrBigFairChk.IsChecked != null && ctrData.ctrBigFairChk.IsChecked.Value)
                        || (ctrData.ctrMeteoForecastChk.IsChecked != null && ctrData.ctrMeteoForecastChk.IsChecked.Value)
                        || (ctrData.ctrMeteoInfoChk.IsChecked != null && ctrData.ctrMeteoInfoChk.IsChecked.Value)))
                    {
                        errMsg = string.Format("{0}Выберите данные для атозагрузки{1}", errMsg, Environment.NewLine);
                    }
                    
                    // Any() on a string is true when it has at least one character, so this fires
                    // when either message was added.
                    if (errMsg.Any())
                    {
                        // Drops the trailing Environment.NewLine that every message ends with, for
                        // example "A\r\nB\r\n" becomes "A\r\nB", then returns without throwing and
                        // without saving anything.
                        this.ctrErr.Text = errMsg.Remove(errMsg.Length - 2, 2);
                        return;
                    }
                }
                // The local adjustment is saved before the server access check, so it is kept even
                // when the steps below throw.
                RC.Get<IAdjustmentSaver>().Save(isdmAdjustment);

                // Clears any earlier validation text once the checks above have passed.
                this.ctrErr.Text = null;
                if (currentUser == null || string.IsNullOrEmpty(wcfRoot))
                {
                    ctrErrorTxt.Text = "Не указаны данные для доступа к серверу.";
                    VisibleErrorTxt = Visibility.Visible;
                    throw new UIException("Не указаны данные для доступа к серверу.");
                }
                else
                {
                    // Schedule and subject data are collected even when auto-load is off, because
                    // they are written to the server in both cases.
                    schedules = GetSchedulesString();
                    subjectsCodes = ctrData.GetImportData();

                    if (ctrDoAutoLoadChk.IsChecked != null && ctrDoAutoLoadChk.IsChecked.Value)
                    {
                        if (ctrData.ctrBigFairChk.IsChecked == false
                            && ctrData.ctrMeteoInfoChk.IsChecked == false
                            && ctrData.ctrMeteoForecastChk.IsChecked == false)
                        {
                            ctrDoAutoLoadChk.IsChecked = false;
                            this.EnabledAutoDownload = false;
                        }
                        // These two checks run only while auto-load is checked; with auto-load
                        // off, an empty schedule or subject list is still written.
                        if (string.IsNullOrEmpty(schedules))
                        {
                            ctrErrorTxt.Text = "Не задано расписание для автозагрузки.";
                            VisibleErrorTxt = Visibility.Visible;
                            throw new UIException("Не задано расписание для автозагрузки.");
                        }
                        // Shows the error text and throws, so nothing is written to the server and
                        // the page stays dirty.
                        if (string.IsNullOrEmpty(subjectsCodes.Subjects))
                        {
                            ctrErrorTxt.Text = "Не заданы субъекты.";
                            VisibleErrorTxt = Visibility.Visible;
                            throw new UIException("Не заданы субъекты.");
                        }
                    }

                    // Hides any earlier error text before the server write.
                    VisibleErrorTxt = Visibility.Collapsed;
                    using (ManagementContext mServer = new ManagementContext(wcfRoot + @"/Management/Management", currentUser))
                    {
                        // A null subject list is sent as an empty string.
                        string str = subjectsCodes.Subjects ?? string.Empty;

                        // Each property is read only for its Name; new Property objects then carry
                        // the values taken from the controls.
                        Property schedulesProp = mServer.GetProperty(isdmService, ImportISDMToolsControl.schedules);
                        Property subjectsCodesProp = mServer.GetProperty(isdmService, ImportISDMToolsControl.subjectsCodes);
                        Property enabledAutoDownloadProp = mServer.GetProperty(isdmService, ImportISDMToolsControl.isdmDoAutoLoad);
                        Property downloadFires = mServer.GetProperty(isdmService, isdmAutoLoadFires);
                        Property downloadDetailFires = mServer.GetProperty(isdmService, isdmAutoLoadDetailFires);

                        schedulesProp = new Property(schedulesProp.Name, schedules);
                        subjectsCodesProp = new Property(subjectsCodesProp.Name, str);
                        enabledAutoDownloadProp = new Property(enabledAutoDownloadProp.Name, this.EnabledAutoDownload);
                        downloadFires = new Property(downloadFires.Name, ctrData.DownloadFires);
                        downloadDetailFires = new Property(downloadDetailFires.Name, ctrData.DownloadDetailFires);

                        // Установка расписания для  работы сервера
                        mServer.SetProperty(isdmService, schedulesProp);
                        // Subjects, the auto-load switch and the two fire flags follow the
                        // schedule in this order; the weather flags are written by
                        // SetMeteoProperties afterward.
                        mServer.SetProperty(isdmService, subjectsCodesProp);
                        mServer.SetProperty(isdmService, enabledAutoDownloadProp);
                        mServer.SetProperty(isdmService, downloadFires);
                        mServer.SetProperty(isdmService, downloadDetailFires);

                        // Установка параметров метеоинформации
                        this.SetMeteoProperties(mServer);

                        // Runs only after every property, including the weather flags, has been
                        // set on the server.
                        ServiceManagerInvokes(mServer);
                        // Reached only when every server call succeeded; any exception skips it
                        // and leaves the page dirty.
                        ResetIsDirty();
                    }
                }
            }
            catch (UIException)
            {
                // UIException from the checks above reaches the caller unchanged.
                throw;
            }
            catch (Exception ex)
            {
                // Other failures, such as connection errors, are logged and rethrown as
                // UIException with the original message.
                RC.Get<ILog>().Error(ex, true);
                throw new UIException(ex.Message);
            }
        }

        /// <summary>
        /// Протокольные вызовы в менеджере сервисов
        /// </summary>
        /// <param name="mServer"></param>
        private static void ServiceManagerInvokes(ManagementContext mServer)
        {
            // Stop, save the configuration, then start again, in that order; a failure in any call
            // throws before the later ones run.
            mServer.InvokeOperation("ServiceManager", "Stop", new object[] { isdmManager, true });
            mServer.InvokeOperation("ServiceManager", "SaveServiceConfig", new object[] { isdmManager });
            mServer.InvokeOperation("ServiceManager", "Start", new object[] { isdmManager, true });
        }

        /// <summary>
        /// Установка параметров метеоинформации автозагрузки
        /// </summary>
        /// <param name="mServer"></param>
        private void SetMeteoProperties (ManagementContext mServer)
        {
            // As in Save, the properties are read only for their names; the values come from the
            // data control, which RecheckAndReenableMeteoCheckboxes forces to false when weather
            // loading is not allowed.
            Property isdmAutoLoadMeteoProp = mServer.GetProperty(isdmService, isdmAutoLoadMeteo);
            Property isdmAutoLoadMeteoForecastProp = mServer.GetProperty(isdmService, isdmAutoLoadMeteoForecast);

            isdmAutoLoadMeteoProp = new Property(isdmAutoLoadMeteoProp.Name, ctrData.DownloadMeteo);
            isdmAutoLoadMeteoForecastProp = new Property(isdmAutoLoadMeteoForecastProp.Name, ctrData.DownloadMeteoForecast);

            mServer.SetProperty(isdmService, isdmAutoLoadMeteoProp);
            mServer.SetProperty(isdmService, isdmAutoLoadMeteoForecastProp);
        }

        /// <summary>
        /// Кнопка обновления настроек
        /// </summary>
        private void ctrSaveBtn_Click(object sender, RoutedEventArgs e)
        {
            // Same path as every other save, including the validation that can return early with
            // only an error text shown.
            Save();
        }

        //при проверке/снятии галки на автозагрузке проверяем чекбоксы метеоинформации/метеопрогноза и разрешаем/запрещаем
        private void ctrDoAutoLoadChk_Checked(object sender, RoutedEventArgs e)
        {
            // Before the first load finishes, checkbox changes come from initialization, not the
            // user, so they do not mark the page dirty.
            if (isLoadedData)
            {
                IsDirty = true;
            }

            // Guards the case where the event is raised before the data control exists.
            if (ctrData != null)
                RecheckAndReenableMeteoCheckboxes();
        }

        //проверяем чекбоксы метеоинформации/метеопрогноза и разрешаем/запрещаем
        private void RecheckAndReenableMeteoCheckboxes()
        {
            // Deferred through the dispatcher, so it runs after the current UI work, such as the
            // constructor or a checkbox event, has finished.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                //если способ ввода неавтоматический  (метеоинформация / метеопрогноз)         
                //убираем вседа чекбоксы и отключаем указанные компоненты          
                if (MeteoAuto != 0 || ctrDoAutoLoadChk.IsChecked != true)
                {
                    // Weather loading is cleared and locked when the weather input mode is not
                    // automatic (MeteoAuto other than 0) or auto-load is not checked; for example,
                    // MeteoAuto 1 with auto-load on disables both.
                    ctrData.DownloadMeteo = false;
                    ctrData.DownloadMeteoForecast = false;
                    ctrData.ctrMeteoInfoChk.IsEnabled = false;
                    ctrData.ctrMeteoForecastChk.IsEnabled = false;
                }
                else
                {
                    // With MeteoAuto 0 and auto-load checked, both checkboxes are enabled but keep
                    // their current values.
                    ctrData.ctrMeteoInfoChk.IsEnabled = true;
                    ctrData.ctrMeteoForecastChk.IsEnabled = true;
                }

                // A disabled checkbox gets a hint that points to the weather settings.
                ctrData.ctrMeteoInfoSp.ToolTip = !ctrData.ctrMeteoInfoChk.IsEnabled ?
                        string.Format("Для автозагрузки {0} выберите\nв настройках метеоинформации автоматический способ ввода",
                        "метеоинформации") : null;
                ctrData.ctrMeteoForecastSp.ToolTip = !ctrData.ctrMeteoForecastChk.IsEnabled ?
                        string.Format("Для автозагрузки {0} выберите\nв настройках метеоинформации автоматический способ ввода",
                        "метеопрогноза") : null;

                // With auto-load unchecked, the hints are removed, so they only appear when
                // auto-load is on but the weather input mode is not automatic.
                if (ctrDoAutoLoadChk.IsChecked != true)
                {
                    ctrData.ctrMeteoInfoSp.ToolTip = null;
                    ctrData.ctrMeteoForecastSp.ToolTip = null;
                }                          
            }));
        }

        /// <summary>
        /// Called by the entity monitor the constructor subscribed to; only the first entity in the
        /// collection is examined.
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
            // Reacts only when the first entity's adjustments contain the weather adjustment key;
            // other notifications are ignored.
            if (entities != null &&
                entities.Count > 0 &&
                entities.First().Adjustments.ContainsKey(nameof(MeteoAdjustmentModel.CONSTMeteoAdjustmentNotification)))
            {
                //обновляем способ метеоинформации
                meteoAdjustmentModel = entities.First().Adjustments[nameof(MeteoAdjustmentModel.CONSTMeteoAdjustmentNotification)] as MeteoAdjustmentModel;

                //проверяем и при необходимости отключаем чекбоксы метеоинформации / метеопрогноза
                RecheckAndReenableMeteoCheckboxes();

                // A change to weather adjustment forces an immediate save and service restart. Save
                // runs on the UI thread, queued after the recheck, so it reads the updated checkboxes.
                Dispatcher.Invoke(new Action(() => Save()), DispatcherPriority.Normal);
            }
        }
    }

    /// <summary>
    /// Chooses Auto scrolling only for a height of at most 450 and a row size below 20; for
    /// example, height 300 and row 15 give Auto, while row 25 or height 500 give Disabled.
    /// </summary>
    class RowHeightToScrollBarVisible : IMultiValueConverter
    {
        /// <summary>
        /// Expects two boxed doubles, the row size first and the height second; other types fail
        /// the casts below.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // With no values, scrolling stays disabled.
            if (values == null) return ScrollBarVisibility.Disabled;

            var rowSize = (double)values[0];
            var actualHeight = (double)values[1];
            // Heights above 450 always disable scrolling, whatever the row size.
            if (actualHeight > 450)
            {
                return ScrollBarVisibility.Disabled;
            }
            else if (rowSize < 20) return ScrollBarVisibility.Auto;
            else return ScrollBarVisibility.Disabled;
        }

        /// <summary>
        /// Always returns null, so values are never converted back from the target.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
