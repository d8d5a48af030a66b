/*
 * Two change-tracking entities whose property setters store a new value only when it differs from
 * the current one, then call OnPropertyChanged; that method marks the lazily created ChangeTracker
 * as Modified (unless Added or Deleted) and raises PropertyChanged. avia_nalres_temp also holds a
 * Ter reference, which FixupTer keeps in step with ter_id and with Ter's avia_nalres_temp
 * collection, while also recording original values. Data contract deserialization sets
 * IsDeserializing before members are filled, which suppresses that fixup, and afterwards clears
 * the flag and enables change tracking. A tracker moving to Deleted triggers
 * ClearNavigationProperties, which drops the Ter link; for avia_settings that method does nothing.
 */
namespace Data.GalnoLin.Model.Old {
    using System;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// IsReference=true makes the DataContractSerializer keep object identity, so the cycle between
    /// this row and Ter (whose collection points back here) serializes without endless recursion;
    /// KnownType lets the serializer accept Ter instances in the graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Ter))]
    public class avia_nalres_temp : IObjectWithChangeTracker, INotifyPropertyChanged {
        /// <summary>
        /// Key field; only the id setter writes it, and that setter refuses changes once the row is
        /// tracked and not Added.
        /// </summary>
        private string _id;
        private string _ter_id;
        private decimal _year;
        private decimal _month;
        private decimal? _sub_buld;
        private decimal? _sub_pm;
        private decimal? _sub_rukovod;
        private decimal? _sub_letnab;
        private decimal? _sub_porashut;
        private decimal? _sub_desant;
        private decimal? _sub_nazemrab;
        private decimal? _storon_buld;
        private decimal? _storon_pm;
        private decimal? _storon_rab;
        private decimal? _vs;
        private DateTime? _dEdit;
        private string _cEdit;
        private bool _lAct;
        private string _id_avia_nalres;
        /// <summary>
        /// Backing field for the Ter navigation; assign through the Ter property so FixupTer runs
        /// and keeps ter_id and the Ter collection consistent.
        /// </summary>
        private Ter _ter;

        [DataMember]
        public string id {
            get {
                return this._id;
            }
            set {
                // string != compares by value, so assigning the same id again returns early and
                // never reaches the key guard or the Modified marking.
                if ((this._id != value)) {
                    // Key guard: with tracking enabled, for example after OnDeserializedMethod,
                    // any state other than Added makes a changed id throw instead of being stored.
                    if ((this.ChangeTracker.ChangeTrackingEnabled && (this.ChangeTracker.State != ObjectState.Added))) {
                        throw new InvalidOperationException("The property \'id\' is part of the object\'s key and cannot be changed. Changes to ke" +
                                "y properties can only be made when the object is not being tracked or is in th" +
                                "e Added state.");
                    }
                    this._id = value;
                    this.OnPropertyChanged("id");
                }
            }
        }

        [DataMember]
        public string ter_id {
            get {
                return this._ter_id;
            }
            set {
                if ((this._ter_id != value)) {
                    // The old id is recorded before anything is overwritten, so the tracker keeps
                    // the value the row had before this change.
                    this.ChangeTracker.RecordOriginalValue("ter_id", this._ter_id);
                    // If the loaded Ter now has a different id, the reference is dropped so ter_id
                    // and Ter can't disagree; during deserialization members arrive in serializer
                    // order, so this check is skipped and the link is left alone.
                    if (((this.IsDeserializing == false) 
                                && ((this.Ter != null) 
                                && (this.Ter.id != value)))) {
                        // This goes through the Ter setter, so FixupTer removes this row from the
                        // old Ter's collection; with Ter null, FixupTer doesn't write ter_id back,
                        // so there is no recursion.
                        this.Ter = null;
                    }
                    this._ter_id = value;
                    this.OnPropertyChanged("ter_id");
                }
            }
        }

        [DataMember]
        public decimal year {
            get {
                return this._year;
            }
            set {
                // Equal values return early, so re-assigning the same year neither raises
                // PropertyChanged nor marks the row Modified.
                if ((this._year != value)) {
                    this._year = value;
                    this.OnPropertyChanged("year");
                }
            }
        }

        [DataMember]
        public decimal month {
            get {
                return this._month;
            }
            set {
                if ((this._month != value)) {
                    this._month = value;
                    this.OnPropertyChanged("month");
                }
            }
        }

        [DataMember]
        public decimal? sub_buld {
            get {
                return this._sub_buld;
            }
            set {
                // Nullable comparison is lifted: null to null counts as equal and skips, but null
                // to 0 counts as a change and is stored and reported.
                if ((this._sub_buld != value)) {
                    this._sub_buld = value;
                    this.OnPropertyChanged("sub_buld");
                }
            }
        }

