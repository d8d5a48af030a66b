/*
 * Settings page that loads the stored UISettings through the application's adjustment manager,
 * binds it as DataContext and writes it back when Save runs. A change to ToolTipShowTime takes a
 * separate path: it is pushed straight to the main window's ribbon, and the ribbon adjustment is
 * re-saved without waiting for Save.
 */
using Torsalin.Interfaces.Environment;
using Torsalin.MetaData.Configuration.Part;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using Torsalin.UI.Adjustment.Controls;
using System.Windows.Interop;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;

namespace Torsalin.UI.Adjustment.Controls
{
    /// <summary>
    /// Interaction logic for UISettingsPart.xaml
    /// </summary>
    public partial class UISettingsPart : PersistablePart
    {
        private readonly IAdjustmentSaver adjustmentSaver;

        UISettings settings;
        public UISettingsPart(PartDefinition partDefinition) : base(partDefinition)
        {
            InitializeComponent();
            Title = Application.Current.FindResource("SettingsShortDescription").ToString();
            adjustmentSaver = (Application.Current as ITorsalinApp).GetAdjustmentManager();
            // Requires the running application to implement ITorsalinApp; when no adjustment is
            // stored the result is null, and the next step falls back to defaults.
            DataContext = settings = adjustmentSaver.GetAdjustment<UISettings>();

            if (settings == null)
            {
                DataContext = settings = new UISettings();
            }

            // Both subscriptions come after the DataContext assignments, so the initial binding
            // does not mark the part as changed.
            settings.PropertyChanged += settings_PropertyChanged;
            DataContextChanged += PersistablePart_DataContextChanged;
            
        }

        public static int ShowDurationValue => 5000;

        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            Data = data;
        }
        void settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ToolTipShowTime")
            {
                // Reloads the stored ribbon adjustment and saves it back after the ribbon receives
                // the new time; the cast requires the main window to be
                // Torsalin.UI.WPF.MainWindow.
                RibbonSettings ribSettings = adjustmentSaver.GetAdjustment<RibbonSettings>();
                ((Torsalin.UI.WPF.MainWindow)(Application.Current.MainWindow)).RibbonMenu.Foo(settings.ToolTipShowTime);
                adjustmentSaver.SaveAdjustment(ribSettings);
            }
        }

        public override bool Save()
        {
            bool result = adjustmentSaver.SaveAdjustment(DataContext);
            // Cleared whatever the save returned, so the caller learns of a failed save only
            // through the return value.
            IsChanged = false;
            return result;

        }

        private void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsChanged = true;
        }

        private void PersistablePart_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            IsChanged = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            OnCancelCommandExecute(e);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            OnSaveCommandExecute(e);
        }
    }
}
