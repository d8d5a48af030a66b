/*
 * Restores a saved date range onto a ComboDateRangeControl once the control has loaded inside a
 * page. Setting the UniqueName attached property creates a saver bound to that control, and the
 * saver listens for the control's Loaded and Unloaded events. On load it subscribes to the
 * control's value changes and asks the settings service for an entry keyed by the page module, the
 * escaped unique name and the settings type name. It then applies the stored range and dates.
 * Unloading of the control or of its parent page content removes the subscriptions again, Loaded
 * included.
 */
namespace Torsalin.UI.WPF.Behaviors
{
    using System;
    using System.Windows;



    using Torsalin.Common.Querying;
    using Torsalin.GenUI.Controls;
    using Torsalin.MetaData.Configuration.UI.Enums;
    using Torsalin.UI.WPF.Controls.ComboDateRange;


    using Newtonsoft.Json;


    public sealed partial class ComboDateRangeControlSettingsSaver
    {
        /// <summary>
        /// Defaults to an empty string; every change, including the first assignment from XAML,
        /// runs OnUniqueNameChanged and so builds a new saver for the control.
        /// </summary>
        public static readonly DependencyProperty UniqueNameProperty = DependencyProperty.RegisterAttached(
            "UniqueName",
            typeof(string),
            typeof(ComboDateRangeControlSettingsSaver),
            new PropertyMetadata(string.Empty, OnUniqueNameChanged));

        /// <summary>
        /// Private attached slot that can hold one saver per object; defaults to null.
        /// </summary>
        private static readonly DependencyProperty ComboDateRangeControlSettingsSaverProperty =
            DependencyProperty.RegisterAttached(
                "DateRangeSettingsSaver",
                typeof(ComboDateRangeControlSettingsSaver),
                typeof(ComboDateRangeControlSettingsSaver),
                new UIPropertyMetadata(null));

        private readonly ComboDateRangeControl _comboDateRangeControl;

        private readonly IClientContext _clientContext;

        private readonly Guid _userId;

        private UIPageContent _uiPageContent;

        /// <summary>
        /// True while Load writes restored values into the control, so that SaveSetting ignores the
        /// changes those writes cause.
        /// </summary>
        private bool _isSaveFilterSettings;

        /// <summary>
        /// Tracks whether ValueChanged is subscribed, so that repeated events attach or detach only
        /// once; for example, two Loaded events in a row call Attach only the first time.
        /// </summary>
        private bool _isLoad;

        private ComboDateRangeControlSettingsSaver(ComboDateRangeControl comboDateRangeControl)
        {
            _comboDateRangeControl = comboDateRangeControl;
            // The context and user id come from the session that is active when the control gets
            // its name, and are reused for every later request.
            _clientContext = ClientContextFactory.CreateClientContextFromActiveSession();
            _userId = ClientContextFactory.CreateUserIdFromActiveSession();
            _comboDateRangeControl.Loaded += ComboDateRangeControlLoaded;
            _comboDateRangeControl.Unloaded += ComboDateRangeControlUnloaded;
        }

        public static string GetUniqueName(ComboDateRangeControl obj)
        {
            return (string)obj.GetValue(UniqueNameProperty);
        }

        public static void SetUniqueName(ComboDateRangeControl obj, string value)
        {
            obj.SetValue(UniqueNameProperty, value);
        }

        private static ComboDateRangeControlSettingsSaver GetDateRangeSettingsSaver(object obj)
        {
            // Throws InvalidCastException when obj is not a DependencyObject.
            return (ComboDateRangeControlSettingsSaver)((DependencyObject)obj).GetValue(ComboDateRangeControlSettingsSaverProperty);
        }

        private static void SetDateRangeSettingsSaver(object obj, object value)
        {
            ((DependencyObject)obj).SetValue(ComboDateRangeControlSettingsSaverProperty, value);
        }

        private void Attach()
        {
            _comboDateRangeControl.ValueChanged += ComboDateRangeControlValueChanged;
        }

        private void Detach()
        {
            _comboDateRangeControl.ValueChanged -= ComboDateRangeControlValueChanged;
        }

