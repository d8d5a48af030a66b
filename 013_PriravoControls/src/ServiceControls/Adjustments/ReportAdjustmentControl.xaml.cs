/*
 * Lets the user choose the folder where reports are written and edit the report header and footer
 * settings. The constructor loads the report model through the adjustment saver, along with a
 * folder model filled using the user and computer identity. It then picks a default folder by
 * branch type and preselects the default or custom radio button from the stored path. Save checks
 * that a custom folder can take files and stores the folder. It then moves the path manager's
 * cached paths to that folder, checks the organization name, and stores the report model,
 * returning it under a notification key.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Torsalin.Common.Reporting;
using Torsalin.GenUI;
using Torsalin.Interfaces.Environment;
using Torsalin.Exceptions;
using Torsalin.UI.Adjustment;
using System.ComponentModel;
using Priravo.Common.Model;
using Torsalin.Environment;
using Priravo.Common.Interfaces;
using System.Windows.Forms;

namespace Priravo.Controls.ServiceControls.Adjustments
{
    /// <summary>
    /// Контрол настройки заголовков и footer'ов для печати отчетов
    /// </summary>
    public partial class ReportAdjustmentControl : IAdjustmentControl
    {
        readonly Torsalin.GenUI.Interfaces.IUIImageResolver imageResolver;
        private ReportAdjustmentModel reportAdjustmentInfo;
        private ReportFolderAdjustmentModel reportFolderAdjustmentInfo;
        System.Windows.Forms.FolderBrowserDialog dialog;
        /// <summary>
        /// Folder path loaded from the stored folder model; it is empty when there is no saver.
        /// </summary>
        string myDocuments;

        ///Свой путь по умолчанию для БКПО
        readonly string defaultPath;

        Torsalin.Interfaces.Environment.IAdjustmentSaver saver;
        /// <summary>
        /// Set only when the registered path manager is a PathManager; Save uses it to move cached
        /// paths to the new folder.
        /// </summary>
        Torsalin.Environment.PathManager pm;

        public override string GetPageTitle()
        {
            return "Отчеты";
        }

        public override bool IsSameData(string key, object data)
        {
            if (key == null)
                return false;

            // Only a key equal to this type's full name matches: the key
            // "Priravo.Controls.ServiceControls.Adjustments.ReportAdjustmentControl" returns true,
            // while null or any other key returns false.
            return string.Equals(key, this.GetType().FullName);
        }

        /// <summary>
        /// Сохранение настроек адаптера. 
        /// </summary>
        /// <returns>Настройки сохранены</returns>
        public Dictionary<string, object> Save()
        {
            try
            {
                // IsChecked is a nullable bool, so the custom-folder checks run only when it is
                // explicitly true.
                if (radioNotDefault.IsChecked != null)
                    if (radioNotDefault.IsChecked.Value)
                    {
                        if (string.IsNullOrWhiteSpace(notDefaultPathTb.Text))
                        {
                            throw new UIException("Не удалось выполнить сохранение", "Укажите путь к папке с отчётами или выберите путь по умолчанию.");
                        }

                        // This local path manager is used only for the write test; the block
                        // further down uses the field.
                        var pm = Torsalin.ReferenceCollector.RC.Get<Torsalin.Environment.IPathManager>();
                        try
                        {
                            // Generating a unique txt name in the chosen folder serves as a probe;
                            // any exception from it is logged and turned into a UIException asking
                            // the user to check rights.
                            pm.GenerateUniqName(notDefaultPathTb.Text, null, "txt");
                        }
                        catch (Exception e)
                        {
                            Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error($"По пути {notDefaultPathTb.Text} нельзя создавать отчеты", e, true);
                            throw new UIException("Не удалось выполнить сохранение", "Создание отчетов в указанной папке невозможно. Проверьте права.");
                        }
                    }

                // When the default radio is checked, defaultPath is stored as it is, with its
                // special-folder placeholder; otherwise the text box is stored, including when
                // neither radio is checked.
                if (reportFolderAdjustmentInfo != null)
                    reportFolderAdjustmentInfo.FolderPath = (radioDefault.IsChecked != null && (bool)radioDefault.IsChecked) ? defaultPath : notDefaultPathTb.Text;
                // The folder is saved before the organization name is checked, so a failure there
                // leaves the new folder stored while the report model is not saved.
                if (saver != null) saver.Save(reportFolderAdjustmentInfo);


                #region Тут же почистим менеджер путей

                // pm is null when the registered path manager is not a PathManager; the path cache
                // is then left as it is, as it is when no folder model was loaded.
                if (pm != null && reportFolderAdjustmentInfo != null)
                {
                    //перепишем путь
                    string MyDocPath = PathManager.ResolveSpecialfolderPath(reportFolderAdjustmentInfo.FolderPath);
                    // Templates and the report temp path follow the new folder only when they
                    // currently equal the old MyDocuments value, and paths set elsewhere are kept;
                    // for example, if Templates and MyDocuments both hold the old folder, both
                    // move to the resolved new one.
                    if (pm.Templates == pm.MyDocuments)
                        pm.Templates = MyDocPath;
                    if (pm.ReportTempPath == pm.MyDocuments)
                        pm.ReportTempPath = MyDocPath;
                    pm.MyDocuments = MyDocPath;
                }

                #endregion

                Dictionary<string, object> dict = new Dictionary<string, object>();

                if(reportAdjustmentInfo.ReportPrintRunHeadOrganization)
                {
                    // When head-organization printing is switched on, an empty organization name
                    // aborts the save with a UIException.
                    if (string.IsNullOrEmpty(reportAdjustmentInfo.OrganizationName))
                    {
                        throw new UIException("Не удалось выполнить сохранение", "Укажите название организации для вывода в колонтитуты отчетов.");
                    }
                }
                
                
                // Without a saver nothing is stored here, IsDirty stays set and an empty
                // dictionary is returned.
                if (saver != null)
                {
                    saver.Save(reportAdjustmentInfo);
                    IsDirty = false;
                    dict.Add("CONSTReportAdjustmentNotification", reportAdjustmentInfo);
                    return dict;
                }

                return dict;

            }
            catch (UIException)
            {
                throw;
            }
            catch (TorsalinException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public string Header
        {
            get { return "Отчеты"; }
        }

        public ImageSource Source
        {
            get
            {
                 // The icon is resolved again on every read of Source.
                 return imageResolver.Resolve("index_preferences.ico", 24);
            }
        }

        public bool IsScrollable
        {
            get { return false; }
        }

        public ReportAdjustmentControl()
        {
            InitializeComponent();

            imageResolver = Torsalin.ReferenceCollector.RC.GetUnsafe<Torsalin.GenUI.Interfaces.IUIImageResolver>();

            saver = Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Environment.IAdjustmentSaver>();
            // InitializeReportPaths runs before the stored folder is read; with any other path
            // manager type, pm stays null.
            pm = Torsalin.ReferenceCollector.RC.Get<Torsalin.Environment.IPathManager>() as PathManager;
            if (pm != null)
            {
                pm.InitializeReportPaths();
            }

            reportAdjustmentInfo = new ReportAdjustmentModel();
            if (saver != null)
                saver.Fill(reportAdjustmentInfo);

            mainGrid.DataContext = reportAdjustmentInfo;

            dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.Description = "Выбрать папку для хранения отчётов";

            if (saver != null)
            {
                // Fill receives the folder model together with the current user's Id, which is
                // null when no IUser is registered, and the computer identity.
                var ci = Torsalin.ReferenceCollector.RC.Get<IUser>()?.Id;
                string cn = Torsalin.Common.Security.ComputerIdentity.GetComputerIdentity();
                reportFolderAdjustmentInfo = new ReportFolderAdjustmentModel(null);
                saver.Fill(reportFolderAdjustmentInfo, ci, cn);
                myDocuments = (reportFolderAdjustmentInfo).FolderPath;
            }
            else
                myDocuments = "";

            var assoc = Torsalin.ReferenceCollector.RC.Get<Priravo.Common.Interfaces.IPriravoAssociation>();

            // Dispatcher, Driver and Beeline branches use a default folder under the TORSALIN
            // subfolder and show it in defaultPathTb; other branches, or a missing association,
            // use the other folder and leave defaultPathTb unchanged.
            if (assoc != null)
                if (assoc.BranchType == Priravo.Common.Model.PriravoBranchType.Dispatcher ||
                    assoc.BranchType == Priravo.Common.Model.PriravoBranchType.Driver ||
                    assoc.BranchType == Priravo.Common.Model.PriravoBranchType.Beeline)
                {
                    defaultPath = "${specialfolder:folder=MyDocuments}\\TORSALIN\\БКПО\\Отчеты";
                    defaultPathTb.Text = "(Документы\\TORSALIN\\БКПО\\Отчеты)";
                }
                else
                    defaultPath = "${specialfolder:folder=MyDocuments}\\Ясень\\Отчеты";
            else
                defaultPath = "${specialfolder:folder=MyDocuments}\\Ясень\\Отчеты";

            // A stored path counts as custom only when it is non-empty and differs from
            // defaultPath ignoring case; an empty or equal path selects the default radio.
            if (!string.IsNullOrEmpty(myDocuments) && !string.Equals(myDocuments, defaultPath, StringComparison.OrdinalIgnoreCase))
            {
                notDefaultPathTb.Text = myDocuments;
                radioNotDefault.IsChecked = true;
            }
            else
                radioDefault.IsChecked = true;

            // The handlers are attached after the radios are preset, so loading does not mark the
            // page dirty.
            reportAdjustmentInfo.PropertyChanged += (x, e) => ToDoDirty();

            radioDefault.Checked += (x, e) => ToDoDirty();
            radioNotDefault.Checked += (x, e) => ToDoDirty();
        }

        private void ToDoDirty()
        {
            IsDirty = true;
        }

        private void ChangePathBtnClick(object sender, RoutedEventArgs e)
        {
            // Confirming the dialog switches to the custom folder and shows the chosen path;
            // cancelling it changes nothing.
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                radioNotDefault.IsChecked = true;
                notDefaultPathTb.Text = dialog.SelectedPath;
                ToDoDirty();
            }
        }
    }
}
