/*
 * Backs a card that edits the one FireLiability record linked to a parent FirePreventionLiability
 * id. LoadData finds that record in the shared client context, or builds a new one. It then
 * listens to the record's property changes, so any edit sets IsDirty. Save runs sum and bound
 * checks on the nullable counts, reading null as zero, and stops at the first failure by setting
 * ErrorMessage and returning false. If every check passes and the record is not Unchanged, a
 * field-by-field copy with the same key and tracking state is validated and saved, the bound
 * record is marked unchanged and an entity monitor is notified. LoadData must run before Save,
 * because Save reads FireLiability without a null check.
 */
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.ReferenceCollector;
using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.Interfaces.Logging;
using Torsalin.Exceptions;
using Torsalin.UI.WPF;
using Priravo.Common.Interfaces;
using Torsalin.Common.Notification;

using System.ComponentModel;
using Priravo.Common;

namespace Priravo.Controls.PolpControls.FirePreventionLiability.ViewModel.Card
{
    public class FireLiabilityPartViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Taken from the reference collector in the constructor; every lookup, validation and save
        /// in this class goes through this one context.
        /// </summary>
        private readonly IClientContext context;

        private bool isWaitEnabled;

        private IPriravoAssociation priravoAssoc;
        private Guid terId;
        private FireLiability fireLiability;
        /// <summary>
        /// Set to true by any property change on the bound record. Cleared when a new record is
        /// created in LoadData and after a successful Save; the view reads it through IsDirty.
        /// </summary>
        private bool isDirty;

        /// <summary>
        /// Starts empty, and Save resets it to empty before its checks so a message from an earlier
        /// attempt does not stay on screen after a later one.
        /// </summary>
        private string errorMessage = "";

        public FireLiabilityPartViewModel()
        {
            context = RC.GetContext<YasenOldEntities>();
        }

        /// <summary>
        /// Expects a boxed Guid. The as-cast to Guid? yields null for any other type, and that case
        /// becomes an ArgumentException that names the type actually passed.
        /// </summary>
        public void LoadData(object data)
        {
                var firePreventionLiabilityId = data as Guid?;
                if (firePreventionLiabilityId == null)
                    throw new ArgumentException(string.Format("В карточку должен передаваться тип Guid, а передан {0}.", data.GetType()), "data");

                    // Takes the first record in the context's list whose parent id matches.
                    // FirstOrDefault gives null when none matches, which leads to the new-record
                    // branch below.
                    FireLiability = context.GetList<FireLiability>().FirstOrDefault(x => x.FirePreventionLiabilityId == (Guid)firePreventionLiabilityId);

            if (FireLiability is null)
            {
                // No stored record yet: a fresh one gets a new key and the parent id. These
                // assignments run before the change handler is attached at the end of the method,
                // so they do not set IsDirty, and IsDirty is forced back to false.
                FireLiability = new FireLiability();
                FireLiability.FireLiabilityId = Guid.NewGuid();
                FireLiability.FirePreventionLiabilityId = (Guid)firePreventionLiabilityId;
                IsDirty = false;
            }                

            ((INotifyPropertyChanged)FireLiability).PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Attached to the bound record at the end of LoadData. A change to any property, whatever
        /// its name, marks the card dirty.
        /// </summary>
        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            IsDirty = true;
        }

