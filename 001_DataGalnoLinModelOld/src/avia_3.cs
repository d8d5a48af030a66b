/*
 * Holds one record with string keys id, ter and lesn, a year, two string fields and a long run of
 * nullable counts and amounts, and keeps it in step with two related objects, a Lesnichestva and a
 * Ter. Every scalar setter returns at once when the new value equals the current one; otherwise it
 * calls OnPropertyChanged, which marks the ObjectChangeTracker as Modified (unless the state is
 * Added or Deleted) and raises PropertyChanged. Setting a navigation property runs a Fixup method.
 * That method moves this object between the related objects' avia_3 collections, copies the
 * related id into ter or lesn and hands the previous reference to the tracker. The key strings and
 * the references guard each other: changing ter or lesn to an id that differs from the linked
 * object's id drops that reference. DataContract deserialization sets IsDeserializing for its
 * whole run, which suppresses the fixups, and turns tracking on when it ends.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// IsReference = true makes the serializer write each instance once and refer back to it
    /// afterwards. That lets it handle the cycle in which a Lesnichestva or Ter holds this object
    /// in its avia_3 collection while this object points back at it. The KnownType attributes
    /// register the two related types with the serializer. PropertyChanged is implemented
    /// explicitly, so handlers can attach only through an INotifyPropertyChanged-typed reference.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Lesnichestva))]
    [KnownType(typeof(Ter))]
    public class avia_3: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// id is treated as part of the key. While the tracker has ChangeTrackingEnabled and the
        /// state is anything but Added, a real change throws InvalidOperationException before the
        /// field is touched, so listeners see nothing. With tracking off, or in the Added state,
        /// the value is stored and OnPropertyChanged runs; for an object that is not Added, that
        /// sets the state to Modified. Assigning the same string returns quietly even when a change
        /// would be forbidden.
        /// </summary>
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                // String inequality here is ordinal and case-sensitive, and null differs from the
                // empty string. Changing "ab" to "AB" counts as a change, while assigning "ab"
                // over "ab" returns at once.
                if (_id != value)
                {
                    // Reading ChangeTracker creates a tracker on first access, or after it was set
                    // to null, so this check never dereferences null.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }
                    // Only reached when the change is permitted. The field is written before
                    // OnPropertyChanged, so handlers read the new id.
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        /// <summary>
        /// ter holds the id of the related Ter1 object. Unlike id, it is never blocked by the
        /// tracker's state, and its old value is handed to RecordOriginalValue under the key "ter"
        /// before anything else changes.
        /// </summary>
        [DataMember]
        public string ter
        {
            get { return _ter; }
            set
            {
                if (_ter != value)
                {
                    // Recording comes before the reference check and the field write, so the
                    // string passed is the value before this assignment. This step also runs while
                    // deserializing.
                    ChangeTracker.RecordOriginalValue("ter", _ter);
                    // During deserialization the check is skipped, so a Ter1 read from the stream
                    // is kept whatever ter holds at that moment.
                    if (!IsDeserializing)
                    {
                        // A linked reference whose id no longer matches is dropped. Setting Ter1
                        // to null runs FixupTer1, which removes this object from the old Ter's
                        // avia_3 and records the old reference. Example: with Ter1.id "A",
                        // assigning ter = "B" clears Ter1 before _ter becomes "B". When FixupTer1
                        // itself assigns ter = Ter1.id, the ids match and the reference stays.
                        if (Ter1 != null && Ter1.id != value)
                        {
                            Ter1 = null;
                        }
                    }
                    // The field is written after the reference is cleared, so handlers of the Ter1
                    // notification still read the old ter.
                    _ter = value;
                    OnPropertyChanged("ter");
                }
            }
        }
        private string _ter;
    
        /// <summary>
        /// lesn mirrors ter for the Lesnichestva reference: its old value goes to
        /// RecordOriginalValue under "lesn", the same deserialization guard applies, and a
        /// mismatched Lesnichestva.id drops the reference before the new string is stored.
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
    
        /// <summary>
        /// nYear and every scalar property below it skip RecordOriginalValue; a change only flips
        /// the state through OnPropertyChanged. decimal equality ignores trailing zeros, so
        /// assigning 2020.0m over 2020m counts as no change and the field keeps its old scale.
        /// </summary>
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
        private decimal _nYear;
    
        /// <summary>
        /// A plain string with no link to a related object. null and the empty string count as
        /// different, so switching between them raises a change.
        /// </summary>
        [DataMember]
        public string cBase
        {
            get { return _cBase; }
            set
            {
                if (_cBase != value)
                {
                    _cBase = value;
                    OnPropertyChanged("cBase");
                }
            }
        }
        private string _cBase;
    
        /// <summary>
        /// The same plain string pattern as cBase; no validation or length limit is applied.
        /// </summary>
        [DataMember]
        public string cTipPodr
        {
            get { return _cTipPodr; }
            set
            {
                if (_cTipPodr != value)
                {
                    _cTipPodr = value;
                    OnPropertyChanged("cTipPodr");
                }
            }
        }
        private string _cTipPodr;
    
        /// <summary>
        /// The nullable comparison is lifted. null against null is equal and returns at once, while
        /// null against 0 is unequal. So clearing a value to null, or filling it from null, each
        /// counts as a change and marks the object Modified.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nObslPl
        {
            get { return _nObslPl; }
            set
            {
                if (_nObslPl != value)
                {
                    _nObslPl = value;
                    OnPropertyChanged("nObslPl");
                }
            }
        }
        private Nullable<decimal> _nObslPl;
    
        /// <summary>
        /// From here the int? properties share this setter pattern. None checks sign or range, so
        /// negative or oversized counts are stored exactly as given.
        /// </summary>
        [DataMember]
        public Nullable<int> nNazemKol
        {
            get { return _nNazemKol; }
            set
            {
                if (_nNazemKol != value)
                {
                    _nNazemKol = value;
                    OnPropertyChanged("nNazemKol");
                }
            }
        }
        private Nullable<int> _nNazemKol;
    
        [DataMember]
        public Nullable<int> nNazemHour
        {
            get { return _nNazemHour; }
            set
            {
                if (_nNazemHour != value)
                {
                    _nNazemHour = value;
                    OnPropertyChanged("nNazemHour");
                }
            }
        }
        private Nullable<int> _nNazemHour;
    
        [DataMember]
        public Nullable<int> nVodnKol
        {
            get { return _nVodnKol; }
            set
            {
                if (_nVodnKol != value)
                {
                    _nVodnKol = value;
                    OnPropertyChanged("nVodnKol");
                }
            }
        }
        private Nullable<int> _nVodnKol;
    
        [DataMember]
        public Nullable<int> nVodnHour
        {
            get { return _nVodnHour; }
            set
            {
                if (_nVodnHour != value)
                {
                    _nVodnHour = value;
                    OnPropertyChanged("nVodnHour");
                }
            }
        }
        private Nullable<int> _nVodnHour;
    
        [DataMember]
        public Nullable<int> nDostRab
        {
            get { return _nDostRab; }
            set
            {
                if (_nDostRab != value)
                {
                    _nDostRab = value;
                    OnPropertyChanged("nDostRab");
                }
            }
        }
        private Nullable<int> _nDostRab;
    
        [DataMember]
        public Nullable<int> nVoznKol
        {
            get { return _nVoznKol; }
            set
            {
                if (_nVoznKol != value)
                {
                    _nVoznKol = value;
                    OnPropertyChanged("nVoznKol");
                }
            }
        }
        private Nullable<int> _nVoznKol;
    
        [DataMember]
        public Nullable<decimal> nVoznPl
        {
            get { return _nVoznPl; }
            set
            {
                if (_nVoznPl != value)
                {
                    _nVoznPl = value;
                    OnPropertyChanged("nVoznPl");
                }
            }
        }
        private Nullable<decimal> _nVoznPl;
    
        [DataMember]
        public Nullable<decimal> nVoznPokr
        {
            get { return _nVoznPokr; }
            set
            {
                if (_nVoznPokr != value)
                {
                    _nVoznPokr = value;
                    OnPropertyChanged("nVoznPokr");
                }
            }
        }
        private Nullable<decimal> _nVoznPokr;
    
        [DataMember]
        public Nullable<int> nObnKol
        {
            get { return _nObnKol; }
            set
            {
                if (_nObnKol != value)
                {
                    _nObnKol = value;
                    OnPropertyChanged("nObnKol");
                }
            }
        }
        private Nullable<int> _nObnKol;
    
        [DataMember]
        public Nullable<int> nLikvKol
        {
            get { return _nLikvKol; }
            set
            {
                if (_nLikvKol != value)
                {
                    _nLikvKol = value;
                    OnPropertyChanged("nLikvKol");
                }
            }
        }
        private Nullable<int> _nLikvKol;
    
        [DataMember]
        public Nullable<decimal> nLikvPl
        {
            get { return _nLikvPl; }
            set
            {
                if (_nLikvPl != value)
                {
                    _nLikvPl = value;
                    OnPropertyChanged("nLikvPl");
                }
            }
        }
        private Nullable<decimal> _nLikvPl;
    
        [DataMember]
        public Nullable<int> nLikvSamKol
        {
            get { return _nLikvSamKol; }
            set
            {
                if (_nLikvSamKol != value)
                {
                    _nLikvSamKol = value;
                    OnPropertyChanged("nLikvSamKol");
                }
            }
        }
        private Nullable<int> _nLikvSamKol;
    
        [DataMember]
        public Nullable<decimal> nLikvSamPl
        {
            get { return _nLikvSamPl; }
            set
            {
                if (_nLikvSamPl != value)
                {
                    _nLikvSamPl = value;
                    OnPropertyChanged("nLikvSamPl");
                }
            }
        }
        private Nullable<decimal> _nLikvSamPl;
    
        [DataMember]
        public Nullable<int> nLikvVneKol
        {
            get { return _nLikvVneKol; }
            set
            {
                if (_nLikvVneKol != value)
                {
                    _nLikvVneKol = value;
                    OnPropertyChanged("nLikvVneKol");
                }
            }
        }
        private Nullable<int> _nLikvVneKol;
    
        [DataMember]
        public Nullable<decimal> nLikvVnePl
        {
            get { return _nLikvVnePl; }
            set
            {
                if (_nLikvVnePl != value)
                {
                    _nLikvVnePl = value;
                    OnPropertyChanged("nLikvVnePl");
                }
            }
        }
        private Nullable<decimal> _nLikvVnePl;
    
        /// <summary>
        /// No property here is derived from another. When one count or amount changes, no other
        /// property is recomputed, so keeping related fields consistent is left to callers.
        /// </summary>
        [DataMember]
        public Nullable<int> nLect
        {
            get { return _nLect; }
            set
            {
                if (_nLect != value)
                {
                    _nLect = value;
                    OnPropertyChanged("nLect");
                }
            }
        }
        private Nullable<int> _nLect;
    
        [DataMember]
        public Nullable<int> nAnsh
        {
            get { return _nAnsh; }
            set
            {
                if (_nAnsh != value)
                {
                    _nAnsh = value;
                    OnPropertyChanged("nAnsh");
                }
            }
        }
        private Nullable<int> _nAnsh;
    
        [DataMember]
        public Nullable<int> nLayBy
        {
            get { return _nLayBy; }
            set
            {
                if (_nLayBy != value)
                {
                    _nLayBy = value;
                    OnPropertyChanged("nLayBy");
                }
            }
        }
        private Nullable<int> _nLayBy;
    
        [DataMember]
        public Nullable<int> nPostrDor
        {
            get { return _nPostrDor; }
            set
            {
                if (_nPostrDor != value)
                {
                    _nPostrDor = value;
                    OnPropertyChanged("nPostrDor");
                }
            }
        }
        private Nullable<int> _nPostrDor;
    
        [DataMember]
        public Nullable<int> nRemDor
        {
            get { return _nRemDor; }
            set
            {
                if (_nRemDor != value)
                {
                    _nRemDor = value;
                    OnPropertyChanged("nRemDor");
                }
            }
        }
        private Nullable<int> _nRemDor;
    
        [DataMember]
        public Nullable<int> nMinUstr
        {
            get { return _nMinUstr; }
            set
            {
                if (_nMinUstr != value)
                {
                    _nMinUstr = value;
                    OnPropertyChanged("nMinUstr");
                }
            }
        }
        private Nullable<int> _nMinUstr;
    
        [DataMember]
        public Nullable<int> nMinUhod
        {
            get { return _nMinUhod; }
            set
            {
                if (_nMinUhod != value)
                {
                    _nMinUhod = value;
                    OnPropertyChanged("nMinUhod");
                }
            }
        }
        private Nullable<int> _nMinUhod;
    
        [DataMember]
        public Nullable<int> nVodoem
        {
            get { return _nVodoem; }
            set
            {
                if (_nVodoem != value)
                {
                    _nVodoem = value;
                    OnPropertyChanged("nVodoem");
                }
            }
        }
        private Nullable<int> _nVodoem;
    
        [DataMember]
        public Nullable<int> nNarush
        {
            get { return _nNarush; }
            set
            {
                if (_nNarush != value)
                {
                    _nNarush = value;
                    OnPropertyChanged("nNarush");
                }
            }
        }
        private Nullable<int> _nNarush;
    
        [DataMember]
        public Nullable<int> nVinovnik
        {
            get { return _nVinovnik; }
            set
            {
                if (_nVinovnik != value)
                {
                    _nVinovnik = value;
                    OnPropertyChanged("nVinovnik");
                }
            }
        }
        private Nullable<int> _nVinovnik;
    
        [DataMember]
        public Nullable<int> nKomPhs
        {
            get { return _nKomPhs; }
            set
            {
                if (_nKomPhs != value)
                {
                    _nKomPhs = value;
                    OnPropertyChanged("nKomPhs");
                }
            }
        }
        private Nullable<int> _nKomPhs;
    
        [DataMember]
        public Nullable<int> nPeoplePhs
        {
            get { return _nPeoplePhs; }
            set
            {
                if (_nPeoplePhs != value)
                {
                    _nPeoplePhs = value;
                    OnPropertyChanged("nPeoplePhs");
                }
            }
        }
        private Nullable<int> _nPeoplePhs;
    
        [DataMember]
        public Nullable<int> nTrakt
        {
            get { return _nTrakt; }
            set
            {
                if (_nTrakt != value)
                {
                    _nTrakt = value;
                    OnPropertyChanged("nTrakt");
                }
            }
        }
        private Nullable<int> _nTrakt;
    
        [DataMember]
        public Nullable<int> nAgregat
        {
            get { return _nAgregat; }
            set
            {
                if (_nAgregat != value)
                {
                    _nAgregat = value;
                    OnPropertyChanged("nAgregat");
                }
            }
        }
        private Nullable<int> _nAgregat;
    
        [DataMember]
        public Nullable<int> nPM
        {
            get { return _nPM; }
            set
            {
                if (_nPM != value)
                {
                    _nPM = value;
                    OnPropertyChanged("nPM");
                }
            }
        }
        private Nullable<int> _nPM;
    
        [DataMember]
        public Nullable<int> nVezdehod
        {
            get { return _nVezdehod; }
            set
            {
                if (_nVezdehod != value)
                {
                    _nVezdehod = value;
                    OnPropertyChanged("nVezdehod");
                }
            }
        }
        private Nullable<int> _nVezdehod;
    
        [DataMember]
        public Nullable<int> nAvtobus
        {
            get { return _nAvtobus; }
            set
            {
                if (_nAvtobus != value)
                {
                    _nAvtobus = value;
                    OnPropertyChanged("nAvtobus");
                }
            }
        }
        private Nullable<int> _nAvtobus;
    
        [DataMember]
        public Nullable<int> nLegkov
        {
            get { return _nLegkov; }
            set
            {
                if (_nLegkov != value)
                {
                    _nLegkov = value;
                    OnPropertyChanged("nLegkov");
                }
            }
        }
        private Nullable<int> _nLegkov;
    
        [DataMember]
        public Nullable<int> nMotobike
        {
            get { return _nMotobike; }
            set
            {
                if (_nMotobike != value)
                {
                    _nMotobike = value;
                    OnPropertyChanged("nMotobike");
                }
            }
        }
        private Nullable<int> _nMotobike;
    
        [DataMember]
        public Nullable<int> nBenzovoz
        {
            get { return _nBenzovoz; }
            set
            {
                if (_nBenzovoz != value)
                {
                    _nBenzovoz = value;
                    OnPropertyChanged("nBenzovoz");
                }
            }
        }
        private Nullable<int> _nBenzovoz;
    
        [DataMember]
        public Nullable<int> nTrailer
        {
            get { return _nTrailer; }
            set
            {
                if (_nTrailer != value)
                {
                    _nTrailer = value;
                    OnPropertyChanged("nTrailer");
                }
            }
        }
        private Nullable<int> _nTrailer;
    
        [DataMember]
        public Nullable<int> nKater
        {
            get { return _nKater; }
            set
            {
                if (_nKater != value)
                {
                    _nKater = value;
                    OnPropertyChanged("nKater");
                }
            }
        }
        private Nullable<int> _nKater;
    
        [DataMember]
        public Nullable<int> nGruzov
        {
            get { return _nGruzov; }
            set
            {
                if (_nGruzov != value)
                {
                    _nGruzov = value;
                    OnPropertyChanged("nGruzov");
                }
            }
        }
        private Nullable<int> _nGruzov;
    
        [DataMember]
        public Nullable<int> nMotopompy
        {
            get { return _nMotopompy; }
            set
            {
                if (_nMotopompy != value)
                {
                    _nMotopompy = value;
                    OnPropertyChanged("nMotopompy");
                }
            }
        }
        private Nullable<int> _nMotopompy;
    
        [DataMember]
        public Nullable<int> nBenzopily
        {
            get { return _nBenzopily; }
            set
            {
                if (_nBenzopily != value)
                {
                    _nBenzopily = value;
                    OnPropertyChanged("nBenzopily");
                }
            }
        }
        private Nullable<int> _nBenzopily;
    
        [DataMember]
        public Nullable<int> nZagApparat
        {
            get { return _nZagApparat; }
            set
            {
                if (_nZagApparat != value)
                {
                    _nZagApparat = value;
                    OnPropertyChanged("nZagApparat");
                }
            }
        }
        private Nullable<int> _nZagApparat;
    
        [DataMember]
        public Nullable<int> nVozduhoduv
        {
            get { return _nVozduhoduv; }
            set
            {
                if (_nVozduhoduv != value)
                {
                    _nVozduhoduv = value;
                    OnPropertyChanged("nVozduhoduv");
                }
            }
        }
        private Nullable<int> _nVozduhoduv;
    
        [DataMember]
        public Nullable<int> nRantzOgnetush
        {
            get { return _nRantzOgnetush; }
            set
            {
                if (_nRantzOgnetush != value)
                {
                    _nRantzOgnetush = value;
                    OnPropertyChanged("nRantzOgnetush");
                }
            }
        }
        private Nullable<int> _nRantzOgnetush;
    
        [DataMember]
        public Nullable<int> nHimikat
        {
            get { return _nHimikat; }
            set
            {
                if (_nHimikat != value)
                {
                    _nHimikat = value;
                    OnPropertyChanged("nHimikat");
                }
            }
        }
        private Nullable<int> _nHimikat;
    
        [DataMember]
        public Nullable<int> nRadiostation
        {
            get { return _nRadiostation; }
            set
            {
                if (_nRadiostation != value)
                {
                    _nRadiostation = value;
                    OnPropertyChanged("nRadiostation");
                }
            }
        }
        private Nullable<int> _nRadiostation;
    
        /// <summary>
        /// From here the properties come in Plan and Fact pairs. Each half of a pair is set and
        /// notified on its own, and nothing ties one value to the other.
        /// </summary>
        [DataMember]
        public Nullable<int> nBossPlan
        {
            get { return _nBossPlan; }
            set
            {
                if (_nBossPlan != value)
                {
                    _nBossPlan = value;
                    OnPropertyChanged("nBossPlan");
                }
            }
        }
        private Nullable<int> _nBossPlan;
    
        [DataMember]
        public Nullable<int> nBossFact
        {
            get { return _nBossFact; }
            set
            {
                if (_nBossFact != value)
                {
                    _nBossFact = value;
                    OnPropertyChanged("nBossFact");
                }
            }
        }
        private Nullable<int> _nBossFact;
    
        [DataMember]
        public Nullable<int> nZamPlan
        {
            get { return _nZamPlan; }
            set
            {
                if (_nZamPlan != value)
                {
                    _nZamPlan = value;
                    OnPropertyChanged("nZamPlan");
                }
            }
        }
        private Nullable<int> _nZamPlan;
    
        [DataMember]
        public Nullable<int> nZamFact
        {
            get { return _nZamFact; }
            set
            {
                if (_nZamFact != value)
                {
                    _nZamFact = value;
                    OnPropertyChanged("nZamFact");
                }
            }
        }
        private Nullable<int> _nZamFact;
    
        [DataMember]
        public Nullable<int> nMehanicPlan
        {
            get { return _nMehanicPlan; }
            set
            {
                if (_nMehanicPlan != value)
                {
                    _nMehanicPlan = value;
                    OnPropertyChanged("nMehanicPlan");
                }
            }
        }
        private Nullable<int> _nMehanicPlan;
    
        [DataMember]
        public Nullable<int> nMehanicFact
        {
            get { return _nMehanicFact; }
            set
            {
                if (_nMehanicFact != value)
                {
                    _nMehanicFact = value;
                    OnPropertyChanged("nMehanicFact");
                }
            }
        }
        private Nullable<int> _nMehanicFact;
    
        [DataMember]
        public Nullable<int> nZavSkladPlan
        {
            get { return _nZavSkladPlan; }
            set
            {
                if (_nZavSkladPlan != value)
                {
                    _nZavSkladPlan = value;
                    OnPropertyChanged("nZavSkladPlan");
                }
            }
        }
        private Nullable<int> _nZavSkladPlan;
    
        [DataMember]
        public Nullable<int> nZavSkladFact
        {
            get { return _nZavSkladFact; }
            set
            {
                if (_nZavSkladFact != value)
                {
                    _nZavSkladFact = value;
                    OnPropertyChanged("nZavSkladFact");
                }
            }
        }
        private Nullable<int> _nZavSkladFact;
    
        [DataMember]
        public Nullable<int> nVoditelPlan
        {
            get { return _nVoditelPlan; }
            set
            {
                if (_nVoditelPlan != value)
                {
                    _nVoditelPlan = value;
                    OnPropertyChanged("nVoditelPlan");
                }
            }
        }
        private Nullable<int> _nVoditelPlan;
    
        [DataMember]
        public Nullable<int> nVoditelFact
        {
            get { return _nVoditelFact; }
            set
            {
                if (_nVoditelFact != value)
                {
                    _nVoditelFact = value;
                    OnPropertyChanged("nVoditelFact");
                }
            }
        }
        private Nullable<int> _nVoditelFact;
    
        [DataMember]
        public Nullable<int> nShoferPlan
        {
            get { return _nShoferPlan; }
            set
            {
                if (_nShoferPlan != value)
                {
                    _nShoferPlan = value;
                    OnPropertyChanged("nShoferPlan");
                }
            }
        }
        private Nullable<int> _nShoferPlan;
    
        [DataMember]
        public Nullable<int> nShoferFact
        {
            get { return _nShoferFact; }
            set
            {
                if (_nShoferFact != value)
                {
                    _nShoferFact = value;
                    OnPropertyChanged("nShoferFact");
                }
            }
        }
        private Nullable<int> _nShoferFact;
    
        [DataMember]
        public Nullable<int> nBrigadirPlan
        {
            get { return _nBrigadirPlan; }
            set
            {
                if (_nBrigadirPlan != value)
                {
                    _nBrigadirPlan = value;
                    OnPropertyChanged("nBrigadirPlan");
                }
            }
        }
        private Nullable<int> _nBrigadirPlan;
    
        [DataMember]
        public Nullable<int> nBrigadirFact
        {
            get { return _nBrigadirFact; }
            set
            {
                if (_nBrigadirFact != value)
                {
                    _nBrigadirFact = value;
                    OnPropertyChanged("nBrigadirFact");
                }
            }
        }
        private Nullable<int> _nBrigadirFact;
    
        [DataMember]
        public Nullable<int> nRabochiePlan
        {
            get { return _nRabochiePlan; }
            set
            {
                if (_nRabochiePlan != value)
                {
                    _nRabochiePlan = value;
                    OnPropertyChanged("nRabochiePlan");
                }
            }
        }
        private Nullable<int> _nRabochiePlan;
    
        [DataMember]
        public Nullable<int> nRabochieFact
        {
            get { return _nRabochieFact; }
            set
            {
                if (_nRabochieFact != value)
                {
                    _nRabochieFact = value;
                    OnPropertyChanged("nRabochieFact");
                }
            }
        }
        private Nullable<int> _nRabochieFact;
    
        [DataMember]
        public Nullable<int> nRadiomanPlan
        {
            get { return _nRadiomanPlan; }
            set
            {
                if (_nRadiomanPlan != value)
                {
                    _nRadiomanPlan = value;
                    OnPropertyChanged("nRadiomanPlan");
                }
            }
        }
        private Nullable<int> _nRadiomanPlan;
    
        [DataMember]
        public Nullable<int> nRadiomanFact
        {
            get { return _nRadiomanFact; }
            set
            {
                if (_nRadiomanFact != value)
                {
                    _nRadiomanFact = value;
                    OnPropertyChanged("nRadiomanFact");
                }
            }
        }
        private Nullable<int> _nRadiomanFact;
    
        [DataMember]
        public Nullable<int> nSlesarPlan
        {
            get { return _nSlesarPlan; }
            set
            {
                if (_nSlesarPlan != value)
                {
                    _nSlesarPlan = value;
                    OnPropertyChanged("nSlesarPlan");
                }
            }
        }
        private Nullable<int> _nSlesarPlan;
    
        [DataMember]
        public Nullable<int> nSlesarFact
        {
            get { return _nSlesarFact; }
            set
            {
                if (_nSlesarFact != value)
                {
                    _nSlesarFact = value;
                    OnPropertyChanged("nSlesarFact");
                }
            }
        }
        private Nullable<int> _nSlesarFact;
    
        [DataMember]
        public Nullable<int> nKapitanPlan
        {
            get { return _nKapitanPlan; }
            set
            {
                if (_nKapitanPlan != value)
                {
                    _nKapitanPlan = value;
                    OnPropertyChanged("nKapitanPlan");
                }
            }
        }
        private Nullable<int> _nKapitanPlan;
    
        [DataMember]
        public Nullable<int> nKapitanFact
        {
            get { return _nKapitanFact; }
            set
            {
                if (_nKapitanFact != value)
                {
                    _nKapitanFact = value;
                    OnPropertyChanged("nKapitanFact");
                }
            }
        }
        private Nullable<int> _nKapitanFact;
    
        [DataMember]
        public Nullable<int> nMatrosPlan
        {
            get { return _nMatrosPlan; }
            set
            {
                if (_nMatrosPlan != value)
                {
                    _nMatrosPlan = value;
                    OnPropertyChanged("nMatrosPlan");
                }
            }
        }
        private Nullable<int> _nMatrosPlan;
    
        [DataMember]
        public Nullable<int> nMatrosFact
        {
            get { return _nMatrosFact; }
            set
            {
                if (_nMatrosFact != value)
                {
                    _nMatrosFact = value;
                    OnPropertyChanged("nMatrosFact");
                }
            }
        }
        private Nullable<int> _nMatrosFact;
    
        [DataMember]
        public Nullable<int> nStorogPlan
        {
            get { return _nStorogPlan; }
            set
            {
                if (_nStorogPlan != value)
                {
                    _nStorogPlan = value;
                    OnPropertyChanged("nStorogPlan");
                }
            }
        }
        private Nullable<int> _nStorogPlan;
    
        [DataMember]
        public Nullable<int> nStorogFact
        {
            get { return _nStorogFact; }
            set
            {
                if (_nStorogFact != value)
                {
                    _nStorogFact = value;
                    OnPropertyChanged("nStorogFact");
                }
            }
        }
        private Nullable<int> _nStorogFact;
    
        [DataMember]
        public Nullable<int> nProchPlan
        {
            get { return _nProchPlan; }
            set
            {
                if (_nProchPlan != value)
                {
                    _nProchPlan = value;
                    OnPropertyChanged("nProchPlan");
                }
            }
        }
        private Nullable<int> _nProchPlan;
    
        /// <summary>
        /// nProchFact closes the scalar list. Every property from id down to here carries
        /// DataMember, so each one travels with the object when it is serialized.
        /// </summary>
        [DataMember]
        public Nullable<int> nProchFact
        {
            get { return _nProchFact; }
            set
            {
                if (_nProchFact != value)
                {
                    _nProchFact = value;
                    OnPropertyChanged("nProchFact");
                }
            }
        }
        private Nullable<int> _nProchFact;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Reference equality, not id equality, decides whether anything happens, so assigning a
        /// different instance with the same id still runs the fixup. The field is written before
        /// FixupLesnichestva because the fixup reads the current value through the property; the
        /// previous instance is passed in so it can be detached. Only OnNavigationPropertyChanged
        /// is raised here, and it leaves the state alone. Any state change comes from the lesn
        /// assignment inside the fixup when the id differs.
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
        /// Ter1 follows the same order as Lesnichestva: store the new reference, run FixupTer1 with
        /// the old one, then notify. Setting it to null detaches this object from the old Ter but
        /// leaves ter holding the old id.
        /// </summary>
        [DataMember]
        public Ter Ter1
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
        private Ter _ter1;

        #endregion

        #region Changed Methods
    
        /// <summary>
        /// Every scalar setter ends here. Added and Deleted are left as they are, so editing a
        /// newly added object keeps it Added and editing a deleted one does not revive it; any
        /// other state becomes Modified. The state is set before PropertyChanged is raised, so
        /// handlers already see Modified. An override that skips the base call also skips this
        /// state update.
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
        /// Called only by the two navigation setters. It raises PropertyChanged without touching
        /// the tracker state.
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
    
        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// The private backing delegate for the explicit interface event below. Only this class can
        /// raise it, and both notify methods test it for null because it stays null until a handler
        /// is added.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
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

        #region IObjectWithChangeTracker Members

        /// <summary>
        /// The tracker is a DataMember, so its state and recorded original values are serialized
        /// with the object. The getter creates one on first access and subscribes
        /// HandleObjectStateChanging. The setter moves that subscription from the old tracker to
        /// the new one, so only the current tracker can clear the navigation properties. When the
        /// serializer assigns a tracker through this setter, the handler is wired to that tracker.
        /// Setting null is allowed, and the next read creates a fresh tracker.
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
                if (_changeTracker != null)
                {
                    // Unsubscribing from the outgoing tracker means a later state change on that
                    // tracker no longer clears this object's references.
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
    
        #endregion
    
        /// <summary>
        /// When the tracker reports a move to Deleted, both references are set to null. Through the
        /// fixups, that removes this object from the avia_3 collections of its Lesnichestva and
        /// Ter. The ter and lesn strings keep their values, and any other new state is ignored.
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
        /// True only between the OnDeserializing and OnDeserialized callbacks. The private setter
        /// means only those callbacks change it, while derived classes can read it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// The serializer calls this before any member is read. Every setter that runs during
        /// deserialization therefore sees IsDeserializing as true and skips the association fixup
        /// and the clearing of mismatched references.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Runs after all members are read. Tracking is switched on no matter what
        /// ChangeTrackingEnabled held in the serialized tracker, so from then on a deserialized
        /// object rejects id changes unless it is Added. If no tracker was in the stream, the
        /// getter creates one here.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each reference is cleared through its property setter, so each fixup runs and the object
        /// is detached from both parent collections. HandleObjectStateChanging calls this on
        /// deletion, and a derived type can override it to clear further references.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Lesnichestva = null;
            Ter1 = null;
        }
    
        /// <summary>
        /// Brings both sides of the link into line after the Lesnichestva field has already
        /// changed. It detaches this object from the previous parent's avia_3, then attaches it to
        /// the new parent and copies that parent's id into lesn, then updates the tracker. The
        /// Contains checks mean an object already in the new parent's collection is not added
        /// twice, and one missing from the old collection is not removed.
        /// </summary>
        private void FixupLesnichestva(Lesnichestva previousValue)
        {
            // While deserializing, only the reference itself is stored; the collections, lesn and
            // the tracker are left untouched.
            if (IsDeserializing)
            {
                return;
            }
    
            // Contains is called directly on the collection, so any non-null previous parent must
            // have a non-null avia_3.
            if (previousValue != null && previousValue.avia_3.Contains(this))
            {
                previousValue.avia_3.Remove(this);
            }
    
            if (Lesnichestva != null)
            {
                if (!Lesnichestva.avia_3.Contains(this))
                {
                    Lesnichestva.avia_3.Add(this);
                }
                // Copying the id goes through the lesn setter: RecordOriginalValue for "lesn",
                // then the mismatch check, which passes because the ids now match, then
                // OnPropertyChanged. Example: lesn is "X" and the new parent's id is "Y", so lesn
                // becomes "Y" and the object becomes Modified unless it is Added or Deleted. If
                // the ids were already equal, nothing more happens.
                lesn = Lesnichestva.id;
            }
    
            // Original-value bookkeeping happens only while tracking is on. Before that, the link
            // and lesn change with no record at all.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Worked case: tracking is on and the reference moves from A to B, so with no
                // entry yet, A is passed to RecordOriginalValue. If that stored A under
                // "Lesnichestva", moving back from B to A then finds the stored A equal to the
                // current A and removes the entry, so the net change disappears.
                if (ChangeTracker.OriginalValues.ContainsKey("Lesnichestva")
                    && ChangeTracker.OriginalValues["Lesnichestva"] == Lesnichestva)
                {
                    // This means that this fixup was due to a collection fixup from the current value so just remove the tracking
                    ChangeTracker.OriginalValues.Remove("Lesnichestva");
                }
                else
                {
                    // Otherwise the previous reference, possibly null, is passed to
                    // RecordOriginalValue under "Lesnichestva".
                    ChangeTracker.RecordOriginalValue("Lesnichestva", previousValue);
                }
                // StartTracking is called on a newly linked parent whose tracker reports tracking
                // off. A null reference skips this step.
                if (Lesnichestva != null && !Lesnichestva.ChangeTracker.ChangeTrackingEnabled)
                {
                    Lesnichestva.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// The same sequence as FixupLesnichestva, applied to Ter1, the Ter's avia_3 collection,
        /// the ter key and the "Ter1" entry. A change to one of the two methods usually has to be
        /// mirrored in the other.
        /// </summary>
        private void FixupTer1(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_3.Contains(this))
            {
                previousValue.avia_3.Remove(this);
            }
    
            if (Ter1 != null)
            {
                if (!Ter1.avia_3.Contains(this))
                {
                    Ter1.avia_3.Add(this);
                }
                // Assigning ter here re-enters the ter setter. Its mismatch check compares against
                // the Ter1 just stored, so the reference is left in place.
                ter = Ter1.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // The entry key is the navigation property name "Ter1", not the "ter" key used by
                // the string setter, so the reference and its id are tracked under separate
                // entries.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                    && ChangeTracker.OriginalValues["Ter1"] == Ter1)
                {
                    // This means that this fixup was due to a collection fixup from the current value so just remove the tracking
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
                // As with the other parent, StartTracking is called only on a non-null Ter whose
                // tracker reports tracking off.
                if (Ter1 != null && !Ter1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter1.StartTracking();
                }
            }
        }

        #endregion
    }
}
