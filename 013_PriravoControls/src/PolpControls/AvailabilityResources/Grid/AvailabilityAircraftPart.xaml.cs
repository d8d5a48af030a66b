/*
 * Shows a grid of aircraft availability rows for one availability-resources record and passes the
 * part's lifecycle calls to an AvailabilityAircraftPartViewModel that it creates and owns. The
 * constructor sets that view model as DataContext for the XAML bindings. The host calls Initialize
 * with the record key, Save and Cancel go to the view model, and PartLoaded/PartUnloaded open and
 * close the view model's subscription. The only change handled in code is card-container
 * visibility, which is copied onto cModControl.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Torsalin.GenUI.Controls;
using Priravo.Controls.PolpControls.AvailabilityResources.ViewModel.Grid;

using Priravo.Client.ViewModel;
using Priravo.Controls.PolpControls.AvailabilityResources.ViewModel.Card;


using Data.Galretia.Model.Old;
using Torsalin.Exceptions;
using Torsalin.GenUI.Helper;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.ModalMessageBox;



using Xceed.Wpf.DataGrid;
using Torsalin.GenUI.Enums;
using Torsalin.MetaData.Configuration.Part;

using Xceed.Wpf.DataGrid.Common;
using Xceed.Wpf.DataGrid.Views;
using System.ComponentModel;
using System.Data.Objects;
using Priravo.Common.Helpers;


using Torsalin.Common;

using Xceed.Wpf.DataGrid.Settings;

namespace Priravo.Controls.PolpControls.AvailabilityResources.Grid
{
    /// <summary>
    /// Логика взаимодействия для AvailabilityAircraftPart.xaml
    /// </summary>
    public partial class AvailabilityAircraftPart : PersistablePart
    {
        
        #region Поля

        /// <summary> VM </summary>
        private readonly AvailabilityAircraftPartViewModel model;

        /// <summary> Идентификатор объекта который отображает данную часть </summary>
        private object dataObjectId;

        #endregion

        #region Constructors
        public AvailabilityAircraftPart(PartDefinition partDefinition) : base(partDefinition)
        {
            InitializeComponent();

            model = new AvailabilityAircraftPartViewModel();
            // The handler stays attached for the part's whole lifetime, because the readonly view
            // model is never replaced.
            model.PropertyChanged += ModelOnPropertyChanged;

            this.DataContext = model;
        }
        #endregion

        #region Обработчики событий
        private void ModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // The property is matched by its literal name, so renaming
            // CardContainerContentVisibility in the view model silently stops this sync.
            if (args.PropertyName == "CardContainerContentVisibility")
            {
                cModControl.Visibility = model.CardContainerContentVisibility;
            }
        }
        #endregion

        #region LocalePart
        /// <summary> Добавление объекта в контейнер для всех списков аналитки </summary>
        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            dataObjectId = data;

            // A null or non-Guid argument becomes null through the as-cast, so LoadData receives
            // null and no cast exception is thrown.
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
            // Both dirty flags are cleared before the refresh, so the host and the view model
            // agree there are no pending edits while RefreshCommand reloads.
            IsDirty = false;
            model.IsDirty = false;

            model.RefreshCommand.Execute(null);
        }

        /// <summary> Обработка загрузки страницы </summary>
        public override void PartLoaded()
        {
            base.PartLoaded();
            // The subscription is made after base loading and removed before base unloading, so
            // the view model reacts only while the part is loaded.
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
