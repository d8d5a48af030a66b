/*
 * Backs a backup-management screen. It builds one DataSourceArchiveModel per data source from the
 * management context's registered instances and from names listed in a per-domain .properties
 * file. Commands create, restore, remove and list backup files and open a backup folder. Three
 * server subscriptions route progress messages to the matching model, re-check errors after a save
 * and forward migration logs through OnMigrationsCompleted. Save writes each model's archive
 * settings through the entity data mapper, and only when no model reports errors does it store the
 * selected data source, commit and regenerate data source files. SelectedDataSource names the data
 * source that restore, remove, refresh and open-folder act on, while
 * SelectedDataSourceArchiveModel supplies the chosen files, and the two are stored separately.
 */
namespace Torsalin.Forms.DatabaseBackup.Model
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using Torsalin.Common.Data;
    using Torsalin.Common.DataBase;
    using Torsalin.Common.Querying;
    using Torsalin.GenUI.Interfaces;
    using Torsalin.UI.MVVM;
    using Torsalin.Server.Management.Client;
    using System.ComponentModel;

    public partial class DatabaseBackupViewModel : ViewModelBase, IPersistable, IContextListener
    {
        /// <summary>
        /// Raised from the "migrationsCompleted" subscription with the migrationsLog attribute of
        /// the update's Log element, or null when no Log element is present.
        /// </summary>
        public event Action<string> OnMigrationsCompleted;

        /// <summary>
        /// Names returned by GetRegisteredInstances, copied into a new list; the first one becomes
        /// SelectedDataSource.
        /// </summary>
        public IList<string> DataSources { get; private set; }
        /// <summary>
        /// One model per data source, holding its server settings, its archive setting row and its
        /// backup file list; subscription handlers look models up here by DataSourceName.
        /// </summary>
        public IList<DataSourceArchiveModel> DsArchiveModelList { get; private set; }

        private DataSourceArchiveModel selectedDataSourceArchiveModel;
        /// <summary>
        /// Setter only stores the value and raises no change notification; RestoreBackup and
        /// RemoveBackup read the chosen files from this model's SelectedItems.
        /// </summary>
        public DataSourceArchiveModel SelectedDataSourceArchiveModel
        {
            get
            {
                return this.selectedDataSourceArchiveModel;
            }
            set
            {
                this.selectedDataSourceArchiveModel = value;
            }
        }

        /// <summary>
        /// Key used by restore, remove, refresh, open-folder and the final save step; it is not
        /// updated when SelectedDataSourceArchiveModel changes.
        /// </summary>
        public string SelectedDataSource
        {
            get { return selectedDataSource; }
            set { selectedDataSource = value; }
        }

        private string _infText;
        private bool _isWait;
        private bool isDirty;

        public string InfoText
        {
            get { return _infText; }
            set
            {
                _infText = value;
            }
        }

        /// <summary>
        /// Save sets this to false when it starts and back to true on every exit path; the
        /// saveDataSource handler also sets it to true.
        /// </summary>
        public bool IsWait
        {
            get { return _isWait; }
            set
            {
                _isWait = value;
            }
        }

        /// <summary>
        /// Filled by DataGridSelectionChanged; once non-null it makes RemoveBackupCommand
        /// executable.
        /// </summary>
        public IList<ArchiveFileInfo> SelectedArchiveFileInfo { get; private set; }

        #region Commands

        private RelayCommand removeBackupCommand;
        private RelayCommand createNewBackupCommand;
        private RelayCommand restoreBackupCommand;
        private string selectedDataSource;

        public RelayCommand CreateNewBackupCommand
        {
            get
            {
                return createNewBackupCommand;
            }
        }

        public RelayCommand RemoveBackupCommand
        {
            get
            {
                return removeBackupCommand;
            }
        }

        public RelayCommand RestoreBackupCommand
        {
            get
            {
                return restoreBackupCommand;
            }
        }

        private RelayCommand refreshCommand;
        private RelayCommand openFolderCommand;
        private RelayCommand<object> dataGridSelectionChangedCommand;
        /// <summary>
        /// Read only through GetManagementContext, which casts it to ManagementContext.
        /// </summary>
        private IClientContext _context;
        private RelayCommand refreshArchiveCommand;

        public RelayCommand RefreshCommand => refreshCommand;

        public RelayCommand OpenFolderCommand => openFolderCommand;

        public RelayCommand<object> DataGridSelectionChangedCommand => dataGridSelectionChangedCommand;

        public RelayCommand RefreshArchiveCommand => refreshArchiveCommand;

        #endregion

        #region Subscriptions

        //Подписки на обновления бекапа и на сохранение наборов данных

        private readonly ClientSubscription _subscriptionForBackUp;
        /// <summary>
        /// Handles "saveDataSource" pushes by re-running the error checks on every model.
        /// </summary>
        private readonly ClientSubscription _subscriptionSaveSets;
        private readonly ClientSubscription _subscriptionDoMigrationsCompleted;

        #endregion

        /// <summary>
        /// Builds the commands and models, reads extra names from the .properties file and
        /// registers the three subscriptions before clearing InfoText.
        /// </summary>
        public DatabaseBackupViewModel()
        {
            this.removeBackupCommand = new RelayCommand(
                this.RemoveBackup,
                this.RemoveCanExecite);
            this.createNewBackupCommand = new RelayCommand(this.CreateNewBackup);
            this.restoreBackupCommand = new RelayCommand(this.RestoreBackup);
            this.refreshCommand = new RelayCommand(this.Refresh);
            this.dataGridSelectionChangedCommand = new RelayCommand<object>(DataGridSelectionChanged);
            this.openFolderCommand = new RelayCommand(this.OpenFolder, this.OpenFolderCanExecite);
            this.refreshArchiveCommand = new RelayCommand(this.RefreshArchive, this.RefreshArchiveCanExcecute);
            this.DataSources = this.GetManagementContext().GetRegisteredInstances()
            .Select(x => x).ToList();
            if (DataSources != null && DataSources.Count > 0)
                SelectedDataSource = DataSources.FirstOrDefault();
            if (DataSources != null)
            {
                // GetDataSourceSettings opens a remote client for each name, so this makes one
                // service call per data source plus one mapper lookup.
                DsArchiveModelList = DataSources.Select(x => new DataSourceArchiveModel()
                {
                    DataSourceName = x,
                    DataSourceSetting = GetDataSourceSettings(x),
                    DataSourceArchiveSetting = this.GetManagementContext().BaseService.GetEntityDataMapper().Find<DataSourceArchiveSetting>(ContextService.CurrentContext.DomainId, x)
                }

                ).ToList();
                var domainId = ContextService.CurrentContext.DomainId;
                // The file is named after the domain id and is resolved against the working
                // directory, for example 42.properties for domain 42.
                if (File.Exists(domainId + ".properties"))
                {
                    using (var sr = new StreamReader(domainId + ".properties"))
                    {
                        while (sr.Peek() >= 0)
                        {
                            string line = sr.ReadLine();
                            // Each line is treated as one data source name; the count is
                            // re-evaluated after every Add, so a name already registered or
                            // repeated in the file is added only once.
                            if (DsArchiveModelList.Count(x => x.DataSourceName == line) == 0)
                                DsArchiveModelList.Add(new DataSourceArchiveModel()
                                {
                                    DataSourceName = line,
                                    DataSourceSetting = GetDataSourceSettings(line),
                                    DataSourceArchiveSetting = this.GetManagementContext().BaseService.GetEntityDataMapper().Find<DataSourceArchiveSetting>(ContextService.CurrentContext.DomainId, line)

                                });

                        }
                    }
                }
            }
            foreach (var item in DsArchiveModelList)
            {
                // When the archive setting is null, the lifted comparison gives null == false,
                // which is false, so only existing settings without a date get the current time.
                if (item.DataSourceArchiveSetting?.FolderCreationDate.HasValue == false)
                {
                    item.DataSourceArchiveSetting.FolderCreationDate = DateTime.Now;
                }

                // Directory.Exists returns false for a null path, so a missing setting, a missing
                // directory or an unreachable folder all mark the model with error code 1.
                if (Directory.Exists(item.DataSourceArchiveSetting?.directory)==false)
                {
                    item.ErrorCheckArchiveDir = 1;
                    item.ErrorCheckArchiveDirText = "Указанная папка недоступна, - в настройках д.б. указан полный путь к папке,- для restore нельзя использовать сетевые диски";
                }
                // Only models built here get this handler; models rebuilt by Refresh are not
                // subscribed.
                item.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(info_PropertyChanged);
            }
            ContextService.CurrentContext.Subscribe(new Paths().PathSubscribe("Subscriptions_Server"));
            // Registers this instance so the context can call Update, which does nothing here.
            if (ContextService.CurrentContext is IContextListeneable contextListeneable) contextListeneable.ContextListener = this;
            Subscription subscription = new Subscription("baseBackup");
            this._subscriptionForBackUp = this.Subscribe(subscription, update =>
            {
                var obj = update.Elements().FirstOrDefault();

                if (obj != null)
                {
                    // The first child element names the data source; updates without a
                    // dataSourceName attribute are ignored.
                    string dataSourceName = update.Elements().FirstOrDefault().Attribute("dataSourceName")?.Value;
                    if (dataSourceName != null)
                    {
                        var element = DsArchiveModelList.FirstOrDefault(x => x.DataSourceName == dataSourceName);
                        // The same processMessage text goes to CopingText while a copy is running
                        // and to BackupText otherwise.
                        if (element.IsCopingInProcess)
                        {
                            element.CopingText = update.Elements().FirstOrDefault().Attribute("processMessage").Value;
                        }
                        else
                        {
                            element.BackupText = update.Elements().FirstOrDefault().Attribute("processMessage").Value;
                        }
                    }
                }


            });

            Subscription subscription2 = new Subscription("saveDataSource");
            this._subscriptionSaveSets = this.Subscribe(subscription2, update =>
            {
                bool errorsExst = false;
                foreach (var item in DsArchiveModelList)
                {
                    // SetErrorInfoForDS runs for every model even after an error is found, because
                    // the OR below is evaluated after the call.
                    SetErrorInfoForDS(item);

                    errorsExst = errorsExst || (item.ErrorCheckArchiveDir > 0
                        || item.DataSourceSetting?.Error?.ListErrors.Count > 0);
                }
                if (errorsExst)
                {
                    MetroMessageBox.Show("Часть настроек не сохранилась! - " + StringResources.New_Error_Instances_Message);
                    // When nothing is selected, selects the model matching SelectedDataSource so
                    // its errors can be shown.
                    if (SelectedDataSource != null && SelectedDataSourceArchiveModel == null)
                        SelectedDataSourceArchiveModel = DsArchiveModelList.FirstOrDefault(x => x.DataSourceName == SelectedDataSource);
                    IsWait = true;
                    return;
                }

                else
                    MetroMessageBox.Show(Localization.Strings.Save_struct_success_message);
                IsWait = true;

            });
            Subscription subscription3 = new Subscription("migrationsCompleted");
            this._subscriptionDoMigrationsCompleted = this.Subscribe(subscription3, update =>
            {
                var migrLog = update.Elements()
                    .FirstOrDefault(x => x.Name == "Log")?.Attribute("migrationsLog").Value;
                this.OnMigrationsCompleted?.Invoke(migrLog);
            });
            SetInfoText();
        }

        private void Refresh()
        {
            // Rebuilds the list from registered instances only, without reading the .properties
            // file, and fills each model's ArchiveFileInfo from the server's backup items.
            DataSources = GetManagementContext().GetRegisteredInstances()
            .Select(x => x).ToList();
            if (DataSources != null && DataSources.Count > 0)
            {
                SelectedDataSource = DataSources.FirstOrDefault();
            }

            DsArchiveModelList = DataSources.Select(x => new DataSourceArchiveModel()
            {
                DataSourceName = x,
                DataSourceSetting = GetDataSourceSettings(x),
                DataSourceArchiveSetting = this.GetManagementContext().BaseService.GetEntityDataMapper().Find<DataSourceArchiveSetting>(ContextService.CurrentContext.DomainId, x),
                ArchiveFileInfo = new ObservableItemCollection<ArchiveFileInfo>(GetManagementContext().GetBackupItems(x).ToArchiveFileInfo())
            }).ToList();
        }
        /// <summary>
        /// Whatever value the model reports for FolderCreationDate, the stored archive setting is
        /// stamped with the current time.
        /// </summary>
        private void info_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "FolderCreationDate")
            {
                DataSourceArchiveModel m = (DataSourceArchiveModel)sender;
                m.DataSourceArchiveSetting.FolderCreationDate = DateTime.Now;
            }
        }

        // Дает ответ о наличии чего-либо несохраненного(редактирование) в контроле
        public bool IsDirty
        { 
            get => isDirty; 
            private set => isDirty = value; 
        }

        /// <summary>
        /// The explicit interface implementation persists nothing and reports success; the public
        /// Save below does the database work.
        /// </summary>
        bool IPersistable.Save()
        {
            return true;
        }

        #region Запрос сохранения конфигурации

        /// <summary>
        /// Calls CollectByIds for DataSourceArchiveSetting with an empty string and a list holding
        /// only the current domain id.
        /// </summary>
        public void Cancel()
        {
            this.GetManagementContext().BaseService.GetEntityDataMapper()
                .CollectByIds<DataSourceArchiveSetting>(string.Empty,
                    new List<long> { DomainContext.CurrentDomainId });
        }

        // Сохраняет значения в бд
        public void Save()
        {
            IsWait = false;
            // Every iteration overwrites the same InfoText, so with several models only one of the
            // names remains displayed.
            Parallel.ForEach(DsArchiveModelList, x => SetInfoText("Сохранение настроек " + x.DataSourceName));
            if (DsArchiveModelList != null)
            {
                var entityMapper = this.GetManagementContext().BaseService.GetEntityDataMapper();

                bool errorsExst = false;
                foreach (var item in DsArchiveModelList)
                {
                    SetErrorInfoForDS(item);

                    // A model counts as failed if its directory check set ErrorCheckArchiveDir
                    // above zero or its DataSourceSetting reports any listed error.
                    errorsExst = errorsExst || (item.ErrorCheckArchiveDir > 0
                        || item.DataSourceSetting?.Error?.ListErrors.Count > 0);

                    // Folder date, directory and enabled flag are written as separate UpdateEntity
                    // calls for every model, including models with errors; a null setting writes a
                    // null date, a null directory and false.
                    if (item.DataSourceArchiveSetting?.FolderCreationDate.HasValue == true)
                    { 
                        entityMapper.UpdateEntity<DataSourceArchiveSetting>(ContextService.CurrentContext.DomainId, item.DataSourceName,
                            x => x.FolderCreationDate = item.DataSourceArchiveSetting.FolderCreationDate);
                    }
                    else
                    {
                        entityMapper.UpdateEntity<DataSourceArchiveSetting>(ContextService.CurrentContext.DomainId, item.DataSourceName,
                            x => x.FolderCreationDate = null);
                    }
                    entityMapper.UpdateEntity<DataSourceArchiveSetting>(ContextService.CurrentContext.DomainId, item.DataSourceName,
                        x => x.directory = item.DataSourceArchiveSetting?.directory);

                    entityMapper.UpdateEntity<DataSourceArchiveSetting>(ContextService.CurrentContext.DomainId, item.DataSourceName,
                        x => x.IsEnabled = item.DataSourceArchiveSetting?.IsEnabled == true);

                     
                }
                if (errorsExst)
                    MetroMessageBox.Show("Часть настроек не сохранилась!z" + StringResources.New_Error_Instances_Message);
                else
                {
                    // With no selected model, returns after the per-model updates without calling
                    // Save on the mapper or GenerateDataSourceFiles.
                    if (SelectedDataSourceArchiveModel == null)
                    { 
                        SetInfoText();
                        IsWait = true;
                        return;
                    }
                    // The row is keyed by SelectedDataSource, while the settings come from
                    // SelectedDataSourceArchiveModel.
                    entityMapper.UpdateEntity<DataSourceArchiveSetting>(ContextService.CurrentContext.DomainId, SelectedDataSource,
                        x => x.DataSourceSetting = SelectedDataSourceArchiveModel.DataSourceSetting);
                    this.GetManagementContext().BaseService.GetEntityDataMapper()
                        .UpdateEntity<DataSource>("Id",
                            SelectedDataSource,
                            x =>
                            {
                                // Name and Address are both set to the data source name, and the
                                // row is tied to the current domain.
                                x.Name = SelectedDataSource; x.Address = SelectedDataSource; x.DomainId = ContextService.CurrentContext.DomainId;
                            });
                    // Commits the pending mapper changes, after which data source files are
                    // regenerated from the stored configuration.
                    GetManagementContext().BaseService.GetEntityDataMapper().Save();
                    GetManagementContext().BaseService.GenerateDataSourceFiles();
                    Parallel.ForEach(DsArchiveModelList, x => SetInfoText("Job создан " + x.DataSourceName));

                    MetroMessageBox.Show(Localization.Strings.Save_struct_success_message);
                }
            }
            SetInfoText();
            IsWait = true;
        }
        #endregion

        private void CreateNewBackup()
        {
            CreateNewBackup(true);
        }

        /// <summary>
        /// Requests a new backup for every model in the list, not only the selected one;
        /// withMessage does not change what this method does.
        /// </summary>
        private void CreateNewBackup(bool withMessage)
        {
            if (DsArchiveModelList != null)
            {
                foreach (var item in DsArchiveModelList)
                {
                    GetManagementContext().CreateNewBackup(item.DataSourceName);
                }
            }
        }

        private void RestoreBackup()
        {
            if (SelectedDataSourceArchiveModel != null)
            {
                // Restore takes a single file, so selecting two or more files stops here with a
                // message.
                if (SelectedDataSourceArchiveModel.SelectedItems != null
                    && SelectedDataSourceArchiveModel.SelectedItems.Count > 1)
                {
                    MetroMessageBox.Show("Только один файл может быть выбран для RESTORE.");
                    return;
                }

                if (MetroMessageBox.Show("Внимание!",
                    Localization.RestoreWarning,
                    MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // Restores the first selected file name into the data source named by
                    // SelectedDataSource, then starts a fresh backup of all data sources.
                    GetManagementContext().RestoreBackup(SelectedDataSource, SelectedDataSourceArchiveModel.SelectedItems.ToFileNames().FirstOrDefault());
                    CreateNewBackup(false);
                }
            }
        }

        private void RemoveBackup()
        {
            if (SelectedDataSource != null && SelectedDataSourceArchiveModel?.SelectedItems != null)
            {
                var anSelectedItems = SelectedDataSourceArchiveModel.SelectedItems;

                // Any selected file whose name contains both "0." and ".db" blocks the whole
                // removal.
                if (anSelectedItems.Any(x => x.Name.Contains("0.") && x.Name.Contains(".db")))
                {
                    MetroMessageBox.Show(Localization.Strings.Backup_dump_file_delete_forbidden);
                }
                else if (anSelectedItems.Any(x => new FileInfo(x.SourcePath).Length / (1024 * 1024) < 5))
                {
                    MetroMessageBox.Show(Localization.Strings.Backup_size_is_less_than_five);
                }
                else
                {
                    if (MetroMessageBox.Show(Localization.Strings.Confirm,
                        Localization.Strings.Backup,
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Information) == MessageBoxResult.Yes)
                    {
                        GetManagementContext().RemoveBackup(SelectedDataSource,
                            anSelectedItems.ToFileNames().ToList());
                        // After removal the file list is reloaded from the server and replaces the
                        // selected model's ArchiveFileInfo collection.
                        var files = GetManagementContext()
                            .GetBackupItems(SelectedDataSource)
                            .ToArchiveFileInfo();
                        this.SelectedDataSourceArchiveModel.ArchiveFileInfo = new ObservableItemCollection<ArchiveFileInfo>(files);
                    }
                }
            }
            else
            {
                MetroMessageBox.Show("Не выделено ни одного источника данных.");
            }
        }

        /// <summary>
        /// Re-checks errors and reloads the file list only for the model whose name matches
        /// SelectedDataSource; no match does nothing.
        /// </summary>
        internal void RefreshArchive()
        {
            if (SelectedDataSource != null)
            {

                var modeS = DsArchiveModelList?.FirstOrDefault(x => x.DataSourceName == SelectedDataSource);
                if (modeS != null)
                {
                    SetErrorInfoForDS(modeS);
                    var files = GetManagementContext().GetBackupItems(SelectedDataSource).ToArchiveFileInfo();
                    modeS.ArchiveFileInfo = new ObservableItemCollection<ArchiveFileInfo>(files);
                }
            }
        }

        private void OpenFolder()
        {
            if (SelectedDataSource != null)
            {
                var mode = DsArchiveModelList?.FirstOrDefault(x => x.DataSourceName == SelectedDataSource);
                if (mode != null)
                {
                    // A model without a DataSourceArchiveSetting is treated as having no folder.
                    if (mode.DataSourceArchiveSetting?.directory != null)
                    {
                        // Process.Start with a directory path opens it in the Windows shell; a
                        // null or missing directory shows the same cannot-open message.
                        if (Directory.Exists(mode.DataSourceArchiveSetting.directory))
                            System.Diagnostics.Process.Start(mode.DataSourceArchiveSetting.directory);
                        else
                        {
                            MetroMessageBox.Show(Localization.Strings.Backup_can_not_open_folder);
                        }
                    }
                    else
                    {
                        MetroMessageBox.Show(Localization.Strings.Backup_can_not_open_folder);
                    }

                }
            }
        }

        /// <summary>
        /// Expects the grid to pass an ObservableItemCollection&lt;ArchiveFileInfo&gt;; a null
        /// argument keeps the previous selection.
        /// </summary>
        public void DataGridSelectionChanged(object obj)
        {
            if (obj != null)
            {
                SelectedArchiveFileInfo = ((ObservableItemCollection<ArchiveFileInfo>)obj).ToList();
            }
        }

        /// <summary>
        /// True once any selection has been reported, even an empty one.
        /// </summary>
        private bool RemoveCanExecite() => SelectedArchiveFileInfo != null ? true : false;
        private bool OpenFolderCanExecite() => true;
        private bool RefreshArchiveCanExcecute() => true;

        /// <summary>
        /// The cast throws InvalidCastException if _context holds another IClientContext type.
        /// </summary>
        private ManagementContext GetManagementContext()
            => (ManagementContext)this._context;

        private void SetInfoText(string txt = "")
            => InfoText = txt;

        /// <summary>
        /// Creates and disposes a remote service client for each call and fetches the
        /// DataSourceSetting through its "GetObject" operation.
        /// </summary>
        public DataSourceSetting GetDataSourceSettings(string dataSource)
        {
            using (var cli = ServiceClientFactory.CreateServiceRemote())
            {
                return cli.Get<DataSourceSetting>("GetObject", dataSource);
            }
        }

        /// <summary>
        /// Listener callback from the client context; entity state changes are ignored.
        /// </summary>
        public void Update(EntityStateEntry entry)
        { }
    }
}
