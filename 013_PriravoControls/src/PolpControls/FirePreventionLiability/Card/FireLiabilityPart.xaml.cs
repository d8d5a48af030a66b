/*
 * Card part that shows the fire liability record through a FireLiabilityPartViewModel, which the
 * constructor creates and sets as the data context. Initialize hands the incoming identifier to
 * the model for loading, and Save passes persistence to the model and returns its result, so the
 * model exists before either call runs.
 */
using Priravo.Common;
using Priravo.Controls.PolpControls.FirePreventionLiability.ViewModel.Card;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.ReferenceCollector;
using System.Collections.Generic;
using System.Windows;
using Torsalin.MetaData.Configuration.Part;
using Priravo.Common.Model;

namespace Priravo.Controls.PolpControls.FirePreventionLiability.Card
{
    /// <summary>
    /// Interaction logic for FireLiabilityPart.xaml
    /// </summary>
    public partial class FireLiabilityPart : PersistablePart
    {
        private readonly FireLiabilityPartViewModel model;

        private object dataObjectId;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public FireLiabilityPart(PartDefinition partDefinition)
            : base(partDefinition)
        {
            InitializeComponent();
            model = new FireLiabilityPartViewModel();
            DataContext = model;
        }

        /// <summary>
        /// См. базовый метод.
        /// </summary>
        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            dataObjectId = data;
            // If data is not a boxed Guid, the as-cast yields null, and LoadData receives null
            // instead of an identifier.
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
