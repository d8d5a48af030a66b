/*
 * Holds one record with scalar values, key fields tied to related objects, and child collections,
 * and keeps them consistent under change tracking and DataContract serialization. Each serialized
 * scalar setter ignores equal values and ends in OnPropertyChanged, which marks the shared
 * ChangeTracker Modified and raises PropertyChanged. Setting a navigation reference runs a Fixup
 * method that copies the related object's key into the matching key property and records the old
 * reference as an original value. Changing a key so it no longer matches its related object drops
 * that reference. Collection Fixup handlers set or clear each child's back reference and record
 * additions and removals. While IsDeserializing is true, key syncing and collection fixups are
 * skipped, and tracking is switched on once deserialization ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Torsalin.Common.Attributes;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// IsReference = true makes the DataContractSerializer write a shared object once and refer
    /// back to it, so the graph can hold cycles such as a FiresLog pointing back to this object
    /// through its Fires property. The KnownType list names this type and the type behind each
    /// navigation property and collection, so the serializer accepts them inside the graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Fires))]
    [KnownType(typeof(Les))]
    [KnownType(typeof(Pokrov))]
    [KnownType(typeof(Prich))]
    [KnownType(typeof(Prinad))]
    [KnownType(typeof(Spob))]
    [KnownType(typeof(Zem))]
    [KnownType(typeof(Zona))]
    [KnownType(typeof(FiresLog))]
    [KnownType(typeof(NaletWork))]
    [KnownType(typeof(TklStage))]
    [KnownType(typeof(FireForecast))]
    [KnownType(typeof(ALO))]
    [KnownType(typeof(RNK))]
    [KnownType(typeof(Okatok))]
    [KnownType(typeof(Leshoz))]
    [KnownType(typeof(Leaseholder))]
    [KnownType(typeof(Dinamika))]
    [KnownType(typeof(Poroda))]
    [KnownType(typeof(CulpritFire))]
    public class Fires : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the DataMember properties. Fourteen of them hold keys kept in step
        /// with a navigation field further down: pri_kpri, zon_kod, pr_kod, spo_kod, les_kod,
        /// pok_kod, zem_kod, leaseholderId, aloId, leshozId, lesvoId, rnkId, okatokId and por_kod.
        /// The rest, including _firesId and _id_dinamika, are plain values that no fixup touches.
        /// </summary>
        private string _id;
        private Nullable<decimal> _nNumber;
        private Nullable<decimal> _nNumberKrup;
        private Nullable<decimal> _nAzimut;
        private Nullable<decimal> _nUdalen;
        private Nullable<decimal> _nAzimutNP;
        private Nullable<decimal> _nUdalenNP;
        private Nullable<decimal> _nUdalenVys;
        private Nullable<decimal> _nUdalenPut;
        private Nullable<System.DateTime> _dOsadki;
        private string _cNumProtocol;
        private Nullable<System.DateTime> _dDateProtocol;
        /// <summary>
        /// This key and _zon_kod below are plain decimals, unlike the other _kod keys. FixupPrinad
        /// and FixupZona therefore only copy a related object's key in and never reset these fields
        /// when the reference is cleared.
        /// </summary>
        private decimal _pri_kpri;
        private decimal _zon_kod;
        private Nullable<decimal> _pr_kod;
        private Nullable<decimal> _spo_kod;
        private Nullable<decimal> _les_kod;
        private Nullable<decimal> _pok_kod;
        private Nullable<decimal> _zem_kod;
        private Nullable<System.DateTime> _tTush;
        private string _cPrim;
        private string _id_dinamika;
        private decimal _nYear;
        private Nullable<System.DateTime> _dEdit;
        private Nullable<System.DateTime> _tSoob;
        private Nullable<decimal> _nVeter;
        private Nullable<decimal> _nKPOob;
        private Nullable<decimal> _nKPOlik;
        private decimal _nNumberLes;
        private Nullable<double> _nShirota;
        private Nullable<double> _nDolgota;
        private Nullable<decimal> _costTotal;
        private Nullable<decimal> _costRent;
        private Nullable<decimal> _costDamage;
        private Nullable<System.Guid> _leaseholderId;
        private System.DateTime _dateAdded;
        private Nullable<System.Guid> _aloId;
        /// <summary>
        /// Non-nullable Guid, like _pri_kpri and _zon_kod; FixupLeshoz leaves it unchanged when
        /// Leshoz is set to null.
        /// </summary>
        private System.Guid _leshozId;
        private Nullable<System.Guid> _lesvoId;
        private Nullable<System.Guid> _rnkId;
        private Nullable<System.Guid> _okatokId;
        private Nullable<decimal> _por_kod;
        private Nullable<System.Guid> _firesId;
        private Nullable<decimal> _numberIsdm;
        private Nullable<double> _lossOfWoodM3;
        private Nullable<double> _lossOfWoodRub;
        private Nullable<double> _youngForestLossHa;
        private Nullable<double> _youngForestLossRub;
        private Nullable<double> _productsLossRub;
        private Nullable<double> _includingHarvestedWoodM3;
        private Nullable<double> _includingHarvestedWoodRub;
        private string _protocolCreator;
        private bool _wasNotViewed;
        private string _parsingErrors;
        /// <summary>
        /// Single-object navigation fields. Each setter stores the new value first, then passes the
        /// previous value to its Fixup method, then raises the change.
        /// </summary>
        private Les _les;
        private Pokrov _pokrov;
        private Prich _prich;
        private Prinad _prinad;
        private Spob _spob;
        private Zem _zem;
        private Zona _zona;
        private FiresLog _firesLog;
        /// <summary>
        /// These collections start as null and are created on first read by their property getters,
        /// which also subscribe the matching Fixup handler.
        /// </summary>
        private TrackableCollection<NaletWork> _naletWork;
        private TrackableCollection<TklStage> _tklStage;
        private TrackableCollection<FireForecast> _fireForecast;
        private ALO _aLO;
        private RNK _rNK;
        private Okatok _okatok;
        private Leshoz _leshoz;
        /// <summary>
        /// A second reference of type Leshoz. Its key is _lesvoId, which is compared against, and
        /// copied from, the referenced object's LeshozId.
        /// </summary>
        private Leshoz _lesvo;
        private Leaseholder _leaseholder;
        private TrackableCollection<Dinamika> _dinamika;
        private Poroda _poroda;
        private TrackableCollection<CulpritFire> _culpritFire;

        /// <summary>
        /// The object's key. Once change tracking is on, changing it is refused unless the tracker
        /// state is Added. Equals and GetHashCode both depend on it, so its value decides identity
        /// in comparisons and hash-based collections.
        /// </summary>
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // Example: with tracking enabled and any state other than Added, changing id
                    // from one string to another throws here. The same object in state Added, or
                    // with tracking off, accepts the new value. Assigning the current id fails the
                    // outer check and never reaches this test.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException(
                            "The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }

        /// <summary>
        /// Plain value property. Because of the inequality guard, assigning the current value
        /// raises no PropertyChanged and leaves the tracker state alone. A real change goes through
        /// OnPropertyChanged, which marks the object Modified unless it is Added or Deleted. The
        /// scalar properties without key handling all follow this shape.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nNumber
        {
            get { return _nNumber; }
            set
            {
                // The nullable decimal comparison is lifted. Null versus 0 counts as a change,
                // while 1.0m versus 1.00m compares equal and is skipped even though the scale
                // differs.
                if (_nNumber != value)
                {
                    _nNumber = value;
                    OnPropertyChanged("nNumber");
                }
            }
        }

        [DataMember]
        public Nullable<decimal> nNumberKrup
        {
            get { return _nNumberKrup; }
            set
            {
                if (_nNumberKrup != value)
                {
                    _nNumberKrup = value;
                    OnPropertyChanged("nNumberKrup");
                }
            }
        }

        [DataMember]
        public Nullable<decimal> nAzimut
        {
            get { return _nAzimut; }
            set
            {
                if (_nAzimut != value)
                {
                    _nAzimut = value;
                    OnPropertyChanged("nAzimut");
                }
            }
        }

        [DataMember]
        public Nullable<decimal> nUdalen
        {
            get { return _nUdalen; }
            set
            {
                if (_nUdalen != value)
                {
                    _nUdalen = value;
                    OnPropertyChanged("nUdalen");
                }
            }
        }

        [DataMember]
        public Nullable<decimal> nAzimutNP
        {
            get { return _nAzimutNP; }
            set
            {
                if (_nAzimutNP != value)
                {
                    _nAzimutNP = value;
                    OnPropertyChanged("nAzimutNP");
                }
            }
        }

        [DataMember]
        public Nullable<decimal> nUdalenNP
        {
            get { return _nUdalenNP; }
            set
            {
                if (_nUdalenNP != value)
                {
                    _nUdalenNP = value;
                    OnPropertyChanged("nUdalenNP");
                }
            }
        }

        [DataMember]
        public Nullable<decimal> nUdalenVys
        {
            get { return _nUdalenVys; }
            set
            {
                if (_nUdalenVys != value)
                {
                    _nUdalenVys = value;
                    OnPropertyChanged("nUdalenVys");
                }
            }
        }

        [DataMember]
        public Nullable<decimal> nUdalenPut
        {
            get { return _nUdalenPut; }
            set
            {
                if (_nUdalenPut != value)
                {
                    _nUdalenPut = value;
                    OnPropertyChanged("nUdalenPut");
                }
            }
        }

        [DataMember]
        public Nullable<System.DateTime> dOsadki
        {
            get { return _dOsadki; }
            set
            {
                if (_dOsadki != value)
                {
                    _dOsadki = value;
                    OnPropertyChanged("dOsadki");
                }
            }
        }

        /// <summary>
        /// Strings compare by value and case-sensitively, so changing only the letter case is a
        /// real change and marks the object Modified.
        /// </summary>
        [DataMember]
        public string cNumProtocol
        {
            get { return _cNumProtocol; }
            set
            {
                if (_cNumProtocol != value)
                {
                    _cNumProtocol = value;
                    OnPropertyChanged("cNumProtocol");
                }
            }
        }

        [DataMember]
        public Nullable<System.DateTime> dDateProtocol
        {
            get { return _dDateProtocol; }
            set
            {
                if (_dDateProtocol != value)
                {
                    _dDateProtocol = value;
                    OnPropertyChanged("dDateProtocol");
                }
            }
        }

        /// <summary>
        /// Key of the Prinad reference. Unlike the plain properties, it records its previous value
        /// in the tracker before changing. It also drops Prinad when the new key no longer matches
        /// that object's pri_kpri, so a direct key edit cannot leave key and reference disagreeing.
        /// </summary>
        [DataMember]
        public decimal pri_kpri
        {
            get { return _pri_kpri; }
            set
            {
                if (_pri_kpri != value)
                {
                    // Recorded even during deserialization, since this call sits outside the
                    // IsDeserializing check.
                    ChangeTracker.RecordOriginalValue("pri_kpri", _pri_kpri);
                    // During deserialization both key and reference are filled in from the data,
                    // so they are not compared and Prinad is kept.
                    if (!IsDeserializing)
                    {
                        // Example: Prinad has pri_kpri 4 and the key is set to 7. Prinad is set to
                        // null first; because pri_kpri is not nullable, FixupPrinad leaves the key
                        // alone. Then the field becomes 7 and the change is raised.
                        if (Prinad != null && Prinad.pri_kpri != value)
                        {
                            Prinad = null;
                        }
                    }
                    _pri_kpri = value;
                    OnPropertyChanged("pri_kpri");
                }
            }
        }

        /// <summary>
        /// Key of Zona, handled like pri_kpri. A mismatching Zona is dropped, and because the key
        /// is not nullable, FixupZona never resets it.
        /// </summary>
        [DataMember]
        public decimal zon_kod
        {
            get { return _zon_kod; }
            set
            {
                if (_zon_kod != value)
                {
                    ChangeTracker.RecordOriginalValue("zon_kod", _zon_kod);
                    if (!IsDeserializing)
                    {
                        if (Zona != null && Zona.zon_kod != value)
                        {
                            Zona = null;
                        }
                    }
                    _zon_kod = value;
                    OnPropertyChanged("zon_kod");
                }
            }
        }

        /// <summary>
        /// Nullable key of Prich. Changing it to a value that differs from Prich.pr_kod sets Prich
        /// to null. That runs FixupPrich, which re-enters this setter to write null before the
        /// outer call stores the requested value.
        /// </summary>
        [DataMember]
        public Nullable<decimal> pr_kod
        {
            get { return _pr_kod; }
            set
            {
                if (_pr_kod != value)
                {
                    ChangeTracker.RecordOriginalValue("pr_kod", _pr_kod);
                    if (!IsDeserializing)
                    {
                        // Trace: the key is 3, Prich.pr_kod is 3, and the key is set to 5. Prich =
                        // null runs FixupPrich, which sets pr_kod to null through this setter;
                        // that nested call records 3 too and raises pr_kod. Prich is then
                        // announced, and the outer call stores 5 and raises pr_kod again. The end
                        // state is key 5, no Prich, and two pr_kod notifications.
                        if (Prich != null && Prich.pr_kod != value)
                        {
                            Prich = null;
                        }
                    }
                    _pr_kod = value;
                    OnPropertyChanged("pr_kod");
                }
            }
        }

        /// <summary>
        /// Key of Spob. It follows the same sequence as pr_kod, including the nested null write
        /// when a mismatching Spob is dropped.
        /// </summary>
        [DataMember]
        public Nullable<decimal> spo_kod
        {
            get { return _spo_kod; }
            set
            {
                if (_spo_kod != value)
                {
                    ChangeTracker.RecordOriginalValue("spo_kod", _spo_kod);
                    if (!IsDeserializing)
                    {
                        if (Spob != null && Spob.spo_kod != value)
                        {
                            Spob = null;
                        }
                    }
                    _spo_kod = value;
                    OnPropertyChanged("spo_kod");
                }
            }
        }

        /// <summary>
        /// Key of Les, with the same record, mismatch-drop and nested null write as pr_kod.
        /// </summary>
        [DataMember]
        public Nullable<decimal> les_kod
        {
            get { return _les_kod; }
            set
            {
                if (_les_kod != value)
                {
                    ChangeTracker.RecordOriginalValue("les_kod", _les_kod);
                    if (!IsDeserializing)
                    {
                        if (Les != null && Les.les_kod != value)
                        {
                            Les = null;
                        }
                    }
                    _les_kod = value;
                    OnPropertyChanged("les_kod");
                }
            }
        }

        /// <summary>
        /// Key of Pokrov, handled like pr_kod.
        /// </summary>
        [DataMember]
        public Nullable<decimal> pok_kod
        {
            get { return _pok_kod; }
            set
            {
                if (_pok_kod != value)
                {
                    ChangeTracker.RecordOriginalValue("pok_kod", _pok_kod);
                    if (!IsDeserializing)
                    {
                        if (Pokrov != null && Pokrov.pok_kod != value)
                        {
                            Pokrov = null;
                        }
                    }
                    _pok_kod = value;
                    OnPropertyChanged("pok_kod");
                }
            }
        }

        /// <summary>
        /// Key of Zem, handled like pr_kod.
        /// </summary>
        [DataMember]
        public Nullable<decimal> zem_kod
        {
            get { return _zem_kod; }
            set
            {
                if (_zem_kod != value)
                {
                    ChangeTracker.RecordOriginalValue("zem_kod", _zem_kod);
                    if (!IsDeserializing)
                    {
                        if (Zem != null && Zem.zem_kod != value)
                        {
                            Zem = null;
                        }
                    }
                    _zem_kod = value;
                    OnPropertyChanged("zem_kod");
                }
            }
        }

        [DataMember]
        public Nullable<System.DateTime> tTush
        {
            get { return _tTush; }
            set
            {
                if (_tTush != value)
                {
                    _tTush = value;
                    OnPropertyChanged("tTush");
                }
            }
        }

        [DataMember]
        public string cPrim
        {
            get { return _cPrim; }
            set
            {
                if (_cPrim != value)
                {
                    _cPrim = value;
                    OnPropertyChanged("cPrim");
                }
            }
        }

        [DataMember]
        public string id_dinamika
        {
            get { return _id_dinamika; }
            set
            {
                if (_id_dinamika != value)
                {
                    _id_dinamika = value;
                    OnPropertyChanged("id_dinamika");
                }
            }
        }

        [DataMember]
        public decimal nYear
        {
            get { return _nYear; }
            set
            {
                if (_nYear != value)
                {
                    _nYear = value;
                    OnPropertyChanged("nYear");
                }
            }
        }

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

        [DataMember]
        public Nullable<System.DateTime> tSoob
        {
            get { return _tSoob; }
            set
            {
                if (_tSoob != value)
                {
                    _tSoob = value;
                    OnPropertyChanged("tSoob");
                }
            }
        }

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

        [DataMember]
        public Nullable<decimal> nKPOob
        {
            get { return _nKPOob; }
            set
            {
                if (_nKPOob != value)
                {
                    _nKPOob = value;
                    OnPropertyChanged("nKPOob");
                }
            }
        }

        [DataMember]
        public Nullable<decimal> nKPOlik
        {
            get { return _nKPOlik; }
            set
            {
                if (_nKPOlik != value)
                {
                    _nKPOlik = value;
                    OnPropertyChanged("nKPOlik");
                }
            }
        }

        /// <summary>
        /// Not nullable. When no explicit name has been set, DisplayName prints this value first.
        /// </summary>
        [DataMember]
        public decimal nNumberLes
        {
            get { return _nNumberLes; }
            set
            {
                if (_nNumberLes != value)
                {
                    _nNumberLes = value;
                    OnPropertyChanged("nNumberLes");
                }
            }
        }

        /// <summary>
        /// The nullable double comparison is lifted. Assigning NaN therefore always counts as a
        /// change, because NaN is unequal to itself, and it raises PropertyChanged every time.
        /// </summary>
        [DataMember]
        public Nullable<double> nShirota
        {
            get { return _nShirota; }
            set
            {
                if (_nShirota != value)
                {
                    _nShirota = value;
                    OnPropertyChanged("nShirota");
                }
            }
        }

        [DataMember]
        public Nullable<double> nDolgota
        {
            get { return _nDolgota; }
            set
            {
                if (_nDolgota != value)
                {
                    _nDolgota = value;
                    OnPropertyChanged("nDolgota");
                }
            }
        }

        [DataMember]
        public Nullable<decimal> CostTotal
        {
            get { return _costTotal; }
            set
            {
                if (_costTotal != value)
                {
                    _costTotal = value;
                    OnPropertyChanged("CostTotal");
                }
            }
        }

        [DataMember]
        public Nullable<decimal> CostRent
        {
            get { return _costRent; }
            set
            {
                if (_costRent != value)
                {
                    _costRent = value;
                    OnPropertyChanged("CostRent");
                }
            }
        }

        [DataMember]
        public Nullable<decimal> CostDamage
        {
            get { return _costDamage; }
            set
            {
                if (_costDamage != value)
                {
                    _costDamage = value;
                    OnPropertyChanged("CostDamage");
                }
            }
        }

        /// <summary>
        /// Guid key of Leaseholder, with the same mismatch handling as the decimal keys.
        /// FixupLeaseholder writes null here when the reference is cleared.
        /// </summary>
        [DataMember]
        public Nullable<System.Guid> LeaseholderId
        {
            get { return _leaseholderId; }
            set
            {
                if (_leaseholderId != value)
                {
                    ChangeTracker.RecordOriginalValue("LeaseholderId", _leaseholderId);
                    if (!IsDeserializing)
                    {
                        if (Leaseholder != null && Leaseholder.LeaseholderId != value)
                        {
                            Leaseholder = null;
                        }
                    }
                    _leaseholderId = value;
                    OnPropertyChanged("LeaseholderId");
                }
            }
        }

        /// <summary>
        /// The constructor assigns the local clock time. Deserialization restores the stored value
        /// instead, since the DataContractSerializer does not run constructors.
        /// </summary>
        [DataMember]
        public System.DateTime DateAdded
        {
            get { return _dateAdded; }
            set
            {
                if (_dateAdded != value)
                {
                    _dateAdded = value;
                    OnPropertyChanged("DateAdded");
                }
            }
        }

        /// <summary>
        /// Key of ALO. A mismatching ALO is dropped, and clearing ALO nulls this key through
        /// FixupALO.
        /// </summary>
        [DataMember]
        public Nullable<System.Guid> AloId
        {
            get { return _aloId; }
            set
            {
                if (_aloId != value)
                {
                    ChangeTracker.RecordOriginalValue("AloId", _aloId);
                    if (!IsDeserializing)
                    {
                        if (ALO != null && ALO.AloId != value)
                        {
                            ALO = null;
                        }
                    }
                    _aloId = value;
                    OnPropertyChanged("AloId");
                }
            }
        }

        /// <summary>
        /// Non-nullable Guid key of Leshoz. A mismatching Leshoz is dropped, but clearing Leshoz
        /// leaves this value in place, because FixupLeshoz only copies a key in.
        /// </summary>
        [DataMember]
        public System.Guid LeshozId
        {
            get { return _leshozId; }
            set
            {
                if (_leshozId != value)
                {
                    ChangeTracker.RecordOriginalValue("LeshozId", _leshozId);
                    if (!IsDeserializing)
                    {
                        if (Leshoz != null && Leshoz.LeshozId != value)
                        {
                            Leshoz = null;
                        }
                    }
                    _leshozId = value;
                    OnPropertyChanged("LeshozId");
                }
            }
        }

        /// <summary>
        /// Key of the Lesvo reference. Lesvo is a Leshoz, so the mismatch check reads
        /// Lesvo.LeshozId rather than a property named after Lesvo.
        /// </summary>
        [DataMember]
        public Nullable<System.Guid> LesvoId
        {
            get { return _lesvoId; }
            set
            {
                if (_lesvoId != value)
                {
                    ChangeTracker.RecordOriginalValue("LesvoId", _lesvoId);
                    if (!IsDeserializing)
                    {
                        if (Lesvo != null && Lesvo.LeshozId != value)
                        {
                            Lesvo = null;
                        }
                    }
                    _lesvoId = value;
                    OnPropertyChanged("LesvoId");
                }
            }
        }

        /// <summary>
        /// Key of RNK, with the same drop-on-mismatch and null-on-clear behaviour as AloId.
        /// </summary>
        [DataMember]
        public Nullable<System.Guid> RnkId
        {
            get { return _rnkId; }
            set
            {
                if (_rnkId != value)
                {
                    ChangeTracker.RecordOriginalValue("RnkId", _rnkId);
                    if (!IsDeserializing)
                    {
                        if (RNK != null && RNK.RnkId != value)
                        {
                            RNK = null;
                        }
                    }
                    _rnkId = value;
                    OnPropertyChanged("RnkId");
                }
            }
        }

        /// <summary>
        /// Key of Okatok, handled like AloId.
        /// </summary>
        [DataMember]
        public Nullable<System.Guid> OkatokId
        {
            get { return _okatokId; }
            set
            {
                if (_okatokId != value)
                {
                    ChangeTracker.RecordOriginalValue("OkatokId", _okatokId);
                    if (!IsDeserializing)
                    {
                        if (Okatok != null && Okatok.OkatokId != value)
                        {
                            Okatok = null;
                        }
                    }
                    _okatokId = value;
                    OnPropertyChanged("OkatokId");
                }
            }
        }

        /// <summary>
        /// Key of Poroda, handled like pr_kod.
        /// </summary>
        [DataMember]
        public Nullable<decimal> por_kod
        {
            get { return _por_kod; }
            set
            {
                if (_por_kod != value)
                {
                    ChangeTracker.RecordOriginalValue("por_kod", _por_kod);
                    if (!IsDeserializing)
                    {
                        if (Poroda != null && Poroda.por_kod != value)
                        {
                            Poroda = null;
                        }
                    }
                    _por_kod = value;
                    OnPropertyChanged("por_kod");
                }
            }
        }

        /// <summary>
        /// Nullable Guid with no navigation property behind it. Changes are only notified; no
        /// original value is recorded.
        /// </summary>
        [DataMember]
        public Nullable<System.Guid> FiresId
        {
            get { return _firesId; }
            set
            {
                if (_firesId != value)
                {
                    _firesId = value;
                    OnPropertyChanged("FiresId");
                }
            }
        }

        [DataMember]
        public Nullable<decimal> NumberIsdm
        {
            get { return _numberIsdm; }
            set
            {
                if (_numberIsdm != value)
                {
                    _numberIsdm = value;
                    OnPropertyChanged("NumberIsdm");
                }
            }
        }

        [DataMember]
        public Nullable<double> LossOfWoodM3
        {
            get { return _lossOfWoodM3; }
            set
            {
                if (_lossOfWoodM3 != value)
                {
                    _lossOfWoodM3 = value;
                    OnPropertyChanged("LossOfWoodM3");
                }
            }
        }

        [DataMember]
        public Nullable<double> LossOfWoodRub
        {
            get { return _lossOfWoodRub; }
            set
            {
                if (_lossOfWoodRub != value)
                {
                    _lossOfWoodRub = value;
                    OnPropertyChanged("LossOfWoodRub");
                }
            }
        }

        [DataMember]
        public Nullable<double> YoungForestLossHa
        {
            get { return _youngForestLossHa; }
            set
            {
                if (_youngForestLossHa != value)
                {
                    _youngForestLossHa = value;
                    OnPropertyChanged("YoungForestLossHa");
                }
            }
        }

        [DataMember]
        public Nullable<double> YoungForestLossRub
        {
            get { return _youngForestLossRub; }
            set
            {
                if (_youngForestLossRub != value)
                {
                    _youngForestLossRub = value;
                    OnPropertyChanged("YoungForestLossRub");
                }
            }
        }

        [DataMember]
        public Nullable<double> ProductsLossRub
        {
            get { return _productsLossRub; }
            set
            {
                if (_productsLossRub != value)
                {
                    _productsLossRub = value;
                    OnPropertyChanged("ProductsLossRub");
                }
            }
        }

        [DataMember]
        public Nullable<double> IncludingHarvestedWoodM3
        {
            get { return _includingHarvestedWoodM3; }
            set
            {
                if (_includingHarvestedWoodM3 != value)
                {
                    _includingHarvestedWoodM3 = value;
                    OnPropertyChanged("IncludingHarvestedWoodM3");
                }
            }
        }

        [DataMember]
        public Nullable<double> IncludingHarvestedWoodRub
        {
            get { return _includingHarvestedWoodRub; }
            set
            {
                if (_includingHarvestedWoodRub != value)
                {
                    _includingHarvestedWoodRub = value;
                    OnPropertyChanged("IncludingHarvestedWoodRub");
                }
            }
        }

        [DataMember]
        public string ProtocolCreator
        {
            get { return _protocolCreator; }
            set
            {
                if (_protocolCreator != value)
                {
                    _protocolCreator = value;
                    OnPropertyChanged("ProtocolCreator");
                }
            }
        }

        [DataMember]
        public bool WasNotViewed
        {
            get { return _wasNotViewed; }
            set
            {
                if (_wasNotViewed != value)
                {
                    _wasNotViewed = value;
                    OnPropertyChanged("WasNotViewed");
                }
            }
        }

        [DataMember]
        public string ParsingErrors
        {
            get { return _parsingErrors; }
            set
            {
                if (_parsingErrors != value)
                {
                    _parsingErrors = value;
                    OnPropertyChanged("ParsingErrors");
                }
            }
        }

        /// <summary>
        /// Identity follows id: two instances with the same non-null id are equal. The method falls
        /// back to object.Equals, which is reference equality, when the other object is not a
        /// Fires, when this object is being deserialized, or when id is null.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as Fires;
            // Reference equality applies during deserialization, since id may still be unset while
            // the object is being filled in.
            if (other == null || IsDeserializing)
                return base.Equals(obj);
            else if (id == null)
                return base.Equals(obj);
            // Example: this.id "a" with other.id "a" is equal. Other.id null gives false, because
            // string.Equals with a null argument is false.
            return id.Equals(other.id);
        }


        /// <summary>
        /// Matches Equals: the hash comes from id, or from the reference when id is null. The hash
        /// changes once id is assigned, so id needs to be set before the instance is used as a hash
        /// key; otherwise later lookups use a different hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (id == null)
                return base.GetHashCode();
            return id.GetHashCode();
        }

        /// <summary>
        /// The field is written before FixupLes runs. When FixupLes copies Les.les_kod into
        /// les_kod, the key setter therefore sees a reference whose key matches and keeps it. If
        /// the two steps were swapped, the key setter would test the old reference instead.
        /// </summary>
        [DataMember]
        public Les Les
        {
            get { return _les; }
            set
            {
                // Uses ReferenceEquals rather than Equals, so passing in a different instance
                // always runs the fixup, even if an overridden Equals would call the two equal.
                // Reassigning the same instance does nothing.
                if (!ReferenceEquals(_les, value))
                {
                    var previousValue = _les;
                    _les = value;
                    FixupLes(previousValue);
                    // Navigation changes raise PropertyChanged without touching the tracker state.
                    // Any state change comes from the key setter that the fixup calls.
                    OnNavigationPropertyChanged("Les");
                }
            }
        }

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

        /// <summary>
        /// One-to-one child with a back reference. FixupFiresLog rewires the cascade-delete hook
        /// and the child's Fires property, and under tracking it may mark the replaced FiresLog as
        /// deleted.
        /// </summary>
        [DataMember]
        public FiresLog FiresLog
        {
            get { return _firesLog; }
            set
            {
                if (!ReferenceEquals(_firesLog, value))
                {
                    var previousValue = _firesLog;
                    _firesLog = value;
                    FixupFiresLog(previousValue);
                    OnNavigationPropertyChanged("FiresLog");
                }
            }
        }

        /// <summary>
        /// Never returns null. The first read creates an empty collection already wired to
        /// FixupNaletWork, so adding an item to it sets that item's Fires back reference.
        /// </summary>
        [DataMember]
        public TrackableCollection<NaletWork> NaletWork
        {
            get
            {
                if (_naletWork == null)
                {
                    _naletWork = new TrackableCollection<NaletWork>();
                    _naletWork.CollectionChanged += FixupNaletWork;
                }
                return _naletWork;
            }
            set
            {
                if (!ReferenceEquals(_naletWork, value))
                {
                    // Replacing the whole collection is refused while tracking is on, because the
                    // setter runs no fixup on the items of a swapped-in collection and records
                    // nothing about them.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException(
                            "Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    // The handler moves from the old collection to the new one, so edits to a
                    // discarded collection no longer reach this object. Items already in the new
                    // collection get no fixup here, so their Fires back references stay as they
                    // are.
                    if (_naletWork != null)
                    {
                        _naletWork.CollectionChanged -= FixupNaletWork;
                    }
                    _naletWork = value;
                    if (_naletWork != null)
                    {
                        _naletWork.CollectionChanged += FixupNaletWork;
                    }
                    OnNavigationPropertyChanged("NaletWork");
                }
            }
        }

        /// <summary>
        /// Many-to-many collection. Its items hold a Fires collection of their own rather than a
        /// single reference, and FixupTklStage keeps each side holding the other.
        /// </summary>
        [DataMember]
        public TrackableCollection<TklStage> TklStage
        {
            get
            {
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
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException(
                            "Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    if (_tklStage != null)
                    {
                        _tklStage.CollectionChanged -= FixupTklStage;
                    }
                    _tklStage = value;
                    if (_tklStage != null)
                    {
                        _tklStage.CollectionChanged += FixupTklStage;
                    }
                    OnNavigationPropertyChanged("TklStage");
                }
            }
        }

        /// <summary>
        /// Same lazy creation and replacement rules as NaletWork, wired to FixupFireForecast.
        /// </summary>
        [DataMember]
        public TrackableCollection<FireForecast> FireForecast
        {
            get
            {
                if (_fireForecast == null)
                {
                    _fireForecast = new TrackableCollection<FireForecast>();
                    _fireForecast.CollectionChanged += FixupFireForecast;
                }
                return _fireForecast;
            }
            set
            {
                if (!ReferenceEquals(_fireForecast, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException(
                            "Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    if (_fireForecast != null)
                    {
                        _fireForecast.CollectionChanged -= FixupFireForecast;
                    }
                    _fireForecast = value;
                    if (_fireForecast != null)
                    {
                        _fireForecast.CollectionChanged += FixupFireForecast;
                    }
                    OnNavigationPropertyChanged("FireForecast");
                }
            }
        }

        /// <summary>
        /// The ALO, RNK, Okatok, Leaseholder and Poroda setters follow the same order as Les: store
        /// the field, run the fixup for the key and originals, then notify.
        /// </summary>
        [DataMember]
        public ALO ALO
        {
            get { return _aLO; }
            set
            {
                if (!ReferenceEquals(_aLO, value))
                {
                    var previousValue = _aLO;
                    _aLO = value;
                    FixupALO(previousValue);
                    OnNavigationPropertyChanged("ALO");
                }
            }
        }

        [DataMember]
        public RNK RNK
        {
            get { return _rNK; }
            set
            {
                if (!ReferenceEquals(_rNK, value))
                {
                    var previousValue = _rNK;
                    _rNK = value;
                    FixupRNK(previousValue);
                    OnNavigationPropertyChanged("RNK");
                }
            }
        }

        [DataMember]
        public Okatok Okatok
        {
            get { return _okatok; }
            set
            {
                if (!ReferenceEquals(_okatok, value))
                {
                    var previousValue = _okatok;
                    _okatok = value;
                    FixupOkatok(previousValue);
                    OnNavigationPropertyChanged("Okatok");
                }
            }
        }

        /// <summary>
        /// Clearing this reference leaves LeshozId unchanged, because FixupLeshoz has no null
        /// branch for its non-nullable key.
        /// </summary>
        [DataMember]
        public Leshoz Leshoz
        {
            get { return _leshoz; }
            set
            {
                if (!ReferenceEquals(_leshoz, value))
                {
                    var previousValue = _leshoz;
                    _leshoz = value;
                    FixupLeshoz(previousValue);
                    OnNavigationPropertyChanged("Leshoz");
                }
            }
        }

        /// <summary>
        /// Second Leshoz-typed reference, kept in step with LesvoId rather than LeshozId. Assigning
        /// the same object to both Leshoz and Lesvo sets both keys to its LeshozId.
        /// </summary>
        [DataMember]
        public Leshoz Lesvo
        {
            get { return _lesvo; }
            set
            {
                if (!ReferenceEquals(_lesvo, value))
                {
                    var previousValue = _lesvo;
                    _lesvo = value;
                    FixupLesvo(previousValue);
                    OnNavigationPropertyChanged("Lesvo");
                }
            }
        }

        [DataMember]
        public Leaseholder Leaseholder
        {
            get { return _leaseholder; }
            set
            {
                if (!ReferenceEquals(_leaseholder, value))
                {
                    var previousValue = _leaseholder;
                    _leaseholder = value;
                    FixupLeaseholder(previousValue);
                    OnNavigationPropertyChanged("Leaseholder");
                }
            }
        }

        /// <summary>
        /// Besides the CollectionChanged handler, each item's HandleCascadeDelete is hooked to this
        /// object's ObjectStateChanging event, so every state change of this object reaches the
        /// items.
        /// </summary>
        [DataMember]
        public TrackableCollection<Dinamika> Dinamika
        {
            get
            {
                if (_dinamika == null)
                {
                    _dinamika = new TrackableCollection<Dinamika>();
                    _dinamika.CollectionChanged += FixupDinamika;
                }
                return _dinamika;
            }
            set
            {
                if (!ReferenceEquals(_dinamika, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException(
                            "Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    if (_dinamika != null)
                    {
                        _dinamika.CollectionChanged -= FixupDinamika;
                        // Each item of the outgoing collection is unhooked, so it no longer hears
                        // this object's state changes.
                        foreach (var item in _dinamika)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _dinamika = value;
                    if (_dinamika != null)
                    {
                        _dinamika.CollectionChanged += FixupDinamika;
                        // Each item already in the incoming collection is hooked here, because
                        // FixupDinamika only sees items added later.
                        foreach (var item in _dinamika)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("Dinamika");
                }
            }
        }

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

        /// <summary>
        /// Same lazy creation and replacement rules as NaletWork, wired to FixupCulpritFire.
        /// </summary>
        [DataMember]
        public TrackableCollection<CulpritFire> CulpritFire
        {
            get
            {
                if (_culpritFire == null)
                {
                    _culpritFire = new TrackableCollection<CulpritFire>();
                    _culpritFire.CollectionChanged += FixupCulpritFire;
                }
                return _culpritFire;
            }
            set
            {
                if (!ReferenceEquals(_culpritFire, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException(
                            "Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    if (_culpritFire != null)
                    {
                        _culpritFire.CollectionChanged -= FixupCulpritFire;
                    }
                    _culpritFire = value;
                    if (_culpritFire != null)
                    {
                        _culpritFire.CollectionChanged += FixupCulpritFire;
                    }
                    OnNavigationPropertyChanged("CulpritFire");
                }
            }
        }
        #region ChangeTracking

        /// <summary>
        /// Every scalar change ends up here. Added and Deleted are left as they are, and any other
        /// state becomes Modified. This runs whether or not ChangeTrackingEnabled is set. The first
        /// call creates the tracker through the ChangeTracker getter.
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
        /// Used for references and collections. Subscribers are told of the change, but the state
        /// is not touched here, so a reference change alone marks nothing Modified unless its fixup
        /// writes a key.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region ChangeTracking

        /// <summary>
        /// Public event forwarded to the private _propertyChanged field, which both notify methods
        /// invoke.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Created on first read and serialized with the object, so its state and original values
        /// travel with it. Whichever tracker is current has HandleObjectStateChanging attached.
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
            // Detaching from the old tracker before attaching to the new one stops a replaced
            // tracker from still triggering ClearNavigationProperties on this object. Null is
            // accepted; the next read then creates a fresh tracker.
            set
            {
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }

        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// When the new state is Deleted, every reference and collection is cleared. Through the
        /// fixups, this nulls the nullable keys and records the old references as original values.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// True only between the two serializer callbacks below. Setters and fixups read it to skip
        /// consistency work while data is being filled in.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Called by the DataContractSerializer before any member of this object is read.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Called after all members are read.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is switched on for each deserialized object, so later edits are recorded
            // and replacing a whole collection is refused.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Sets each single reference to null and empties each collection through its getter, so a
        /// collection that was never read is created empty and then cleared. The nullable keys
        /// become null through the fixups, while pri_kpri, zon_kod and LeshozId keep their values.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Les = null;
            Pokrov = null;
            Prich = null;
            Prinad = null;
            Spob = null;
            Zem = null;
            Zona = null;
            FiresLog = null;
            NaletWork.Clear();
            TklStage.Clear();
            FireForecast.Clear();
            ALO = null;
            RNK = null;
            Okatok = null;
            Leshoz = null;
            Lesvo = null;
            Leaseholder = null;
            Dinamika.Clear();
            Poroda = null;
            CulpritFire.Clear();
        }

        #endregion

        #region Association Fixup

        /// <summary>
        /// Common shape of the key-bearing fixups: copy the related key in or null it, update the
        /// original-value record, then start tracking on the newly attached object. The only caller
        /// here is the Les setter, and it leaves skipKeys false, so clearing Les always nulls
        /// les_kod.
        /// </summary>
        private void FixupLes(Les previousValue, bool skipKeys = false)
        {
            // Nothing is synced during deserialization; key and reference stay exactly as the data
            // gave them.
            if (IsDeserializing)
            {
                return;
            }

            if (Les != null)
            {
                // Written through the property rather than the field, so the key change is
                // recorded, notified and marks the object Modified.
                les_kod = Les.les_kod;
            }
            else if (!skipKeys)
            {
                les_kod = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Undo detection: if the recorded original reference is the one now set, the entry
                // is removed rather than overwritten. Example: Les goes from A to B, so A is
                // recorded; then it goes back to A, and the A entry is deleted, so the tracker no
                // longer lists a change for Les.
                if (ChangeTracker.OriginalValues.ContainsKey("Les")
                    && ChangeTracker.OriginalValues["Les"] == Les)
                {
                    ChangeTracker.OriginalValues.Remove("Les");
                }
                else
                {
                    // Otherwise previousValue is recorded. Whether a second change keeps the first
                    // recorded value is up to RecordOriginalValue.
                    ChangeTracker.RecordOriginalValue("Les", previousValue);
                }
                // The newly attached object starts tracking too, so changes made to it afterwards
                // are recorded.
                if (Les != null && !Les.ChangeTracker.ChangeTrackingEnabled)
                {
                    Les.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupLes, for Pokrov and pok_kod.
        /// </summary>
        private void FixupPokrov(Pokrov previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (Pokrov != null)
            {
                pok_kod = Pokrov.pok_kod;
            }
            else if (!skipKeys)
            {
                pok_kod = null;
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
        /// Same steps as FixupLes, for Prich and pr_kod.
        /// </summary>
        private void FixupPrich(Prich previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (Prich != null)
            {
                pr_kod = Prich.pr_kod;
            }
            else if (!skipKeys)
            {
                pr_kod = null;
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
        /// Like FixupLes, but without skipKeys or a null branch: clearing Prinad leaves pri_kpri
        /// unchanged because that key is not nullable.
        /// </summary>
        private void FixupPrinad(Prinad previousValue)
        {

            if (IsDeserializing)
            {
                return;
            }

            if (Prinad != null)
            {
                pri_kpri = Prinad.pri_kpri;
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
        /// Same steps as FixupLes, for Spob and spo_kod.
        /// </summary>
        private void FixupSpob(Spob previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (Spob != null)
            {
                spo_kod = Spob.spo_kod;
            }
            else if (!skipKeys)
            {
                spo_kod = null;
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
        /// Same steps as FixupLes, for Zem and zem_kod.
        /// </summary>
        private void FixupZem(Zem previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (Zem != null)
            {
                zem_kod = Zem.zem_kod;
            }
            else if (!skipKeys)
            {
                zem_kod = null;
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
        /// Like FixupPrinad: it copies zon_kod from a non-null Zona and never resets the
        /// non-nullable key.
        /// </summary>
        private void FixupZona(Zona previousValue)
        {

            if (IsDeserializing)
            {
                return;
            }

            if (Zona != null)
            {
                zon_kod = Zona.zon_kod;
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

        /// <summary>
        /// Fixup for the one-to-one FiresLog child, which has no key on this side. Instead it
        /// maintains the child's Fires back reference and a cascade-delete subscription.
        /// </summary>
        private void FixupFiresLog(FiresLog previousValue)
        {
            // The subscription swap runs before the deserialization check, so a deserialized
            // FiresLog is also hooked to this object's state changes.
            if (previousValue != null)
            {
                ChangeTracker.ObjectStateChanging -= previousValue.HandleCascadeDelete;
            }

            if (FiresLog != null)
            {
                ChangeTracker.ObjectStateChanging += FiresLog.HandleCascadeDelete;
            }

            if (IsDeserializing)
            {
                return;
            }

            // Clean up the previously related item if it hasn't already been cleaned up.
            if (previousValue != null && previousValue.Fires == this)
            {
                previousValue.Fires = null;
            }

            // Change the opposite end of the association, if necessary.
            if (FiresLog != null)
            {
                FiresLog.Fires = this;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Reverting to the originally recorded FiresLog removes the record and deletes
                // nothing.
                if (ChangeTracker.OriginalValues.ContainsKey("FiresLog")
                    && ChangeTracker.OriginalValues["FiresLog"] == FiresLog)
                {
                    ChangeTracker.OriginalValues.Remove("FiresLog");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("FiresLog", previousValue);
                    // A replaced FiresLog that is not in the Added state is marked deleted; one
                    // still in the Added state is only dropped. Example: replacing a Modified log
                    // with a new one calls MarkAsDeleted on the old log.
                    if (previousValue != null && previousValue.ChangeTracker.State != ObjectState.Added)
                    {
                        previousValue.MarkAsDeleted();
                    }
                }
                if (FiresLog != null && !FiresLog.ChangeTracker.ChangeTrackingEnabled)
                {
                    FiresLog.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupLes, for ALO and AloId.
        /// </summary>
        private void FixupALO(ALO previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (ALO != null)
            {
                AloId = ALO.AloId;
            }
            else if (!skipKeys)
            {
                AloId = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ALO")
                    && ChangeTracker.OriginalValues["ALO"] == ALO)
                {
                    ChangeTracker.OriginalValues.Remove("ALO");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ALO", previousValue);
                }
                if (ALO != null && !ALO.ChangeTracker.ChangeTrackingEnabled)
                {
                    ALO.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupLes, for RNK and RnkId.
        /// </summary>
        private void FixupRNK(RNK previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (RNK != null)
            {
                RnkId = RNK.RnkId;
            }
            else if (!skipKeys)
            {
                RnkId = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("RNK")
                    && ChangeTracker.OriginalValues["RNK"] == RNK)
                {
                    ChangeTracker.OriginalValues.Remove("RNK");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("RNK", previousValue);
                }
                if (RNK != null && !RNK.ChangeTracker.ChangeTrackingEnabled)
                {
                    RNK.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupLes, for Okatok and OkatokId.
        /// </summary>
        private void FixupOkatok(Okatok previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (Okatok != null)
            {
                OkatokId = Okatok.OkatokId;
            }
            else if (!skipKeys)
            {
                OkatokId = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Okatok")
                    && ChangeTracker.OriginalValues["Okatok"] == Okatok)
                {
                    ChangeTracker.OriginalValues.Remove("Okatok");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Okatok", previousValue);
                }
                if (Okatok != null && !Okatok.ChangeTracker.ChangeTrackingEnabled)
                {
                    Okatok.StartTracking();
                }
            }

        }

        /// <summary>
        /// Like FixupPrinad: it copies LeshozId from a non-null Leshoz and leaves the key alone
        /// when Leshoz is cleared.
        /// </summary>
        private void FixupLeshoz(Leshoz previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (Leshoz != null)
            {
                LeshozId = Leshoz.LeshozId;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Leshoz")
                    && ChangeTracker.OriginalValues["Leshoz"] == Leshoz)
                {
                    ChangeTracker.OriginalValues.Remove("Leshoz");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Leshoz", previousValue);
                }

                if (Leshoz != null && !Leshoz.ChangeTracker.ChangeTrackingEnabled)
                {
                    Leshoz.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupLes, except the key is read from Lesvo.LeshozId, because Lesvo is a
        /// Leshoz.
        /// </summary>
        private void FixupLesvo(Leshoz previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (Lesvo != null)
            {
                LesvoId = Lesvo.LeshozId;
            }
            else if (!skipKeys)
            {
                LesvoId = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Lesvo")
                    && ChangeTracker.OriginalValues["Lesvo"] == Lesvo)
                {
                    ChangeTracker.OriginalValues.Remove("Lesvo");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Lesvo", previousValue);
                }
                if (Lesvo != null && !Lesvo.ChangeTracker.ChangeTrackingEnabled)
                {
                    Lesvo.StartTracking();
                }
            }

        }

        /// <summary>
        /// Same steps as FixupLes, for Leaseholder and LeaseholderId.
        /// </summary>
        private void FixupLeaseholder(Leaseholder previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (Leaseholder != null)
            {
                LeaseholderId = Leaseholder.LeaseholderId;
            }
            else if (!skipKeys)
            {
                LeaseholderId = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Leaseholder")
                    && ChangeTracker.OriginalValues["Leaseholder"] == Leaseholder)
                {
                    ChangeTracker.OriginalValues.Remove("Leaseholder");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Leaseholder", previousValue);
                }
                if (Leaseholder != null && !Leaseholder.ChangeTracker.ChangeTrackingEnabled)
                {
                    Leaseholder.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupLes, for Poroda and por_kod.
        /// </summary>
        private void FixupPoroda(Poroda previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (Poroda != null)
            {
                por_kod = Poroda.por_kod;
            }
            else if (!skipKeys)
            {
                por_kod = null;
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
        /// Runs on every CollectionChanged of NaletWork. Added items get this object as their Fires
        /// reference and, under tracking, start tracking and are recorded as additions. Removed
        /// items lose the back reference only if it still points here, and are recorded as
        /// removals.
        /// </summary>
        private void FixupNaletWork(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // A Move only reorders items, so no reference or record changes. During
            // deserialization, items keep what the data gave them.
            if (IsDeserializing || e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Move)
            {
                return;
            }

            // A Replace event carries both NewItems and OldItems, so the new item is attached
            // before the old one is detached.
            if (e.NewItems != null)
            {
                foreach (NaletWork item in e.NewItems)
                {
                    item.Fires = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("NaletWork", item);
                    }
                }

            }

            if (e.OldItems != null)
            {
                foreach (NaletWork item in e.OldItems)
                {
                    // Checked by reference, so an item already reassigned to another Fires is not
                    // set back to null.
                    if (ReferenceEquals(item.Fires, this))
                    {
                        item.Fires = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("NaletWork", item);
                    }
                }

            }
        }

        /// <summary>
        /// Many-to-many version of the collection fixup. Instead of setting a single back
        /// reference, it adds this object to the item's own Fires collection, and removes it when
        /// the item leaves.
        /// </summary>
        private void FixupTklStage(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Move)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (TklStage item in e.NewItems)
                {
                    // The Contains test keeps this object from being added twice to the item's
                    // Fires collection.
                    if (!item.Fires.Contains(this))
                    {
                        item.Fires.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("TklStage", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (TklStage item in e.OldItems)
                {
                    if (item.Fires.Contains(this))
                    {
                        item.Fires.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("TklStage", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as FixupNaletWork, for FireForecast items.
        /// </summary>
        private void FixupFireForecast(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Move)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (FireForecast item in e.NewItems)
                {
                    item.Fires = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("FireForecast", item);
                    }
                }

            }

            if (e.OldItems != null)
            {
                foreach (FireForecast item in e.OldItems)
                {
                    if (ReferenceEquals(item.Fires, this))
                    {
                        item.Fires = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("FireForecast", item);
                    }
                }

            }
        }

        /// <summary>
        /// Same steps as FixupNaletWork, plus the cascade-delete hook for each item.
        /// </summary>
        private void FixupDinamika(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Move)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (Dinamika item in e.NewItems)
                {
                    item.Fires = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Dinamika", item);
                    }
                    // Outside the tracking check: each added item is hooked to this object's
                    // ObjectStateChanging event whether or not tracking is on.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }

            }

            if (e.OldItems != null)
            {
                foreach (Dinamika item in e.OldItems)
                {
                    if (ReferenceEquals(item.Fires, this))
                    {
                        item.Fires = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Dinamika", item);
                    }
                    // Removed items are unhooked, also regardless of tracking, so a removed
                    // Dinamika no longer hears this object's state changes.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }

            }
        }

        /// <summary>
        /// Same steps as FixupNaletWork, for CulpritFire items.
        /// </summary>
        private void FixupCulpritFire(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Move)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (CulpritFire item in e.NewItems)
                {
                    item.Fires = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("CulpritFire", item);
                    }
                }

            }

            if (e.OldItems != null)
            {
                foreach (CulpritFire item in e.OldItems)
                {
                    if (ReferenceEquals(item.Fires, this))
                    {
                        item.Fires = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("CulpritFire", item);
                    }
                }

            }
        }
        #endregion
        #region Non Persisted

        /// <summary>
        /// From here to the end, only cod_leshoz, cod_lesvo and alo_bzo carry DataMember. The
        /// DataContractSerializer leaves the other properties out, and they have no change
        /// notification or tracking.
        /// </summary>
        [NotVisibleForAudit(true)]
        public string ShirotaPartial { get; set; }
        [NotVisibleForAudit(true)]
        public string DolgotaPartial { get; set; }
        [NotVisibleForAudit(true)]
        public string TerName { get; set; }
        [NotVisibleForAudit(true)]
        public string TerCode { get; set; }
        [NotVisibleForAudit(true)]
        public string ALOName { get; set; }
        [NotVisibleForAudit(true)]
        public string NameLeshoz { get; set; }
        [NotVisibleForAudit(true)]

        public string NameSubLeshoz { get; set; }

        /// <summary>
        /// Assigning DateAdded runs OnPropertyChanged, so the tracker is created during
        /// construction and its state becomes Modified unless it is already Added or Deleted.
        /// </summary>
        public Fires()
        {
            DateAdded = DateTime.Now;
        }


        /// <summary>
        /// Plain holders. Nothing in this class fills them from the Dinamika collection or keeps
        /// them in step with it.
        /// </summary>
        [NotVisibleForAudit(true)]
        public Dinamika FirstDinamika { get; set; }

        [NotVisibleForAudit(true)]
        public Dinamika LastDinamika { get; set; }

        /// <summary>
        /// Set by the check of the fire's people and technic types: whether repeated people or
        /// technic records count in the plot.
        /// </summary>
        [NotVisibleForAudit(true)]
        public Nullable<bool> IsIncludedPlotPeopleRepitation { get; set; }

        /// <summary>
        /// No code in this class reads or writes this flag, so its value is whatever callers
        /// assign.
        /// </summary>
        [NotVisibleForAudit(true)]
        public Nullable<bool> IsIncludedPlotTechicRepitation { get; set; }

        [NotVisibleForAudit(true)]
        public string DisplayKvartalVydel { get; set; }

        /// <summary>
        /// Not a DataMember, so an explicit display name is lost on serialization and the computed
        /// form is used afterwards.
        /// </summary>
        private string displayName;
        [NotVisibleForAudit(true)]
        public string DisplayName
        {
            get
            {
                // Example: with no explicit name, nNumberLes 12 and a Leshoz whose name_lesh is
                // "North" give "12, North". With Leshoz null the result is "12, ", since
                // string.Format prints null as empty. An assigned empty string counts as unset.
                return string.IsNullOrEmpty(displayName)
                    ? string.Format("{0}, {1}", nNumberLes, Leshoz != null ? Leshoz.name_lesh : null)
                    : displayName;
            }
            set
            {
                displayName = value;
            }
        }

        /// <summary>
        /// This property, cod_lesvo and alo_bzo are serialized but have private setters, and no
        /// code in this class writes them, so their values arrive only through deserialization.
        /// Browsable(false) hides them from property grids.
        /// </summary>
        [NotVisibleForAudit(true)]
        [DataMember]
        [Browsable(false)]
        public string cod_leshoz { get; private set; }

        [NotVisibleForAudit(true)]
        [DataMember]
        [Browsable(false)]
        public string cod_lesvo { get; private set; }

        [NotVisibleForAudit(true)]
        [DataMember]
        [Browsable(false)]
        public string alo_bzo { get; private set; }
        #endregion
    }
}
