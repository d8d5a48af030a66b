using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Data.Galretia.Model.Old;

namespace Priravo.Controls.PolpControls.AvailabilityResources
{
    using AvailabilityResources = global::Data.Galretia.Model.Old.AvailabilityResources;

    /// <summary>
    /// Модель представления окна копирования сил и средств: запись за дату BeginDate
    /// (с людьми, техникой и авиацией) копируется на дату EndDate.
    /// </summary>
    public class AvailabilityResourcesCopyViewModel : INotifyPropertyChanged
    {
        private DateTime? beginDate;
        private DateTime? endDate;
        private bool? copyOk;
        private string errorText = "";
        private ICommand copyCommand;

        public DateTime? BeginDate
        {
            get { return beginDate; }
            set { beginDate = value; OnPropertyChanged("BeginDate"); }
        }

        public DateTime? EndDate
        {
            get { return endDate; }
            set { endDate = value; OnPropertyChanged("EndDate"); }
        }

        /// <summary>
        /// Результат копирования: null - не выполнялось, true - успешно, false - ошибка (текст в ErrorText).
        /// </summary>
        public bool? CopyOk
        {
            get { return copyOk; }
            set { copyOk = value; OnPropertyChanged("CopyOk"); }
        }

        public string ErrorText
        {
            get { return errorText; }
            set { errorText = value; OnPropertyChanged("ErrorText"); }
        }

        public ICommand CopyCommand
        {
            get { return copyCommand ?? (copyCommand = new RelayCommand(() => Task.Factory.StartNew(Copy))); }
        }

        /// <summary>
        /// Копирование записей за дату BeginDate на дату EndDate.
        /// </summary>
        private void Copy()
        {
            CopyOk = null;
            if (BeginDate == null || EndDate == null)
            {
                ErrorText = "Не заданы даты копирования.";
                CopyOk = false;
                return;
            }
            DateTime from = BeginDate.Value.Date, to = EndDate.Value.Date;
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                DateTime fromEnd = from.AddDays(1), toEnd = to.AddDays(1);
                var sources = context.GetList<AvailabilityResources>(q => q.Include("AvailabilityPeople").Include("AvailabilityTechnic").Include("AvailabilityAircraft")
                    .Where(x => x.Date >= from && x.Date < fromEnd)).ToList();
                if (sources.Count == 0)
                {
                    ErrorText = "Нет записи за копируемую дату.";
                    CopyOk = false;
                    return;
                }
                var terIds = sources.Select(x => x.TerId).ToList();
                if (context.GetList<AvailabilityResources>(q => q.Where(x => x.Date >= to && x.Date < toEnd && terIds.Contains(x.TerId))).Any())
                {
                    ErrorText = "Запись за указанную дату уже сохранена в базе данных.";
                    CopyOk = false;
                    return;
                }
                var copies = new List<object>();
                foreach (var source in sources)
                {
                    var copy = new AvailabilityResources { AvailabilityResourcesId = Guid.NewGuid(), TerId = source.TerId, Date = to.Add(source.Date.TimeOfDay) };
                    foreach (var p in source.AvailabilityPeople)
                        copy.AvailabilityPeople.Add(new AvailabilityPeople { AvailabilityPeopleId = Guid.NewGuid(), AvailabilityResourcesId = copy.AvailabilityResourcesId, PeopleTypeId = p.PeopleTypeId, FireFightingFormationId = p.FireFightingFormationId, Count = p.Count });
                    foreach (var t in source.AvailabilityTechnic)
                        copy.AvailabilityTechnic.Add(new AvailabilityTechnic { AvailabilityTechnicId = Guid.NewGuid(), AvailabilityResourcesId = copy.AvailabilityResourcesId, TechnicTypeId = t.TechnicTypeId, FireFightingFormationId = t.FireFightingFormationId, Count = t.Count });
                    foreach (var a in source.AvailabilityAircraft)
                        copy.AvailabilityAircraft.Add(new AvailabilityAircraft { AvailabilityAircraftId = Guid.NewGuid(), AvailabilityResourcesId = copy.AvailabilityResourcesId, MarkaId = a.MarkaId, Count = a.Count });
                    context.ValidateObject(copy);
                    copies.Add(copy);
                }
                context.SaveObject(copies);
                foreach (var copy in copies)
                    RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.EntityChanged, copy);
                ErrorText = "";
                CopyOk = true;
            }
            catch (UIException ex)
            {
                ErrorText = ex.UIMessage;
                CopyOk = false;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ErrorText = "При копировании произошла ошибка. Подробности для программиста в логе.";
                CopyOk = false;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
