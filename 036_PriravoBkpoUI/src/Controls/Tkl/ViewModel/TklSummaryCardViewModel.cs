/*
 * Backs a WPF summary card for one TklProject: stages are shown newest DateCreate first, and most
 * commands are enabled only while the stage selected in VerificationArea is Committed or Saved.
 * LoadData rebuilds the regional fire, ISDM fire, flight area and photo collections, then rewires
 * callbacks on the items selected in the grids. Saves and removals install a fresh ActionCommit
 * delegate on the project before calling Commit. On a Commit event that delegate runs
 * SaveProjectCallback on the dispatcher, which reselects the current stage, refreshes and reloads.
 * The verficationAreaChanged and firstLoad flags gate these reloads, and leshozList from
 * ComputeTklProject limits which fires are flagged for verification.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using Priravo.Bkpo.UI.Common.ViewModel;
using Priravo.Bkpo.UI.Controls.Tkl.Service;
using Torsalin.Exceptions;
using Priravo.Common.Helpers;
using Priravo.Common.Log;
using Priravo.Common.ResultService.Model;
using Priravo.Controls;
using Priravo.Controls.Model;
using Data.Gis.Model;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.DrawingShape;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Gis.Model.MapController;
using Data.Gis.Services;
using Data.Galretia.Model.Old;
using Data.Galretia.Model.Old.Repository;
using Torsalin.Common;
using Torsalin.Common.Helpers;
using Torsalin.Common.Helpers.ExceptionFriendlyDialog;
using Torsalin.Common.Notification;
using Torsalin.Common.ResultService.Model;
using Torsalin.Common.Security;
using Torsalin.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.ServerManagement.Messages;
using Torsalin.ServerManagement.Messages.TklMessage;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.Commands;
using Torsalin.UI.WPF.Controls;
using Torsalin.Validation;

namespace Priravo.Bkpo.UI.Controls.Tkl.ViewModel
{
    public sealed class TklSummaryCardViewModel : ViewModelBase, IEventSubscriber, IDisposable
    {
        #region Fields

		/// <summary>
		/// Dispose(bool) sets this at the end of every call, whatever the argument, so a second
		/// call skips the release of managed members.
		/// </summary>
		bool disposed;
		
        private Visibility splashSubGridVisibility;

        private Visibility splashVisibility;

        private Visibility participantCardVisibility;

        private bool photoTabEnabled;

        private UIElement participantCard;

        private CoordinatesFormatEnum coordinatesFormat;

        private readonly InteractiveErrorCollection interactiveErrors;

        private string errorText;

        /// <summary>
        /// Mirrors the last value passed to SetDirty, which writes the same value to the project's
        /// CurrentStage.Dirty.
        /// </summary>
        private bool isDirty;

        /// <summary>
        /// Grid that SelectGrid last parsed from a DataGrid's Name; RemoveCallback resets it to
        /// All.
        /// </summary>
        private SelectedGridName selectedGrid;

        /// <summary>
        /// While true, SaveProjectCallback ignores every monitor event. It starts true in the
        /// constructor and becomes false once LoadData finishes loading an existing project without
        /// a reported error. VerificationLesnAreaChanged also holds it true around its reload.
        /// </summary>
        private bool verficationAreaChanged;

        /// <summary>
        /// CurrentTklStageChanged triggers a reload only while this is false. LoadData clears it on
        /// every return path, including each early return after CheckAnyException.
        /// </summary>
        private bool firstLoad;

        private Action<bool> setDirtyMethod;

        /// <summary>
        /// Receives a bool after commits (true from most ActionCommit delegates, false from
        /// RefreshPhoto and from RemovePhoto's last-photo case) and the clicked item from
        /// ShowPhoto, so the handler has to accept either. It must be set before any commit or
        /// photo action runs, because every caller invokes it without a null check.
        /// </summary>
        private Action<object> updateDataContextMethod;

        #region Commands

        private RelayCommand<TklStage> currentTklStageChangedCommand;
        private RelayCommand addParticipantCommand;
        private RelayCommand removeParticipantCommand;
        private RelayCommand editParticipantCommand;
        private RelayCommand removeCommand;
        private RelayCommand refreshCommand;
        private RelayCommand printCommand;
        private RelayCommand saveCommand;
        private RelayCommand<object> showCommand;
        private RelayCommand<Ter> terSelectionChangedCommand;
        private RelayCommand verificationLesnAreaChangedCommand;
        private RelayCommand<IList> gridSelectionChangedCommand;
        private RelayCommand<RoutedEventArgs> selectGridCommand;
        private RelayCommand printAllAndSaveCommand;
        private RelayCommand openFolderCommand;
        private RelayCommand<object> showPhotoCommand;
        private RelayCommand createRouteCommand;
        private RelayCommand exportCommand;

        #endregion Commands

        private bool areaTabEnabled;

        private bool isMainInfoExpand;

        #region Collections

        private ObservableCollection<Ter> terList;

        private ObservableCollection<string> cityList;

        private ObservableCollection<IsdmFireDecorator> isdmFireList;

        private ObservableCollection<TklRegionalFireViewModel> regionalFireList;

        private ObservableCollection<TklAreaViewModel> flyAreaList;

        private ObservableCollection<TklPhotoViewModel> photoList;

        /// <summary>
        /// Leshoz entries produced by ComputeTklProject. While it is null, FillIsdmFireList and
        /// FillRegionalFireList skip the id match, so the verification flag then depends only on
        /// the user state (and on PointsPrescribed for regional fires), and no regional fire is
        /// hidden.
        /// </summary>
        private IList<Leshoz> leshozList;

        /// <summary>
        /// Sorted view over the project's TklStageList; Dispose detaches its Source.
        /// </summary>
        private CollectionViewSource viewSource;

        #endregion Collections

        private TklProject tklProject;

        private TklParticipant selectedTklParticipant;

        private TklStage selectedTklStage;

        private IList<IsdmFireDecorator> selectedIsdmFireDecorators;

        private IList<TklRegionalFireViewModel> selectedTklRegionalFireViewModels;

        private IList<TklAreaViewModel> selectedTklAreaViewModels;

        private IList<TklPhotoViewModel> selectedTklPhotoViewModels;

        #endregion Fields

        #region Properties

        public Visibility SplashVisibility
        {
            get { return this.splashVisibility; }
            set
            {
                this.splashVisibility = value;
                this.NotifyPropertyChanged("SplashVisibility");
            }
        }

        public InteractiveErrorCollection InteractiveErrors
        {
            get { return this.interactiveErrors; }
        }

        public Visibility SplashSubGridVisibility
        {
            get { return this.splashSubGridVisibility; }
            set
            {
                if (this.splashSubGridVisibility != value)
                {
                    this.splashSubGridVisibility = value;
                    this.NotifyPropertyChanged("SplashSubGridVisibility");
                }
            }
        }

        public Visibility ParticipantCardVisibility
        {
            get { return this.participantCardVisibility; }
            set
            {
                if (this.participantCardVisibility != value)
                {
                    this.participantCardVisibility = value;
                    this.NotifyPropertyChanged("ParticipantCardVisibility");
                }
            }
        }

        public bool PhotoTabEnabled
        {
            get { return this.photoTabEnabled; }
            set
            {
                if (this.photoTabEnabled != value)
                {
                    this.photoTabEnabled = value;
                    this.NotifyPropertyChanged("PhotoTabEnabled");
                }
            }
        }

        public bool AreaTabEnabled
        {
            get { return this.areaTabEnabled; }
            set
            {
                if (this.areaTabEnabled != value)
                {
                    this.areaTabEnabled = value;
                    this.NotifyPropertyChanged("AreaTabEnabled");
                }
            }
        }

        public UIElement ParticipantCard
        {
            get { return this.participantCard; }
            set
            {
                if (this.participantCard != value)
                {
                    this.participantCard = value;
                    this.NotifyPropertyChanged("ParticipantCard");
                }
            }
        }

        public string ErrorText
        {
            get { return this.errorText; }
            set
            {
                if (this.errorText != value)
                {
                    this.errorText = value;
                    this.NotifyPropertyChanged("ErrorText");
                }
            }
        }

        public bool IsMainInfoExpand
        {
            get { return this.isMainInfoExpand; }
            set
            {
                if (this.isMainInfoExpand != value)
                {
                    this.isMainInfoExpand = value;
                    this.NotifyPropertyChanged("IsMainInfoExpand");
                }
            }
        }

        public Action<bool> SetDirtyMethod
        {
            get { return this.setDirtyMethod; }
            set
            {
                if (this.setDirtyMethod != value)
                {
                    this.setDirtyMethod = value;
                    this.NotifyPropertyChanged("SetDirtyMethod");
                }
            }
        }

        public Action<object> UpdateDataContextMethod
        {
            get { return this.updateDataContextMethod; }
            set
            {
                if (this.updateDataContextMethod != value)
                {
                    this.updateDataContextMethod = value;
                    this.NotifyPropertyChanged("UpdateDataContextMethod");
                }
            }
        }

        /// <summary>
        /// Pass-through to the project's photo count; its change notification is raised by
        /// TklSummaryCardViewModelPropertyChanged.
        /// </summary>
        public int PhotoCount
        {
            get { return this.TklProjectInternal.СountPhoto; }
        }

        public RelayCommand<TklStage> CurrentTklStageChangedCommand
        {
            get { return this.currentTklStageChangedCommand; }
            set
            {
                if (this.currentTklStageChangedCommand != value)
                {
                    this.currentTklStageChangedCommand = value;
                    this.NotifyPropertyChanged("CurrentTklStageChangedCommand");
                }
            }
        }

        public RelayCommand AddParticipantCommand
        {
            get { return this.addParticipantCommand; }
            set
            {
                if (this.addParticipantCommand != value)
                {
                    this.addParticipantCommand = value;
                    this.NotifyPropertyChanged("AddParticipantCommand");
                }
            }
        }

        public RelayCommand RemoveParticipantCommand
        {
            get { return this.removeParticipantCommand; }
            set
            {
                if (this.removeParticipantCommand != value)
                {
                    this.removeParticipantCommand = value;
                    this.NotifyPropertyChanged("RemoveParticipantCommand");
                }
            }
        }

        public RelayCommand EditParticipantCommand
        {
            get { return this.editParticipantCommand; }
            set
            {
                if (this.editParticipantCommand != value)
                {
                    this.editParticipantCommand = value;
                    this.NotifyPropertyChanged("EditParticipantCommand");
                }
            }
        }

        public RelayCommand RemoveCommand
        {
            get { return this.removeCommand; }
            set
            {
                if (this.removeCommand != value)
                {
                    this.removeCommand = value;
                    this.NotifyPropertyChanged("RemoveCommand");
                }
            }
        }

        public RelayCommand RefreshCommand
        {
            get { return this.refreshCommand; }
            set
            {
                if (this.refreshCommand != value)
                {
                    this.refreshCommand = value;
                    this.NotifyPropertyChanged("RefreshCommand");
                }
            }
        }

        public RelayCommand PrintCommand
        {
            get { return this.printCommand; }
            set
            {
                if (this.printCommand != value)
                {
                    this.printCommand = value;
                    this.NotifyPropertyChanged("PrintCommand");
                }
            }
        }

        public RelayCommand SaveCommand
        {
            get { return this.saveCommand; }
            set
            {
                if (this.saveCommand != value)
                {
                    this.saveCommand = value;
                    this.NotifyPropertyChanged("SaveCommand");
                }
            }
        }

        public RelayCommand<object> ShowCommand
        {
            get { return this.showCommand; }
            set
            {
                if (this.showCommand != value)
                {
                    this.showCommand = value;
                    this.NotifyPropertyChanged("ShowCommand");
                }
            }
        }

        public RelayCommand<Ter> TerSelectionChangedCommand
        {
            get { return this.terSelectionChangedCommand; }
            set
            {
                if (this.terSelectionChangedCommand != value)
                {
                    this.terSelectionChangedCommand = value;
                    this.NotifyPropertyChanged("TerSelectionChangedCommand");
                }
            }
        }

        public RelayCommand VerificationLesnAreaChangedCommand
        {
            get { return this.verificationLesnAreaChangedCommand; }
            set
            {
                if (this.verificationLesnAreaChangedCommand != value)
                {
                    this.verificationLesnAreaChangedCommand = value;
                    this.NotifyPropertyChanged("VerificationLesnAreaChangedCommand");
                }
            }
        }

        public RelayCommand<IList> GridSelectionChangedCommand
        {
            get { return this.gridSelectionChangedCommand; }
            set
            {
                if (this.gridSelectionChangedCommand != value)
                {
                    this.gridSelectionChangedCommand = value;
                    this.NotifyPropertyChanged("GridSelectionChangedCommand");
                }
            }
        }

        public RelayCommand<RoutedEventArgs> SelectGridCommand
        {
            get { return this.selectGridCommand; }
            set
            {
                if (this.selectGridCommand != value)
                {
                    this.selectGridCommand = value;
                    this.NotifyPropertyChanged("SelectGridCommand");
                }
            }
        }

        public RelayCommand PrintAllAndSaveCommand
        {
            get { return this.printAllAndSaveCommand; }
            set
            {
                if (this.printAllAndSaveCommand != value)
                {
                    this.printAllAndSaveCommand = value;
                    this.NotifyPropertyChanged("PrintAllAndSaveCommand");
                }
            }
        }

        public RelayCommand OpenFolderCommand
        {
            get { return this.openFolderCommand; }
            set
            {
                if (this.openFolderCommand != value)
                {
                    this.openFolderCommand = value;
                    this.NotifyPropertyChanged("OpenFolderCommand");
                }
            }
        }

        public RelayCommand<object> ShowPhotoCommand
        {
            get { return this.showPhotoCommand; }
            set
            {
                if (this.showPhotoCommand != value)
                {
                    this.showPhotoCommand = value;
                    this.NotifyPropertyChanged("ShowPhotoCommand");
                }
            }
        }

        public RelayCommand CreateRouteCommand
        {
            get { return this.createRouteCommand; }
            set
            {
                if (this.createRouteCommand != value)
                {
                    this.createRouteCommand = value;
                    this.NotifyPropertyChanged("CreateRouteCommand");
                }
            }
        }

        public RelayCommand ExportCommand
        {
            get { return this.exportCommand; }
            set
            {
                if (this.exportCommand != value)
                {
                    this.exportCommand = value;
                    this.NotifyPropertyChanged("ExportCommand");
                }
            }
        }

        public ObservableCollection<Ter> TerList
        {
            get { return this.terList; }
            private set
            {
                if (this.terList != value)
                {
                    this.terList = value;
                    this.NotifyPropertyChanged("TerList");
                }
            }
        }

        public ObservableCollection<string> CityList
        {
            get { return this.cityList; }
            private set
            {
                if (this.cityList != value)
                {
                    this.cityList = value;
                    this.NotifyPropertyChanged("CityList");
                }
            }
        }

        public ObservableCollection<IsdmFireDecorator> IsdmFireList
        {
            get { return this.isdmFireList; }
            private set
            {
                if (this.isdmFireList != value)
                {
                    this.isdmFireList = value;
                    this.NotifyPropertyChanged("IsdmFireList");
                }
            }
        }

        public ObservableCollection<TklRegionalFireViewModel> RegionalFireList
        {
            get { return this.regionalFireList; }
            private set
            {
                if (this.regionalFireList != value)
                {
                    this.regionalFireList = value;
                    this.NotifyPropertyChanged("RegionalFireList");
                }
            }
        }

        public ObservableCollection<TklAreaViewModel> FlyAreaList
        {
            get { return this.flyAreaList; }
            private set
            {
                if (this.flyAreaList != value)
                {
                    this.flyAreaList = value;
                    this.NotifyPropertyChanged("FlyAreaList");
                }
            }
        }

        public ObservableCollection<TklPhotoViewModel> PhotoList
        {
            get { return this.photoList; }
            private set
            {
                if (this.photoList != value)
                {
                    this.photoList = value;
                    this.NotifyPropertyChanged("PhotoList");
                }
            }
        }

        /// <summary>
        /// Built in the constructor by TklToolsService from ShowCommand, so ShowCommand has to
        /// exist before this is assigned; ShowPhotoMenuItems below follows the same rule with
        /// ShowPhotoCommand.
        /// </summary>
        public ObservableCollection<System.Windows.Controls.MenuItem> ShowMenuItems { get; }
       

        public ObservableCollection<System.Windows.Controls.MenuItem> ShowPhotoMenuItems { get; }
        
        public CollectionViewSource ViewSource
        {
            get { return this.viewSource; }
            set
            {
                if (this.viewSource != value)
                {
                    this.viewSource = value;
                    this.NotifyPropertyChanged("ViewSource");
                }
            }
        }

        public TklProject TklProjectInternal
        {
            get { return this.tklProject; }
            private set
            {
                if (this.tklProject != value)
                {
                    this.tklProject = value;
                    this.NotifyPropertyChanged("TklProjectInternal");
                }
            }
        }

        public TklParticipant SelectedTklParticipant
        {
            get { return this.selectedTklParticipant; }
            set
            {
                if (this.selectedTklParticipant != value)
                {
                    this.selectedTklParticipant = value;
                    this.NotifyPropertyChanged("SelectedTklParticipant");
                }
            }
        }

        public TklStage SelectedTklStage
        {
            get { return this.selectedTklStage; }
            set
            {
                if (this.selectedTklStage != value)
                {
                    this.selectedTklStage = value;
                    this.NotifyPropertyChanged("SelectedTklStage");
                }
            }
        }

        /// <summary>
        /// This and the three selection lists below are assigned only by GridSelectionChanged, with
        /// the list the grid reports. They stay null until a selection arrives, and the Remove
        /// methods return early when theirs is null or empty.
        /// </summary>
        public IList<IsdmFireDecorator> SelectedIsdmFireDecorators
        {
            get { return this.selectedIsdmFireDecorators; }
            private set
            {
                if (this.selectedIsdmFireDecorators != value)
                {
                    this.selectedIsdmFireDecorators = value;
                    this.NotifyPropertyChanged("SelectedIsdmFireDecorators");
                }
            }
        }

        public IList<TklRegionalFireViewModel> SelectedTklRegionalFireViewModels
        {
            get { return this.selectedTklRegionalFireViewModels; }
            private set
            {
                if (this.selectedTklRegionalFireViewModels != value)
                {
                    this.selectedTklRegionalFireViewModels = value;
                    this.NotifyPropertyChanged("SelectedTklRegionalFireViewModels");
                }
            }
        }

        public IList<TklAreaViewModel> SelectedTklAreaViewModels
        {
            get { return this.selectedTklAreaViewModels; }
            private set
            {
                if (this.selectedTklAreaViewModels != value)
                {
                    this.selectedTklAreaViewModels = value;
                    this.NotifyPropertyChanged("SelectedTklAreaViewModels");
                }
            }
        }

        public IList<TklPhotoViewModel> SelectedTklPhotoViewModels
        {
            get { return this.selectedTklPhotoViewModels; }
            private set
            {
                if (this.selectedTklPhotoViewModels != value)
                {
                    this.selectedTklPhotoViewModels = value;
                    this.NotifyPropertyChanged("SelectedTklPhotoViewModels");
                }
            }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Requires a non-null project: its TklStageList is read to build the view source, so a
        /// null argument fails at that line. Data is not loaded here; LoadData has to be called
        /// afterwards.
        /// </summary>
        public TklSummaryCardViewModel(TklProject tklProject)
        {
            // Starting true keeps SaveProjectCallback inert until LoadData completes a first load.
            this.verficationAreaChanged = true;
            this.interactiveErrors = new InteractiveErrorCollection();

            this.TklProjectInternal = tklProject;
            this.ViewSource = new CollectionViewSource() { Source = this.TklProjectInternal.TklStageList };
            // Descending DateCreate puts the newest stage at the top; with stages created on two
            // different days, the later one is listed first.
            this.ViewSource.SortDescriptions.Add(new SortDescription("DateCreate", ListSortDirection.Descending));

            // Stage-dependent commands share the CanExcecute checks. ShowCommand, the two grid
            // commands, PrintAllAndSaveCommand, OpenFolderCommand and ShowPhotoCommand have no
            // predicate and stay enabled. Route creation and export use CanBak instead.
            this.CurrentTklStageChangedCommand = new RelayCommand<TklStage>(this.CurrentTklStageChanged, this.CanExcecute);
            this.AddParticipantCommand = new RelayCommand(this.AddParticipant, this.CanParicipantExcecute);
            this.EditParticipantCommand = new RelayCommand(this.EditParticipant, this.CanParicipantExcecute);
            this.RemoveParticipantCommand = new RelayCommand(this.RemoveParticipant, this.CanParicipantExcecute);
            this.RemoveCommand = new RelayCommand(this.Remove, this.CanExcecute);
            this.RefreshCommand = new RelayCommand(this.Refresh, this.CanExcecute);
            this.PrintCommand = new RelayCommand(this.Print, this.CanExcecute);
            this.SaveCommand = new RelayCommand(this.Save, this.CanExcecute);
            this.ShowCommand = new RelayCommand<object>(this.ShowOnMap);
            this.TerSelectionChangedCommand = new RelayCommand<Ter>(this.TerSelectionChanged, this.CanExcecute);
            this.VerificationLesnAreaChangedCommand = new RelayCommand(this.VerificationLesnAreaChanged, this.CanExcecute);
            this.GridSelectionChangedCommand = new RelayCommand<IList>(this.GridSelectionChanged);
            this.SelectGridCommand = new RelayCommand<RoutedEventArgs>(this.SelectGrid);
            this.PrintAllAndSaveCommand = new RelayCommand(this.PrintAllAndSave);
            this.OpenFolderCommand = new RelayCommand(this.OpenFolder);
            this.ShowPhotoCommand = new RelayCommand<object>(this.ShowPhoto);
            this.CreateRouteCommand = new RelayCommand(this.CreateRoute, this.CanBak);
            this.ExportCommand = new RelayCommand(this.ExportProject, this.CanBak);
            // The menu builders take the commands created just above, so these two lines have to
            // stay after them.
            this.ShowMenuItems = this.TklToolsService.GetStageShowMenuItems(this.ShowCommand);
            this.ShowPhotoMenuItems = this.TklToolsService.GetPhotoShowMenuItems(this.ShowPhotoCommand);             

			// Paired with the unsubscribe in Dispose(bool); the handler re-raises photo count
			// changes.
			this.TklProjectInternal.PropertyChanged += this.TklSummaryCardViewModelPropertyChanged;

            // The filter window runs from five days before construction to one day after it.
            this.FilterDateBegin = DateTime.Now.AddDays(-5);
            this.FilterDateEnd = DateTime.Now.AddDays(1);
        }

        #endregion Constructor

        #region Privates

        /// <summary>
        /// Enables the participant commands only when VerificationArea has a selected stage whose
        /// state is Committed or Saved. With no stage, or in any other state such as New, Created
        /// or Inconsistent, they are disabled.
        /// </summary>
        private bool CanParicipantExcecute()
        {
            if (this.VerificationArea.SelectedTklStage == null)
            {
                return false;
            }

            return
                this.VerificationArea.SelectedTklStage.StageState == ObjectState.Committed ||
                this.VerificationArea.SelectedTklStage.StageState == ObjectState.Saved;
        }

        private bool CanExcecute()
        {
            if (this.VerificationArea.SelectedTklStage == null)
            {
                return false;
            }

            var state = this.VerificationArea.SelectedTklStage.StageState;

            return state == ObjectState.Committed || state == ObjectState.Saved;
        }

        /// <summary>
        /// Overload matching predicates that take the command argument; the argument is ignored and
        /// the result matches the parameterless check.
        /// </summary>
        private bool CanExcecute(object obj)
        {
            if (this.VerificationArea.SelectedTklStage == null)
            {
                return false;
            }

            var state = this.VerificationArea.SelectedTklStage.StageState;

            return state == ObjectState.Committed || state == ObjectState.Saved;
        }

        /// <summary>
        /// Recomputes the project's decision for the selected stage when that stage reports a
        /// change to its Ter property; other property names are ignored.
        /// </summary>
        private void SelectedTklStage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Ter")
            {
                this.TklProjectInternal.ComputeDecision(this.SelectedTklStage);
            }
        }

        /// <summary>
        /// The project's notifications name PhotoSrcNum or СountPhoto rather than PhotoCount, so
        /// either one is forwarded as a PhotoCount change, and bindings on the card then read the
        /// new count.
        /// </summary>
        private void TklSummaryCardViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "PhotoSrcNum" || e.PropertyName == "СountPhoto")
            {
                this.NotifyPropertyChanged("PhotoCount");
            }
        }

        #endregion Privates

        #region Public Methods

        /// <summary>
        /// Rebuilds the card from the current project. SelectedTklStage must be non-null on entry,
        /// because the regional, ISDM and area lists read it before the first stage is selected
        /// further down. The photo list comes from the whole project instead. After each step
        /// CheckAnyException is consulted, and a reported error ends the load, leaving the later
        /// collections as they were.
        /// </summary>
        public void LoadData()
        {
            if (this.TklProjectInternal != null)
            {
                this.FillRegionalFireList();
                if (this.CheckAnyException())
                {
                    this.firstLoad = false;
                    return;
                }

                this.FillIsdmFireList();
                if (this.CheckAnyException())
                {
                    this.firstLoad = false;
                    return;
                }

                this.FillAreaList();
                if (this.CheckAnyException())
                {
                    this.firstLoad = false;
                    return;
                }

                this.FillPhotoList();
                if (this.CheckAnyException())
                {
                    this.firstLoad = false;
                    return;
                }

                if (this.TklProjectInternal.TklStageList.Any())
                {
                    // Picks the first stage in list order, which need not be the top row of the
                    // DateCreate-sorted view.
                    this.SelectedTklStage = this.TklProjectInternal.TklStageList[0];
                    if (this.CheckAnyException())
                    {
                        this.firstLoad = false;
                        return;
                    }
                }

                // The commit delegate marshals through DispatcherObject, so it is installed and
                // Commit is called only when a dispatcher is set.
                if (this.DispatcherObject != null)
                {
                    // Commit results are handled on the dispatcher thread: first
                    // SaveProjectCallback with the event, then UpdateDataContextMethod(true).
                    // Dispatcher.Invoke is synchronous, so the two run in this order.
                    this.TklProjectInternal.ActionCommit = new RelayCommand<EntityMonitorEvent>(o =>
                    {
                        this.DispatcherObject.Invoke(new Action<EntityMonitorEvent>(this.SaveProjectCallback), DispatcherPriority.Normal, o);
                        this.DispatcherObject.Invoke(this.UpdateDataContextMethod, true);
                    });
                    this.TklProjectInternal.Commit();
                    if (this.CheckAnyException())
                    {
                        this.firstLoad = false;
                        return;
                    }
                }

                // Reached only when every step above succeeded; from here on, commit events reach
                // SaveProjectCallback.
                this.verficationAreaChanged = false;
            }
            else
            {
                // With no project, a new one is requested from TklProjectService and given commit
                // and refresh delegates. No Commit is issued on this path.
                this.TklProjectInternal = this.TklProjectService.GetNew(Guid.Empty);
                if (this.CheckAnyException())
                {
                    this.firstLoad = false;
                    return;
                }

                this.TklProjectInternal.ActionCommit = new RelayCommand<EntityMonitorEvent>(o =>
                {
                    this.DispatcherObject.Invoke(new Action<EntityMonitorEvent>(this.SaveProjectCallback), DispatcherPriority.Normal, o);
                    this.DispatcherObject.Invoke(this.UpdateDataContextMethod, true);
                });

                // ActionRefresh runs Refresh on the dispatcher, which in turn reloads through
                // LoadData.
                this.TklProjectInternal.ActionRefresh = () =>
                {
                    this.DispatcherObject.Invoke(new Action(this.Refresh), DispatcherPriority.Normal);
                };
            }

            // Base and Airbase users choose from the project's AcceptorList; Supervisor and every
            // other state get the full TerList.
            switch (this.VerificationArea.UserState)
            {
                case TklUserState.Base:
                    {
                        this.TerList = this.TklProjectInternal.AcceptorList;
                        break;
                    }
                case TklUserState.Airbase:
                    {
                        this.TerList = this.TklProjectInternal.AcceptorList;
                        break;
                    }
                case TklUserState.Supervisor:
                    {
                        this.TerList = this.TklProjectInternal.TerList;
                        break;
                    }
                default:
                    {
                        this.TerList = this.TklProjectInternal.TerList;
                        break;
                    }
            }

            // Re-applies the current grid selections so their items get callbacks bound to this
            // project. A null selection matches none of the type checks in GridSelectionChanged
            // and changes nothing.
            this.GridSelectionChanged((IList)this.SelectedIsdmFireDecorators);
			
            if (this.CheckAnyException())
            {
                this.firstLoad = false;
                return;
            }

            this.GridSelectionChanged((IList)this.SelectedTklRegionalFireViewModels);
            if (this.CheckAnyException())
            {
                this.firstLoad = false;
                return;
            }

            this.GridSelectionChanged((IList)this.SelectedTklAreaViewModels);
            if (this.CheckAnyException())
            {
                this.firstLoad = false;
                return;
            }

            this.GridSelectionChanged((IList)this.SelectedTklPhotoViewModels);
            if (this.CheckAnyException())
            {
                this.firstLoad = false;
                return;
            }

            this.firstLoad = false;
        }

        /// <summary>
        /// For each ISDM fire, the verification flag is true only for Base, Airbase or Supervisor
        /// users, and only when leshozList is null or holds the fire's IdLeshoz. Example:
        /// leshozList ids {3, 5} and a Base user give true for IdLeshoz 5 and false for IdLeshoz 4;
        /// any other user state gives false.
        /// </summary>
        private void FillIsdmFireList()
        {
            this.IsdmFireList = new ObservableCollection<IsdmFireDecorator>();
            foreach (var isdmF in this.SelectedTklStage.IsdmFires)
            {
                bool verificationArea = ((this.VerificationArea.UserState == TklUserState.Base) ||
                                         (this.VerificationArea.UserState == TklUserState.Airbase) ||
                                         (this.VerificationArea.UserState == TklUserState.Supervisor)) &&
                                        (this.leshozList == null || this.leshozList.Any(x => x.Id == isdmF.IdLeshoz));
                this.IsdmFireList.Add(new IsdmFireDecorator(isdmF, verificationArea));
            }
        }

        /// <summary>
        /// Builds one view model per regional fire of the selected stage, swapping unsaved entries
        /// for their saved counterparts, and then re-sorts the result by call number.
        /// </summary>
        private void FillRegionalFireList()
        {
            this.RegionalFireList = new ObservableCollection<TklRegionalFireViewModel>();
            foreach (Fires fire1 in this.SelectedTklStage.Fires)
            {
                var fire = fire1;
                // An unsaved fire (Id zero or below) that carries a Nom is replaced by the
                // project's regional fire linked to the ISDM fire whose ATLAS_ID equals Nom.
                // Example: Nom 812 matches the ISDM fire with ATLAS_ID 812 and Id 40, and the
                // project's regional fire whose IsdmFire.Id is 40 is used. If either lookup fails,
                // the original entry is kept.
                if (fire1.Id <= 0 && fire1.Nom.HasValue)
                {
                    var feuIsdm = this.SelectedTklStage.IsdmFires.FirstOrDefault(
                        x => x.ATLAS_ID.HasValue && x.ATLAS_ID.Value == fire1.Nom.Value);
                    if (feuIsdm != null)
                    {
                        var fir = this.TklProjectInternal.RegionalFires.FirstOrDefault(x => x.IsdmFire != null && x.IsdmFire.Id == feuIsdm.Id);
                        if (fir != null)
                        {
                            fire = fir;
                        }
                    }
                }

                // True only for Base, Airbase or Supervisor users, with a fire whose
                // PointsPrescribed is set, and when leshozList is null or contains any one of its
                // FireRegionCode, LocationRegionCode or RegionRightCode.
                bool verificationArea =
                    ((this.VerificationArea.UserState == TklUserState.Base ||
                      this.VerificationArea.UserState == TklUserState.Airbase ||
                      this.VerificationArea.UserState == TklUserState.Supervisor)) &&
                    ((fire != null && fire.PointsPrescribed) &&
                     (this.leshozList == null ||
                      (fire.FireRegionCode != null && this.leshozList.Any(x => x.Id == fire.FireRegionCode.Value)) ||
                      (fire.LocationRegionCode != null && this.leshozList.Any(x => x.Id == fire.LocationRegionCode.Value)) ||
                      (fire.RegionRightCode != null && this.leshozList.Any(x => x.Id == fire.RegionRightCode.Value))));
                // Hidden applies only to Airbase users, and only when a leshoz list exists and
                // contains the fire's LocationRegionCode.
                bool hidden = (fire != null && this.leshozList != null && this.leshozList.FirstOrDefault(x => fire.LocationRegionCode == x.Id) != null && this.VerificationArea.UserState == TklUserState.Airbase);

                this.RegionalFireList.Add(new TklRegionalFireViewModel(fire, verificationArea, hidden));
            }
            // Fires without a call number sort by "zz" plus their name, which places them after
            // typical call numbers. Example: call numbers "12" and "A3" and an unnumbered fire
            // named Lake give keys "12", "A3", "zzLake", in that order.
            this.RegionalFireList = new ObservableCollection<TklRegionalFireViewModel>(this.RegionalFireList.OrderBy(fire =>
            {
                if (fire.Fires == null || fire.Fires.CallNum == null)
                {
                    return "zz" + fire.FireName;
                }

                return fire.Fires.CallNum;
            }));
        }

        private void FillAreaList()
        {
            this.FlyAreaList = new ObservableCollection<TklAreaViewModel>();
            var areas = this.SelectedTklStage.TklFlightAreas;
            // A stage with a null or empty area list leaves FlyAreaList as a new empty collection.
            if (areas == null || !areas.Any())
            {
                return;
            }

            foreach (TklFlightArea f in areas)
            {
                // The nested initializers for Lowest, Highest, Left and Right assign into objects
                // the view model already holds rather than creating new ones, so TklAreaViewModel
                // has to create those four points itself.
                TklAreaViewModel area = new TklAreaViewModel()
                {
                    Id = f.Id,
                    IdTklStage = f.IdTklStage,
                    Lowest =
                    {
                        Longitude = f.Lowest.Longitude,
                        Latitude = f.Lowest.Latitude
                    },
                    Highest =
                    {
                        Longitude = f.Highest.Longitude,
                        Latitude = f.Highest.Latitude
                    },
                    Left =
                    {
                        Longitude = f.Left.Longitude,
                        Latitude = f.Left.Latitude
                    },
                    Right =
                    {
                        Longitude = f.Right.Longitude,
                        Latitude = f.Right.Latitude
                    }
                };

                this.FlyAreaList.Add(area);
            }
        }

        private void FillPhotoList()
        {
            this.PhotoList = new ObservableCollection<TklPhotoViewModel>();
            // Photos are taken from the whole project, not from the selected stage. Null or empty
            // leaves an empty PhotoList.
            var photos = this.TklProjectInternal.TklPhotoList;
            if (photos == null || !photos.Any())
            {
                return;
            }

            foreach (TklPhoto f in photos)
            {
                // Besides copying fields, the source coordinates are converted with
                // ToDecimalDegree into the Longitude/Latitude properties, for both the main and
                // the additional source.
                TklPhotoViewModel photo = new TklPhotoViewModel(f)
                {

                    Id = f.Id,
                    IdTklStage = f.IdTklStage,
                    PhotoName = f.PhotoName,
                    SrcName = f.SrcName,
                    КодУТРП = f.SrcCode,
                    SrcPath = f.SrcPath,
                    SrcCoordinatesPHI = f.SrcCoordinatesPHI,
                    SrcCoordinatesLAMBDA = f.SrcCoordinatesLAMBDA,
                    TklProject = f.TklProject,
                    LongitudeSource = f.SrcCoordinatesLAMBDA.ToDecimalDegree(),
                    LatitudeSource = f.SrcCoordinatesPHI.ToDecimalDegree(),
                    DateCreate = f.DateCreate,
                    PhotoAddName = f.PhotoAddName,
                    SrcAddName = f.SrcAddName,
                    SrcAddCode = f.SrcAddCode,
                    SrcAddPath = f.SrcAddPath,
                    SrcAddCoordinatesPHI = f.SrcAddCoordinatesPHI,
                    SrcAddCoordinatesLAMBDA = f.SrcAddCoordinatesLAMBDA,
                    LongitudeAddSource = f.SrcAddCoordinatesLAMBDA.ToDecimalDegree(),
                    LatitudeAddSource = f.SrcAddCoordinatesPHI.ToDecimalDegree(),
                    AzimuthCenter = f.AzimuthCenter,
                    DistanceCenter = f.DistanceCenter,
                    TipNaimenovanie = f.TipNaimenovanie,
                    PhotoDescription = f.PhotoDescription,
                    PhotoPath = f.PhotoPath,
                    Tags = f.Tags
                };
                this.PhotoList.Add(photo);
            }
        }

        /// <summary>
        /// Records which grid the event came from by parsing the DataGrid's Name, ignoring case,
        /// into SelectedGridName. Sources other than a DataGrid are ignored. A name with no
        /// matching enum member makes Enum.Parse throw ArgumentException.
        /// </summary>
        private void SelectGrid(RoutedEventArgs obj)
        {
            var grid = obj.OriginalSource as System.Windows.Controls.DataGrid;
            if (grid == null)
            {
                return;
            }

            this.selectedGrid = (SelectedGridName)Enum.Parse(typeof(SelectedGridName), grid.Name, true);
        }

        /// <summary>
        /// Stores the list under the selection property matching its element type and, for fire
        /// lists, attaches callbacks that keep the project's completion flags current. A list of
        /// any other type, or null, changes nothing.
        /// </summary>
        private void GridSelectionChanged(IList selectedList)
        {
            if (selectedList is IList<IsdmFireDecorator>)
            {
                this.SelectedIsdmFireDecorators = (IList<IsdmFireDecorator>)selectedList;
                if (this.SelectedIsdmFireDecorators == null)
                {
                    return;
                }

                foreach (var o in this.SelectedIsdmFireDecorators)
                {
                    // Each callback is assigned, not added, so repeated calls do not stack
                    // handlers. All returns true for an empty collection, so a project with no
                    // regional fires reports SupportCalculationDone as true.
                    o.SupportCalculationAvailableChanged =
                        () =>
                        {
                            this.TklProjectInternal.SupportCalculationDone = this.TklProjectInternal.RegionalFires.All(x => x.SupportCalculationAvailable);
                        };
                }
            }
            else if (selectedList is IList<TklRegionalFireViewModel>)
            {
                this.SelectedTklRegionalFireViewModels = (IList<TklRegionalFireViewModel>)selectedList;
                if (this.SelectedTklRegionalFireViewModels == null)
                {
                    return;
                }

                foreach (var o in this.SelectedTklRegionalFireViewModels)
                {
                    // Finishing a computation updates both ComputeDone and SupportCalculationDone;
                    // a result-view change updates only SupportCalculationDone.
                    o.ComputeDone = () =>
                    {
                        this.TklProjectInternal.ComputeDone = this.TklProjectInternal.RegionalFires.All(x => x.ComputeDone);
                        this.TklProjectInternal.SupportCalculationDone = this.TklProjectInternal.RegionalFires.All(x => x.SupportCalculationAvailable);
                    };
                    o.ViewResultChanged = () =>
                    {
                        this.TklProjectInternal.SupportCalculationDone = this.TklProjectInternal.RegionalFires.All(x => x.SupportCalculationAvailable);
                    };
                }
            }
            else if (selectedList is IList<TklAreaViewModel>)
            {
                this.SelectedTklAreaViewModels = (IList<TklAreaViewModel>)selectedList;
                if (this.SelectedTklAreaViewModels == null)
                {
                    return;
                }
            }
            else if (selectedList is IList<TklPhotoViewModel>)
            {
                this.SelectedTklPhotoViewModels = (IList<TklPhotoViewModel>)selectedList;
                if (this.SelectedTklPhotoViewModels == null)
                {
                    return;
                }
            }
        }

        #region Tkl Stage

        /// <summary>
        /// Stages in New, Created or Inconsistent state put the user into Airbase mode and
        /// recompute the project; other states use Base mode, and a null stage resets
        /// VerificationArea to Base. Whenever a stage is given, the photo and area tabs are
        /// disabled and the decision is recomputed.
        /// </summary>
        private void CurrentTklStageChanged(TklStage currentTklStage)
        {
            this.SelectedTklStage = currentTklStage;
            if (this.SelectedTklStage == null)
            {
                this.VerificationArea.Reset(TklUserState.Base);
            }
            else
            {
                if (this.SelectedTklStage.StageState == ObjectState.New || this.SelectedTklStage.StageState == ObjectState.Created ||
                    this.SelectedTklStage.StageState == ObjectState.Inconsistent)
                {
                    this.VerificationArea.UserState = TklUserState.Airbase;
                    this.ComputeTklProject();
                }
                else
                {
                    this.VerificationArea.UserState = TklUserState.Base;
                }

                this.PhotoTabEnabled = false;
                this.AreaTabEnabled = false;
                this.TklProjectInternal.ComputeDecision(this.SelectedTklStage);
            }

            // Reloads only outside the first load, so a stage change raised while LoadData is
            // running does not start a nested load.
            if (!this.firstLoad)
            {
                this.LoadData();
            }
        }

        #region Logic

        /// <summary>
        /// With a stage selected, the ter id is updated only when a different, non-null ter
        /// arrives, but the project is recomputed and reloaded either way.
        /// </summary>
        private void TerSelectionChanged(Ter obj)
        {
            if (this.SelectedTklStage == null)
            {
                this.VerificationArea.Reset(TklUserState.Base);
            }
            else
            {
                if (obj != null && this.VerificationArea.SelectedTer != obj)
                {
                    this.VerificationArea.IdTer = obj.Id;
                }

                this.ComputeTklProject();
                this.LoadData();
            }
        }

        /// <summary>
        /// The flag is held true for the whole reload, so commit events raised during it are
        /// ignored by SaveProjectCallback; it is cleared again afterwards even if LoadData stopped
        /// early.
        /// </summary>
        private void VerificationLesnAreaChanged()
        {
            this.verficationAreaChanged = true;
            this.LoadData();
            this.verficationAreaChanged = false;
        }

        /// <summary>
        /// Only prepares a participant for the selected stage with a default position and exposes
        /// it as SelectedTklParticipant; nothing is added to the stage or committed here.
        /// </summary>
        private void AddParticipant()
        {
            if (this.SelectedTklStage == null)
            {
                return;
            }

            this.SelectedTklParticipant = new TklParticipant() { IdTklStage = this.SelectedTklStage.Id, PersonPosition = "Оператор ДЗ" };
        }

        private void EditParticipant()
        {
        }

        

        private void RemoveParticipant()
        {
        }

        /// <summary>
        /// SaveProjectInternal installs the commit delegate and commits; LoadData then rebuilds the
        /// lists straight away.
        /// </summary>
        private void Save()
        {
            this.SaveProjectInternal();
            this.LoadData();
        }

        private void Refresh()
        {
            this.TklProjectInternal.Refresh(RefreshMode.StoreWins);
            this.LoadData();
        }

        /// <summary>
        /// Acts only when GetWarn returns a warning for W004. With a dialog-capable view the stage
        /// is removed after the user answers Yes; with any other view it is removed without asking.
        /// When GetWarn returns null nothing happens.
        /// </summary>
        private void Remove()
        {
            var ex = this.GetWarn(Warnings.W004);
            if (ex != null)
            {
                if (this.View is IDialogView)
                {
                    var box = (IDialogView)this.View;
                    box.ShowDialog(MessageBoxText.R004, MessageBoxCaption.Warning, MessageBoxButton.YesNo, MessageBoxImage.Warning, null,
                        new Action<MessageBoxResult>(
                            mesRes =>
                            {
                                if (mesRes == MessageBoxResult.Yes)
                                {
                                    this.RemoveStageInternal();
                                }
                            }));
                }
                else
                {
                    this.RemoveStageInternal();
                }
            }
        }

        /// <summary>
        /// Resolves the report form for the selected stage's ter through GetPpmName, then adds a
        /// report route, saves, and starts the route. SelectedTklStage and its Ter must be set.
        /// </summary>
        private void Print()
        {
            string viletPpmName = this.GetPpmName(
                FormsNameHelper.Name.SummaryCardReportName, 
                this.SelectedTklStage.Ter.Name);

            // The route folder name ends with the current day in dd-MM-yyyy form, so every report
            // created on one day shares the same folder.
            string routeName = string.Format(
                "{0}\\КБУ_ТКЛ_Фиксация_{1}", 
                SystemForms.DirFromName[5], 
                DateTime.Now.ToString("dd-MM-yyyy"));

            var exR = this.TklProjectInternal.AddRoute();
            exR.IdType = TypeRoute.Tkl.Id;
            exR.IdForm = viletPpmName;
            exR.Dir = routeName;
            exR.Begin = DateTime.Now;
            // The planned end is LAFReportCreationPlanTime minutes from now; with 15, End is 15
            // minutes after Begin, and FixedDate copies that value.
            exR.End = DateTime.Now.AddMinutes(this.TklProjectInternal.LAFReportCreationPlanTime);
            exR.End2 = DateTime.Now;
            exR.Pr1result = null;
            exR.Pr2result = null;
            exR.FixedDate = exR.End;
            
			this.SaveProjectInternal();

            this.TklProjectInternal.RefreshCollections();
            // The route starts on this machine only when the configuration does not restrict it to
            // the owner's PC, or when the current Windows user is the project's owner.
            if (!StaticData.Config.Devm.UseOnlyOwnerPc || this.TklProjectInternal.Owner == Environment.UserName)
            {
                exR.Start(null, this.TklProjectInternal.Bookmark, true);
            }
        }

        /// <summary>
        /// Collections are refreshed first so the coordinate check sees current data. Warning W014
        /// appears when some regional fires lack coordinates and the project has regional fires, or
        /// has ISDM fires with ShowReportWithAnyIsdmCoordinates set. Printing goes ahead only after
        /// confirmation.
        /// </summary>
        private void PrintAllAndSave()
        {

            this.TklProjectInternal.RefreshCollections();

            if (this.TklProjectInternal.RegionalFiresWithoutCoordinates.Any() &&
                    (this.TklProjectInternal.RegionalFires.Any() || (this.TklProjectInternal.IsdmFires.Any() && this.TklProjectInternal.ShowReportWithAnyIsdmCoordinates)))
            {
                this.ShowWarnYesNo(Warnings.W014, MessageBoxCaption.Warning, () =>
                {
                    this.PrintAllAndSaveInternal();
                });
                return;
            }

            this.PrintAllAndSaveInternal();
        }

        /// <summary>
        /// Recomputes the decision, saves, gathers the tagged photos, creates the main report route
        /// (plus an extra route when PrnCcp is set), saves again, then either starts the routes
        /// through RouteListInternalMonitor or, on a machine that may not run them, saves and
        /// reloads.
        /// </summary>
        private void PrintAllAndSaveInternal()
        {
            this.TklProjectInternal.ComputeDecision(this.SelectedTklStage);
            this.SaveProjectInternal();

            var tmpSel = new List<TklPhotoViewModel>();
            // Photos are gathered tag by tag in a fixed order, so a photo carrying two of these
            // tags contributes its source path twice, once for each tag.
            tmpSel.AddRange(this.PhotoList.Where(x => !string.IsNullOrWhiteSpace(x.Tags) && x.TagItems.Contains(TklPhotoViewModel.TagCcpId)));
            tmpSel.AddRange(this.PhotoList.Where(x => !string.IsNullOrWhiteSpace(x.Tags) && x.TagItems.Contains(TklPhotoViewModel.TagFgisId)));
            tmpSel.AddRange(this.PhotoList.Where(x => !string.IsNullOrWhiteSpace(x.Tags) && x.TagItems.Contains(TklPhotoViewModel.TagObjectId)));
            tmpSel.AddRange(this.PhotoList.Where(x => !string.IsNullOrWhiteSpace(x.Tags) && x.TagItems.Contains(TklPhotoViewModel.TagSupportId)));
            tmpSel.AddRange(this.PhotoList.Where(x => !string.IsNullOrWhiteSpace(x.Tags) && x.TagItems.Contains(TklPhotoViewModel.TagFireId)));
            var pathes = tmpSel.Select(x => x.SrcPath).ToList();

            string viletPpmName = this.GetPpmName(FormsNameHelper.Name.SummaryLafCardSimple, this.SelectedTklStage.Ter.Name);

            string routeName = string.Format("{0}\\КБУ_ТКЛ_Фиксация_{1}", SystemForms.DirFromName[5], DateTime.Now.ToString("dd-MM-yyyy"));

            var exR = this.TklProjectInternal.AddRoute();
            exR.IdType = TypeRoute.Tkl.Id;
            exR.IdForm = viletPpmName;
            exR.Dir = routeName;
            exR.Begin = DateTime.Now;
            exR.End = DateTime.Now.AddMinutes(this.TklProjectInternal.LAFReportCreationPlanTime);
            exR.End2 = DateTime.Now;
            exR.Pr1result = null;
            exR.Pr2result = null;
            exR.FixedDate = exR.End;
            // With photo paths, the value becomes the name followed by each path after a pipe; for
            // two paths p1 and p2 it reads "tklSummaryCard.Name|p1|p2". ParamName is set only in
            // that case.
            exR.ParamValue = "tklSummaryCard.Name";
            if (pathes.Any())
            {
                exR.ParamValue += string.Format("|{0}", string.Join("|", pathes));
                exR.ParamName = "printPhotoLocation";
            }

            exR.CreatePhotoReportVipnet = this.SelectedTklStage.CreatePhotoReportVipnet;

			this.SaveProjectInternal();

            this.TklProjectInternal.RefreshCollections();

            Route exRCc = null;
            // The extra route reuses the main route's Params and folder and is timed the same way,
            // but uses the TklCc type and report form.
            if (this.SelectedTklStage.PrnCcp)
            {
                exRCc = this.TklProjectInternal.AddRoute();
                exRCc.Params = exR.Params;
                exRCc.IdType = TypeRoute.TklCc.Id;
                exRCc.IdForm = FormsNameHelper.Name.TklCcReport;
                exRCc.Dir = routeName;
                exRCc.Begin = DateTime.Now;
                exRCc.End = DateTime.Now.AddMinutes(this.TklProjectInternal.LAFReportCreationPlanTime);
                exRCc.End2 = DateTime.Now;
                exRCc.Pr1result = null;
                exRCc.Pr2result = null;
                exRCc.FixedDate = exRCc.End;
                exRCc.ParamValue = "tklSummaryCard.Name";
                exRCc.ParamName = "printAll";
            }

            if (!StaticData.Config.Devm.UseOnlyOwnerPc || this.TklProjectInternal.Owner == Environment.UserName)
            {
                // Both routes need their RouteNum assigned by the saves above, since Value throws
                // when it is null. The extra route's number comes first in the list.
                var book = exRCc != null ? new List<int> { exRCc.RouteNum.Value, exR.RouteNum.Value } : new List<int> { exR.RouteNum.Value };
                this.TklProjectInternal.Commit();
                if (this.CheckAnyException())
                {
                    return;
                }

                // Started only after Commit succeeds; a reported error leaves the routes created
                // but not started.
                this.RouteListInternalMonitor.Start(this.TklProjectInternal.Bookmark, book, true);
            }
            else
            {
                // On a machine that may not run the routes, the project is saved and the card
                // reloaded instead.
                this.SaveProjectInternal();
                this.LoadData();
            }
        }

        /// <summary>
        /// Does nothing unless the stage allows editing and has a folder set. When the destination
        /// is unreachable it shows W017 with the LAF, map and virtual disk paths and stops.
        /// </summary>
        private void OpenFolder()
        {
            if (!this.SelectedTklStage.CanEditProject() || string.IsNullOrWhiteSpace(this.SelectedTklStage.Dir))
            {
                return;
            }

            string dirFireCards = this.SelectedTklStage.Dir;

            if (!this.TklProjectInternal.DestinationAccessable)
            {
                this.ShowWarnYesNo(Warnings.W017, MessageBoxCaption.Information, this.TklProjectInternal.LafPath, this.TklProjectInternal.MapPath, this.TklProjectInternal.VirtualDiskPath);
                return;
            }

            // The trailing separator makes Directory resolve to the stage folder itself: for a Dir
            // of X\cards it is X\cards. A missing folder is created, and any error from that is
            // shown.
            var fInfo = new FileInfo(string.Format("{0}\\", dirFireCards));
            if ((fInfo.Directory != null) && (!fInfo.Directory.Exists))
            {
                var ex = this.TklProjectInternal.CreateDir(dirFireCards);
                if (ex != null)
                {
                    this.ShowError(ex);
                }
            }

            if (this.CheckAnyException())
            {
                return;
            }

            this.TklProjectInternal.Commit();
            if (this.CheckAnyException())
            {
                return;
            }

            this.SaveProjectInternal();
            if (this.CheckAnyException())
            {
                return;
            }

            // Reached only after the commit and save report no error; the shell opens the folder.
            System.Diagnostics.Process.Start(dirFireCards);
        }

        /// <summary>
        /// Refreshes leshozList from TterAreaUIService for the selected ter, passing whether the
        /// user is in Airbase mode. Without the service the previous list stays in place. With a
        /// stage selected, it then syncs its id into VerificationArea and recomputes the project
        /// for the current user state.
        /// </summary>
        private void ComputeTklProject()
        {
            if (this.TterAreaUIService != null)
            {
                var areaLesnViewModel = this.TterAreaUIService.ComputeLeshozList(this.VerificationArea.SelectedTer, this.VerificationArea.UserState == TklUserState.Airbase);
                this.leshozList = areaLesnViewModel.LeshozList;
            }

            if (this.VerificationArea.SelectedTklStage != null)
            {
                this.VerificationArea.IdTklStage = this.VerificationArea.SelectedTklStage.Id;
                this.TklProjectInternal.ComputeByRepresent(this.VerificationArea.UserState);
                this.TklProjectInternal.RefreshCollections();
            }
        }

        /// <summary>
        /// Removes the stage from the in-memory list only and selects the first remaining stage, or
        /// null when none is left; nothing is committed.
        /// </summary>
        public void RemoveTklStage(TklStage stage)
        {
            if (stage == null)
            {
                return;
            }

            this.TklProjectInternal.TklStageList.Remove(stage);
            if (this.TklProjectInternal.TklStageList.Any())
            {
                this.SelectedTklStage = this.TklProjectInternal.TklStageList[0];
            }
            else
            {
                this.SelectedTklStage = null;
            }
        }

        /// <summary>
        /// Marks the stage for removal on the project, then commits through SaveProjectInternal so
        /// the callback reloads the card.
        /// </summary>
        private void RemoveStageInternal()
        {
            this.TklProjectInternal.RemoveObject(this.SelectedTklStage);
            this.SaveProjectInternal();
        }

        /// <summary>
        /// Replaces the project's commit delegate and commits. The delegate validates the whole
        /// project first. On a validation error it returns, so neither SaveProjectCallback nor
        /// UpdateDataContextMethod runs and the card is not reloaded.
        /// </summary>
        private void SaveProjectInternal()
        {
        	this.TklProjectInternal.ActionCommit = new RelayCommand<EntityMonitorEvent>(
        		o =>
        		{
					var ex = this.TklProjectInternal.ValidateAll();

        			if (ex != null)
        			{
        				return;
        			}

        			// FillNumbers runs on the dispatcher before the save callback only when the
        			// parameter service reports zero for IntTFireAtlasIdNum.
        			if (this.ParameterService.IntTFireAtlasIdNum == 0)
        			{
        				this.DispatcherObject.Invoke(this.FillNumbers);
        			}

        			this.DispatcherObject.Invoke(new Action<EntityMonitorEvent>(this.SaveProjectCallback), DispatcherPriority.Normal, o);
        			this.DispatcherObject.Invoke(this.UpdateDataContextMethod, true);
				});

            // Every later Commit on the project, from any method, uses whichever ActionCommit was
            // installed last.
            this.TklProjectInternal.Commit();
            if (this.CheckAnyException())
            {
                return;
            }
        }

        /// <summary>
        /// Ignores everything while verficationAreaChanged is set. On a Commit event it selects the
        /// project's CurrentStage, refreshes from the store and reloads the card, stopping after
        /// whichever step reports an error. Nop and Refresh events are ignored.
        /// </summary>
        private void SaveProjectCallback(EntityMonitorEvent entityMonitorEvent)
        {
            if (this.verficationAreaChanged)
            {
                return;
            }

            switch (entityMonitorEvent)
            {
                case EntityMonitorEvent.Commit:
                    {
                        this.SelectedTklStage = this.TklProjectInternal.CurrentStage;
                        if (this.CheckAnyException())
                        {
                            break;
                        }

                        this.TklProjectInternal.Refresh(RefreshMode.StoreWins);
                        if (this.CheckAnyException())
                        {
                            break;
                        }

                        this.LoadData();
                        break;
                    }
                case EntityMonitorEvent.Nop:
                    {
                        break;
                    }
                case EntityMonitorEvent.Refresh:
                    {
                        break;
                    }
            }
        }
        #endregion Logic
        #endregion Tkl Stage

        #region Photo
        /// <summary>
        /// Removes the first project photo whose PhotoName matches the first selected photo. When
        /// two photos share a name, only one of them is removed.
        /// </summary>
        private void RemovePhoto()
        {
            if (this.SelectedTklPhotoViewModels == null || !this.SelectedTklPhotoViewModels.Any())
            {
                return;
            }

            // The delegate is replaced before the checks below, so even when the method returns
            // without committing, the next Commit anywhere uses it.
            this.TklProjectInternal.ActionCommit = new RelayCommand<EntityMonitorEvent>(
                o =>
                {
                    this.DispatcherObject.Invoke(new Action<EntityMonitorEvent>(this.SaveProjectCallback), DispatcherPriority.Normal, o);
                    this.DispatcherObject.Invoke(this.UpdateDataContextMethod, true);
                });

            TklPhotoViewModel selected = this.SelectedTklPhotoViewModels.FirstOrDefault();
            if (selected == null)
            {
                return;
            }

            var selectedList = this.TklProjectInternal.TklPhotoList.Where(x => selected.PhotoName == x.PhotoName)
                .ToList();

            // A project's last photo is never removed: with exactly one photo, the data context is
            // updated with false and warning W021 is shown instead. The count is checked before
            // the name match.
            if (this.TklProjectInternal.TklPhotoList.Count == 1)
            {
                this.UpdateDataContextMethod(false);
                this.ShowWarnYesNo(Warnings.W021);
                return;
            }

            if (!selectedList.Any())
            {
                return;
            }

            this.TklProjectInternal.TklPhotoList.Remove(selectedList.First());
            this.TklProjectInternal.Commit();
            if (this.CheckAnyException())
            {
                return;
            }
        }

        /// <summary>
        /// Checks photo coordinates on the project and commits. Unlike the other delegates, this
        /// one passes false to UpdateDataContextMethod after the save callback.
        /// </summary>
        public void RefreshPhoto()
        {
            this.TklProjectInternal.ActionCommit = new RelayCommand<EntityMonitorEvent>(
                o =>
                {
                    this.DispatcherObject.Invoke(new Action<EntityMonitorEvent>(this.SaveProjectCallback), DispatcherPriority.Normal, o);
                    this.DispatcherObject.Invoke(this.UpdateDataContextMethod, false);
                });

            this.TklProjectInternal.CheckCoordinatesForPhoto();
            this.TklProjectInternal.Commit();
            if (this.CheckAnyException())
            {
                return;
            }
        }

        #endregion Photo

        #region Area
        /// <summary>
        /// Removes the flight area whose Id matches the first selected area view model from the
        /// stage chosen for the selected ter, then commits.
        /// </summary>
        private void RemoveArea()
        {
            if (this.SelectedTklAreaViewModels == null || !this.SelectedTklAreaViewModels.Any())
            {
                return;
            }

            this.TklProjectInternal.ActionCommit = new RelayCommand<EntityMonitorEvent>(
                o =>
                {
                    this.DispatcherObject.Invoke(new Action<EntityMonitorEvent>(this.SaveProjectCallback), DispatcherPriority.Normal, o);
                    this.DispatcherObject.Invoke(this.UpdateDataContextMethod, true);
                });

            TklAreaViewModel selected = this.SelectedTklAreaViewModels.FirstOrDefault();
            if (selected == null)
            {
                return;
            }

            // In Airbase mode the stage is matched by its ter's IdterUid, otherwise by the stage
            // Id against the selected ter's Id. A selected ter is required, and First throws
            // InvalidOperationException when no stage matches.
            var selectedList =
                this.TklProjectInternal.TklStageList.First(
                    x =>
                        this.VerificationArea.UserState == TklUserState.Airbase
                            ? x.Ter.IdterUid == this.VerificationArea.SelectedTer.IdterUid
                            : x.Id == this.VerificationArea.SelectedTer.Id).TklFlightAreas.Where(x => selected.Id == x.Id).ToList();

            if (!selectedList.Any())
            {
                return;
            }

            this.TklProjectInternal.RemoveObject(selectedList.First());
            this.TklProjectInternal.Commit();
            if (this.CheckAnyException())
            {
                return;
            }
        }
        #endregion Area

        #region Fires

        /// <summary>
        /// Removes from the matched stage the ISDM fire whose ATLAS_ID equals the first selected
        /// decorator's Num, then commits; no match means no change.
        /// </summary>
        private void RemoveIsdmFire()
        {
            if (this.SelectedIsdmFireDecorators == null || !this.SelectedIsdmFireDecorators.Any())
            {
                return;
            }

            this.TklProjectInternal.ActionCommit = new RelayCommand<EntityMonitorEvent>(
                o =>
                {
                    this.DispatcherObject.Invoke(new Action<EntityMonitorEvent>(this.SaveProjectCallback), DispatcherPriority.Normal, o);
                    this.DispatcherObject.Invoke(this.UpdateDataContextMethod, true);
                });

            var fire = this.SelectedIsdmFireDecorators.FirstOrDefault();
            if (fire == null)
            {
                return;
            }

            // The stage is found as in RemoveArea, with the same need for a selected ter and a
            // matching stage.
            var isdmF =
                this.TklProjectInternal.TklStageList.First(
                    x =>
                        this.VerificationArea.UserState == TklUserState.Airbase
                            ? x.Ter.IdterUid == this.VerificationArea.SelectedTer.IdterUid
                            : x.Id == this.VerificationArea.SelectedTer.Id).IsdmFires.FirstOrDefault(x => fire.Num == x.ATLAS_ID);

            if (isdmF == null)
            {
                return;
            }

            this.TklProjectInternal.RemoveObject(isdmF);
            this.TklProjectInternal.Commit();
            if (this.CheckAnyException())
            {
                return;
            }
        }

        /// <summary>
        /// Removes from the matched stage the fire whose CallNum equals that of the first selected
        /// regional fire, then commits; the selected view model must hold a Fires instance.
        /// </summary>
        private void RemoveSubjectFire()
        {
            if (this.SelectedTklRegionalFireViewModels == null || !this.SelectedTklRegionalFireViewModels.Any())
            {
                return;
            }

            this.TklProjectInternal.ActionCommit = new RelayCommand<EntityMonitorEvent>(
                o =>
                {
                    this.DispatcherObject.Invoke(new Action<EntityMonitorEvent>(this.SaveProjectCallback), DispatcherPriority.Normal, o);
                    this.DispatcherObject.Invoke(this.UpdateDataContextMethod, true);
                });

            var isdm = this.SelectedTklRegionalFireViewModels.FirstOrDefault();
            if (isdm == null)
            {
                return;
            }

            var subjectF = isdm.Fires;

            // Matching is by CallNum, so two fires sharing a call number resolve to the first one
            // in the stage list.
            var isdmF =
                this.TklProjectInternal.TklStageList.First(
                    x =>
                        this.VerificationArea.UserState == TklUserState.Airbase
                            ? x.Ter.IdterUid == this.VerificationArea.SelectedTer.IdterUid
                            : x.Id == this.VerificationArea.SelectedTer.Id).Fires.FirstOrDefault(x => x.CallNum == subjectF.CallNum);

            if (isdmF == null)
            {
                return;
            }

            this.TklProjectInternal.RemoveObject(isdmF);
            this.TklProjectInternal.Commit();
            if (this.CheckAnyException())
            {
                return;
            }
        }

        #endregion Fires

        private void RemoveCallback()
        {
            this.selectedGrid = SelectedGridName.All;
        }

        /// <summary>
        /// Writes the same flag to the project's CurrentStage, which must exist, and to the local
        /// field.
        /// </summary>
        private void SetDirty(bool dirty)
        {
            this.TklProjectInternal.CurrentStage.Dirty = dirty;
            this.isDirty = dirty;
        }

        /// <summary>
        /// Centres the packed map on the current view and loads or outlines each given object. The
        /// parameter may be a single item or an IList of fire decorators, regional fires and area
        /// view models; other types are skipped.
        /// </summary>
        public void ShowOnMap(object parameter)
        {
            IGeoDataService dataService = new GeoDataService();
            double centerX;
            double centerY;

            switch (this.TklMap.MapController.Type)
            {
                case MapControllerType.MapX:
                    {
                        // The centre is the midpoint of the extent: with Min.X 10 and Max.X 30 it
                        // is 30 - (30 - 10) / 2 = 20. Tile maps take the bounding box centre
                        // directly, and any other controller type throws MapException.
                        centerX = this.TklMap.MapController.Max.X - (this.TklMap.MapController.Max.X - this.TklMap.MapController.Min.X) / 2;
                        centerY = this.TklMap.MapController.Max.Y - (this.TklMap.MapController.Max.Y - this.TklMap.MapController.Min.Y) / 2;
                        break;
                    }
                case MapControllerType.Tile:
                    {
                        centerX = this.TklMap.MapController.BoundingBox.Center.X;
                        centerY = this.TklMap.MapController.BoundingBox.Center.Y;
                        break;
                    }
                default:
                    {
                        throw new MapException("Неизвестный тип карты");
                    }
            }

            // The centre is packed into the data service, named, and the current map is attached
            // to the panel with that name before any objects are loaded.
            var count = dataService.PackElements(new List<double> { centerX, centerY });
            string guid = dataService.PackElementsName(count);
            dataService.PackMapToPanel(this.TklMap.MapController.GetMap(), centerX, centerY, guid);

            // A non-list parameter is wrapped in a one-element array, so a single object and a
            // selection list follow the same path. A null parameter becomes one null element that
            // matches no branch.
            foreach (var o in parameter as IList ?? new[] { parameter })
            {
                if (o is IsdmFireDecorator)
                {
                    dataService.ZoomType = ZoomType.MinCurrent;
                    dataService.Load((IsdmFireDecorator)o);
                }
                else if (o is TklRegionalFireViewModel)
                {
                    dataService.ZoomType = ZoomType.MinCurrent;
                    dataService.Load((TklRegionalFireViewModel)o);
                }
                else if (o is TklAreaViewModel)
                {
                    this.TklMap.MapController.Unselect();
                    var obj = (TklAreaViewModel)o;
                    // The polygon is built from the corners in the order Lowest, Left, Highest,
                    // Right.
                    FlyArea area = new FlyArea(obj.Lowest, obj.Left, obj.Highest, obj.Right);
                    var shape = area.ToOrientedPolygon();
                    // Finds the vertex closest to the map centre by plain Euclidean distance on
                    // the degree values; idx stays -1 only for an empty shape.
                    double sortX = double.MaxValue;
                    var idx = -1;
                    for (var i = 0; i < shape.Count; i++)
                    {
                        var vector = shape[i];
                        var deltaX = (double)vector.Longitude.Degree - centerX;
                        var deltaY = (double)vector.Latitude.Degree - centerY;
                        var dist = Math.Sqrt((deltaX * deltaX) + (deltaY * deltaY));
                        if (dist < sortX)
                        {
                            sortX = dist;
                            idx = i;
                        }
                    }

                    // The closest vertex is swapped into position 0. For four vertices with the
                    // closest at index 2, positions 0 and 2 exchange while 1 and 3 stay put.
                    if (idx >= 0)
                    {
                        var tmp = shape[0];
                        shape[0] = shape[idx];
                        shape[idx] = tmp;
                    }

                    ShapeLand sl = new ShapeLand();
                    sl.OuterLand = dataService.PackPoints(shape);
                    sl.InnerLand = null;
                    sl.Level = -1;
                    this.TklMap.MapController.Select(sl, PolygonDescriptionEnum.FireRegular);
                }
            }

            // The location is set with the centre truncated to whole units.
            this.TklMap.MapController.Location((long)centerX, (long)centerY, 57527);
            this.TklMap.MapController.GetMap().PersistentMapFile = "";
        }

        /// <summary>
        /// Hands the clicked item straight to UpdateDataContextMethod.
        /// </summary>
        private void ShowPhoto(object parameter)
        {
            this.UpdateDataContextMethod(parameter);
        }

        private void LoadPhotoToDrawing(object arg)
        {

        }

        /// <summary>
        /// On tile maps, draws each GPS point as a small blue circle labelled with its 1-based
        /// index, boxes points whose half-width box passes the Contains check against bbox, and
        /// links each point to the one before it. MapX maps draw nothing, and any other type throws
        /// MapException.
        /// </summary>
        private void DrawPoints(List<GPSPoint> pntsToDraw, IMapController mapC, BoundingBox bbox)
        {
            switch (mapC.Type)
            {
                case MapControllerType.MapX:
                    {
                        break;
                    }
                case MapControllerType.Tile:
                    {
                        Color colorV2 = Color.Blue;
                        const double PolygonalPointWidth = 1.0;
                        const float ThinLineWidth = 1.0f;
                        int index = 1;
                        IList<GeoPoint> geoPoints = new List<GeoPoint>();
                        foreach (GPSPoint point in pntsToDraw)
                        {
                            GeoPoint geoPoint = new GeoPoint(point.Longitude.Degree, point.Latitude.Degree);
                            geoPoints.Add(geoPoint);
                            PointF oldPoint;
                            // A failed projection of any point ends the whole drawing, so the
                            // remaining points are not drawn.
                            var res = this.TklMap.MapController.GeoToMap(geoPoint, out oldPoint);
                            if (!res)
                            {
                                return;
                            }

                            this.TklMap.MapController.DrawCircle(
                                colorV2,
                                (float)(oldPoint.X - PolygonalPointWidth),
                                (float)(oldPoint.Y - PolygonalPointWidth),
                                (float)(oldPoint.X + PolygonalPointWidth),
                                (float)(oldPoint.Y + PolygonalPointWidth));
                            this.TklMap.MapController.DrawText(t: index.ToString(), textColor: colorV2, location: oldPoint);

                            TerritoryBoundingBox isdmFireBox = new TerritoryBoundingBox();
                            // The box extends 0.0005 degrees on each side of the point in both
                            // longitude and latitude.
                            isdmFireBox.LowestPoint = new GeoPoint(point.Longitude.Degree, point.Latitude.Degree) - 0.0005;
                            isdmFireBox.HighestPoint = new GeoPoint(point.Longitude.Degree, point.Latitude.Degree) + 0.0005;

                            if (isdmFireBox.Contains(bbox))
                            {
                                PointF p11, p22;
                                if (!TklMap.MapController.GeoToMap(isdmFireBox.LowestPoint.X, isdmFireBox.LowestPoint.Y, out p11))
                                {
                                    return;
                                }

                                if (!TklMap.MapController.GeoToMap(isdmFireBox.HighestPoint.X, isdmFireBox.HighestPoint.Y, out p22))
                                {
                                    return;
                                }

                                // Only X is compared, so the corners are swapped as whole points
                                // when the projection reverses left and right.
                                if (p11.X > p22.X)
                                {
                                    var t = p11;
                                    p11 = p22;
                                    p22 = t;
                                }

                                // Pads the rectangle by 5 pixels on every side before drawing.
                                p11.X -= 5.0f;
                                p11.Y -= 5.0f;
                                p22.X += 5.0f;
                                p22.Y += 5.0f;
                                TklMap.MapController.DrawRectangle(colorV2, p11, p22, ThinLineWidth);
                            }

                            // With index starting at 1, the first point's previous entry is
                            // geoPoints[0], the point itself, so its line has zero length. The
                            // third point (index 3) links back to geoPoints[1], the second point.
                            var prev = geoPoints[Math.Max(index - 2, 0)];
                            if (bbox.Contains(prev))
                            {
                                PointF p11, p12;
                                if (!TklMap.MapController.GeoToMap(prev, out p11))
                                {
                                    return;
                                }

                                if (!TklMap.MapController.GeoToMap(point.Longitude.Degree, point.Latitude.Degree, out p12))
                                {
                                    return;
                                }

                                TklMap.MapController.DrawLine(colorV2, p11, p12, ThinLineWidth);
                            }

                            ++index;
                        }

                        break;
                    }
                default:
                    {
                        throw new MapException("Неизвестный тип карты");
                    }
            }
        }

        /// <summary>
        /// Stops with W017 when neither the destination nor a file printer is available. When any
        /// ISDM fire lacks an ATLAS_ID, warning W015 is shown first and CreateRouteInternal runs
        /// only after confirmation.
        /// </summary>
        private void CreateRoute()
        {
            if (!this.TklProjectInternal.DestinationAccessable && !this.TklProjectInternal.UseFilePrinter())
            {
                this.ShowWarnYesNo(Warnings.W017, MessageBoxCaption.Information, this.TklProjectInternal.LafPath, this.TklProjectInternal.MapPath, this.TklProjectInternal.VirtualDiskPath);
                return;
            }

            bool isTreacherous = this.TklProjectInternal.IsdmFires != null && this.TklProjectInternal.IsdmFires.Any(x => x.ATLAS_ID == null);
            if (isTreacherous)
            {
                this.ShowWarnYesNo(Warnings.W015, () => { this.CreateRouteInternal(); });
                return;
            }

            this.CreateRouteInternal();
        }

        /// <summary>
        /// Delegates the export to the project.
        /// </summary>
        private void ExportProject()
        {
            this.TklProjectInternal.Export();   
        }

        /// <summary>
        /// Picks the warnings by two conditions. Missing regional coordinates together with ISDM
        /// fires lacking ATLAS_ID chains W014 then W015 and calls CreateRouteInternalInternal
        /// without arguments. Either condition alone shows only its own warning and calls it with
        /// false. Neither condition calls it with false directly.
        /// </summary>
        private void CreateRouteInternal()
        {
            bool isTreacherous = this.TklProjectInternal.IsdmFires != null && this.TklProjectInternal.IsdmFires.Any(x => x.ATLAS_ID == null);
            if ((this.TklProjectInternal.RegionalFiresWithoutCoordinates.Any() &&
                    (this.TklProjectInternal.RegionalFires.Any() || (this.TklProjectInternal.IsdmFires.Any() && this.TklProjectInternal.ShowReportWithAnyIsdmCoordinates))) &&
                isTreacherous)
            {
                this.ShowWarnYesNo(Warnings.W014, MessageBoxCaption.Warning, () =>
                {
                    this.ShowWarnYesNo(Warnings.W015, MessageBoxCaption.Warning, () => { this.CreateRouteInternalInternal(); });
                });
                return;
            }

            if (this.TklProjectInternal.RegionalFiresWithoutCoordinates.Any() &&
                    (this.TklProjectInternal.RegionalFires.Any() || (this.TklProjectInternal.IsdmFires.Any() && this.TklProjectInternal.ShowReportWithAnyIsdmCoordinates)))
            {
                this.ShowWarnYesNo(Warnings.W014, MessageBoxCaption.Warning, () =>
                {
                    this.CreateRouteInternalInternal(false);
                });
                return;
            }

            if (isTreacherous)
            {
                this.ShowWarnYesNo(Warnings.W015, MessageBoxCaption.Warning, () => { this.CreateRouteInternalInternal(false); });
                return;
            }

            this.CreateRouteInternalInternal(false);
        }

        /// <summary>
        /// Returns the name of the report form for the ter, creating a temporary per-user copy of
        /// the generic form when the ter has none. Returns null when no generic form exists (after
        /// showing W010) or when the remote request fails.
        /// </summary>
        private string GetPpmName(string name, string terName)
        {
            var ppmName = string.Empty;
            var exForm = this.LafService.GetForm(name, terName);
            if (exForm != null)
            {
                ppmName = exForm.Name;
            }

            // если нужно, формируем ПАэМы
            if (exForm == null)
            {
                exForm = this.LafService.GetForm(name);
                if (exForm == null)
                {
                    this.ShowError(this.TklProjectInternal.LocalValidator.GetErrorForMessage(Warnings.W010, name));
                    return null;
                }

                var ppmNameOld = exForm.Name;
                // The temporary name appends the current user id to the generic form name; a form
                // named Card and user id 7 give Card_7.
                ppmName = string.Format("{0}_{1}", ppmNameOld, StaticData.Current.UserId);
                // With ArmGetPpmService present, the form is requested from the service under the
                // new name; otherwise the generic form is renamed, marked temporary, tied to the
                // ter and saved locally.
                if (this.ArmGetPpmService != null)
                {
                    this.ArmGetPpmService.IdUserDest = this.CurrentUser.IdUser;
                    var response = this.ArmGetPpmService.GetFireOperativePpm(name, ppmName, this.SelectedTklStage.Ter.PpmName, terName);
                    if (response is Failure)
                    {
                        return null;
                    }
                }
                else
                {
                    exForm.Name = ppmName;
                    // The kvilreg parameter is added only when the server does not support
                    // Request2C (or reports no version) and the state is not local, and only when
                    // the repository value is non-blank.
                    if ((this.ServerVersion == null || !this.ServerVersion.Request2C) && !this.LocalBkpoState)
                    {
                        var regVil = this.layRepository.GetParameterValue("k_vil_reg_urv_lim");
                        if (!string.IsNullOrWhiteSpace(regVil))
                        {
                            if (exForm.MetaParams != null)
                            {
                                // A pipe separates the new entry from existing parameters: "a=1"
                                // becomes "a=1|kvilreg=v". With MetaParams null, string
                                // concatenation treats it as empty, giving "kvilreg=v".
                                exForm.MetaParams += "|";
                            }

                            exForm.MetaParams += "kvilreg=" + regVil;
                        }
                    }

                    exForm.IsTemporaryPPM = true;
                    exForm.TerInternalName = terName;
                    this.LafService.SaveForm(exForm);
                }
            }

            // When the territory form already existed, its own name is returned and no temporary
            // copy was needed.
            return ppmName;
        }

        #endregion Public Methods

        #region IEventSubscriber implementation

        /// <summary>
        /// A true argument clears ErrorText. A false argument appends each interactive error
        /// message on its own line to whatever ErrorText already holds. Any other argument is
        /// ignored.
        /// </summary>
        public void Notify(string eventType, object args)
        {
            if (args is bool && (bool)args)
            {
                this.ErrorText = string.Empty;
                return;
            }
            if (args is bool && !(bool)args)
            {
                // Starting from an empty ErrorText with errors A and B, the result is A, a
                // newline, then B; a newline is inserted only when text is already present.
                foreach (var err in this.interactiveErrors)
                {
                    if (!string.IsNullOrEmpty(this.ErrorText))
                    {
                        this.ErrorText += Environment.NewLine;
                    }
                    this.ErrorText += err.Message;
                }
                return;
            }
        }

        #endregion

        #region IDisposable Implementation
        /// <summary>
        /// Runs the managed cleanup and suppresses finalization.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposable")]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }        

        /// <summary>
        /// Releases managed members only when disposing is true and this is the first call.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposable")]
        public void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
				if (disposing)
				{
					// Dispose managed resources.
                    if (this.TklProjectInternal != null)
                    {
                        // The handler is detached before the project is disposed, so this view
                        // model holds no subscription on a disposed project.
                        TklProjectInternal.PropertyChanged -= TklSummaryCardViewModelPropertyChanged;
                        TklProjectInternal.Dispose();
                    }
                    if (this.photoList != null)
                    {
                        foreach (var photo in photoList)
                        {
                            photo.Dispose();
                        }
                    }

                    if (this.viewSource != null)
                    {
                        // Clearing Source releases the view's hold on the stage list.
                        viewSource.Source = null;
                    }
                    if (this.selectedTklParticipant != null)
                    {
                        this.selectedTklParticipant.Dispose();
                    }
                    if (this.selectedTklStage != null)
                    {
                        this.selectedTklStage.Dispose();
                    }
                    if (this.selectedTklParticipant != null)
                    {
                        this.selectedTklParticipant.Dispose();
                    }
                    if (this.flyAreaList != null)
                    {
                        foreach (TklAreaViewModel tkl in this.flyAreaList)
                        {
                            tkl.Dispose();
                        }
                    }
                }
            }
			this.disposed = true;
		}

        #endregion
    }
}
