/*
 * Drives the TKL project screen of the main window. It wires delete and selection handlers onto
 * the project card list, keeps the selected project in CurrentTklProjectVm with change
 * notification, and hands persistence to ProjectService. When EventManager delivers a
 * RunTklProjectCalculation event, Notify runs ComputeTklProject, which feeds each stage's fire and
 * zone points to FireNumberAdjustments.GetPeriod and stores the resulting periods and border
 * points. The report methods first collect template tags in a blank MSWORD instance, then copy
 * them onto a .docx template, add tables and lists, and save into the project's report folder.
 * PrepareUiToStart must run before the cards are clicked, and the report and folder methods read
 * the current project, so one must be selected first.
 */
using Priravo.Bkpo.UI.Controls.Tkl.View;
using Priravo.Bkpo.UI.Controls.Tkl.ViewModel;
using Priravo.Bkpo.UI.Logic.Reporting;
using Priravo.Controls.Win32WindowConteiner;
using Priravo.Data.Client.DataAccess.Adjustments;
using Priravo.Data.Client.Environment;
using Priravo.Data.Client.Query.Adjustments;
using Priravo.Report.ISDM;
using Torsalin.UI.WPF.Controls.DataGrid.Models;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Data.Gis.Client;
using Data.Gis.Client.Model;
using Data.Gis.Model.BaseObject;
using Data.Galretia.Client;
using Data.Galretia.Model.Old;
using Torsalin.GenUI.Interfaces;

namespace Priravo.Bkpo.UI.Logic
{
    using Priravo.Data.Client;
    using Priravo.UI.WPF.Controls.Common;
    using Torsalin.UI.WPF.Controls;
    using Microsoft.Windows.Controls.Ribbon;
    using System.Data.Entity.Spatial;
    using System.Windows.Documents;
    using System.Windows.Media;

    /// <summary>
    /// Holds the main window and the selected project card. All UI work reaches controls through
    /// mainWindow and all data work goes through ProjectService. The class is both a bindable
    /// source through PropertyChanged and an EventManager subscriber through Notify.
    /// </summary>
    public class TklManager : INotifyPropertyChanged, IEventSubscriber
    {
        /// <summary>
        /// Set once in the constructor. Every handler and report method dereferences it, so the
        /// manager cannot work without a window.
        /// </summary>
        private MainWindow mainWindow;

        private string baseSubjectCode;

        /// <summary>
        /// Raised through OnPropertyChanged, which in this class is called only from the
        /// CurrentTklProjectVm setter.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Backing field of the selected project. The report methods read this field directly
        /// rather than the property; both give the same value, and these methods expect it to be
        /// set.
        /// </summary>
        private TklSummaryCardViewModel currentTklProjectVm;

        public TklSummaryCardViewModel CurrentTklProjectVm
        {
            get => currentTklProjectVm;

            // Assigning the value already held returns early, so bindings and listeners see
            // PropertyChanged only on a real change. Assigning null after a deletion does raise
            // it.
            set
            {
                if (currentTklProjectVm == value)
                    return;

                currentTklProjectVm = value;

                OnPropertyChanged(nameof(CurrentTklProjectVm));
            }
        }

        #region ctor

        /// <summary>
        /// Registers this instance with EventManager.Instance twice, under typeof(TklManager) and
        /// under typeof(MainWindow); Notify below handles the calculation event. Because this
        /// happens in the constructor, the manager is registered before PrepareUiToStart is called.
        /// </summary>
        public TklManager(MainWindow mainWindow)
        {
            this.mainWindow = mainWindow;

            EventManager.Instance.AddSubscriber(this, typeof(TklManager));
            EventManager.Instance.AddSubscriber(this, typeof(MainWindow));
        }

        #endregion

