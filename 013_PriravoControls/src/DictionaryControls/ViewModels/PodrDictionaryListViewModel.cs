/*
 * Shows the Podr records as a list and lets the user add, edit and delete them through a
 * PodrDictionaryCard editor, unless the current association puts the view into read-only mode.
 * Construction first decides that mode in Subscribe, then loads the list on a background task.
 * LoadData fetches every Podr through a blocking begin/wait/end call on the client context, and it
 * is reused after deletes and refreshes. Add and edit give the card UpdateRecords as its
 * completion callback, which merges the returned record into the list and hides the card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Threading.Tasks;

using Data.Galretia.Model.Old;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.ReferenceCollector;
using Torsalin.Common.Querying;
using System.Data.Entity;
using Torsalin.Interfaces.Logging;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Priravo.Controls.DictionaryControls.ViewModels.NaletDictionaries;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    public class PodrDictionaryListViewModel : NaletDictionaryListViewModel, Torsalin.GenUI.Interfaces.IPersistable
    {
        // Список «Подрядчиков»
        private List<Podr> podrList;
        
        /// <summary>
        /// The card currently shown. Save forwards to it, and with no card open there is nothing to
        /// save, so Save reports true.
        /// </summary>
        private PodrDictionaryCard cardContent;

        private IPriravoAssociation priravoAssoc;

        /// <summary>
        /// Dirty-state callback from the host. It stays null in read-only mobile mode because the
        /// ChangeIsDirty setter drops the value, so every call site checks for null.
        /// </summary>
        private Action<bool> changeIsDirty;

        /// <summary>
        /// These three fields default to edit-mode labels. Subscribe overwrites the fields directly
        /// with the view-only values during construction.
        /// </summary>
        private Visibility editorButtonsVisibility = Visibility.Visible;

        private string editorText = "Редактировать";

        private string editorToolTip = "Редактировать подрядчиков";

        public bool IsDirty
        {
            get
            {
                // Always false. Pending edits are signalled through the changeIsDirty callback
                // instead.
                return false;
            }
        }

        public bool Save()
        {
            if (cardContent == null)
                return true;

            return cardContent.Save();
        }

        public void Cancel()
        {
        }

        public Action<bool> ChangeIsDirty
        {
            set
            {
                // Outside the AO branch on a mobile client the callback is discarded, so
                // changeIsDirty remains null and no dirty notifications are raised. This check
                // reads priravoAssoc, which Subscribe assigns.
                if (priravoAssoc.BranchType != PriravoBranchType.AO &&
                    priravoAssoc.IsMobile == true)
                {
                    return;
                }

                changeIsDirty = value;
            }
        }

        public PodrDictionaryCard CardContent
        {
            get { return cardContent; }
            set
            {
                if (cardContent != value)
                {
                    cardContent = value;
                    RaisePropertyChanged("CardContent");
                }
            }
        }

        public List<Podr> PodrList
        {
            get
            {
                return podrList;
            }
        }

        public Visibility EditorButtonsVisibility
        {
            get
            {
                return editorButtonsVisibility;
            }
            private set
            {
                if (editorButtonsVisibility != value)
                {
                    editorButtonsVisibility = value;
                    RaisePropertyChanged("EditorButtonsVisibility");
                }
            }
        }

        public string EditorText
        {
            get
            {
                return editorText;
            }
            private set
            {
                if (editorText != value)
                {
                    editorText = value;
                    RaisePropertyChanged("EditorText");
                }
            }
        }

        public string EditorToolTip
        {
            get
            {
                return editorToolTip;
            }
            private set
            {
                if (editorToolTip != value)
                {
                    editorToolTip = value;
                    RaisePropertyChanged("EditorToolTip");
                }
            }
        }

        public PodrDictionaryListViewModel()
            : base()
        {
            // In the designer nothing is resolved or loaded, so the view model stays empty.
            if (IsInDesignMode)
                return;

            // Subscribe runs first so the read-only flags are set before the list loads.
            Subscribe();
            UpdateData();
        }

        private void Subscribe()
        {
            try
            {
                priravoAssoc = RC.GetUnsafe<IPriravoAssociation>();

                // The view is read-only when a non-AO branch runs on a mobile client, or when
                // IsAoVisibility returns true. Because && binds tighter than ||, these are two
                // alternative conditions.
                if (priravoAssoc.BranchType != PriravoBranchType.AO &&
                    priravoAssoc.IsMobile == true ||
                    IsAoVisibility())
                {
                    editorButtonsVisibility = Visibility.Collapsed;
                    editorText = "Просмотр";
                    editorToolTip = "Просмотр подрядчиков";
                }
            }
            catch (UIException exception)
            {
                MessageBox.Show(exception.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception exception)
            {
                MessageBox.Show("Нераспознанная ошибка. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(exception, true);
            }
        }

        protected override void DeleteInternal()
        {
            try
            {
                // With nothing selected the delete is a no-op and no save or reload happens.
                if (SelectedItems == null || SelectedItems.Count == 0)
                    return;

                IClientContext clientContext = RC.GetContext<YasenOldEntities>();
                if (clientContext == null)
                    throw new UIException("Не удалось получить ClientContext");

                List<Podr> podrList = new List<Podr>();

                // Dispatcher.Invoke is synchronous, so every item is marked deleted and collected
                // on the dispatcher thread before the save starts.
                foreach (Podr item in SelectedItems.Cast<Podr>())
                    Dispatcher.Invoke(new Action(() =>
                    {
                        item.MarkAsDeleted();
                        podrList.Add(item);
                    }));

                // Blocks until the save operation signals, then SaveObjectEnd finishes it.
                var iar = clientContext.SaveObjectBegin(podrList, null, null);
                iar.AsyncWaitHandle.WaitOne();
                clientContext.SaveObjectEnd(iar);


                // Rereads the list so the deleted rows disappear. It runs on the current thread,
                // unlike the constructor's background load.
                LoadData();
            }
            catch (UIException exception)
            {
                MessageBox.Show(exception.UIMessage, "Ошибка при удалении.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception exception)
            {
                MessageBox.Show("Нераспознанная ошибка при удалении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(exception, true);
            }
        }

        protected override void AddInternal()
        {
            PodrDictionaryCard podrCard = new PodrDictionaryCard();
            // Insert mode starts from a null record. The card receives UpdateRecords to call when
            // it finishes, plus the dirty callback to pass on.
            podrCard.Initialize(new Tuple<Podr, Action<Podr>, CardEditMode, Action<bool>>
                (null, UpdateRecords, CardEditMode.Insert, changeIsDirty));
            CardContent = podrCard;
            CardContainerVisibility = Visibility.Visible;

            // Opening a new card marks the host dirty at once, and UpdateRecords clears the flag
            // later.
            if(changeIsDirty != null)
                changeIsDirty(true);
        }

        protected override void EditInternal()
        {
            PodrDictionaryCard podrCard = new PodrDictionaryCard();
            // Only the first selected item is edited. With an empty selection the card receives
            // null.
            podrCard.Initialize(new Tuple<Podr, Action<Podr>, CardEditMode, Action<bool>>
                (SelectedItems.Cast<Podr>().FirstOrDefault(), UpdateRecords, CardEditMode.Update, changeIsDirty));
            CardContent = podrCard;
            CardContainerVisibility = Visibility.Visible;
        }

        private void UpdateRecords(Podr podr)
        {
            // Runs when a card finishes. A null argument only closes the card and clears the dirty
            // flag.
            CardContainerVisibility = Visibility.Hidden;

            if (podr != null)
            {
                // Replaces by id. For example, an edited record with id 7 removes the old id 7
                // entry and is appended, so it moves to the end of the list; a new record is
                // simply appended.
                var entity = PodrList.FirstOrDefault(x => x.id == podr.id);
                if (entity != null)
                    PodrList.Remove(entity);

                PodrList.Add(podr);
                // Copying into a new list gives PodrList a new reference, so bindings see a
                // changed value when PodrList is raised.
                podrList = new List<Podr>(podrList);

                RaisePropertyChanged("PodrList");
            }

            if (changeIsDirty != null)
                changeIsDirty(false);
        }

        protected override void RefreshInternal()
        {
            LoadData();
        }

        private void UpdateData()
        {
            CardContainerVisibility   = Visibility.Hidden;
            WaitContainerVisibility = Visibility.Visible;

            // LoadData runs off the UI thread here. Its finally block hides the wait overlay once
            // loading ends.
            Task.Factory.StartNew(LoadData);
        }

        private void LoadData()
        {
            try
            {
                IClientContext clientContext = RC.GetContext<YasenOldEntities>();
                if (clientContext == null)
                    throw new UIException("Не удалось получить ClientContext. Невозможно получить данные.");

                // Fetches every Podr without a filter, blocking this thread until the async call
                // signals.
                var iarFresherSpeed = clientContext.GetListBegin<Podr>(x => x, null, null);
                iarFresherSpeed.AsyncWaitHandle.WaitOne();

                podrList = clientContext.GetListEnd<Podr>(iarFresherSpeed).ToList();
                // Selects the first record, or sets an empty selection when the list is empty.
                SelectedItems = podrList.Take(1).ToList();

                RaisePropertyChanged("PodrList");
            }
            catch (UIException exception)
            {
                MessageBox.Show(exception.UIMessage, "Ошибка получения списка подрядчиков.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception exception)
            {
                MessageBox.Show("Ошибка при отображении списка подрядчиков. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(exception, true);
            }
            finally
            {
                // Hides the overlay on both success and failure, so a failed load does not leave
                // the wait screen up.
                WaitContainerVisibility = Visibility.Hidden;
            }
        }
    }
}
