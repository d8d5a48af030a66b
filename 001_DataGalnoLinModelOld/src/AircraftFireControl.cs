/*
 * Holds one serializable record that tracks its own changes. It has a string key, a TerId foreign
 * key, a Ter navigation reference, a `bool` flag, and a long run of numeric figures, each paired
 * with a free-text note. Every scalar setter ignores equal values; otherwise it stores the value
 * and calls OnPropertyChanged, which raises PropertyChanged and marks the lazily created
 * ObjectChangeTracker Modified unless the object is Added or Deleted. Ter and TerId are kept in
 * step: assigning Ter runs FixupTer, which moves this object between Ter collections and copies
 * Ter.id into TerId, while assigning a mismatching TerId drops the current Ter. The serializer
 * callbacks set IsDeserializing around deserialization so no fixup runs while the graph is
 * rebuilt, and switch tracking on afterwards.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;
    
    
    #region Элемент
    /// <summary>
    /// Reference preservation lets the two-way link between this object and its Ter round-trip as
    /// shared instances rather than an endless nesting, because FixupTer also puts this object into
    /// Ter.AircraftFireControl. KnownType lets the serializer accept Ter instances found in the
    /// graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Ter))]
    public class AircraftFireControl : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Примитивные свойства
    
        /// <summary>
        /// Key property. Strings compare by value here, so assigning an equal string, even a
        /// different instance, does nothing at all.
        /// </summary>
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // While tracking is enabled, the key may change only in the Added state; in
                    // any other tracked state the setter throws before `_id` is touched. With
                    // tracking disabled, any new value is accepted.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    // A permitted key change goes through OnPropertyChanged like any scalar, so on
                    // an object that is neither Added nor Deleted it also sets the Modified state.
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        /// <summary>
        /// Foreign key to the related Ter. It is written directly by callers, and indirectly by
        /// FixupTer whenever a non-null Ter is assigned.
        /// </summary>
        [DataMember]
        public string TerId
        {
            get { return _terId; }
            set
            {
                if (_terId != value)
                {
                    // The old value goes to the tracker before anything else happens, so it is
                    // handed over even when the steps below clear Ter.
                    ChangeTracker.RecordOriginalValue("TerId", _terId);
                    // While deserializing, the mismatch check is skipped, so a Ter already read
                    // from the stream is not dropped when TerId is assigned afterwards.
                    if (!IsDeserializing)
                    {
                        // A Ter whose id differs from the new value is detached. Clearing Ter runs
                        // FixupTer with a null Ter, which removes this object from that Ter's
                        // collection but never writes TerId, so the assignment below stands.
                        // Example: Ter.id is "A" and TerId is set to "B"; Ter becomes null, then
                        // `_terId` becomes "B". When FixupTer itself sets TerId from Ter.id, the
                        // ids match and Ter is kept.
                        if (Ter != null && Ter.id != value)
                        {
                            Ter = null;
                        }
                    }
                    _terId = value;
                    OnPropertyChanged("TerId");
                }
            }
        }
        private string _terId;
    
        /// <summary>
        /// Non-nullable, so a fresh object has Year 0 rather than null. Changing it only raises the
        /// notification and the Modified state; it is not guarded like the key.
        /// </summary>
        [DataMember]
        public decimal Year
        {
            get { return _year; }
            set
            {
                if (_year != value)
                {
                    _year = value;
                    OnPropertyChanged("Year");
                }
            }
        }
        private decimal _year;
    
        [DataMember]
        public string InstitutionNote
        {
            get { return _institutionNote; }
            set
            {
                if (_institutionNote != value)
                {
                    _institutionNote = value;
                    OnPropertyChanged("InstitutionNote");
                }
            }
        }
        private string _institutionNote;
    
        /// <summary>
        /// Nullable comparison is lifted: null to null counts as equal and raises nothing, while
        /// null to 0 counts as a change and marks the object Modified.
        /// </summary>
        [DataMember]
        public Nullable<decimal> Square
        {
            get { return _square; }
            set
            {
                if (_square != value)
                {
                    _square = value;
                    OnPropertyChanged("Square");
                }
            }
        }
        private Nullable<decimal> _square;
    
        [DataMember]
        public string SquareNote
        {
            get { return _squareNote; }
            set
            {
                // The note is independent of its figure; nothing here checks one against the
                // other, and either may be set without the other.
                if (_squareNote != value)
                {
                    _squareNote = value;
                    OnPropertyChanged("SquareNote");
                }
            }
        }
        private string _squareNote;
    
        [DataMember]
        public Nullable<int> Detected
        {
            get { return _detected; }
            set
            {
                if (_detected != value)
                {
                    _detected = value;
                    OnPropertyChanged("Detected");
                }
            }
        }
        private Nullable<int> _detected;
    
        [DataMember]
        public string DetectedNote
        {
            get { return _detectedNote; }
            set
            {
                if (_detectedNote != value)
                {
                    _detectedNote = value;
                    OnPropertyChanged("DetectedNote");
                }
            }
        }
        private string _detectedNote;
    
        [DataMember]
        public Nullable<int> Delivered
        {
            get { return _delivered; }
            set
            {
                if (_delivered != value)
                {
                    _delivered = value;
                    OnPropertyChanged("Delivered");
                }
            }
        }
        private Nullable<int> _delivered;
    
        [DataMember]
        public string DeliveredNote
        {
            get { return _deliveredNote; }
            set
            {
                if (_deliveredNote != value)
                {
                    _deliveredNote = value;
                    OnPropertyChanged("DeliveredNote");
                }
            }
        }
        private string _deliveredNote;
    
        /// <summary>
        /// Counts in this block are `int?` and areas are `decimal?`. No range is enforced, so
        /// negative values and zero are stored as given.
        /// </summary>
        [DataMember]
        public Nullable<int> LiquidCount
        {
            get { return _liquidCount; }
            set
            {
                if (_liquidCount != value)
                {
                    _liquidCount = value;
                    OnPropertyChanged("LiquidCount");
                }
            }
        }
        private Nullable<int> _liquidCount;
    
        [DataMember]
        public string LiquidCountNote
        {
            get { return _liquidCountNote; }
            set
            {
                if (_liquidCountNote != value)
                {
                    _liquidCountNote = value;
                    OnPropertyChanged("LiquidCountNote");
                }
            }
        }
        private string _liquidCountNote;
    
        [DataMember]
        public Nullable<decimal> LiquidSquare
        {
            get { return _liquidSquare; }
            set
            {
                if (_liquidSquare != value)
                {
                    _liquidSquare = value;
                    OnPropertyChanged("LiquidSquare");
                }
            }
        }
        private Nullable<decimal> _liquidSquare;
    
        [DataMember]
        public string LiquidSquareNote
        {
            get { return _liquidSquareNote; }
            set
            {
                if (_liquidSquareNote != value)
                {
                    _liquidSquareNote = value;
                    OnPropertyChanged("LiquidSquareNote");
                }
            }
        }
        private string _liquidSquareNote;
    
        [DataMember]
        public Nullable<int> LiquidSelfCount
        {
            get { return _liquidSelfCount; }
            set
            {
                if (_liquidSelfCount != value)
                {
                    _liquidSelfCount = value;
                    OnPropertyChanged("LiquidSelfCount");
                }
            }
        }
        private Nullable<int> _liquidSelfCount;
    
        [DataMember]
        public string LiquidSelfCountNote
        {
            get { return _liquidSelfCountNote; }
            set
            {
                if (_liquidSelfCountNote != value)
                {
                    _liquidSelfCountNote = value;
                    OnPropertyChanged("LiquidSelfCountNote");
                }
            }
        }
        private string _liquidSelfCountNote;
    
        [DataMember]
        public Nullable<decimal> LiquidSelfSquare
        {
            get { return _liquidSelfSquare; }
            set
            {
                if (_liquidSelfSquare != value)
                {
                    _liquidSelfSquare = value;
                    OnPropertyChanged("LiquidSelfSquare");
                }
            }
        }
        private Nullable<decimal> _liquidSelfSquare;
    
        [DataMember]
        public string LiquidSelfSquareNote
        {
            get { return _liquidSelfSquareNote; }
            set
            {
                if (_liquidSelfSquareNote != value)
                {
                    _liquidSelfSquareNote = value;
                    OnPropertyChanged("LiquidSelfSquareNote");
                }
            }
        }
        private string _liquidSelfSquareNote;
    
        [DataMember]
        public Nullable<int> LiquidOutsideCount
        {
            get { return _liquidOutsideCount; }
            set
            {
                if (_liquidOutsideCount != value)
                {
                    _liquidOutsideCount = value;
                    OnPropertyChanged("LiquidOutsideCount");
                }
            }
        }
        private Nullable<int> _liquidOutsideCount;
    
        [DataMember]
        public string LiquidOutsideCountNote
        {
            get { return _liquidOutsideCountNote; }
            set
            {
                if (_liquidOutsideCountNote != value)
                {
                    _liquidOutsideCountNote = value;
                    OnPropertyChanged("LiquidOutsideCountNote");
                }
            }
        }
        private string _liquidOutsideCountNote;
    
        [DataMember]
        public Nullable<decimal> LiquidOutsideSquare
        {
            get { return _liquidOutsideSquare; }
            set
            {
                if (_liquidOutsideSquare != value)
                {
                    _liquidOutsideSquare = value;
                    OnPropertyChanged("LiquidOutsideSquare");
                }
            }
        }
        private Nullable<decimal> _liquidOutsideSquare;
    
        [DataMember]
        public string LiquidOutsideSquareNote
        {
            get { return _liquidOutsideSquareNote; }
            set
            {
                if (_liquidOutsideSquareNote != value)
                {
                    _liquidOutsideSquareNote = value;
                    OnPropertyChanged("LiquidOutsideSquareNote");
                }
            }
        }
        private string _liquidOutsideSquareNote;
    
        [DataMember]
        public Nullable<int> LiquidAviaCount
        {
            get { return _liquidAviaCount; }
            set
            {
                if (_liquidAviaCount != value)
                {
                    _liquidAviaCount = value;
                    OnPropertyChanged("LiquidAviaCount");
                }
            }
        }
        private Nullable<int> _liquidAviaCount;
    
        [DataMember]
        public string LiquidAviaCountNote
        {
            get { return _liquidAviaCountNote; }
            set
            {
                if (_liquidAviaCountNote != value)
                {
                    _liquidAviaCountNote = value;
                    OnPropertyChanged("LiquidAviaCountNote");
                }
            }
        }
        private string _liquidAviaCountNote;
    
        [DataMember]
        public Nullable<int> Jump
        {
            get { return _jump; }
            set
            {
                if (_jump != value)
                {
                    _jump = value;
                    OnPropertyChanged("Jump");
                }
            }
        }
        private Nullable<int> _jump;
    
        [DataMember]
        public string JumpNote
        {
            get { return _jumpNote; }
            set
            {
                if (_jumpNote != value)
                {
                    _jumpNote = value;
                    OnPropertyChanged("JumpNote");
                }
            }
        }
        private string _jumpNote;
    
        [DataMember]
        public Nullable<int> JumpTrain
        {
            get { return _jumpTrain; }
            set
            {
                if (_jumpTrain != value)
                {
                    _jumpTrain = value;
                    OnPropertyChanged("JumpTrain");
                }
            }
        }
        private Nullable<int> _jumpTrain;
    
        [DataMember]
        public string JumpTrainNote
        {
            get { return _jumpTrainNote; }
            set
            {
                if (_jumpTrainNote != value)
                {
                    _jumpTrainNote = value;
                    OnPropertyChanged("JumpTrainNote");
                }
            }
        }
        private string _jumpTrainNote;
    
        [DataMember]
        public Nullable<int> Descent
        {
            get { return _descent; }
            set
            {
                if (_descent != value)
                {
                    _descent = value;
                    OnPropertyChanged("Descent");
                }
            }
        }
        private Nullable<int> _descent;
    
        [DataMember]
        public string DescentNote
        {
            get { return _descentNote; }
            set
            {
                if (_descentNote != value)
                {
                    _descentNote = value;
                    OnPropertyChanged("DescentNote");
                }
            }
        }
        private string _descentNote;
    
        [DataMember]
        public Nullable<int> DescentTrain
        {
            get { return _descentTrain; }
            set
            {
                if (_descentTrain != value)
                {
                    _descentTrain = value;
                    OnPropertyChanged("DescentTrain");
                }
            }
        }
        private Nullable<int> _descentTrain;
    
        [DataMember]
        public string DescentTrainNote
        {
            get { return _descentTrainNote; }
            set
            {
                if (_descentTrainNote != value)
                {
                    _descentTrainNote = value;
                    OnPropertyChanged("DescentTrainNote");
                }
            }
        }
        private string _descentTrainNote;
    
        [DataMember]
        public Nullable<int> Flight
        {
            get { return _flight; }
            set
            {
                if (_flight != value)
                {
                    _flight = value;
                    OnPropertyChanged("Flight");
                }
            }
        }
        private Nullable<int> _flight;
    
        [DataMember]
        public string FlightNote
        {
            get { return _flightNote; }
            set
            {
                if (_flightNote != value)
                {
                    _flightNote = value;
                    OnPropertyChanged("FlightNote");
                }
            }
        }
        private string _flightNote;
    
        /// <summary>
        /// Stored as `decimal?` rather than `int?`, so fractional values keep their exact decimal
        /// form through serialization.
        /// </summary>
        [DataMember]
        public Nullable<decimal> PatrolFrequency
        {
            get { return _patrolFrequency; }
            set
            {
                if (_patrolFrequency != value)
                {
                    _patrolFrequency = value;
                    OnPropertyChanged("PatrolFrequency");
                }
            }
        }
        private Nullable<decimal> _patrolFrequency;
    
        [DataMember]
        public string PatrolFrequencyNote
        {
            get { return _patrolFrequencyNote; }
            set
            {
                if (_patrolFrequencyNote != value)
                {
                    _patrolFrequencyNote = value;
                    OnPropertyChanged("PatrolFrequencyNote");
                }
            }
        }
        private string _patrolFrequencyNote;
    
        [DataMember]
        public Nullable<decimal> PatrolFrequencyFact
        {
            get { return _patrolFrequencyFact; }
            set
            {
                if (_patrolFrequencyFact != value)
                {
                    _patrolFrequencyFact = value;
                    OnPropertyChanged("PatrolFrequencyFact");
                }
            }
        }
        private Nullable<decimal> _patrolFrequencyFact;
    
        [DataMember]
        public string PatrolFrequencyFactNote
        {
            get { return _patrolFrequencyFactNote; }
            set
            {
                if (_patrolFrequencyFactNote != value)
                {
                    _patrolFrequencyFactNote = value;
                    OnPropertyChanged("PatrolFrequencyFactNote");
                }
            }
        }
        private string _patrolFrequencyFactNote;
    
        [DataMember]
        public Nullable<int> AviaPatrolDay
        {
            get { return _aviaPatrolDay; }
            set
            {
                if (_aviaPatrolDay != value)
                {
                    _aviaPatrolDay = value;
                    OnPropertyChanged("AviaPatrolDay");
                }
            }
        }
        private Nullable<int> _aviaPatrolDay;
    
        [DataMember]
        public string AviaPatrolDayNote
        {
            get { return _aviaPatrolDayNote; }
            set
            {
                if (_aviaPatrolDayNote != value)
                {
                    _aviaPatrolDayNote = value;
                    OnPropertyChanged("AviaPatrolDayNote");
                }
            }
        }
        private string _aviaPatrolDayNote;
    
        [DataMember]
        public Nullable<int> SpecTechnicCount
        {
            get { return _specTechnicCount; }
            set
            {
                if (_specTechnicCount != value)
                {
                    _specTechnicCount = value;
                    OnPropertyChanged("SpecTechnicCount");
                }
            }
        }
        private Nullable<int> _specTechnicCount;
    
        [DataMember]
        public string SpecTechnicCountNote
        {
            get { return _specTechnicCountNote; }
            set
            {
                if (_specTechnicCountNote != value)
                {
                    _specTechnicCountNote = value;
                    OnPropertyChanged("SpecTechnicCountNote");
                }
            }
        }
        private string _specTechnicCountNote;
    
        [DataMember]
        public Nullable<int> SpecTechnicDeparture
        {
            get { return _specTechnicDeparture; }
            set
            {
                if (_specTechnicDeparture != value)
                {
                    _specTechnicDeparture = value;
                    OnPropertyChanged("SpecTechnicDeparture");
                }
            }
        }
        private Nullable<int> _specTechnicDeparture;
    
        [DataMember]
        public string SpecTechnicDepartureNote
        {
            get { return _specTechnicDepartureNote; }
            set
            {
                if (_specTechnicDepartureNote != value)
                {
                    _specTechnicDepartureNote = value;
                    OnPropertyChanged("SpecTechnicDepartureNote");
                }
            }
        }
        private string _specTechnicDepartureNote;
    
        [DataMember]
        public Nullable<int> SpecTechnicFlight
        {
            get { return _specTechnicFlight; }
            set
            {
                if (_specTechnicFlight != value)
                {
                    _specTechnicFlight = value;
                    OnPropertyChanged("SpecTechnicFlight");
                }
            }
        }
        private Nullable<int> _specTechnicFlight;
    
        [DataMember]
        public string SpecTechnicFlightNote
        {
            get { return _specTechnicFlightNote; }
            set
            {
                if (_specTechnicFlightNote != value)
                {
                    _specTechnicFlightNote = value;
                    OnPropertyChanged("SpecTechnicFlightNote");
                }
            }
        }
        private string _specTechnicFlightNote;
    
        [DataMember]
        public Nullable<int> Drain
        {
            get { return _drain; }
            set
            {
                if (_drain != value)
                {
                    _drain = value;
                    OnPropertyChanged("Drain");
                }
            }
        }
        private Nullable<int> _drain;
    
        [DataMember]
        public string DrainNote
        {
            get { return _drainNote; }
            set
            {
                if (_drainNote != value)
                {
                    _drainNote = value;
                    OnPropertyChanged("DrainNote");
                }
            }
        }
        private string _drainNote;
    
        /// <summary>
        /// Plain `bool` with default false; unlike the figures above it has no null state, so unset
        /// and false cannot be told apart.
        /// </summary>
        [DataMember]
        public bool IsFdsConfirm
        {
            get { return _isFdsConfirm; }
            set
            {
                if (_isFdsConfirm != value)
                {
                    _isFdsConfirm = value;
                    OnPropertyChanged("IsFdsConfirm");
                }
            }
        }
        private bool _isFdsConfirm;

        #endregion
        #region Свойства навигации
    
        /// <summary>
        /// Navigation reference. Comparison is by reference, so assigning another instance with the
        /// same id still counts as a change and runs the fixup.
        /// </summary>
        [DataMember]
        public Ter Ter
        {
            get { return _ter; }
            set
            {
                if (!ReferenceEquals(_ter, value))
                {
                    // The previous value is kept so FixupTer can take this object out of the old
                    // Ter's collection and record the old Ter for the tracker.
                    var previousValue = _ter;
                    _ter = value;
                    // Fixup runs before the notification, so listeners for Ter find TerId already
                    // updated, its own TerId notification having been raised inside the fixup.
                    FixupTer(previousValue);
                    // Navigation changes do not set the Modified state themselves. That comes only
                    // from the TerId assignment inside FixupTer, which does not happen when Ter is
                    // set to null.
                    OnNavigationPropertyChanged("Ter");
                }
            }
        }
        private Ter _ter;

        #endregion
        #region INotifyPropertyChanged Implementation
    
        /// <summary>
        /// Called by every scalar setter after it stores the value. Added and Deleted states are
        /// left as they are, and any other state becomes Modified. This happens whether or not
        /// ChangeTrackingEnabled is set.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
    
            // The backing delegate is null until a handler is attached, so the event is raised
            // only when someone listens.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Raises the event only; unlike OnPropertyChanged, it leaves the tracker state unchanged.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Implemented explicitly, so handlers can be attached only through an
        /// INotifyPropertyChanged reference. The accessors forward to the private backing event.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// The getter creates a tracker on first read and so never returns null. Setting null
        /// clears the field, and the next read builds a fresh tracker with the handler attached.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    // With this subscription, a state change to Deleted reaches
                    // HandleObjectStateChanging and clears the Ter reference.
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler moves from the old tracker to the new one, so a replaced tracker no
                // longer reaches this object. As a data member, this setter is also how the
                // serializer installs a deserialized tracker, which therefore gets the handler
                // too.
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
        /// Only a transition to Deleted is acted on. Clearing Ter then runs FixupTer, which removes
        /// this object from that Ter's collection and, with tracking enabled, records the old Ter.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        private ObjectChangeTracker _changeTracker;

        #endregion
        #region Методы расширяемости

        /// <summary>
        /// Virtual so a derived class can clear more references on delete; in this class Ter is the
        /// only navigation property.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Ter = null;
        }

        #endregion

        #region Поддержка сериализации

        /// <summary>
        /// True only between the two serializer callbacks below. TerId and FixupTer read it to skip
        /// relationship fixup while the graph is partly built.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// The serializer calls this before any member is read, so every setter that runs during
        /// reading sees IsDeserializing as true.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// The serializer calls this after all members are set. The flag is cleared first; then
        /// tracking is switched on, so changes made after reading are recorded.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        #endregion
        #region Исправление ассоциаций
    
        /// <summary>
        /// Called from the Ter setter after the field holds the new value. It reconciles both Ter
        /// collections, the foreign key, and the tracker's original values.
        /// </summary>
        private void FixupTer(Ter previousValue)
        {
            // Skipped entirely while deserializing, so collections and ids stay as read from the
            // stream and no original value is recorded.
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks mean this object is removed from the old Ter only if present and
            // added to the new one only if absent, so this method never adds a second entry.
            if (previousValue != null && previousValue.AircraftFireControl.Contains(this))
            {
                previousValue.AircraftFireControl.Remove(this);
            }
    
            if (Ter != null)
            {
                if (!Ter.AircraftFireControl.Contains(this))
                {
                    Ter.AircraftFireControl.Add(this);
                }
                // The key is copied through the TerId setter, which raises its change and, since
                // the ids now match, keeps Ter. Setting Ter to null leaves TerId at its old value.
                TerId = Ter.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the new Ter is the one already stored as the original (compared with ==), the
                // link has been restored and the entry is dropped; otherwise previousValue is
                // recorded. Example: with A stored under "Ter", setting Ter back to A removes that
                // entry instead of recording anything.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter")
                    && ChangeTracker.OriginalValues["Ter"] == Ter)
                {
                    ChangeTracker.OriginalValues.Remove("Ter");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter", previousValue);
                }
                // A Ter attached while this object is tracked is started tracking as well, so
                // later changes made on it are recorded too.
                if (Ter != null && !Ter.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter.StartTracking();
                }
            }
        }

        #endregion
    }
    #endregion
    
}
