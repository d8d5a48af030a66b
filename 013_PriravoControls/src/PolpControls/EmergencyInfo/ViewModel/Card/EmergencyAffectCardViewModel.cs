/*
 * Backs a card for creating or editing one damage record tied to an emergency info record. The
 * parent part view model holds the list of records, the pending deletions and the card's
 * visibility. The constructor wraps a new entity or the model it is given, copies the editable
 * fields into a snapshot, loads the selectable districts and sets ByDistrict from the parent
 * emergency. Saving checks the damage totals and looks for duplicates in the parent list and in
 * the database, then reports Created or Edited through the entity monitor and hides the card.
 * Cancelling puts the snapshot back only for records already in the parent list.
 */
using Priravo.Client.ViewModel;

using Priravo.Controls.PolpControls.EmergencyInfo.ViewModel.Grid;


using Data.Galretia.Model.Old;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using Entity = Data.Galretia.Model.Old;

namespace Priravo.Controls.PolpControls.EmergencyInfo.ViewModel.Card
{
    public class EmergencyAffectCardViewModel : Torsalin.UI.MVVM.CardViewModelBase
    {
        public bool byDistrict = true;
        private EmergencyAffectPartViewModel emergencyAffectPartViewModel;
        private Entity.EmergencyAffect emergencyAffect;
        private EmergencyAffectModel emergencyAffectModel;
        /// <summary>
        /// Set once in the constructor: Created for a new record, Edited otherwise. It is passed to
        /// Notify and limits the in-list duplicate check to new records.
        /// </summary>
        private EntityMonitorEvent cardState;

        public bool ByDistrict
        {
            get { return byDistrict; }
            set
            {
                if (byDistrict != value)
                    byDistrict = value;
                // Raised even when the value is unchanged, because only the assignment sits inside
                // the if.
                RaisePropertyChanged("ByDistrict");
            }
        }
        public Entity.EmergencyAffect EmergencyAffect
        {
            get { return emergencyAffect; }
            set
            {
                if (emergencyAffect != value)
                    emergencyAffect = value;
                RaisePropertyChanged("EmergencyAffect");
            }
        }
        /// <summary>
        /// Holds the eight scalar fields as they were at construction. Navigation properties such
        /// as RNK are not copied, so Cancel cannot restore them.
        /// </summary>
        private Entity.EmergencyAffect FirstStateEmergencyAffect { get; set; }
        public string InfoText { get; private set; }
        /// <summary>
        /// Stays null when FillAffects finds no territory code or no districts linked to the
        /// emergency.
        /// </summary>
        public List<Entity.RNK> RnkList { get; private set; }

        public List<Priravo.Controls.FireControls.Model.KPO> KpoList { get; private set; }

        public EmergencyAffectCardViewModel(EmergencyAffectModel emergencyAffect, EmergencyAffectPartViewModel emergencyAffectPart)
        {
            emergencyAffectPartViewModel = emergencyAffectPart;

            // A null model means a new record: a fresh Guid, the parent's emergencyInfoId (Value
            // throws if the parent has none) and today's date with no time part.
            if (emergencyAffect == null)
            {
                cardState = EntityMonitorEvent.Created;
                InfoText = "(добавление записи)";
                this.emergencyAffectModel = new EmergencyAffectModel(
                    new Entity.EmergencyAffect
                    {
                        EmergencyAffectId = Guid.NewGuid(),
                        EmergencyInfoId = emergencyAffectPart.emergencyInfoId.Value,
                        EmergencyAffectDate = DateTime.Now.Date
                    });
            }
            else
            {
                cardState = EntityMonitorEvent.Edited;
                InfoText = "(редактирование)";
                // Editing keeps the caller's model instance, so changes to EmergencyAffect change
                // the object in the parent list directly; this is why the snapshot below is taken.
                this.emergencyAffectModel = emergencyAffect;
            }

            EmergencyAffect = this.emergencyAffectModel.EmergencyAffect;

            FirstStateEmergencyAffect = new Entity.EmergencyAffect();
            FirstStateEmergencyAffect.EmergencyAffectId = EmergencyAffect.EmergencyAffectId;
            FirstStateEmergencyAffect.EmergencyInfoId = EmergencyAffect.EmergencyInfoId;
            FirstStateEmergencyAffect.EmergencyAffectDate = EmergencyAffect.EmergencyAffectDate;
            FirstStateEmergencyAffect.MunicipalDistrictId = EmergencyAffect.MunicipalDistrictId;
            FirstStateEmergencyAffect.DeadCount = EmergencyAffect.DeadCount;
            FirstStateEmergencyAffect.InjuredCount = EmergencyAffect.InjuredCount;
            FirstStateEmergencyAffect.DamagedCount = EmergencyAffect.DamagedCount;
            FirstStateEmergencyAffect.Description = EmergencyAffect.Description;

            // Must run after emergencyAffectModel is set, because the queries filter on its
            // EmergencyInfoId.
            FillAffects();

            var underline = RC.GetContext<YasenOldEntities>().GetList<Entity.EmergencyInfo>().FirstOrDefault(x => x.EmergencyInfoId == this.emergencyAffectModel.EmergencyAffect.EmergencyInfoId);

            // An emergency covering all territory turns district entry off. A missing emergency
            // record leaves ByDistrict true.
            if (underline != null && underline.IsAllTerritory)
                ByDistrict = false;
            else
                ByDistrict = true;
        }

