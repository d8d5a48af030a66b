/*
 * Edits the TKL branch settings by binding the control to the TklAdjustmentModel and traces every
 * property change to the log. Save first checks whether the TKL branch already holds a proper
 * RouteRu route file. If it does not, it asks for a .rutem file, checks that the text starts with
 * digits, stores it as the branch's RouteRu script and copies it to a path the user picks. Only
 * after that does it return the model under the Tkl key. The button handler loads a route file
 * into the branch directly, without those checks.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Forms;
using Priravo.Common.Model;
using Priravo.Common.Model.Adjustments;
using Torsalin.GenUI.Commands;
using Torsalin.GenUI.Controls;
using System.Windows.Media;
using Torsalin.UI.Adjustment;
using MessageBox = System.Windows.MessageBox;

namespace Priravo.Bkpo.UI.Controls.Adjustments
{
    /// <summary>
    /// TKL local settings
    /// </summary>
    public partial class TklAdjustments : PersistablePageContent, IAdjustmentControl
    {
        /// <summary>
        /// Loaded once in the constructor and used both as the DataContext for bindings and as the
        /// value returned by Save.
        /// </summary>
        private  TklAdjustmentModel tklAdj;

        public TklAdjustments()
        {
            InitializeComponent();
            tklAdj = Dt.AdjustmentStorage.LoadAdjustment<PriravoBranchTkl>();
            DataContext = tklAdj;
            this.Loaded+=TklAdjustmentsLoaded;
        }

        private void TklAdjustmentsLoaded(object sender, RoutedEventArgs e)
        {
            if (tklAdj == null) return;
            // Each change is logged with the property name and its current value; the handler is
            // attached on every Loaded event.
            tklAdj.PropertyChanged += (o, args) =>
                Torsalin.Server.Management.Srv.GetAspect<Torsalin.Server.Management.Log>().Trace("{0}, {1}", args.PropertyName, tklAdj.GetValue(args.PropertyName));
        }

        public System.Collections.Generic.Dictionary<string, object> Save()
        {
            var brTkl = Priravo.Common.Model.PriravoBranchTkl.Instance;
            var st = Data.Common.Model.Script.FileScriptType.RouteRu;
            if (brTkl != null)
                if (brTkl.IsProperRouteFile(Data.Common.Model.Script.FileScriptType.RouteRu) == false || brTkl.IsProperRouteFile(st) == false)
                {
                    var openFileDialog = new OpenFileDialog { Filter = "route files (*.rutem)|*.rutem" };
                    var result = openFileDialog.ShowDialog();
                    // Cancelling the open dialog returns null, so the TKL settings are not saved
                    // at all.
                    if (result != DialogResult.Cancel)
                    {
                        if (!(string.IsNullOrEmpty(openFileDialog.FileName) && brTkl.IsProperRouteFile(st)))
                        {
                            var path = openFileDialog.FileName;
                            // An empty file name also fails this check, so closing the dialog
                            // without choosing a file shows the damaged-file error and aborts the
                            // save.
                            if (!(File.Exists(path)))
                            {
                                MessageBox.Show("Статус: Файл не прочитан\n" + "Файл маршрута RU поврежден или не существует",
                                                "Загрузка маршрута", MessageBoxButton.OK, MessageBoxImage.Error);
                                return null;
                            }
                            try
                            {
                                // The file must start with at least one digit, or it is rejected
                                // as damaged.
                                if (!Regex.IsMatch(File.ReadAllText(path), @"^\d+"))
                                {
                                    MessageBox.Show("Статус: Файл не прочитан\n" + "Файл маршрута RU поврежден или не существует",
                                                    "Загрузка маршрута", MessageBoxButton.OK, MessageBoxImage.Error);
                                    return null;
                                }
                                var f = new System.Windows.Forms.SaveFileDialog { Filter = "route files (*.rutem)|*.rutem" };
                                // The dialog result is ignored; only an empty file name counts as
                                // a cancel, and in that case the route is not stored and the save
                                // is aborted.
                                f.ShowDialog();
                                if (!string.IsNullOrWhiteSpace(f.FileName))
                                {
                                    var route = new Script(st) { Code = File.ReadAllText(path) };
                                    // The script is stored in the branch before the file is
                                    // copied; the copy overwrites any existing file at the chosen
                                    // path.
                                    brTkl.SaveScript(route, st);
                                    File.Copy(path, f.FileName, true);
                                    MessageBox.Show("Статус: Файл маршрута загружен\n" + "Файл маршрута RU загружен в бкпо");
                                }
                                else
                                {
                                    MessageBox.Show("Статус: Файл не сохранен в бкпо\n" +
                                                    "Не указано имя файла для сохранения", "Загрузка маршрута",
                                                    MessageBoxButton.OK, MessageBoxImage.Error);
                                    return null;
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(string.Format("Статус: Файл не прочитан\n{0}", ex.Message));
                            }
                        }
                    }
                    else
                        return null;
                }
            // Reached when the route file was already proper, or after a successful load or a
            // caught exception.
            var res = new System.Collections.Generic.Dictionary<string, object>();
            res[PriravoBranchType.Tkl.ToString()] = tklAdj;
            return res;
        }

        public string Header
        {
            get { return "Локальные настройки"; }
        }

        public ImageSource Source
        {
            get { return new EmbededImage() { Name = "Settings" }; }
        }

        public bool IsScrollable
        {
            get { return true; }
        }

        /// <summary>
        /// Reads the chosen file whole and stores it as the RouteRu script, with no digit check and
        /// no copy. Read errors show a message, and a missing branch ends the handler without doing
        /// anything.
        /// </summary>
        private void ButtonClick(object sender, RoutedEventArgs e)
        {
            var ofd = new OpenFileDialog { Filter = "route files(*.rutem)|*.rutem" };
            var openRes = ofd.ShowDialog();
            if (openRes != DialogResult.OK) return;

            try
            {
                var script = new Script(Data.Common.Model.Script.FileScriptType.RouteRu)
                                 {
                                     Code = File.ReadAllText(ofd.FileName)
                                 };
                var brTkl = PriravoBranchTkl.Instance;
                if (brTkl == null) return;
                brTkl.SaveScript(script, Data.Common.Model.Script.FileScriptType.RouteRu);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Статус: Файл не прочитан\n{0}", ex.Message));
            }
        }
    }
}
