/*
 * Hosts the card for one incoming message log entry. The constructor creates the view model and
 * binds it as the data context. Initialize loads the entry and reads the system current year from
 * the coordinate format adjustment. PartLoaded and PartUnloaded attach and detach the view model's
 * save event and subscriptions. Save goes to the view model only while isValidDate holds, and a
 * view-model save is passed on as PrimaryDataSaved. Adjustment notifications refresh the stored
 * year, which the date handler compares against when the chosen year changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.MetaData.Configuration.Part;
using Torsalin.Common.Notification;
using Priravo.Common.Model;
using Torsalin.ReferenceCollector;
using Torsalin.Interfaces.Environment;
using System.Windows;
using Torsalin.UI.Adjustment;
using System.Windows.Controls;
using Priravo.Controls.IncomingMessageLogControls.ViewModel;

namespace Priravo.Controls.IncomingMessageLogControls
{
    /// <summary>
    /// Логика взаимодействия для IncomingMessageLogCard.xaml
    /// </summary>
    public partial class IncomingMessageLogCard : PersistablePart, IPrimaryPart, IEntityMonitorSubscriber<AdjustmentNotification>
    {
        private readonly IncomingMessageLogCardViewModel model;
        /// <summary>
        /// This flag gates Save. It starts true, and the date handler sets it to true again after
        /// any change that raises no warning.
        /// </summary>
        private bool isValidDate = true;
        /// <summary>
        /// The system year used by the date warning. It stays decimal because SystemCurrentYear is
        /// read as is, and DateTime.Year is promoted when the two are compared.
        /// </summary>
        private decimal currentYear;
        private CardEditMode editMode;

        public IncomingMessageLogCard(PartDefinition partDefinition)
            : base(partDefinition)
        {
            InitializeComponent();

            model = new IncomingMessageLogCardViewModel();
            DataContext = model;
        }

        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            // The data is cast with as, so a non-Guid argument reaches LoadData as null.
            model.LoadData(data as Guid?, editMode, args);

            var settings = new CoordinateFormatAdjustmentModel();
            RC.GetUnsafe<IAdjustmentSaver>().Fill(settings, null, null);
            currentYear = settings.SystemCurrentYear;
         
            this.editMode = editMode;
        }
        public override void PartLoaded()
        {
            base.PartLoaded();
            // Attaching here and detaching in PartUnloaded keeps exactly one handler attached
            // across repeated load and unload cycles.
            model.DataSaved += ModelDataSaved;
            model.Subscribe();
        }
        public override void PartUnloaded()
        {
            model.DataSaved -= ModelDataSaved;
            model.Unsubscribe();
            base.PartUnloaded();
        }
        /// <summary>
        /// When isValidDate is false this returns false and never calls the view model, so nothing
        /// is saved.
        /// </summary>
        public override bool Save()
        {
            bool result = false;
            if (isValidDate)
            {
                result = model.Save();
            }
            return result;
        }

        public event EventHandler PrimaryDataSaved;
        public object GetPrimaryData()
        {
            return model.ObjectId;
        }
        public string GetPrimaryTitle()
        {
            return model.Caption;
        }
        private void ModelDataSaved(object sender, EventArgs e)
        {
            // The null check skips raising the event when nothing has subscribed.
            if (PrimaryDataSaved != null)
            {
                PrimaryDataSaved.Invoke(this, EventArgs.Empty);
            }
        }

        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
            // Only the first notification in the batch is read, and the year changes only if its
            // adjustments contain the CoordinateFormatAdjustment key.
            if (entities != null && entities.Count > 0)
            {
                Dictionary<string, object> adjustments = entities.First().Adjustments as Dictionary<string, object>;
                if (adjustments.ContainsKey("CoordinateFormatAdjustment"))
                {
                    currentYear = (adjustments["CoordinateFormatAdjustment"] as CoordinateFormatAdjustmentModel).SystemCurrentYear;
                }
            }
        }

        private void CtrDate_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The first assignment (old value null) and clearing the date (new value null) skip
            // the check and leave isValidDate as it was.
            if (e.NewValue == null || e.OldValue == null) return;

            // The warning can fire only when the year part changes. For example, moving from 3
            // March to 10 March of the same year goes straight to isValidDate = true.
            if (((DateTime)e.OldValue).Year != ((DateTime)e.NewValue).Year)
            {
                if (((DateTime)e.NewValue).Year != currentYear)
                {
                    MessageBox.Show($"Обратите внимание! Выбранный год отличается от года в системе - {currentYear}.", "Предупреждение!",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    // Returning here skips the assignment below, so after the warning the flag
                    // keeps its previous value and the chosen date itself stays in place.
                    return;
                }
            }
            isValidDate = true;
        }
    }
}
