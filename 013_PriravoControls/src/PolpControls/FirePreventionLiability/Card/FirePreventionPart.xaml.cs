/*
 * Card part for the fire prevention record: the constructor builds a FirePreventionPartViewModel
 * and makes it the binding source, Initialize asks it to load by identifier, and Save returns
 * whatever the model's own Save reports. Edit mode and args are accepted but not forwarded.
 */
using Priravo.Common;
using Priravo.Controls.PolpControls.FirePreventionLiability.ViewModel.Card;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.MetaData.Configuration.Part;
using Torsalin.ReferenceCollector;
using System.Collections.Generic;
using System.Windows;

namespace Priravo.Controls.PolpControls.FirePreventionLiability.Card
{
    /// <summary>
    /// Interaction logic for FirePreventionPart.xaml
    /// </summary>
    public partial class FirePreventionPart : PersistablePart
    {
        private readonly FirePreventionPartViewModel model;

        private object dataObjectId;

        /// <summary>
        /// Конструктор
        /// </summary>
        public FirePreventionPart(PartDefinition partDefinition)
            : base(partDefinition)
        {
            InitializeComponent();
            model = new FirePreventionPartViewModel();
            DataContext = model;
        }

        /// <summary>
        /// См. базовый метод.
        /// </summary>
        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            dataObjectId = data;
            // A data value that is not a Guid becomes null here through the as-cast, so the model
            // gets no identifier.
            model.LoadData(data as System.Guid?);
        }

        /// <summary>
        /// См. базовый метод.
        /// </summary>
        public override bool Save()
        {
            return model.Save();
        }
    }
}