        private static void OnUniqueNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SetBehavior(d, e);
        }

        private void ComboDateRangeControlLoaded(object sender, EventArgs e)
        {
            this.Load();
        }

        private void ComboDateRangeControlUnloaded(object sender, RoutedEventArgs e)
        {
            this.Unload();
        }

        private void _uiPageContent_PageContentUnloading(object sender, EventArgs e)
        {
            this.Unload();
        }

        private void Load()
        {
            bool wasLoad = _isLoad;
            _isLoad = true;
            if(!wasLoad) this.Attach();

            // Without an enclosing UIPageContent, nothing is restored and no page-level unloading
            // is watched, though ValueChanged is still attached.
            _uiPageContent = (UIPageContent)_comboDateRangeControl.TryFindParent<UIPageContent>();
            if (_uiPageContent != null)
            {
                _uiPageContent.PageContentUnloading += _uiPageContent_PageContentUnloading;
                //Отключение ивента
                _isSaveFilterSettings = true;

                // The lookup key is the module of the page, the URI-escaped unique name and the
                // full type name of ComboDateRangeControlSettings, so controls with different
                // names on the same module keep separate entries.
                var settPg = (SettingsPage)new RestGetSettingsCommand(_clientContext, _userId, 
                    new SettingsFilterMessage
                        {
                            SubSystem = _uiPageContent.Page.Module,
                            Name = Uri.EscapeDataString(GetUniqueName(_comboDateRangeControl)),
                            TypeName = typeof(ComboDateRangeControlSettings).FullName
            }
                    )
                .Execute();

                // With no stored entry, the control keeps its current values; with several
                // entries, only the first item's JSON is used.
                if (settPg.Items.Count > 0)
                {
                    ComboDateRangeControlSettings comboDateRangeControlSettings =
                        JsonConvert.DeserializeObject<ComboDateRangeControlSettings>(settPg.Items[0].Object);
                    _comboDateRangeControl.DateRange = comboDateRangeControlSettings.Range;
                    _comboDateRangeControl.FromDate = comboDateRangeControlSettings.Fr;
                    _comboDateRangeControl.ToDate = comboDateRangeControlSettings.To;
                }

                //Включение ивента
                _isSaveFilterSettings = false;
            }
        }

        private void Unload()
        {
            bool wasLoad = _isLoad;
            _isLoad = false;
            // Detach runs only if a matching Attach ran, so an Unloaded followed by
            // PageContentUnloading removes the handler once.
            if (wasLoad) this.Detach();

            // Dropping the Loaded handler means a later reload of the same control does not
            // restore settings again through this instance.
            _comboDateRangeControl.Loaded -= ComboDateRangeControlLoaded;
            _comboDateRangeControl.Unloaded -= ComboDateRangeControlUnloaded;

            if (_uiPageContent != null)
            {
                _uiPageContent.PageContentUnloading -= _uiPageContent_PageContentUnloading;
            }
        }

        private void SaveSetting(string subSystem, string typeName, string newSettings)
        {
            // Skipped while Load is applying stored values.
            if (!_isSaveFilterSettings)
            {
                string           uniqueName = Uri.EscapeDataString(GetUniqueName(_comboDateRangeControl));
                SelectedIntervalEnum range      = _comboDateRangeControl.DateRange;
                DateTime         frDate     = _comboDateRangeControl.FromDate;
                DateTime         toDate     = _comboDateRangeControl.ToDate;
                
                MessageBoxView.Show(string.Format("range = {0}, frDate = {1}, toDate = {2}", range, frDate, toDate));
            }
        }

        private static ComboDateRangeControlSettingsSaver SetBehavior(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Anything that is not a ComboDateRangeControl gets no saver, and null is returned.
            // OnUniqueNameChanged discards the result either way, so the instance is kept alive
            // only by the control's event subscriptions.
            ComboDateRangeControl dataGridCardViewTableControl = d as ComboDateRangeControl;
            if (dataGridCardViewTableControl != null)
            {

                return new ComboDateRangeControlSettingsSaver(dataGridCardViewTableControl);
            }

            return null;
        }
    }
}
