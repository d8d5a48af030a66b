/*
 * A view model for a panel that manages the stages of the current project: it exposes bindable
 * text, visibility, selection and view-source properties, plus lazily created relay commands that
 * route to private handlers. Adding a stage opens a modal dialog on a fresh TklStage. When the
 * dialog is confirmed, the stage is appended to the current project's stage list, linked back to
 * that project, and may swap Order with the first non-deleted stage. Adding data to a stage works
 * on SelectedStage and then sends a status message through Notify.
 */
using Priravo.Bkpo.UI.Controls.Tkl.View;
using Priravo.Client;
using Priravo.Controls.Model;
using Data.Gis.Model.BaseObject;
using Data.Galretia.Model.Old;
using Torsalin.GenUI.Interfaces;
using Torsalin.UI.MVVM;
using Torsalin.UI.Ribbon.DataSetup.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Priravo.Bkpo.UI.Controls.Tkl.ViewModel
{
    /// <summary>
    /// Implements IEventSubscriber through the public Notify method, which AddDataToStage also
    /// calls on this same instance.
    /// </summary>
    public class TklPanelControlViewModel: ViewModelBase, IEventSubscriber
    {
        private string projectName;

        public string ProjectName
        {
            get { return projectName; }
            set { SetValue(ref projectName, value); }
        }

        private string errorText;

        public string ErrorText
        {
            get { return errorText; }
            // Setting ErrorText to null or empty also resets InfoText to the all-ok text, while a
            // non-empty error leaves InfoText as it was.
            set
            {
                SetValue(ref errorText, value);

                if (string.IsNullOrEmpty(errorText))
                    InfoText = Common.Lang.Tkl.AllOkInfoText;
            }
        }

        private Visibility addButtonVisibility;

        public Visibility AddButtonVisibility
        {
            get { return addButtonVisibility; }
            set { SetValue(ref addButtonVisibility, value); }
        }

        private TklSummaryCardViewModel currentProjectVm;

        /// <summary>
        /// AddNewStage reads CurrentProjectVm.Source several times, so this must be assigned before
        /// the add-stage command runs.
        /// </summary>
        public TklSummaryCardViewModel CurrentProjectVm
        {
            get { return Get(() => CurrentProjectVm, ref currentProjectVm); }
            set { Set(() => CurrentProjectVm, ref currentProjectVm, value); }
        }

        private TklStage selectedStage;

        /// <summary>
        /// AddDataToStage returns at once while this is null, so binding a selection is what
        /// enables adding data.
        /// </summary>
        public TklStage SelectedStage
        {
            get { return selectedStage; }
            set { SetValue(ref selectedStage, value); }
        }


        private string infoText;

        public string InfoText
        {
            get { return infoText; }
            set { SetValue(ref infoText, value); }
        }

        private IEnumerable<string> selectedFireId;
        private IEnumerable<string> selectedAvia23Id;
        private IEnumerable<string> selectedIsdmId;
        private double selectedVerificationArea;
        private IEnumerable<Tuple<string, string>> selectedFlyAreaId;
        private IEnumerable<string> selectedPhotoId;

        private CollectionViewSource viewSource;

        public CollectionViewSource ViewSource
        {
            get { return viewSource; }
            set { SetValue(ref viewSource, value); }
        }

        //AddDataToStageCommand
        private RelayCommand addDataToStageCommand;

        public RelayCommand AddDataToStageCommand
        {
            get
            {
                // The first read creates and caches the command, and later reads return the same
                // instance. The setter can replace it, and reads after that return the
                // replacement; every command property below follows this pattern.
                if (addDataToStageCommand == null)
                {
                    addDataToStageCommand = new RelayCommand((d) => AddDataToStage());
                }

                return addDataToStageCommand;
            }

            set { addDataToStageCommand = value; }
        }

        // AddNewStageCommand
        private RelayCommand addNewStageCommand;

        public RelayCommand AddNewStageCommand
        {
            get
            {
                if (addNewStageCommand == null)
                {
                    addNewStageCommand = new RelayCommand((d) => AddNewStage());
                }

                return addNewStageCommand;
            }

            set { addNewStageCommand = value; }
        }

        // MoveUpStageCommand
        private RelayCommand moveUpStageCommand;

        public RelayCommand MoveUpStageCommand
        {
            get
            {
                if (moveUpStageCommand == null)
                {
                    // The second delegate is the can-execute predicate the command consults before
                    // allowing the move.
                    moveUpStageCommand = new RelayCommand((d) => MoveUpStage(), (d) => MoveUpStageExecute());
                }

                return moveUpStageCommand;
            }

            set { moveUpStageCommand = value; }
        }

        // MoveDownStageCommand
        private RelayCommand moveDownStageCommand;

        public RelayCommand MoveDownStageCommand
        {
            get
            {
                if (moveDownStageCommand == null)
                {
                    moveDownStageCommand = new RelayCommand((d) => MoveDownStage(), (d) => MoveDownStageExecute());
                }

                return moveDownStageCommand;
            }

            set { moveDownStageCommand = value; }
        }

        // DeleteStageCommand
        private RelayCommand deleteStageCommand;

        public RelayCommand DeleteStageCommand
        {
            get
            {
                if (deleteStageCommand == null)
                {
                    deleteStageCommand = new RelayCommand((d) => DeleteStage(), (d) => DeleteStageExecute());
                }

                return deleteStageCommand;
            }

            set { deleteStageCommand = value; }
        }

        public TklPanelControlViewModel()
        {

        }

        // ReSharper disable once UnusedMember.Local
        private void DeleteStage()
        {

        }

        // ReSharper disable once UnusedMember.Local
        private bool DeleteStageExecute()
        {
            // Always returns true, so this predicate never disables the delete command.
            return true;
        }

        // ReSharper disable once UnusedMember.Local
        private bool MoveDownStageExecute()
        {
            return true;
        }

        // ReSharper disable once UnusedMember.Local
        private bool MoveUpStageExecute()
        {
            return true;
        }

        // ReSharper disable once UnusedMember.Local
        private void MoveDownStage()
        {

        }

        // ReSharper disable once UnusedMember.Local
        private void MoveUpStage()
        {
        }

        // ReSharper disable once UnusedMember.Local
        private void TklmanPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            
        }

        private void SetEmptyDataContext()
        {
            
        }

        
        private void AddDataToStage()
        {
            // Copies the selection once so the null check, the save and the message all use the
            // same stage even if SelectedStage changes meanwhile.
            var curStage = SelectedStage;
            if (curStage == null)
                return;
         
            AddFiresToStageAndSave(curStage);
            // The message is built from the stage's Number and sent with the status-content event
            // type after the save step.
            Notify(CommonEventTypes.ChangeStatusContentNotify, string.Format(Priravo.Common.Lang.Tkl.AddDataIntoStageText, curStage.Number));
        }

        private void AddNewStage()
        {
            // The dialog's view model receives the project's source and a new empty TklStage; the
            // stage actually added is read back from CurStage after confirmation.
            var tskForTklVm = new TaskForTklPanelViewModel(CurrentProjectVm.Source, new TklStage());

            var tkl = new TaskForTklPanelControl
            {
                DataContext = tskForTklVm,
                MinWidth = 500,
                MinHeight = 500,
                UseLayoutRounding = true,
            };
       
            WindowBaseViewModel.SetWindowDefaultSettingsForModalSaveAndCancel(tkl, tskForTklVm);
       
            // ShowDialog blocks until the window closes, so the result check below sees the user's
            // final choice.
            tkl.ShowDialog();

            // Only a confirmed dialog changes the project; on any other result the stage list is
            // left untouched.
            if(tskForTklVm.DiaologResult.Value == true)
            {
                var stage = tskForTklVm.CurStage;

                //Обнулим счетчик领шек у этапа
                stage.Count = 0;

                CurrentProjectVm.Source.Stages.Add(stage);

                // Each stage in the list, not only the new one, is pointed back at the project
                // source, so every back-reference matches the list it is in.
                foreach (TklStage item in CurrentProjectVm.Source.Stages)
                {
                    item.ObjTkl = CurrentProjectVm.Source;
                }

                //Проверка, нужно ли изменить порядок
                var prevStage = CurrentProjectVm.Source.Stages.FirstOrDefault(x => x.State != ObjectState.Deleted);

                MoveUpStage();

                // prevStage was chosen after the Add, so it can be the new stage itself; for
                // example, if every older stage is Deleted, both indices below are equal and no
                // swap happens.
                if(prevStage != null)
                {
                    // Positions come from the list itself, so the order comparison reflects where
                    // the new stage actually sits after MoveUpStage.
                    int curIndx = CurrentProjectVm.Source.Stages.IndexOf(stage);
                    int prevIndx = CurrentProjectVm.Source.Stages.IndexOf(prevStage);

                    //Новый этап добавлен перед существующим
                    //Нужно поменять порядки
                    if(curIndx < prevIndx)
                    {
                        // Swaps the two Order values, for example new stage 3 and previous stage 1
                        // become 1 and 3, so Order follows list position.
                        var tempOrder1 = stage.Order;
                        stage.Order = prevStage.Order;
                        prevStage.Order = tempOrder1;
                    }
                }
            }
        }

        /// <summary>
        /// Добавить данные 领ï到 Этапа и сохранить
        /// </summary>
        /// <param name="stage">Этап</param>
        private void AddFiresToStageAndSave(TklStage stage)
        {
           
        }

        /// <summary>
        /// Receives an event-type string and a payload; AddDataToStage sends its status text here
        /// with the change-status event type.
        /// </summary>
        public void Notify(string eventType, object args)
        {
           
        }
    }
}
