/*
 * Hosts the grid of technic availability for one availability-resources record through an owned
 * AvailabilityTechnicPartViewModel. The part sets that view model as its DataContext, loads it
 * from the Guid given to Initialize, and hands it Save and Cancel. The subscription is scoped to
 * the PartLoaded/PartUnloaded window. The card control's visibility is copied from the view model
 * whenever it reports a change.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Priravo.Controls.PolpControls.AvailabilityResources.ViewModel.Grid;
using Torsalin.GenUI.Controls;
using Torsalin.ReferenceCollector;


using Xceed.Wpf.DataGrid;
using Torsalin.GenUI.Enums;
using Torsalin.MetaData.Configuration.Part;


using Torsalin.UI.WPF.ModalMessageBox;

using Xceed.Wpf.DataGrid.Views;

namespace Priravo.Controls.PolpControls.AvailabilityResources.Grid
{
    /// <summary>
    /// Логика взаимодействия для AvailabilityTechnicPart.xaml
    /// </summary>
    public partial class AvailabilityTechnicPart : PersistablePart
    {
        /// <summary>
        /// This readonly view model is the single owner of the grid's data, and all the part's
        /// overrides act on it.
        /// </summary>
        private readonly AvailabilityTechnicPartViewModel model;
        private object dataObjectId;

#region Constructors
        public AvailabilityTechnicPart(PartDefinition partDefinition) : base(partDefinition)
        {
            InitializeComponent();
            model = new AvailabilityTechnicPartViewModel();
            model.PropertyChanged += ModelOnPropertyChanged;
            this.DataContext = model;
        }
#endregion

#region Обработчики событий

        private void ModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Only this one property notification is acted on, and all other changes are left to
            // the XAML bindings.
            if (args.PropertyName == "CardContainerContentVisibility")
            {
                cModControl.Visibility = model.CardContainerContentVisibility;
            }
        }

#endregion
        #region LocalePart
        /// <summary> Добавление объекта в контейнер для всех списков аналитики </summary>
        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            dataObjectId = data;

            // Passing anything other than a Guid makes LoadData receive null, because the
            // conversion uses as rather than a cast.
            model.LoadData(data as Guid?);
        }

        /// <summary> Метод для сохранения данных </summary>
        public override bool Save()
        {
            return model.Save();
        }

        /// <summary> Метод отмены введнных данных (выход из режима редактирования) </summary>
        public override void Cancel()
        {
            IsDirty = false;
            // Both the part's and the view model's dirty state are cleared before the reload, so
            // leaving edit mode does not leave either of them marked as modified.
            model.IsDirty = false;

            model.RefreshCommand.Execute(null);
        }

        /// <summary> Обработка загрузки страницы </summary>
        public override void PartLoaded()
        {
            base.PartLoaded();
            // Base loading runs before subscribing, and PartUnloaded reverses this order.
            model.Subscribe();
        }

        /// <summary> Обработка выгрузки страницы </summary>
        public override void PartUnloaded()
        {
            model.Unsubscribe();
            base.PartUnloaded();
        }
#endregion

    }
}