        [DataMember]
        public decimal? sub_pm {
            get {
                return this._sub_pm;
            }
            set {
                if ((this._sub_pm != value)) {
                    this._sub_pm = value;
                    this.OnPropertyChanged("sub_pm");
                }
            }
        }

        [DataMember]
        public decimal? sub_rukovod {
            get {
                return this._sub_rukovod;
            }
            set {
                if ((this._sub_rukovod != value)) {
                    this._sub_rukovod = value;
                    this.OnPropertyChanged("sub_rukovod");
                }
            }
        }

        [DataMember]
        public decimal? sub_letnab {
            get {
                return this._sub_letnab;
            }
            set {
                if ((this._sub_letnab != value)) {
                    this._sub_letnab = value;
                    this.OnPropertyChanged("sub_letnab");
                }
            }
        }

        [DataMember]
        public decimal? sub_porashut {
            get {
                return this._sub_porashut;
            }
            set {
                if ((this._sub_porashut != value)) {
                    this._sub_porashut = value;
                    this.OnPropertyChanged("sub_porashut");
                }
            }
        }

        [DataMember]
        public decimal? sub_desant {
            get {
                return this._sub_desant;
            }
            set {
                if ((this._sub_desant != value)) {
                    this._sub_desant = value;
                    this.OnPropertyChanged("sub_desant");
                }
            }
        }

        [DataMember]
        public decimal? sub_nazemrab {
            get {
                return this._sub_nazemrab;
            }
            set {
                if ((this._sub_nazemrab != value)) {
                    this._sub_nazemrab = value;
                    this.OnPropertyChanged("sub_nazemrab");
                }
            }
        }

        [DataMember]
        public decimal? storon_buld {
            get {
                return this._storon_buld;
            }
            set {
                if ((this._storon_buld != value)) {
                    this._storon_buld = value;
                    this.OnPropertyChanged("storon_buld");
                }
            }
        }

        [DataMember]
        public decimal? storon_pm {
            get {
                return this._storon_pm;
            }
            set {
                if ((this._storon_pm != value)) {
                    this._storon_pm = value;
                    this.OnPropertyChanged("storon_pm");
                }
            }
        }

        [DataMember]
        public decimal? storon_rab {
            get {
                return this._storon_rab;
            }
            set {
                if ((this._storon_rab != value)) {
                    this._storon_rab = value;
                    this.OnPropertyChanged("storon_rab");
                }
            }
        }

        [DataMember]
        public decimal? vs {
            get {
                return this._vs;
            }
            set {
                if ((this._vs != value)) {
                    this._vs = value;
                    this.OnPropertyChanged("vs");
                }
            }
        }

        [DataMember]
        public DateTime? dEdit {
            get {
                return this._dEdit;
            }
            set {
                // Same pattern for the nullable DateTime: only a real change, including to or from
                // null, marks the row Modified.
                if ((this._dEdit != value)) {
                    this._dEdit = value;
                    this.OnPropertyChanged("dEdit");
                }
            }
        }

        [DataMember]
        public string cEdit {
            get {
                return this._cEdit;
            }
            set {
                if ((this._cEdit != value)) {
                    this._cEdit = value;
                    this.OnPropertyChanged("cEdit");
                }
            }
        }

        [DataMember]
        public bool lAct {
            get {
                return this._lAct;
            }
            set {
                if ((this._lAct != value)) {
                    this._lAct = value;
                    this.OnPropertyChanged("lAct");
                }
            }
        }

        [DataMember]
        public string id_avia_nalres {
            get {
                return this._id_avia_nalres;
            }
            set {
                if ((this._id_avia_nalres != value)) {
                    this._id_avia_nalres = value;
                    this.OnPropertyChanged("id_avia_nalres");
                }
            }
        }

        [DataMember]
        public Ter Ter {
            get {
                return this._ter;
            }
            set {
                // ReferenceEquals, not Equals, decides: assigning the same instance does nothing,
                // while a distinct but equal instance still runs the fixup.
                if ((ReferenceEquals(this._ter, value) == false)) {
                    // The previous reference is kept so FixupTer can detach this row from it and
                    // record it as the original value.
                    Ter previousValue = this._ter;
                    this._ter = value;
                    this.FixupTer(previousValue);
                    // The navigation notification does not mark the row Modified itself; the state
                    // changes through the ter_id setter that FixupTer calls when the new Ter has a
                    // different id.
                    this.OnNavigationPropertyChanged("Ter");
                }
            }
        }

