using Priravo.Common;
using Priravo.Controls.PolpControls.FirePreventionLiability.ViewModel.Card;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.MetaData.Configuration.Part;
using Torsalin.ReferenceCollector;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Priravo.Controls.PolpControls.FirePreventionLiability.Card
{
    /// <summary>
    /// Interaction logic for FirePreventionLiabilityPart.xaml
    /// </summary>
    public partial class FirePreventionLiabilityPart : PersistablePart, IPrimaryPart
    {
        private readonly FirePreventionLiabilityPartViewModel model;

        private object dataObjectId;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public FirePreventionLiabilityPart(PartDefinition partDefinition)
            : base(partDefinition)
        {
            InitializeComponent();
            model = new FirePreventionLiabilityPartViewModel();
            DataContext = model;
        }

        /// <summary>
        /// См. базовый метод.
        /// </summary>
        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            dataObjectId = data;
            // Unlike the other card parts, this one passes editMode and args on, because the main
            // liability section depends on them.
            model.LoadData(data as System.Guid?, editMode, args);
        }

        /// <summary>
        /// См. базовый метод.
        /// </summary>
        public override bool Save()
        {
            var saveResult = model.Save();
            // Listeners hear about PrimaryDataSaved only after a successful save. A failed save
            // returns false without raising the event.
            if (saveResult && PrimaryDataSaved != null)
            {
                PrimaryDataSaved(this, new EventArgs());
            }

            return saveResult;
        }

        /// <summary>
        /// Событие, сигнализирующее о том, что данные с первичной информацией подготовлены и сохранены.
        /// </summary>
        public event EventHandler PrimaryDataSaved;

        /// <summary>
        /// возвращает данные с первичной информацией.
        /// </summary>
        public object GetPrimaryData()
        {
            // An empty id means the record has not been saved yet, so the id passed to Initialize
            // is returned instead.
            if (model.FirePreventionLiability.FirePreventionLiabilityId != Guid.Empty)
            {
                dataObjectId = model.FirePreventionLiability.FirePreventionLiabilityId;
            }

            return dataObjectId;
        }

        /// <summary>
        /// Возвращает заголовок для вкладки перового уровня.
        /// </summary>
        public string GetPrimaryTitle()
        {
            return model.Caption;
        }
    }
}
