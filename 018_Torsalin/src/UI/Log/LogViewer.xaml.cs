/*
 * Lists dated log files from a directory passed in through Initialize, shows the selected file's
 * text, and deletes one file or all files after a yes/no prompt. Initialize has to run before the
 * page loads, because PageContentLoaded calls refreshFileList, which builds the DirectoryInfo from
 * the stored path. refreshFileList fills LogFiles and sets _isLoaded. That flag, together with
 * SelectedFile or the file count, decides whether the two delete commands are enabled. After each
 * delete the list is read again, and errors from any step are shown in the info label rather than
 * thrown.
 */
using Torsalin.GenUI.Controls;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Torsalin.UI.Log {
    /// <summary>
    /// Interaction logic for LogViewer.xaml
    /// </summary>
    public partial class LogViewer : UIPageContent {

        /// <summary>
        /// Built from logDirectory on the first refresh and reused afterwards, including by the
        /// delete-all command.
        /// </summary>
        private DirectoryInfo _logDirectory;
        /// <summary>
        /// True only after the most recent refresh succeeded, and both CanExecute handlers require
        /// it.
        /// </summary>
        private bool _isLoaded = false;

        #region CommandIDs
        /// <summary>
        /// Directory path received from Initialize.
        /// </summary>
        private string logDirectory;
        #endregion
        #region Dependency Properties

        public static readonly DependencyProperty LogFilesProperty = DependencyProperty.Register("LogFiles", typeof(ObservableCollection<FileInfo>), typeof(LogViewer), new PropertyMetadata(new ObservableCollection<FileInfo>()));
        public ObservableCollection<FileInfo> LogFiles {
            get { return (ObservableCollection<FileInfo>)GetValue(LogFilesProperty); }
        }

        public static readonly DependencyProperty SelectedFileProperty = DependencyProperty.Register("SelectedFile", typeof(FileInfo), typeof(LogViewer), new PropertyMetadata(null));
        public FileInfo SelectedFile {
            get { return (FileInfo)GetValue(SelectedFileProperty); }
            set { SetValue(SelectedFileProperty, value); }
        }

        #endregion

        public LogViewer() {
            // Gives each instance its own collection; otherwise every LogViewer would share the
            // one list created as the default value in the registration's metadata.
            SetValue(LogFilesProperty, new ObservableCollection<FileInfo>());
            InitializeComponent();
        }

        public override void Initialize(object data) {
            // Null data leaves the path unset, and any other type that is not LogViewerInitData
            // makes the cast throw.
            if (data == null) {
                return;
            }
            logDirectory = ((LogViewerInitData)data).LogDirectory;
        }        

        public override void PageContentLoaded() {
            // The log file list is read when the page is shown; the refresh button reads it again.
            refreshFileList();
        }
        public override string GetPageTitle() {
            return "Система контроля доступа";
        }

        private void setInfoLabelText(string txt = "", bool isError = false) {
            // A call from another thread is marshalled with a synchronous Invoke, so the label is
            // updated before the method returns.
            if (ctrInfoTxt.Dispatcher.Thread != System.Threading.Thread.CurrentThread) {
                ctrInfoTxt.Dispatcher.Invoke(new Action(() => {
                    ctrInfoTxt.IsError = isError;
                    ctrInfoTxt.Text = txt;
                }));
            } else {
                ctrInfoTxt.IsError = isError;
                ctrInfoTxt.Text = txt;
            }
        }

        private void ctrRefresh_Click(object sender, RoutedEventArgs e) {
            refreshFileList();
        }

        private void ctrOpenExplorer_Click(object sender, RoutedEventArgs e) {
            Process.Start(logDirectory);
        }

        /// <summary>
        /// refreshes the list of log files.
        /// </summary>
        private void refreshFileList() {
            try {
                if (_logDirectory == null) {
                    _logDirectory = new DirectoryInfo(logDirectory);
                }

                LogFiles.Clear();

                DateTime logDate;
                // Keeps only files whose name up to the first dot parses exactly as
                // year-month-day, so a file named Current.txt is skipped. Because the format is
                // zero-padded, sorting names in descending order puts the newest log first.
                _logDirectory.EnumerateFiles()
                    .Where(g => DateTime.TryParseExact(g.Name.Split('.')[0], "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out logDate))
                    .OrderByDescending(h => h.Name)
                    .ToList()
                    .ForEach(o => LogFiles.Add(o));

                // If the rebuilt list has no selection, SelectedFile is reset, which disables the
                // single-file delete.
                if (ctrLogFilesList.SelectedItem == null) {
                    SelectedFile = null;
                }

                _isLoaded = true;
                setInfoLabelText(String.Format("Click on log file item to view the contents"), false);
            } catch (Exception ex) {
                // A failure, such as a null path or a missing directory, disables both delete
                // commands until a later refresh succeeds.
                _isLoaded = false;
                setInfoLabelText(ex.Message, true);
            }
        }

        /// <summary>
        /// command handler - can delete single file command executed.
        /// </summary>
        private void DeleteSingleFileExecuted(object sender, ExecutedRoutedEventArgs e) {
            // Declining the prompt leaves both the file and the view unchanged.
            var r = MessageBoxes.ShowYesNo(String.Format("Вы хотите удалить лог файл?"), "Подтверждение");
            if (!r) {
                return;
            }

            try {
                // The viewer is cleared and the list reloaded only after the delete succeeds. A
                // failed delete keeps the current selection and text and shows the error.
                File.Delete(SelectedFile.FullName);
                SelectedFile = null;
                ctrLogTextBox.Clear();
                refreshFileList();
            } catch (Exception ex) {
                setInfoLabelText(ex.Message, true);
            }
        }

        /// <summary>
        /// command handler - can delete single file command can execute.
        /// </summary>
        private void DeleteSingleFileCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = _isLoaded && SelectedFile != null;
        }

        /// <summary>
        /// command handler - can delete all files command executed.
        /// </summary>
        private void DeleteAllFilesExecuted(object sender, ExecutedRoutedEventArgs e) {         
            var r = MessageBoxes.ShowYesNo(String.Format("Вы хотите удалить все лог файлы?"), "Подтверждение");
            if (!r) {
                return;
            }

            try {
                // Removes every file in the directory except Current.txt, including files whose
                // names are not dates and so never appear in the list. If a delete fails part way
                // through, the files already removed stay deleted and the refresh is skipped.
                _logDirectory.EnumerateFiles().Where(g=> g.Name != "Current.txt").ToList().ForEach(g => File.Delete(g.FullName));
                SelectedFile = null;
                ctrLogTextBox.Clear();
                refreshFileList();
            } catch (Exception ex) {
                setInfoLabelText(ex.Message, true);
            }
        }

        /// <summary>
        /// command handler - can delete all files command can execute.
        /// </summary>
        private void DeleteAllFilesCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            // Enabled only when the last refresh succeeded and found at least one dated file.
            e.CanExecute = _isLoaded && LogFiles.Count > 0;
        }

        private void ctrLogFilesList_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Only a newly added item is handled, so when the selection is cleared, SelectedFile
            // and the text box keep their previous values.
            if (e.AddedItems.Count > 0) {
                SelectedFile = (FileInfo)e.AddedItems[0];
                try {
                    // FileShare.ReadWrite lets the file be read while another handle still has it
                    // open for writing.
                    using (var fs = new StreamReader(new FileStream(SelectedFile.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))) {
                        ctrLogTextBox.Text = fs.ReadToEnd();
                    }
                } catch (Exception ex) {
                    // On a read error the previous file's text is removed, so the box never shows
                    // contents that belong to a different file.
                    ctrLogTextBox.Clear();
                    setInfoLabelText(ex.Message, true);
                }
            }
        }
    }
}
