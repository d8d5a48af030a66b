/*
 * Wraps an EmergencyInfoPartViewModel in a card part. The constructor creates the model and makes
 * it the DataContext. Initialize records the incoming identifier and has the model load data. Save
 * delegates to the model and raises PrimaryDataSaved only when the save succeeds. GetPrimaryData
 * prefers the model's own EmergencyInfoId and falls back to the identifier from Initialize. The UI
 * handlers forward clicks to the model or switch fields on and off.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

using Priravo.Controls.PolpControls.EmergencyInfo.ViewModel.Card;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.MetaData.Configuration.Part;
using Microsoft.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using Button = System.Windows.Controls.Button;

namespace Priravo.Controls.PolpControls.EmergencyInfo.Card
{
    public partial class EmergencyInfoPart : PersistablePart, IPrimaryPart
    {
        private readonly EmergencyInfoPartViewModel model;
        private object dataObjectId;

        public EmergencyInfoPart(PartDefinition partDefinition) : base(partDefinition)
        {
            InitializeComponent();
            model = new EmergencyInfoPartViewModel();
            DataContext = model;
        }

        /// <summary>
        /// Метод инициализации карточки данными
        /// </summary>
        /// <param name="data">Идентификатор данных</param>
        /// <param name="editMode">Режим редактирования.</param>
        /// <param name="args"></param>
        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            // Kept so that GetPrimaryData still has a value to return while the model's
            // EmergencyInfoId is Guid.Empty.
            dataObjectId = data;
            // The "as Guid?" cast gives null for anything that is not a boxed Guid, so the model
            // then receives null rather than an exception.
            model.LoadData(data as Guid?, editMode, args);
        }

        /// <summary>
        /// Метод сохранения данных карточки
        /// </summary>
        /// <returns>false в случае ошибки сохранения данных и true в других случаях</returns>
        public override bool Save()
        {
            var res = model.Save();

            // The event fires only when the save returned true and at least one handler is
            // subscribed.
            if (res && PrimaryDataSaved != null)
            {
                PrimaryDataSaved(this, new EventArgs());
            }

            return res;
        }

        #region IPrimaryPart

        /// <summary>
        /// Событие, которое срабатывает после сохранения данных
        /// </summary>
        public event EventHandler PrimaryDataSaved;

        /// <summary>
        /// Метод получения первичного ключа данных таблиц
        /// </summary>
        /// <returns>Первичный ключ</returns>
        public object GetPrimaryData()
        {
            // A non-empty model id replaces the stored value. Otherwise the value from Initialize
            // is returned, which is null if Initialize was never called.
            if (model.EmergencyInfo.EmergencyInfoId != Guid.Empty)
            {
                dataObjectId = model.EmergencyInfo.EmergencyInfoId;
            }

            return dataObjectId;
        }

        /// <summary>
        /// Метод получения названия для формы
        /// </summary>
        /// <returns></returns>
        public string GetPrimaryTitle()
        {
            return model.Caption;
        }

        #endregion

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            this.model.IsAllTerritoryChangeNotify();
        }

        private void UpDownBase_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue != null)
            {
                this.model.EndFieldsEnable = true;
            }
            else
            {
                this.model.EndFieldsEnable = true;
            }
        }

        public EmergencyInfoPartViewModel ReturnModel()
        {
            return this.model;
        }

        private void DateTimePicker_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The text box is enabled only while the picker holds a value, and clearing the picker
            // disables it.
            TextBoxNumberOfDeedOfWithdrawal.IsEnabled = e.NewValue == null ? false : true;
        }

    }
}