        /// <summary>
        /// State rule: Added and Deleted stay as they are, and any other state becomes Modified;
        /// reading ChangeTracker here creates a tracker if none exists yet.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName) {
            if (((this.ChangeTracker.State != ObjectState.Added) 
                        && (this.ChangeTracker.State != ObjectState.Deleted))) {
                this.ChangeTracker.State = ObjectState.Modified;
            }
            if ((this._propertyChanged != null)) {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Only raises the event; navigation changes are tracked through original values in
        /// FixupTer, not through the Modified state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) {
            if ((this._propertyChanged != null)) {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Explicit interface implementation: handlers can only be attached through an
        /// INotifyPropertyChanged reference, and they are stored on the private _propertyChanged
        /// event.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged {
            add {
                this._propertyChanged += value;
            }
            remove {
                this._propertyChanged -= value;
            }
        }

        private ObjectChangeTracker _changeTracker;

        [DataMember()]
        public ObjectChangeTracker ChangeTracker {
            get {
                // Lazy creation means the tracker is never null when read; the new tracker is
                // wired to HandleObjectStateChanging right away.
                if ((this._changeTracker == null)) {
                    this._changeTracker = new ObjectChangeTracker();
                    this._changeTracker.ObjectStateChanging += this.HandleObjectStateChanging;
                }
                return this._changeTracker;
            }
            set {
                // Replacing the tracker unsubscribes from the old one first, so a discarded
                // tracker no longer triggers this row; assigning null is allowed, and the next
                // read creates a fresh tracker.
                if ((this._changeTracker != null)) {
                    this._changeTracker.ObjectStateChanging -= this.HandleObjectStateChanging;
                }
                this._changeTracker = value;
                if ((this._changeTracker != null)) {
                    this._changeTracker.ObjectStateChanging += this.HandleObjectStateChanging;
                }
            }
        }

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) {
            // Only a move to Deleted acts: dropping the Ter link removes this row from that Ter's
            // collection through the Ter setter.
            if ((e.NewState == ObjectState.Deleted)) {
                this.ClearNavigationProperties();
            }
        }

        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod; while set, FixupTer
        /// and the ter_id check leave links as the serializer builds them.
        /// </summary>
        protected bool IsDeserializing {
            get;
            private set;
        }

        /// <summary>
        /// Runs before any data member is set, so the setters called by the serializer see
        /// IsDeserializing true.
        /// </summary>
        [OnDeserializingAttribute()]
        public void OnDeserializingMethod(StreamingContext context) {
            this.IsDeserializing = true;
        }

        [OnDeserializedAttribute()]
        public void OnDeserializedMethod(StreamingContext context) {
            // The flag is cleared before tracking is enabled; from here on key changes are guarded
            // and original values are recorded.
            this.IsDeserializing = false;
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Called on deletion; setting Ter to null runs the full fixup, including recording the old
        /// Ter as original value when tracking is enabled.
        /// </summary>
        protected virtual void ClearNavigationProperties() {
            this.Ter = null;
        }

        private void FixupTer(Ter previousValue) {
            // During deserialization the serializer restores both sides of the link itself, so
            // fixing them here would add duplicates or rewrite ter_id.
            if (this.IsDeserializing) {
                return;
            }
            if ((previousValue != null)) {
                // The Contains check avoids an error path when the row was already taken out of
                // the old collection.
                if (previousValue.avia_nalres_temp.Contains(this)) {
                    previousValue.avia_nalres_temp.Remove(this);
                }
            }
            if ((this.Ter != null)) {
                // The Contains check prevents a duplicate entry when the collection side has
                // already added this row.
                if ((this.Ter.avia_nalres_temp.Contains(this) == false)) {
                    this.Ter.avia_nalres_temp.Add(this);
                }
                // The ter_id setter sees Ter.id equal to the new value, so its mismatch check
                // doesn't null Ter again; it records the old id and marks the row Modified.
                this.ter_id = this.Ter.id;
            }
            if (this.ChangeTracker.ChangeTrackingEnabled) {
                // Reverting bookkeeping: moving from A to B records A; moving back to A finds A
                // stored as original, so the entry is removed instead of recording B.
                if ((this.ChangeTracker.OriginalValues.ContainsKey("Ter")
                            && (ReferenceEquals(this.ChangeTracker.OriginalValues["Ter"], this.Ter) == true))) {
                    this.ChangeTracker.OriginalValues.Remove("Ter");
                }
                else {
                    this.ChangeTracker.RecordOriginalValue("Ter", previousValue);
                }
                // A newly attached Ter that isn't tracked yet has tracking started, so changes on
                // both sides of the link are recorded together.
                if (((this.Ter != null) 
                            && (this.Ter.ChangeTracker.ChangeTrackingEnabled == false))) {
                    this.Ter.StartTracking();
                }
            }
        }
    }

    /// <summary>
    /// Same self-tracking pattern as avia_nalres_temp but with no navigation property and no
    /// KnownType, so there is no fixup and no original-value recording in the setters.
    /// </summary>
    [DataContract(IsReference=true)]
    public class avia_settings : IObjectWithChangeTracker, INotifyPropertyChanged {
        private string _id;
        private string _name;
        private decimal? _hour;
        private decimal? _min;
        private decimal? _day;
        private decimal? _month;
        private decimal? _year;
        /// <summary>
        /// Nullable, so null, true and false are three separate values; null to false counts as a
        /// change.
        /// </summary>
        private bool? _block;

