/*
 * Keeps one record of scalar values and string keys, most keys paired with a navigation reference
 * to a related object, and keeps each pair in step while an ObjectChangeTracker records changes.
 * Scalar and key setters act only on a real change and call OnPropertyChanged, which marks the
 * object Modified unless it is Added or Deleted. Key setters also record the old key and drop a
 * reference whose id no longer matches. Navigation setters pass the old reference to a Fixup
 * method that moves this object between related back-collections, copies the related id into the
 * key and records the previous reference. Deserialization suppresses fixups until
 * OnDeserializedMethod enables tracking.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// IsReference=true makes the serializer write each object once and refer back to it
    /// afterwards. That lets the cycles built by the fixups below round-trip without endless
    /// recursion and arrive as shared instances. For example, this record points to a Les1 whose
    /// Avia_23 list holds this record again. The KnownType list names the types that can appear in
    /// that graph so the serializer can resolve them when reading.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Avia_23))]
    [KnownType(typeof(Les1))]
    [KnownType(typeof(Lesnichestva))]
    [KnownType(typeof(Pokrov1))]
    [KnownType(typeof(Poroda1))]
    [KnownType(typeof(Prich1))]
    [KnownType(typeof(Prinad1))]
    [KnownType(typeof(Spob1))]
    [KnownType(typeof(Ter1))]
    [KnownType(typeof(Tip1))]
    [KnownType(typeof(Zem1))]
    [KnownType(typeof(Zona1))]
    [KnownType(typeof(TklStage))]
    [KnownType(typeof(Sr1))]
    public class Avia_23 : IObjectWithChangeTracker, INotifyPropertyChanged
    {
    #region Primitive Properties
    
        /// <summary>
        /// Plain scalar with no paired reference. String inequality is ordinal, so assigning an
        /// identical string, even a different instance, does nothing. Any difference in case or
        /// spacing counts as a change and reaches OnPropertyChanged, which can move the tracker
        /// from Unchanged to Modified.
        /// </summary>
        [DataMember]
        public string Bzo
        {
            get { return _bzo; }
            set
            {
                if (_bzo != value)
                {
                    _bzo = value;
                    OnPropertyChanged("Bzo");
                }
            }
        }
        private string _bzo;
    
        /// <summary>
        /// Nullable comparison is lifted: going from null to false is a change and raises an event.
        /// Null to null or true to true is skipped, so clearing an already empty flag leaves the
        /// tracker state alone.
        /// </summary>
        [DataMember]
        public System.Nullable<bool> lBzo
        {
            get { return _lBzo; }
            set
            {
                if (_lBzo != value)
                {
                    _lBzo = value;
                    OnPropertyChanged("lBzo");
                }
            }
        }
        private System.Nullable<bool> _lBzo;
    
        /// <summary>
        /// Unlike the *_id strings further down, this string has no navigation partner. Its setter
        /// neither calls RecordOriginalValue nor clears any reference; only OnPropertyChanged runs.
        /// </summary>
        [DataMember]
        public string Okpo
        {
            get { return _okpo; }
            set
            {
                if (_okpo != value)
                {
                    _okpo = value;
                    OnPropertyChanged("Okpo");
                }
            }
        }
        private string _okpo;
    
        /// <summary>
        /// Foreign-key string paired with Prinad1. Worked case, key "A" in sync with Prinad1.id
        /// "A", new value "B": the old key is recorded and Prinad1 is set to null. FixupPrinad1
        /// then removes this record from the old Prinad1.Avia_23 and, since Prinad1 is now null,
        /// assigns null to this same property. That nested call records "A" again, stores null and
        /// raises PropertyChanged. Control then returns here, stores "B" and raises PropertyChanged
        /// a second time, ending with key "B" and no reference.
        /// </summary>
        [DataMember]
        public string Prinad_id
        {
            get { return _prinad_id; }
            set
            {
                if (_prinad_id != value)
                {
                    // Runs before the reference can be cleared, so the tracker is handed the key
                    // as it stood before this assignment. The nested call triggered by clearing
                    // hands over that same old value.
                    ChangeTracker.RecordOriginalValue("Prinad_id", _prinad_id);
                    // While the serializer is filling members, both the key and the reference come
                    // from the stream. Skipping the check keeps a key read before or after the
                    // reference from discarding it.
                    if (!IsDeserializing)
                    {
                        // A loaded reference whose id differs from the new key is stale and is
                        // dropped. When the ids match, as when FixupPrinad1 copies Prinad1.id into
                        // this property, the reference survives, so the fixup can write the key
                        // without undoing itself.
                        if (Prinad1 != null && Prinad1.id != value)
                        {
                            Prinad1 = null;
                        }
                    }
                    // Stored after the possible nested assignment of null, so the caller's value
                    // is the one that remains.
                    _prinad_id = value;
                    OnPropertyChanged("Prinad_id");
                }
            }
        }
        private string _prinad_id;
    
        /// <summary>
        /// Same key pattern as Prinad_id, paired with Zona1. Outside deserialization, a value
        /// differing from Zona1.id clears Zona1, and FixupZona1 writes Zona1.id back here when a
        /// Zona1 is assigned.
        /// </summary>
        [DataMember]
        public string Zona_id
        {
            get { return _zona_id; }
            set
            {
                if (_zona_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Zona_id", _zona_id);
                    if (!IsDeserializing)
                    {
                        if (Zona1 != null && Zona1.id != value)
                        {
                            Zona1 = null;
                        }
                    }
                    _zona_id = value;
                    OnPropertyChanged("Zona_id");
                }
            }
        }
        private string _zona_id;
    
        /// <summary>
        /// Decimal comparison ignores scale, so replacing 1.0 with 1.00 is not a change and raises
        /// nothing. The stored value then keeps the scale of 1.0.
        /// </summary>
        [DataMember]
        public System.Nullable<decimal> Region
        {
            get { return _region; }
            set
            {
                if (_region != value)
                {
                    _region = value;
                    OnPropertyChanged("Region");
                }
            }
        }
        private System.Nullable<decimal> _region;
    
        /// <summary>
        /// Like the other decimal scalars, this value is stored exactly as given. Nothing in this
        /// class derives one number from another or checks one against another, so any such
        /// relation is up to callers.
        /// </summary>
        [DataMember]
        public System.Nullable<decimal> nTk
        {
            get { return _nTk; }
            set
            {
                if (_nTk != value)
                {
                    _nTk = value;
                    OnPropertyChanged("nTk");
                }
            }
        }
        private System.Nullable<decimal> _nTk;
    
        [DataMember]
        public System.Nullable<decimal> nNp
        {
            get { return _nNp; }
            set
            {
                if (_nNp != value)
                {
                    _nNp = value;
                    OnPropertyChanged("nNp");
                }
            }
        }
        private System.Nullable<decimal> _nNp;
    
        /// <summary>
        /// DateTime equality compares ticks only. A value with the same ticks but a different Kind
        /// (Utc versus Local) is therefore treated as unchanged, and the stored Kind stays as
        /// before.
        /// </summary>
        [DataMember]
        public System.Nullable<System.DateTime> dDateOb
        {
            get { return _dDateOb; }
            set
            {
                if (_dDateOb != value)
                {
                    _dDateOb = value;
                    OnPropertyChanged("dDateOb");
                }
            }
        }
        private System.Nullable<System.DateTime> _dDateOb;
    
        /// <summary>
        /// Key for Spob1, following the Prinad_id sequence: record, check against Spob1.id, store,
        /// announce. FixupSpob1 writes Spob1.id here when a reference is assigned.
        /// </summary>
        [DataMember]
        public string Spob_id
        {
            get { return _spob_id; }
            set
            {
                if (_spob_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Spob_id", _spob_id);
                    if (!IsDeserializing)
                    {
                        if (Spob1 != null && Spob1.id != value)
                        {
                            Spob1 = null;
                        }
                    }
                    _spob_id = value;
                    OnPropertyChanged("Spob_id");
                }
            }
        }
        private string _spob_id;
    
        [DataMember]
        public System.Nullable<decimal> nPlob
        {
            get { return _nPlob; }
            set
            {
                if (_nPlob != value)
                {
                    _nPlob = value;
                    OnPropertyChanged("nPlob");
                }
            }
        }
        private System.Nullable<decimal> _nPlob;
    
        [DataMember]
        public System.Nullable<decimal> nVeter
        {
            get { return _nVeter; }
            set
            {
                if (_nVeter != value)
                {
                    _nVeter = value;
                    OnPropertyChanged("nVeter");
                }
            }
        }
        private System.Nullable<decimal> _nVeter;
    
        [DataMember]
        public System.Nullable<decimal> nKpoOb
        {
            get { return _nKpoOb; }
            set
            {
                if (_nKpoOb != value)
                {
                    _nKpoOb = value;
                    OnPropertyChanged("nKpoOb");
                }
            }
        }
        private System.Nullable<decimal> _nKpoOb;
    
        /// <summary>
        /// Key for Prich1. Writing the value already held does nothing, so FixupPrich1 writing back
        /// Prich1.id causes no extra events. Writing a different id drops Prich1 and, through the
        /// fixup, removes this record from Prich1.Avia_23.
        /// </summary>
        [DataMember]
        public string Prich_id
        {
            get { return _prich_id; }
            set
            {
                if (_prich_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Prich_id", _prich_id);
                    if (!IsDeserializing)
                    {
                        if (Prich1 != null && Prich1.id != value)
                        {
                            Prich1 = null;
                        }
                    }
                    _prich_id = value;
                    OnPropertyChanged("Prich_id");
                }
            }
        }
        private string _prich_id;
    
        [DataMember]
        public System.Nullable<decimal> nRastNp
        {
            get { return _nRastNp; }
            set
            {
                if (_nRastNp != value)
                {
                    _nRastNp = value;
                    OnPropertyChanged("nRastNp");
                }
            }
        }
        private System.Nullable<decimal> _nRastNp;
    
        [DataMember]
        public System.Nullable<decimal> nRastMv
        {
            get { return _nRastMv; }
            set
            {
                if (_nRastMv != value)
                {
                    _nRastMv = value;
                    OnPropertyChanged("nRastMv");
                }
            }
        }
        private System.Nullable<decimal> _nRastMv;
    
        [DataMember]
        public System.Nullable<decimal> nRastPt
        {
            get { return _nRastPt; }
            set
            {
                if (_nRastPt != value)
                {
                    _nRastPt = value;
                    OnPropertyChanged("nRastPt");
                }
            }
        }
        private System.Nullable<decimal> _nRastPt;
    
        /// <summary>
        /// Key for Poroda1. Assigning null while Poroda1 is loaded drops Poroda1, because null
        /// differs from any non-null Poroda1.id; if Poroda1.id is itself null the reference stays.
        /// </summary>
        [DataMember]
        public string Poroda_id
        {
            get { return _poroda_id; }
            set
            {
                if (_poroda_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Poroda_id", _poroda_id);
                    if (!IsDeserializing)
                    {
                        if (Poroda1 != null && Poroda1.id != value)
                        {
                            Poroda1 = null;
                        }
                    }
                    _poroda_id = value;
                    OnPropertyChanged("Poroda_id");
                }
            }
        }
        private string _poroda_id;
    
        /// <summary>
        /// Key for Pokrov1, same sequence as the other keys. Because of the IsDeserializing guard,
        /// a Pokrov1 read from the stream is kept even if this key, read separately, holds another
        /// id.
        /// </summary>
        [DataMember]
        public string Pokrov_id
        {
            get { return _pokrov_id; }
            set
            {
                if (_pokrov_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Pokrov_id", _pokrov_id);
                    if (!IsDeserializing)
                    {
                        if (Pokrov1 != null && Pokrov1.id != value)
                        {
                            Pokrov1 = null;
                        }
                    }
                    _pokrov_id = value;
                    OnPropertyChanged("Pokrov_id");
                }
            }
        }
        private string _pokrov_id;
    
        /// <summary>
        /// Key for the Les1 reference, whose name does not match this key's. FixupLes1 writes
        /// Les1.id here, and a value that differs from Les1.id clears Les1.
        /// </summary>
        [DataMember]
        public string Katles_id
        {
            get { return _katles_id; }
            set
            {
                if (_katles_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Katles_id", _katles_id);
                    if (!IsDeserializing)
                    {
                        if (Les1 != null && Les1.id != value)
                        {
                            Les1 = null;
                        }
                    }
                    _katles_id = value;
                    OnPropertyChanged("Katles_id");
                }
            }
        }
        private string _katles_id;
    
        /// <summary>
        /// Key for the Zem1 reference, paired the same way. FixupZem1 writes Zem1.id here, and a
        /// differing value clears Zem1 and so removes this record from Zem1.Avia_23.
        /// </summary>
        [DataMember]
        public string Katzem_id
        {
            get { return _katzem_id; }
            set
            {
                if (_katzem_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Katzem_id", _katzem_id);
                    if (!IsDeserializing)
                    {
                        if (Zem1 != null && Zem1.id != value)
                        {
                            Zem1 = null;
                        }
                    }
                    _katzem_id = value;
                    OnPropertyChanged("Katzem_id");
                }
            }
        }
        private string _katzem_id;
    
        [DataMember]
        public System.Nullable<System.DateTime> dDateSv
        {
            get { return _dDateSv; }
            set
            {
                if (_dDateSv != value)
                {
                    _dDateSv = value;
                    OnPropertyChanged("dDateSv");
                }
            }
        }
        private System.Nullable<System.DateTime> _dDateSv;
    
        [DataMember]
        public System.Nullable<System.DateTime> dDateNt
        {
            get { return _dDateNt; }
            set
            {
                if (_dDateNt != value)
                {
                    _dDateNt = value;
                    OnPropertyChanged("dDateNt");
                }
            }
        }
        private System.Nullable<System.DateTime> _dDateNt;
    
        [DataMember]
        public System.Nullable<decimal> nPrki
        {
            get { return _nPrki; }
            set
            {
                if (_nPrki != value)
                {
                    _nPrki = value;
                    OnPropertyChanged("nPrki");
                }
            }
        }
        private System.Nullable<decimal> _nPrki;
    
        [DataMember]
        public System.Nullable<decimal> nSpuski
        {
            get { return _nSpuski; }
            set
            {
                if (_nSpuski != value)
                {
                    _nSpuski = value;
                    OnPropertyChanged("nSpuski");
                }
            }
        }
        private System.Nullable<decimal> _nSpuski;
    
        [DataMember]
        public System.Nullable<decimal> nAps
        {
            get { return _nAps; }
            set
            {
                if (_nAps != value)
                {
                    _nAps = value;
                    OnPropertyChanged("nAps");
                }
            }
        }
        private System.Nullable<decimal> _nAps;
    
        [DataMember]
        public System.Nullable<decimal> nLoh
        {
            get { return _nLoh; }
            set
            {
                if (_nLoh != value)
                {
                    _nLoh = value;
                    OnPropertyChanged("nLoh");
                }
            }
        }
        private System.Nullable<decimal> _nLoh;
    
        [DataMember]
        public System.Nullable<decimal> nNas
        {
            get { return _nNas; }
            set
            {
                if (_nNas != value)
                {
                    _nNas = value;
                    OnPropertyChanged("nNas");
                }
            }
        }
        private System.Nullable<decimal> _nNas;
    
        [DataMember]
        public System.Nullable<decimal> nGruz
        {
            get { return _nGruz; }
            set
            {
                if (_nGruz != value)
                {
                    _nGruz = value;
                    OnPropertyChanged("nGruz");
                }
            }
        }
        private System.Nullable<decimal> _nGruz;
    
        [DataMember]
        public System.Nullable<System.DateTime> dDateLok
        {
            get { return _dDateLok; }
            set
            {
                if (_dDateLok != value)
                {
                    _dDateLok = value;
                    OnPropertyChanged("dDateLok");
                }
            }
        }
        private System.Nullable<System.DateTime> _dDateLok;
    
        [DataMember]
        public System.Nullable<System.DateTime> dDateLik
        {
            get { return _dDateLik; }
            set
            {
                if (_dDateLik != value)
                {
                    _dDateLik = value;
                    OnPropertyChanged("dDateLik");
                }
            }
        }
        private System.Nullable<System.DateTime> _dDateLik;
    
        [DataMember]
        public System.Nullable<decimal> nKpoLik
        {
            get { return _nKpoLik; }
            set
            {
                if (_nKpoLik != value)
                {
                    _nKpoLik = value;
                    OnPropertyChanged("nKpoLik");
                }
            }
        }
        private System.Nullable<decimal> _nKpoLik;
    
        [DataMember]
        public System.Nullable<decimal> nPlLes
        {
            get { return _nPlLes; }
            set
            {
                if (_nPlLes != value)
                {
                    _nPlLes = value;
                    OnPropertyChanged("nPlLes");
                }
            }
        }
        private System.Nullable<decimal> _nPlLes;
    
        [DataMember]
        public System.Nullable<decimal> nPlVer
        {
            get { return _nPlVer; }
            set
            {
                if (_nPlVer != value)
                {
                    _nPlVer = value;
                    OnPropertyChanged("nPlVer");
                }
            }
        }
        private System.Nullable<decimal> _nPlVer;
    
        [DataMember]
        public System.Nullable<decimal> nPlPod
        {
            get { return _nPlPod; }
            set
            {
                if (_nPlPod != value)
                {
                    _nPlPod = value;
                    OnPropertyChanged("nPlPod");
                }
            }
        }
        private System.Nullable<decimal> _nPlPod;
    
        [DataMember]
        public System.Nullable<decimal> nPlNepokr
        {
            get { return _nPlNepokr; }
            set
            {
                if (_nPlNepokr != value)
                {
                    _nPlNepokr = value;
                    OnPropertyChanged("nPlNepokr");
                }
            }
        }
        private System.Nullable<decimal> _nPlNepokr;
    
        [DataMember]
        public System.Nullable<decimal> nPlNles
        {
            get { return _nPlNles; }
            set
            {
                if (_nPlNles != value)
                {
                    _nPlNles = value;
                    OnPropertyChanged("nPlNles");
                }
            }
        }
        private System.Nullable<decimal> _nPlNles;
    
        /// <summary>
        /// Key for the Tip1 reference, the first of eight Tip1-typed slots; this slot uses the
        /// Avia_23 collection on the related object.
        /// </summary>
        [DataMember]
        public string Tip1_id
        {
            get { return _tip1_id; }
            set
            {
                if (_tip1_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Tip1_id", _tip1_id);
                    if (!IsDeserializing)
                    {
                        if (Tip1 != null && Tip1.id != value)
                        {
                            Tip1 = null;
                        }
                    }
                    _tip1_id = value;
                    OnPropertyChanged("Tip1_id");
                }
            }
        }
        private string _tip1_id;
    
        /// <summary>
        /// This is the key for Tip11, not for a member named Tip2. From here to Tip8_id the key
        /// number runs one ahead of the reference suffix: Tip3_id goes with Tip12 and Tip8_id with
        /// Tip17. Each pair uses its own collection on the Tip1 object, Avia_231 for this one.
        /// </summary>
        [DataMember]
        public string Tip2_id
        {
            get { return _tip2_id; }
            set
            {
                if (_tip2_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Tip2_id", _tip2_id);
                    if (!IsDeserializing)
                    {
                        if (Tip11 != null && Tip11.id != value)
                        {
                            Tip11 = null;
                        }
                    }
                    _tip2_id = value;
                    OnPropertyChanged("Tip2_id");
                }
            }
        }
        private string _tip2_id;
    
        /// <summary>
        /// Key for Tip12, whose Tip1 object lists this record in Avia_232.
        /// </summary>
        [DataMember]
        public string Tip3_id
        {
            get { return _tip3_id; }
            set
            {
                if (_tip3_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Tip3_id", _tip3_id);
                    if (!IsDeserializing)
                    {
                        if (Tip12 != null && Tip12.id != value)
                        {
                            Tip12 = null;
                        }
                    }
                    _tip3_id = value;
                    OnPropertyChanged("Tip3_id");
                }
            }
        }
        private string _tip3_id;
    
        /// <summary>
        /// Key for Tip13 (collection Avia_233). A mismatching value clears only Tip13; other Tip1
        /// slots holding the same instance are untouched.
        /// </summary>
        [DataMember]
        public string Tip4_id
        {
            get { return _tip4_id; }
            set
            {
                if (_tip4_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Tip4_id", _tip4_id);
                    if (!IsDeserializing)
                    {
                        if (Tip13 != null && Tip13.id != value)
                        {
                            Tip13 = null;
                        }
                    }
                    _tip4_id = value;
                    OnPropertyChanged("Tip4_id");
                }
            }
        }
        private string _tip4_id;
    
        /// <summary>
        /// Key for Tip14, whose Tip1 object lists this record in Avia_234.
        /// </summary>
        [DataMember]
        public string Tip5_id
        {
            get { return _tip5_id; }
            set
            {
                if (_tip5_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Tip5_id", _tip5_id);
                    if (!IsDeserializing)
                    {
                        if (Tip14 != null && Tip14.id != value)
                        {
                            Tip14 = null;
                        }
                    }
                    _tip5_id = value;
                    OnPropertyChanged("Tip5_id");
                }
            }
        }
        private string _tip5_id;
    
        /// <summary>
        /// Key for Tip15, whose Tip1 object lists this record in Avia_235.
        /// </summary>
        [DataMember]
        public string Tip6_id
        {
            get { return _tip6_id; }
            set
            {
                if (_tip6_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Tip6_id", _tip6_id);
                    if (!IsDeserializing)
                    {
                        if (Tip15 != null && Tip15.id != value)
                        {
                            Tip15 = null;
                        }
                    }
                    _tip6_id = value;
                    OnPropertyChanged("Tip6_id");
                }
            }
        }
        private string _tip6_id;
    
        /// <summary>
        /// Key for Tip16, whose Tip1 object lists this record in Avia_236.
        /// </summary>
        [DataMember]
        public string Tip7_id
        {
            get { return _tip7_id; }
            set
            {
                if (_tip7_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Tip7_id", _tip7_id);
                    if (!IsDeserializing)
                    {
                        if (Tip16 != null && Tip16.id != value)
                        {
                            Tip16 = null;
                        }
                    }
                    _tip7_id = value;
                    OnPropertyChanged("Tip7_id");
                }
            }
        }
        private string _tip7_id;
    
        /// <summary>
        /// Key for Tip17 (collection Avia_237), the last of the Tip1 slots.
        /// </summary>
        [DataMember]
        public string Tip8_id
        {
            get { return _tip8_id; }
            set
            {
                if (_tip8_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Tip8_id", _tip8_id);
                    if (!IsDeserializing)
                    {
                        if (Tip17 != null && Tip17.id != value)
                        {
                            Tip17 = null;
                        }
                    }
                    _tip8_id = value;
                    OnPropertyChanged("Tip8_id");
                }
            }
        }
        private string _tip8_id;
    
        /// <summary>
        /// Key for the Sr1 reference, the first of eight Sr1-typed slots, using the related
        /// object's Avia_23 collection. The Sr slots mirror the Tip slots one for one.
        /// </summary>
        [DataMember]
        public string Sr1_id
        {
            get { return _sr1_id; }
            set
            {
                if (_sr1_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Sr1_id", _sr1_id);
                    if (!IsDeserializing)
                    {
                        if (Sr1 != null && Sr1.id != value)
                        {
                            Sr1 = null;
                        }
                    }
                    _sr1_id = value;
                    OnPropertyChanged("Sr1_id");
                }
            }
        }
        private string _sr1_id;
    
        /// <summary>
        /// Key for Sr11 (collection Avia_231). As with the Tip keys, Sr2_id through Sr8_id pair
        /// with Sr11 through Sr17.
        /// </summary>
        [DataMember]
        public string Sr2_id
        {
            get { return _sr2_id; }
            set
            {
                if (_sr2_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Sr2_id", _sr2_id);
                    if (!IsDeserializing)
                    {
                        if (Sr11 != null && Sr11.id != value)
                        {
                            Sr11 = null;
                        }
                    }
                    _sr2_id = value;
                    OnPropertyChanged("Sr2_id");
                }
            }
        }
        private string _sr2_id;
    
        /// <summary>
        /// Key for Sr12, whose Sr1 object lists this record in Avia_232.
        /// </summary>
        [DataMember]
        public string Sr3_id
        {
            get { return _sr3_id; }
            set
            {
                if (_sr3_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Sr3_id", _sr3_id);
                    if (!IsDeserializing)
                    {
                        if (Sr12 != null && Sr12.id != value)
                        {
                            Sr12 = null;
                        }
                    }
                    _sr3_id = value;
                    OnPropertyChanged("Sr3_id");
                }
            }
        }
        private string _sr3_id;
    
        /// <summary>
        /// Key for Sr13, whose Sr1 object lists this record in Avia_233.
        /// </summary>
        [DataMember]
        public string Sr4_id
        {
            get { return _sr4_id; }
            set
            {
                if (_sr4_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Sr4_id", _sr4_id);
                    if (!IsDeserializing)
                    {
                        if (Sr13 != null && Sr13.id != value)
                        {
                            Sr13 = null;
                        }
                    }
                    _sr4_id = value;
                    OnPropertyChanged("Sr4_id");
                }
            }
        }
        private string _sr4_id;
    
        /// <summary>
        /// Key for Sr14, whose Sr1 object lists this record in Avia_234.
        /// </summary>
        [DataMember]
        public string Sr5_id
        {
            get { return _sr5_id; }
            set
            {
                if (_sr5_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Sr5_id", _sr5_id);
                    if (!IsDeserializing)
                    {
                        if (Sr14 != null && Sr14.id != value)
                        {
                            Sr14 = null;
                        }
                    }
                    _sr5_id = value;
                    OnPropertyChanged("Sr5_id");
                }
            }
        }
        private string _sr5_id;
    
        /// <summary>
        /// Key for Sr15, whose Sr1 object lists this record in Avia_235.
        /// </summary>
        [DataMember]
        public string Sr6_id
        {
            get { return _sr6_id; }
            set
            {
                if (_sr6_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Sr6_id", _sr6_id);
                    if (!IsDeserializing)
                    {
                        if (Sr15 != null && Sr15.id != value)
                        {
                            Sr15 = null;
                        }
                    }
                    _sr6_id = value;
                    OnPropertyChanged("Sr6_id");
                }
            }
        }
        private string _sr6_id;
    
        /// <summary>
        /// Key for Sr16, whose Sr1 object lists this record in Avia_236.
        /// </summary>
        [DataMember]
        public string Sr7_id
        {
            get { return _sr7_id; }
            set
            {
                if (_sr7_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Sr7_id", _sr7_id);
                    if (!IsDeserializing)
                    {
                        if (Sr16 != null && Sr16.id != value)
                        {
                            Sr16 = null;
                        }
                    }
                    _sr7_id = value;
                    OnPropertyChanged("Sr7_id");
                }
            }
        }
        private string _sr7_id;
    
        /// <summary>
        /// Key for Sr17 (collection Avia_237), the last of the Sr1 slots.
        /// </summary>
        [DataMember]
        public string Sr8_id
        {
            get { return _sr8_id; }
            set
            {
                if (_sr8_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Sr8_id", _sr8_id);
                    if (!IsDeserializing)
                    {
                        if (Sr17 != null && Sr17.id != value)
                        {
                            Sr17 = null;
                        }
                    }
                    _sr8_id = value;
                    OnPropertyChanged("Sr8_id");
                }
            }
        }
        private string _sr8_id;
    
        [DataMember]
        public System.Nullable<System.DateTime> dDateFros
        {
            get { return _dDateFros; }
            set
            {
                if (_dDateFros != value)
                {
                    _dDateFros = value;
                    OnPropertyChanged("dDateFros");
                }
            }
        }
        private System.Nullable<System.DateTime> _dDateFros;
    
        [DataMember]
        public System.Nullable<decimal> nZatrAb
        {
            get { return _nZatrAb; }
            set
            {
                if (_nZatrAb != value)
                {
                    _nZatrAb = value;
                    OnPropertyChanged("nZatrAb");
                }
            }
        }
        private System.Nullable<decimal> _nZatrAb;
    
        [DataMember]
        public System.Nullable<decimal> nArenda
        {
            get { return _nArenda; }
            set
            {
                if (_nArenda != value)
                {
                    _nArenda = value;
                    OnPropertyChanged("nArenda");
                }
            }
        }
        private System.Nullable<decimal> _nArenda;
    
        [DataMember]
        public System.Nullable<decimal> nTushen
        {
            get { return _nTushen; }
            set
            {
                if (_nTushen != value)
                {
                    _nTushen = value;
                    OnPropertyChanged("nTushen");
                }
            }
        }
        private System.Nullable<decimal> _nTushen;
    
        [DataMember]
        public System.Nullable<decimal> nZatrSum
        {
            get { return _nZatrSum; }
            set
            {
                if (_nZatrSum != value)
                {
                    _nZatrSum = value;
                    OnPropertyChanged("nZatrSum");
                }
            }
        }
        private System.Nullable<decimal> _nZatrSum;
    
        [DataMember]
        public System.Nullable<decimal> nAps_Nt
        {
            get { return _nAps_Nt; }
            set
            {
                if (_nAps_Nt != value)
                {
                    _nAps_Nt = value;
                    OnPropertyChanged("nAps_Nt");
                }
            }
        }
        private System.Nullable<decimal> _nAps_Nt;
    
        [DataMember]
        public System.Nullable<decimal> nLoh_Nt
        {
            get { return _nLoh_Nt; }
            set
            {
                if (_nLoh_Nt != value)
                {
                    _nLoh_Nt = value;
                    OnPropertyChanged("nLoh_Nt");
                }
            }
        }
        private System.Nullable<decimal> _nLoh_Nt;
    
        [DataMember]
        public System.Nullable<decimal> nNas_Nt
        {
            get { return _nNas_Nt; }
            set
            {
                if (_nNas_Nt != value)
                {
                    _nNas_Nt = value;
                    OnPropertyChanged("nNas_Nt");
                }
            }
        }
        private System.Nullable<decimal> _nNas_Nt;
    
        [DataMember]
        public System.Nullable<decimal> nGruz_Nt
        {
            get { return _nGruz_Nt; }
            set
            {
                if (_nGruz_Nt != value)
                {
                    _nGruz_Nt = value;
                    OnPropertyChanged("nGruz_Nt");
                }
            }
        }
        private System.Nullable<decimal> _nGruz_Nt;
    
        [DataMember]
        public System.Nullable<decimal> nAps_Vs
        {
            get { return _nAps_Vs; }
            set
            {
                if (_nAps_Vs != value)
                {
                    _nAps_Vs = value;
                    OnPropertyChanged("nAps_Vs");
                }
            }
        }
        private System.Nullable<decimal> _nAps_Vs;
    
        [DataMember]
        public System.Nullable<decimal> nLoh_vs
        {
            get { return _nLoh_vs; }
            set
            {
                if (_nLoh_vs != value)
                {
                    _nLoh_vs = value;
                    OnPropertyChanged("nLoh_vs");
                }
            }
        }
        private System.Nullable<decimal> _nLoh_vs;
    
        [DataMember]
        public System.Nullable<decimal> nNas_vs
        {
            get { return _nNas_vs; }
            set
            {
                if (_nNas_vs != value)
                {
                    _nNas_vs = value;
                    OnPropertyChanged("nNas_vs");
                }
            }
        }
        private System.Nullable<decimal> _nNas_vs;
    
        [DataMember]
        public System.Nullable<decimal> nGruz_vs
        {
            get { return _nGruz_vs; }
            set
            {
                if (_nGruz_vs != value)
                {
                    _nGruz_vs = value;
                    OnPropertyChanged("nGruz_vs");
                }
            }
        }
        private System.Nullable<decimal> _nGruz_vs;
    
        /// <summary>
        /// Key of the record and the only input to Equals and GetHashCode. Unlike the foreign keys,
        /// it records no original value; instead, key changes are refused in tracked states.
        /// Assigning an identical string is a no-op that never throws.
        /// </summary>
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // Throws only when tracking is enabled and the state is not Added. After
                    // deserialization, OnDeserializedMethod enables tracking, so a record in any
                    // other state rejects a new id. An object built in code with tracking still
                    // off accepts one.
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
        /// Key for Ter1, following the same pattern; FixupTer1 writes Ter1.id here, and a differing
        /// value clears Ter1.
        /// </summary>
        [DataMember]
        public string Ter_id
        {
            get { return _ter_id; }
            set
            {
                if (_ter_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Ter_id", _ter_id);
                    if (!IsDeserializing)
                    {
                        if (Ter1 != null && Ter1.id != value)
                        {
                            Ter1 = null;
                        }
                    }
                    _ter_id = value;
                    OnPropertyChanged("Ter_id");
                }
            }
        }
        private string _ter_id;
    
        [DataMember]
        public System.Nullable<System.DateTime> dEdit
        {
            get { return _dEdit; }
            set
            {
                if (_dEdit != value)
                {
                    _dEdit = value;
                    OnPropertyChanged("dEdit");
                }
            }
        }
        private System.Nullable<System.DateTime> _dEdit;
    
        [DataMember]
        public string cEdit
        {
            get { return _cEdit; }
            set
            {
                if (_cEdit != value)
                {
                    _cEdit = value;
                    OnPropertyChanged("cEdit");
                }
            }
        }
        private string _cEdit;
    
        [DataMember]
        public System.Nullable<bool> lAct
        {
            get { return _lAct; }
            set
            {
                if (_lAct != value)
                {
                    _lAct = value;
                    OnPropertyChanged("lAct");
                }
            }
        }
        private System.Nullable<bool> _lAct;
    
        /// <summary>
        /// Double comparison makes NaN unequal to itself. Assigning NaN while NaN is stored
        /// therefore counts as a change every time and raises PropertyChanged again.
        /// </summary>
        [DataMember]
        public System.Nullable<double> fShirota
        {
            get { return _fShirota; }
            set
            {
                if (_fShirota != value)
                {
                    _fShirota = value;
                    OnPropertyChanged("fShirota");
                }
            }
        }
        private System.Nullable<double> _fShirota;
    
        /// <summary>
        /// Same double rules as fShirota; the value is stored as given with no range check.
        /// </summary>
        [DataMember]
        public System.Nullable<double> fDolgota
        {
            get { return _fDolgota; }
            set
            {
                if (_fDolgota != value)
                {
                    _fDolgota = value;
                    OnPropertyChanged("fDolgota");
                }
            }
        }
        private System.Nullable<double> _fDolgota;
    
        /// <summary>
        /// Key for the Lesnichestva reference. FixupLesnichestva writes Lesnichestva.id here, and
        /// outside deserialization a differing value clears Lesnichestva.
        /// </summary>
        [DataMember]
        public string lesn
        {
            get { return _lesn; }
            set
            {
                if (_lesn != value)
                {
                    ChangeTracker.RecordOriginalValue("lesn", _lesn);
                    if (!IsDeserializing)
                    {
                        if (Lesnichestva != null && Lesnichestva.id != value)
                        {
                            Lesnichestva = null;
                        }
                    }
                    _lesn = value;
                    OnPropertyChanged("lesn");
                }
            }
        }
        private string _lesn;
    
        [DataMember]
        public System.Nullable<decimal> nNKrup
        {
            get { return _nNKrup; }
            set
            {
                if (_nNKrup != value)
                {
                    _nNKrup = value;
                    OnPropertyChanged("nNKrup");
                }
            }
        }
        private System.Nullable<decimal> _nNKrup;
    
        [DataMember]
        public System.Nullable<decimal> nPlLes_ar
        {
            get { return _nPlLes_ar; }
            set
            {
                if (_nPlLes_ar != value)
                {
                    _nPlLes_ar = value;
                    OnPropertyChanged("nPlLes_ar");
                }
            }
        }
        private System.Nullable<decimal> _nPlLes_ar;
    
        [DataMember]
        public System.Nullable<decimal> nPlVer_ar
        {
            get { return _nPlVer_ar; }
            set
            {
                if (_nPlVer_ar != value)
                {
                    _nPlVer_ar = value;
                    OnPropertyChanged("nPlVer_ar");
                }
            }
        }
        private System.Nullable<decimal> _nPlVer_ar;
    
        [DataMember]
        public System.Nullable<decimal> nPlPod_ar
        {
            get { return _nPlPod_ar; }
            set
            {
                if (_nPlPod_ar != value)
                {
                    _nPlPod_ar = value;
                    OnPropertyChanged("nPlPod_ar");
                }
            }
        }
        private System.Nullable<decimal> _nPlPod_ar;
    
        [DataMember]
        public System.Nullable<decimal> nPlNepokr_ar
        {
            get { return _nPlNepokr_ar; }
            set
            {
                if (_nPlNepokr_ar != value)
                {
                    _nPlNepokr_ar = value;
                    OnPropertyChanged("nPlNepokr_ar");
                }
            }
        }
        private System.Nullable<decimal> _nPlNepokr_ar;
    
        [DataMember]
        public System.Nullable<decimal> nPlNles_ar
        {
            get { return _nPlNles_ar; }
            set
            {
                if (_nPlNles_ar != value)
                {
                    _nPlNles_ar = value;
                    OnPropertyChanged("nPlNles_ar");
                }
            }
        }
        private System.Nullable<decimal> _nPlNles_ar;
    
        [DataMember]
        public System.Nullable<decimal> PlpokZas
        {
            get { return _plpokZas; }
            set
            {
                if (_plpokZas != value)
                {
                    _plpokZas = value;
                    OnPropertyChanged("PlpokZas");
                }
            }
        }
        private System.Nullable<decimal> _plpokZas;
    
        [DataMember]
        public System.Nullable<decimal> PlpokExpl
        {
            get { return _plpokExpl; }
            set
            {
                if (_plpokExpl != value)
                {
                    _plpokExpl = value;
                    OnPropertyChanged("PlpokExpl");
                }
            }
        }
        private System.Nullable<decimal> _plpokExpl;
    
        [DataMember]
        public System.Nullable<decimal> PlpokRez
        {
            get { return _plpokRez; }
            set
            {
                if (_plpokRez != value)
                {
                    _plpokRez = value;
                    OnPropertyChanged("PlpokRez");
                }
            }
        }
        private System.Nullable<decimal> _plpokRez;

    #endregion
    
        /// <summary>
        /// Two Avia_23 objects are equal when both carry the same non-null id, even as distinct
        /// instances. A copy with id "X" equals the original with id "X".
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as Avia_23;
            // Falls back to base equality, which is reference identity because the class derives
            // directly from object. This happens when other is not an Avia_23, while this object
            // is mid-deserialization, or when this id is null.
            if (other == null || IsDeserializing || id == null)
            {
                return base.Equals(obj);
            }
            // Ordinal string comparison; this id is non-null here, so an other whose id is null
            // compares false.
            return id.Equals(other.id);
        }
    
        /// <summary>
        /// Kept consistent with Equals: equal non-null ids give equal hashes, and a null id uses
        /// the identity hash, matching the identity fallback there. The hash follows id, so a
        /// record should keep its id while it is a key in a hash-based set or dictionary.
        /// </summary>
        public override int GetHashCode()
        {
            if (id == null)
            {
                return base.GetHashCode();
            }
            return id.GetHashCode();
        }
    
    #region Navigation Properties
    
        /// <summary>
        /// Reference whose key is Katles_id. The setter compares by reference, so assigning a
        /// different instance that has the same id still counts as a change and runs FixupLes1.
        /// </summary>
        [DataMember]
        public Les1 Les1
        {
            get { return _les1; }
            set
            {
                if (!ReferenceEquals(_les1, value))
                {
                    // The new value is stored before FixupLes1 runs, so the fixup reads it through
                    // Les1 and receives only the old one as previousValue.
                    var previousValue = _les1;
                    _les1 = value;
                    FixupLes1(previousValue);
                    // Only the event is raised here; the Modified state comes from the Katles_id
                    // write inside the fixup.
                    OnNavigationPropertyChanged("Les1");
                }
            }
        }
        private Les1 _les1;
    
        /// <summary>
        /// Reference paired with the lesn key. Assigning it moves this record from the old
        /// Lesnichestva.Avia_23 to the new one and writes the new id into lesn.
        /// </summary>
        [DataMember]
        public Lesnichestva Lesnichestva
        {
            get { return _lesnichestva; }
            set
            {
                if (!ReferenceEquals(_lesnichestva, value))
                {
                    var previousValue = _lesnichestva;
                    _lesnichestva = value;
                    FixupLesnichestva(previousValue);
                    OnNavigationPropertyChanged("Lesnichestva");
                }
            }
        }
        private Lesnichestva _lesnichestva;
    
        /// <summary>
        /// Reference paired with Pokrov_id. Setting null removes this record from the old
        /// Pokrov1.Avia_23 and, through FixupPokrov1, sets Pokrov_id to null.
        /// </summary>
        [DataMember]
        public Pokrov1 Pokrov1
        {
            get { return _pokrov1; }
            set
            {
                if (!ReferenceEquals(_pokrov1, value))
                {
                    var previousValue = _pokrov1;
                    _pokrov1 = value;
                    FixupPokrov1(previousValue);
                    OnNavigationPropertyChanged("Pokrov1");
                }
            }
        }
        private Pokrov1 _pokrov1;
    
        /// <summary>
        /// Reference paired with Poroda_id, maintained by FixupPoroda1 through the related object's
        /// Avia_23 collection.
        /// </summary>
        [DataMember]
        public Poroda1 Poroda1
        {
            get { return _poroda1; }
            set
            {
                if (!ReferenceEquals(_poroda1, value))
                {
                    var previousValue = _poroda1;
                    _poroda1 = value;
                    FixupPoroda1(previousValue);
                    OnNavigationPropertyChanged("Poroda1");
                }
            }
        }
        private Poroda1 _poroda1;
    
        /// <summary>
        /// Reference paired with Prich_id. The ReferenceEquals check ignores assigning the same
        /// instance twice, so neither the event nor the fixup repeats.
        /// </summary>
        [DataMember]
        public Prich1 Prich1
        {
            get { return _prich1; }
            set
            {
                if (!ReferenceEquals(_prich1, value))
                {
                    var previousValue = _prich1;
                    _prich1 = value;
                    FixupPrich1(previousValue);
                    OnNavigationPropertyChanged("Prich1");
                }
            }
        }
        private Prich1 _prich1;
    
        /// <summary>
        /// Reference paired with Prinad_id. Assigning it copies Prinad1.id into Prinad_id, and the
        /// Prinad_id setter clears the reference again if a different key is written later.
        /// </summary>
        [DataMember]
        public Prinad1 Prinad1
        {
            get { return _prinad1; }
            set
            {
                if (!ReferenceEquals(_prinad1, value))
                {
                    var previousValue = _prinad1;
                    _prinad1 = value;
                    FixupPrinad1(previousValue);
                    OnNavigationPropertyChanged("Prinad1");
                }
            }
        }
        private Prinad1 _prinad1;
    
        /// <summary>
        /// Reference paired with Spob_id, kept in step by FixupSpob1.
        /// </summary>
        [DataMember]
        public Spob1 Spob1
        {
            get { return _spob1; }
            set
            {
                if (!ReferenceEquals(_spob1, value))
                {
                    var previousValue = _spob1;
                    _spob1 = value;
                    FixupSpob1(previousValue);
                    OnNavigationPropertyChanged("Spob1");
                }
            }
        }
        private Spob1 _spob1;
    
        /// <summary>
        /// Reference paired with Ter_id, kept in step by FixupTer1.
        /// </summary>
        [DataMember]
        public Ter1 Ter1
        {
            get { return _ter1; }
            set
            {
                if (!ReferenceEquals(_ter1, value))
                {
                    var previousValue = _ter1;
                    _ter1 = value;
                    FixupTer1(previousValue);
                    OnNavigationPropertyChanged("Ter1");
                }
            }
        }
        private Ter1 _ter1;
    
        /// <summary>
        /// First Tip1-typed reference, stored through Tip1_id and listed in the related object's
        /// Avia_23.
        /// </summary>
        [DataMember]
        public Tip1 Tip1
        {
            get { return _tip1; }
            set
            {
                if (!ReferenceEquals(_tip1, value))
                {
                    var previousValue = _tip1;
                    _tip1 = value;
                    FixupTip1(previousValue);
                    OnNavigationPropertyChanged("Tip1");
                }
            }
        }
        private Tip1 _tip1;
    
        /// <summary>
        /// Second Tip1-typed reference, stored through Tip2_id and listed in Avia_231. One Tip1
        /// instance may sit in several of these slots, each adding this record to its own
        /// collection. The same instance can therefore hold it in Avia_23 and Avia_231 at once.
        /// </summary>
        [DataMember]
        public Tip1 Tip11
        {
            get { return _tip11; }
            set
            {
                if (!ReferenceEquals(_tip11, value))
                {
                    var previousValue = _tip11;
                    _tip11 = value;
                    FixupTip11(previousValue);
                    OnNavigationPropertyChanged("Tip11");
                }
            }
        }
        private Tip1 _tip11;
    
        /// <summary>
        /// Third Tip1-typed slot: key Tip3_id, collection Avia_232.
        /// </summary>
        [DataMember]
        public Tip1 Tip12
        {
            get { return _tip12; }
            set
            {
                if (!ReferenceEquals(_tip12, value))
                {
                    var previousValue = _tip12;
                    _tip12 = value;
                    FixupTip12(previousValue);
                    OnNavigationPropertyChanged("Tip12");
                }
            }
        }
        private Tip1 _tip12;
    
        /// <summary>
        /// Fourth Tip1-typed slot: key Tip4_id, collection Avia_233.
        /// </summary>
        [DataMember]
        public Tip1 Tip13
        {
            get { return _tip13; }
            set
            {
                if (!ReferenceEquals(_tip13, value))
                {
                    var previousValue = _tip13;
                    _tip13 = value;
                    FixupTip13(previousValue);
                    OnNavigationPropertyChanged("Tip13");
                }
            }
        }
        private Tip1 _tip13;
    
        /// <summary>
        /// Fifth Tip1-typed slot: key Tip5_id, collection Avia_234.
        /// </summary>
        [DataMember]
        public Tip1 Tip14
        {
            get { return _tip14; }
            set
            {
                if (!ReferenceEquals(_tip14, value))
                {
                    var previousValue = _tip14;
                    _tip14 = value;
                    FixupTip14(previousValue);
                    OnNavigationPropertyChanged("Tip14");
                }
            }
        }
        private Tip1 _tip14;
    
        /// <summary>
        /// Sixth Tip1-typed slot: key Tip6_id, collection Avia_235.
        /// </summary>
        [DataMember]
        public Tip1 Tip15
        {
            get { return _tip15; }
            set
            {
                if (!ReferenceEquals(_tip15, value))
                {
                    var previousValue = _tip15;
                    _tip15 = value;
                    FixupTip15(previousValue);
                    OnNavigationPropertyChanged("Tip15");
                }
            }
        }
        private Tip1 _tip15;
    
        /// <summary>
        /// Seventh Tip1-typed slot: key Tip7_id, collection Avia_236.
        /// </summary>
        [DataMember]
        public Tip1 Tip16
        {
            get { return _tip16; }
            set
            {
                if (!ReferenceEquals(_tip16, value))
                {
                    var previousValue = _tip16;
                    _tip16 = value;
                    FixupTip16(previousValue);
                    OnNavigationPropertyChanged("Tip16");
                }
            }
        }
        private Tip1 _tip16;
    
        /// <summary>
        /// Eighth Tip1-typed slot: key Tip8_id, collection Avia_237.
        /// </summary>
        [DataMember]
        public Tip1 Tip17
        {
            get { return _tip17; }
            set
            {
                if (!ReferenceEquals(_tip17, value))
                {
                    var previousValue = _tip17;
                    _tip17 = value;
                    FixupTip17(previousValue);
                    OnNavigationPropertyChanged("Tip17");
                }
            }
        }
        private Tip1 _tip17;
    
        /// <summary>
        /// Reference paired with Katzem_id; FixupZem1 writes Zem1.id there or clears it when Zem1
        /// becomes null.
        /// </summary>
        [DataMember]
        public Zem1 Zem1
        {
            get { return _zem1; }
            set
            {
                if (!ReferenceEquals(_zem1, value))
                {
                    var previousValue = _zem1;
                    _zem1 = value;
                    FixupZem1(previousValue);
                    OnNavigationPropertyChanged("Zem1");
                }
            }
        }
        private Zem1 _zem1;
    
        /// <summary>
        /// Reference paired with Zona_id, kept in step by FixupZona1.
        /// </summary>
        [DataMember]
        public Zona1 Zona1
        {
            get { return _zona1; }
            set
            {
                if (!ReferenceEquals(_zona1, value))
                {
                    var previousValue = _zona1;
                    _zona1 = value;
                    FixupZona1(previousValue);
                    OnNavigationPropertyChanged("Zona1");
                }
            }
        }
        private Zona1 _zona1;
    
        /// <summary>
        /// Many-to-many link with no key field. Each TklStage item also holds this record in its
        /// own Avia_23 collection, and FixupTklStage maintains that on every change to this
        /// collection.
        /// </summary>
        [DataMember]
        public TrackableCollection<TklStage> TklStage
        {
            get
            {
                // Created on first read and wired to FixupTklStage before it is returned. Reading
                // never yields null, and items added through the getter always pass through the
                // fixup.
                if (_tklStage == null)
                {
                    _tklStage = new TrackableCollection<TklStage>();
                    _tklStage.CollectionChanged += FixupTklStage;
                }
                return _tklStage;
            }
            set
            {
                if (!ReferenceEquals(_tklStage, value))
                {
                    // The whole collection may be replaced only while tracking is off, such as
                    // before OnDeserializedMethod enables it. Afterwards it must be edited in
                    // place.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    // Unhooks the old collection, so later edits to it no longer touch this record
                    // or its tracker.
                    if (_tklStage != null)
                    {
                        _tklStage.CollectionChanged -= FixupTklStage;
                    }
                    _tklStage = value;
                    // A null value is accepted; the next read through the getter then creates a
                    // fresh, empty collection and hooks it.
                    if (_tklStage != null)
                    {
                        _tklStage.CollectionChanged += FixupTklStage;
                    }
                    // Raised without touching the tracker state; membership changes are recorded
                    // item by item in FixupTklStage instead.
                    OnNavigationPropertyChanged("TklStage");
                }
            }
        }
        private TrackableCollection<TklStage> _tklStage;
    
        /// <summary>
        /// First Sr1-typed reference, stored through Sr1_id and listed in the related object's
        /// Avia_23.
        /// </summary>
        [DataMember]
        public Sr1 Sr1
        {
            get { return _sr1; }
            set
            {
                if (!ReferenceEquals(_sr1, value))
                {
                    var previousValue = _sr1;
                    _sr1 = value;
                    FixupSr1(previousValue);
                    OnNavigationPropertyChanged("Sr1");
                }
            }
        }
        private Sr1 _sr1;
    
        /// <summary>
        /// Second Sr1-typed slot: key Sr2_id, collection Avia_231. A single Sr1 instance may fill
        /// several slots, each with its own entry.
        /// </summary>
        [DataMember]
        public Sr1 Sr11
        {
            get { return _sr11; }
            set
            {
                if (!ReferenceEquals(_sr11, value))
                {
                    var previousValue = _sr11;
                    _sr11 = value;
                    FixupSr11(previousValue);
                    OnNavigationPropertyChanged("Sr11");
                }
            }
        }
        private Sr1 _sr11;
    
        /// <summary>
        /// Third Sr1-typed slot: key Sr3_id, collection Avia_232.
        /// </summary>
        [DataMember]
        public Sr1 Sr12
        {
            get { return _sr12; }
            set
            {
                if (!ReferenceEquals(_sr12, value))
                {
                    var previousValue = _sr12;
                    _sr12 = value;
                    FixupSr12(previousValue);
                    OnNavigationPropertyChanged("Sr12");
                }
            }
        }
        private Sr1 _sr12;
    
        /// <summary>
        /// Fourth Sr1-typed slot: key Sr4_id, collection Avia_233.
        /// </summary>
        [DataMember]
        public Sr1 Sr13
        {
            get { return _sr13; }
            set
            {
                if (!ReferenceEquals(_sr13, value))
                {
                    var previousValue = _sr13;
                    _sr13 = value;
                    FixupSr13(previousValue);
                    OnNavigationPropertyChanged("Sr13");
                }
            }
        }
        private Sr1 _sr13;
    
        /// <summary>
        /// Fifth Sr1-typed slot: key Sr5_id, collection Avia_234.
        /// </summary>
        [DataMember]
        public Sr1 Sr14
        {
            get { return _sr14; }
            set
            {
                if (!ReferenceEquals(_sr14, value))
                {
                    var previousValue = _sr14;
                    _sr14 = value;
                    FixupSr14(previousValue);
                    OnNavigationPropertyChanged("Sr14");
                }
            }
        }
        private Sr1 _sr14;
    
        /// <summary>
        /// Sixth Sr1-typed slot: key Sr6_id, collection Avia_235.
        /// </summary>
        [DataMember]
        public Sr1 Sr15
        {
            get { return _sr15; }
            set
            {
                if (!ReferenceEquals(_sr15, value))
                {
                    var previousValue = _sr15;
                    _sr15 = value;
                    FixupSr15(previousValue);
                    OnNavigationPropertyChanged("Sr15");
                }
            }
        }
        private Sr1 _sr15;
    
        /// <summary>
        /// Seventh Sr1-typed slot: key Sr7_id, collection Avia_236.
        /// </summary>
        [DataMember]
        public Sr1 Sr16
        {
            get { return _sr16; }
            set
            {
                if (!ReferenceEquals(_sr16, value))
                {
                    var previousValue = _sr16;
                    _sr16 = value;
                    FixupSr16(previousValue);
                    OnNavigationPropertyChanged("Sr16");
                }
            }
        }
        private Sr1 _sr16;
    
        /// <summary>
        /// Eighth Sr1-typed slot: key Sr8_id, collection Avia_237.
        /// </summary>
        [DataMember]
        public Sr1 Sr17
        {
            get { return _sr17; }
            set
            {
                if (!ReferenceEquals(_sr17, value))
                {
                    var previousValue = _sr17;
                    _sr17 = value;
                    FixupSr17(previousValue);
                    OnNavigationPropertyChanged("Sr17");
                }
            }
        }
        private Sr1 _sr17;

    #endregion
    
        #region ChangeTracking
    
        /// <summary>
        /// Shared by all scalar and key setters. Any state other than Added or Deleted becomes
        /// Modified, e.g. an Unchanged record whose nTk goes from 5 to 6. An Added record stays
        /// Added and a Deleted record stays Deleted. The state is written even when tracking is
        /// off, since ChangeTrackingEnabled is not checked here. The event is raised last, so
        /// handlers see both the new value and the new state.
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
        /// Used by the navigation and collection setters. It raises the event only and leaves State
        /// alone; for single references, the key write inside the fixup already goes through
        /// OnPropertyChanged.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Explicit interface implementation over a private event, so callers subscribe through
        /// INotifyPropertyChanged. Handlers are not data members, so a deserialized copy starts
        /// with none attached.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Backing store for ChangeTracker. It stays null until first read or assignment, and
        /// whichever tracker it holds is the one HandleObjectStateChanging listens to.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// A data member, so the tracker's state and recorded values travel with the record when it
        /// is serialized. The serializer assigns it through the setter below, which hooks the
        /// handler to the incoming tracker.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created lazily, so any setter that touches ChangeTracker works on an object
                // built in code; the handler is attached at creation.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Unhooks the old tracker so its later state changes no longer clear this record's
                // references. A null value is accepted, and the getter makes a fresh tracker on
                // next access.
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
        /// When the tracker moves to Deleted, every reference is cleared and TklStage is emptied.
        /// Through the fixups this removes the record from the related collections and nulls each
        /// foreign key. Other state changes are ignored.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod. Key setters, Equals
        /// and every Fixup method check it so they stand aside while members are being filled.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// Runs before the serializer sets any member, so every setter call made while reading sees
        /// the flag.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Runs once all members are set. Fixups and stale-reference checks resume, and tracking is
        /// switched on. From here on, id changes throw unless the record is Added, and TklStage can
        /// no longer be replaced.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each assignment runs through the property setter and its fixup. This record leaves every
        /// related collection, and the matching key (Katles_id, lesn, Tip2_id and the rest) becomes
        /// null. Each key setter finds its reference already null and clears nothing further.
        /// References that are already null are skipped by the setters' reference check.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Les1 = null;
            Lesnichestva = null;
            Pokrov1 = null;
            Poroda1 = null;
            Prich1 = null;
            Prinad1 = null;
            Spob1 = null;
            Ter1 = null;
            Tip1 = null;
            Tip11 = null;
            Tip12 = null;
            Tip13 = null;
            Tip14 = null;
            Tip15 = null;
            Tip16 = null;
            Tip17 = null;
            Zem1 = null;
            Zona1 = null;
            // Emptied in place rather than replaced, because the TklStage setter throws while
            // tracking is enabled; the change notification still reaches FixupTklStage.
            TklStage.Clear();
            Sr1 = null;
            Sr11 = null;
            Sr12 = null;
            Sr13 = null;
            Sr14 = null;
            Sr15 = null;
            Sr16 = null;
            Sr17 = null;
        }

        #endregion
    
        #region Association Fixup
    
        /// <summary>
        /// Brings everything else in line after the Les1 field has changed: unlinks from
        /// previousValue.Avia_23, links into the new Les1.Avia_23, copies or clears Katles_id, and
        /// updates the tracker. Worked case, moving from A (id "1") to B (id "2"): this record
        /// leaves A.Avia_23, joins B.Avia_23, and Katles_id becomes "2", marking the record
        /// Modified. With tracking on, A is handed over as the original Les1. The Les1 setter is
        /// its caller, passing only previousValue.
        /// </summary>
        private void FixupLes1(Les1 previousValue, bool skipKeys = false)
        {
            // During deserialization the collections and the key come from the stream. Adding,
            // removing or rewriting the key here would change members that are still being read.
            if (IsDeserializing)
            {
                return;
            }
            
            // The Contains check leaves alone a previous Les1 that no longer lists this record.
            if (previousValue != null && previousValue.Avia_23.Contains(this))
            {
                previousValue.Avia_23.Remove(this);
            }
    
            if (Les1 != null)
            {
                // Adding only when absent keeps this record listed at most once per Les1 through
                // this reference, even when the Les1 side has already added it.
                if (!Les1.Avia_23.Contains(this))
                {
                    Les1.Avia_23.Add(this);
                }
                // Goes through the Katles_id setter, which records the old key, finds Les1.id
                // equal so Les1 is kept, and raises PropertyChanged.
                Katles_id = Les1.id;
            }
            else if (!skipKeys)
            {
                // With Les1 null, the key is cleared unless skipKeys is true. The setter passes
                // the default false, so dropping the reference always empties Katles_id.
                Katles_id = null;
            }
    
            // Reference changes are recorded only while tracking is on, which after
            // deserialization means from OnDeserializedMethod onward.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the tracker already holds an original Les1 equal to the new one, the change
                // has been undone and the entry is removed; otherwise the old reference is handed
                // over. Example: A to B hands over A; going back from B to A finds A stored and
                // removes it, leaving no pending Les1 change.
                if (ChangeTracker.OriginalValues.ContainsKey("Les1")
                    && (ChangeTracker.OriginalValues["Les1"] == Les1))
                {
                    ChangeTracker.OriginalValues.Remove("Les1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Les1", previousValue);
                }
                // A related object joining a tracked record is asked to start tracking too, so its
                // own later changes are seen.
                if (Les1 != null && !Les1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Les1.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupLes1 for the Lesnichestva reference. The record moves between the old
        /// and new Lesnichestva.Avia_23 lists, and lesn receives Lesnichestva.id or null. The
        /// tracker stores the previous reference under "Lesnichestva", or drops that entry when the
        /// original comes back.
        /// </summary>
        private void FixupLesnichestva(Lesnichestva previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (previousValue != null && previousValue.Avia_23.Contains(this))
            {
                previousValue.Avia_23.Remove(this);
            }
    
            if (Lesnichestva != null)
            {
                if (!Lesnichestva.Avia_23.Contains(this))
                {
                    Lesnichestva.Avia_23.Add(this);
                }
                lesn = Lesnichestva.id;
            }
            else if (!skipKeys)
            {
                lesn = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Lesnichestva")
                    && (ChangeTracker.OriginalValues["Lesnichestva"] == Lesnichestva))
                {
                    ChangeTracker.OriginalValues.Remove("Lesnichestva");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Lesnichestva", previousValue);
                }
                if (Lesnichestva != null && !Lesnichestva.ChangeTracker.ChangeTrackingEnabled)
                {
                    Lesnichestva.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Fixup for Pokrov1. Moving from one Pokrov1 to another unlinks and relinks through
        /// Avia_23 and sets Pokrov_id to the new id. The previous Pokrov1 is handed to the tracker
        /// under "Pokrov1" while tracking is on.
        /// </summary>
        private void FixupPokrov1(Pokrov1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (previousValue != null && previousValue.Avia_23.Contains(this))
            {
                previousValue.Avia_23.Remove(this);
            }
    
            if (Pokrov1 != null)
            {
                if (!Pokrov1.Avia_23.Contains(this))
                {
                    Pokrov1.Avia_23.Add(this);
                }
                Pokrov_id = Pokrov1.id;
            }
            else if (!skipKeys)
            {
                Pokrov_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Pokrov1")
                    && (ChangeTracker.OriginalValues["Pokrov1"] == Pokrov1))
                {
                    ChangeTracker.OriginalValues.Remove("Pokrov1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Pokrov1", previousValue);
                }
                if (Pokrov1 != null && !Pokrov1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Pokrov1.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Fixup for Poroda1 and its key Poroda_id. Setting null drops this record from the old
        /// Poroda1.Avia_23 and writes null to Poroda_id, which raises PropertyChanged and marks the
        /// record Modified.
        /// </summary>
        private void FixupPoroda1(Poroda1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (previousValue != null && previousValue.Avia_23.Contains(this))
            {
                previousValue.Avia_23.Remove(this);
            }
    
            if (Poroda1 != null)
            {
                if (!Poroda1.Avia_23.Contains(this))
                {
                    Poroda1.Avia_23.Add(this);
                }
                Poroda_id = Poroda1.id;
            }
            else if (!skipKeys)
            {
                Poroda_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Poroda1")
                    && (ChangeTracker.OriginalValues["Poroda1"] == Poroda1))
                {
                    ChangeTracker.OriginalValues.Remove("Poroda1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Poroda1", previousValue);
                }
                if (Poroda1 != null && !Poroda1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Poroda1.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Fixup for Prich1 and its key Prich_id, following the FixupLes1 steps; a newly attached
        /// Prich1 that is not tracking is asked to start.
        /// </summary>
        private void FixupPrich1(Prich1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (previousValue != null && previousValue.Avia_23.Contains(this))
            {
                previousValue.Avia_23.Remove(this);
            }
    
            if (Prich1 != null)
            {
                if (!Prich1.Avia_23.Contains(this))
                {
                    Prich1.Avia_23.Add(this);
                }
                Prich_id = Prich1.id;
            }
            else if (!skipKeys)
            {
                Prich_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Prich1")
                    && (ChangeTracker.OriginalValues["Prich1"] == Prich1))
                {
                    ChangeTracker.OriginalValues.Remove("Prich1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prich1", previousValue);
                }
                if (Prich1 != null && !Prich1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Prich1.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Fixup for Prinad1. This is the method the Prinad_id setter re-enters when it clears a
        /// stale reference: with Prinad1 null, it nulls Prinad_id before the outer setter stores
        /// the caller's key.
        /// </summary>
        private void FixupPrinad1(Prinad1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (previousValue != null && previousValue.Avia_23.Contains(this))
            {
                previousValue.Avia_23.Remove(this);
            }
    
            if (Prinad1 != null)
            {
                if (!Prinad1.Avia_23.Contains(this))
                {
                    Prinad1.Avia_23.Add(this);
                }
                Prinad_id = Prinad1.id;
            }
            else if (!skipKeys)
            {
                Prinad_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad1")
                    && (ChangeTracker.OriginalValues["Prinad1"] == Prinad1))
                {
                    ChangeTracker.OriginalValues.Remove("Prinad1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prinad1", previousValue);
                }
                if (Prinad1 != null && !Prinad1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Prinad1.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Fixup for Spob1 and its key Spob_id. Assigning back the original Spob1 removes the
        /// tracker's "Spob1" entry instead of recording a change.
        /// </summary>
        private void FixupSpob1(Spob1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (previousValue != null && previousValue.Avia_23.Contains(this))
            {
                previousValue.Avia_23.Remove(this);
            }
    
            if (Spob1 != null)
            {
                if (!Spob1.Avia_23.Contains(this))
                {
                    Spob1.Avia_23.Add(this);
                }
                Spob_id = Spob1.id;
            }
            else if (!skipKeys)
            {
                Spob_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Spob1")
                    && (ChangeTracker.OriginalValues["Spob1"] == Spob1))
                {
                    ChangeTracker.OriginalValues.Remove("Spob1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Spob1", previousValue);
                }
                if (Spob1 != null && !Spob1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Spob1.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Fixup for Ter1 and its key Ter_id, using Ter1's Avia_23 collection and the tracker name
        /// "Ter1".
        /// </summary>
        private void FixupTer1(Ter1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (previousValue != null && previousValue.Avia_23.Contains(this))
            {
                previousValue.Avia_23.Remove(this);
            }
    
            if (Ter1 != null)
            {
                if (!Ter1.Avia_23.Contains(this))
                {
                    Ter1.Avia_23.Add(this);
                }
                Ter_id = Ter1.id;
            }
            else if (!skipKeys)
            {
                Ter_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                    && (ChangeTracker.OriginalValues["Ter1"] == Ter1))
                {
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
                if (Ter1 != null && !Ter1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter1.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Fixup for the first Tip1 slot, keyed by Tip1_id and linked through Avia_23. The other
        /// seven Tip1 slots each use their own collection, so changing this slot never alters their
        /// links.
        /// </summary>
        private void FixupTip1(Tip1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (previousValue != null && previousValue.Avia_23.Contains(this))
            {
                previousValue.Avia_23.Remove(this);
            }
    
            if (Tip1 != null)
            {
                if (!Tip1.Avia_23.Contains(this))
                {
                    Tip1.Avia_23.Add(this);
                }
                Tip1_id = Tip1.id;
            }
            else if (!skipKeys)
            {
                Tip1_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Tip1")
                    && (ChangeTracker.OriginalValues["Tip1"] == Tip1))
                {
                    ChangeTracker.OriginalValues.Remove("Tip1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Tip1", previousValue);
                }
                if (Tip1 != null && !Tip1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Tip1.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Fixup for the second Tip1 slot, working like FixupTip1 but with the Avia_231 collection
        /// and the Tip2_id key. Assigning instance T here adds this record to T.Avia_231 even when
        /// T.Avia_23 already holds it through Tip1. The tracker entry is named "Tip11".
        /// </summary>
        private void FixupTip11(Tip1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            // Uses Avia_231 so that unlinking this slot leaves the Avia_23 link owned by the Tip1
            // slot in place.
            if (previousValue != null && previousValue.Avia_231.Contains(this))
            {
                previousValue.Avia_231.Remove(this);
            }
    
            if (Tip11 != null)
            {
                if (!Tip11.Avia_231.Contains(this))
                {
                    Tip11.Avia_231.Add(this);
                }
                Tip2_id = Tip11.id;
            }
            else if (!skipKeys)
            {
                Tip2_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Tip11")
                    && (ChangeTracker.OriginalValues["Tip11"] == Tip11))
                {
                    ChangeTracker.OriginalValues.Remove("Tip11");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Tip11", previousValue);
                }
                if (Tip11 != null && !Tip11.ChangeTracker.ChangeTrackingEnabled)
                {
                    Tip11.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Fixup for the third Tip1 slot: collection Avia_232, key Tip3_id, tracker name "Tip12".
        /// </summary>
        private void FixupTip12(Tip1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (previousValue != null && previousValue.Avia_232.Contains(this))
            {
                previousValue.Avia_232.Remove(this);
            }
    
            if (Tip12 != null)
            {
                if (!Tip12.Avia_232.Contains(this))
                {
                    Tip12.Avia_232.Add(this);
                }
                Tip3_id = Tip12.id;
            }
            else if (!skipKeys)
            {
                Tip3_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Tip12")
                    && (ChangeTracker.OriginalValues["Tip12"] == Tip12))
                {
                    ChangeTracker.OriginalValues.Remove("Tip12");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Tip12", previousValue);
                }
                if (Tip12 != null && !Tip12.ChangeTracker.ChangeTrackingEnabled)
                {
                    Tip12.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Fixup for the fourth Tip1 slot: collection Avia_233, key Tip4_id, tracker name "Tip13".
        /// </summary>
        private void FixupTip13(Tip1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (previousValue != null && previousValue.Avia_233.Contains(this))
            {
                previousValue.Avia_233.Remove(this);
            }
    
            if (Tip13 != null)
            {
                if (!Tip13.Avia_233.Contains(this))
                {
                    Tip13.Avia_233.Add(this);
                }
                Tip4_id = Tip13.id;
            }
            else if (!skipKeys)
            {
                Tip4_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Tip13")
                    && (ChangeTracker.OriginalValues["Tip13"] == Tip13))
                {
                    ChangeTracker.OriginalValues.Remove("Tip13");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Tip13", previousValue);
                }
                if (Tip13 != null && !Tip13.ChangeTracker.ChangeTrackingEnabled)
                {
                    Tip13.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Fixup for the fifth Tip1 slot: collection Avia_234, key Tip5_id, tracker name "Tip14".
        /// </summary>
        private void FixupTip14(Tip1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (previousValue != null && previousValue.Avia_234.Contains(this))
            {
                previousValue.Avia_234.Remove(this);
            }
    
            if (Tip14 != null)
            {
                if (!Tip14.Avia_234.Contains(this))
                {
                    Tip14.Avia_234.Add(this);
                }
                Tip5_id = Tip14.id;
            }
            else if (!skipKeys)
            {
                Tip5_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Tip14")
                    && (ChangeTracker.OriginalValues["Tip14"] == Tip14))
                {
                    ChangeTracker.OriginalValues.Remove("Tip14");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Tip14", previousValue);
                }
                if (Tip14 != null && !Tip14.ChangeTracker.ChangeTrackingEnabled)
                {
                    Tip14.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Fixup for the sixth Tip1 slot: collection Avia_235, key Tip6_id, tracker name "Tip15".
        /// </summary>
        private void FixupTip15(Tip1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (previousValue != null && previousValue.Avia_235.Contains(this))
            {
                previousValue.Avia_235.Remove(this);
            }
    
            if (Tip15 != null)
            {
                if (!Tip15.Avia_235.Contains(this))
                {
                    Tip15.Avia_235.Add(this);
                }
                Tip6_id = Tip15.id;
            }
            else if (!skipKeys)
            {
                Tip6_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Tip15")
                    && (ChangeTracker.OriginalValues["Tip15"] == Tip15))
                {
                    ChangeTracker.OriginalValues.Remove("Tip15");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Tip15", previousValue);
                }
                if (Tip15 != null && !Tip15.ChangeTracker.ChangeTrackingEnabled)
                {
                    Tip15.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Fixup for the seventh Tip1 slot: collection Avia_236, key Tip7_id, tracker name "Tip16".
        /// </summary>
        private void FixupTip16(Tip1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (previousValue != null && previousValue.Avia_236.Contains(this))
            {
                previousValue.Avia_236.Remove(this);
            }
    
            if (Tip16 != null)
            {
                if (!Tip16.Avia_236.Contains(this))
                {
                    Tip16.Avia_236.Add(this);
                }
                Tip7_id = Tip16.id;
            }
            else if (!skipKeys)
            {
                Tip7_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Tip16")
                    && (ChangeTracker.OriginalValues["Tip16"] == Tip16))
                {
                    ChangeTracker.OriginalValues.Remove("Tip16");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Tip16", previousValue);
                }
                if (Tip16 != null && !Tip16.ChangeTracker.ChangeTrackingEnabled)
                {
                    Tip16.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Fixup for the last Tip1 slot: collection Avia_237, key Tip8_id, tracker name "Tip17".
        /// </summary>
        private void FixupTip17(Tip1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (previousValue != null && previousValue.Avia_237.Contains(this))
            {
                previousValue.Avia_237.Remove(this);
            }
    
            if (Tip17 != null)
            {
                if (!Tip17.Avia_237.Contains(this))
                {
                    Tip17.Avia_237.Add(this);
                }
                Tip8_id = Tip17.id;
            }
            else if (!skipKeys)
            {
                Tip8_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Tip17")
                    && (ChangeTracker.OriginalValues["Tip17"] == Tip17))
                {
                    ChangeTracker.OriginalValues.Remove("Tip17");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Tip17", previousValue);
                }
                if (Tip17 != null && !Tip17.ChangeTracker.ChangeTrackingEnabled)
                {
                    Tip17.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Fixup for Zem1, whose key is Katzem_id. Assigning a Zem1 with id "7" lists this record
        /// in its Avia_23 and sets Katzem_id to "7". Clearing it removes the listing and nulls
        /// Katzem_id.
        /// </summary>
        private void FixupZem1(Zem1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (previousValue != null && previousValue.Avia_23.Contains(this))
            {
                previousValue.Avia_23.Remove(this);
            }
    
            if (Zem1 != null)
            {
                if (!Zem1.Avia_23.Contains(this))
                {
                    Zem1.Avia_23.Add(this);
                }
                Katzem_id = Zem1.id;
            }
            else if (!skipKeys)
            {
                Katzem_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Zem1")
                    && (ChangeTracker.OriginalValues["Zem1"] == Zem1))
                {
                    ChangeTracker.OriginalValues.Remove("Zem1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Zem1", previousValue);
                }
                if (Zem1 != null && !Zem1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Zem1.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Fixup for Zona1 and its key Zona_id, following the same unlink, link, key and tracker
        /// steps as FixupLes1.
        /// </summary>
        private void FixupZona1(Zona1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (previousValue != null && previousValue.Avia_23.Contains(this))
            {
                previousValue.Avia_23.Remove(this);
            }
    
            if (Zona1 != null)
            {
                if (!Zona1.Avia_23.Contains(this))
                {
                    Zona1.Avia_23.Add(this);
                }
                Zona_id = Zona1.id;
            }
            else if (!skipKeys)
            {
                Zona_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Zona1")
                    && (ChangeTracker.OriginalValues["Zona1"] == Zona1))
                {
                    ChangeTracker.OriginalValues.Remove("Zona1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Zona1", previousValue);
                }
                if (Zona1 != null && !Zona1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Zona1.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Fixup for the first Sr1 slot, keyed by Sr1_id and linked through Avia_23; the remaining
        /// Sr1 slots use Avia_231 to Avia_237.
        /// </summary>
        private void FixupSr1(Sr1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (previousValue != null && previousValue.Avia_23.Contains(this))
            {
                previousValue.Avia_23.Remove(this);
            }
    
            if (Sr1 != null)
            {
                if (!Sr1.Avia_23.Contains(this))
                {
                    Sr1.Avia_23.Add(this);
                }
                Sr1_id = Sr1.id;
            }
            else if (!skipKeys)
            {
                Sr1_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sr1")
                    && (ChangeTracker.OriginalValues["Sr1"] == Sr1))
                {
                    ChangeTracker.OriginalValues.Remove("Sr1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sr1", previousValue);
                }
                if (Sr1 != null && !Sr1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sr1.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Fixup for the second Sr1 slot: collection Avia_231, key Sr2_id, tracker name "Sr11". The
        /// Sr1 instance may also hold this record through other slots.
        /// </summary>
        private void FixupSr11(Sr1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (previousValue != null && previousValue.Avia_231.Contains(this))
            {
                previousValue.Avia_231.Remove(this);
            }
    
            if (Sr11 != null)
            {
                if (!Sr11.Avia_231.Contains(this))
                {
                    Sr11.Avia_231.Add(this);
                }
                Sr2_id = Sr11.id;
            }
            else if (!skipKeys)
            {
                Sr2_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sr11")
                    && (ChangeTracker.OriginalValues["Sr11"] == Sr11))
                {
                    ChangeTracker.OriginalValues.Remove("Sr11");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sr11", previousValue);
                }
                if (Sr11 != null && !Sr11.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sr11.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Fixup for the third Sr1 slot: collection Avia_232, key Sr3_id, tracker name "Sr12".
        /// </summary>
        private void FixupSr12(Sr1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (previousValue != null && previousValue.Avia_232.Contains(this))
            {
                previousValue.Avia_232.Remove(this);
            }
    
            if (Sr12 != null)
            {
                if (!Sr12.Avia_232.Contains(this))
                {
                    Sr12.Avia_232.Add(this);
                }
                Sr3_id = Sr12.id;
            }
            else if (!skipKeys)
            {
                Sr3_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sr12")
                    && (ChangeTracker.OriginalValues["Sr12"] == Sr12))
                {
                    ChangeTracker.OriginalValues.Remove("Sr12");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sr12", previousValue);
                }
                if (Sr12 != null && !Sr12.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sr12.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Fixup for the fourth Sr1 slot: collection Avia_233, key Sr4_id, tracker name "Sr13".
        /// </summary>
        private void FixupSr13(Sr1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (previousValue != null && previousValue.Avia_233.Contains(this))
            {
                previousValue.Avia_233.Remove(this);
            }
    
            if (Sr13 != null)
            {
                if (!Sr13.Avia_233.Contains(this))
                {
                    Sr13.Avia_233.Add(this);
                }
                Sr4_id = Sr13.id;
            }
            else if (!skipKeys)
            {
                Sr4_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sr13")
                    && (ChangeTracker.OriginalValues["Sr13"] == Sr13))
                {
                    ChangeTracker.OriginalValues.Remove("Sr13");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sr13", previousValue);
                }
                if (Sr13 != null && !Sr13.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sr13.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Fixup for the fifth Sr1 slot: collection Avia_234, key Sr5_id, tracker name "Sr14".
        /// </summary>
        private void FixupSr14(Sr1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (previousValue != null && previousValue.Avia_234.Contains(this))
            {
                previousValue.Avia_234.Remove(this);
            }
    
            if (Sr14 != null)
            {
                if (!Sr14.Avia_234.Contains(this))
                {
                    Sr14.Avia_234.Add(this);
                }
                Sr5_id = Sr14.id;
            }
            else if (!skipKeys)
            {
                Sr5_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sr14")
                    && (ChangeTracker.OriginalValues["Sr14"] == Sr14))
                {
                    ChangeTracker.OriginalValues.Remove("Sr14");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sr14", previousValue);
                }
                if (Sr14 != null && !Sr14.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sr14.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Fixup for the sixth Sr1 slot: collection Avia_235, key Sr6_id, tracker name "Sr15".
        /// </summary>
        private void FixupSr15(Sr1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (previousValue != null && previousValue.Avia_235.Contains(this))
            {
                previousValue.Avia_235.Remove(this);
            }
    
            if (Sr15 != null)
            {
                if (!Sr15.Avia_235.Contains(this))
                {
                    Sr15.Avia_235.Add(this);
                }
                Sr6_id = Sr15.id;
            }
            else if (!skipKeys)
            {
                Sr6_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sr15")
                    && (ChangeTracker.OriginalValues["Sr15"] == Sr15))
                {
                    ChangeTracker.OriginalValues.Remove("Sr15");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sr15", previousValue);
                }
                if (Sr15 != null && !Sr15.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sr15.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Fixup for the seventh Sr1 slot: collection Avia_236, key Sr7_id, tracker name "Sr16".
        /// </summary>
        private void FixupSr16(Sr1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (previousValue != null && previousValue.Avia_236.Contains(this))
            {
                previousValue.Avia_236.Remove(this);
            }
    
            if (Sr16 != null)
            {
                if (!Sr16.Avia_236.Contains(this))
                {
                    Sr16.Avia_236.Add(this);
                }
                Sr7_id = Sr16.id;
            }
            else if (!skipKeys)
            {
                Sr7_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sr16")
                    && (ChangeTracker.OriginalValues["Sr16"] == Sr16))
                {
                    ChangeTracker.OriginalValues.Remove("Sr16");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sr16", previousValue);
                }
                if (Sr16 != null && !Sr16.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sr16.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Fixup for the last Sr1 slot: collection Avia_237, key Sr8_id, tracker name "Sr17".
        /// </summary>
        private void FixupSr17(Sr1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (previousValue != null && previousValue.Avia_237.Contains(this))
            {
                previousValue.Avia_237.Remove(this);
            }
    
            if (Sr17 != null)
            {
                if (!Sr17.Avia_237.Contains(this))
                {
                    Sr17.Avia_237.Add(this);
                }
                Sr8_id = Sr17.id;
            }
            else if (!skipKeys)
            {
                Sr8_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sr17")
                    && (ChangeTracker.OriginalValues["Sr17"] == Sr17))
                {
                    ChangeTracker.OriginalValues.Remove("Sr17");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sr17", previousValue);
                }
                if (Sr17 != null && !Sr17.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sr17.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Runs on every change to the TklStage collection and mirrors it on the other side. Each
        /// added stage gets this record in its Avia_23, each removed stage loses it, and the
        /// tracker is told about both. A Replace carries both lists, so the new stage is linked and
        /// the replaced one unlinked in one pass; a Reset carries neither, so nothing is linked or
        /// unlinked.
        /// </summary>
        private void FixupTklStage(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Move only reorders items, so membership on both sides is unchanged and nothing is
            // recorded. During deserialization both sides come from the stream.
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (TklStage item in e.NewItems)
                {
                    // Checked first, so a stage that already lists this record does not get a
                    // second entry.
                    if (!item.Avia_23.Contains(this))
                    {
                        item.Avia_23.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // A stage attached to a tracked record is asked to start tracking before
                        // the addition is recorded.
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Additions are stored per item under the name "TklStage" rather than as a
                        // replacement of the whole collection.
                        ChangeTracker.RecordAdditionToCollectionProperties("TklStage", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (TklStage item in e.OldItems)
                {
                    // Unlinks only if still linked, so a stage already detached on its own side is
                    // left as it is.
                    if (item.Avia_23.Contains(this))
                    {
                        item.Avia_23.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // Removals are recorded without starting tracking on the item, unlike
                        // additions.
                        ChangeTracker.RecordRemovalFromCollectionProperties("TklStage", item);
                    }
                }
            }
        }

        #endregion
    }
}
