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
using Torsalin.Interfaces.Logging;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Priravo.Controls.DictionaryControls.ViewModels.NaletDictionaries;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    /// <summary>
    /// Список «Личного состава» (LS) с их назначениями по отделениям (DinLS): карточка LSDictionaryCard
    /// открывается для добавления и правки.
    /// </summary>
    public class LsDictionaryListViewModel : NaletDictionaryListViewModel, Torsalin.GenUI.Interfaces.IPersistable
    {
        private List<LS> lsList;

        private LSDictionaryCard cardContent;

        private IPriravoAssociation priravoAssoc;

        private Action<bool> changeIsDirty;

        public bool IsDirty
        {
            get { return false; }
        }

        public bool Save()
        {
            // Nothing was opened for editing, so there is nothing to save.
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
                // A mobile branch other than the headquarters only views the list.
                if (priravoAssoc != null && priravoAssoc.BranchType != PriravoBranchType.Headquarter && priravoAssoc.IsMobile)
                    return;

                changeIsDirty = value;
            }
        }

        /// <summary>
        /// Авиабаза (код на «0000») видит личный состав всех своих отделений, поэтому показывает колонку отделения (ALO);
        /// отделению она не нужна.
        /// </summary>
        public bool HasAb
        {
            get { return !IsAoVisibility(); }
        }

        public LSDictionaryCard CardContent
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

        public List<LS> LsList
        {
            get { return lsList; }
        }

        public LsDictionaryListViewModel()
            : base()
        {
            if (IsInDesignMode)
                return;

            priravoAssoc = RC.GetUnsafe<IPriravoAssociation>();
            UpdateData();
        }

        protected override bool AddCanExecute()
        {
            return changeIsDirty != null;
        }

        protected override bool DeleteCanExecute()
        {
            return changeIsDirty != null && SelectedItems != null && SelectedItems.Count > 0;
        }

        protected override void DeleteInternal()
        {
            try
            {
                if (SelectedItems == null || SelectedItems.Count == 0)
                    return;

                IClientContext clientContext = RC.GetContext<YasenOldEntities>();
                if (clientContext == null)
                    throw new UIException("Не удалось получить ClientContext");

                List<LS> deleted = new List<LS>();
                foreach (LS item in SelectedItems.Cast<LS>())
                    Dispatcher.Invoke(new Action(() =>
                    {
                        item.MarkAsDeleted();
                        deleted.Add(item);
                    }));

                var iar = clientContext.SaveObjectBegin(deleted, null, null);
                iar.AsyncWaitHandle.WaitOne();
                clientContext.SaveObjectEnd(iar);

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
            OpenCard(null, CardEditMode.Insert);
            if (changeIsDirty != null)
                changeIsDirty(true);
        }

        protected override void EditInternal()
        {
            LS ls = SelectedItems == null ? null : SelectedItems.Cast<LS>().FirstOrDefault();
            if (ls != null)
                OpenCard(ls, CardEditMode.Update);
        }

        protected override void DataGridDoubleClickInternal()
        {
            EditInternal();
        }

        protected override void RefreshInternal()
        {
            LoadData();
        }

        private void OpenCard(LS ls, CardEditMode mode)
        {
            LSDictionaryCard card = new LSDictionaryCard();
            card.Initialize(new Tuple<LS, Action<LS>, CardEditMode>(ls, UpdateRecords, mode));
            CardContent = card;
            CardContainerVisibility = Visibility.Visible;
        }

        private void UpdateRecords(LS ls)
        {
            // Closing the card without saving gives null and leaves the list as it is.
            CardContainerVisibility = Visibility.Hidden;

            if (ls != null && lsList != null)
            {
                var old = lsList.FirstOrDefault(x => x.id == ls.id);
                if (old != null)
                    lsList.Remove(old);

                lsList.Add(ls);
                lsList = new List<LS>(lsList);
                RaisePropertyChanged("LsList");
            }

            if (changeIsDirty != null)
                changeIsDirty(false);
        }

        private void UpdateData()
        {
            CardContainerVisibility = Visibility.Hidden;
            WaitContainerVisibility = Visibility.Visible;
            Task.Factory.StartNew(LoadData);
        }

        private void LoadData()
        {
            try
            {
                IClientContext clientContext = RC.GetContext<YasenOldEntities>();
                if (clientContext == null)
                    throw new UIException("Не удалось получить ClientContext. Невозможно получить данные.");

                var iar = clientContext.GetListBegin<LS>(x => x.Include("DinLS.ALO"), null, null);
                iar.AsyncWaitHandle.WaitOne();

                lsList = clientContext.GetListEnd<LS>(iar).OrderBy(x => x.cName).ToList();
                SelectedItems = lsList.Take(1).ToList();

                RaisePropertyChanged("LsList");
            }
            catch (UIException exception)
            {
                MessageBox.Show(exception.UIMessage, "Ошибка получения списка личного состава.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception exception)
            {
                MessageBox.Show("Ошибка при отображении списка личного состава. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(exception, true);
            }
            finally
            {
                WaitContainerVisibility = Visibility.Hidden;
            }
        }
    }
}
