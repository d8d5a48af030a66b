/*
 * Hosts the grid of people availability for one availability-resources record. The wiring matches
 * the aircraft part: an owned AvailabilityPeoplePartViewModel serves as DataContext, Save and
 * Cancel are delegated to it, and its subscription lasts from PartLoaded to PartUnloaded. A
 * visibility change raised by the view model is pushed by hand onto cModControl.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Torsalin.GenUI.Controls;
using Priravo.Controls.PolpControls.AvailabilityResources.ViewModel.Grid;
using Torsalin.ReferenceCollector;


using Xceed.Wpf.DataGrid;
using Torsalin.GenUI.Enums;
using Torsalin.MetaData.Configuration.Part;


using Torsalin.UI.WPF.ModalMessageBox;

using Xceed.Wpf.DataGrid.Views;

namespace Priravo.Controls.PolpControls.AvailabilityResources.Grid
{
    /// <summary>
    /// Логика взаимодействия для AvailabilityPeoplePart.xaml
    /// </summary>
    public partial class AvailabilityPeoplePart : PersistablePart
    {
        /// <summary>
        /// Created once in the constructor and used by every lifecycle override below.
        /// </summary>
        private readonly AvailabilityPeoplePartViewModel model;
        private object dataObjectId;

#region Constructors
        public AvailabilityPeoplePart(PartDefinition partDefinition) : base(partDefinition)
        {
            InitializeComponent();
            model = new AvailabilityPeoplePartViewModel();
            model.PropertyChanged += ModelOnPropertyChanged;
            this.DataContext = model;
        }
#endregion

#region Обработчики событий

        private void ModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // The string comparison must match the property name the view model raises exactly, or
            // the card control's visibility stops following it.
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

            // The as-cast gives null for any argument that is not a Guid, and LoadData receives
            // that null unchanged.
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
            // Resetting the flags first means a refresh that reloads rows starts from a state the
            // host already treats as clean.
            IsDirty = false;
            model.IsDirty = false;

            model.RefreshCommand.Execute(null);
        }

        /// <summary> Обработка загрузки страницы </summary>
        public override void PartLoaded()
        {
            base.PartLoaded();
            model.Subscribe();
        }

        /// <summary> Обработка выгрузки страницы </summary>
        public override void PartUnloaded()
        {
            // Unsubscribe runs before the base unload, which mirrors the order used in PartLoaded.
            model.Unsubscribe();
            base.PartUnloaded();
        }
#endregion
    }
}