        /// <summary>
        /// Returns true when the record passed every check and was saved, or had nothing to save.
        /// Returns false with ErrorMessage set when a check fails or the context throws. The checks
        /// run in order and stop at the first failure.
        /// </summary>
        public bool Save()
        {

            try
            {
                ErrorMessage = "";
                // Null counts are read as zero. Example: a total of 10 with citizen 4, official 3
                // and juridic 2 gives 9, not 10, so the save stops here. The same total must also
                // equal the sum of the four part counts, checked next with the same message.
                if ((FireLiability.AdminFineTotalCount ?? 0) != ((FireLiability.AdminFineCitizenCount ?? 0) + (FireLiability.AdminFineOfficialCount ?? 0) + (FireLiability.AdminFineJuridicCount ?? 0)))
                {
                    ErrorMessage = "Гр. 100 должна быть равна сумме Гр. 110, Гр. 113, Гр. 115 и сумме Гр. 101, Гр. 103, Гр. 105, Гр. 107)";
                    return false;
                }
                if ((FireLiability.AdminFineTotalCount ?? 0) != ((FireLiability.AdminFinePart1Count ?? 0) + (FireLiability.AdminFinePart2Count ?? 0) + (FireLiability.AdminFinePart3Count ?? 0) + (FireLiability.AdminFinePart4Count ?? 0)))
                {
                    ErrorMessage = "Гр. 100 должна быть равна сумме Гр. 110, Гр. 113, Гр. 115 и сумме Гр. 101, Гр. 103, Гр. 105, Гр. 107)";
                    return false;
                }
                // The case count may exceed its two part counts but not fall below them: 5 against
                // 3 + 3 = 6 fails, while 6 passes.
                if ((FireLiability.CompetCrimCaseCount ?? 0) < ((FireLiability.CompetCrimPart3Count ?? 0) + (FireLiability.CompetCrimPart4Count ?? 0)))
                {
                    ErrorMessage = "Гр. 130 должна быть больше, либо равна сумме Гр. 131 и Гр. 132";
                    return false;
                }
                if ((FireLiability.InquiryCrimCaseCount ?? 0) < ((FireLiability.InquiryCrimPart1Count ?? 0) + (FireLiability.InquiryCrimPart2Count ?? 0)))
                {
                    ErrorMessage = "Гр. 170 должна быть больше, либо равна сумме Гр. 171 и Гр. 172";
                    return false;
                }
                // Refusals may equal the material count; only a larger value fails, for example 4
                // against 3.
                if ((FireLiability.InquiryRefusalProceedCount ?? 0) > (FireLiability.InquiryMaterialCount ?? 0))
                {
                    ErrorMessage = "Гр. 190 должна быть меньше Гр. 160";
                    return false;
                }
                // The same bound for costs: the denied cost may not exceed the action cost, with
                // missing values read as zero.
                if ((FireLiability.TortCourtDenyCost ?? 0) > (FireLiability.TortActionCost ?? 0))
                {
                    ErrorMessage = "Гр. 230 должна быть меньше Гр. 220";
                    return false;
                }

                // Stays empty when the record is Unchanged. In that case nothing is sent to the
                // context, but Save still notifies the monitor, clears IsDirty and returns true.
                List<object> entityList = new List<object>();

                if (FireLiability.ChangeTracker.State != ObjectState.Unchanged)
                {
                    // The context receives a separate object with the same key and every field
                    // copied, not the instance the card is bound to. A field added to
                    // FireLiability must also be copied here, or the clone keeps its default value
                    // for it.
                    var clone = new FireLiability();

                    clone.FireLiabilityId = FireLiability.FireLiabilityId;
                    clone.FirePreventionLiabilityId = FireLiability.FirePreventionLiabilityId;
                    clone.RaidCount = FireLiability.RaidCount;
                    clone.ViolationCount = FireLiability.ViolationCount;
                    clone.AdminFineTotalCount = FireLiability.AdminFineTotalCount;
                    clone.AdminFineCitizenCount = FireLiability.AdminFineCitizenCount;
                    clone.AdminFineCitizenCost = FireLiability.AdminFineCitizenCost;
                    clone.AdminFineOfficialCount = FireLiability.AdminFineOfficialCount;
                    clone.AdminFineOfficialCost = FireLiability.AdminFineOfficialCost;
                    clone.AdminFineJuridicCount = FireLiability.AdminFineJuridicCount;
                    clone.AdminFineJuridicCost = FireLiability.AdminFineJuridicCost;
                    clone.AdminFinePart1Count = FireLiability.AdminFinePart1Count;
                    clone.AdminFinePart1Cost = FireLiability.AdminFinePart1Cost;
                    clone.AdminFinePart2Count = FireLiability.AdminFinePart2Count;
                    clone.AdminFinePart2Cost = FireLiability.AdminFinePart2Cost;
                    clone.AdminFinePart3Count = FireLiability.AdminFinePart3Count;
                    clone.AdminFinePart3Cost = FireLiability.AdminFinePart3Cost;
                    clone.AdminFinePart4Count = FireLiability.AdminFinePart4Count;
                    clone.AdminFinePart4Cost = FireLiability.AdminFinePart4Cost;
                    clone.CompetMaterialCount = FireLiability.CompetMaterialCount;
                    clone.CompetCrimCaseCount = FireLiability.CompetCrimCaseCount;
                    clone.CompetCrimPart3Count = FireLiability.CompetCrimPart3Count;
                    clone.CompetCrimPart4Count = FireLiability.CompetCrimPart4Count;
                    clone.CompetPunishPersonCount = FireLiability.CompetPunishPersonCount;
                    clone.CompetRefusalProceedCount = FireLiability.CompetRefusalProceedCount;
                    clone.CompetAppealCount = FireLiability.CompetAppealCount;
                    clone.CompetAppealResultCount = FireLiability.CompetAppealResultCount;
                    clone.InquiryMaterialCount = FireLiability.InquiryMaterialCount;
                    clone.InquiryCrimCaseCount = FireLiability.InquiryCrimCaseCount;
                    clone.InquiryCrimPart1Count = FireLiability.InquiryCrimPart1Count;
                    clone.InquiryCrimPart2Count = FireLiability.InquiryCrimPart2Count;
                    clone.InquiryPunishPersonCount = FireLiability.InquiryPunishPersonCount;
                    clone.InquiryRefusalProceedCount = FireLiability.InquiryRefusalProceedCount;
                    clone.InquiryAppealCount = FireLiability.InquiryAppealCount;
                    clone.InquiryAppealResultCount = FireLiability.InquiryAppealResultCount;
                    clone.TortActionBroughCost = FireLiability.TortActionBroughCost;
                    clone.TortFreeCompensCost = FireLiability.TortFreeCompensCost;
                    clone.TortActionCost = FireLiability.TortActionCost;
                    clone.TortCourtDenyCost = FireLiability.TortCourtDenyCost;
                    clone.TortCourtAwardCost = FireLiability.TortCourtAwardCost;
                    clone.TortCourtCompensCost = FireLiability.TortCourtCompensCost;
                    // The state is written while tracking is switched on, as the note on
                    // MarkAsUnchanged below explains. Tracking is switched off again afterwards,
                    // so the clone keeps exactly the state copied from the bound record.
                    clone.ChangeTracker.ChangeTrackingEnabled = true;
                    clone.ChangeTracker.State = FireLiability.ChangeTracker.State;
                    clone.ChangeTracker.ChangeTrackingEnabled = false;
                    
                    entityList.Add(clone);
                }

                foreach (var ent in entityList)
                {
                    // Each entity is validated and then saved before the next one. If either call
                    // throws, MarkAsUnchanged and the reset of IsDirty are skipped, so the record
                    // stays dirty and can be saved again.
                    context.ValidateObject(ent);
                    context.SaveObject(ent);
                }
                // MarkAsUnchanged switches tracking on first: with it off, the state would not change.
                FireLiability.MarkAsUnchanged();
                
                // Monitor listeners receive the bound record, not the clone, and always with a
                // Modified event, even when the record was just created in LoadData.
                RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.Modified, FireLiability);
                IsDirty = false;
                return true;
            }
            catch (UIException ex)
            {
                // A UIException carries its own text for the user and is not logged. Any other
                // exception is logged and replaced by a fixed message. Both paths fall through to
                // return false.
                ErrorMessage = ex.UIMessage; 
            }
            catch (Exception ex)
            {                
                RC.Get<ILog>().Error(ex, true);
                ErrorMessage = "При сохранении записи со сведениями о выполнении противопожарных мероприятий произошла ошибка.";
            }
            return false;            
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name when anyone is subscribed. Callers pass the
        /// property name as a string literal, so renaming a property means updating that string
        /// too.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The setter raises a notification even when the same instance is assigned again, so
        /// bindings refresh on every assignment, including each one in LoadData.
        /// </summary>
        public FireLiability FireLiability
        {
            get { return fireLiability; }
            set
            {
                if (fireLiability != value)
                {
                    fireLiability = value;
                }
                NotifyPropertyChanged("FireLiability");
            }
        }

        /// <summary>
        /// Raises a notification only when the value actually changes, so a series of edits to the
        /// record notifies the view once.
        /// </summary>
        public bool IsDirty
        {
            get { return isDirty; }
            set
            {
                if (isDirty != value)
                {
                    isDirty = value;
                    NotifyPropertyChanged("IsDirty");
                }
            }
        }

        /// <summary>
        /// Assigning the current text again raises nothing, so clearing an already empty message at
        /// the start of Save is silent.
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                if (errorMessage == value) return;
                errorMessage = value;
                NotifyPropertyChanged("ErrorMessage");
            }
        }
    }
}
