using Priravo.Client.ViewModel;

using Priravo.Controls.PolpControls.EmergencyInfo.ViewModel.Grid;

using Data.Galretia.Model.Old;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Entity = Data.Galretia.Model.Old;

namespace Priravo.Controls.PolpControls.EmergencyInfo.ViewModel.Card
{
    /// <summary>
    /// Карточка района режима ЧС: выбор муниципального района субъекта режима. Новая запись
    /// получает новый идентификатор и идентификатор режима; сохранение передается списку через
    /// монитор сущностей (EntityAdded / EntityChanged), в базу список пишет сам.
    /// </summary>
    public class EmergencyDistrictCardViewModel : Torsalin.UI.MVVM.CardViewModelBase
    {
        private readonly EmergencyDistrictPartViewModel emergencyDistrictPartViewModel;
        private readonly EmergencyDistrictModel emergencyDistrictModel;
        private readonly EntityMonitorEvent cardState;
        private readonly Guid firstMunicipalDistrictId;
        private readonly RNK firstRnk;
        private bool saved;

        public Entity.EmergencyDistrict EmergencyDistrict { get; private set; }
        public string InfoText { get; private set; }
        public List<RNK> RnkList { get; private set; }

        /// <summary>
        /// A null model means create mode; then emergencyDistrictPart.emergencyInfoId must have a value.
        /// </summary>
        public EmergencyDistrictCardViewModel(EmergencyDistrictModel emergencyDistrict, EmergencyDistrictPartViewModel emergencyDistrictPart)
        {
            emergencyDistrictPartViewModel = emergencyDistrictPart;
            if (emergencyDistrict == null)
            {
                cardState = EntityMonitorEvent.EntityAdded;
                InfoText = "(добавление записи)";
                emergencyDistrictModel = new EmergencyDistrictModel(new Entity.EmergencyDistrict
                {
                    EmergencyDistrictId = Guid.NewGuid(),
                    EmergencyInfoId = emergencyDistrictPart.emergencyInfoId.Value
                });
            }
            else
            {
                cardState = EntityMonitorEvent.EntityChanged;
                InfoText = "(редактирование)";
                emergencyDistrictModel = emergencyDistrict;
            }
            EmergencyDistrict = emergencyDistrictModel.EmergencyDistrict;
            firstMunicipalDistrictId = EmergencyDistrict.MunicipalDistrictId;
            firstRnk = EmergencyDistrict.RNK;
            FillDistricts();
        }

        protected override void SaveInternal()
        {
            if (EmergencyDistrict.MunicipalDistrictId == Guid.Empty)
                throw new UIException("Не выбран район.");
            if (emergencyDistrictPartViewModel.EmergencyDistrictList.Any(x => x.EmergencyDistrict.MunicipalDistrictId == EmergencyDistrict.MunicipalDistrictId
                                                                            && x.EmergencyDistrict.EmergencyDistrictId != EmergencyDistrict.EmergencyDistrictId))
                throw new UIException("Этот район уже добавлен в режим ЧС.");

            if (RnkList != null)
                EmergencyDistrict.RNK = RnkList.FirstOrDefault(r => r.RnkId == EmergencyDistrict.MunicipalDistrictId);
            // The list writes the rows on its own save; a changed row has to be marked so it is written.
            if (cardState == EntityMonitorEvent.EntityAdded)
                EmergencyDistrict.MarkAsAdded();
            else if (EmergencyDistrict.MunicipalDistrictId != firstMunicipalDistrictId)
                EmergencyDistrict.MarkAsModified();
            saved = true;
            RC.Get<IEntityMonitor>().Notify(cardState, EmergencyDistrict);
        }

        protected override void CancelInternal()
        {
            if (!saved && cardState == EntityMonitorEvent.EntityChanged)
            {
                EmergencyDistrict.MunicipalDistrictId = firstMunicipalDistrictId;
                EmergencyDistrict.RNK = firstRnk;
            }
            if (emergencyDistrictPartViewModel != null)
                emergencyDistrictPartViewModel.CardContainerContentVisibility = Visibility.Hidden;
        }

        /// <summary>
        /// Active districts (act == 1) of the regime's subject, ordered by name.
        /// </summary>
        private void FillDistricts()
        {
            var context = RC.GetContext<YasenOldEntities>();
            if (context == null)
                throw new UIException("Не найден контекст данных.");
            var info = context.GetList<Entity.EmergencyInfo>(s => s.Include("Ter"))
                .FirstOrDefault(x => x.EmergencyInfoId == EmergencyDistrict.EmergencyInfoId);
            if (info != null && info.Ter != null && !String.IsNullOrEmpty(info.Ter.ter1))
            {
                string territoryCode = info.Ter.ter1;
                RnkList = context.GetList<RNK>(q => q.Where(r => r.TerCode == territoryCode && r.act == 1)).OrderBy(r => r.rn_name).ToList();
            }
        }
    }
}
