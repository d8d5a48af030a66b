/*
 * Backs a card that edits the one FirePrevention record linked to a parent FirePreventionLiability
 * id, following the same pattern as the liability card beside it. LoadData finds that record in
 * the shared client context, or creates one, then hooks its property changes so any edit sets
 * IsDirty. Save runs eighteen ordered checks on plan and fact values, reading null as zero, and
 * stops at the first failure by setting ErrorMessage and returning false. If all checks pass and
 * the record is not Unchanged, a full field copy with the same key and tracking state is validated
 * and passed to the context in one list. The bound record is then marked unchanged and an entity
 * monitor is notified. Save assumes LoadData has already set FirePrevention.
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
    public class FirePreventionPartViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Taken from the reference collector in the constructor; every lookup, validation and save
        /// in this class goes through this one context.
        /// </summary>
        private readonly IClientContext context;

        private bool isWaitEnabled;

        private IPriravoAssociation priravoAssoc;
        private Guid terId;
        private FirePrevention firePrevention;
        /// <summary>
        /// Set to true by any property change on the bound record. Cleared when a new record is
        /// created and after a successful Save.
        /// </summary>
        private bool isDirty;

        /// <summary>
        /// Starts empty, and Save resets it to empty first, so a message from an earlier failed
        /// attempt does not stay on screen.
        /// </summary>
        private string errorMessage = "";

        public FirePreventionPartViewModel()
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

            // Takes the first record in the context's list whose parent id matches, or null when
            // none matches, which leads to the new-record branch below.
            FirePrevention = context.GetList<FirePrevention>().FirstOrDefault(x => x.FirePreventionLiabilityId == (Guid)firePreventionLiabilityId);

            if (FirePrevention is null)
            {
                // No stored record yet: a fresh one gets a new key and the parent id. These
                // assignments run before the change handler is attached below, so they do not set
                // IsDirty, and IsDirty is forced back to false.
                FirePrevention = new FirePrevention();
                FirePrevention.FirePreventionId = Guid.NewGuid();
                    FirePrevention.FirePreventionLiabilityId = (Guid)firePreventionLiabilityId;
                    IsDirty = false;
            }
                
            ((INotifyPropertyChanged)FirePrevention).PropertyChanged += FirePreventionPartViewModel_PropertyChanged;

        }

        /// <summary>
        /// Attached to the bound record at the end of LoadData. A change to any property marks the
        /// card dirty, regardless of the property's name.
        /// </summary>
        private void FirePreventionPartViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsDirty = true;
        }

        /// <summary>
        /// Returns true when the record passed every check and was saved, or had nothing to save.
        /// Returns false with ErrorMessage set when a check fails or the context throws.
        /// </summary>
        public bool Save()
        {

            try
            {
                ErrorMessage = "";
                // Each UseForest value may not exceed its matching total, plan against plan and
                // fact against fact. A plan total of 5 with a UseForest plan of 6 fails; 5 with 5
                // passes.
                if ((FirePrevention.MobGrpUseForestAmountPlan ?? 0) > (FirePrevention.MobGrpAmountPlan ?? 0))
                {
                    ErrorMessage = "Гр. 14 должна быть меньше Гр. 10";
                    return false;
                }
                if ((FirePrevention.MobGrpUseForestAmountFact ?? 0) > (FirePrevention.MobGrpAmountFact ?? 0))
                {
                    ErrorMessage = "Гр. 15 должна быть меньше Гр. 11";
                    return false;
                }
                if ((FirePrevention.MobGrpUseForestCountPlan ?? 0) > (FirePrevention.MobGrpCountPlan ?? 0))
                {
                    ErrorMessage = "Гр. 16 должна быть меньше Гр. 12";
                    return false;
                }
                if ((FirePrevention.MobGrpUseForestCountFact ?? 0) > (FirePrevention.MobGrpCountFact ?? 0))
                {
                    ErrorMessage = "Гр. 17 должна быть меньше Гр. 13";
                    return false;
                }
                // The same rule, that a part may not exceed its whole, applied to tactic workers
                // and then to fight leaders, again separately for plan and fact.
                if ((FirePrevention.FightTacticWorkerUseForestCountPlan ?? 0) > (FirePrevention.FightTacticWorkerCountPlan ?? 0))
                {
                    ErrorMessage = "Гр. 22 должна быть меньше Гр. 20";
                    return false;
                }
                if ((FirePrevention.FightTacticWorkerUseForestCountFact ?? 0) > (FirePrevention.FightTacticWorkerCountFact ?? 0))
                {
                    ErrorMessage = "Гр. 23 должна быть меньше Гр. 21";
                    return false;
                }
                if ((FirePrevention.FightLeaderUseForestCountPlan ?? 0) > (FirePrevention.FightLeaderCountPlan ?? 0))
                {
                    ErrorMessage = "Гр. 32 должна быть меньше Гр. 30";
                    return false;
                }
                if ((FirePrevention.FightLeaderUseForestCountFact ?? 0) > (FirePrevention.FightLeaderCountFact ?? 0))
                {
                    ErrorMessage = "Гр. 33 должна быть меньше Гр. 31";
                    return false;
                }
                // These four checks form a chain for plan and for fact:
                // BigFireFightLeaderUseForest ≤ BigFireFightLeader ≤ FightLeader. Plan values of
                // 10, 4 and 5 pass the first step (4 ≤ 10) but fail the third (5 > 4).
                if ((FirePrevention.BigFireFightLeaderCountPlan ?? 0) > (FirePrevention.FightLeaderCountPlan ?? 0))
                {
                    ErrorMessage = "Гр. 34 должна быть меньше Гр. 30";
                    return false;
                }
                if ((FirePrevention.BigFireFightLeaderCountFact ?? 0) > (FirePrevention.FightLeaderCountFact ?? 0))
                {
                    ErrorMessage = "Гр. 35 должна быть меньше Гр. 31";
                    return false;
                }
                if ((FirePrevention.BigFireFightLeaderUseForestCountPlan ?? 0) > (FirePrevention.BigFireFightLeaderCountPlan ?? 0))
                {
                    ErrorMessage = "Гр. 36 должна быть меньше Гр. 34";
                    return false;
                }
                if ((FirePrevention.BigFireFightLeaderUseForestCountFact ?? 0) > (FirePrevention.BigFireFightLeaderCountFact ?? 0))
                {
                    ErrorMessage = "Гр. 37 должна быть меньше Гр. 35";
                    return false;
                }
                // Sum rule: the total may exceed the sum of its four parts but not fall below it.
                // A plan total of 10 with parts 3, 2, 2 and 4 gives 11 and fails; any null part
                // adds zero.
                if ((FirePrevention.FightWorkerCountPlan ?? 0) < ((FirePrevention.ObserverPilotCountPlan ?? 0) + (FirePrevention.ParachutistCountPlan ?? 0) + (FirePrevention.ParatrooperCountPlan ?? 0) + (FirePrevention.LandFormCountPlan ?? 0)))
                {
                    ErrorMessage = "Гр. 40 должна быть больше, либо равна Гр. 42 + Гр. 44 + Гр. 46 + Гр. 48";
                    return false;
                }
                if ((FirePrevention.FightWorkerCountFact ?? 0) < ((FirePrevention.ObserverPilotCountFact ?? 0) + (FirePrevention.ParachutistCountFact ?? 0) + (FirePrevention.ParatrooperCountFact ?? 0) + (FirePrevention.LandFormCountFact ?? 0)))
                {
                    ErrorMessage = "Гр. 41 должна быть больше, либо равна Гр. 43 + Гр. 45 + Гр. 47 + Гр. 49";
                    return false;
                }
                // The same sum rule over five parts for the SpecialOrg counts, plan first and then
                // fact.
                if ((FirePrevention.SpecialOrgCountPlan ?? 0) < ((FirePrevention.AviaFormCountPlan ?? 0) + (FirePrevention.AviaGrpCountPlan ?? 0) + (FirePrevention.FireFightChemStationCountPlan ?? 0) + (FirePrevention.MechanizeUnitCountPlan ?? 0) + (FirePrevention.OtherUnitCountPlan ?? 0)))
                {
                    ErrorMessage = "Гр. 50 должна быть больше, либо равна Гр. 52 + Гр. 54 + Гр. 56 + Гр. 58 + Гр. 60";
                    return false;
                }
                if ((FirePrevention.SpecialOrgCountFact ?? 0) < ((FirePrevention.AviaFormCountFact ?? 0) + (FirePrevention.AviaGrpCountFact ?? 0) + (FirePrevention.FireFightChemStationCountFact ?? 0) + (FirePrevention.MechanizeUnitCountFact ?? 0) + (FirePrevention.OtherUnitCountFact ?? 0)))
                {
                    ErrorMessage = "Гр. 51 должна быть больше, либо равна Гр. 53 + Гр. 55 + Гр. 57 + Гр. 59+ Гр. 61";
                    return false;
                }
                // The Avia reserve may equal the whole reserve but not exceed it, checked for plan
                // and then for fact.
                if ((FirePrevention.FuelsLubricantReserveAviaPlan ?? 0) > (FirePrevention.FuelsLubricantReservePlan ?? 0))
                {
                    ErrorMessage = "Гр. 72 должна быть меньше Гр. 70";
                    return false;
                }
                if ((FirePrevention.FuelsLubricantReserveAviaFact ?? 0) > (FirePrevention.FuelsLubricantReserveFact ?? 0))
                {
                    ErrorMessage = "Гр. 73 должна быть меньше Гр. 71";
                    return false;
                }
                {
                    // The braces around this part only limit scope. The list stays empty when the
                    // record is Unchanged; nothing is then validated, yet the monitor is still
                    // notified and true is returned.
                    var entityList = new List<object>();

                    if (FirePrevention.ChangeTracker.State != ObjectState.Unchanged)
                    {
                        // The context receives a separate object with the same key and every field
                        // copied, not the instance the card is bound to. A field added to
                        // FirePrevention must also be copied here, or the clone keeps its default
                        // value for it.
                        var clone = new FirePrevention();

                        clone.FirePreventionId = FirePrevention.FirePreventionId;
                        clone.FirePreventionLiabilityId = FirePrevention.FirePreventionLiabilityId;
                        clone.MobGrpAmountPlan = FirePrevention.MobGrpAmountPlan;
                        clone.MobGrpAmountFact = FirePrevention.MobGrpAmountFact;
                        clone.MobGrpCountPlan = FirePrevention.MobGrpCountPlan;
                        clone.MobGrpCountFact = FirePrevention.MobGrpCountFact;
                        clone.MobGrpUseForestAmountPlan = FirePrevention.MobGrpUseForestAmountPlan;
                        clone.MobGrpUseForestAmountFact = FirePrevention.MobGrpUseForestAmountFact;
                        clone.MobGrpUseForestCountPlan = FirePrevention.MobGrpUseForestCountPlan;
                        clone.MobGrpUseForestCountFact = FirePrevention.MobGrpUseForestCountFact;
                        clone.FightTacticWorkerCountPlan = FirePrevention.FightTacticWorkerCountPlan;
                        clone.FightTacticWorkerCountFact = FirePrevention.FightTacticWorkerCountFact;
                        clone.FightTacticWorkerUseForestCountPlan = FirePrevention.FightTacticWorkerUseForestCountPlan;
                        clone.FightTacticWorkerUseForestCountFact = FirePrevention.FightTacticWorkerUseForestCountFact;
                        clone.FightLeaderCountPlan = FirePrevention.FightLeaderCountPlan;
                        clone.FightLeaderCountFact = FirePrevention.FightLeaderCountFact;
                        clone.FightLeaderUseForestCountPlan = FirePrevention.FightLeaderUseForestCountPlan;
                        clone.FightLeaderUseForestCountFact = FirePrevention.FightLeaderUseForestCountFact;
                        clone.BigFireFightLeaderCountPlan = FirePrevention.BigFireFightLeaderCountPlan;
                        clone.BigFireFightLeaderCountFact = FirePrevention.BigFireFightLeaderCountFact;
                        clone.BigFireFightLeaderUseForestCountPlan = FirePrevention.BigFireFightLeaderUseForestCountPlan;
                        clone.BigFireFightLeaderUseForestCountFact = FirePrevention.BigFireFightLeaderUseForestCountFact;
                        clone.FightWorkerCountPlan = FirePrevention.FightWorkerCountPlan;
                        clone.FightWorkerCountFact = FirePrevention.FightWorkerCountFact;
                        clone.ObserverPilotCountPlan = FirePrevention.ObserverPilotCountPlan;
                        clone.ObserverPilotCountFact = FirePrevention.ObserverPilotCountFact;
                        clone.ParachutistCountPlan = FirePrevention.ParachutistCountPlan;
                        clone.ParachutistCountFact = FirePrevention.ParachutistCountFact;
                        clone.ParatrooperCountPlan = FirePrevention.ParatrooperCountPlan;
                        clone.ParatrooperCountFact = FirePrevention.ParatrooperCountFact;
                        clone.LandFormCountPlan = FirePrevention.LandFormCountPlan;
                        clone.LandFormCountFact = FirePrevention.LandFormCountFact;
                        clone.SpecialOrgCountPlan = FirePrevention.SpecialOrgCountPlan;
                        clone.SpecialOrgCountFact = FirePrevention.SpecialOrgCountFact;
                        clone.AviaFormCountPlan = FirePrevention.AviaFormCountPlan;
                        clone.AviaFormCountFact = FirePrevention.AviaFormCountFact;
                        clone.AviaGrpCountPlan = FirePrevention.AviaGrpCountPlan;
                        clone.AviaGrpCountFact = FirePrevention.AviaGrpCountFact;
                        clone.FireFightChemStationCountPlan = FirePrevention.FireFightChemStationCountPlan;
                        clone.FireFightChemStationCountFact = FirePrevention.FireFightChemStationCountFact;
                        clone.MechanizeUnitCountPlan = FirePrevention.MechanizeUnitCountPlan;
                        clone.MechanizeUnitCountFact = FirePrevention.MechanizeUnitCountFact;
                        clone.OtherUnitCountPlan = FirePrevention.OtherUnitCountPlan;
                        clone.OtherUnitCountFact = FirePrevention.OtherUnitCountFact;
                        clone.FuelsLubricantReservePlan = FirePrevention.FuelsLubricantReservePlan;
                        clone.FuelsLubricantReserveFact = FirePrevention.FuelsLubricantReserveFact;
                        clone.FuelsLubricantReserveAviaPlan = FirePrevention.FuelsLubricantReserveAviaPlan;
                        clone.FuelsLubricantReserveAviaFact = FirePrevention.FuelsLubricantReserveAviaFact;                        
                        // The state is written while tracking is switched on, then tracking is
                        // switched off, so the clone keeps exactly the state copied from the bound
                        // record.
                        clone.ChangeTracker.ChangeTrackingEnabled = true;
                        clone.ChangeTracker.State = FirePrevention.ChangeTracker.State;
                        clone.ChangeTracker.ChangeTrackingEnabled = false;

                        entityList.Add(clone);
                    }

                    // Every entity in the list is validated before any is saved. A validation
                    // failure therefore throws before SaveObject runs, and the record stays dirty.
                    foreach (var ent in entityList)
                    {
                        context.ValidateObject(ent);
                    }
                    // Unlike the liability card, which saves each entity on its own, this passes
                    // the whole list to the context in one call, even when the list is empty.
                    context.SaveObject(entityList);
                    // Once stored, the bound record is clean, and later edits mark it modified.
                    FirePrevention.MarkAsUnchanged();
                }
                // Monitor listeners receive the bound record, not the clone, and always with a
                // Modified event, even for a record created in LoadData.
                RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.Modified, FirePrevention);
                IsDirty = false;
                return true;
            }
            catch (UIException ex)
            {
                // A UIException carries its own text for the user and is not logged. Any other
                // exception is logged and replaced by a fixed message. Both paths return false.
                ErrorMessage = ex.UIMessage; ;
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
        /// Raises PropertyChanged with the given name when anyone is subscribed. Property names are
        /// passed as string literals, so renaming a property means updating them.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The setter notifies even when the same instance is assigned again, so bindings refresh
        /// on every assignment.
        /// </summary>
        public FirePrevention FirePrevention
        {
            get { return firePrevention; }
            set
            {
                if (firePrevention != value)
                {
                    firePrevention = value;
                }
                NotifyPropertyChanged("FirePrevention");
            }
        }

        /// <summary>
        /// Raises a notification only when the value actually changes, so a series of edits
        /// notifies the view once.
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
        /// Assigning the current text again raises nothing.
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
