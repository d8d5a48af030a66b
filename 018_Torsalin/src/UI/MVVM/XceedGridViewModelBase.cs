/*
 * Serves as a base for grid view models: bindable commands for refresh, add, edit, delete, print,
 * show-on-map and double-click each forward to an empty overridable Internal method, with virtual
 * can-execute checks that default to true. Grid selection events arrive as commands that put the
 * selection into SelectedItems for those methods to read. GetWebMapAsDefaultController returns a
 * map controller, creating the web map first when the lookup finds none. MessageBoxShow shows a
 * message box on a worker task and blocks the caller until the user answers.
 */
using Torsalin.Common.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Objects;
using System.Windows;
using Data.Gis.Model.MapController;

namespace Torsalin.UI.MVVM
{
    public abstract class XceedGridViewModelBase<TContext> : XceedViewModelBase
               where TContext : ObjectContext
    {
        private Visibility waitContainerVisibility;
        private Visibility cardContainerVisibility;
        /// <summary>
        /// Protected so derived classes can assign the field directly, which skips the
        /// SelectedItems setter.
        /// </summary>
        protected IList selectedItems;
        

        #region Свойства
        public Visibility WaitContainerVisibility
        {
            get { return this.waitContainerVisibility; }
            set { this.SetPropertyValue(nameof(this.WaitContainerVisibility), this.waitContainerVisibility, value, v => this.waitContainerVisibility = v); }
        }

        public Visibility CardContainerVisibility
        {
            get { return this.cardContainerVisibility; }
            set { this.SetPropertyValue(nameof(this.CardContainerVisibility), this.cardContainerVisibility, value, v => this.cardContainerVisibility = v); }
        }
        public bool AutoHideWaitContainer { get; set; } = true;
        public IList SelectedItems
        {
            get { return this.selectedItems; }
            set { this.SetPropertyValue(nameof(this.SelectedItems), this.selectedItems, value, v => this.selectedItems = v); }
        }

        private IList detailItems;
        public IList DetailItems
        {
            get { return this.detailItems; }
            set { this.SetPropertyValue(nameof(this.DetailItems), this.detailItems, value, v => this.detailItems = v); }
        }
        #endregion



        #region Команды
        private RelayCommand refreshCommand;
        /// <summary>
        /// RefreshCommand has no can-execute predicate, so it can always run.
        /// </summary>
        public RelayCommand RefreshCommand => this.refreshCommand ?? (this.refreshCommand = new RelayCommand(() => this.Refresh()));

        private RelayCommand deleteCommand;
        public RelayCommand DeleteCommand => this.deleteCommand ?? (this.deleteCommand = new RelayCommand(() => this.Delete(), () => this.DeleteCanExecute()));

        private RelayCommand addCommand;
        public RelayCommand AddCommand => this.addCommand ?? (this.addCommand = new RelayCommand(() => this.Add(), () => this.AddCanExecute()));

        private RelayCommand editCommand;
        public RelayCommand EditCommand => this.editCommand ?? (this.editCommand = new RelayCommand(() => this.Edit(), () => this.EditCanExecute()));

        private RelayCommand printCommand;
        public RelayCommand PrintCommand => this.printCommand ?? (this.printCommand = new RelayCommand(() => this.Print(), () => this.PtintCanExecute()));
        
        private RelayCommand<object> showOnMapCommand;
        /// <summary>
        /// The command parameter goes both to ShowOnMapCanExecute and to ShowOnMapInternal.
        /// </summary>
        public RelayCommand<object> ShowOnMapCommand => this.showOnMapCommand ?? (this.showOnMapCommand = new RelayCommand<object>((o) => this.ShowOnMap(o), (o) => this.ShowOnMapCanExecute(o)));
        #endregion

        #region Команды грида
        private RelayCommand<object> dataGridSelectionChangedCommand;
        public RelayCommand<object> DataGridSelectionChangedCommand => this.dataGridSelectionChangedCommand ?? (this.dataGridSelectionChangedCommand = new RelayCommand<object>(o => this.DataGridSelectionChanged(o)));


        private RelayCommand<object> dataGridSelectionChangedForGetSourceCommand;
        public RelayCommand<object> DataGridSelectionChangedForGetSourceCommand => this.dataGridSelectionChangedForGetSourceCommand ?? (this.dataGridSelectionChangedForGetSourceCommand = new RelayCommand<object>(o => this.DataGridSelectionChangedForGetSource(o)));

        private RelayCommand dataGridDoubleClickCommand;
        public RelayCommand DataGridDoubleClickCommand => this.dataGridDoubleClickCommand ?? (this.dataGridDoubleClickCommand = new RelayCommand(() => this.DataGridDoubleClick()));
        #endregion



        #region Конструктор
        protected XceedGridViewModelBase()
        {
        }
        #endregion


        protected virtual void DataGridSelectionChanged(object obj)
        {
            // A single selected row that is not a list is wrapped, so one row object gives a list
            // of one; a null parameter gives a list holding one null.
            this.SelectedItems = obj as IList ?? new List<object>() { obj };
        }
        protected virtual void DataGridSelectionChangedForGetSource(object obj)
        {
            // Unlike DataGridSelectionChanged, anything that is not an IList, a single row
            // included, sets SelectedItems to null.
            this.SelectedItems = obj as IList;
        }

        private void DataGridDoubleClick()
        {
            // Можно всё же переопределить.
            this.DataGridDoubleClickInternal();
        }

        /// <summary>
        /// Every can-execute check returns true unless a derived class overrides it.
        /// </summary>
        protected virtual bool ShowOnMapCanExecute(object obj) => true;
        protected virtual bool DeleteCanExecute() => true;
        protected virtual bool AddCanExecute() => true;
        protected virtual bool EditCanExecute() => true;
        protected virtual bool PtintCanExecute() => true;
        /// <summary>
        /// Print, Add, Edit, Refresh, Delete and ShowOnMap are private, so derived code reaches
        /// them only by overriding the matching Internal method.
        /// </summary>
        private void Print()
        {
            // Вызываем переопределенный метод.
            this.PrintInternal();
        }

        private void Add()
        {
            // Вызываем переопределенный метод.
            this.AddInternal();
        }
        private void Edit()
        {
            // Вызываем переопределенный метод.
            this.EditInternal();
        }
        private void Refresh()
        {
            // Вызываем переопределенный метод.
            this.RefreshInternal();
        }
        private void Delete()
        {
            // Вызываем переопределенный метод.
            this.DeleteInternal();
        }
        private void ShowOnMap(object obj)
        {
            // Вызываем переопределенный метод.
            this.ShowOnMapInternal(obj);
        }
        #region Внутренние методы.

        protected virtual void ShowOnMapInternal(object parameter)
        {
        }
        /// <summary>
        /// Takes the web map named by a string parameter, or the current web map.
        /// </summary>
        protected IMapController GetWebMapAsDefaultController(object parameter)
        {
            // A string names the web map; anything else takes the current web map. A map that is
            // not open yet is created first (as UIPageContent does).
            var title = parameter as string ?? "CurrentWebMap";
            // The resolver comes from the shared ReferenceCollector container on each call.
            var resolver = Torsalin.ReferenceCollector.RC.Get<Torsalin.GisLogic.IMapResolver>();
            var controller = resolver.GetMapControllerByTitle(title);
            // After CreateWebMap the title is looked up again; the method returns whatever that
            // second lookup gives, null included.
            if (controller == null)
            {
                resolver.CreateWebMap(title);
                controller = resolver.GetMapControllerByTitle(title);
            }
            return controller;
        }

        protected virtual void AddInternal()
        {
        }
        protected virtual void EditInternal()
        {
        }
        protected virtual void RefreshInternal()
        {
        }
        protected virtual void PrintInternal()
        {
        }
        protected virtual void DeleteInternal()
        {
        }
        protected virtual void DataGridDoubleClickInternal()
        {
        }

        /// <summary>
        /// DeleteRecords and DeleteRecord are public no-ops until overridden; nothing in this class
        /// calls them.
        /// </summary>
        public virtual void DeleteRecords(System.Collections.IEnumerable records)
        {
        }

        public virtual void DeleteRecord(object record)
        {
        }
        #endregion



        /// <summary>
        /// Отображает окно сообщения в параллельном потоке.
        /// </summary>
        protected MessageBoxResult MessageBoxShow(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            // Stays None if MessageBox.Show throws, so the caller then gets None.
            MessageBoxResult res = MessageBoxResult.None;
            // The lambda writes res from the worker thread; the caller reads it only after the
            // waits below have finished.
            var task = System.Threading.Tasks.Task.Factory.StartNew(() => res = MessageBox.Show(messageBoxText, caption, button, icon));
            // The continuation starts only after the message task ends, and the trailing Wait
            // blocks the calling thread until that continuation has run, so res holds the user's
            // answer by the return.
            task.ContinueWith(t => {
                try
                {
                    // Wait rethrows the task's failure as an AggregateException, which is caught
                    // here rather than escaping from the continuation.
                    t.Wait();
                }
                catch (AggregateException ex)
                {
                    // Only the first inner exception is reported, to the log when one is registered.
                    if (Torsalin.ReferenceCollector.RC.IsRegistered<Torsalin.Interfaces.Logging.ILog>())
                        Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex.InnerExceptions[0], true);
                }
            }
            , System.Threading.Tasks.TaskContinuationOptions.ExecuteSynchronously).Wait();
            return res;
        }
    }
}
