/*
 * A WPF user control that offers a drop-down grid of Nalet records for one fire and lets the user
 * pick one. Setting CurrentFireId to a non-null value runs LoadData. LoadData reads the fire and
 * its Dinamika records, leaves out Nalet records already tied to that fire through NaletWork,
 * filters the rest by dPolet date and publishes them as NaletList. A mouse-up on the grid writes
 * the clicked row into NaletSelectedItem, whose callback copies its DisplayName into
 * SelectedItemName, and closes the drop-down. The plain properties notify bindings through
 * PropertyChanged; the two inputs are dependency properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;

using Torsalin.ReferenceCollector;
using Torsalin.Common.Querying;

using Data.Galretia.Model.Old;

namespace Priravo.Controls.FireControls.SecondControls
{
    /// <summary>
    /// Логика взаимодействия для NaletControl.xaml
    /// </summary>
    public partial class NaletControl : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The event is copied to a local before the null check, so a handler removed between the
        /// check and the call cannot cause a null invocation.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            var handle = PropertyChanged;
            if (handle != null)
            {
                handle(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region dependency properties
        /// <summary>
        /// Registered with a change callback, so any assignment of a new fire id, by code or by
        /// binding, reloads the list through OnCurrentFireIdChanged.
        /// </summary>
        public static readonly DependencyProperty CurrentFireIdProperty =
            DependencyProperty.Register("CurrentFireId", typeof(string), typeof(NaletControl), new PropertyMetadata(null, OnCurrentFireIdChanged));

        public string CurrentFireId
        {
            get
            {
                return (string)GetValue(CurrentFireIdProperty);
            }
            set
            {
                SetValue(CurrentFireIdProperty, value);
            }
        }

        /// <summary>
        /// Static callback required by the dependency property system; it forwards to the instance
        /// overload and ignores objects that are not a NaletControl.
        /// </summary>
        private static void OnCurrentFireIdChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var control = obj as NaletControl;
            if (control != null)
            {
                control.OnCurrentFireIdChanged(args);
            }
        }

        /// <summary>
        /// A null new value keeps the previous NaletList; any other value is turned into a string
        /// and reloaded. Assigning the same id again raises no change, so nothing reloads.
        /// </summary>
        private void OnCurrentFireIdChanged(DependencyPropertyChangedEventArgs args)
        {
            var id = args.NewValue;
            if (id != null)
            {
                LoadData(id.ToString());
            }
        }

        /// <summary>
        /// Set by dataGrid_PreviewMouseUp; its change callback keeps SelectedItemName in step with
        /// the chosen row.
        /// </summary>
        public static readonly DependencyProperty NaletSelectedItemProperty =
            DependencyProperty.Register("NaletSelectedItem", typeof(Priravo.Client.ViewModel.NaletModel), typeof(NaletControl), new PropertyMetadata(null, OnNaletSelectedItemChanged));

        public Priravo.Client.ViewModel.NaletModel NaletSelectedItem
        {
            get
            {
                return (Priravo.Client.ViewModel.NaletModel)GetValue(NaletSelectedItemProperty);
            }
            set
            {
                SetValue(NaletSelectedItemProperty, value);
            }
        }

        private static void OnNaletSelectedItemChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var control = obj as NaletControl;
            if (control != null)
            {
                control.OnNaletSelectedItemChanged(args);
            }
        }

        /// <summary>
        /// Only a non-null selection updates SelectedItemName; clearing the selection leaves the
        /// last shown name in place.
        /// </summary>
        private void OnNaletSelectedItemChanged(DependencyPropertyChangedEventArgs args)
        {
            var nalet = args.NewValue;
            if (nalet != null)
            {
                SelectedItemName = NaletSelectedItem.DisplayName;
            }
        }
        #endregion

        #region properties
        /// <summary>
        /// Replaced as a whole on each load instead of being modified, so RaisePropertyChanged is
        /// needed for bindings to see the new list.
        /// </summary>
        public List<Priravo.Client.ViewModel.NaletModel> NaletList { get; private set; }

        private string selectedItemName;
        /// <summary>
        /// The private setter compares first, so PropertyChanged fires only when the text actually
        /// changes.
        /// </summary>
        public string SelectedItemName
        {
            get { return selectedItemName; }
            private set
            {
                if (selectedItemName != value)
                {
                    selectedItemName = value;
                    RaisePropertyChanged("SelectedItemName");
                }
            }
        }

        private bool isDropDownOpened;
        /// <summary>
        /// Notifies listeners only on a real change; the grid handler sets it to false after each
        /// click.
        /// </summary>
        public bool IsDropDownOpened
        {
            get { return isDropDownOpened; }
            set
            {
                if (isDropDownOpened != value)
                {
                    isDropDownOpened = value;
                    RaisePropertyChanged("IsDropDownOpened");
                }
            }
        }
        #endregion

        #region constructor

        public NaletControl()
        {
            InitializeComponent();
        }

        #endregion

        #region methods
        /// <summary>
        /// A UIException shows its UIMessage; any other exception shows a generic message and is
        /// logged, so a failed load never escapes the property callback. An id with no matching
        /// fire returns quietly and leaves NaletList unchanged.
        /// </summary>
        private void LoadData(string currentFireId)
        {
            try
            {
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new Torsalin.Exceptions.UIException("Не удалось получить ClientContext. Невозможно получить данные.");
                }

                // Loads the fire together with its Dinamika records in one query; FirstOrDefault
                // yields null when no fire has this id.
                Fires fire = context.GetList<Fires>(q => q
                    .Include("Dinamika")
                    .Where(x => x.id == currentFireId))
                    .FirstOrDefault();

                if (fire == null)
                {
                    return;
                }

                fire.FirstDinamika = fire.FirstDinamic();
                fire.LastDinamika = fire.LastDinamic();

                // Collects the ids of Nalet records already tied to this fire through NaletWork,
                // so the filter below can leave them out.
                var naletsFireWork = context.GetList<NaletWork>(q => q
                    .Include("Nalet")
                    .Where(x => x.id_fires == currentFireId));
                var naletIds = naletsFireWork
                    .Select(s => s.Nalet.id)
                    .ToList();

                // Both bounds are widened to whole days. firstDate is midnight of the first
                // record's day, and lastDate is the last millisecond of the last record's day, so
                // a last record at 14:30 gives 23:59:59.999 of that same day.
                var firstDate = fire.FirstDinamika.tDateTime.Date;
                var lastDate = fire.LastDinamika.tDateTime.Date.AddDays(1).AddMilliseconds(-1);

                Expression<Func<Nalet, bool>> naletWhere = x => false;
                // When the last record's kod is not 7, only the lower date bound applies; with kod
                // 7 the list is also capped at lastDate. Both branches drop every id found in
                // naletIds.
                if (fire.LastDinamika.kod != 7)
                {
                    naletWhere = w => naletIds.All(n => n != w.id) && w.dPolet.Value >= firstDate;
                }
                else
                {
                    naletWhere = w => naletIds.All(n => n != w.id) && w.dPolet.Value >= firstDate && w.dPolet.Value <= lastDate;
                }
                // Eagerly loads VS.Marka and VS.Dogovor with each matching Nalet, then wraps each
                // record in a NaletModel.
                NaletList = context.PreQuery<Nalet>()
                    .GetListExt<Nalet>(n => n.Include("VS.Marka")
                        .Include("VS.Dogovor")
                        .Where(naletWhere), -1)
                    .Select(s => new Client.ViewModel.NaletModel(s))
                    .ToList();
                
                // DataContext is set only after NaletList is filled, so the grid binding sees the
                // new list; the change notice below refreshes it on later loads.
                this.DataContext = this;
                RaisePropertyChanged("NaletList");
            }
            catch (Torsalin.Exceptions.UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка получения списка налетов.", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при отображении списка налетов. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }
        }
        #endregion

        #region handlers
        /// <summary>
        /// Runs on any mouse-up over the grid, including an empty area. There a null SelectedItem
        /// clears NaletSelectedItem; the drop-down closes in both cases.
        /// </summary>
        private void dataGrid_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (dataGrid.SelectedItem != null)
            {
                NaletSelectedItem = dataGrid.SelectedItem as Priravo.Client.ViewModel.NaletModel;
            }
            else
            {
                NaletSelectedItem = null;
            }
            IsDropDownOpened = false;
        }
        #endregion
    }
}
