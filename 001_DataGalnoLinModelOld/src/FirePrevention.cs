/*
 * Holds one data-contract record of Plan and Fact counts and amounts linked to a single Ter, and
 * tracks its own changes. Each scalar setter ignores equal values, stores the new one and calls
 * OnPropertyChanged, which marks the object Modified and raises PropertyChanged. The key id cannot
 * change once tracking is on, unless the object is Added. The Ter reference and the TerId key are
 * kept in step by the TerId setter and FixupTer, which also maintain Ter.FirePrevention and record
 * the original Ter. The lazily created ObjectChangeTracker cuts the Ter link when the object
 * becomes Deleted, and IsDeserializing pauses fixup until OnDeserializedMethod turns tracking on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// IsReference=true makes the data contract serializer keep object identity, so a Ter that
    /// points back to this record through its FirePrevention collection is written once and
    /// referenced after that. KnownType registers Ter with the serializer alongside this type.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Ter))]
    public class FirePrevention: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// The key member. An equal assignment does nothing, because the guard sits inside the
        /// inequality test. Unlike TerId, no original value is recorded for it.
        /// </summary>
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // Example: a tracked object in a state other than Added gets its id set from
                    // "a" to "b". The exception is thrown, and _id stays "a". With tracking off,
                    // any change is accepted.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        /// <summary>
        /// Foreign key mirrored by the Ter reference. The setter drops Ter when Ter points to a
        /// different id, so the two never disagree.
        /// </summary>
        [DataMember]
        public string TerId
        {
            get { return _terId; }
            set
            {
                if (_terId != value)
                {
                    // Recorded before the field changes, so the tracker receives the value held
                    // before this assignment.
                    ChangeTracker.RecordOriginalValue("TerId", _terId);
                    // While the serializer is restoring members, the mismatch check is skipped, so
                    // a Ter reference being rebuilt is not cleared.
                    if (!IsDeserializing)
                    {
                        // Example: Ter.id is "7" and TerId is set to "9". Ter is set to null
                        // first, which runs FixupTer and detaches this record from the old Ter's
                        // FirePrevention collection. If Ter.id already equals the new value, as
                        // when FixupTer writes TerId itself, the reference is kept.
                        if (this.Ter != null && this.Ter.id != value)
                        {
                            this.Ter = null;
                        }
                    }
                    // Assigned after Ter may have been cleared. FixupTer leaves TerId alone when
                    // Ter is null, so the new key survives that nested call.
                    _terId = value;
                    OnPropertyChanged("TerId");
                }
            }
        }
        private string _terId;
    
        /// <summary>
        /// DateTime inequality compares ticks only. A value that differs only in Kind counts as
        /// equal, so it is neither stored nor reported.
        /// </summary>
        [DataMember]
        public System.DateTime Date
        {
            get { return _date; }
            set
            {
                if (_date != value)
                {
                    _date = value;
                    OnPropertyChanged("Date");
                }
            }
        }
        private System.DateTime _date;
    
        /// <summary>
        /// This member and every Nullable&lt;int&gt; member below use lifted inequality. Setting
        /// null over null is skipped. Setting 0 over null counts as a change, so 0 is stored and
        /// the object is marked Modified.
        /// </summary>
        [DataMember]
        public Nullable<int> MobGrAmountPlan
        {
            get { return _mobGrAmountPlan; }
            set
            {
                // The equality guard stops a write-back of the same value, for example from data
                // binding, from turning an Unchanged object into Modified.
                if (_mobGrAmountPlan != value)
                {
                    _mobGrAmountPlan = value;
                    OnPropertyChanged("MobGrAmountPlan");
                }
            }
        }
        private Nullable<int> _mobGrAmountPlan;
    
        [DataMember]
        public Nullable<int> MobGrAmountFact
        {
            get { return _mobGrAmountFact; }
            set
            {
                if (_mobGrAmountFact != value)
                {
                    _mobGrAmountFact = value;
                    OnPropertyChanged("MobGrAmountFact");
                }
            }
        }
        private Nullable<int> _mobGrAmountFact;
    
        [DataMember]
        public Nullable<int> MobGrCountPlan
        {
            get { return _mobGrCountPlan; }
            set
            {
                if (_mobGrCountPlan != value)
                {
                    _mobGrCountPlan = value;
                    OnPropertyChanged("MobGrCountPlan");
                }
            }
        }
        private Nullable<int> _mobGrCountPlan;
    
        [DataMember]
        public Nullable<int> MobGrCountFact
        {
            get { return _mobGrCountFact; }
            set
            {
                if (_mobGrCountFact != value)
                {
                    _mobGrCountFact = value;
                    OnPropertyChanged("MobGrCountFact");
                }
            }
        }
        private Nullable<int> _mobGrCountFact;
    
        [DataMember]
        public Nullable<int> MobGrUseForestAmountPlan
        {
            get { return _mobGrUseForestAmountPlan; }
            set
            {
                if (_mobGrUseForestAmountPlan != value)
                {
                    _mobGrUseForestAmountPlan = value;
                    OnPropertyChanged("MobGrUseForestAmountPlan");
                }
            }
        }
        private Nullable<int> _mobGrUseForestAmountPlan;
    
        [DataMember]
        public Nullable<int> MobGrUseForestAmountFact
        {
            get { return _mobGrUseForestAmountFact; }
            set
            {
                if (_mobGrUseForestAmountFact != value)
                {
                    _mobGrUseForestAmountFact = value;
                    OnPropertyChanged("MobGrUseForestAmountFact");
                }
            }
        }
        private Nullable<int> _mobGrUseForestAmountFact;
    
        [DataMember]
        public Nullable<int> MobGrUseForestCountPlan
        {
            get { return _mobGrUseForestCountPlan; }
            set
            {
                if (_mobGrUseForestCountPlan != value)
                {
                    _mobGrUseForestCountPlan = value;
                    OnPropertyChanged("MobGrUseForestCountPlan");
                }
            }
        }
        private Nullable<int> _mobGrUseForestCountPlan;
    
        [DataMember]
        public Nullable<int> MobGrUseForestCountFact
        {
            get { return _mobGrUseForestCountFact; }
            set
            {
                if (_mobGrUseForestCountFact != value)
                {
                    _mobGrUseForestCountFact = value;
                    OnPropertyChanged("MobGrUseForestCountFact");
                }
            }
        }
        private Nullable<int> _mobGrUseForestCountFact;
    
        [DataMember]
        public Nullable<int> FightTacticWorkerPlan
        {
            get { return _fightTacticWorkerPlan; }
            set
            {
                if (_fightTacticWorkerPlan != value)
                {
                    _fightTacticWorkerPlan = value;
                    OnPropertyChanged("FightTacticWorkerPlan");
                }
            }
        }
        private Nullable<int> _fightTacticWorkerPlan;
    
        [DataMember]
        public Nullable<int> FightTacticWorkerFact
        {
            get { return _fightTacticWorkerFact; }
            set
            {
                if (_fightTacticWorkerFact != value)
                {
                    _fightTacticWorkerFact = value;
                    OnPropertyChanged("FightTacticWorkerFact");
                }
            }
        }
        private Nullable<int> _fightTacticWorkerFact;
    
        [DataMember]
        public Nullable<int> FightTacticWorkerUseForestPlan
        {
            get { return _fightTacticWorkerUseForestPlan; }
            set
            {
                if (_fightTacticWorkerUseForestPlan != value)
                {
                    _fightTacticWorkerUseForestPlan = value;
                    OnPropertyChanged("FightTacticWorkerUseForestPlan");
                }
            }
        }
        private Nullable<int> _fightTacticWorkerUseForestPlan;
    
        [DataMember]
        public Nullable<int> FightTacticWorkerUseForestFact
        {
            get { return _fightTacticWorkerUseForestFact; }
            set
            {
                if (_fightTacticWorkerUseForestFact != value)
                {
                    _fightTacticWorkerUseForestFact = value;
                    OnPropertyChanged("FightTacticWorkerUseForestFact");
                }
            }
        }
        private Nullable<int> _fightTacticWorkerUseForestFact;
    
        [DataMember]
        public Nullable<int> FightLeaderPlan
        {
            get { return _fightLeaderPlan; }
            set
            {
                if (_fightLeaderPlan != value)
                {
                    _fightLeaderPlan = value;
                    OnPropertyChanged("FightLeaderPlan");
                }
            }
        }
        private Nullable<int> _fightLeaderPlan;
    
        [DataMember]
        public Nullable<int> FightLeaderFact
        {
            get { return _fightLeaderFact; }
            set
            {
                if (_fightLeaderFact != value)
                {
                    _fightLeaderFact = value;
                    OnPropertyChanged("FightLeaderFact");
                }
            }
        }
        private Nullable<int> _fightLeaderFact;
    
        [DataMember]
        public Nullable<int> FightLeaderUseForestPlan
        {
            get { return _fightLeaderUseForestPlan; }
            set
            {
                if (_fightLeaderUseForestPlan != value)
                {
                    _fightLeaderUseForestPlan = value;
                    OnPropertyChanged("FightLeaderUseForestPlan");
                }
            }
        }
        private Nullable<int> _fightLeaderUseForestPlan;
    
        [DataMember]
        public Nullable<int> FightLeaderUseForestFact
        {
            get { return _fightLeaderUseForestFact; }
            set
            {
                if (_fightLeaderUseForestFact != value)
                {
                    _fightLeaderUseForestFact = value;
                    OnPropertyChanged("FightLeaderUseForestFact");
                }
            }
        }
        private Nullable<int> _fightLeaderUseForestFact;
    
        [DataMember]
        public Nullable<int> BigFireFightLeaderPlan
        {
            get { return _bigFireFightLeaderPlan; }
            set
            {
                if (_bigFireFightLeaderPlan != value)
                {
                    _bigFireFightLeaderPlan = value;
                    OnPropertyChanged("BigFireFightLeaderPlan");
                }
            }
        }
        private Nullable<int> _bigFireFightLeaderPlan;
    
        [DataMember]
        public Nullable<int> BigFireFightLeaderFact
        {
            get { return _bigFireFightLeaderFact; }
            set
            {
                if (_bigFireFightLeaderFact != value)
                {
                    _bigFireFightLeaderFact = value;
                    OnPropertyChanged("BigFireFightLeaderFact");
                }
            }
        }
        private Nullable<int> _bigFireFightLeaderFact;
    
        [DataMember]
        public Nullable<int> BigFireFightLeaderUseForestPlan
        {
            get { return _bigFireFightLeaderUseForestPlan; }
            set
            {
                if (_bigFireFightLeaderUseForestPlan != value)
                {
                    _bigFireFightLeaderUseForestPlan = value;
                    OnPropertyChanged("BigFireFightLeaderUseForestPlan");
                }
            }
        }
        private Nullable<int> _bigFireFightLeaderUseForestPlan;
    
        [DataMember]
        public Nullable<int> BigFireFightLeaderUseForestFact
        {
            get { return _bigFireFightLeaderUseForestFact; }
            set
            {
                if (_bigFireFightLeaderUseForestFact != value)
                {
                    _bigFireFightLeaderUseForestFact = value;
                    OnPropertyChanged("BigFireFightLeaderUseForestFact");
                }
            }
        }
        private Nullable<int> _bigFireFightLeaderUseForestFact;
    
        [DataMember]
        public Nullable<int> FightWorkerPlan
        {
            get { return _fightWorkerPlan; }
            set
            {
                if (_fightWorkerPlan != value)
                {
                    _fightWorkerPlan = value;
                    OnPropertyChanged("FightWorkerPlan");
                }
            }
        }
        private Nullable<int> _fightWorkerPlan;
    
        [DataMember]
        public Nullable<int> FightWorkerFact
        {
            get { return _fightWorkerFact; }
            set
            {
                if (_fightWorkerFact != value)
                {
                    _fightWorkerFact = value;
                    OnPropertyChanged("FightWorkerFact");
                }
            }
        }
        private Nullable<int> _fightWorkerFact;
    
        [DataMember]
        public Nullable<int> ObserverPilotPlan
        {
            get { return _observerPilotPlan; }
            set
            {
                if (_observerPilotPlan != value)
                {
                    _observerPilotPlan = value;
                    OnPropertyChanged("ObserverPilotPlan");
                }
            }
        }
        private Nullable<int> _observerPilotPlan;
    
        [DataMember]
        public Nullable<int> ObserverPilotFact
        {
            get { return _observerPilotFact; }
            set
            {
                if (_observerPilotFact != value)
                {
                    _observerPilotFact = value;
                    OnPropertyChanged("ObserverPilotFact");
                }
            }
        }
        private Nullable<int> _observerPilotFact;
    
        [DataMember]
        public Nullable<int> ParachutistPlan
        {
            get { return _parachutistPlan; }
            set
            {
                if (_parachutistPlan != value)
                {
                    _parachutistPlan = value;
                    OnPropertyChanged("ParachutistPlan");
                }
            }
        }
        private Nullable<int> _parachutistPlan;
    
        [DataMember]
        public Nullable<int> ParachutistFact
        {
            get { return _parachutistFact; }
            set
            {
                if (_parachutistFact != value)
                {
                    _parachutistFact = value;
                    OnPropertyChanged("ParachutistFact");
                }
            }
        }
        private Nullable<int> _parachutistFact;
    
        [DataMember]
        public Nullable<int> ParatrooperPlan
        {
            get { return _paratrooperPlan; }
            set
            {
                if (_paratrooperPlan != value)
                {
                    _paratrooperPlan = value;
                    OnPropertyChanged("ParatrooperPlan");
                }
            }
        }
        private Nullable<int> _paratrooperPlan;
    
        [DataMember]
        public Nullable<int> ParatrooperFact
        {
            get { return _paratrooperFact; }
            set
            {
                if (_paratrooperFact != value)
                {
                    _paratrooperFact = value;
                    OnPropertyChanged("ParatrooperFact");
                }
            }
        }
        private Nullable<int> _paratrooperFact;
    
        [DataMember]
        public Nullable<int> LandFormPlan
        {
            get { return _landFormPlan; }
            set
            {
                if (_landFormPlan != value)
                {
                    _landFormPlan = value;
                    OnPropertyChanged("LandFormPlan");
                }
            }
        }
        private Nullable<int> _landFormPlan;
    
        [DataMember]
        public Nullable<int> LandFormFact
        {
            get { return _landFormFact; }
            set
            {
                if (_landFormFact != value)
                {
                    _landFormFact = value;
                    OnPropertyChanged("LandFormFact");
                }
            }
        }
        private Nullable<int> _landFormFact;
    
        [DataMember]
        public Nullable<int> SpecialOrganPlan
        {
            get { return _specialOrganPlan; }
            set
            {
                if (_specialOrganPlan != value)
                {
                    _specialOrganPlan = value;
                    OnPropertyChanged("SpecialOrganPlan");
                }
            }
        }
        private Nullable<int> _specialOrganPlan;
    
        [DataMember]
        public Nullable<int> SpecialOrganFact
        {
            get { return _specialOrganFact; }
            set
            {
                if (_specialOrganFact != value)
                {
                    _specialOrganFact = value;
                    OnPropertyChanged("SpecialOrganFact");
                }
            }
        }
        private Nullable<int> _specialOrganFact;
    
        [DataMember]
        public Nullable<int> AviaFormPlan
        {
            get { return _aviaFormPlan; }
            set
            {
                if (_aviaFormPlan != value)
                {
                    _aviaFormPlan = value;
                    OnPropertyChanged("AviaFormPlan");
                }
            }
        }
        private Nullable<int> _aviaFormPlan;
    
        [DataMember]
        public Nullable<int> AviaFormFact
        {
            get { return _aviaFormFact; }
            set
            {
                if (_aviaFormFact != value)
                {
                    _aviaFormFact = value;
                    OnPropertyChanged("AviaFormFact");
                }
            }
        }
        private Nullable<int> _aviaFormFact;
    
        [DataMember]
        public Nullable<int> AviaGroupPlan
        {
            get { return _aviaGroupPlan; }
            set
            {
                if (_aviaGroupPlan != value)
                {
                    _aviaGroupPlan = value;
                    OnPropertyChanged("AviaGroupPlan");
                }
            }
        }
        private Nullable<int> _aviaGroupPlan;
    
        [DataMember]
        public Nullable<int> AviaGroupFact
        {
            get { return _aviaGroupFact; }
            set
            {
                if (_aviaGroupFact != value)
                {
                    _aviaGroupFact = value;
                    OnPropertyChanged("AviaGroupFact");
                }
            }
        }
        private Nullable<int> _aviaGroupFact;
    
        [DataMember]
        public Nullable<int> FireFightChemStationPlan
        {
            get { return _fireFightChemStationPlan; }
            set
            {
                if (_fireFightChemStationPlan != value)
                {
                    _fireFightChemStationPlan = value;
                    OnPropertyChanged("FireFightChemStationPlan");
                }
            }
        }
        private Nullable<int> _fireFightChemStationPlan;
    
        [DataMember]
        public Nullable<int> FireFightChemStationFact
        {
            get { return _fireFightChemStationFact; }
            set
            {
                if (_fireFightChemStationFact != value)
                {
                    _fireFightChemStationFact = value;
                    OnPropertyChanged("FireFightChemStationFact");
                }
            }
        }
        private Nullable<int> _fireFightChemStationFact;
    
        [DataMember]
        public Nullable<int> MechanizUnitPlan
        {
            get { return _mechanizUnitPlan; }
            set
            {
                if (_mechanizUnitPlan != value)
                {
                    _mechanizUnitPlan = value;
                    OnPropertyChanged("MechanizUnitPlan");
                }
            }
        }
        private Nullable<int> _mechanizUnitPlan;
    
        [DataMember]
        public Nullable<int> MechanizUnitFact
        {
            get { return _mechanizUnitFact; }
            set
            {
                if (_mechanizUnitFact != value)
                {
                    _mechanizUnitFact = value;
                    OnPropertyChanged("MechanizUnitFact");
                }
            }
        }
        private Nullable<int> _mechanizUnitFact;
    
        [DataMember]
        public Nullable<int> OtherUnitPlan
        {
            get { return _otherUnitPlan; }
            set
            {
                if (_otherUnitPlan != value)
                {
                    _otherUnitPlan = value;
                    OnPropertyChanged("OtherUnitPlan");
                }
            }
        }
        private Nullable<int> _otherUnitPlan;
    
        [DataMember]
        public Nullable<int> OtherUnitFact
        {
            get { return _otherUnitFact; }
            set
            {
                if (_otherUnitFact != value)
                {
                    _otherUnitFact = value;
                    OnPropertyChanged("OtherUnitFact");
                }
            }
        }
        private Nullable<int> _otherUnitFact;
    
        /// <summary>
        /// Decimal inequality is numeric, so 1.0m and 1.00m are equal. Assigning 1.00m over 1.0m
        /// keeps the stored scale and raises nothing. The same holds for the three decimal members
        /// below.
        /// </summary>
        [DataMember]
        public Nullable<decimal> FuelsLubricantPlan
        {
            get { return _fuelsLubricantPlan; }
            set
            {
                if (_fuelsLubricantPlan != value)
                {
                    _fuelsLubricantPlan = value;
                    OnPropertyChanged("FuelsLubricantPlan");
                }
            }
        }
        private Nullable<decimal> _fuelsLubricantPlan;
    
        [DataMember]
        public Nullable<decimal> FuelsLubricantFact
        {
            get { return _fuelsLubricantFact; }
            set
            {
                if (_fuelsLubricantFact != value)
                {
                    _fuelsLubricantFact = value;
                    OnPropertyChanged("FuelsLubricantFact");
                }
            }
        }
        private Nullable<decimal> _fuelsLubricantFact;
    
        [DataMember]
        public Nullable<decimal> FuelsLubricantPlanAvia
        {
            get { return _fuelsLubricantPlanAvia; }
            set
            {
                if (_fuelsLubricantPlanAvia != value)
                {
                    _fuelsLubricantPlanAvia = value;
                    OnPropertyChanged("FuelsLubricantPlanAvia");
                }
            }
        }
        private Nullable<decimal> _fuelsLubricantPlanAvia;
    
        [DataMember]
        public Nullable<decimal> FuelsLubricantFactAvia
        {
            get { return _fuelsLubricantFactAvia; }
            set
            {
                if (_fuelsLubricantFactAvia != value)
                {
                    _fuelsLubricantFactAvia = value;
                    OnPropertyChanged("FuelsLubricantFactAvia");
                }
            }
        }
        private Nullable<decimal> _fuelsLubricantFactAvia;
    
        /// <summary>
        /// Follows the same compare, store and notify pattern. It is false on a new instance until
        /// set.
        /// </summary>
        [DataMember]
        public bool IsConfirm
        {
            get { return _isConfirm; }
            set
            {
                if (_isConfirm != value)
                {
                    _isConfirm = value;
                    OnPropertyChanged("IsConfirm");
                }
            }
        }
        private bool _isConfirm;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// A change is detected by reference, not by value. Two distinct Ter objects with the same
        /// id count as different and trigger a fixup.
        /// </summary>
        [DataMember]
        public Ter Ter
        {
            get { return _ter; }
            set
            {
                if (!ReferenceEquals(_ter, value))
                {
                    // The previous reference is kept so FixupTer can detach this record from it
                    // and record it as the original value.
                    var previousValue = _ter;
                    _ter = value;
                    // Runs after _ter is assigned because fixup reads Ter for the new side. It
                    // writes TerId from the new Ter, and that setter does not clear Ter because
                    // the ids match.
                    FixupTer(previousValue);
                    // Reports the change to listeners without setting Modified. The state only
                    // changes through TerId's OnPropertyChanged, when the id actually differs.
                    OnNavigationPropertyChanged("Ter");
                }
            }
        }
        private Ter _ter;

        #endregion

        #region ChangeTracking
        #pragma warning disable 67

        /// <summary>
        /// Called by every scalar setter after its field is stored. Added and Deleted are left as
        /// they are, so a new object stays Added and a deleted one is not turned back into
        /// Modified. Any other state becomes Modified.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            // Listeners run synchronously after the state update, so a handler already sees
            // Modified.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Used only for the Ter reference. It raises the event but leaves the tracker state
        /// untouched.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Backing event, exposed only through the explicit INotifyPropertyChanged implementation
        /// below, so subscribers must go through the interface.
        /// </summary>
        event PropertyChangedEventHandler _propertyChanged;
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Serialized with the entity, so its state and original values travel with the object
        /// across a data contract boundary.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first read, which can happen inside any setter. It is hooked to
                // HandleObjectStateChanging at once, so state transitions always reach this
                // object.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // Unhooks the old tracker before replacing it, so a discarded tracker can no longer
            // clear this object's links. A null value is accepted, and the next read then creates
            // a fresh tracker.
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
        private ObjectChangeTracker _changeTracker;

        #pragma warning restore 67
        /// <summary>
        /// On a move to Deleted, the Ter link is cut through ClearNavigationProperties. Through
        /// FixupTer, this removes the record from Ter's FirePrevention collection and records the
        /// Ter it had as the original.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        #endregion
        #region Association Fixup

        /// <summary>
        /// Keeps both ends of the Ter relationship consistent and records the change for tracking.
        /// Its only caller is the Ter setter, which passes the value Ter held before.
        /// </summary>
        private void FixupTer(Ter previousValue)
        {
            // While deserializing, the serializer restores collections and keys itself. No
            // cross-updates or original-value bookkeeping happen until the flag is cleared.
            if (IsDeserializing)
            {
                return;
            }
    
            // The membership checks keep the collection free of duplicates and skip the removal
            // when this record is already gone.
            if (previousValue != null && previousValue.FirePrevention.Contains(this))
            {
                previousValue.FirePrevention.Remove(this);
            }
    
            if (Ter != null)
            {
                if (!Ter.FirePrevention.Contains(this))
                {
                    Ter.FirePrevention.Add(this);
                }
                // Aligns the key with the new reference. When Ter becomes null, TerId keeps its
                // old value, so clearing the link does not clear the key.
                TerId = Ter.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: Ter changes from A to B, and A is recorded as the original. If Ter
                // later goes back to A, the stored original is the current Ter, so the entry is
                // removed and Ter no longer appears changed.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter")
                    && (ChangeTracker.OriginalValues["Ter"] == Ter))
                {
                    ChangeTracker.OriginalValues.Remove("Ter");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter", previousValue);
                }
                // A Ter attached while this object tracks changes is made to track as well, so
                // changes on both sides are recorded.
                if (Ter != null && !Ter.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter.StartTracking();
                }
            }
        }
    
        #endregion
    
        #region Serialization
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod. The private setter
        /// means only these callbacks switch it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// The serializer calls this before it sets any member, so setters that run during
        /// restoring already see the flag.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is switched on after every deserialization, whatever its earlier value.
            // From then on, key changes are refused outside Added, and original values are
            // recorded.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Virtual, so derived types can clear further links. Clearing Ter through the property
        /// rather than the field makes FixupTer run and detach the record from Ter's collection.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Ter = null;
        }
        #endregion
    }
}
