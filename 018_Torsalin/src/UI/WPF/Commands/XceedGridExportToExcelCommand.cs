/*
 * A XAML markup extension that hands itself back as an ICommand, so markup can attach a command
 * which asks the user for a folder and exports the grid held in DataGrid to an Excel workbook
 * there. CanExecute returns true in every case.
 */
using System;
using Xceed.Wpf.DataGrid;
using System.Windows.Markup;
using System.Windows.Input;
using System.Windows.Forms;

namespace Torsalin.UI.WPF.Commands
{
    [MarkupExtensionReturnType(typeof(ICommand))]
    public class XceedGridExportToExcelCommand : MarkupExtension, ICommand
    {
        public event EventHandler CanExecuteChanged;

        private DataGridControl dataGrid;
        /// <summary>
        /// DataGrid must be set before Execute runs, because Execute calls ExportToExcel on it once
        /// the dialog returns OK.
        /// </summary>
        public DataGridControl DataGrid
        {
            get { return this.dataGrid; }
            set { this.dataGrid = value; }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();

            DialogResult dlg = folderBrowserDialog.ShowDialog();

            // Any result other than OK, such as Cancel, skips the export.
            if (dlg == DialogResult.OK)
            {
                // The file name is fixed, so picking D:\Reports writes D:\Reports\KVToExcel.xlsx,
                // and repeated exports to one folder target the same file.
                this.dataGrid.ExportToExcel(folderBrowserDialog.SelectedPath + "\\KVToExcel.xlsx",
                    new XlsxExportSettings
                    {
                        StartExportFormattingRow = 0,
                        StartExportFormattingCell = 0,
                        ApplyStylesOnExport = true,
                        FitColumnsWidth = true,
                        IgnoreGroupStyles = false,
                        DetailConfiguration = DataGridExportDetailConfiguration.AllDetailsInSameSheet,
                        SummaryExportOptions = DataGridExportSummaryOptions.AllSummaries
                    });
            }


        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Each markup use constructs its own instance, so each carries its own DataGrid.
            return this;
        }
    }
}