        protected override void CancelInternal()
        {
            // Restores the fields only when the record is found in the parent list, which covers
            // edited records. A new record is not in the list yet and is dropped with the card.
            if (this.emergencyAffectPartViewModel.EmergencyAffectList.FirstOrDefault(n => n.EmergencyAffect.EmergencyAffectId == this.emergencyAffectModel.EmergencyAffect.EmergencyAffectId) != null)
            {
                this.emergencyAffectModel.EmergencyAffect.EmergencyAffectId = this.FirstStateEmergencyAffect.EmergencyAffectId;
                this.emergencyAffectModel.EmergencyAffect.EmergencyInfoId = this.FirstStateEmergencyAffect.EmergencyInfoId;
                this.emergencyAffectModel.EmergencyAffect.MunicipalDistrictId = this.FirstStateEmergencyAffect.MunicipalDistrictId;
                this.emergencyAffectModel.EmergencyAffect.EmergencyAffectDate = this.FirstStateEmergencyAffect.EmergencyAffectDate;
                this.emergencyAffectModel.EmergencyAffect.DeadCount = this.FirstStateEmergencyAffect.DeadCount;
                this.emergencyAffectModel.EmergencyAffect.InjuredCount = this.FirstStateEmergencyAffect.InjuredCount;
                this.emergencyAffectModel.EmergencyAffect.DamagedCount = this.FirstStateEmergencyAffect.DamagedCount;
                this.emergencyAffectModel.EmergencyAffect.Description = this.FirstStateEmergencyAffect.Description;
            }

            // The card is hidden whether or not anything was restored.
            if (this.emergencyAffectPartViewModel != null)
                this.emergencyAffectPartViewModel.CardContainerVisibility = Visibility.Hidden;
        }
        protected override void SaveInternal()
        {
            try
            {
                // Null counts are taken as 0. For example, Dead null, Injured 0 and Damaged 0 sum
                // to 0 and are rejected, while Dead 1 gives 1 and goes on. Negative values can
                // offset positive ones: Dead 2 and Injured -2 also sum to 0.
                if(emergencyAffect.DamagedCount.GetValueOrDefault() + emergencyAffect.DeadCount.GetValueOrDefault() + emergencyAffect.InjuredCount.GetValueOrDefault() <= 0)
                {
                    this.SetError("Нельзя добавлять запись без указания данных по ущербу.");
                    return;
                }
                // A duplicate has the same district, emergency and date but a different id, so the
                // record never matches itself.
                var doubleRecord = emergencyAffectPartViewModel.EmergencyAffectList.FirstOrDefault(x =>x.EmergencyAffect.MunicipalDistrictId == emergencyAffectModel.EmergencyAffect.MunicipalDistrictId
                                                                                                        && x.EmergencyAffect.EmergencyInfoId == emergencyAffectModel.EmergencyAffect.EmergencyInfoId
                                                                                                        && x.EmergencyAffect.EmergencyAffectDate == emergencyAffectModel.EmergencyAffect.EmergencyAffectDate
                                                                                                        && x.EmergencyAffect.EmergencyAffectId != emergencyAffectModel.EmergencyAffect.EmergencyAffectId);
                // Only new records are checked against the list. An edited record is still checked
                // against the database below.
                if (this.cardState == EntityMonitorEvent.Created && doubleRecord != null)
                {
                    this.SetError("Нельзя добавлять повторяющиеся записи.");
                    return;
                }

                var context = RC.GetContext<YasenOldEntities>();

                // Runs for both new and edited records, using the same four conditions as the list
                // check.
                var dbAffect = context.GetList<Entity.EmergencyAffect>().FirstOrDefault(x => x.MunicipalDistrictId == emergencyAffectModel.EmergencyAffect.MunicipalDistrictId
                                                                                    && x.EmergencyInfoId == emergencyAffectModel.EmergencyAffect.EmergencyInfoId
                                                                                    && x.EmergencyAffectDate == emergencyAffectModel.EmergencyAffect.EmergencyAffectDate
                                                                                    && x.EmergencyAffectId != emergencyAffectModel.EmergencyAffect.EmergencyAffectId);

                // A matching database row is ignored when the parent has it queued in
                // DeletedAffects, so a record that replaces a pending deletion is allowed.
                if (dbAffect != null && emergencyAffectPartViewModel.DeletedAffects.FirstOrDefault(x => x.EmergencyAffectId == dbAffect.EmergencyAffectId) == null)
                {                     
                    this.SetError("Ущерб с идентичными параметрами для данного режима ЧС уже содержится в базе данных. Нельзя добавлять повторяющиеся записи.");
                    return;
                }

                // RNK is filled from RnkList by matching RnkId to MunicipalDistrictId. It stays
                // null when no entry matches.
                if (this.EmergencyAffect.MunicipalDistrictId != null && this.EmergencyAffect.MunicipalDistrictId != Guid.Empty && this.EmergencyAffect.RNK == null)
                {
                    this.EmergencyAffect.RNK = this.RnkList.FirstOrDefault(r => r.RnkId == this.EmergencyAffect.MunicipalDistrictId);
                }
                // The card is hidden only after Notify returns; if Notify throws, control goes to
                // the catch blocks and the card stays open.
                RC.Get<IEntityMonitor>().Notify(cardState, EmergencyAffect);

                if (this.emergencyAffectPartViewModel != null)
                    this.emergencyAffectPartViewModel.CardContainerVisibility = Visibility.Hidden;
            }
            catch (Torsalin.Exceptions.UIException ex)
            {
                this.SetError(ex.UIMessage);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// ErrorText is set later on the UI thread through BeginInvoke. The callers return right
        /// away, before the text appears.
        /// </summary>
        private void SetError(string text)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() => { this.ErrorText = text; }));
        }

