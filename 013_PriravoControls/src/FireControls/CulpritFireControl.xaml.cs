using System;
using System.ComponentModel;
using System.Linq;
using Data.Galretia.Model.Old;
using Priravo.Client.ViewModel;
using Priravo.Controls.FireControls.ViewModels;
using Torsalin.GenUI.Controls;
using Torsalin.ReferenceCollector;

namespace Priravo.Controls.FireControls
{
    /// <summary>
    /// Виновник пожара: вкладка карточки пожара и отдельная карточка списка виновников.
    /// </summary>
    public partial class CulpritFireControl : PersistablePageContent
    {
        private CulpritFire culpritFire;
        private CulpritFire saved;
        private bool hasChanges;

        public CulpritFireControl()
        {
            InitializeComponent();
            // The fire picked in the list becomes the culprit's fire.
            FiresViewModel.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "CurrentFireId" && culpritFire != null && FiresViewModel.CurrentFireId != null)
                    culpritFire.FireId = FiresViewModel.CurrentFireId;
            };
        }

        private CulpritFireControlViewModel FiresViewModel
        {
            get { return (CulpritFireControlViewModel)Resources["firesViewModel"]; }
        }

        /// <summary>
        /// Данные виновника изменены после загрузки или сохранения.
        /// </summary>
        public bool HasChanges
        {
            get { return hasChanges; }
            private set
            {
                hasChanges = value;
                NotifyPropertyChanged("HasChanges");
            }
        }

        public override bool IsDirty
        {
            get { return HasChanges; }
        }

        /// <summary>
        /// Открытие из списка виновников: null — новый виновник, CulpritFireViewModel — существующий.
        /// </summary>
        public override void Initialize(object data)
        {
            var vm = data as CulpritFireViewModel;
            CulpritFire cf = null;
            if (vm != null)
            {
                var id = vm.CulpritFireId;
                cf = RC.GetContext<YasenOldEntities>()
                    .GetList<CulpritFire>(q => q.Include("Fires").Where(x => x.CulpritFireId == id))
                    .FirstOrDefault();
            }
            Data = vm;
            FillData(cf);
            FiresViewModel.RefreshCommand.Execute(null);
        }

        /// <summary>
        /// Показывает виновника; null создает нового.
        /// </summary>
        public void FillData(CulpritFire data)
        {
            if (culpritFire != null)
                ((INotifyPropertyChanged)culpritFire).PropertyChanged -= CulpritFire_PropertyChanged;
            culpritFire = data ?? new CulpritFire { CulpritFireId = Guid.NewGuid() };
            saved = CopyValues(culpritFire, new CulpritFire());
            DataContext = culpritFire;
            ((INotifyPropertyChanged)culpritFire).PropertyChanged += CulpritFire_PropertyChanged;
            HasChanges = false;
        }

        public override bool Save()
        {
            if (culpritFire == null)
                return true;
            RC.GetContext<YasenOldEntities>().SaveObject(culpritFire);
            saved = CopyValues(culpritFire, new CulpritFire());
            HasChanges = false;
            return true;
        }

        /// <summary>
        /// Возвращает значения, бывшие при загрузке или последнем сохранении.
        /// </summary>
        public override void Cancel()
        {
            if (culpritFire == null || saved == null)
                return;
            ((INotifyPropertyChanged)culpritFire).PropertyChanged -= CulpritFire_PropertyChanged;
            CopyValues(saved, culpritFire);
            ((INotifyPropertyChanged)culpritFire).PropertyChanged += CulpritFire_PropertyChanged;
            HasChanges = false;
        }

        private void CulpritFire_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            HasChanges = true;
        }

        /// <summary>
        /// Копирует простые свойства (значения и строки), без связей и отслеживания изменений.
        /// </summary>
        internal static CulpritFire CopyValues(CulpritFire from, CulpritFire to)
        {
            foreach (var p in typeof(CulpritFire).GetProperties().Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0
                && (p.PropertyType.IsValueType || p.PropertyType == typeof(string))))
                p.SetValue(to, p.GetValue(from, null), null);
            return to;
        }
    }
}
