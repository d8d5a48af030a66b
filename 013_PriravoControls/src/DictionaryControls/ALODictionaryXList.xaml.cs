/*
 * Code-behind for the ALO list page. It uses the view model declared as a markup resource and
 * routes that view model's dirty flag into the page and an entity monitor. It forwards cell
 * double-clicks to the view model's command and offers commands that capture or restore the data
 * grid's user settings. Saving the page needs the view model's save to succeed before the base
 * save runs. Settings are loaded from an XML file named after the grid, in a Settings folder under
 * the current directory.
 */
#region

using System;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Priravo.Controls.DictionaryControls.ViewModels;
using Data.Galretia.Model.Old;
using Torsalin.Common.Notification;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Xceed.Wpf.DataGrid;
using Xceed.Wpf.DataGrid.Settings;

#endregion

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    ///     Interaction logic for ALODictionaryXList.xaml
    /// </summary>
    public partial class ALODictionaryXList
    {
        #region Fields

        /// <summary>
        /// This is the same instance as the "viewModel" resource in the markup, fetched once in the
        /// constructor.
        /// </summary>
        private ALOMasterViewModel viewModel;
        private ICommand saveSettingsCommand;
        private ICommand loadSettingsCommand;

        #endregion //Fields


        #region Constructors

        /// <summary>
        ///     Constructor
        /// </summary>
        public ALODictionaryXList()
        {
            this.InitializeComponent();
            // The as-cast yields null for a resource of another type, so the next line relies on
            // the markup declaring an ALOMasterViewModel under this key.
            this.viewModel = this.FindResource("viewModel") as ALOMasterViewModel;
            // Hands the view model a callback, so its dirty-state changes reach the page's IsDirty
            // and the entity monitor.
            this.viewModel.ChangeIsDirty = this.ChangeIsDirty;
        }

        #endregion //Constructors

        #region IPersistable Members

        /// <summary>
        ///     Сохранение вкладки и модели представлений.
        /// </summary>
        public override bool Save()
        {
            // The && short-circuits: if the view model's save returns false, base.Save is skipped
            // and the page reports failure.
            return ((IPersistable) this.viewModel).Save() && base.Save();
        }
        #endregion //IPersistable Members

        #region Вспомогательные методы

        /// <summary>
        ///     Изменить статус реедактирования.
        /// </summary>
        /// <param name="value">IsDirty from ViewModel.</param>
        private void ChangeIsDirty(bool value)
        {
            try
            {
                this.IsDirty = value;
                // The monitor is looked up on every change. When one is registered, it is told
                // this page was refreshed.
                IEntityMonitor monitor = RC.Get<IEntityMonitor>();
                if (monitor != null)
                {
                    monitor.Notify<IPersistable>(EntityMonitorEvent.Refreshed, this);
                }
            }
            catch
            {
                // If the notification fails, the page keeps the requested dirty state, so pending
                // edits stay marked.
                this.IsDirty = value;
            }
        }
        #endregion //Вспомогательные методы


        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The resource is looked up again by key; it resolves to the same object as the
            // viewModel field.
            var viewModel = (ALOMasterViewModel)this.FindResource("viewModel");
            var dataGridDoubleClickCommand = viewModel.DataGridDoubleClickCommand;
            // Checked first, so a double-click while the command is disabled does nothing.
            if (dataGridDoubleClickCommand.CanExecute(null))
            {
                dataGridDoubleClickCommand.Execute(null);
            }
        }

        #region Команды

        /// <summary>
        ///     Команда сохранения пользовательских настроек.
        /// </summary>
        public ICommand SaveSettingsCommand
        {
            get
            {
                if (this.saveSettingsCommand == null)
                {
                    this.saveSettingsCommand = new RelayCommand(this.SaveSettings);
                }

                return this.saveSettingsCommand;
            }
        }

        /// <summary>
        ///     Команда загрузки пользовательских настроек.
        /// </summary>
        public ICommand LoadSettingsCommand
        {
            get
            {
                if (this.loadSettingsCommand == null)
                {
                    this.loadSettingsCommand = new RelayCommand(this.LoadSettings);
                }

                return this.loadSettingsCommand;
            }
        }

        #endregion //Команды

        #region Обработчики команд

        private SettingsRepository settings
        {
            get { return this.GetSettingsRepository(); }
            set { this.SetSettingsRepository(value); }
        }

        private SettingsRepository GetSettingsRepository()
        {
            var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof (SettingsRepository));

            // Returns null when the application has no Default.xml resource. Otherwise the
            // resource stream is opened a second time for deserialization.
            if (Application.GetResourceStream(new Uri("pack://application:,,,/Default.xml")) == null)
            {
                return null;
            }


            SettingsRepository result =
                xmlSerializer.Deserialize(Application.GetResourceStream(new Uri("pack://application:,,,/Default.xml")).Stream)
                as SettingsRepository;

            return result;
        }

        private void SetSettingsRepository(SettingsRepository settings)
        {
            this.settings = settings;
        }

        private UserSettings GetUserSettings()
        {
            // Combines six of the grid's setting kinds into one flag value.
            var userSettings = UserSettings.ColumnWidths | UserSettings.ColumnVisibilities |
                               UserSettings.ColumnPositions | UserSettings.FixedColumnCount |
                               UserSettings.GroupDescriptions |
                               UserSettings.SortDescriptions;
            return userSettings;
        }

        private string GetPath()
        {
            // The path is relative to the process's current directory, and the Settings folder is
            // created on first use.
            string path = Directory.GetCurrentDirectory() + "\\Settings";

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // The grid's Name comes from its x:Name, so the result is the current directory plus
            // \Settings\ctrDataGrid.xml.
            return path + "\\" + this.ctrDataGrid.Name + ".xml";
        }

        /// <summary>
        ///     Метод для сохранения пользовательских настроек.
        /// </summary>
        private void SaveSettings()
        {
            var settings = new SettingsRepository();
            // Captures every user setting of the grid, writes it to an XML string with
            // XmlSerializer, then reads that string back into a new repository object held in the
            // local variable.
            this.ctrDataGrid.SaveUserSettings(settings, UserSettings.All);

            var serializer = new System.Xml.Serialization.XmlSerializer(typeof (SettingsRepository));
            string text;
            using (var sw = new StringWriter())
            {
                serializer.Serialize(sw, settings);
                text = sw.ToString();
            }

            settings = null;

            using (var txt = new StringReader(text))
            {
                var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof (SettingsRepository));

                settings = xmlSerializer.Deserialize(txt) as SettingsRepository;
            }
        }

        /// <summary>
        ///     Метод для загрузки пользовательских настроек.
        /// </summary>
        private void LoadSettings()
        {
            SettingsRepository settings;
            string path = GetPath();
            // FileMode.Open throws if the file is missing, so a missing file is skipped first.
            if (!File.Exists(path))
            {
                return;
            }

            using (var file = new FileStream(path, FileMode.Open))
            {
                var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof (SettingsRepository));

                // Malformed XML makes Deserialize throw, and nothing here catches it.
                settings = xmlSerializer.Deserialize(file) as SettingsRepository;
            }

            // Applied after the file stream is closed. Every setting kind is restored, not only
            // the subset built by GetUserSettings.
            this.ctrDataGrid.LoadUserSettings(settings, UserSettings.All);
        }
        #endregion //Обработчики команд

        private void DataGridCollectionViewSource_Filter_1(object sender, FilterEventArgs e)
        {
        }
    }
}
