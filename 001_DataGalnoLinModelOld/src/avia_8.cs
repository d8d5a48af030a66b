/*
 * Defines a serializable entity with change tracking. It exposes a string key, three string
 * foreign-key values, many nullable int and decimal figures and a decimal year, and each property
 * raises change notifications. Every scalar setter reports through OnPropertyChanged, which also
 * moves the shared ObjectChangeTracker to Modified unless the entity is Added or Deleted. The
 * three foreign-key strings are kept in step with the navigation properties ALO1, Prinad and Ter1.
 * Each navigation setter runs a Fixup method that moves this entity between the related objects'
 * avia_8 collections, copies the related id into the foreign-key string and records the replaced
 * reference. During data-contract deserialization the IsDeserializing flag suppresses that
 * cross-object fixup, and the OnDeserialized callback then switches change tracking on.
 */
using System;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Data.EntityClient;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;
namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// KnownType lets DataContractSerializer accept ALO, Prinad and Ter instances in the navigation
    /// properties. IsReference=true serializes object identity, so the cycle from this entity to
    /// ALO1, to ALO1.avia_8 and back to this is written once and restored as shared references
    /// rather than duplicated copies.
    /// </summary>
    [KnownType(typeof(Ter))]
    [KnownType(typeof(ALO))]
    [KnownType(typeof(Prinad))]
    [DataContract(IsReference=true)]
    public class avia_8: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for the key. Unlike the foreign-key strings below, a change to it is
        /// stored without recording an original value.
        /// </summary>
        private string _id;
        [DataMember()]
        public string id
        {
            get
            {
                return _id;
            }
            set
            {
                // Plain string comparison: assigning the same text does nothing, so there is no
                // exception and no notification even on a tracked, Unchanged entity.
                if (_id != value)
                {
                    // The key is writable while tracking is off (for example during
                    // deserialization, before OnDeserializedMethod enables tracking) or while the
                    // entity is Added. A tracked entity in any other state, such as Unchanged or
                    // Modified, gets InvalidOperationException and keeps its old id.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }
                    _id = value;
                    // A key change on an Added entity leaves the state Added, because
                    // OnPropertyChanged only promotes other states to Modified.
                    OnPropertyChanged("id");
                }
            }
        }
    
        /// <summary>
        /// Foreign-key value matched against Prinad.id. FixupPrinad writes it, and writing it here
        /// can detach Prinad.
        /// </summary>
        private string _pri_kpri;
        [DataMember()]
        public string pri_kpri
        {
            get
            {
                return _pri_kpri;
            }
            set
            {
                if (_pri_kpri != value)
                {
                    // The previous value goes to the tracker before anything changes, so the
                    // record holds the value as it was before this assignment and before any
                    // navigation detach below.
                    ChangeTracker.RecordOriginalValue("pri_kpri", _pri_kpri);
                    // While deserializing, the navigation property may not be populated yet, so
                    // the consistency check is skipped and only the raw string is stored.
                    if (!IsDeserializing)
                    {
                        // A stale reference is dropped: with Prinad.id "A" and pri_kpri set to
                        // "B", Prinad becomes null, and its fixup removes this entity from the old
                        // Prinad.avia_8. When FixupPrinad itself assigns pri_kpri = Prinad.id the
                        // ids match, so this branch does not fire and no loop arises.
                        if (Prinad != null && Prinad.id != value)
                        {
                            Prinad = null;
                        }
                    }
                    // Assigned after the possible detach. Setting Prinad to null never writes
                    // pri_kpri, so the new value survives.
                    _pri_kpri = value;
                    OnPropertyChanged("pri_kpri");
                }
            }
        }
    
        /// <summary>
        /// Foreign-key value paired with Ter1, in the same way pri_kpri is paired with Prinad.
        /// </summary>
        private string _ter;
        [DataMember()]
        public string ter
        {
            get
            {
                return _ter;
            }
            set
            {
                if (_ter != value)
                {
                    // Recorded before the possible Ter1 detach, in the same order as for pri_kpri.
                    ChangeTracker.RecordOriginalValue("ter", _ter);
                    if (!IsDeserializing)
                    {
                        // Ter1 is cleared only when it is attached and its id disagrees. An equal
                        // id, as when FixupTer1 copies Ter1.id here, keeps the reference.
                        if (Ter1 != null && Ter1.id != value)
                        {
                            Ter1 = null;
                        }
                    }
                    _ter = value;
                    OnPropertyChanged("ter");
                }
            }
        }
    
        /// <summary>
        /// Foreign-key value paired with ALO1. Its setter follows the same order: record, check,
        /// detach, assign, notify.
        /// </summary>
        private string _alo;
        [DataMember()]
        public string alo
        {
            get
            {
                return _alo;
            }
            set
            {
                if (_alo != value)
                {
                    ChangeTracker.RecordOriginalValue("alo", _alo);
                    if (!IsDeserializing)
                    {
                        // For example, with ALO1.id "X" and alo set to "Y", ALO1 becomes null and
                        // this entity leaves the old ALO's avia_8 collection before alo takes "Y".
                        if (ALO1 != null && ALO1.id != value)
                        {
                            ALO1 = null;
                        }
                    }
                    _alo = value;
                    OnPropertyChanged("alo");
                }
            }
        }
    
        /// <summary>
        /// From here on the nullable figures are plain data. Their setters record no original value
        /// and touch no other object; they only notify and trigger the Modified transition.
        /// </summary>
        private Nullable<int> _nPps;
        [DataMember()]
        public Nullable<int> nPps
        {
            get
            {
                return _nPps;
            }
            set
            {
                // Lifted Nullable<int> comparison: null to null or 5 to 5 is no change, while null
                // to 0 counts as a change.
                if (_nPps != value)
                {
                    _nPps = value;
                    // On an Unchanged entity, the first edit like this turns the state to
                    // Modified. On an Added or Deleted entity the state is kept and listeners only
                    // hear "nPps".
                    OnPropertyChanged("nPps");
                }
            }
        }
    
        private Nullable<int> _nDps;
        [DataMember()]
        public Nullable<int> nDps
        {
            get
            {
                return _nDps;
            }
            set
            {
                if (_nDps != value)
                {
                    _nDps = value;
                    OnPropertyChanged("nDps");
                }
            }
        }
    
        private Nullable<int> _nPrAll;
        [DataMember()]
        public Nullable<int> nPrAll
        {
            get
            {
                return _nPrAll;
            }
            set
            {
                if (_nPrAll != value)
                {
                    _nPrAll = value;
                    OnPropertyChanged("nPrAll");
                }
            }
        }
    
        /// <summary>
        /// Each figure and its Ass-suffixed partner are independent properties. No setter here
        /// derives one from the other or checks them against each other, so any relation between
        /// them is left to callers.
        /// </summary>
        private Nullable<int> _nPrAllAss;
        [DataMember()]
        public Nullable<int> nPrAllAss
        {
            get
            {
                return _nPrAllAss;
            }
            set
            {
                if (_nPrAllAss != value)
                {
                    _nPrAllAss = value;
                    OnPropertyChanged("nPrAllAss");
                }
            }
        }
    
        private Nullable<int> _nPrProizv;
        [DataMember()]
        public Nullable<int> nPrProizv
        {
            get
            {
                return _nPrProizv;
            }
            set
            {
                if (_nPrProizv != value)
                {
                    _nPrProizv = value;
                    OnPropertyChanged("nPrProizv");
                }
            }
        }
    
        private Nullable<int> _nPrProizvAss;
        [DataMember()]
        public Nullable<int> nPrProizvAss
        {
            get
            {
                return _nPrProizvAss;
            }
            set
            {
                if (_nPrProizvAss != value)
                {
                    _nPrProizvAss = value;
                    OnPropertyChanged("nPrProizvAss");
                }
            }
        }
    
        private Nullable<int> _nSpAll;
        [DataMember()]
        public Nullable<int> nSpAll
        {
            get
            {
                return _nSpAll;
            }
            set
            {
                if (_nSpAll != value)
                {
                    _nSpAll = value;
                    OnPropertyChanged("nSpAll");
                }
            }
        }
    
        private Nullable<int> _nSpAllAss;
        [DataMember()]
        public Nullable<int> nSpAllAss
        {
            get
            {
                return _nSpAllAss;
            }
            set
            {
                if (_nSpAllAss != value)
                {
                    _nSpAllAss = value;
                    OnPropertyChanged("nSpAllAss");
                }
            }
        }
    
        private Nullable<int> _nSpProizv;
        [DataMember()]
        public Nullable<int> nSpProizv
        {
            get
            {
                return _nSpProizv;
            }
            set
            {
                if (_nSpProizv != value)
                {
                    _nSpProizv = value;
                    OnPropertyChanged("nSpProizv");
                }
            }
        }
    
        private Nullable<int> _nSpProizvAss;
        [DataMember()]
        public Nullable<int> nSpProizvAss
        {
            get
            {
                return _nSpProizvAss;
            }
            set
            {
                if (_nSpProizvAss != value)
                {
                    _nSpProizvAss = value;
                    OnPropertyChanged("nSpProizvAss");
                }
            }
        }
    
        private Nullable<int> _nPpkVs;
        [DataMember()]
        public Nullable<int> nPpkVs
        {
            get
            {
                return _nPpkVs;
            }
            set
            {
                if (_nPpkVs != value)
                {
                    _nPpkVs = value;
                    OnPropertyChanged("nPpkVs");
                }
            }
        }
    
        private Nullable<int> _nPpkVsAss;
        [DataMember()]
        public Nullable<int> nPpkVsAss
        {
            get
            {
                return _nPpkVsAss;
            }
            set
            {
                if (_nPpkVsAss != value)
                {
                    _nPpkVsAss = value;
                    OnPropertyChanged("nPpkVsAss");
                }
            }
        }
    
        private Nullable<int> _nPpkTr;
        [DataMember()]
        public Nullable<int> nPpkTr
        {
            get
            {
                return _nPpkTr;
            }
            set
            {
                if (_nPpkTr != value)
                {
                    _nPpkTr = value;
                    OnPropertyChanged("nPpkTr");
                }
            }
        }
    
        private Nullable<int> _nPpkTrAss;
        [DataMember()]
        public Nullable<int> nPpkTrAss
        {
            get
            {
                return _nPpkTrAss;
            }
            set
            {
                if (_nPpkTrAss != value)
                {
                    _nPpkTrAss = value;
                    OnPropertyChanged("nPpkTrAss");
                }
            }
        }
    
        private Nullable<int> _nOhrVs;
        [DataMember()]
        public Nullable<int> nOhrVs
        {
            get
            {
                return _nOhrVs;
            }
            set
            {
                if (_nOhrVs != value)
                {
                    _nOhrVs = value;
                    OnPropertyChanged("nOhrVs");
                }
            }
        }
    
        private Nullable<int> _nOhrVsAss;
        [DataMember()]
        public Nullable<int> nOhrVsAss
        {
            get
            {
                return _nOhrVsAss;
            }
            set
            {
                if (_nOhrVsAss != value)
                {
                    _nOhrVsAss = value;
                    OnPropertyChanged("nOhrVsAss");
                }
            }
        }
    
        private Nullable<int> _nOhrTr;
        [DataMember()]
        public Nullable<int> nOhrTr
        {
            get
            {
                return _nOhrTr;
            }
            set
            {
                if (_nOhrTr != value)
                {
                    _nOhrTr = value;
                    OnPropertyChanged("nOhrTr");
                }
            }
        }
    
        private Nullable<int> _nOhrTrAss;
        [DataMember()]
        public Nullable<int> nOhrTrAss
        {
            get
            {
                return _nOhrTrAss;
            }
            set
            {
                if (_nOhrTrAss != value)
                {
                    _nOhrTrAss = value;
                    OnPropertyChanged("nOhrTrAss");
                }
            }
        }
    
        private Nullable<int> _nPrivlVs;
        [DataMember()]
        public Nullable<int> nPrivlVs
        {
            get
            {
                return _nPrivlVs;
            }
            set
            {
                if (_nPrivlVs != value)
                {
                    _nPrivlVs = value;
                    OnPropertyChanged("nPrivlVs");
                }
            }
        }
    
        private Nullable<int> _nPrivlVsAss;
        [DataMember()]
        public Nullable<int> nPrivlVsAss
        {
            get
            {
                return _nPrivlVsAss;
            }
            set
            {
                if (_nPrivlVsAss != value)
                {
                    _nPrivlVsAss = value;
                    OnPropertyChanged("nPrivlVsAss");
                }
            }
        }
    
        private Nullable<int> _nPrivlTr;
        [DataMember()]
        public Nullable<int> nPrivlTr
        {
            get
            {
                return _nPrivlTr;
            }
            set
            {
                if (_nPrivlTr != value)
                {
                    _nPrivlTr = value;
                    OnPropertyChanged("nPrivlTr");
                }
            }
        }
    
        private Nullable<int> _nPrivlTrAss;
        [DataMember()]
        public Nullable<int> nPrivlTrAss
        {
            get
            {
                return _nPrivlTrAss;
            }
            set
            {
                if (_nPrivlTrAss != value)
                {
                    _nPrivlTrAss = value;
                    OnPropertyChanged("nPrivlTrAss");
                }
            }
        }
    
        /// <summary>
        /// The decimal figures follow the same pattern. Nullable&lt;decimal&gt; comparison is
        /// numeric, so 1.0 and 1.00 compare equal; replacing one with the other raises no
        /// notification and leaves the state alone.
        /// </summary>
        private Nullable<decimal> _nGruzVs;
        [DataMember()]
        public Nullable<decimal> nGruzVs
        {
            get
            {
                return _nGruzVs;
            }
            set
            {
                if (_nGruzVs != value)
                {
                    _nGruzVs = value;
                    OnPropertyChanged("nGruzVs");
                }
            }
        }
    
        private Nullable<decimal> _nGruzVsAss;
        [DataMember()]
        public Nullable<decimal> nGruzVsAss
        {
            get
            {
                return _nGruzVsAss;
            }
            set
            {
                if (_nGruzVsAss != value)
                {
                    _nGruzVsAss = value;
                    OnPropertyChanged("nGruzVsAss");
                }
            }
        }
    
        private Nullable<decimal> _nGruzTr;
        [DataMember()]
        public Nullable<decimal> nGruzTr
        {
            get
            {
                return _nGruzTr;
            }
            set
            {
                if (_nGruzTr != value)
                {
                    _nGruzTr = value;
                    OnPropertyChanged("nGruzTr");
                }
            }
        }
    
        private Nullable<decimal> _nGruzTrAss;
        [DataMember()]
        public Nullable<decimal> nGruzTrAss
        {
            get
            {
                return _nGruzTrAss;
            }
            set
            {
                if (_nGruzTrAss != value)
                {
                    _nGruzTrAss = value;
                    OnPropertyChanged("nGruzTrAss");
                }
            }
        }
    
        /// <summary>
        /// The To1, From1 and From5 figures are separate nullable ints. No setter checks a range,
        /// so null and any int value are stored as given.
        /// </summary>
        private Nullable<int> _nMvysTo1;
        [DataMember()]
        public Nullable<int> nMvysTo1
        {
            get
            {
                return _nMvysTo1;
            }
            set
            {
                if (_nMvysTo1 != value)
                {
                    _nMvysTo1 = value;
                    OnPropertyChanged("nMvysTo1");
                }
            }
        }
    
        private Nullable<int> _nMvysTo1Ass;
        [DataMember()]
        public Nullable<int> nMvysTo1Ass
        {
            get
            {
                return _nMvysTo1Ass;
            }
            set
            {
                if (_nMvysTo1Ass != value)
                {
                    _nMvysTo1Ass = value;
                    OnPropertyChanged("nMvysTo1Ass");
                }
            }
        }
    
        private Nullable<int> _nNaspTo1;
        [DataMember()]
        public Nullable<int> nNaspTo1
        {
            get
            {
                return _nNaspTo1;
            }
            set
            {
                if (_nNaspTo1 != value)
                {
                    _nNaspTo1 = value;
                    OnPropertyChanged("nNaspTo1");
                }
            }
        }
    
        private Nullable<int> _nNaspTo1Ass;
        [DataMember()]
        public Nullable<int> nNaspTo1Ass
        {
            get
            {
                return _nNaspTo1Ass;
            }
            set
            {
                if (_nNaspTo1Ass != value)
                {
                    _nNaspTo1Ass = value;
                    OnPropertyChanged("nNaspTo1Ass");
                }
            }
        }
    
        private Nullable<int> _nMvysFrom1;
        [DataMember()]
        public Nullable<int> nMvysFrom1
        {
            get
            {
                return _nMvysFrom1;
            }
            set
            {
                if (_nMvysFrom1 != value)
                {
                    _nMvysFrom1 = value;
                    OnPropertyChanged("nMvysFrom1");
                }
            }
        }
    
        private Nullable<int> _nMvysFrom1Ass;
        [DataMember()]
        public Nullable<int> nMvysFrom1Ass
        {
            get
            {
                return _nMvysFrom1Ass;
            }
            set
            {
                if (_nMvysFrom1Ass != value)
                {
                    _nMvysFrom1Ass = value;
                    OnPropertyChanged("nMvysFrom1Ass");
                }
            }
        }
    
        private Nullable<int> _nNaspFrom1;
        [DataMember()]
        public Nullable<int> nNaspFrom1
        {
            get
            {
                return _nNaspFrom1;
            }
            set
            {
                if (_nNaspFrom1 != value)
                {
                    _nNaspFrom1 = value;
                    OnPropertyChanged("nNaspFrom1");
                }
            }
        }
    
        private Nullable<int> _nNaspFrom1Ass;
        [DataMember()]
        public Nullable<int> nNaspFrom1Ass
        {
            get
            {
                return _nNaspFrom1Ass;
            }
            set
            {
                if (_nNaspFrom1Ass != value)
                {
                    _nNaspFrom1Ass = value;
                    OnPropertyChanged("nNaspFrom1Ass");
                }
            }
        }
    
        private Nullable<int> _nMvysFrom5;
        [DataMember()]
        public Nullable<int> nMvysFrom5
        {
            get
            {
                return _nMvysFrom5;
            }
            set
            {
                if (_nMvysFrom5 != value)
                {
                    _nMvysFrom5 = value;
                    OnPropertyChanged("nMvysFrom5");
                }
            }
        }
    
        private Nullable<int> _nMvysFrom5Ass;
        [DataMember()]
        public Nullable<int> nMvysFrom5Ass
        {
            get
            {
                return _nMvysFrom5Ass;
            }
            set
            {
                if (_nMvysFrom5Ass != value)
                {
                    _nMvysFrom5Ass = value;
                    OnPropertyChanged("nMvysFrom5Ass");
                }
            }
        }
    
        private Nullable<int> _nNaspFrom5;
        [DataMember()]
        public Nullable<int> nNaspFrom5
        {
            get
            {
                return _nNaspFrom5;
            }
            set
            {
                if (_nNaspFrom5 != value)
                {
                    _nNaspFrom5 = value;
                    OnPropertyChanged("nNaspFrom5");
                }
            }
        }
    
        private Nullable<int> _nNaspFrom5Ass;
        [DataMember()]
        public Nullable<int> nNaspFrom5Ass
        {
            get
            {
                return _nNaspFrom5Ass;
            }
            set
            {
                if (_nNaspFrom5Ass != value)
                {
                    _nNaspFrom5Ass = value;
                    OnPropertyChanged("nNaspFrom5Ass");
                }
            }
        }
    
        /// <summary>
        /// Count-like ints and the decimal figures that follow them (nPlThis and the rest) are
        /// stored separately. Nothing recomputes one when the other changes.
        /// </summary>
        private Nullable<int> _nKolThis;
        [DataMember()]
        public Nullable<int> nKolThis
        {
            get
            {
                return _nKolThis;
            }
            set
            {
                if (_nKolThis != value)
                {
                    _nKolThis = value;
                    OnPropertyChanged("nKolThis");
                }
            }
        }
    
        private Nullable<int> _nKolThisAss;
        [DataMember()]
        public Nullable<int> nKolThisAss
        {
            get
            {
                return _nKolThisAss;
            }
            set
            {
                if (_nKolThisAss != value)
                {
                    _nKolThisAss = value;
                    OnPropertyChanged("nKolThisAss");
                }
            }
        }
    
        private Nullable<decimal> _nPlThis;
        [DataMember()]
        public Nullable<decimal> nPlThis
        {
            get
            {
                return _nPlThis;
            }
            set
            {
                if (_nPlThis != value)
                {
                    _nPlThis = value;
                    OnPropertyChanged("nPlThis");
                }
            }
        }
    
        private Nullable<decimal> _nPlThisAss;
        [DataMember()]
        public Nullable<decimal> nPlThisAss
        {
            get
            {
                return _nPlThisAss;
            }
            set
            {
                if (_nPlThisAss != value)
                {
                    _nPlThisAss = value;
                    OnPropertyChanged("nPlThisAss");
                }
            }
        }
    
        private Nullable<int> _nKolNext;
        [DataMember()]
        public Nullable<int> nKolNext
        {
            get
            {
                return _nKolNext;
            }
            set
            {
                if (_nKolNext != value)
                {
                    _nKolNext = value;
                    OnPropertyChanged("nKolNext");
                }
            }
        }
    
        private Nullable<int> _nKolNextAss;
        [DataMember()]
        public Nullable<int> nKolNextAss
        {
            get
            {
                return _nKolNextAss;
            }
            set
            {
                if (_nKolNextAss != value)
                {
                    _nKolNextAss = value;
                    OnPropertyChanged("nKolNextAss");
                }
            }
        }
    
        private Nullable<decimal> _nPlNext;
        [DataMember()]
        public Nullable<decimal> nPlNext
        {
            get
            {
                return _nPlNext;
            }
            set
            {
                if (_nPlNext != value)
                {
                    _nPlNext = value;
                    OnPropertyChanged("nPlNext");
                }
            }
        }
    
        private Nullable<decimal> _nPlNextAss;
        [DataMember()]
        public Nullable<decimal> nPlNextAss
        {
            get
            {
                return _nPlNextAss;
            }
            set
            {
                if (_nPlNextAss != value)
                {
                    _nPlNextAss = value;
                    OnPropertyChanged("nPlNextAss");
                }
            }
        }
    
        private Nullable<int> _nKolThird;
        [DataMember()]
        public Nullable<int> nKolThird
        {
            get
            {
                return _nKolThird;
            }
            set
            {
                if (_nKolThird != value)
                {
                    _nKolThird = value;
                    OnPropertyChanged("nKolThird");
                }
            }
        }
    
        private Nullable<int> _nKolThirdAss;
        [DataMember()]
        public Nullable<int> nKolThirdAss
        {
            get
            {
                return _nKolThirdAss;
            }
            set
            {
                if (_nKolThirdAss != value)
                {
                    _nKolThirdAss = value;
                    OnPropertyChanged("nKolThirdAss");
                }
            }
        }
    
        private Nullable<decimal> _nPlThird;
        [DataMember()]
        public Nullable<decimal> nPlThird
        {
            get
            {
                return _nPlThird;
            }
            set
            {
                if (_nPlThird != value)
                {
                    _nPlThird = value;
                    OnPropertyChanged("nPlThird");
                }
            }
        }
    
        private Nullable<decimal> _nPlThirdAss;
        [DataMember()]
        public Nullable<decimal> nPlThirdAss
        {
            get
            {
                return _nPlThirdAss;
            }
            set
            {
                if (_nPlThirdAss != value)
                {
                    _nPlThirdAss = value;
                    OnPropertyChanged("nPlThirdAss");
                }
            }
        }
    
        /// <summary>
        /// nRab1, nRab3, nRab7, nRab12 and nRab30 are five unrelated setters. No order or sum among
        /// them is enforced.
        /// </summary>
        private Nullable<int> _nRab1;
        [DataMember()]
        public Nullable<int> nRab1
        {
            get
            {
                return _nRab1;
            }
            set
            {
                if (_nRab1 != value)
                {
                    _nRab1 = value;
                    OnPropertyChanged("nRab1");
                }
            }
        }
    
        private Nullable<int> _nRab1Ass;
        [DataMember()]
        public Nullable<int> nRab1Ass
        {
            get
            {
                return _nRab1Ass;
            }
            set
            {
                if (_nRab1Ass != value)
                {
                    _nRab1Ass = value;
                    OnPropertyChanged("nRab1Ass");
                }
            }
        }
    
        private Nullable<int> _nRab3;
        [DataMember()]
        public Nullable<int> nRab3
        {
            get
            {
                return _nRab3;
            }
            set
            {
                if (_nRab3 != value)
                {
                    _nRab3 = value;
                    OnPropertyChanged("nRab3");
                }
            }
        }
    
        private Nullable<int> _nRab3Ass;
        [DataMember()]
        public Nullable<int> nRab3Ass
        {
            get
            {
                return _nRab3Ass;
            }
            set
            {
                if (_nRab3Ass != value)
                {
                    _nRab3Ass = value;
                    OnPropertyChanged("nRab3Ass");
                }
            }
        }
    
        private Nullable<int> _nRab7;
        [DataMember()]
        public Nullable<int> nRab7
        {
            get
            {
                return _nRab7;
            }
            set
            {
                if (_nRab7 != value)
                {
                    _nRab7 = value;
                    OnPropertyChanged("nRab7");
                }
            }
        }
    
        private Nullable<int> _nRab7Ass;
        [DataMember()]
        public Nullable<int> nRab7Ass
        {
            get
            {
                return _nRab7Ass;
            }
            set
            {
                if (_nRab7Ass != value)
                {
                    _nRab7Ass = value;
                    OnPropertyChanged("nRab7Ass");
                }
            }
        }
    
        private Nullable<int> _nRab12;
        [DataMember()]
        public Nullable<int> nRab12
        {
            get
            {
                return _nRab12;
            }
            set
            {
                if (_nRab12 != value)
                {
                    _nRab12 = value;
                    OnPropertyChanged("nRab12");
                }
            }
        }
    
        private Nullable<int> _nRab12Ass;
        [DataMember()]
        public Nullable<int> nRab12Ass
        {
            get
            {
                return _nRab12Ass;
            }
            set
            {
                if (_nRab12Ass != value)
                {
                    _nRab12Ass = value;
                    OnPropertyChanged("nRab12Ass");
                }
            }
        }
    
        private Nullable<int> _nRab30;
        [DataMember()]
        public Nullable<int> nRab30
        {
            get
            {
                return _nRab30;
            }
            set
            {
                if (_nRab30 != value)
                {
                    _nRab30 = value;
                    OnPropertyChanged("nRab30");
                }
            }
        }
    
        private Nullable<int> _nRab30Ass;
        [DataMember()]
        public Nullable<int> nRab30Ass
        {
            get
            {
                return _nRab30Ass;
            }
            set
            {
                if (_nRab30Ass != value)
                {
                    _nRab30Ass = value;
                    OnPropertyChanged("nRab30Ass");
                }
            }
        }
    
        /// <summary>
        /// The only non-nullable figure, so it always has a value and starts at 0. Assigning 0 to a
        /// new instance is therefore no change: no notification, no state change.
        /// </summary>
        private decimal _nYear;
        [DataMember()]
        public decimal nYear
        {
            get
            {
                return _nYear;
            }
            set
            {
                if (_nYear != value)
                {
                    _nYear = value;
                    OnPropertyChanged("nYear");
                }
            }
        }
    
        /// <summary>
        /// Reference to the related ALO. The alo string holds its id and is synchronized by
        /// FixupALO1.
        /// </summary>
        private ALO _aLO1;
        [DataMember()]
        public ALO ALO1
        {
            get
            {
                return _aLO1;
            }
            set
            {
                // Reference comparison, not Equals, decides whether anything changed. Reassigning
                // the same instance is ignored, while a different instance with identical data
                // still runs the fixup.
                if (!ReferenceEquals(_aLO1, value))
                {
                    // The old reference is kept so FixupALO1 can remove this entity from the old
                    // ALO's avia_8 collection and record it as the original value.
                    var previousValue = _aLO1;
                    _aLO1 = value;
                    FixupALO1(previousValue);
                    // OnNavigationPropertyChanged does not set Modified. A state change comes only
                    // when the fixup writes a different alo. Setting ALO1 to null leaves alo, and
                    // so the state, untouched here.
                    OnNavigationPropertyChanged("ALO1");
                }
            }
        }
    
        private Prinad _prinad;
        [DataMember()]
        public Prinad Prinad
        {
            get
            {
                return _prinad;
            }
            set
            {
                if (!ReferenceEquals(_prinad, value))
                {
                    var previousValue = _prinad;
                    _prinad = value;
                    // As with ALO1, Modified arises only if FixupPrinad writes a pri_kpri that
                    // differs from the current one.
                    FixupPrinad(previousValue);
                    OnNavigationPropertyChanged("Prinad");
                }
            }
        }
    
        private Ter _ter1;
        [DataMember()]
        public Ter Ter1
        {
            get
            {
                return _ter1;
            }
            set
            {
                if (!ReferenceEquals(_ter1, value))
                {
                    var previousValue = _ter1;
                    _ter1 = value;
                    // As with ALO1, Modified arises only if FixupTer1 writes a ter that differs
                    // from the current one.
                    FixupTer1(previousValue);
                    OnNavigationPropertyChanged("Ter1");
                }
            }
        }
        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// Runs for every scalar change, including the foreign-key strings written by the fixups.
        /// Added and Deleted keep their state rather than being reported as merely Modified; every
        /// other state becomes Modified. The state is assigned whether or not ChangeTrackingEnabled
        /// is set.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            // Listeners are called only when any have subscribed through the interface event. The
            // state update above happens even with none.
            if (_propertyChanged != null)
            {
                // The name is a string literal passed by each setter, so listeners match on that
                // text; a renamed property needs its literal changed too.
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Used only by the three navigation setters. It notifies listeners and leaves
        /// ChangeTracker.State unchanged.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }    
        /// <summary>
        /// Explicit interface implementation: the event is reachable only through an
        /// INotifyPropertyChanged reference. Every handler lands in the private _propertyChanged
        /// delegate that both notifier methods raise.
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
        /// The tracker is also a DataMember, so its state and original values travel with the
        /// entity when serialized.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
        [DataMember()]
        public ObjectChangeTracker ChangeTracker
        {
            get 
            {
                // The first access creates a tracker and subscribes HandleObjectStateChanging.
                // Because every recording setter above reads ChangeTracker, the Deleted hook is
                // wired before any state is set.
                if(_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set 
            {
                // Unsubscribing from the old tracker first keeps a replaced tracker from clearing
                // this entity's navigation properties when it later moves to Deleted.
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                // Assigning null leaves no tracker, and the next get builds a fresh, newly
                // subscribed one.
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
    
        /// <summary>
        /// This method is called when an instance of avia_8 is being tracked for changes and the State of the ChangeTracker is changing.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Details about the event.</param>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a move to Deleted acts. It detaches all three navigation references, so this
            // entity leaves each related avia_8 collection. The foreign-key strings keep their
            // values, because nulling a navigation property never writes them.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        #endregion
        #region Association Fixup
    
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. The foreign-key
        /// setters and the three fixups read it so they don't touch other objects while the graph
        /// is half built.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Runs before the serializer assigns any DataMember, so every setter it calls sees the
            // flag set.
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Clears the flag and turns tracking on, so later changes are recorded. A deserialized
            // entity always comes back tracked, which means its key can then change only while its
            // state is Added.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        /// <summary>
        /// Assigns null through the public setters so each fixup runs. This entity is removed from
        /// the related avia_8 collections and, with tracking on, the old references are recorded as
        /// original values. The method is virtual, so an override replaces this list.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            ALO1 = null;
            Prinad = null;
            Ter1 = null;
        }
        private void FixupALO1(ALO previousValue)
        {
            // Only the local navigation field has been set at this point. The foreign key alo, the
            // collections and the original values stay as the serializer supplies them.
            if (IsDeserializing)
            {
                // during deserialization, we don't want to modify any
                // other object in the object graph - just set the navigation property
                // and let the other ends get set when they themselves
                // are deserialized.
                return;
            }
    
            // The Contains check means Remove is called only when this entity is actually in the
            // old collection.
            if (previousValue != null && previousValue.avia_8.Contains(this))
            {
                previousValue.avia_8.Remove(this);
            }
    
            if (ALO1 != null)
            {
                // The Contains guard keeps this entity from appearing twice in ALO1.avia_8 when
                // the collection already holds it.
                if (!ALO1.avia_8.Contains(this))
                {
                    ALO1.avia_8.Add(this);
                }
    
                // Keeps the foreign key in line with the new reference. The alo setter then sees
                // ALO1.id equal to the value and does not null ALO1 again. When ALO1 is null, the
                // previous alo stays.
                alo = ALO1.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original for "ALO1" is the reference now assigned, the
                // relationship is back where it started and the entry is dropped. For example,
                // original A, changed to B, then back to A removes the entry. Otherwise the
                // reference being replaced is recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("ALO1")
                    && (ChangeTracker.OriginalValues["ALO1"] == ALO1))
                {
                    ChangeTracker.OriginalValues.Remove("ALO1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ALO1", previousValue);
                }
                // Tracking spreads to the newly attached object: if its own tracker is disabled,
                // StartTracking is called on it.
                if (ALO1 != null && !ALO1.ChangeTracker.ChangeTrackingEnabled)
                {
                    ALO1.StartTracking();
                }
            }
        }
        /// <summary>
        /// Same steps as FixupALO1, applied to Prinad, its avia_8 collection and the pri_kpri
        /// foreign key.
        /// </summary>
        private void FixupPrinad(Prinad previousValue)
        {
            if (IsDeserializing)
            {
                // during deserialization, we don't want to modify any
                // other object in the object graph - just set the navigation property
                // and let the other ends get set when they themselves
                // are deserialized.
                return;
            }
    
            // Removes this entity from the previous Prinad's collection only if it is there, so a
            // detached or never-linked Prinad is left as it is.
            if (previousValue != null && previousValue.avia_8.Contains(this))
            {
                previousValue.avia_8.Remove(this);
            }
    
            if (Prinad != null)
            {
                if (!Prinad.avia_8.Contains(this))
                {
                    Prinad.avia_8.Add(this);
                }
    
                // Copies the id so pri_kpri matches. The pri_kpri setter records the old key and
                // finds no mismatch to detach.
                pri_kpri = Prinad.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Dropping the entry on a return to the original reference keeps OriginalValues
                // free of changes that cancel out; any other change records the replaced Prinad,
                // which may be null.
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad")
                    && (ChangeTracker.OriginalValues["Prinad"] == Prinad))
                {
                    ChangeTracker.OriginalValues.Remove("Prinad");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prinad", previousValue);
                }
                if (Prinad != null && !Prinad.ChangeTracker.ChangeTrackingEnabled)
                {
                    // A newly attached Prinad with tracking disabled has StartTracking called on
                    // it.
                    Prinad.StartTracking();
                }
            }
        }
        /// <summary>
        /// Same steps as FixupALO1, applied to Ter1, its avia_8 collection and the ter foreign key.
        /// </summary>
        private void FixupTer1(Ter previousValue)
        {
            if (IsDeserializing)
            {
                // during deserialization, we don't want to modify any
                // other object in the object graph - just set the navigation property
                // and let the other ends get set when they themselves
                // are deserialized.
                return;
            }
    
            // Removes this entity from the previous Ter's collection only if it is there.
            if (previousValue != null && previousValue.avia_8.Contains(this))
            {
                previousValue.avia_8.Remove(this);
            }
    
            if (Ter1 != null)
            {
                if (!Ter1.avia_8.Contains(this))
                {
                    Ter1.avia_8.Add(this);
                }
    
                // Copies the id so ter matches. Because the ids then agree, the ter setter keeps
                // Ter1 attached.
                ter = Ter1.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the stored original for "Ter1" is the current reference, the entry is
                // removed; otherwise the replaced Ter, possibly null, is recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                    && (ChangeTracker.OriginalValues["Ter1"] == Ter1))
                {
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
                // A newly attached Ter with tracking disabled has StartTracking called on it.
                if (Ter1 != null && !Ter1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter1.StartTracking();
                }
            }
        }
        #endregion
    }
}
