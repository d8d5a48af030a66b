/*
 * Holds one record of paired planned and actual figures, mostly nullable integer counts plus four
 * nullable decimal reserve amounts, as a self-tracking entity that can be serialized across tiers
 * while remembering its own changes. Every primitive setter compares the new value with the stored
 * one and, only on a real change, stores it and calls OnPropertyChanged, which moves the
 * ChangeTracker from Unchanged to Modified and raises PropertyChanged. The single reference,
 * FirePreventionLiability, is kept in step with the foreign key FirePreventionLiabilityId and with
 * the liability's own FirePrevention collection by FixupFirePreventionLiability, which also
 * records the old reference for the tracker. While DataContract deserialization runs,
 * IsDeserializing suppresses that rewiring, and OnDeserializedMethod switches tracking on once all
 * members are in place.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Linq;
    using Torsalin.Common;

    /// <summary>
    /// IsReference makes the serializer write each instance once and refer back to it afterwards,
    /// which the two-way link with FirePreventionLiability needs, because the liability's
    /// collection points back at this object and would otherwise form a cycle.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Data.Galretia.Model.Old.FirePrevention))]
    [KnownType(typeof(Data.Galretia.Model.Old.FirePreventionLiability))]
    public class FirePrevention: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
        /// <summary>
        /// Key of the record. Once the tracker is enabled, the key may change only while the state
        /// is Added; in any other state the setter throws, so a tracked, non-new row keeps its
        /// identity. With tracking off, any value is accepted.
        /// </summary>
        [DataMember]
        public System.Guid FirePreventionId
        {
            get { return _firePreventionId; }
            set
            {
                // Assigning the value already held is a no-op: no exception even on a tracked
                // Unchanged object, and no change notification.
                if (_firePreventionId != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'FirePreventionId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }
                    _firePreventionId = value;
                    // Because the key changes only with tracking off or in the Added state, this
                    // call either leaves Added untouched or, with tracking off, can still move
                    // Unchanged to Modified.
                    OnPropertyChanged("FirePreventionId");
                }
            }
        }
        private System.Guid _firePreventionId;
    
        [DataMember]
        public System.Guid FirePreventionLiabilityId
        {
            get { return _firePreventionLiabilityId; }
            set
            {
                if (_firePreventionLiabilityId != value)
                {
                    // The old key goes to the tracker before anything else changes, so the value
                    // as it was before this assignment is kept.
                    ChangeTracker.RecordOriginalValue("FirePreventionLiabilityId", _firePreventionLiabilityId);
                    // Outside deserialization, a reference that names a different liability is
                    // dropped so the reference and the key never disagree; setting it to null runs
                    // FixupFirePreventionLiability, which takes this object out of the old
                    // liability's collection. During deserialization this is skipped, since the
                    // reference and the key may be assigned in either order.
                    if (!IsDeserializing)
                    {
                        // When FixupFirePreventionLiability copies the liability's key into this
                        // property, the reference already matches the new value, so this branch
                        // does not fire and the two setters do not call each other in a loop.
                        if (FirePreventionLiability != null && FirePreventionLiability.FirePreventionLiabilityId != value)
                        {
                            FirePreventionLiability = null;
                        }
                    }
                    _firePreventionLiabilityId = value;
                    OnPropertyChanged("FirePreventionLiabilityId");
                }
            }
        }
        private System.Guid _firePreventionLiabilityId;
    
        /// <summary>
        /// As for every Nullable&lt;int&gt; property below, null and a number are different values:
        /// going from null to 0 stores 0 and raises a change, while assigning null over null does
        /// nothing. These setters record no original value; only the Modified state shows that
        /// something changed.
        /// </summary>
        [DataMember]
        public Nullable<int> MobGrpAmountPlan
        {
            get { return _mobGrpAmountPlan; }
            set
            {
                if (_mobGrpAmountPlan != value)
                {
                    _mobGrpAmountPlan = value;
                    OnPropertyChanged("MobGrpAmountPlan");
                }
            }
        }
        private Nullable<int> _mobGrpAmountPlan;
    
        /// <summary>
        /// Each ...Plan property is paired with a ...Fact property of the same type, but the class
        /// keeps them as independent values and derives nothing from either one.
        /// </summary>
        [DataMember]
        public Nullable<int> MobGrpAmountFact
        {
            get { return _mobGrpAmountFact; }
            set
            {
                if (_mobGrpAmountFact != value)
                {
                    _mobGrpAmountFact = value;
                    OnPropertyChanged("MobGrpAmountFact");
                }
            }
        }
        private Nullable<int> _mobGrpAmountFact;
    
        [DataMember]
        public Nullable<int> MobGrpCountPlan
        {
            get { return _mobGrpCountPlan; }
            set
            {
                if (_mobGrpCountPlan != value)
                {
                    _mobGrpCountPlan = value;
                    OnPropertyChanged("MobGrpCountPlan");
                }
            }
        }
        private Nullable<int> _mobGrpCountPlan;
    
        [DataMember]
        public Nullable<int> MobGrpCountFact
        {
            get { return _mobGrpCountFact; }
            set
            {
                if (_mobGrpCountFact != value)
                {
                    _mobGrpCountFact = value;
                    OnPropertyChanged("MobGrpCountFact");
                }
            }
        }
        private Nullable<int> _mobGrpCountFact;
    
        /// <summary>
        /// The UseForest variants follow the same pattern and are not linked to the MobGrp figures
        /// above; setting one never changes another.
        /// </summary>
        [DataMember]
        public Nullable<int> MobGrpUseForestAmountPlan
        {
            get { return _mobGrpUseForestAmountPlan; }
            set
            {
                if (_mobGrpUseForestAmountPlan != value)
                {
                    _mobGrpUseForestAmountPlan = value;
                    OnPropertyChanged("MobGrpUseForestAmountPlan");
                }
            }
        }
        private Nullable<int> _mobGrpUseForestAmountPlan;
    
        [DataMember]
        public Nullable<int> MobGrpUseForestAmountFact
        {
            get { return _mobGrpUseForestAmountFact; }
            set
            {
                if (_mobGrpUseForestAmountFact != value)
                {
                    _mobGrpUseForestAmountFact = value;
                    OnPropertyChanged("MobGrpUseForestAmountFact");
                }
            }
        }
        private Nullable<int> _mobGrpUseForestAmountFact;
    
        [DataMember]
        public Nullable<int> MobGrpUseForestCountPlan
        {
            get { return _mobGrpUseForestCountPlan; }
            set
            {
                if (_mobGrpUseForestCountPlan != value)
                {
                    _mobGrpUseForestCountPlan = value;
                    OnPropertyChanged("MobGrpUseForestCountPlan");
                }
            }
        }
        private Nullable<int> _mobGrpUseForestCountPlan;
    
        [DataMember]
        public Nullable<int> MobGrpUseForestCountFact
        {
            get { return _mobGrpUseForestCountFact; }
            set
            {
                if (_mobGrpUseForestCountFact != value)
                {
                    _mobGrpUseForestCountFact = value;
                    OnPropertyChanged("MobGrpUseForestCountFact");
                }
            }
        }
        private Nullable<int> _mobGrpUseForestCountFact;
    
        /// <summary>
        /// Setting any of these figures on an Added object leaves it Added and on a Deleted object
        /// leaves it Deleted; OnPropertyChanged only turns Unchanged into Modified, and Modified
        /// stays Modified.
        /// </summary>
        [DataMember]
        public Nullable<int> FightTacticWorkerCountPlan
        {
            get { return _fightTacticWorkerCountPlan; }
            set
            {
                if (_fightTacticWorkerCountPlan != value)
                {
                    _fightTacticWorkerCountPlan = value;
                    OnPropertyChanged("FightTacticWorkerCountPlan");
                }
            }
        }
        private Nullable<int> _fightTacticWorkerCountPlan;
    
        [DataMember]
        public Nullable<int> FightTacticWorkerCountFact
        {
            get { return _fightTacticWorkerCountFact; }
            set
            {
                if (_fightTacticWorkerCountFact != value)
                {
                    _fightTacticWorkerCountFact = value;
                    OnPropertyChanged("FightTacticWorkerCountFact");
                }
            }
        }
        private Nullable<int> _fightTacticWorkerCountFact;
    
        [DataMember]
        public Nullable<int> FightTacticWorkerUseForestCountPlan
        {
            get { return _fightTacticWorkerUseForestCountPlan; }
            set
            {
                if (_fightTacticWorkerUseForestCountPlan != value)
                {
                    _fightTacticWorkerUseForestCountPlan = value;
                    OnPropertyChanged("FightTacticWorkerUseForestCountPlan");
                }
            }
        }
        private Nullable<int> _fightTacticWorkerUseForestCountPlan;
    
        [DataMember]
        public Nullable<int> FightTacticWorkerUseForestCountFact
        {
            get { return _fightTacticWorkerUseForestCountFact; }
            set
            {
                if (_fightTacticWorkerUseForestCountFact != value)
                {
                    _fightTacticWorkerUseForestCountFact = value;
                    OnPropertyChanged("FightTacticWorkerUseForestCountFact");
                }
            }
        }
        private Nullable<int> _fightTacticWorkerUseForestCountFact;
    
        [DataMember]
        public Nullable<int> FightLeaderCountPlan
        {
            get { return _fightLeaderCountPlan; }
            set
            {
                if (_fightLeaderCountPlan != value)
                {
                    _fightLeaderCountPlan = value;
                    OnPropertyChanged("FightLeaderCountPlan");
                }
            }
        }
        private Nullable<int> _fightLeaderCountPlan;
    
        [DataMember]
        public Nullable<int> FightLeaderCountFact
        {
            get { return _fightLeaderCountFact; }
            set
            {
                if (_fightLeaderCountFact != value)
                {
                    _fightLeaderCountFact = value;
                    OnPropertyChanged("FightLeaderCountFact");
                }
            }
        }
        private Nullable<int> _fightLeaderCountFact;
    
        [DataMember]
        public Nullable<int> FightLeaderUseForestCountPlan
        {
            get { return _fightLeaderUseForestCountPlan; }
            set
            {
                if (_fightLeaderUseForestCountPlan != value)
                {
                    _fightLeaderUseForestCountPlan = value;
                    OnPropertyChanged("FightLeaderUseForestCountPlan");
                }
            }
        }
        private Nullable<int> _fightLeaderUseForestCountPlan;
    
        [DataMember]
        public Nullable<int> FightLeaderUseForestCountFact
        {
            get { return _fightLeaderUseForestCountFact; }
            set
            {
                if (_fightLeaderUseForestCountFact != value)
                {
                    _fightLeaderUseForestCountFact = value;
                    OnPropertyChanged("FightLeaderUseForestCountFact");
                }
            }
        }
        private Nullable<int> _fightLeaderUseForestCountFact;
    
        [DataMember]
        public Nullable<int> BigFireFightLeaderCountPlan
        {
            get { return _bigFireFightLeaderCountPlan; }
            set
            {
                if (_bigFireFightLeaderCountPlan != value)
                {
                    _bigFireFightLeaderCountPlan = value;
                    OnPropertyChanged("BigFireFightLeaderCountPlan");
                }
            }
        }
        private Nullable<int> _bigFireFightLeaderCountPlan;
    
        [DataMember]
        public Nullable<int> BigFireFightLeaderCountFact
        {
            get { return _bigFireFightLeaderCountFact; }
            set
            {
                if (_bigFireFightLeaderCountFact != value)
                {
                    _bigFireFightLeaderCountFact = value;
                    OnPropertyChanged("BigFireFightLeaderCountFact");
                }
            }
        }
        private Nullable<int> _bigFireFightLeaderCountFact;
    
        [DataMember]
        public Nullable<int> BigFireFightLeaderUseForestCountPlan
        {
            get { return _bigFireFightLeaderUseForestCountPlan; }
            set
            {
                if (_bigFireFightLeaderUseForestCountPlan != value)
                {
                    _bigFireFightLeaderUseForestCountPlan = value;
                    OnPropertyChanged("BigFireFightLeaderUseForestCountPlan");
                }
            }
        }
        private Nullable<int> _bigFireFightLeaderUseForestCountPlan;
    
        [DataMember]
        public Nullable<int> BigFireFightLeaderUseForestCountFact
        {
            get { return _bigFireFightLeaderUseForestCountFact; }
            set
            {
                if (_bigFireFightLeaderUseForestCountFact != value)
                {
                    _bigFireFightLeaderUseForestCountFact = value;
                    OnPropertyChanged("BigFireFightLeaderUseForestCountFact");
                }
            }
        }
        private Nullable<int> _bigFireFightLeaderUseForestCountFact;
    
        /// <summary>
        /// The string passed to OnPropertyChanged must match the property name exactly, since
        /// listeners see only that string; renaming a property without its string leaves listeners
        /// waiting for a name that is never raised.
        /// </summary>
        [DataMember]
        public Nullable<int> FightWorkerCountPlan
        {
            get { return _fightWorkerCountPlan; }
            set
            {
                if (_fightWorkerCountPlan != value)
                {
                    _fightWorkerCountPlan = value;
                    OnPropertyChanged("FightWorkerCountPlan");
                }
            }
        }
        private Nullable<int> _fightWorkerCountPlan;
    
        [DataMember]
        public Nullable<int> FightWorkerCountFact
        {
            get { return _fightWorkerCountFact; }
            set
            {
                if (_fightWorkerCountFact != value)
                {
                    _fightWorkerCountFact = value;
                    OnPropertyChanged("FightWorkerCountFact");
                }
            }
        }
        private Nullable<int> _fightWorkerCountFact;
    
        [DataMember]
        public Nullable<int> ObserverPilotCountPlan
        {
            get { return _observerPilotCountPlan; }
            set
            {
                if (_observerPilotCountPlan != value)
                {
                    _observerPilotCountPlan = value;
                    OnPropertyChanged("ObserverPilotCountPlan");
                }
            }
        }
        private Nullable<int> _observerPilotCountPlan;
    
        [DataMember]
        public Nullable<int> ObserverPilotCountFact
        {
            get { return _observerPilotCountFact; }
            set
            {
                if (_observerPilotCountFact != value)
                {
                    _observerPilotCountFact = value;
                    OnPropertyChanged("ObserverPilotCountFact");
                }
            }
        }
        private Nullable<int> _observerPilotCountFact;
    
        [DataMember]
        public Nullable<int> ParachutistCountPlan
        {
            get { return _parachutistCountPlan; }
            set
            {
                if (_parachutistCountPlan != value)
                {
                    _parachutistCountPlan = value;
                    OnPropertyChanged("ParachutistCountPlan");
                }
            }
        }
        private Nullable<int> _parachutistCountPlan;
    
        [DataMember]
        public Nullable<int> ParachutistCountFact
        {
            get { return _parachutistCountFact; }
            set
            {
                if (_parachutistCountFact != value)
                {
                    _parachutistCountFact = value;
                    OnPropertyChanged("ParachutistCountFact");
                }
            }
        }
        private Nullable<int> _parachutistCountFact;
    
        [DataMember]
        public Nullable<int> ParatrooperCountPlan
        {
            get { return _paratrooperCountPlan; }
            set
            {
                if (_paratrooperCountPlan != value)
                {
                    _paratrooperCountPlan = value;
                    OnPropertyChanged("ParatrooperCountPlan");
                }
            }
        }
        private Nullable<int> _paratrooperCountPlan;
    
        [DataMember]
        public Nullable<int> ParatrooperCountFact
        {
            get { return _paratrooperCountFact; }
            set
            {
                if (_paratrooperCountFact != value)
                {
                    _paratrooperCountFact = value;
                    OnPropertyChanged("ParatrooperCountFact");
                }
            }
        }
        private Nullable<int> _paratrooperCountFact;
    
        [DataMember]
        public Nullable<int> LandFormCountPlan
        {
            get { return _landFormCountPlan; }
            set
            {
                if (_landFormCountPlan != value)
                {
                    _landFormCountPlan = value;
                    OnPropertyChanged("LandFormCountPlan");
                }
            }
        }
        private Nullable<int> _landFormCountPlan;
    
        [DataMember]
        public Nullable<int> LandFormCountFact
        {
            get { return _landFormCountFact; }
            set
            {
                if (_landFormCountFact != value)
                {
                    _landFormCountFact = value;
                    OnPropertyChanged("LandFormCountFact");
                }
            }
        }
        private Nullable<int> _landFormCountFact;
    
        [DataMember]
        public Nullable<int> SpecialOrgCountPlan
        {
            get { return _specialOrgCountPlan; }
            set
            {
                if (_specialOrgCountPlan != value)
                {
                    _specialOrgCountPlan = value;
                    OnPropertyChanged("SpecialOrgCountPlan");
                }
            }
        }
        private Nullable<int> _specialOrgCountPlan;
    
        [DataMember]
        public Nullable<int> SpecialOrgCountFact
        {
            get { return _specialOrgCountFact; }
            set
            {
                if (_specialOrgCountFact != value)
                {
                    _specialOrgCountFact = value;
                    OnPropertyChanged("SpecialOrgCountFact");
                }
            }
        }
        private Nullable<int> _specialOrgCountFact;
    
        /// <summary>
        /// No range check is made: negative counts and any other int value are stored as given.
        /// </summary>
        [DataMember]
        public Nullable<int> AviaFormCountPlan
        {
            get { return _aviaFormCountPlan; }
            set
            {
                if (_aviaFormCountPlan != value)
                {
                    _aviaFormCountPlan = value;
                    OnPropertyChanged("AviaFormCountPlan");
                }
            }
        }
        private Nullable<int> _aviaFormCountPlan;
    
        [DataMember]
        public Nullable<int> AviaFormCountFact
        {
            get { return _aviaFormCountFact; }
            set
            {
                if (_aviaFormCountFact != value)
                {
                    _aviaFormCountFact = value;
                    OnPropertyChanged("AviaFormCountFact");
                }
            }
        }
        private Nullable<int> _aviaFormCountFact;
    
        [DataMember]
        public Nullable<int> AviaGrpCountPlan
        {
            get { return _aviaGrpCountPlan; }
            set
            {
                if (_aviaGrpCountPlan != value)
                {
                    _aviaGrpCountPlan = value;
                    OnPropertyChanged("AviaGrpCountPlan");
                }
            }
        }
        private Nullable<int> _aviaGrpCountPlan;
    
        [DataMember]
        public Nullable<int> AviaGrpCountFact
        {
            get { return _aviaGrpCountFact; }
            set
            {
                if (_aviaGrpCountFact != value)
                {
                    _aviaGrpCountFact = value;
                    OnPropertyChanged("AviaGrpCountFact");
                }
            }
        }
        private Nullable<int> _aviaGrpCountFact;
    
        [DataMember]
        public Nullable<int> FireFightChemStationCountPlan
        {
            get { return _fireFightChemStationCountPlan; }
            set
            {
                if (_fireFightChemStationCountPlan != value)
                {
                    _fireFightChemStationCountPlan = value;
                    OnPropertyChanged("FireFightChemStationCountPlan");
                }
            }
        }
        private Nullable<int> _fireFightChemStationCountPlan;
    
        [DataMember]
        public Nullable<int> FireFightChemStationCountFact
        {
            get { return _fireFightChemStationCountFact; }
            set
            {
                if (_fireFightChemStationCountFact != value)
                {
                    _fireFightChemStationCountFact = value;
                    OnPropertyChanged("FireFightChemStationCountFact");
                }
            }
        }
        private Nullable<int> _fireFightChemStationCountFact;
    
        [DataMember]
        public Nullable<int> MechanizeUnitCountPlan
        {
            get { return _mechanizeUnitCountPlan; }
            set
            {
                if (_mechanizeUnitCountPlan != value)
                {
                    _mechanizeUnitCountPlan = value;
                    OnPropertyChanged("MechanizeUnitCountPlan");
                }
            }
        }
        private Nullable<int> _mechanizeUnitCountPlan;
    
        [DataMember]
        public Nullable<int> MechanizeUnitCountFact
        {
            get { return _mechanizeUnitCountFact; }
            set
            {
                if (_mechanizeUnitCountFact != value)
                {
                    _mechanizeUnitCountFact = value;
                    OnPropertyChanged("MechanizeUnitCountFact");
                }
            }
        }
        private Nullable<int> _mechanizeUnitCountFact;
    
        [DataMember]
        public Nullable<int> OtherUnitCountPlan
        {
            get { return _otherUnitCountPlan; }
            set
            {
                if (_otherUnitCountPlan != value)
                {
                    _otherUnitCountPlan = value;
                    OnPropertyChanged("OtherUnitCountPlan");
                }
            }
        }
        private Nullable<int> _otherUnitCountPlan;
    
        [DataMember]
        public Nullable<int> OtherUnitCountFact
        {
            get { return _otherUnitCountFact; }
            set
            {
                if (_otherUnitCountFact != value)
                {
                    _otherUnitCountFact = value;
                    OnPropertyChanged("OtherUnitCountFact");
                }
            }
        }
        private Nullable<int> _otherUnitCountFact;
    
        /// <summary>
        /// The reserve figures use Nullable&lt;decimal&gt;, and comparison is by numeric value, so
        /// 1.0m and 1.00m count as equal and assigning one over the other stores nothing and raises
        /// no change.
        /// </summary>
        [DataMember]
        public Nullable<decimal> FuelsLubricantReservePlan
        {
            get { return _fuelsLubricantReservePlan; }
            set
            {
                if (_fuelsLubricantReservePlan != value)
                {
                    _fuelsLubricantReservePlan = value;
                    OnPropertyChanged("FuelsLubricantReservePlan");
                }
            }
        }
        private Nullable<decimal> _fuelsLubricantReservePlan;
    
        [DataMember]
        public Nullable<decimal> FuelsLubricantReserveFact
        {
            get { return _fuelsLubricantReserveFact; }
            set
            {
                if (_fuelsLubricantReserveFact != value)
                {
                    _fuelsLubricantReserveFact = value;
                    OnPropertyChanged("FuelsLubricantReserveFact");
                }
            }
        }
        private Nullable<decimal> _fuelsLubricantReserveFact;
    
        /// <summary>
        /// This pair is separate from the reserve pair above; neither is computed from the other.
        /// </summary>
        [DataMember]
        public Nullable<decimal> FuelsLubricantReserveAviaPlan
        {
            get { return _fuelsLubricantReserveAviaPlan; }
            set
            {
                if (_fuelsLubricantReserveAviaPlan != value)
                {
                    _fuelsLubricantReserveAviaPlan = value;
                    OnPropertyChanged("FuelsLubricantReserveAviaPlan");
                }
            }
        }
        private Nullable<decimal> _fuelsLubricantReserveAviaPlan;
    
        [DataMember]
        public Nullable<decimal> FuelsLubricantReserveAviaFact
        {
            get { return _fuelsLubricantReserveAviaFact; }
            set
            {
                if (_fuelsLubricantReserveAviaFact != value)
                {
                    _fuelsLubricantReserveAviaFact = value;
                    OnPropertyChanged("FuelsLubricantReserveAviaFact");
                }
            }
        }
        private Nullable<decimal> _fuelsLubricantReserveAviaFact;

        #endregion

        /// <summary>
        /// Equality is by FirePreventionId alone, so two instances of one row compare equal across
        /// tiers. During deserialization the key may not be populated yet, so reference equality is
        /// used instead. When both keys are Guid.Empty, unsaved instances use reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Two instances loaded with the same non-empty key pass the key check below and are
            // equal although they are distinct objects; an unsaved instance with Guid.Empty never
            // equals a saved one, because the keys differ.
            var other = obj as FirePrevention;
            if (other == null || IsDeserializing
                || (FirePreventionId == Guid.Empty && other.FirePreventionId == Guid.Empty))
                return base.Equals(obj);
    
            if (FirePreventionId != other.FirePreventionId)
            return false;
    
            return true;
        }
    
        /// <summary>
        /// The hash follows the key alone, matching Equals: equal keys give equal hashes, and all
        /// Guid.Empty instances share one hash while Equals still tells them apart by reference.
        /// Since the key may change while Added, set it before putting the object into a hashed
        /// collection, or the stored hash will not match the new key.
        /// </summary>
        public override int GetHashCode()
        {
            return FirePreventionId.GetHashCode();
        }

        #region Navigation Properties
    
        /// <summary>
        /// Reference to the linked liability. Assigning a different instance stores it, lets
        /// FixupFirePreventionLiability update both collections, the foreign key and the tracker's
        /// original value, then raises PropertyChanged without marking the state Modified. The
        /// check is by reference, so a different instance with the same key still runs the fixup.
        /// </summary>
        [DataMember]
        public Data.Galretia.Model.Old.FirePreventionLiability FirePreventionLiability
        {
            get { return _firePreventionLiability; }
            set
            {
                if (!ReferenceEquals(_firePreventionLiability, value))
                {
                    // The old reference is kept so the fixup can remove this object from its
                    // collection after the field already points at the new one.
                    var previousValue = _firePreventionLiability;
                    _firePreventionLiability = value;
                    FixupFirePreventionLiability(previousValue);
                    OnNavigationPropertyChanged("FirePreventionLiability");
                }
            }
        }
        private Data.Galretia.Model.Old.FirePreventionLiability _firePreventionLiability;

        #endregion

        #region ChangeTracking

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Called by every primitive setter after the field is stored. Unchanged becomes Modified,
        /// while Added and Deleted are kept, so a new object is not downgraded to Modified and a
        /// deleted one is not revived. The state is set whether or not ChangeTrackingEnabled is
        /// true.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Navigation changes only raise the event; the tracker learns of them through the original
        /// value recorded in FixupFirePreventionLiability, not through the state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicit implementation: handlers subscribe only through an INotifyPropertyChanged
        /// reference, and they are stored in the private event that both raise methods invoke.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Created on first read, so reading never returns null, and a new tracker is wired to
        /// HandleObjectStateChanging at once. The setter detaches the handler from the tracker
        /// being replaced before attaching it to the new one, so a tracker no longer in use cannot
        /// clear this object's reference; assigning null leaves no tracker until the next read
        /// creates one.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        /// <summary>
        /// When the tracker moves to Deleted, the liability reference is cleared; through the fixup
        /// this takes the object out of the liability's FirePrevention collection and, with
        /// tracking on, records the old reference as an original value.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// True only between the two serialization callbacks below; the foreign-key setter,
        /// FixupFirePreventionLiability and Equals all check it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// Runs before the serializer assigns any DataMember, so setters it calls do not rewire
        /// references or clear the navigation property.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Clearing the flag first lets later setter calls rewire references again. Enabling
        /// tracking here means a deserialized object tracks even if it did not before, and from
        /// then on a key change outside Added throws.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Virtual so a derived type can clear further references; the single reference here is
        /// cleared through its setter so the fixup still runs.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            FirePreventionLiability = null;
        }

        #endregion

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Runs after the reference has already been replaced, with the replaced value as its
        /// argument, and brings the collections, the key and the tracker in line with the new
        /// reference.
        /// </summary>
        private void FixupFirePreventionLiability(Data.Galretia.Model.Old.FirePreventionLiability previousValue)
        {
            // During deserialization nothing is rewired and no original value is recorded; the
            // links are left as the serializer assigns them.
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains check makes the removal a no-op when the old liability no longer holds
            // this object.
            if (previousValue != null && previousValue.FirePrevention.Contains(this))
            {
                previousValue.FirePrevention.Remove(this);
            }
    
            if (FirePreventionLiability != null)
            {
                // Guards against a duplicate entry when this object is already in the new
                // liability's collection.
                if (!FirePreventionLiability.FirePrevention.Contains(this))
                {
                    FirePreventionLiability.FirePrevention.Add(this);
                }
                // Copying the liability's key makes the foreign key follow the reference. Example:
                // moving from liability A to B sets FirePreventionLiabilityId to B's key, the
                // setter records A's key as original, and since the reference already names B it
                // is left alone.
                if (FirePreventionLiabilityId != FirePreventionLiability.FirePreventionLiabilityId)
                {
                    FirePreventionLiabilityId = FirePreventionLiability.FirePreventionLiabilityId;
                }
            }
    
            // Only with tracking on is the reference change remembered; with tracking off the link
            // is still rewired above but leaves no trace in OriginalValues.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // The recorded original is compared by reference with the new value; a match means
                // the object has been set back to where it started, so the entry is removed and no
                // reference change remains. Example: A to B records A; then B back to A finds A
                // recorded and removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("FirePreventionLiability")
                    && (ChangeTracker.OriginalValues["FirePreventionLiability"] == FirePreventionLiability))
                {
                    ChangeTracker.OriginalValues.Remove("FirePreventionLiability");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("FirePreventionLiability", previousValue);
                }
                // A liability attached to a tracking object is made to track too, so its own
                // changes are recorded from here on.
                if (FirePreventionLiability != null && !FirePreventionLiability.ChangeTracker.ChangeTrackingEnabled)
                {
                    FirePreventionLiability.StartTracking();
                }
            }
        }

        #endregion
    }
}