        /// <summary>
        /// Fills RnkList with active districts (act == 1) that belong to the emergency's territory
        /// code and are linked to the emergency through EmergencyDistrict, ordered by rn_name.
        /// </summary>
        private void FillAffects()
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                    throw new UIException("Не найден контекст данных.");

                // Ter is eager-loaded so ter1 can be read from the result without another query.
                var underline = context.GetList<Entity.EmergencyInfo>(s => s.Include("Ter")).FirstOrDefault(x => x.EmergencyInfoId == this.emergencyAffectModel.EmergencyAffect.EmergencyInfoId); ;
                string territoryCode = "";
                if (underline != null)
                    territoryCode = underline.Ter.ter1;

                // An empty territory code skips the district query and leaves RnkList as it was.
                if (!String.IsNullOrEmpty(territoryCode))
                {
                    var emergencyDistrictList = context.GetList<EmergencyDistrict>().Where(q => q.EmergencyInfoId == this.emergencyAffectModel.EmergencyAffect.EmergencyInfoId).Select(s => s.MunicipalDistrictId).ToList();

                    // With no linked districts, RnkList is also left unchanged rather than set to
                    // an empty list.
                    if (emergencyDistrictList.Any())
                        this.RnkList = context.GetList<RNK>(q => q.Where(r => r.TerCode == territoryCode && r.act == 1 && emergencyDistrictList.Contains(r.RnkId))).OrderBy(r => r.rn_name).ToList();
                }
            }
            catch (UIException ex)
            {
                // Errors are shown in a modal box and swallowed, so the constructor carries on
                // even if loading fails.
                Torsalin.UI.WPF.ModalMessageBox.MessageBox.Show(ex.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                Torsalin.UI.WPF.ModalMessageBox.MessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }
    }
}
