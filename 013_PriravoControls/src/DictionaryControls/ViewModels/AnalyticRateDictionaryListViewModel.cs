/*
 * Loads analytic-rate records for a date window into a grid, and lets the user add, edit and
 * delete them through an AnalyticRateDictionaryCard. The constructor runs Subscribe first, which
 * sets the editor state and the okrug and territory codes the refresh query filters by. It then
 * sets the window to the previous calendar year and runs the refresh command. Add and Edit put a
 * card in CardContent and give it UpdateRecords as its callback, which hides the card and merges
 * the returned record into AnalyticList. Each Begin/End data call blocks on its wait handle, so
 * every load or save is finished before the method goes on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Priravo.Controls.DictionaryControls.Views.AnalyticRate;
using Priravo.Controls.DictionaryControls.Views;
using Torsalin.ReferenceCollector;
using System.Data.Objects;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Logging;
using Torsalin.UI.MVVM;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using Xceed.Wpf.DataGrid;
using Data.Galretia.Model.Old;
using System.Windows;

namespace Priravo.Controls.DictionaryControls.ViewModels {
    public class AnalyticRateDictionaryListViewModel : XceedGridViewModelBase<YasenOldEntities>, IPersistable {
        /// <summary>
        /// Its Downloaded event triggers a full reload, and its ListenerGuid is passed as the last
        /// argument of SendMessage; it is created only outside design mode, after the first
        /// refresh.
        /// </summary>
        private AnalyticRatesListener listener;
        private DateTime beginDate;
        private DateTime endDate;
        private ObservableCollection<AnalyticRate> analyticList;
        private IPriravoAssociation priravoAssoc;
        /// <summary>
        /// Filled by Subscribe from the association; okrugCode filters the municipality query and
        /// territoryCode filters the query for every other branch type.
        /// </summary>
        public string okrugCode;
        public string territoryCode;

        /// <summary>
        /// These defaults give a read-only view; Subscribe switches them to the editing values for
        /// center, OperativeRegime and Municipality branches.
        /// </summary>
        private Visibility editorButtonsVisibility = Visibility.Collapsed;
        private string editorText = "Просмотр";
        private string editorToolTip = "Просмотр показателей";
        
        public AnalyticRateDictionaryListViewModel() {
            if(IsInDesignMode)
                return;//тут лучше не лезть
            Subscribe();

            // If the current year is Y, the window becomes January 1 to December 31 of Y-1.
            DateTime date1 = DateTime.Now;
            date1 = date1.AddYears(-1);
            BeginDate = new DateTime(date1.Year,1,1);
            date1 = DateTime.Now;
            date1 = date1.AddYears(-1);
            EndDate = new DateTime(date1.Year,12,31);
            // This runs before the listener exists, so the first load cannot be triggered by a
            // download.
            RefreshCommand.Execute(null);

            listener = new AnalyticRatesListener(null);
            listener.Downloaded += listener_Downloaded;
        }

        /// <summary>
        /// Sends a download request carrying the subject codes string; it reads listener, so it
        /// needs the constructor to have run outside design mode.
        /// </summary>
        public void SubscribeListenerAndSendMessage(IClientContext clientContext, string subjects) {
            var dto = new FormForAnalysisFromFguDownloadRequest {
                SubjectsCodes = subjects
            };
            clientContext.SendMessage("MessageDrivenProcessingCenter.Yasen"
                , "AnalyticRateDictionaryList"
                , "FormForAnalysisFromFguDownloadRequest"
                , dto
                , listener.ListenerGuid.ToString());
        }

        /// <summary>
        /// The payload string is ignored; the whole list is queried again.
        /// </summary>
        void listener_Downloaded(string obj) {
            RefreshInternal();
        }

        /// <summary>
        /// Returns early on an empty or null selection; the selected items are removed from
        /// AnalyticList only after the save completes, so a failed save leaves them shown.
        /// </summary>
        protected override void DeleteInternal() {
            #region try
            try {
                if (SelectedItems == null || SelectedItems.Count == 0) return;

                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                    throw new UIException("Не удалось получить ClientContext");

                // Guards the later Remove calls when no refresh has loaded a list yet.
                if (this.AnalyticList == null)
                    this.AnalyticList = new ObservableCollection<AnalyticRate>();

                var deletedList = new ObservableCollection<AnalyticRate>();
                foreach(AnalyticRate item in (SelectedItems.Cast<AnalyticRate>())) {
                    // Each entity is marked deleted and collected on the dispatcher thread before
                    // the batch is saved.
                    Dispatcher.Invoke(() => {
                        item.MarkAsDeleted();
                        deletedList.Add(item);
                    });
                }
                // One save call sends the whole batch, and the method blocks until it finishes.
                var saveObjRes = context.SaveObjectBegin(deletedList, null, null);
                saveObjRes.AsyncWaitHandle.WaitOne();
                context.SaveObjectEnd(saveObjRes);
                foreach (AnalyticRate aRAdded in deletedList) {
                    this.AnalyticList.Remove(aRAdded);
                }
                this.RaisePropertyChanged("AnalyticList");
            }

            #region catch
            catch(UIException uie) {
                ModalMessageBox.Show(uie.UIMessage, "Ошибка при удалении.", MessageBoxButton.OK, MessageBoxImage.Hand);
            } catch(Exception e) {
                ModalMessageBox.Show("Нераспознанная ошибка при удалении. Подробности в логе.",
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error(e, true);
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// Opens the card in Insert mode with no record and no dirty callback, and raises the dirty
        /// flag here directly instead.
        /// </summary>
        protected override void AddInternal() {
            var card = new AnalyticRateDictionaryCard();
            card.Initialize(new Tuple<AnalyticRate, 
                                      Action<AnalyticRate>, 
                                      CardEditMode, 
                                      Action<bool>>(null, 
                                                    UpdateRecords, 
                                                    CardEditMode.Insert,
                                                    null));
            CardContent = card;
            CardContainerVisibility = System.Windows.Visibility.Visible;
            if(changeIsDirty != null)
                changeIsDirty(true);
        }

        protected override void EditInternal() {
            var card = new AnalyticRateDictionaryCard();
                // Only the first selected item is edited; with nothing selected the card is
                // discarded and nothing is shown.
                var ar = SelectedItems.Cast<AnalyticRate>().FirstOrDefault();
            if(ar == null) return;
            // Unlike Add, the dirty callback is handed to the card itself.
            card.Initialize(new Tuple<AnalyticRate, 
                                      Action<AnalyticRate>, 
                                      CardEditMode,
                                      Action<bool>>(ar,
                                                    UpdateRecords,
                                                    CardEditMode.Update,
                                                    changeIsDirty));
            CardContent = card;
            CardContainerVisibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Card callback: a non-null record replaces any list entry with the same AnalyticRateId,
        /// or is appended if none matches. Because the old entry is removed and the new one added,
        /// an edited record moves to the end of the list. It needs AnalyticList to be non-null when
        /// a record is returned. The dirty flag is cleared in every case.
        /// </summary>
        private void UpdateRecords(AnalyticRate analyticRate) {
            CardContainerVisibility = Visibility.Collapsed;
            if(analyticRate != null) {
                var anrToUpdate = AnalyticList.FirstOrDefault(x => x.AnalyticRateId == analyticRate.AnalyticRateId);
                if(anrToUpdate != null)
                    AnalyticList.Remove(anrToUpdate);
                AnalyticList.Add(analyticRate);
                RaisePropertyChanged("AnalyticList");
            }
            if(changeIsDirty != null)
                changeIsDirty(false);
        }

        protected override void RefreshInternal() {
            try {
                // The wait indicator is hidden before the message, since the load is abandoned
                // here.
                if(BeginDate > EndDate) {
                    WaitContainerVisibility = System.Windows.Visibility.Collapsed;
                    ModalMessageBox.Show("Начальная дата не должна превышать конечную", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                    throw new UIException("Не удалось получить ClientContext. Невозможно получить данные.");
                
                // This reads the association again rather than using the cached priravoAssoc.
                // Municipality branches match on the okrug code of the record's territory, and
                // other branches match on the territory code. Both date bounds are inclusive.
                if(RC.Get<IPriravoAssociation>().BranchType == PriravoBranchType.Municipality) {
                    var arGetBegin = context.GetListBegin<AnalyticRate>(pc => pc.Include("Ter.Okrug").Where(iw => iw.Ter.Okrug.cod == okrugCode && iw.Date >= BeginDate && iw.Date <= EndDate), null, null);
                    arGetBegin.AsyncWaitHandle.WaitOne();
                    AnalyticList = new ObservableCollection<AnalyticRate>(context.GetListEnd<AnalyticRate>(arGetBegin));
                } else {
                    var arGetBegin = context.GetListBegin<AnalyticRate>(pc => pc.Include("Ter").Where(iw => iw.Ter.ter1 == territoryCode && iw.Date >= BeginDate && iw.Date <= EndDate), null, null);
                    arGetBegin.AsyncWaitHandle.WaitOne();
                    AnalyticList = new ObservableCollection<AnalyticRate>(context.GetListEnd<AnalyticRate>(arGetBegin));
                }
                RaisePropertyChanged("AnalyticList");
            } 
            #region catch

            catch(UIException uie) {
                ModalMessageBox.Show(uie.UIMessage, "Ошибка получения списка показателей.", MessageBoxButton.OK, MessageBoxImage.Hand);
            } catch(Exception e) {
                ModalMessageBox.Show("Ошибка при отображении списка показателей. Подробности в логе.",
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error(e, true);
            }
            #endregion
        }

        private void Subscribe() {
            #region try
            try {
                // GetUnsafe is used here, and any exception is shown or logged and swallowed. In
                // that case the codes and editor state keep their defaults.
                priravoAssoc = RC.GetUnsafe<IPriravoAssociation>();
                if(priravoAssoc.IsCenter 
                        || priravoAssoc.BranchType == PriravoBranchType.OperativeRegime 
                            || priravoAssoc.BranchType == PriravoBranchType.Municipality) {
                    editorButtonsVisibility = Visibility.Visible;
                    editorText = "Редактировать";
                    editorToolTip = "Редактировать показатели";
                } 
                okrugCode = priravoAssoc.OkrugCode;
                territoryCode = priravoAssoc.SubjectCode;
            }

            #region catch
            catch(UIException uie) {
                ModalMessageBox.Show(uie.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            } catch(Exception e) {
                ModalMessageBox.Show("Ошибка при отображении. Подробности в логе.", 
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error(e, true);
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// Always false; dirty state is reported through the changeIsDirty callback instead.
        /// </summary>
        public bool IsDirty {
            get { return false; }
        }

        /// <summary>
        /// With no card open there is nothing to save, so it reports success. Otherwise the card
        /// must implement IPersistable for the cast to succeed.
        /// </summary>
        public bool Save() {
            if (CardContent == null) return true;
            return ((IPersistable)CardContent).Save();
        }

        public void Cancel() {
        }

        public DateTime BeginDate {
            get { return beginDate; }
            set {
                if(beginDate != value) {
                    beginDate = value;
                    RaisePropertyChanged("BeginDate");
                }
            }
        }

        public DateTime EndDate {
            get { return endDate; }
            set {
                if(endDate != value) {
                    endDate = value;
                    RaisePropertyChanged("EndDate");
                }
            }
        }

        private Action<bool> changeIsDirty;
        /// <summary>
        /// Stores the callback only for the editing branches; for the others it stays null, and Add
        /// and UpdateRecords skip it. The setter reads priravoAssoc, so it depends on Subscribe
        /// having assigned it.
        /// </summary>
        public Action<bool> ChangeIsDirty
        {
            set
            {
                if(priravoAssoc.IsCenter || priravoAssoc.BranchType == PriravoBranchType.OperativeRegime || priravoAssoc.BranchType == PriravoBranchType.Municipality)
                    changeIsDirty = value;
            }
        }

        private AnalyticRateDictionaryCard cardContent;
        public AnalyticRateDictionaryCard CardContent {
            get { return cardContent; }
            set {
                if(cardContent != value) {
                    cardContent = value;
                    RaisePropertyChanged("CardContent");
                }
            }
        }

        public ObservableCollection<AnalyticRate> AnalyticList {
            get { return analyticList; }
            // Raises the change even when the same collection is assigned again.
            private set {
                analyticList = value;
                RaisePropertyChanged("AnalyticList");
            }
        }

        /// <summary>
        /// The subject column is hidden for Ftp and Regional branches and shown for all others.
        /// </summary>
        public bool SubjectColumnVisible {
            get { return priravoAssoc.BranchType != PriravoBranchType.Ftp && priravoAssoc.BranchType != PriravoBranchType.Regional; }
        }

        public Visibility EditorButtonsVisibility {
            get { return editorButtonsVisibility; }
            private set {
                if(editorButtonsVisibility != value) {
                    editorButtonsVisibility = value;
                    RaisePropertyChanged("EditorButtonsVisibility");
                }
            }
        }

        public string EditorText {
            get { return editorText; }
            private set {
                if(editorText != value) {
                    editorText = value;
                    RaisePropertyChanged("EditorText");
                }
            }
        }

        public string EditorToolTip {
            get { return editorToolTip; }
            private set {
                if(editorToolTip != value) {
                    editorToolTip = value;
                    RaisePropertyChanged("EditorToolTip");
                }
            }
        }
    }
}
