/*
 * Provides the editing part for the notification settings. It keeps whichever NotificationSettings
 * instance is bound as its data context, writes it through the adjustment saver when the save
 * button is clicked, and rereads the stored copy on cancel. Initialize must run before either
 * button handler, because it resolves the saver from the part's services.
 */
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Controls;
using Torsalin.Interfaces.Environment;
using Torsalin.MetaData.Configuration.Part;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Torsalin.UI.Notification.Adjustment
{
    public partial class NotificationSettingsPart : PersistablePart
    {
        private IAdjustmentSaver adjustmentSaver;
        private NotificationSettings settings;

        public NotificationSettingsPart(PartDefinition partDefinition) : base(partDefinition)
        {
            InitializeComponent();
        }

        public override void Initialize(object data, CardEditMode editMode, Dictionary<String, object> args)
        {
            base.Initialize(data, editMode, args);
            adjustmentSaver = this.Services.Resolve<IAdjustmentSaver>();
        }

        /// <summary>
        /// Returns true without writing anything, so settings are written only by the save button.
        /// </summary>
        public override bool Save()
        {
            return true;
        }

        /// <summary>
        /// Saves the object held in the settings field at click time, which a NotificationSettings
        /// data context or a cancel has set.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            adjustmentSaver.SaveAdjustments(settings);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Reloading replaces the field and the data context, so the bound up-down box shows
            // the stored value.
            settings = adjustmentSaver.ReadAdjustmentData<NotificationSettings>();
            DataContext = settings;
        }

        /// <summary>
        /// Unhooking the old object stops a replaced settings instance from still calling back into
        /// this part. Hooking the new one lets Item changes be tracked.
        /// </summary>
        private void PersistablePart_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is NotificationSettings)
                (e.OldValue as NotificationSettings).PropertyChanged -= Data_PropertyChanged;

            if (e.NewValue is NotificationSettings)
            {
                (e.NewValue as NotificationSettings).PropertyChanged += Data_PropertyChanged;
                settings = e.NewValue as NotificationSettings;
            }
        }

        private void Data_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change to the property named Item swaps in Data.Item. Any other property
            // name, such as SecondsToShowBaloon, leaves the field as it is.
            if (e.PropertyName == nameof(Data.Item))
                settings = Data.Item;
        }
    }
}