        [DataMember]
        public string id {
            get {
                return this._id;
            }
            set {
                if ((this._id != value)) {
                    // Same key guard: with tracking enabled, a changed id throws unless the row is
                    // Added.
                    if ((this.ChangeTracker.ChangeTrackingEnabled && (this.ChangeTracker.State != ObjectState.Added))) {
                        throw new InvalidOperationException("The property \'id\' is part of the object\'s key and cannot be changed. Changes to ke" +
                                "y properties can only be made when the object is not being tracked or is in th" +
                                "e Added state.");
                    }
                    this._id = value;
                    this.OnPropertyChanged("id");
                }
            }
        }

        [DataMember]
        public string name {
            get {
                return this._name;
            }
            set {
                if ((this._name != value)) {
                    this._name = value;
                    this.OnPropertyChanged("name");
                }
            }
        }

        [DataMember]
        public decimal? hour {
            get {
                return this._hour;
            }
            set {
                if ((this._hour != value)) {
                    this._hour = value;
                    this.OnPropertyChanged("hour");
                }
            }
        }

        [DataMember]
        public decimal? min {
            get {
                return this._min;
            }
            set {
                if ((this._min != value)) {
                    this._min = value;
                    this.OnPropertyChanged("min");
                }
            }
        }

        [DataMember]
        public decimal? day {
            get {
                return this._day;
            }
            set {
                if ((this._day != value)) {
                    this._day = value;
                    this.OnPropertyChanged("day");
                }
            }
        }

        [DataMember]
        public decimal? month {
            get {
                return this._month;
            }
            set {
                if ((this._month != value)) {
                    this._month = value;
                    this.OnPropertyChanged("month");
                }
            }
        }

        [DataMember]
        public decimal? year {
            get {
                return this._year;
            }
            set {
                if ((this._year != value)) {
                    this._year = value;
                    this.OnPropertyChanged("year");
                }
            }
        }

        [DataMember]
        public bool? block {
            get {
                return this._block;
            }
            set {
                if ((this._block != value)) {
                    this._block = value;
                    this.OnPropertyChanged("block");
                }
            }
        }

        /// <summary>
        /// Same state rule: Added and Deleted are kept, and any other state becomes Modified before
        /// PropertyChanged is raised.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName) {
            if (((this.ChangeTracker.State != ObjectState.Added) 
                        && (this.ChangeTracker.State != ObjectState.Deleted))) {
                this.ChangeTracker.State = ObjectState.Modified;
            }
            if ((this._propertyChanged != null)) {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// No setter in this class calls this method, since the class has no navigation properties.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) {
            if ((this._propertyChanged != null)) {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private event PropertyChangedEventHandler _propertyChanged;

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged {
            add {
                this._propertyChanged += value;
            }
            remove {
                this._propertyChanged -= value;
            }
        }

        private ObjectChangeTracker _changeTracker;

        [DataMember()]
        public ObjectChangeTracker ChangeTracker {
            get {
                // Lazy creation with immediate subscription, so the tracker is never null when
                // read.
                if ((this._changeTracker == null)) {
                    this._changeTracker = new ObjectChangeTracker();
                    this._changeTracker.ObjectStateChanging += this.HandleObjectStateChanging;
                }
                return this._changeTracker;
            }
            set {
                // The handler moves with the tracker; after setting null, the next read builds and
                // subscribes a new tracker.
                if ((this._changeTracker != null)) {
                    this._changeTracker.ObjectStateChanging -= this.HandleObjectStateChanging;
                }
                this._changeTracker = value;
                if ((this._changeTracker != null)) {
                    this._changeTracker.ObjectStateChanging += this.HandleObjectStateChanging;
                }
            }
        }

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) {
            // Deletion calls ClearNavigationProperties, which is empty in this class.
            if ((e.NewState == ObjectState.Deleted)) {
                this.ClearNavigationProperties();
            }
        }

        protected bool IsDeserializing {
            get;
            private set;
        }

        [OnDeserializingAttribute()]
        public void OnDeserializingMethod(StreamingContext context) {
            // Set before members are filled so the flag covers every setter the serializer calls.
            this.IsDeserializing = true;
        }

        [OnDeserializedAttribute()]
        public void OnDeserializedMethod(StreamingContext context) {
            // Tracking starts only after all members are restored, so the restored values don't
            // mark the row Modified and the id guard applies from here on.
            this.IsDeserializing = false;
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Empty because the class has no links to clear; it is virtual, so a subclass can add its
        /// own clearing.
        /// </summary>
        protected virtual void ClearNavigationProperties() {
        }
    }
}