        /// <summary>
        /// Hooks the card list. RemoveItemClick is added with +=, so a second call would run the
        /// delete handler twice per click. The two click handlers are assigned with = and replace
        /// any earlier ones. Both click handlers follow the same steps: find the card control,
        /// highlight it, unhighlight the others, make it current and prepare its card.
        /// </summary>
        public void PrepareUiToStart()
        {
            // Deletion flow: confirm, delete from the database by Id, reset the project editing
            // area if the deleted project was the open one, and then broadcast TklMutationEvent so
            // subscribers to that event can react to the changed list.
            mainWindow.TklListView.RemoveItemClick += (item) =>
            {
                // Items of any other type are ignored, so the handler deletes only project summary
                // cards.
                if (item is TklSummaryCardViewModel && item != null)
                {
                    var tmp = (TklSummaryCardViewModel)item;

                    var msgRes = System.Windows.MessageBox.Show($"Вы действительно хотите удалить ТКЛ '{tmp.ProjectName}' ", "Внимание", MessageBoxButton.OKCancel, MessageBoxImage.Question);

                    // Cancelling or closing the box returns before anything is deleted, leaving
                    // the database and the UI as they were.
                    if (msgRes != MessageBoxResult.OK)
                        return;


                    //- Удаление из БД
                    ProjectService.RemoveTklProject(tmp.Id);

                    //- Убиваем указатель
                    if (CurrentTklProjectVm != null && CurrentTklProjectVm.Id == tmp.Id)
                    {
                        // The reset happens only when the deleted Id matches the open project.
                        // Deleting some other card leaves the stage and area lists, the setup
                        // combos and the folder text untouched.
                        mainWindow.ProjectStageArea.TklStagesCollection.Clear();
                        mainWindow.ProjectStageArea.TklAreasCollection.Clear();

                        // SelectedIndex -1 leaves both setup combo boxes with no selection rather
                        // than on their first entry.
                        mainWindow.ProjectSetup.cbDescisionType.SelectedIndex = -1;
                        mainWindow.ProjectSetup.cbQualification.SelectedIndex = -1;
                        mainWindow.ProjectSetup.txtReportFolderPath.Clear();

                        CurrentTklProjectVm = null;
                    }


                    // The broadcast runs after every confirmed deletion, whether or not the
                    // deleted project was the open one.
                    EventManager.Instance.BroadcastEvent(TklListView.EventType.TklMutationEvent.ToString());
                }
            };

            //- Стили обработки события - клик и дабл-клик по карточкке проекта
            mainWindow.TklListView.BorderDecoratorMouseClickHandler = new EventHandler<MouseButtonEventArgs>((obj, arg) =>
            {
                // Walks up the visual tree from the clicked BorderDecorator to the nearest
                // UserControl, which is expected to be the TklSummaryCardControl holding the card.
                // The loop stops at the first UserControl of any kind.
                var dataCtx = VisualTreeHelper.GetParent((UIElement)obj);

                while (!(dataCtx is UserControl))
                {
                    dataCtx = VisualTreeHelper.GetParent((UIElement)dataCtx);
                }

                // Because of as, area is null when that UserControl is some other type. The later
                // area.Content reads expect a card control here.
                var area = dataCtx as TklSummaryCardControl;

                BorderDecorator brd = (BorderDecorator)obj;

                // The clicked border is highlighted before the others are cleared; the Id check
                // below keeps it from being cleared again.
                brd.BorderThickness = new Thickness(10);
                brd.BorderBrush = Brushes.YellowGreen;

                // The foreach cast expects every child of lsTkl to be a TklSummaryCardControl. A
                // failure inside one card is logged as "Error n1" and the loop goes on with the
                // next card, so one malformed card does not stop the others from being
                // unhighlighted.
                foreach (TklSummaryCardControl item in mainWindow.TklListView.lsTkl.Children)
                {
                    try
                    {
                        if (item == null)
                            continue;

                        var itemNew = item;

                        // The card layout is assumed to be a Grid as Content whose first child is
                        // the BorderDecorator that carries the highlight.
                        var element = ((BorderDecorator)((Grid)itemNew.Content).Children[0]);

                        if (element == null)
                            continue;

                        // Cards are compared by TklSummaryContent.Id, not by reference. Only cards
                        // of other projects lose their border, and the clicked card keeps the
                        // YellowGreen highlight set above.
                        if (((SummaryCard)area.Content).TklSummaryContent.Id != ((SummaryCard)item.Content).TklSummaryContent.Id)
                        {
                            element.BorderBrush = Brushes.Transparent;
                            element.BorderThickness = new Thickness(0);
                        }
                        
                    }
                    catch (Exception e)
                    {
                        Data.Logger.Logger.LogError(e, "Error n1");
                    }
                }

                // Selection goes through the property, so PropertyChanged fires before
                // PrepareCurrentProjectCard runs. The single click passes false and the double
                // click passes true.
                CurrentTklProjectVm = ((SummaryCard)area.Content).TklSummaryContent;

                PrepareCurrentProjectCard(false);
            });

            // Same steps as the single-click handler, except that it has no null check on item,
            // logs under "Error n2" and prepares the card with true.
            mainWindow.TklListView.BorderDecoratorDoubleMouseClickHandler = new EventHandler<MouseButtonEventArgs>((obj, arg) =>
            {
                var dataCtx = VisualTreeHelper.GetParent((UIElement)obj);

                while (!(dataCtx is UserControl))
                {
                    dataCtx = VisualTreeHelper.GetParent((UIElement)dataCtx);
                }

                var area = dataCtx as TklSummaryCardControl;

                BorderDecorator brd = (BorderDecorator)obj;

                brd.BorderThickness = new Thickness(10);
                brd.BorderBrush = Brushes.YellowGreen;


                foreach (TklSummaryCardControl item in mainWindow.TklListView.lsTkl.Children)
                {
                    try
                    {
                        var itemNew = item;

                        var element = ((BorderDecorator)((Grid)itemNew.Content).Children[0]);

                        if (element == null)
                            continue;

                        if (((SummaryCard)area.Content).TklSummaryContent.Id != ((SummaryCard)item.Content).TklSummaryContent.Id)
                        {
                            element.BorderBrush = Brushes.Transparent;                            
                            element.BorderThickness = new Thickness(0);
                        }
                        
                    }
                    catch (Exception e)
                    {
                        Data.Logger.Logger.LogError(e, "Error n2");
                    }
                }

                CurrentTklProjectVm = ((SummaryCard)area.Content).TklSummaryContent;

                PrepareCurrentProjectCard(true);
            });
        }
        /// <summary>
        /// Collapses the BKPO parameters panel and the ISDM panel. Collapsed also removes them from
        /// layout, unlike Hidden.
        /// </summary>
        private void HideAllPanels()
        {
            mainWindow.PanelBkpoParameters.Visibility = Visibility.Collapsed;
            mainWindow.PanelIsdm.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Disables every button in the ribbon group that contains btnTkl and moves
        /// TopNavigationPanel to grid column 0. The cast expects every item of that group to be a
        /// RibbonButton.
        /// </summary>
        private void BtnNaviClick(object sender, RoutedEventArgs e)
        {
            foreach (var item in ((RibbonGroup)(mainWindow.TopNavigationPanel.btnTkl.Parent)).Items)
            {
                ((RibbonButton)item).IsEnabled = false;
            }

            Grid.SetColumn(mainWindow.TopNavigationPanel, 0);
        }

        /// <summary>
        /// Reverse of BtnNaviClick: enables every button of the same ribbon group, then unchecks
        /// and disables btnNavigation, closes the global search panel and puts TopNavigationPanel
        /// in column 1. btnNavigation is disabled after the loop, so it stays disabled even if it
        /// belongs to that group.
        /// </summary>
        private void BtnTklClick(object sender, RoutedEventArgs e)
        {
            foreach (var item in ((RibbonGroup)(mainWindow.TopNavigationPanel.btnTkl.Parent)).Items)
            {
                ((RibbonButton)item).IsEnabled = true;
            }

            mainWindow.TopNavigationPanel.btnNavigation.IsChecked = false;
            mainWindow.TopNavigationPanel.btnNavigation.IsEnabled = false;

            TopNavigation.CloseGlobalSearchPanel();

            Grid.SetColumn(mainWindow.TopNavigationPanel, 1);
        }
        
        /// <summary>
        /// Each call asks ProjectService again, so ComputeTklProject and GetReportFolder work on
        /// the TklProject instance it returns rather than on the card view model.
        /// </summary>
        public TklProject GetProject(Guid id)
        {
            return ProjectService.GetProject(id);
        }

        //- Сохранения проекта ТКЛ + коллекции работ (TklStage) и областей полетов (TklFlightArea)
        public TklStage SaveDataToTklStage(TklStage stageForSave, IEnumerable<String> firesId, IEnumerable<String> avia23Id, IEnumerable<String> isdmFireId, IEnumerable<Tuple<String, String>> areaEventId)
        {
            // Passes the four id lists straight through and returns the stage that ProjectService
            // gives back. Here flight areas are identified by string pairs, while
            // RemoveDataFromProject takes area Guids.
            return ProjectService.SaveDataToTklStage(stageForSave, firesId, avia23Id, isdmFireId, areaEventId);
        }
        //- Удаление из проекта
        public void RemoveDataFromProject(TklStage stageForSave, IEnumerable<String> firesId, IEnumerable<String> avia23Id, IEnumerable<String> isdmFireId, IEnumerable<Guid> tklAreaId)
        {
            // Forwards to ProjectService.RemoveDataToTklStage with the same fire lists. Unlike
            // saving, flight areas are identified here by their Guid values.
            ProjectService.RemoveDataToTklStage(stageForSave, firesId, avia23Id, isdmFireId, tklAreaId);
        }

        /// <summary>
        /// Recomputes periods for every stage of the project, active or not. For each stage it
        /// builds one FireNumberInput from the stage's fires and collects the flight areas those
        /// fires point to. For each area it runs GetPeriod against that area's zone points. Each
        /// distinct output interval becomes a TklPeriod with four Sкз2оп values and border GPS
        /// points; these are hung on the area and saved by ProjectService.Update(pj).
        /// </summary>
        public void ComputeTklProject(TklSummaryCardViewModel tklProjectVm)
        {
            var pj = GetProject(tklProjectVm.Id);

            foreach(var stage in pj.TklStageCollection)
            {
                // One input is built per stage. UseMinSquare is on, Stage points back to the
                // stage, and FirePoints is filled once below and then shared by every GetPeriod
                // call of this stage.
                var input = new FireNumberInput();

                input.UseMinSquare = true;

                input.Stage = stage;

                input.FirePoints = new List<FireNumberInput.FirePointInput>();
                
                var flightareas = new List<TklFlightArea>();

                var fires = stage.FiresCollection;

                // Cutoff for fire points: the latest Data_siz over all records of all fires in the
                // stage, plus six hours. Example: a newest record at 10:00 gives a 16:00 cutoff.
                // Every dated record is at or before that maximum, so the filters below keep all
                // dated records and drop only those whose Data_siz is null. With no fires or no
                // dates, the nullable Max gives null and the cutoff becomes DateTime.MinValue plus
                // six hours.
                var MaxTimeOzteu = fires.Max(y => y.Dinamika.Max(c => c.Data_siz)).GetValueOrDefault().AddHours(6);

                foreach (var fire in fires)
                {
                    // Each fire contributes its latest record at or before the cutoff: date and
                    // compiled coordinates come from that record, and temperature comes from the
                    // fire itself. Last() needs at least one such record and throws
                    // InvalidOperationException for a fire with none. The same query is evaluated
                    // three times.
                    input.FirePoints.Add(new FireNumberInput.FirePointInput()
                    {
                        Date = fire.Dinamika.Where(d => d.Data_siz <= MaxTimeOzteu).OrderBy(x => x.Data_siz).Last().Data_siz,
                        Latitude = (Double)fire.Dinamika.Where(d => d.Data_siz <= MaxTimeOzteu).OrderBy(x => x.Data_siz).Last().Shirib_compile,
                        Longitude = (Double)fire.Dinamika.Where(d => d.Data_siz <= MaxTimeOzteu).OrderBy(x => x.Data_siz).Last().Dolgt_compile,
                        Temperature = (Double)fire.T_compile,
                        ReferenceNumberId = fire.Reference_number_1
                    });

                    // Here TklFlightAreaCollection holds a single area per fire. Fires without one
                    // add nothing. An area reached by two fires is added twice, so GetPeriod runs,
                    // and periods are attached, once for each fire that points to it.
                    var area = fire.TklFlightAreaCollection;

                    if (area != null)
                        flightareas.Add(area);
                }

                foreach (var obj in flightareas)
                {
                    //ОБЛАСТИ ОКСРЛ!
                    input.ObjectPoints = new List<FireNumberInput.ObjectPointInput>();
                    
                    foreach (var oz in obj.Zone_23Collection)
                    {
                        input.ObjectPoints.Add(new FireNumberInput.ObjectPointInput()
                        {
                            Date = oz.Data_siz,
                            Latitude = (Double)oz.Shirib,
                            Longitude = (Double)oz.Dolgt,
                            ReferenceNumberId = oz.Reference_number_1
                        });
                    }

                    // The mode is set before each GetPeriod call. The Outputs, OutputsSummary and
                    // OutputsBorders read below all come from that one result.
                    input.DataTableMode = FireNumberInput.OutputTableMode.RawData;

                    var result = FireNumberAdjustments.GetPeriod(input);

                    // One TklPeriod is made per distinct Interval found in Outputs. Distinct uses
                    // the Interval type's equality, and a null interval is skipped.
                    foreach (var periods in result.Outputs.Select(x => x.Interval).Distinct())
                    {
                        if (periods != null)
                        {

                            // The interval's summary row gives ControlZoneArea as time_kz1, plus a
                            // fresh Id that the GPS points below refer to. FirstOrDefault yields
                            // null when no summary row shares the interval.
                            var sss = result.OutputsSummary.Where(x => x.Interval == periods).Select(x => new TklPeriod()
                            {
                                Id = Guid.NewGuid(),
                                time_kz1 = x.ControlZoneArea
                            }).FirstOrDefault();


                            var f = result.Outputs.Where(x => x.Interval == periods);

                            // Picks the outputs named Sкз2оп1 to Sкз2оп4 and assigns them by
                            // position: ElementAt(0) goes to op1 and so on, in the order they
                            // appear in Outputs, not by matching names. Fewer than four matches
                            // makes ElementAt throw ArgumentOutOfRangeException. Period is taken
                            // from the first of them.
                            var aa = f.Where(x => x.Name == "Sкз2оп1" || x.Name == "Sкз2оп2" || x.Name == "Sкз2оп3" || x.Name == "Sкз2оп4").Select(x => x.S);

                            sss.time_kz2_op1 = aa.ElementAt(0);
                            sss.Period = aa.ElementAt(0).Interval;
                            sss.time_kz2_op2 = aa.ElementAt(1);
                            sss.time_kz2_op3 = aa.ElementAt(2);
                            sss.time_kz2_op4 = aa.ElementAt(3);

                            // This query is deferred and is enumerated twice by the Zip below, so
                            // GetOutputGeoData runs twice per border output.
                            var ss = result.OutputsBorders.Where(x => x.Interval == periods).Select(x => x.GetOutputGeoData());


                            // The flight area is looked up again through the active stages of pj,
                            // so that the new points and period hang off the instance that
                            // ProjectService.Update persists. Areas not found there keep obj,
                            // which is also reached from pj.
                            sss.TklFlightArea = pj.TklStageCollection.Where(x=>x.IsActive == true).SelectMany(x => x.TklFlightAreaCollection).FirstOrDefault(x => x.Id == obj.Id) ?? obj;
                            
                            // Latitudes and longitudes are paired by position through Zip, and
                            // missing values become 0. Three border outputs give three TklGPSPoint
                            // rows. Each gets a new Id, the TklPeriodId of this period, and a
                            // TklFlightAreaId of obj.Id even when the looked-up area is another
                            // instance.
                            sss.TklFlightArea.TklGPSPointCollection.AddRange(ss.Select(x => x.Latitude.GetValueOrDefault()).Zip(ss.Select(y => y.Longitude.GetValueOrDefault()), (a, b) => new TklGPSPoint() {TklPeriodId = sss.Id, X = a, Y = b, TklFlightAreaId = obj.Id, Id = Guid.NewGuid()}).ToArray());

                            // The period joins the same area instance that received the points, so
                            // both are saved with pj.
                            sss.TklFlightArea.TklPeriodCollection.Add(sss);

                        }
                    }
                    // The project is saved once per flight area, after all of that area's periods
                    // are added. A stage whose fires point to no area is never passed to Update in
                    // this loop.
                    ProjectService.Update(pj);

                }
            }

            return;
        }

        //- Формируем путь проекта
        public string GetReportFolder()
        {
            // Resolves the report folder of the selected project. It loads the project, asks
            // FileManager to create a folder from the project Title and Id, and stores the created
            // path in pj.ReportFolderPath. When FileManager returns null, the result is
            // GetProjectFolderPath of the Id text. CurrentTklProjectVm must be set.
            var projectForFile = CurrentTklProjectVm;

            var pj = GetProject(projectForFile.Id);

            var repPath = pj.ReportFolderPath;

            // The comparison is between the value just read and the same property; the FileManager
            // step runs when they are equal.
            if (repPath == pj.ReportFolderPath)
            {
                // The Title comes from Project.GetProjectById on
                // ServerManagment.DataSourceConnStr, a second lookup besides
                // ProjectService.GetProject.
                var _project = Project.GetProjectById(ServerManagment.DataSourceConnStr, projectForFile.Id);

                var _folder = FileManager.CreateTklProjectFolder(_project.Title, projectForFile.Id.ToString());

                if (_folder != null)
                {
                    repPath = _folder.FullName;
                    // The path is written only to the loaded pj; no save call follows in this
                    // method.
                    pj.ReportFolderPath = repPath;
                }
                else
                    repPath = GetProjectFolderPath(projectForFile.Id.ToString());
            }

            return repPath;
        }

        /// <summary>
        /// Returns its argument unchanged, so the fallback in GetReportFolder yields the project Id
        /// text itself as a relative path. Null in gives null out.
        /// </summary>
        public String GetProjectFolderPath(String repPath)
        {
            String pathToSave = null;

            pathToSave = repPath;


            return pathToSave;
        }

        /// <summary>
        /// Warns when the folder is null or missing. Otherwise it starts explorer.exe with the path
        /// wrapped in double quotes, so a path containing spaces arrives as one argument.
        /// </summary>
        public void OpenReportFolder()
        {
            var repPath = GetReportFolder();
            if (repPath == null || !Directory.Exists(repPath))
            {
                System.Windows.MessageBox.Show("Невозможно открыть папку! ", "Внимание", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                System.Diagnostics.Process.Start("explorer.exe", "\"" + repPath + "\"");
            }
        }

        /// <summary>
        /// Builds a folder name from the part of StageName after " от ", with its slash-separated
        /// parts reversed and joined by dots: a name ending " от a/b/c" gives "Данные c.b.a". A
        /// StageName without " от " makes the [1] index throw IndexOutOfRangeException. With more
        /// than one separator, only the second piece is used.
        /// </summary>
        public String GetStageFolderName(TklStage stage)
        {
            var onlyDate = stage.StageName.Split(new[] { " от " }, StringSplitOptions.RemoveEmptyEntries)[1];

            var normalDate = String.Join(".", onlyDate.Split('/').Reverse());

            var folderLikeName = $"Данные {normalDate}";

            return folderLikeName;

        }


        /// <summary>
        /// Builds the summary report from Свод4.docx for the selected project and stage. Header
        /// tags and per-fire tags are first collected in a blank MSWORD and then copied onto the
        /// template, followed by table1, the committee25 list and defendant. The file is saved in
        /// pathToSave as Свод_испр plus fileName and opened when openAfterCreate is set. Rows come
        /// from the areas currently held in TklAreasCollection.
        /// </summary>
        public void CreateSummTable(string pathToSave, string fileName, bool openAfterCreate)
        {

            // Requires a selected project; the cast is to the type the field already has.
            var projectForSave = (TklSummaryCardViewModel)currentTklProjectVm;

            var project = ProjectService.GetProject(projectForSave.Id);


            // The stage is the one selected in the stage combo box; stage.Started, stage.Ended and
            // stage.Year are read from it below.
            var stageForSave = (TklStage) mainWindow.ProjectStageArea.tklStageView.CmbProjectStages.SelectedItem;

            var stage = stageForSave;


            // This Select is deferred over the window's collection and is enumerated twice, once
            // for the header tags and once for the rows.
            var GpsCollection = mainWindow.ProjectStageArea.TklAreasCollection.Select(f => f.FlArea);

            var summTableData = new List<List<string>>();

            // The main organization is left out of the representatives list and supplies the
            // defendant name.
            var fdrlOrg = ProjectService.GetFirstOrg();//Основная организация


            // This instance, created with an empty path, only collects tags here. They reach the
            // template at the word.tags assignment below.
            var mMSWORD = new MSWORD("");
            mMSWORD.param("regionName", String.IsNullOrEmpty(project.Region?.Name) ? "Федеральное подчинение" : project.Region.Name);
            mMSWORD.param("fgu", "ФБУ \"Лесоцентр\"");
            mMSWORD.param("statement", project.RequestNumber);
            mMSWORD.param("dateOfRequest", project.DateOfRequest.ToShortDateString());
            // The DirectorAPK entry of App.Config.SysParams fills whoIsAuthor and is also the
            // second line of the committee list.
            mMSWORD.param("whoIsAuthor", (App.Config.SysParams.FirstOrDefault(w => w.Key == "DirectorAPK").Value));


            // Header fact tags: in each area, the first fire whose latest record has a Type not
            // starting with "лес" sets them. break leaves only the inner loop, so each later area
            // with such a fire sets the same keys again.
            foreach (var area in GpsCollection)
            {//Работы + Области

                foreach (var fire in area.Fires)
                {
                    // The latest record is chosen by Data_siz. The header uses StartsWith("лес")
                    // while the row filter below uses an exact != "лес", so the two checks can
                    // disagree.
                    if (fire.Dinamika.OrderByDescending(t => t.Data_siz).FirstOrDefault().Type.StartsWith("лес"))
                        continue;

                    mMSWORD.param("numberFakt", "01");
                    // The dates skip records whose Data_siz equals DateTime.MinValue, while the
                    // times below use all records. .Value expects every Data_siz to be non-null.
                    mMSWORD.param("startDateFakt", fire.Dinamika.Where(x => x.Data_siz.Value != DateTime.MinValue).Min(t => t.Data_siz).GetValueOrDefault().ToShortDateString());
                    mMSWORD.param("endDateFakt", fire.Dinamika.Where(x => x.Data_siz.Value != DateTime.MinValue).Max(t => t.Data_siz).GetValueOrDefault().ToShortDateString());
                    mMSWORD.param("startTimeFakt", fire.Dinamika.Min(t => t.Data_siz).GetValueOrDefault().ToString("HH:mm"));
                    mMSWORD.param("endTimeFakt", fire.Dinamika.Max(t => t.Data_siz).GetValueOrDefault().ToString("HH:mm"));
                    // FormatVal turns a zero area or perimeter into "-".
                    mMSWORD.param("aKzFakt", FormatVal(fire.Dinamika.OrderByDescending(t => t.Data_siz).FirstOrDefault().Area_final.GetValueOrDefault()));
                    mMSWORD.param("pKzFakt", FormatVal(fire.Dinamika.OrderByDescending(t => t.Data_siz).FirstOrDefault().Perimetr_fire.GetValueOrDefault()));
                    mMSWORD.param("cntFakt", "");
                    mMSWORD.param("conditions", fire.Dinamika.OrderByDescending(t => t.Data_siz).FirstOrDefault().Comments);
                    mMSWORD.param("reportYear", stage.Year.ToString());
                    break;
                }
            }

            // The template under the configured resource folder that receives the collected tags
            // and the table.
            var word = new MSWORD(App.Config.ResourceFolder + @"/server/bkpo/reports/Свод4.docx");



            //Обход области, чтобы добавить в шаблон Word
            var index = 1;
            foreach (var area in GpsCollection)
            {

                //Первый цикл - обход работ
                foreach (var fire in area.Fires)
                {

                    // The stage length decides how far past a fire's newest record its data
                    // counts. If Started to Ended spans 1.5 days, the cutoff is 36 hours after
                    // that record. If Ended is null or not later than Started, the length is 0 or
                    // negative and six hours are used.
                    var ss = stage.Started;
                    var st = stage.Ended ?? stage.Started;

                    Double target_period = (st - ss).TotalDays;

                    DateTime MaxTimeOzteu = fire.Dinamika.Max(y => y.Data_siz).GetValueOrDefault().AddHours(target_period > 0 ? 24 * target_period : 6);


                    // Latest zone record date of the area. With no zone records the nullable Max
                    // is null, and this becomes DateTime.MinValue.
                    DateTime MaxTimeOkzr = area.Zone_23.Max(y => y.Data_siz).GetValueOrDefault();

                    // A row is made only when the area has zone records and its newest zone record
                    // is not later than the fire cutoff.
                    if (MaxTimeOzteu != null && area.Zone_23.Count != 0 && (MaxTimeOkzr <= MaxTimeOzteu))
                    {

                        // olda is the latest fire record at or before the cutoff. oldo is the
                        // latest dated zone record, since MaxTimeOkzr is itself the zone maximum.
                        Dinamika olda = fire.Dinamika.Where(d => d.Data_siz <= MaxTimeOzteu).OrderBy(x => x.Data_siz).Last();

                        Zone_23 oldo = area.Zone_23.Where(z => z.Data_siz <= MaxTimeOkzr).OrderBy(x => x.Data_siz).Last();

                        // Row of 25 cells: cutoff, fire centre, area, perimeter, their
                        // differences, "-", temperature; then base, current, percent and current
                        // again for the fire area; then the zone point, temperature and the same
                        // four for Space_area; then the same four for fire minus zone; then
                        // TypeZoneName. Base is the current value when all records share one
                        // calendar day, otherwise the smallest value outside the first day.
                        // Example: area 2 on day one and 3 and 5 later, with olda at 5, gives base
                        // 3 and percent 166.7.
                        var summRow = new List<string>()
                        {
                            MaxTimeOzteu.ToString("dd/MM/yyyy HH:mm"),
                            olda.Shirib_compile.GetValueOrDefault().ToString("0.00000"),
                            olda.Dolgt_compile.GetValueOrDefault().ToString("0.00000"),
                            FormatVal(Math.Round(olda.Area_final.GetValueOrDefault(),1)),
                            FormatVal(Math.Round(olda.Perimetr_fire.GetValueOrDefault(),1)),
                            FormatVal(Math.Round(olda.Area_difference.GetValueOrDefault(),1)),
                            FormatVal(Math.Round(olda.Perimetr_difference.GetValueOrDefault(),1)),                            
                            "-",
                            string.Format("{0:F2}", olda.T_compile.GetValueOrDefault()),
                            FormatVal(Math.Round(fire.Dinamika.Min(t => t.Data_siz).GetValueOrDefault().Date==fire.Dinamika.Max(t => t.Data_siz).GetValueOrDefault().Date? olda.Area_final.GetValueOrDefault():fire.Dinamika.Where(x => x.Data_siz.GetValueOrDefault().Date != fire.Dinamika.Min(t => t.Data_siz).GetValueOrDefault().Date).Min(t => t.Area_final).GetValueOrDefault(),1)),
                            FormatVal(Math.Round(olda.Area_final.GetValueOrDefault(),1)),
                            FormatVal(Math.Round(olda.Area_final.GetValueOrDefault()*100/(fire.Dinamika.Min(t => t.Data_siz).GetValueOrDefault().Date == fire.Dinamika.Max(t => t.Data_siz).GetValueOrDefault().Date ? olda.Area_final.GetValueOrDefault() : fire.Dinamika.Where(x => x.Data_siz.GetValueOrDefault().Date != fire.Dinamika.Min(t => t.Data_siz).GetValueOrDefault().Date).Min(t => t.Area_final).GetValueOrDefault()),1)),
                            FormatVal(Math.Round(olda.Area_final.GetValueOrDefault(),1)),
                            oldo.Shirib.GetValueOrDefault().ToString("0.00000"),
                            oldo.Dolgt.GetValueOrDefault().ToString("0.00000"),
                            string.Format("{0:F2}", oldo.T_compile.GetValueOrDefault()),
                            FormatVal(Math.Round(area.Zone_23.Min(t => t.Data_siz).GetValueOrDefault().Date == area.Zone_23.Max(t => t.Data_siz).GetValueOrDefault().Date ? oldo.Space_area.GetValueOrDefault() : area.Zone_23.Where(x => x.Data_siz.GetValueOrDefault().Date != area.Zone_23.Min(t => t.Data_siz).GetValueOrDefault().Date).Min(t => t.Space_area).GetValueOrDefault(), 1)),
                            FormatVal(Math.Round(oldo.Space_area.GetValueOrDefault(), 1)),
                            FormatVal(Math.Round(oldo.Space_area.GetValueOrDefault() * 100 / (area.Zone_23.Min(t => t.Data_siz).GetValueOrDefault().Date == area.Zone_23.Max(t => t.Data_siz).GetValueOrDefault().Date ? oldo.Space_area.GetValueOrDefault() : area.Zone_23.Where(x => x.Data_siz.GetValueOrDefault().Date != area.Zone_23.Min(t => t.Data_siz).GetValueOrDefault().Date).Min(t => t.Space_area).GetValueOrDefault()), 1)),
                            FormatVal(Math.Round(oldo.Space_area.GetValueOrDefault(), 1)),
                            FormatVal(Math.Round(fire.Dinamika.Min(t => t.Data_siz).GetValueOrDefault().Date == fire.Dinamika.Max(t => t.Data_siz).GetValueOrDefault().Date ? olda.Area_final.GetValueOrDefault()-oldo.Space_area.GetValueOrDefault() : (fire.Dinamika.Where(x => x.Data_siz.GetValueOrDefault().Date != fire.Dinamika.Min(t => t.Data_siz).GetValueOrDefault().Date).Min(t => t.Area_final).GetValueOrDefault() - (area.Zone_23.Min(t => t.Data_siz).GetValueOrDefault().Date == area.Zone_23.Max(t => t.Data_siz).GetValueOrDefault().Date ? oldo.Space_area.GetValueOrDefault() : area.Zone_23.Where(x => x.Data_siz.GetValueOrDefault().Date != area.Zone_23.Min(t => t.Data_siz).GetValueOrDefault().Date).Min(t => t.Space_area).GetValueOrDefault())), 1)),
                            FormatVal(Math.Round(olda.Area_final.GetValueOrDefault() - oldo.Space_area.GetValueOrDefault(),1)),
                            FormatVal(Math.Round((olda.Area_final.GetValueOrDefault()-oldo.Space_area.GetValueOrDefault())*100/olda.Area_final.GetValueOrDefault(),1)),
                            FormatVal(Math.Round(olda.Area_final.GetValueOrDefault() - oldo.Space_area.GetValueOrDefault(), 1)),
                            area.TypeZoneName
                        };
                        // Only rows whose latest fire record Type is exactly "лес" are dropped.
                        // Kept rows get numbered tags. index starts at 1 and grows only for kept
                        // rows, so the first kept fire fills stDate1, lat1 and so on, and skipped
                        // fires leave no gaps.
                        if (fire.Dinamika.OrderByDescending(x => x.Data_siz).FirstOrDefault().Type != "лес")
                        {
                            summTableData.Add(summRow);
                            // stDate is the earliest fire record at or before the cutoff and
                            // endDate is the latest; FirstOrDefault and Last see the same filtered
                            // order.
                            mMSWORD.param("stDate" + index, fire.Dinamika.Where(d => d.Data_siz <= MaxTimeOzteu).OrderBy(x => x.Data_siz).FirstOrDefault().Data_siz.GetValueOrDefault().ToString("dd.MM.yyyy"));
                            mMSWORD.param("endDate" + index, fire.Dinamika.Where(d => d.Data_siz <= MaxTimeOzteu).OrderBy(x => x.Data_siz).Last().Data_siz.GetValueOrDefault().ToString("dd.MM.yyyy"));
                            mMSWORD.param("lat" + index, olda.Shirib_compile.GetValueOrDefault().ToString("0.00000"));
                            mMSWORD.param("long" + index, olda.Dolgt_compile.GetValueOrDefault().ToString("0.00000"));
                            mMSWORD.param("pF" + index, FormatVal(Math.Round(olda.Perimetr_fire.GetValueOrDefault(), 1)));
                            mMSWORD.param("aF" + index, FormatVal(Math.Round(olda.Area_final.GetValueOrDefault(), 1)));
                            mMSWORD.param("a23" + index, FormatVal(Math.Round(oldo.Space_area.GetValueOrDefault(), 1)));
                            index++;
                        }
                    }
                }
            }
            // Hands every collected tag, header and numbered, to the template instance before the
            // table and lists are added to it.
            word.tags = mMSWORD.tags;

            // The header array lays out the table head cells in template order. The data rows are
            // the summRow lists gathered above, in area and fire order.
            word.param("table1", summTableData, new[] {
                "", "", "", "Центр", "", "", "", "", "", "", "", "", "Кромка тушения", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "",
                "№ п.п.", "Период тушения", "Дата/время", "Широта", "Долгота", "Площадь тушения (S), кв.км", "Периметр (P), км", "Увеличение площади (~S), кв.км", "Увеличение периметра (~P), км", "Скорость изменения площади (~S), кв.км/ч", "Скорость изменения периметра (~P), км/ч", "Интенсивность выбросов (I), кВт/м2", "Температура (T), оС", "",
                "Широта", "Долгота", "Температура (T), оС", "", "Имитация распространения огня", "", "", "Прирост в процессе пожара", "", "", "Примечания",
                "", "", "", "", "", "", "", "", "",
            },0);

            //!-  Орг -// 
            var listOfOrganizations = ProjectService.GetOrgs();

            // Committee list order: the fixed first line, the DirectorAPK value, every
            // organization name from GetOrgs (the main one included), the representatives label,
            // then the representative names.
            var summf = new List<string>();

            summf.Add("ФБУ «Лесоцентр» в лице заместителя директора");

            summf.Add(App.Config.SysParams.FirstOrDefault(w => w.Key == "DirectorAPK").Value);

            summf.AddRange(listOfOrganizations.Select(x => x.Name));

            //!-  Представители -// 
            summf.Add("Представители:");

            // One participant is kept per OrgId (the first of each group), minus the main
            // organization. OrgId is a string, so it must match fdrlOrg.Id in Guid.ToString()
            // form.
            var p_participants = ProjectService.GetProject(projectForSave.Id).TklParticipantCollection.GroupBy(s => s.OrgId).Select(s => s.First()).Where(x => x.OrgId != fdrlOrg.Id.ToString());

            var prov = new List<string>();

            foreach (var part in p_participants)
            {
                // The project is reloaded for each organization. Names are deduplicated across the
                // whole project first, keeping each name's first record, and only then filtered to
                // this organization. A person whose first record belongs to another organization
                // is therefore not listed here.
                var participants = ProjectService.GetProject(projectForSave.Id).TklParticipantCollection.GroupBy(s => s.PersonName).Select(s => s.First()).Where(x=>x.OrgId == part.OrgId);

                foreach (var par in participants)
                {
                    prov.Add(par.PersonName);
                }

            }
            summf.AddRange(prov);

            word.param("committee25", summf);

            //!-Исполнитель-//
            var fio = listOfOrganizations.Where(x => x.Id == fdrlOrg.Id).Select(x => x.OrgPredstav.FirstOrDefault()?.TklParticipant.PersonShortName).FirstOrDefault();

            // The defendant is the short name of the participant in the main organization's first
            // OrgPredstav entry. When that chain yields null, the AuthorTKL config value is used.
            if (fio != null)
                word.param("defendant", fio);
            else
                word.param("defendant", (App.Config.SysParams.FirstOrDefault(w => w.Key == "AuthorTKL").Value));

            // Both branches run the same saveResult and optional Process.Start, so an existing
            // file of that name goes through the same steps as a new one. Process.Start opens the
            // document with its associated application.
            if (!File.Exists(pathToSave + "/" + "Свод_испр" + fileName + ".docx"))
            {
                word.saveResult(pathToSave + "/" + "Свод_испр" + fileName + ".docx");
                if (openAfterCreate)
                    Process.Start("" + pathToSave + "/" + "Свод_испр" + fileName + ".docx");
            }
            else
            {
                word.saveResult(pathToSave + "/" + "Свод_испр" + fileName + ".docx");
                if (openAfterCreate)
                    Process.Start("" + pathToSave + "/" + "Свод_испр" + fileName + ".docx");
            }
        }



        /// <summary>
        /// Same flow as CreateSummTable, but with the Свод4_5.docx template, rows of 24 cells
        /// without TypeZoneName, and a shorter header array. The saved name is the same Свод_испр
        /// plus fileName, so both methods write the same file for the same pathToSave and fileName.
        /// </summary>
        public void CreateSummTableWithouISDM(string pathToSave, string fileName, bool openAfterCreate)
        {

            var projectForSave = (TklSummaryCardViewModel)currentTklProjectVm;

            var project = ProjectService.GetProject(projectForSave.Id);


            var stageForSave = (TklStage)mainWindow.ProjectStageArea.tklStageView.CmbProjectStages.SelectedItem;

            var stage = stageForSave;


            var GpsCollection = mainWindow.ProjectStageArea.TklAreasCollection.Select(f => f.FlArea);

            var summTableData = new List<List<string>>();

            var fdrlOrg = ProjectService.GetFirstOrg();//Основная организация


            var mMSWORD = new MSWORD("");
            mMSWORD.param("regionName", String.IsNullOrEmpty(project.Region?.Name) ? "Федеральное подчинение" : project.Region.Name);
            mMSWORD.param("fgu", "ФБУ \"Лесоцентр\"");
            mMSWORD.param("statement", project.RequestNumber);
            mMSWORD.param("dateOfRequest", project.DateOfRequest.ToShortDateString());
            mMSWORD.param("whoIsAuthor", (App.Config.SysParams.FirstOrDefault(w => w.Key == "DirectorAPK").Value));


            foreach (var area in GpsCollection)
            {//Работы + Области

                foreach (var fire in area.Fires)
                {
                    if (fire.Dinamika.OrderByDescending(t => t.Data_siz).FirstOrDefault().Type.StartsWith("лес"))
                        continue;

                    mMSWORD.param("numberFakt", "01");
                    mMSWORD.param("startDateFakt", fire.Dinamika.Where(x => x.Data_siz.Value != DateTime.MinValue).Min(t => t.Data_siz).GetValueOrDefault().ToShortDateString());
                    mMSWORD.param("endDateFakt", fire.Dinamika.Where(x => x.Data_siz.Value != DateTime.MinValue).Max(t => t.Data_siz).GetValueOrDefault().ToShortDateString());
                    mMSWORD.param("startTimeFakt", fire.Dinamika.Min(t => t.Data_siz).GetValueOrDefault().ToString("HH:mm"));
                    mMSWORD.param("endTimeFakt", fire.Dinamika.Max(t => t.Data_siz).GetValueOrDefault().ToString("HH:mm"));
                    mMSWORD.param("aKzFakt", FormatVal(fire.Dinamika.OrderByDescending(t => t.Data_siz).FirstOrDefault().Area_final.GetValueOrDefault()));
                    mMSWORD.param("pKzFakt", FormatVal(fire.Dinamika.OrderByDescending(t => t.Data_siz).FirstOrDefault().Perimetr_fire.GetValueOrDefault()));
                    mMSWORD.param("cntFakt", "");
                    mMSWORD.param("conditions", fire.Dinamika.OrderByDescending(t => t.Data_siz).FirstOrDefault().Comments);
                    mMSWORD.param("reportYear", stage.Year.ToString());
                    break;
                }
            }

            // At this step only the template path differs from CreateSummTable; the tag collector
            // above is filled the same way.
            var word = new MSWORD(App.Config.ResourceFolder + @"/server/bkpo/reports/Свод4_5.docx");


            //Обход области, чтобы добавить в шаблон Word
            var index = 1;
            foreach (var area in GpsCollection)
            {

                //Первый цикл - обход работ
                foreach (var fire in area.Fires)
                {

                    var ss = stage.Started;
                    var st = stage.Ended ?? stage.Started;

                    Double target_period = (st - ss).TotalDays;

                    DateTime MaxTimeOzteu = fire.Dinamika.Max(y => y.Data_siz).GetValueOrDefault().AddHours(target_period > 0 ? 24 * target_period : 6);


                    DateTime MaxTimeOkzr = area.Zone_23.Max(y => y.Data_siz).GetValueOrDefault();

                    if (MaxTimeOzteu != null && area.Zone_23.Count != 0 && (MaxTimeOkzr <= MaxTimeOzteu))
                    {

                        Dinamika olda = fire.Dinamika.Where(d => d.Data_siz <= MaxTimeOzteu).OrderBy(x => x.Data_siz).Last();

                        Zone_23 oldo = area.Zone_23.Where(z => z.Data_siz <= MaxTimeOkzr).OrderBy(x => x.Data_siz).Last();

                        // Same cells and base rules as the 25-cell row of CreateSummTable, ending
                        // with the fire minus zone difference instead of TypeZoneName.
                        var summRow = new List<string>()
                        {
                            MaxTimeOzteu.ToString("dd/MM/yyyy HH:mm"),
                            olda.Shirib_compile.GetValueOrDefault().ToString("0.00000"),
                            olda.Dolgt_compile.GetValueOrDefault().ToString("0.00000"),
                            FormatVal(Math.Round(olda.Area_final.GetValueOrDefault(),1)),
                            FormatVal(Math.Round(olda.Perimetr_fire.GetValueOrDefault(),1)),
                            FormatVal(Math.Round(olda.Area_difference.GetValueOrDefault(),1)),
                            FormatVal(Math.Round(olda.Perimetr_difference.GetValueOrDefault(),1)),                            
                            "-",
                            string.Format("{0:F2}", olda.T_compile.GetValueOrDefault()),
                            FormatVal(Math.Round(fire.Dinamika.Min(t => t.Data_siz).GetValueOrDefault().Date==fire.Dinamika.Max(t => t.Data_siz).GetValueOrDefault().Date? olda.Area_final.GetValueOrDefault():fire.Dinamika.Where(x => x.Data_siz.GetValueOrDefault().Date != fire.Dinamika.Min(t => t.Data_siz).GetValueOrDefault().Date).Min(t => t.Area_final).GetValueOrDefault(),1)),
                            FormatVal(Math.Round(olda.Area_final.GetValueOrDefault(),1)),
                            FormatVal(Math.Round(olda.Area_final.GetValueOrDefault()*100/(fire.Dinamika.Min(t => t.Data_siz).GetValueOrDefault().Date == fire.Dinamika.Max(t => t.Data_siz).GetValueOrDefault().Date ? olda.Area_final.GetValueOrDefault() : fire.Dinamika.Where(x => x.Data_siz.GetValueOrDefault().Date != fire.Dinamika.Min(t => t.Data_siz).GetValueOrDefault().Date).Min(t => t.Area_final).GetValueOrDefault()),1)),
                            FormatVal(Math.Round(olda.Area_final.GetValueOrDefault(),1)),
                            oldo.Shirib.GetValueOrDefault().ToString("0.00000"),
                            oldo.Dolgt.GetValueOrDefault().ToString("0.00000"),
                            string.Format("{0:F2}", oldo.T_compile.GetValueOrDefault()),
                            FormatVal(Math.Round(area.Zone_23.Min(t => t.Data_siz).GetValueOrDefault().Date == area.Zone_23.Max(t => t.Data_siz).GetValueOrDefault().Date ? oldo.Space_area.GetValueOrDefault() : area.Zone_23.Where(x => x.Data_siz.GetValueOrDefault().Date != area.Zone_23.Min(t => t.Data_siz).GetValueOrDefault().Date).Min(t => t.Space_area).GetValueOrDefault(), 1)),
                            FormatVal(Math.Round(oldo.Space_area.GetValueOrDefault(), 1)),
                            FormatVal(Math.Round(oldo.Space_area.GetValueOrDefault() * 100 / (area.Zone_23.Min(t => t.Data_siz).GetValueOrDefault().Date == area.Zone_23.Max(t => t.Data_siz).GetValueOrDefault().Date ? oldo.Space_area.GetValueOrDefault() : area.Zone_23.Where(x => x.Data_siz.GetValueOrDefault().Date != area.Zone_23.Min(t => t.Data_siz).GetValueOrDefault().Date).Min(t => t.Space_area).GetValueOrDefault()), 1)),
                            FormatVal(Math.Round(oldo.Space_area.GetValueOrDefault(), 1)),
                            FormatVal(Math.Round(fire.Dinamika.Min(t => t.Data_siz).GetValueOrDefault().Date == fire.Dinamika.Max(t => t.Data_siz).GetValueOrDefault().Date ? olda.Area_final.GetValueOrDefault()-oldo.Space_area.GetValueOrDefault() : (fire.Dinamika.Where(x => x.Data_siz.GetValueOrDefault().Date != fire.Dinamika.Min(t => t.Data_siz).GetValueOrDefault().Date).Min(t => t.Area_final).GetValueOrDefault() - (area.Zone_23.Min(t => t.Data_siz).GetValueOrDefault().Date == area.Zone_23.Max(t => t.Data_siz).GetValueOrDefault().Date ? oldo.Space_area.GetValueOrDefault() : area.Zone_23.Where(x => x.Data_siz.GetValueOrDefault().Date != area.Zone_23.Min(t => t.Data_siz).GetValueOrDefault().Date).Min(t => t.Space_area).GetValueOrDefault())), 1)),
                            FormatVal(Math.Round(olda.Area_final.GetValueOrDefault() - oldo.Space_area.GetValueOrDefault(),1)),
                            FormatVal(Math.Round((olda.Area_final.GetValueOrDefault()-oldo.Space_area.GetValueOrDefault())*100/olda.Area_final.GetValueOrDefault(),1)),
                            FormatVal(Math.Round(olda.Area_final.GetValueOrDefault() - oldo.Space_area.GetValueOrDefault(), 1)),
                        };
                        if (fire.Dinamika.OrderByDescending(x => x.Data_siz).FirstOrDefault().Type != "лес")
                        {
                            summTableData.Add(summRow);
                            mMSWORD.param("stDate" + index, fire.Dinamika.Where(d => d.Data_siz <= MaxTimeOzteu).OrderBy(x => x.Data_siz).FirstOrDefault().Data_siz.GetValueOrDefault().ToString("dd.MM.yyyy"));
                            mMSWORD.param("endDate" + index, fire.Dinamika.Where(d => d.Data_siz <= MaxTimeOzteu).OrderBy(x => x.Data_siz).Last().Data_siz.GetValueOrDefault().ToString("dd.MM.yyyy"));
                            mMSWORD.param("lat" + index, olda.Shirib_compile.GetValueOrDefault().ToString("0.00000"));
                            mMSWORD.param("long" + index, olda.Dolgt_compile.GetValueOrDefault().ToString("0.00000"));
                            mMSWORD.param("pF" + index, FormatVal(Math.Round(olda.Perimetr_fire.GetValueOrDefault(), 1)));
                            mMSWORD.param("aF" + index, FormatVal(Math.Round(olda.Area_final.GetValueOrDefault(), 1)));
                            mMSWORD.param("a23" + index, FormatVal(Math.Round(oldo.Space_area.GetValueOrDefault(), 1)));
                            index++;
                        }
                    }
                }
            }
            word.tags = mMSWORD.tags;

            // This header array has fewer leading cells than CreateSummTable's, matching the
            // shorter rows.
            word.param("table1", summTableData, new[] {
                "", "", "", "Центр", "", "", "", "", "", "", "", "", "Кромка тушения", "", "", "", "", "", "", "", "", "",
                "№ п.п.", "Период тушения", "Дата/время", "Широта", "Долгота", "Площадь тушения (S), кв.км", "Периметр (P), км", "Увеличение площади (~S), кв.км", "Увеличение периметра (~P), км", "Скорость изменения площади (~S), кв.км/ч", "Скорость изменения периметра (~P), км/ч", "Интенсивность выбросов (I), кВт/м2", "Температура (T), оС", "",
                "Широта", "Долгота", "Температура (T), оС", "", "Имитация распространения огня", "", "", "Прирост в процессе пожара", "", "", "Примечания",
                "", "", "", "", "", "", "", "", "",
            }, 0);

            //!-  Орг -// 
            var listOfOrganizations = ProjectService.GetOrgs();

            var summf = new List<string>();

            summf.Add("ФБУ «Лесоцентр» в лице заместителя директора");

            summf.Add(App.Config.SysParams.FirstOrDefault(w => w.Key == "DirectorAPK").Value);

            summf.AddRange(listOfOrganizations.Select(x => x.Name));

            //!-  Представители -// 
            summf.Add("Представители:");

            var p_participants = ProjectService.GetProject(projectForSave.Id).TklParticipantCollection.GroupBy(s => s.OrgId).Select(s => s.First()).Where(x => x.OrgId != fdrlOrg.Id.ToString());

            var prov = new List<string>();

            foreach (var part in p_participants)
            {
                var participants = ProjectService.GetProject(projectForSave.Id).TklParticipantCollection.GroupBy(s => s.PersonName).Select(s => s.First()).Where(x => x.OrgId == part.OrgId);

                foreach (var par in participants)
                {
                    prov.Add(par.PersonName);
                }

            }
            summf.AddRange(prov);

            word.param("committee25", summf);

            //!-Исполнитель-//
            var fio = listOfOrganizations.Where(x => x.Id == fdrlOrg.Id).Select(x => x.OrgPredstav.FirstOrDefault()?.TklParticipant.PersonShortName).FirstOrDefault();

            if (fio != null)
                word.param("defendant", fio);
            else
                word.param("defendant", (App.Config.SysParams.FirstOrDefault(w => w.Key == "AuthorTKL").Value));

            if (!File.Exists(pathToSave + "/" + "Свод_испр" + fileName + ".docx"))
            {
                word.saveResult(pathToSave + "/" + "Свод_испр" + fileName + ".docx");
                if (openAfterCreate)
                    Process.Start("" + pathToSave + "/" + "Свод_испр" + fileName + ".docx");
            }
            else
            {
                word.saveResult(pathToSave + "/" + "Свод_испр" + fileName + ".docx");
                if (openAfterCreate)
                    Process.Start("" + pathToSave + "/" + "Свод_испр" + fileName + ".docx");
            }
        }




        public void CreateAllReportsAndSave()
        {

        }


        /// <summary>
        /// Produces one act per organization other than the main one, and per stage Type. It walks
        /// major stages with Status "-1" and handles each Type once per organization. An act also
        /// requires the organization to have stages of that Type and a first participant whose
        /// PersonTypeName is "Владелец знаний ou". For each match it fills the header tags and
        /// calls the private CreateAct overload, which saves and opens the document.
        /// </summary>
        public void CreateAct(string pathToSave, string fileName)
        {
            var projectForSave = (TklSummaryCardViewModel)currentTklProjectVm;

            var project = ProjectService.GetProject(projectForSave.Id);

            var fdrlOrg = ProjectService.GetFirstOrg();

            // Each entry is an array of the organization Id text and its Name. assg[0] is parsed
            // back to a Guid for stage matching and compared as text against participant OrgId.
            var listOfaAssignment = ProjectService.GetOrgs().Where(x => x.Id != fdrlOrg.Id).Select(x => new string[] { x.Id.ToString(), x.Name }) ;

            // Region number used in the act file name; null when the project has no Region.
            var obl = project.Region?.RegionNumber;

            foreach (var assg in listOfaAssignment)
            {
                // Reset for each organization, so a Type already handled for one organization is
                // handled again for the next.
                List<String> typeVs = new List<string>();

                foreach(var stage in project.TklStageCollection.Where(x => x.Status == "-1"))
                {
                    if (stage.IsMajor)
                    {
                        if (typeVs.Any(x => String.Equals(x, stage.Type)))
                            continue;
                        else
                        {
                            typeVs.Add(stage.Type);

                            // This lookup ignores Status and IsMajor, so any stage of this Type
                            // owned by the organization lets the act go on.
                            var stagesForOrg = project.TklStageCollection.Where(x => x.OrgId == Guid.Parse(assg[0]) && x.Type == stage.Type).ToList();

                            if (stagesForOrg.Count() == 0)
                                continue;


                            // Only the first participant of each OrgId group is tested. An
                            // organization whose first participant has another PersonTypeName gets
                            // no act, even if a later participant matches.
                            if (project.TklParticipantCollection.GroupBy(s => s.OrgId).Select(s => s.First()).Any(g => g.OrgId == assg[0] && g.PersonTypeName == "Владелец знаний ou"))
                            {
                                var vaenie = project.TklParticipantCollection.GroupBy(s => s.OrgId).Select(s => s.First()).First(x => x.OrgId == assg[0] && x.PersonTypeName == "Владелец знаний ou");

                                // isValid is true when any participant of the whole project, not
                                // only of this organization, resolves through GetEmployeeByJob to
                                // a valid employee. Guid.Parse throws FormatException on a
                                // malformed id.
                                var isValid = project.TklParticipantCollection.Any(x => ProjectService.GetEmployeeByJob(Guid.Parse(x.PositionId), Guid.Parse(x.PersonId), Guid.Parse(x.OrgId)).IsValid);

                                // The window is disabled while the act is built and saved, and
                                // finally re-enables it even when CreateAct throws.
                                mainWindow.IsEnabled = false;
                                try
                                {

                                var mMSWORD = new MSWORD("");
                                mMSWORD.param("regionName", String.IsNullOrEmpty(project.Region?.Name) ? "Федеральное подчинение" : project.Region.Name);
                                mMSWORD.param("fgu", "ФБУ \"Лесоцентр\"");
                                mMSWORD.param("statement", project.RequestNumber);
                                mMSWORD.param("dateOfRequest", project.DateOfRequest.ToShortDateString());

                                // The organization looked up from vaenie.OrgId is the same one as
                                // assg; it is passed under the parameter name fdrlOrg.
                                CreateAct(mMSWORD, obl, stage.Type, ProjectService.GetOrgs().FirstOrDefault(x => x.Id == Guid.Parse(vaenie.OrgId)), isValid, project);

                                }
                                finally
                                {
                                    mainWindow.IsEnabled = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads Акт.docx, takes over the collected tags, and adds the organization and type. When
        /// the organization has no participants in a freshly loaded project, it fills the Zamer
        /// tags from the first territory and the project's fires. The act is saved in the selected
        /// project's folder as Акт plus region and type, then opened when word_AU.state is true and
        /// the file exists.
        /// </summary>
        private void CreateAct(MSWORD word, string obl, string typeVS, Org1 fdrlOrg,bool isValid, TklProject tklProject)
        {
            var word_AU = new MSWORD(App.Config.ResourceFolder + @"/server/bkpo/reports/Акт.docx");

            // The tags are taken over before the Zamer block writes more tags into word.
            word_AU.tags = word.tags;

            // regionNumber is blanked only when the collector has no regionName tag.
            if (!word.tags.ContainsKey("regionName"))
                word_AU.param("regionNumber", "");


            word_AU.param("actAUOrganization", fdrlOrg.Name);
            word_AU.param("actAUType", typeVS);

            // Participants of this organization, one per OrgId; an empty result is what switches
            // on the Zamer block.
            var p_participants = ProjectService.GetProject(tklProject.Id).TklParticipantCollection.GroupBy(s => s.OrgId).Select(s => s.First()).Where(x => x.OrgId == fdrlOrg.Id.ToString());

            if (p_participants.Count() == 0)
            {
                #region Zamer
                var fts = ProjectService.GetFirstTer();

                // Fires of Status "-1" stages, excluding those whose Role_1 is "лес" or whose Name
                // is Avia23_point.
                var rezFires = tklProject.TklStageCollection.Where(x => x.Status == "-1").SelectMany(x => x.FiresCollection).Where(c => c.Role_1 != "лес" && c.Name != "Avia23_point").ToList();

                // These tags are filled only when the first territory from GetFirstTer has at
                // least one U3 entry; its first entry supplies ftuU.
                if (fts.U3Collection.Count != 0)
                {
                    // YearReport uses the first stage's year, whatever that stage's Status.
                    word.param("YearReport", tklProject.TklStageCollection.Select(x => x.Year).First().ToString());
                    word.param("fts", fts.Name);
                    word.param("ftsIP", String.IsNullOrEmpty(tklProject.TklTer1.Name) ? "" : tklProject.TklTer1.Name);
                    word.param("ftuU", "(" + fts.U3Collection[0].Name + ")");
                    // Fires are ordered by the date of their latest record. date1 and time1 come
                    // from the fire that finished earliest, date2 and time2 from the one that
                    // finished latest. Example: latest records at A < B < C give date1 from A and
                    // date2 from C. An empty rezFires makes First and Last throw.
                    word.param("date1", rezFires.OrderBy(x => x.Dinamika.OrderByDescending(y => y.Data_siz).FirstOrDefault().Data_siz).First().Dinamika.OrderByDescending(y => y.Data_siz).FirstOrDefault().Data_siz.GetValueOrDefault().ToString("dd.MM.yyyy"));
                    word.param("time1", rezFires.OrderBy(x => x.Dinamika.OrderByDescending(y => y.Data_siz).FirstOrDefault().Data_siz).First().Dinamika.OrderByDescending(y => y.Data_siz).FirstOrDefault().Data_siz.GetValueOrDefault().ToString("HH:mm"));
                    word.param("date2", rezFires.OrderBy(x => x.Dinamika.OrderByDescending(y => y.Data_siz).FirstOrDefault().Data_siz).Last().Dinamika.OrderByDescending(y => y.Data_siz).FirstOrDefault().Data_siz.GetValueOrDefault().ToString("dd.MM.yyyy"));
                    word.param("time2", rezFires.OrderBy(x => x.Dinamika.OrderByDescending(y => y.Data_siz).FirstOrDefault().Data_siz).Last().Dinamika.OrderByDescending(y => y.Data_siz).FirstOrDefault().Data_siz.GetValueOrDefault().ToString("HH:mm"));
                    var tmpData = rezFires.OrderBy(x => x.Dinamika.OrderByDescending(y => y.Data_siz).FirstOrDefault().Data_siz).Last().Dinamika.OrderByDescending(y => y.Data_siz).FirstOrDefault().Data_siz;
                    // A null latest date gives an empty dateDelo instead of DateTime.MinValue
                    // text.
                    var tmpdate = tmpData == null? "" : tmpData.GetValueOrDefault().ToString("dd.MM.yyyy");
                    word.param("dateDelo", tmpdate);
                    var gps = tklProject.TklStageCollection.Where(x => x.Status == "-1").SelectMany(x => x.TklFlightAreaCollection);
                    // Both loops break after their first pass. The p1, p2 and territory tags
                    // therefore come from the first fire of rezFires, and they are set only when
                    // at least one Status "-1" stage has a flight area. The area itself is not
                    // read.
                    foreach (var area in gps)
                    {
                        var fires = rezFires;
                        foreach (var fire in fires)
                        {
                            word.param("p1", tklProject.Region?.Name);
                            word.param("p2", String.IsNullOrEmpty(tklProject.TklYAviaBase.Name) ? "" : tklProject.TklYAviaBase.Name);
                            // The territory tags come from Ter1 of the fire's latest record and
                            // are set only when that territory has U3 entries.
                            if (fire.Dinamika.OrderByDescending(y => y.Data_siz).FirstOrDefault().Ter1.U3Collection.Count != 0)
                            {
                                word.param("fti", String.IsNullOrEmpty(fire.Dinamika.OrderByDescending(y => y.Data_siz).FirstOrDefault().Ter1.Name) ? "" : fire.Dinamika.OrderByDescending(y => y.Data_siz).FirstOrDefault().Ter1.Name);
                                word.param("KAU", fire.Dinamika.OrderByDescending(y => y.Data_siz).FirstOrDefault().Ter1.U3Collection[0].Name);
                                word.param("ft", fire.Dinamika.OrderByDescending(y => y.Data_siz).FirstOrDefault().Ter1.NameBlanks);
                            }
                            break;
                        }
                        break;
                    }
                }
                #endregion
            }

            // The folder is resolved for CurrentTklProjectVm through GetReportFolder, so the act
            // lands in the selected project's folder.
            var pathToSave = GetReportFolder();

            // A project without Region gives a name starting with an underscore.
            var fileName = obl + "_" + typeVS;

            // Saving is outside the try, so only the opening step below is covered by the message
            // box.
            word_AU.saveResult(pathToSave + "/" + "Акт " + fileName + ".docx");

            try
            {
                // The document is opened only when word_AU.state is true and the file exists. A
                // Process.Start failure is shown with its message and inner exception.
                if (word_AU.state)
                {
                    if (File.Exists(pathToSave + "/" + "Акт " + fileName + ".docx"))
                    {
                        Process.Start("" + pathToSave + "/" + "Акт " + fileName + ".docx");
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Возникла ошибка!" + System.Environment.NewLine + "Подробности:" + System.Environment.NewLine + $"{ex.Message}" + System.Environment.NewLine + $"{ex.InnerException}");
            }
        }



        //- Формирование 23 зоны в 0 ab протоколе
        private void CreateCardControlZamer(TklStage stage, GPSFlyArea flyarea, string imgPath, string pathToSave, string isdmFileName, bool openAfterCreate)
        {
            // Collects card tags for the stage's flight area whose GpsX and GpsY match flyarea.
            // First throws InvalidOperationException when no area matches. The area is searched
            // four times, once per tag.
            var mMSWORD = new MSWORD("");

            mMSWORD.param("p1", stage.TklFlightAreaCollection.First(g => g.GpsX == flyarea.GpsX && g.GpsY == flyarea.GpsY).P21);
            mMSWORD.param("p2",stage.TklFlightAreaCollection.First(g => g.GpsX == flyarea.GpsX && g.GpsY == flyarea.GpsY).P22);
            mMSWORD.param("p3", stage.TklFlightAreaCollection.First(g => g.GpsX == flyarea.GpsX && g.GpsY == flyarea.GpsY).P33);

            mMSWORD.param("p6", stage.TklFlightAreaCollection.First(g => g.GpsX == flyarea.GpsX && g.GpsY == flyarea.GpsY).P31);

            {
                // Project of the stage, loaded fresh for the region, territory, year and stage
                // dates.
                var gg = ProjectService.GetProject(stage.TklProjectId);

                int yearIs = 0;

                for (int i = 0; i <= (yearIs - gg.RequestYear); i++)
                {
                    mMSWORD.param("YearReport", (Int32.Parse(gg.RequestYear.ToString()) + i).ToString());
                    mMSWORD.param("regionName", gg.Region?.Name);
                    mMSWORD.param("ftsIP", String.IsNullOrEmpty(gg.TklTer1.Name) ? "" : gg.TklTer1.Name);
                    mMSWORD.param("fgu", "ФГУ \"Лесоцентр\"");

                    var fts = ProjectService.GetFirstTer();

                    //- U3
                    if (fts.U3Collection.Count != 0)
                    {

                        // The territory and KAU tags come from the first fire of the stage; an
                        // empty FiresCollection makes First throw.
                        var rezFires = stage.FiresCollection;
                        var fires = rezFires.ToArray();

                        mMSWORD.param("ftuI", String.IsNullOrEmpty(fires.First().Ter1.Name) ? "" : fires.First().Ter1.Name);
                        mMSWORD.param("KAU", String.IsNullOrEmpty(fires.First().Ter1.Name) ? "" : fires.First().Ter1.Name);
                        mMSWORD.param("ft", String.IsNullOrEmpty(fires.First().KAUName) ? "" : fires.First().KAUName);
                        mMSWORD.param("fft", String.IsNullOrEmpty(fires.First().Ter1.Name) ? "" : fires.First().Ter1.Name);
                        // The dates come from the first stage whose StageName starts with "Отчет".
                        // A null Ended gives DateTime.MinValue text.
                        mMSWORD.param("date1", gg.TklStageCollection.First(x=>x.StageName.StartsWith("Отчет")).Started.ToString("dd.MM.yyyy"));
                        mMSWORD.param("time1", gg.TklStageCollection.First(x => x.StageName.StartsWith("Отчет")).Started.ToString("HH:mm"));
                        mMSWORD.param("date2", gg.TklStageCollection.First(x => x.StageName.StartsWith("Отчет")).Ended.GetValueOrDefault().ToString("dd.MM.yyyy"));
                        mMSWORD.param("time2", gg.TklStageCollection.First(x => x.StageName.StartsWith("Отчет")).Ended.GetValueOrDefault().ToString("HH:mm"));
                        // dateDelo is the latest record date across all fires of the stage.
                        mMSWORD.param("dateDelo", fires.Max(y => y.Dinamika.Max(x => x.Data_siz)).GetValueOrDefault().ToString("dd.MM.yyyy"));

                        break;
                    }
                }
            }

        }


        #region Разное

        /// <summary>
        /// Only RunTklProjectCalculation is handled. args must be a TklMessage, and
        /// ComputeTklProject runs on the thread that calls Notify and finishes before Notify
        /// returns.
        /// </summary>
        public void Notify(string eventType, object args)
        {
            if (eventType == TklEventTypes.RunTklProjectCalculation.ToString())
                ComputeTklProject(((TklMessage)args).CurrentProject);

        }

        /// <summary>
        /// Zero, including negative zero, becomes "-". Other values get at most three decimals with
        /// trailing zeros dropped, in the current culture: 1.23456 gives 1.235 and 2.5 gives 2.5,
        /// with the culture's decimal separator. NaN is not equal to 0, so it is formatted as text.
        /// </summary>
        private String FormatVal(Double val)
        {
            if (val == 0)
            {
                return "-";
            }
            else
            {
                return string.Format("{0:0.###}", val);
            }

        }


        #endregion

        #region Интерфейс

        /// <summary>
        /// Invokes the handlers only when at least one is attached; the sender is this manager.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
