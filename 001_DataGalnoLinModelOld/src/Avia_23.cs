/*
 * Holds one record of a data-contract entity with many nullable scalar columns, string keys and 26
 * references to other entities, and keeps the keys, the references and the referenced objects'
 * back-collections in step while recording changes. Scalar setters go through OnPropertyChanged,
 * which sets the tracker state to Modified unless the record is Added or Deleted. Key setters
 * first record their old value and drop a loaded reference whose id no longer matches. Reference
 * setters call a matching Fixup method that moves this record between back-collections, copies the
 * referenced id into the key and records the original reference. A flag set by the serializer
 * callbacks pauses that work while a graph is being read, and a tracker change to Deleted clears
 * every reference.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// IsReference=true makes the data contract serializer write each instance once and refer to it
    /// afterwards by reference, so a lookup object shared by many records, and the back-collections
    /// that point to this record again, round-trip without duplicate copies or endless nesting. The
    /// KnownType list names the referenced entity types to the serializer.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Les))]
    [KnownType(typeof(Lesnichestva))]
    [KnownType(typeof(Pokrov))]
    [KnownType(typeof(Poroda))]
    [KnownType(typeof(Prich))]
    [KnownType(typeof(Prinad))]
    [KnownType(typeof(Spob))]
    [KnownType(typeof(Sr))]
    [KnownType(typeof(Ter))]
    [KnownType(typeof(Tip))]
    [KnownType(typeof(Zem))]
    [KnownType(typeof(Zona))]
    public class Avia_23 : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// String comparison in this setter is ordinal and case-sensitive, so changing "abc" to
        /// "ABC" counts as a change. Assigning an equal string, or null over null, returns without
        /// raising PropertyChanged and leaves the tracker state as it was.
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
        /// Three-state flag: null, false and true all differ under the lifted != operator, so going
        /// from null to false raises PropertyChanged and marks the record Modified just as false to
        /// true would.
        /// </summary>
        [DataMember]
        public Nullable<bool> lBzo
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
        private Nullable<bool> _lBzo;
    
        /// <summary>
        /// Plain string column with no reference attached; unlike the key setters it does not call
        /// RecordOriginalValue, so it reaches the tracker only through the state change in
        /// OnPropertyChanged.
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
        /// Key paired with the Prinad reference. The old key is recorded first; then, outside
        /// deserialization, a loaded Prinad whose id differs is dropped so key and reference never
        /// disagree. Dropping it runs FixupPrinad without skipKeys, which calls this setter again
        /// with null; the outer call then stores the requested value. Example: key "A" with
        /// Prinad.id "A", set to "B": Prinad becomes null, the key passes through null with its own
        /// notification, and ends as "B".
        /// </summary>
        [DataMember]
        public string Prinad_id
        {
            get { return _prinad_id; }
            set
            {
                if (_prinad_id != value)
                {
                    ChangeTracker.RecordOriginalValue("Prinad_id", _prinad_id);
                    // While the serializer fills the object, key and reference may be read in
                    // either order, so the mismatch check is skipped then and a reference already
                    // read is not thrown away.
                    if (!IsDeserializing)
                    {
                        // A null Prinad leaves nothing to compare; the ids are compared as
                        // strings, ordinal and case-sensitive.
                        if (Prinad != null && Prinad.id != value)
                        {
                            Prinad = null;
                        }
                    }
                    _prinad_id = value;
                    OnPropertyChanged("Prinad_id");
                }
            }
        }
        private string _prinad_id;
    
        /// <summary>
        /// Same key pattern as Prinad_id, paired with Zona. Setting it to a value that already
        /// equals Zona.id keeps the loaded Zona object and only changes the key if it differed.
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
                        if (Zona != null && Zona.id != value)
                        {
                            Zona = null;
                        }
                    }
                    _zona_id = value;
                    OnPropertyChanged("Zona_id");
                }
            }
        }
        private string _zona_id;
    
        /// <summary>
        /// Decimal equality ignores scale, so replacing 5.0 with 5.00 is not a change and raises
        /// nothing, while null to 0 is a change and marks the record Modified.
        /// </summary>
        [DataMember]
        public Nullable<decimal> Region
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
        private Nullable<decimal> _region;
    
        /// <summary>
        /// Nullable number stored as given; the setter does no range or sign check, so negative
        /// values are accepted like any other.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nTk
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
        private Nullable<decimal> _nTk;
    
        [DataMember]
        public Nullable<decimal> nNp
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
        private Nullable<decimal> _nNp;
    
        /// <summary>
        /// DateTime equality compares ticks and ignores Kind, so assigning the same instant with a
        /// different Kind, for example Local instead of Unspecified, raises nothing and the new
        /// Kind is not stored.
        /// </summary>
        [DataMember]
        public Nullable<System.DateTime> dDateOb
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
        private Nullable<System.DateTime> _dDateOb;
    
        /// <summary>
        /// Key for the Spob reference. Outside deserialization a mismatch drops Spob, and FixupSpob
        /// then removes this record from the old Spob's Avia_23 collection before this setter
        /// stores the new key.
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
                        if (Spob != null && Spob.id != value)
                        {
                            Spob = null;
                        }
                    }
                    _spob_id = value;
                    OnPropertyChanged("Spob_id");
                }
            }
        }
        private string _spob_id;
    
        /// <summary>
        /// Nullable number; as with every scalar here, an unchanged value returns early so repeated
        /// assignments from a bound form do not mark the record Modified.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nPlob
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
        private Nullable<decimal> _nPlob;
    
        [DataMember]
        public Nullable<decimal> nVeter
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
        private Nullable<decimal> _nVeter;
    
        [DataMember]
        public Nullable<decimal> nKpoOb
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
        private Nullable<decimal> _nKpoOb;
    
        /// <summary>
        /// Key for the Prich reference, handled like Prinad_id: old value recorded, mismatched
        /// Prich dropped outside deserialization, then the new key stored and announced.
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
                        if (Prich != null && Prich.id != value)
                        {
                            Prich = null;
                        }
                    }
                    _prich_id = value;
                    OnPropertyChanged("Prich_id");
                }
            }
        }
        private string _prich_id;
    
        /// <summary>
        /// One of three nullable distance-like numbers set independently; no setter here relates
        /// nRastNp, nRastMv and nRastPt to each other.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nRastNp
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
        private Nullable<decimal> _nRastNp;
    
        [DataMember]
        public Nullable<decimal> nRastMv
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
        private Nullable<decimal> _nRastMv;
    
        [DataMember]
        public Nullable<decimal> nRastPt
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
        private Nullable<decimal> _nRastPt;
    
        /// <summary>
        /// Key for the Poroda reference; a change to a value equal to the loaded Poroda's id keeps
        /// that object and its collection entry.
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
                        if (Poroda != null && Poroda.id != value)
                        {
                            Poroda = null;
                        }
                    }
                    _poroda_id = value;
                    OnPropertyChanged("Poroda_id");
                }
            }
        }
        private string _poroda_id;
    
        /// <summary>
        /// Key for the Pokrov reference, following the same record, drop and store order as the
        /// other key setters.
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
                        if (Pokrov != null && Pokrov.id != value)
                        {
                            Pokrov = null;
                        }
                    }
                    _pokrov_id = value;
                    OnPropertyChanged("Pokrov_id");
                }
            }
        }
        private string _pokrov_id;
    
        /// <summary>
        /// The key name differs from its reference: Katles_id pairs with the Les property, its
        /// setter compares against Les.id, and FixupLes writes Les.id back into it.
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
                        if (Les != null && Les.id != value)
                        {
                            Les = null;
                        }
                    }
                    _katles_id = value;
                    OnPropertyChanged("Katles_id");
                }
            }
        }
        private string _katles_id;
    
        /// <summary>
        /// Paired with the Zem reference despite its name; a mismatch drops Zem, and FixupZem
        /// writes Zem.id here whenever Zem is set.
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
                        if (Zem != null && Zem.id != value)
                        {
                            Zem = null;
                        }
                    }
                    _katzem_id = value;
                    OnPropertyChanged("Katzem_id");
                }
            }
        }
        private string _katzem_id;
    
        /// <summary>
        /// Nullable date stored as given; no order between dDateSv, dDateNt, dDateOb and the other
        /// dates is checked here.
        /// </summary>
        [DataMember]
        public Nullable<System.DateTime> dDateSv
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
        private Nullable<System.DateTime> _dDateSv;
    
        [DataMember]
        public Nullable<System.DateTime> dDateNt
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
        private Nullable<System.DateTime> _dDateNt;
    
        /// <summary>
        /// Nullable count-like number with no derived relation to the other numbers; each setter
        /// notifies only about its own property.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nPrki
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
        private Nullable<decimal> _nPrki;
    
        [DataMember]
        public Nullable<decimal> nSpuski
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
        private Nullable<decimal> _nSpuski;
    
        [DataMember]
        public Nullable<decimal> nAps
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
        private Nullable<decimal> _nAps;
    
        [DataMember]
        public Nullable<decimal> nLoh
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
        private Nullable<decimal> _nLoh;
    
        [DataMember]
        public Nullable<decimal> nNas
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
        private Nullable<decimal> _nNas;
    
        [DataMember]
        public Nullable<decimal> nGruz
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
        private Nullable<decimal> _nGruz;
    
        /// <summary>
        /// Nullable date; a null value is a real state distinct from any date and moving to or from
        /// it raises PropertyChanged.
        /// </summary>
        [DataMember]
        public Nullable<System.DateTime> dDateLok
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
        private Nullable<System.DateTime> _dDateLok;
    
        [DataMember]
        public Nullable<System.DateTime> dDateLik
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
        private Nullable<System.DateTime> _dDateLik;
    
        [DataMember]
        public Nullable<decimal> nKpoLik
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
        private Nullable<decimal> _nKpoLik;
    
        /// <summary>
        /// First of the nPl area-like numbers; the setters store each one independently, so nothing
        /// here makes them add up to a total.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nPlLes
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
        private Nullable<decimal> _nPlLes;
    
        [DataMember]
        public Nullable<decimal> nPlVer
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
        private Nullable<decimal> _nPlVer;
    
        [DataMember]
        public Nullable<decimal> nPlPod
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
        private Nullable<decimal> _nPlPod;
    
        [DataMember]
        public Nullable<decimal> nPlNepokr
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
        private Nullable<decimal> _nPlNepokr;
    
        [DataMember]
        public Nullable<decimal> nPlNles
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
        private Nullable<decimal> _nPlNles;
    
        /// <summary>
        /// The Tip keys are shifted by one from the references: Tip1_id pairs with Tip, Tip2_id
        /// with Tip1, and so on up to Tip8_id with Tip7. A mismatch here drops Tip, whose fixup
        /// removes this record from that Tip's Avia_23 collection.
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
                        if (Tip != null && Tip.id != value)
                        {
                            Tip = null;
                        }
                    }
                    _tip1_id = value;
                    OnPropertyChanged("Tip1_id");
                }
            }
        }
        private string _tip1_id;
    
        /// <summary>
        /// Compared with Tip1.id; a mismatch drops Tip1, whose fixup works on the Avia_231
        /// collection of the referenced Tip object.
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
                        if (Tip1 != null && Tip1.id != value)
                        {
                            Tip1 = null;
                        }
                    }
                    _tip2_id = value;
                    OnPropertyChanged("Tip2_id");
                }
            }
        }
        private string _tip2_id;
    
        /// <summary>
        /// Paired with Tip2 and its Avia_232 collection. One Tip object may fill several slots of
        /// this record at once, each slot listed in its own collection on that object.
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
                        if (Tip2 != null && Tip2.id != value)
                        {
                            Tip2 = null;
                        }
                    }
                    _tip3_id = value;
                    OnPropertyChanged("Tip3_id");
                }
            }
        }
        private string _tip3_id;
    
        /// <summary>
        /// Paired with Tip3; dropping Tip3 removes this record only from Avia_233 and leaves
        /// entries for other Tip slots in place.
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
                        if (Tip3 != null && Tip3.id != value)
                        {
                            Tip3 = null;
                        }
                    }
                    _tip4_id = value;
                    OnPropertyChanged("Tip4_id");
                }
            }
        }
        private string _tip4_id;
    
        /// <summary>
        /// Paired with Tip4 and Avia_234; the original key is recorded under "Tip5_id", separate
        /// from the "Tip4" entry its fixup records.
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
                        if (Tip4 != null && Tip4.id != value)
                        {
                            Tip4 = null;
                        }
                    }
                    _tip5_id = value;
                    OnPropertyChanged("Tip5_id");
                }
            }
        }
        private string _tip5_id;
    
        /// <summary>
        /// Paired with Tip5 and Avia_235, following the same record, drop and store order as
        /// Tip1_id.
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
                        if (Tip5 != null && Tip5.id != value)
                        {
                            Tip5 = null;
                        }
                    }
                    _tip6_id = value;
                    OnPropertyChanged("Tip6_id");
                }
            }
        }
        private string _tip6_id;
    
        /// <summary>
        /// Paired with Tip6 and Avia_236; setting the same string again returns before anything is
        /// recorded.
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
                        if (Tip6 != null && Tip6.id != value)
                        {
                            Tip6 = null;
                        }
                    }
                    _tip7_id = value;
                    OnPropertyChanged("Tip7_id");
                }
            }
        }
        private string _tip7_id;
    
        /// <summary>
        /// Last Tip key, paired with Tip7 and Avia_237; there is no Tip8 reference, so Tip8_id is
        /// the key for the eighth slot.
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
                        if (Tip7 != null && Tip7.id != value)
                        {
                            Tip7 = null;
                        }
                    }
                    _tip8_id = value;
                    OnPropertyChanged("Tip8_id");
                }
            }
        }
        private string _tip8_id;
    
        /// <summary>
        /// The Sr keys are shifted by one like the Tip keys: Sr1_id pairs with Sr, Sr2_id with Sr1,
        /// up to Sr8_id with Sr7. A mismatch here drops Sr and removes this record from that Sr's
        /// Avia_23.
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
                        if (Sr != null && Sr.id != value)
                        {
                            Sr = null;
                        }
                    }
                    _sr1_id = value;
                    OnPropertyChanged("Sr1_id");
                }
            }
        }
        private string _sr1_id;
    
        /// <summary>
        /// Compared with Sr1.id; dropping Sr1 removes this record from Avia_231 of that Sr object
        /// only.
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
                        if (Sr1 != null && Sr1.id != value)
                        {
                            Sr1 = null;
                        }
                    }
                    _sr2_id = value;
                    OnPropertyChanged("Sr2_id");
                }
            }
        }
        private string _sr2_id;
    
        /// <summary>
        /// Paired with Sr2 and Avia_232; the same Sr object may sit in several slots, each with its
        /// own key.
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
                        if (Sr2 != null && Sr2.id != value)
                        {
                            Sr2 = null;
                        }
                    }
                    _sr3_id = value;
                    OnPropertyChanged("Sr3_id");
                }
            }
        }
        private string _sr3_id;
    
        /// <summary>
        /// Paired with Sr3 and Avia_233, following the same record, drop and store order as Sr1_id.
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
                        if (Sr3 != null && Sr3.id != value)
                        {
                            Sr3 = null;
                        }
                    }
                    _sr4_id = value;
                    OnPropertyChanged("Sr4_id");
                }
            }
        }
        private string _sr4_id;
    
        /// <summary>
        /// Paired with Sr4 and Avia_234; a value equal to Sr4.id keeps the loaded object.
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
                        if (Sr4 != null && Sr4.id != value)
                        {
                            Sr4 = null;
                        }
                    }
                    _sr5_id = value;
                    OnPropertyChanged("Sr5_id");
                }
            }
        }
        private string _sr5_id;
    
        /// <summary>
        /// Paired with Sr5 and Avia_235; during deserialization the key is stored without looking
        /// at Sr5.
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
                        if (Sr5 != null && Sr5.id != value)
                        {
                            Sr5 = null;
                        }
                    }
                    _sr6_id = value;
                    OnPropertyChanged("Sr6_id");
                }
            }
        }
        private string _sr6_id;
    
        /// <summary>
        /// Paired with Sr6 and Avia_236; null is allowed and, through a mismatch, drops Sr6 if one
        /// is loaded.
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
                        if (Sr6 != null && Sr6.id != value)
                        {
                            Sr6 = null;
                        }
                    }
                    _sr7_id = value;
                    OnPropertyChanged("Sr7_id");
                }
            }
        }
        private string _sr7_id;
    
        /// <summary>
        /// Last Sr key, paired with Sr7 and Avia_237; there is no Sr8 reference.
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
                        if (Sr7 != null && Sr7.id != value)
                        {
                            Sr7 = null;
                        }
                    }
                    _sr8_id = value;
                    OnPropertyChanged("Sr8_id");
                }
            }
        }
        private string _sr8_id;
    
        /// <summary>
        /// Nullable date stored as given; like the other dates, only the ticks decide whether it
        /// counts as a change.
        /// </summary>
        [DataMember]
        public Nullable<System.DateTime> dDateFros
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
        private Nullable<System.DateTime> _dDateFros;
    
        /// <summary>
        /// First of several nullable amounts; nZatrSum further down is stored as given, and no
        /// setter here derives it from the others.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nZatrAb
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
        private Nullable<decimal> _nZatrAb;
    
        [DataMember]
        public Nullable<decimal> nArenda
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
        private Nullable<decimal> _nArenda;
    
        [DataMember]
        public Nullable<decimal> nTushen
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
        private Nullable<decimal> _nTushen;
    
        [DataMember]
        public Nullable<decimal> nZatrSum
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
        private Nullable<decimal> _nZatrSum;
    
        /// <summary>
        /// The _Nt and _Vs variants are stored independently of nAps, nLoh, nNas and nGruz;
        /// changing one does not touch the others.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nAps_Nt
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
        private Nullable<decimal> _nAps_Nt;
    
        [DataMember]
        public Nullable<decimal> nLoh_Nt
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
        private Nullable<decimal> _nLoh_Nt;
    
        [DataMember]
        public Nullable<decimal> nNas_Nt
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
        private Nullable<decimal> _nNas_Nt;
    
        [DataMember]
        public Nullable<decimal> nGruz_Nt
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
        private Nullable<decimal> _nGruz_Nt;
    
        [DataMember]
        public Nullable<decimal> nAps_Vs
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
        private Nullable<decimal> _nAps_Vs;
    
        [DataMember]
        public Nullable<decimal> nLoh_vs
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
        private Nullable<decimal> _nLoh_vs;
    
        [DataMember]
        public Nullable<decimal> nNas_vs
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
        private Nullable<decimal> _nNas_vs;
    
        [DataMember]
        public Nullable<decimal> nGruz_vs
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
        private Nullable<decimal> _nGruz_vs;
    
        /// <summary>
        /// Entity key. Once tracking is enabled it may change only while the state is Added; in any
        /// other tracked state the setter throws before storing, so the object keeps its old key.
        /// With tracking disabled any value is accepted, and setting an equal value returns before
        /// the check.
        /// </summary>
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // Reading ChangeTracker creates a tracker on first use, so this check does not
                    // see a null tracker.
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
        /// Key for the Ter reference, recorded, checked against Ter.id and stored in the same order
        /// as the other key setters.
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
                        if (Ter != null && Ter.id != value)
                        {
                            Ter = null;
                        }
                    }
                    _ter_id = value;
                    OnPropertyChanged("Ter_id");
                }
            }
        }
        private string _ter_id;
    
        /// <summary>
        /// Nullable timestamp stored as given; nothing here fills it in automatically when other
        /// properties change.
        /// </summary>
        [DataMember]
        public Nullable<System.DateTime> dEdit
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
        private Nullable<System.DateTime> _dEdit;
    
        /// <summary>
        /// String column with ordinal comparison; it is not updated by the other setters.
        /// </summary>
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
    
        /// <summary>
        /// Three-state flag like lBzo; null, false and true are distinct values.
        /// </summary>
        [DataMember]
        public Nullable<bool> lAct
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
        private Nullable<bool> _lAct;
    
        /// <summary>
        /// Double comparison: NaN never equals itself, so assigning NaN again still counts as a
        /// change and marks the record Modified, while 0.0 and -0.0 compare equal and raise
        /// nothing.
        /// </summary>
        [DataMember]
        public Nullable<double> fShirota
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
        private Nullable<double> _fShirota;
    
        /// <summary>
        /// Same double rules as fShirota; no range is checked on the value.
        /// </summary>
        [DataMember]
        public Nullable<double> fDolgota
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
        private Nullable<double> _fDolgota;
    
        /// <summary>
        /// Key for the Lesnichestva reference despite its name; the setter compares with
        /// Lesnichestva.id and FixupLesnichestva writes that id here.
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
        public Nullable<decimal> nNKrup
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
        private Nullable<decimal> _nNKrup;
    
        /// <summary>
        /// The _ar numbers are stored independently of nPlLes, nPlVer and their siblings without
        /// any derived link.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nPlLes_ar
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
        private Nullable<decimal> _nPlLes_ar;
    
        [DataMember]
        public Nullable<decimal> nPlVer_ar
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
        private Nullable<decimal> _nPlVer_ar;
    
        [DataMember]
        public Nullable<decimal> nPlPod_ar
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
        private Nullable<decimal> _nPlPod_ar;
    
        [DataMember]
        public Nullable<decimal> nPlNepokr_ar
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
        private Nullable<decimal> _nPlNepokr_ar;
    
        [DataMember]
        public Nullable<decimal> nPlNles_ar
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
        private Nullable<decimal> _nPlNles_ar;
    
        /// <summary>
        /// Nullable number; PlpokZas, PlpokExpl and PlpokRez are set separately and not summed
        /// anywhere here.
        /// </summary>
        [DataMember]
        public Nullable<decimal> PlpokZas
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
        private Nullable<decimal> _plpokZas;
    
        [DataMember]
        public Nullable<decimal> PlpokExpl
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
        private Nullable<decimal> _plpokExpl;
    
        [DataMember]
        public Nullable<decimal> PlpokRez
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
        private Nullable<decimal> _plpokRez;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Reference setter: compares by reference, not by id, so assigning another object with the
        /// same id still runs FixupLes. The field is written before FixupLes so the fixup reads the
        /// new Les through the property and gets the old one as its argument; listeners are told
        /// afterwards without touching tracker state.
        /// </summary>
        [DataMember]
        public Les Les
        {
            get { return _les; }
            set
            {
                if (!ReferenceEquals(_les, value))
                {
                    var previousValue = _les;
                    _les = value;
                    FixupLes(previousValue);
                    OnNavigationPropertyChanged("Les");
                }
            }
        }
        private Les _les;
    
        /// <summary>
        /// Setting null removes this record from the previous object's Avia_23 and, through the
        /// fixup, sets lesn to null.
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
        /// Assigning the instance already held returns at once, so no fixup runs and no
        /// notification is raised.
        /// </summary>
        [DataMember]
        public Pokrov Pokrov
        {
            get { return _pokrov; }
            set
            {
                if (!ReferenceEquals(_pokrov, value))
                {
                    var previousValue = _pokrov;
                    _pokrov = value;
                    FixupPokrov(previousValue);
                    OnNavigationPropertyChanged("Pokrov");
                }
            }
        }
        private Pokrov _pokrov;
    
        /// <summary>
        /// The record becomes Modified only through the Poroda_id change the fixup writes; swapping
        /// in another object with the same id changes no key and leaves the state as it was.
        /// </summary>
        [DataMember]
        public Poroda Poroda
        {
            get { return _poroda; }
            set
            {
                if (!ReferenceEquals(_poroda, value))
                {
                    var previousValue = _poroda;
                    _poroda = value;
                    FixupPoroda(previousValue);
                    OnNavigationPropertyChanged("Poroda");
                }
            }
        }
        private Poroda _poroda;
    
        /// <summary>
        /// Setting Prich adds this record to the new Prich's Avia_23 if absent and copies Prich.id
        /// into Prich_id.
        /// </summary>
        [DataMember]
        public Prich Prich
        {
            get { return _prich; }
            set
            {
                if (!ReferenceEquals(_prich, value))
                {
                    var previousValue = _prich;
                    _prich = value;
                    FixupPrich(previousValue);
                    OnNavigationPropertyChanged("Prich");
                }
            }
        }
        private Prich _prich;
    
        /// <summary>
        /// Setting Prinad also moves this record between Avia_23 collections and updates Prinad_id,
        /// so callers set either the reference or the key, not both by hand.
        /// </summary>
        [DataMember]
        public Prinad Prinad
        {
            get { return _prinad; }
            set
            {
                if (!ReferenceEquals(_prinad, value))
                {
                    var previousValue = _prinad;
                    _prinad = value;
                    FixupPrinad(previousValue);
                    OnNavigationPropertyChanged("Prinad");
                }
            }
        }
        private Prinad _prinad;
    
        /// <summary>
        /// Assigning Spob while deserializing stores the field but FixupSpob returns early, so the
        /// key and collections are left as read.
        /// </summary>
        [DataMember]
        public Spob Spob
        {
            get { return _spob; }
            set
            {
                if (!ReferenceEquals(_spob, value))
                {
                    var previousValue = _spob;
                    _spob = value;
                    FixupSpob(previousValue);
                    OnNavigationPropertyChanged("Spob");
                }
            }
        }
        private Spob _spob;
    
        /// <summary>
        /// First of eight Sr slots; this slot uses the Avia_23 collection on Sr and the key Sr1_id.
        /// </summary>
        [DataMember]
        public Sr Sr
        {
            get { return _sr; }
            set
            {
                if (!ReferenceEquals(_sr, value))
                {
                    var previousValue = _sr;
                    _sr = value;
                    FixupSr(previousValue);
                    OnNavigationPropertyChanged("Sr");
                }
            }
        }
        private Sr _sr;
    
        /// <summary>
        /// Slot kept in Avia_231 of the referenced Sr and mirrored in Sr2_id.
        /// </summary>
        [DataMember]
        public Sr Sr1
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
        private Sr _sr1;
    
        /// <summary>
        /// Slot kept in Avia_232 and mirrored in Sr3_id.
        /// </summary>
        [DataMember]
        public Sr Sr2
        {
            get { return _sr2; }
            set
            {
                if (!ReferenceEquals(_sr2, value))
                {
                    var previousValue = _sr2;
                    _sr2 = value;
                    FixupSr2(previousValue);
                    OnNavigationPropertyChanged("Sr2");
                }
            }
        }
        private Sr _sr2;
    
        /// <summary>
        /// Slot kept in Avia_233 and mirrored in Sr4_id.
        /// </summary>
        [DataMember]
        public Sr Sr3
        {
            get { return _sr3; }
            set
            {
                if (!ReferenceEquals(_sr3, value))
                {
                    var previousValue = _sr3;
                    _sr3 = value;
                    FixupSr3(previousValue);
                    OnNavigationPropertyChanged("Sr3");
                }
            }
        }
        private Sr _sr3;
    
        /// <summary>
        /// Slot kept in Avia_234 and mirrored in Sr5_id.
        /// </summary>
        [DataMember]
        public Sr Sr4
        {
            get { return _sr4; }
            set
            {
                if (!ReferenceEquals(_sr4, value))
                {
                    var previousValue = _sr4;
                    _sr4 = value;
                    FixupSr4(previousValue);
                    OnNavigationPropertyChanged("Sr4");
                }
            }
        }
        private Sr _sr4;
    
        /// <summary>
        /// Slot kept in Avia_235 and mirrored in Sr6_id.
        /// </summary>
        [DataMember]
        public Sr Sr5
        {
            get { return _sr5; }
            set
            {
                if (!ReferenceEquals(_sr5, value))
                {
                    var previousValue = _sr5;
                    _sr5 = value;
                    FixupSr5(previousValue);
                    OnNavigationPropertyChanged("Sr5");
                }
            }
        }
        private Sr _sr5;
    
        /// <summary>
        /// Slot kept in Avia_236 and mirrored in Sr7_id.
        /// </summary>
        [DataMember]
        public Sr Sr6
        {
            get { return _sr6; }
            set
            {
                if (!ReferenceEquals(_sr6, value))
                {
                    var previousValue = _sr6;
                    _sr6 = value;
                    FixupSr6(previousValue);
                    OnNavigationPropertyChanged("Sr6");
                }
            }
        }
        private Sr _sr6;
    
        /// <summary>
        /// Last Sr slot, kept in Avia_237 and mirrored in Sr8_id.
        /// </summary>
        [DataMember]
        public Sr Sr7
        {
            get { return _sr7; }
            set
            {
                if (!ReferenceEquals(_sr7, value))
                {
                    var previousValue = _sr7;
                    _sr7 = value;
                    FixupSr7(previousValue);
                    OnNavigationPropertyChanged("Sr7");
                }
            }
        }
        private Sr _sr7;
    
        /// <summary>
        /// Setting Ter updates Ter_id and the Avia_23 collections of the old and new Ter.
        /// </summary>
        [DataMember]
        public Ter Ter
        {
            get { return _ter; }
            set
            {
                if (!ReferenceEquals(_ter, value))
                {
                    var previousValue = _ter;
                    _ter = value;
                    FixupTer(previousValue);
                    OnNavigationPropertyChanged("Ter");
                }
            }
        }
        private Ter _ter;
    
        /// <summary>
        /// First of eight Tip slots; it uses the Avia_23 collection on Tip and the key Tip1_id.
        /// </summary>
        [DataMember]
        public Tip Tip
        {
            get { return _tip; }
            set
            {
                if (!ReferenceEquals(_tip, value))
                {
                    var previousValue = _tip;
                    _tip = value;
                    FixupTip(previousValue);
                    OnNavigationPropertyChanged("Tip");
                }
            }
        }
        private Tip _tip;
    
        /// <summary>
        /// Slot kept in Avia_231 of the referenced Tip and mirrored in Tip2_id.
        /// </summary>
        [DataMember]
        public Tip Tip1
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
        private Tip _tip1;
    
        /// <summary>
        /// Slot kept in Avia_232 and mirrored in Tip3_id.
        /// </summary>
        [DataMember]
        public Tip Tip2
        {
            get { return _tip2; }
            set
            {
                if (!ReferenceEquals(_tip2, value))
                {
                    var previousValue = _tip2;
                    _tip2 = value;
                    FixupTip2(previousValue);
                    OnNavigationPropertyChanged("Tip2");
                }
            }
        }
        private Tip _tip2;
    
        /// <summary>
        /// Slot kept in Avia_233 and mirrored in Tip4_id.
        /// </summary>
        [DataMember]
        public Tip Tip3
        {
            get { return _tip3; }
            set
            {
                if (!ReferenceEquals(_tip3, value))
                {
                    var previousValue = _tip3;
                    _tip3 = value;
                    FixupTip3(previousValue);
                    OnNavigationPropertyChanged("Tip3");
                }
            }
        }
        private Tip _tip3;
    
        /// <summary>
        /// Slot kept in Avia_234 and mirrored in Tip5_id.
        /// </summary>
        [DataMember]
        public Tip Tip4
        {
            get { return _tip4; }
            set
            {
                if (!ReferenceEquals(_tip4, value))
                {
                    var previousValue = _tip4;
                    _tip4 = value;
                    FixupTip4(previousValue);
                    OnNavigationPropertyChanged("Tip4");
                }
            }
        }
        private Tip _tip4;
    
        /// <summary>
        /// Slot kept in Avia_235 and mirrored in Tip6_id.
        /// </summary>
        [DataMember]
        public Tip Tip5
        {
            get { return _tip5; }
            set
            {
                if (!ReferenceEquals(_tip5, value))
                {
                    var previousValue = _tip5;
                    _tip5 = value;
                    FixupTip5(previousValue);
                    OnNavigationPropertyChanged("Tip5");
                }
            }
        }
        private Tip _tip5;
    
        /// <summary>
        /// Slot kept in Avia_236 and mirrored in Tip7_id.
        /// </summary>
        [DataMember]
        public Tip Tip6
        {
            get { return _tip6; }
            set
            {
                if (!ReferenceEquals(_tip6, value))
                {
                    var previousValue = _tip6;
                    _tip6 = value;
                    FixupTip6(previousValue);
                    OnNavigationPropertyChanged("Tip6");
                }
            }
        }
        private Tip _tip6;
    
        /// <summary>
        /// Last Tip slot, kept in Avia_237 and mirrored in Tip8_id.
        /// </summary>
        [DataMember]
        public Tip Tip7
        {
            get { return _tip7; }
            set
            {
                if (!ReferenceEquals(_tip7, value))
                {
                    var previousValue = _tip7;
                    _tip7 = value;
                    FixupTip7(previousValue);
                    OnNavigationPropertyChanged("Tip7");
                }
            }
        }
        private Tip _tip7;
    
        /// <summary>
        /// Setting Zem copies Zem.id into Katzem_id and moves this record between the Avia_23
        /// collections.
        /// </summary>
        [DataMember]
        public Zem Zem
        {
            get { return _zem; }
            set
            {
                if (!ReferenceEquals(_zem, value))
                {
                    var previousValue = _zem;
                    _zem = value;
                    FixupZem(previousValue);
                    OnNavigationPropertyChanged("Zem");
                }
            }
        }
        private Zem _zem;
    
        /// <summary>
        /// Setting Zona copies Zona.id into Zona_id and moves this record between the Avia_23
        /// collections.
        /// </summary>
        [DataMember]
        public Zona Zona
        {
            get { return _zona; }
            set
            {
                if (!ReferenceEquals(_zona, value))
                {
                    var previousValue = _zona;
                    _zona = value;
                    FixupZona(previousValue);
                    OnNavigationPropertyChanged("Zona");
                }
            }
        }
        private Zona _zona;

        #endregion

        #region ChangeTracking

        /// <summary>
        /// Called by scalar and key setters. Any state other than Added or Deleted becomes
        /// Modified, so an Added record stays Added and a Deleted one is not turned back into
        /// Modified by a later edit. The state changes before the event is raised, so handlers
        /// already see the new state.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            // The event field is null when nobody has subscribed, and then only the state change
            // happens.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Raises the event only; a reference change reaches the tracker state through the key that
        /// its fixup writes.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// Private backing event; outside code can subscribe only through the explicit
        /// INotifyPropertyChanged member below, that is, after casting to the interface.
        /// </summary>
        [field: NonSerialized] // Do not serialize these events
        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Explicit implementation forwards add and remove to the private event, so both setters'
        /// notification methods reach the same subscribers.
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
    
        #endregion

        /// <summary>
        /// Created on first read, so every member here can use it without a null check. Setting it
        /// moves the state-changing subscription from the old tracker to the new one; setting null
        /// detaches it, and the next read then creates a fresh tracker.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    // Subscribing right after creation means a switch of this tracker to Deleted
                    // clears the references.
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Unsubscribing first keeps a replaced tracker from clearing this object's
                // references when its own state changes later.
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
    
        /// <summary>
        /// Only the change to Deleted acts: all references are cleared, which removes this record
        /// from every referenced object's back-collection and sets the paired keys to null. Other
        /// state changes are ignored.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod; key setters and fixups
        /// check it so that reading members does not rewrite keys or collections.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Serializer callback run before members are read, so the flag is already set when the
        /// first setter runs.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Run after members are read. The flag is cleared before tracking is switched on, so later
        /// edits go through the normal checks and are recorded.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Sets each of the 26 references to null through its property, so each fixup runs: the
        /// record leaves the old object's collection, its key is set to null through the key
        /// setter, and with tracking on the old reference is recorded. Being virtual, it can be
        /// overridden.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Les = null;
            Lesnichestva = null;
            Pokrov = null;
            Poroda = null;
            Prich = null;
            Prinad = null;
            Spob = null;
            Sr = null;
            Sr1 = null;
            Sr2 = null;
            Sr3 = null;
            Sr4 = null;
            Sr5 = null;
            Sr6 = null;
            Sr7 = null;
            Ter = null;
            Tip = null;
            Tip1 = null;
            Tip2 = null;
            Tip3 = null;
            Tip4 = null;
            Tip5 = null;
            Tip6 = null;
            Tip7 = null;
            Zem = null;
            Zona = null;
        }

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Keeps Les, Katles_id, the Les back-collection and the tracker consistent after the Les
        /// field has changed. In order: skip while deserializing, detach from the previous Les's
        /// Avia_23, attach to the new one, copy its id into Katles_id or set the key to null unless
        /// skipKeys is true, then record the change. The only call, in the Les setter, passes
        /// previousValue alone, so skipKeys is false there.
        /// </summary>
        private void FixupLes(Les previousValue, bool skipKeys = false)
        {
            // Returning here means building the graph from serialized data adds or removes no
            // collection entries and writes no keys.
            if (IsDeserializing)
            {
                return;
            }
    
            // Checking Contains first means an entry that is not there is not removed.
            if (previousValue != null && previousValue.Avia_23.Contains(this))
            {
                previousValue.Avia_23.Remove(this);
            }
    
            if (Les != null)
            {
                // Adding only when missing means setting Les to an object whose collection already
                // lists this record creates no duplicate.
                if (!Les.Avia_23.Contains(this))
                {
                    Les.Avia_23.Add(this);
                }
                // Writing the key through its setter records the old key and raises
                // PropertyChanged; since Les already holds the new object and its id equals the
                // value, the setter's mismatch check keeps Les.
                Katles_id = Les.id;
            } 
            else if (!skipKeys)
            {
                // A null Les sets the key to null unless skipKeys is true; the key setter then
                // finds Les null and has nothing to drop.
                Katles_id = null;
            }
    
            // Original-value bookkeeping and starting tracking on the new object happen only while
            // tracking is enabled.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Returning to the stored original undoes the record: Les A, set to B, records A;
                // set back to A, the stored A equals the current Les, so the entry is removed and
                // no change for Les remains.
                if (ChangeTracker.OriginalValues.ContainsKey("Les")
                    && ChangeTracker.OriginalValues["Les"] == Les)
                {
                    ChangeTracker.OriginalValues.Remove("Les");
                }
                else
                {
                    // Otherwise the previous object is passed as the original value; whether an
                    // earlier entry is kept or replaced is decided by RecordOriginalValue.
                    ChangeTracker.RecordOriginalValue("Les", previousValue);
                }
                // A newly attached Les whose tracker is disabled is started, so later edits to it
                // are recorded as well.
                if (Les != null && !Les.ChangeTracker.ChangeTrackingEnabled)
                {
                    Les.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupLes for the Lesnichestva reference with lesn as the key. The original
        /// reference is stored under "Lesnichestva", separate from the "lesn" entry that the key
        /// setter records.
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
                    && ChangeTracker.OriginalValues["Lesnichestva"] == Lesnichestva)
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
        /// Same steps for Pokrov with Pokrov_id. Setting Pokrov to an object whose id equals the
        /// current Pokrov_id changes no key, so the state stays as it was while the previous
        /// reference is still recorded as the original.
        /// </summary>
        private void FixupPokrov(Pokrov previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Avia_23.Contains(this))
            {
                previousValue.Avia_23.Remove(this);
            }
    
            if (Pokrov != null)
            {
                if (!Pokrov.Avia_23.Contains(this))
                {
                    Pokrov.Avia_23.Add(this);
                }
                Pokrov_id = Pokrov.id;
            } 
            else if (!skipKeys)
            {
                Pokrov_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Pokrov")
                    && ChangeTracker.OriginalValues["Pokrov"] == Pokrov)
                {
                    ChangeTracker.OriginalValues.Remove("Pokrov");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Pokrov", previousValue);
                }
                if (Pokrov != null && !Pokrov.ChangeTracker.ChangeTrackingEnabled)
                {
                    Pokrov.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps for Poroda. Moving a record from one Poroda to another takes it out of the
        /// first one's Avia_23 and adds it to the second's before Poroda_id changes, so both
        /// collections are already correct when the key raises PropertyChanged.
        /// </summary>
        private void FixupPoroda(Poroda previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Avia_23.Contains(this))
            {
                previousValue.Avia_23.Remove(this);
            }
    
            if (Poroda != null)
            {
                if (!Poroda.Avia_23.Contains(this))
                {
                    Poroda.Avia_23.Add(this);
                }
                Poroda_id = Poroda.id;
            } 
            else if (!skipKeys)
            {
                Poroda_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Poroda")
                    && ChangeTracker.OriginalValues["Poroda"] == Poroda)
                {
                    ChangeTracker.OriginalValues.Remove("Poroda");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Poroda", previousValue);
                }
                if (Poroda != null && !Poroda.ChangeTracker.ChangeTrackingEnabled)
                {
                    Poroda.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps for Prich with Prich_id. Prich.StartTracking is called only while this record
        /// is tracking; an untracked record leaves its new Prich as it is.
        /// </summary>
        private void FixupPrich(Prich previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Avia_23.Contains(this))
            {
                previousValue.Avia_23.Remove(this);
            }
    
            if (Prich != null)
            {
                if (!Prich.Avia_23.Contains(this))
                {
                    Prich.Avia_23.Add(this);
                }
                Prich_id = Prich.id;
            } 
            else if (!skipKeys)
            {
                Prich_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Prich")
                    && ChangeTracker.OriginalValues["Prich"] == Prich)
                {
                    ChangeTracker.OriginalValues.Remove("Prich");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prich", previousValue);
                }
                if (Prich != null && !Prich.ChangeTracker.ChangeTrackingEnabled)
                {
                    Prich.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps for Prinad. When the Prinad_id setter drops a mismatched Prinad, this runs
        /// with Prinad already null and sets the key to null in a nested call before that setter
        /// stores its new value.
        /// </summary>
        private void FixupPrinad(Prinad previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Avia_23.Contains(this))
            {
                previousValue.Avia_23.Remove(this);
            }
    
            if (Prinad != null)
            {
                if (!Prinad.Avia_23.Contains(this))
                {
                    Prinad.Avia_23.Add(this);
                }
                Prinad_id = Prinad.id;
            } 
            else if (!skipKeys)
            {
                Prinad_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad")
                    && ChangeTracker.OriginalValues["Prinad"] == Prinad)
                {
                    ChangeTracker.OriginalValues.Remove("Prinad");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prinad", previousValue);
                }
                if (Prinad != null && !Prinad.ChangeTracker.ChangeTrackingEnabled)
                {
                    Prinad.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps for Spob with Spob_id, using the Avia_23 collection on Spob.
        /// </summary>
        private void FixupSpob(Spob previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Avia_23.Contains(this))
            {
                previousValue.Avia_23.Remove(this);
            }
    
            if (Spob != null)
            {
                if (!Spob.Avia_23.Contains(this))
                {
                    Spob.Avia_23.Add(this);
                }
                Spob_id = Spob.id;
            } 
            else if (!skipKeys)
            {
                Spob_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Spob")
                    && ChangeTracker.OriginalValues["Spob"] == Spob)
                {
                    ChangeTracker.OriginalValues.Remove("Spob");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Spob", previousValue);
                }
                if (Spob != null && !Spob.ChangeTracker.ChangeTrackingEnabled)
                {
                    Spob.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// First of eight Sr fixups. This slot uses collection Avia_23 and key Sr1_id, and each
        /// later slot shifts both by one: Sr1 uses Avia_231 and Sr2_id, through Sr7 with Avia_237
        /// and Sr8_id.
        /// </summary>
        private void FixupSr(Sr previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Avia_23.Contains(this))
            {
                previousValue.Avia_23.Remove(this);
            }
    
            if (Sr != null)
            {
                if (!Sr.Avia_23.Contains(this))
                {
                    Sr.Avia_23.Add(this);
                }
                // Sr's id goes into Sr1_id; there is no key named Sr_id.
                Sr1_id = Sr.id;
            } 
            else if (!skipKeys)
            {
                Sr1_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sr")
                    && ChangeTracker.OriginalValues["Sr"] == Sr)
                {
                    ChangeTracker.OriginalValues.Remove("Sr");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sr", previousValue);
                }
                if (Sr != null && !Sr.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sr.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps for slot Sr1. If one Sr object fills several slots, clearing Sr1 touches only
        /// its Avia_231, so its Avia_23 entry for slot Sr stays.
        /// </summary>
        private void FixupSr1(Sr previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Avia_231.Contains(this))
            {
                previousValue.Avia_231.Remove(this);
            }
    
            if (Sr1 != null)
            {
                if (!Sr1.Avia_231.Contains(this))
                {
                    Sr1.Avia_231.Add(this);
                }
                Sr2_id = Sr1.id;
            } 
            else if (!skipKeys)
            {
                Sr2_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sr1")
                    && ChangeTracker.OriginalValues["Sr1"] == Sr1)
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
        /// Same steps for slot Sr2 with Avia_232 and Sr3_id; the original reference is stored under
        /// "Sr2" while the key setter records under "Sr3_id".
        /// </summary>
        private void FixupSr2(Sr previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Avia_232.Contains(this))
            {
                previousValue.Avia_232.Remove(this);
            }
    
            if (Sr2 != null)
            {
                if (!Sr2.Avia_232.Contains(this))
                {
                    Sr2.Avia_232.Add(this);
                }
                Sr3_id = Sr2.id;
            } 
            else if (!skipKeys)
            {
                Sr3_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sr2")
                    && ChangeTracker.OriginalValues["Sr2"] == Sr2)
                {
                    ChangeTracker.OriginalValues.Remove("Sr2");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sr2", previousValue);
                }
                if (Sr2 != null && !Sr2.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sr2.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps for slot Sr3 with Avia_233 and Sr4_id; tracking on the new Sr3 is started
        /// only if its own tracker is disabled.
        /// </summary>
        private void FixupSr3(Sr previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Avia_233.Contains(this))
            {
                previousValue.Avia_233.Remove(this);
            }
    
            if (Sr3 != null)
            {
                if (!Sr3.Avia_233.Contains(this))
                {
                    Sr3.Avia_233.Add(this);
                }
                Sr4_id = Sr3.id;
            } 
            else if (!skipKeys)
            {
                Sr4_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sr3")
                    && ChangeTracker.OriginalValues["Sr3"] == Sr3)
                {
                    ChangeTracker.OriginalValues.Remove("Sr3");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sr3", previousValue);
                }
                if (Sr3 != null && !Sr3.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sr3.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps for slot Sr4 with Avia_234 and Sr5_id.
        /// </summary>
        private void FixupSr4(Sr previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Avia_234.Contains(this))
            {
                previousValue.Avia_234.Remove(this);
            }
    
            if (Sr4 != null)
            {
                if (!Sr4.Avia_234.Contains(this))
                {
                    Sr4.Avia_234.Add(this);
                }
                Sr5_id = Sr4.id;
            } 
            else if (!skipKeys)
            {
                Sr5_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sr4")
                    && ChangeTracker.OriginalValues["Sr4"] == Sr4)
                {
                    ChangeTracker.OriginalValues.Remove("Sr4");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sr4", previousValue);
                }
                if (Sr4 != null && !Sr4.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sr4.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps for slot Sr5 with Avia_235 and Sr6_id.
        /// </summary>
        private void FixupSr5(Sr previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Avia_235.Contains(this))
            {
                previousValue.Avia_235.Remove(this);
            }
    
            if (Sr5 != null)
            {
                if (!Sr5.Avia_235.Contains(this))
                {
                    Sr5.Avia_235.Add(this);
                }
                Sr6_id = Sr5.id;
            } 
            else if (!skipKeys)
            {
                Sr6_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sr5")
                    && ChangeTracker.OriginalValues["Sr5"] == Sr5)
                {
                    ChangeTracker.OriginalValues.Remove("Sr5");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sr5", previousValue);
                }
                if (Sr5 != null && !Sr5.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sr5.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps for slot Sr6 with Avia_236 and Sr7_id.
        /// </summary>
        private void FixupSr6(Sr previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Avia_236.Contains(this))
            {
                previousValue.Avia_236.Remove(this);
            }
    
            if (Sr6 != null)
            {
                if (!Sr6.Avia_236.Contains(this))
                {
                    Sr6.Avia_236.Add(this);
                }
                Sr7_id = Sr6.id;
            } 
            else if (!skipKeys)
            {
                Sr7_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sr6")
                    && ChangeTracker.OriginalValues["Sr6"] == Sr6)
                {
                    ChangeTracker.OriginalValues.Remove("Sr6");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sr6", previousValue);
                }
                if (Sr6 != null && !Sr6.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sr6.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps for the last Sr slot, Sr7, with Avia_237 and Sr8_id.
        /// </summary>
        private void FixupSr7(Sr previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Avia_237.Contains(this))
            {
                previousValue.Avia_237.Remove(this);
            }
    
            if (Sr7 != null)
            {
                if (!Sr7.Avia_237.Contains(this))
                {
                    Sr7.Avia_237.Add(this);
                }
                Sr8_id = Sr7.id;
            } 
            else if (!skipKeys)
            {
                Sr8_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sr7")
                    && ChangeTracker.OriginalValues["Sr7"] == Sr7)
                {
                    ChangeTracker.OriginalValues.Remove("Sr7");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sr7", previousValue);
                }
                if (Sr7 != null && !Sr7.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sr7.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps for Ter with Ter_id and the Avia_23 collection on Ter.
        /// </summary>
        private void FixupTer(Ter previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Avia_23.Contains(this))
            {
                previousValue.Avia_23.Remove(this);
            }
    
            if (Ter != null)
            {
                if (!Ter.Avia_23.Contains(this))
                {
                    Ter.Avia_23.Add(this);
                }
                Ter_id = Ter.id;
            } 
            else if (!skipKeys)
            {
                Ter_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter")
                    && ChangeTracker.OriginalValues["Ter"] == Ter)
                {
                    ChangeTracker.OriginalValues.Remove("Ter");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter", previousValue);
                }
                if (Ter != null && !Ter.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// First of eight Tip fixups, laid out like the Sr ones: slot Tip uses Avia_23 and Tip1_id,
        /// and each later slot shifts both by one up to Tip7 with Avia_237 and Tip8_id.
        /// </summary>
        private void FixupTip(Tip previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Avia_23.Contains(this))
            {
                previousValue.Avia_23.Remove(this);
            }
    
            if (Tip != null)
            {
                if (!Tip.Avia_23.Contains(this))
                {
                    Tip.Avia_23.Add(this);
                }
                // Tip's id goes into Tip1_id; there is no key named Tip_id.
                Tip1_id = Tip.id;
            } 
            else if (!skipKeys)
            {
                Tip1_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Tip")
                    && ChangeTracker.OriginalValues["Tip"] == Tip)
                {
                    ChangeTracker.OriginalValues.Remove("Tip");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Tip", previousValue);
                }
                if (Tip != null && !Tip.ChangeTracker.ChangeTrackingEnabled)
                {
                    Tip.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps for slot Tip1 with Avia_231 and Tip2_id; clearing it leaves any entry the
        /// same Tip object has for another slot.
        /// </summary>
        private void FixupTip1(Tip previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Avia_231.Contains(this))
            {
                previousValue.Avia_231.Remove(this);
            }
    
            if (Tip1 != null)
            {
                if (!Tip1.Avia_231.Contains(this))
                {
                    Tip1.Avia_231.Add(this);
                }
                Tip2_id = Tip1.id;
            } 
            else if (!skipKeys)
            {
                Tip2_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Tip1")
                    && ChangeTracker.OriginalValues["Tip1"] == Tip1)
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
        /// Same steps for slot Tip2 with Avia_232 and Tip3_id.
        /// </summary>
        private void FixupTip2(Tip previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Avia_232.Contains(this))
            {
                previousValue.Avia_232.Remove(this);
            }
    
            if (Tip2 != null)
            {
                if (!Tip2.Avia_232.Contains(this))
                {
                    Tip2.Avia_232.Add(this);
                }
                Tip3_id = Tip2.id;
            } 
            else if (!skipKeys)
            {
                Tip3_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Tip2")
                    && ChangeTracker.OriginalValues["Tip2"] == Tip2)
                {
                    ChangeTracker.OriginalValues.Remove("Tip2");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Tip2", previousValue);
                }
                if (Tip2 != null && !Tip2.ChangeTracker.ChangeTrackingEnabled)
                {
                    Tip2.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps for slot Tip3 with Avia_233 and Tip4_id.
        /// </summary>
        private void FixupTip3(Tip previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Avia_233.Contains(this))
            {
                previousValue.Avia_233.Remove(this);
            }
    
            if (Tip3 != null)
            {
                if (!Tip3.Avia_233.Contains(this))
                {
                    Tip3.Avia_233.Add(this);
                }
                Tip4_id = Tip3.id;
            } 
            else if (!skipKeys)
            {
                Tip4_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Tip3")
                    && ChangeTracker.OriginalValues["Tip3"] == Tip3)
                {
                    ChangeTracker.OriginalValues.Remove("Tip3");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Tip3", previousValue);
                }
                if (Tip3 != null && !Tip3.ChangeTracker.ChangeTrackingEnabled)
                {
                    Tip3.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps for slot Tip4 with Avia_234 and Tip5_id.
        /// </summary>
        private void FixupTip4(Tip previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Avia_234.Contains(this))
            {
                previousValue.Avia_234.Remove(this);
            }
    
            if (Tip4 != null)
            {
                if (!Tip4.Avia_234.Contains(this))
                {
                    Tip4.Avia_234.Add(this);
                }
                Tip5_id = Tip4.id;
            } 
            else if (!skipKeys)
            {
                Tip5_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Tip4")
                    && ChangeTracker.OriginalValues["Tip4"] == Tip4)
                {
                    ChangeTracker.OriginalValues.Remove("Tip4");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Tip4", previousValue);
                }
                if (Tip4 != null && !Tip4.ChangeTracker.ChangeTrackingEnabled)
                {
                    Tip4.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps for slot Tip5 with Avia_235 and Tip6_id.
        /// </summary>
        private void FixupTip5(Tip previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Avia_235.Contains(this))
            {
                previousValue.Avia_235.Remove(this);
            }
    
            if (Tip5 != null)
            {
                if (!Tip5.Avia_235.Contains(this))
                {
                    Tip5.Avia_235.Add(this);
                }
                Tip6_id = Tip5.id;
            } 
            else if (!skipKeys)
            {
                Tip6_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Tip5")
                    && ChangeTracker.OriginalValues["Tip5"] == Tip5)
                {
                    ChangeTracker.OriginalValues.Remove("Tip5");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Tip5", previousValue);
                }
                if (Tip5 != null && !Tip5.ChangeTracker.ChangeTrackingEnabled)
                {
                    Tip5.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps for slot Tip6 with Avia_236 and Tip7_id.
        /// </summary>
        private void FixupTip6(Tip previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Avia_236.Contains(this))
            {
                previousValue.Avia_236.Remove(this);
            }
    
            if (Tip6 != null)
            {
                if (!Tip6.Avia_236.Contains(this))
                {
                    Tip6.Avia_236.Add(this);
                }
                Tip7_id = Tip6.id;
            } 
            else if (!skipKeys)
            {
                Tip7_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Tip6")
                    && ChangeTracker.OriginalValues["Tip6"] == Tip6)
                {
                    ChangeTracker.OriginalValues.Remove("Tip6");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Tip6", previousValue);
                }
                if (Tip6 != null && !Tip6.ChangeTracker.ChangeTrackingEnabled)
                {
                    Tip6.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps for the last Tip slot, Tip7, with Avia_237 and Tip8_id.
        /// </summary>
        private void FixupTip7(Tip previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Avia_237.Contains(this))
            {
                previousValue.Avia_237.Remove(this);
            }
    
            if (Tip7 != null)
            {
                if (!Tip7.Avia_237.Contains(this))
                {
                    Tip7.Avia_237.Add(this);
                }
                Tip8_id = Tip7.id;
            } 
            else if (!skipKeys)
            {
                Tip8_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Tip7")
                    && ChangeTracker.OriginalValues["Tip7"] == Tip7)
                {
                    ChangeTracker.OriginalValues.Remove("Tip7");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Tip7", previousValue);
                }
                if (Tip7 != null && !Tip7.ChangeTracker.ChangeTrackingEnabled)
                {
                    Tip7.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps for Zem; the key it writes is Katzem_id, not a key named after Zem.
        /// </summary>
        private void FixupZem(Zem previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Avia_23.Contains(this))
            {
                previousValue.Avia_23.Remove(this);
            }
    
            if (Zem != null)
            {
                if (!Zem.Avia_23.Contains(this))
                {
                    Zem.Avia_23.Add(this);
                }
                Katzem_id = Zem.id;
            } 
            else if (!skipKeys)
            {
                Katzem_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Zem")
                    && ChangeTracker.OriginalValues["Zem"] == Zem)
                {
                    ChangeTracker.OriginalValues.Remove("Zem");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Zem", previousValue);
                }
                if (Zem != null && !Zem.ChangeTracker.ChangeTrackingEnabled)
                {
                    Zem.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps for Zona with Zona_id and the Avia_23 collection on Zona; as in every fixup,
        /// the key is written before the original reference is recorded.
        /// </summary>
        private void FixupZona(Zona previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Avia_23.Contains(this))
            {
                previousValue.Avia_23.Remove(this);
            }
    
            if (Zona != null)
            {
                if (!Zona.Avia_23.Contains(this))
                {
                    Zona.Avia_23.Add(this);
                }
                Zona_id = Zona.id;
            } 
            else if (!skipKeys)
            {
                Zona_id = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Zona")
                    && ChangeTracker.OriginalValues["Zona"] == Zona)
                {
                    ChangeTracker.OriginalValues.Remove("Zona");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Zona", previousValue);
                }
                if (Zona != null && !Zona.ChangeTracker.ChangeTrackingEnabled)
                {
                    Zona.StartTracking();
                }
            }
        }

        #endregion

    }
}
