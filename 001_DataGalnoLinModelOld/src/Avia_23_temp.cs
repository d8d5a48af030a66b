/*
 * Holds one serializable record of many nullable text, number, date and flag values, and reports
 * every real change to them in two ways. Each property setter compares the new value with its
 * backing field. Only when they differ does it store the value and call OnPropertyChanged. That
 * method moves the attached change tracker to Modified, unless the record is Added or Deleted, and
 * then raises PropertyChanged for listeners. The tracker is created on first use, is serialized
 * with the record, and has this object's state-change handler attached whenever it is created or
 * replaced. After deserialization tracking is switched on, and from then on the key property id
 * can change only while the record is in the Added state.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// IsReference = true makes DataContractSerializer write each instance once and refer back to
    /// it wherever it appears again, so a record reached from several places in one graph comes
    /// back as one shared object, and cyclic graphs can be serialized.
    /// </summary>
    [DataContract(IsReference = true)]
    public class Avia_23_temp: IObjectWithChangeTracker, INotifyPropertyChanged
    {
    	/// <summary>
    	/// Backing fields for the properties below. Every value type is nullable, so a value that
    	/// was never set (null) stays distinct from zero, false or DateTime.MinValue. All fields
    	/// start as null, and nothing in this class fills them with defaults.
    	/// </summary>
    	private string _bzo;
    	private bool? _lBzo;
    	private string _okpo;
    	private string _prinad_id;
    	private string _zona_id;
    	private decimal? _region;
    	private decimal? _nTk;
    	private decimal? _nNp;
    	private DateTime? _dDateOb;
    	private string _spob_id;
    	private decimal? _nPlob;
    	private decimal? _nVeter;
    	private decimal? _nKpoOb;
    	private string _prich_id;
    	private decimal? _nRastNp;
    	private decimal? _nRastMv;
    	private decimal? _nRastPt;
    	private string _poroda_id;
    	private string _pokrov_id;
    	private string _katles_id;
    	private string _katzem_id;
    	private DateTime? _dDateSv;
    	private DateTime? _dDateNt;
    	private decimal? _nPrki;
    	private decimal? _nSpuski;
    	private decimal? _nAps;
    	private decimal? _nLoh;
    	private decimal? _nNas;
    	private decimal? _nGruz;
    	private DateTime? _dDateLok;
    	private DateTime? _dDateLik;
    	private decimal? _nKpoLik;
    	private decimal? _nPlLes;
    	private decimal? _nPlVer;
    	private decimal? _nPlPod;
    	private decimal? _nPlNepokr;
    	private decimal? _nPlNles;
    	/// <summary>
    	/// The eight Tip fields and the eight Sr fields are independent slots; no code here ties
    	/// one slot to another or keeps them in any order or free of duplicates.
    	/// </summary>
    	private string _tip1_id;
    	private string _tip2_id;
    	private string _tip3_id;
    	private string _tip4_id;
    	private string _tip5_id;
    	private string _tip6_id;
    	private string _tip7_id;
    	private string _tip8_id;
    	private string _sr1_id;
    	private string _sr2_id;
    	private string _sr3_id;
    	private string _sr4_id;
    	private string _sr5_id;
    	private string _sr6_id;
    	private string _sr7_id;
    	private string _sr8_id;
    	private DateTime? _dDateFros;
    	private decimal? _nZatrAb;
    	private decimal? _nArenda;
    	private decimal? _nTushen;
    	private decimal? _nZatrSum;
    	private decimal? _nAps_Nt;
    	private decimal? _nLoh_Nt;
    	private decimal? _nNas_Nt;
    	private decimal? _nGruz_Nt;
    	private decimal? _nAps_Vs;
    	private decimal? _nLoh_vs;
    	private decimal? _nNas_vs;
    	private decimal? _nGruz_vs;
    	/// <summary>
    	/// Backing field for id, the only property whose setter consults the change tracker before
    	/// storing.
    	/// </summary>
    	private string _id;
    	private string _ter_id;
    	private DateTime? _dEdit;
    	private string _cEdit;
    	/// <summary>
    	/// These nullable flags hold three states, true, false and null, and each setter treats
    	/// every move between them as a change.
    	/// </summary>
    	private bool? _lAct;
    	private bool? _intime;
    	private string _id_Avia_23;
    	/// <summary>
    	/// These two are double? rather than decimal?, so their setters use binary floating-point
    	/// equality instead of decimal equality.
    	/// </summary>
    	private double? _fShirota;
    	private double? _fDolgota;
    	private string _lesn;
    	private decimal? _nNKrup;
    	private decimal? _nPlLes_ar;
    	private decimal? _nPlVer_ar;
    	private decimal? _nPlPod_ar;
    	private decimal? _nPlNepokr_ar;
    	private decimal? _nPlNles_ar;
    	private decimal? _plpokZas;
    	private decimal? _plpokExpl;
    	private decimal? _plpokRez;
    
    	/// <summary>
    	/// With DataMember on each property, the serializer reads and writes through these getters
    	/// and setters rather than through the fields, so deserialization runs the same comparison
    	/// and notification code.
    	/// </summary>
    	[DataMember]
    	public string Bzo
    	{
    		get { return _bzo; }
    		set
    		{
    			// String != compares text ordinally, not references, so assigning equal text from
    			// another instance neither stores it nor raises an event. Null and the empty
    			// string count as different, so switching between them is reported.
    			if (_bzo != value)
    			{
    				_bzo = value;
    				// The literal must match the property name exactly, because listeners that
    				// filter by name compare against this string; renaming the property requires
    				// renaming the literal as well.
    				OnPropertyChanged("Bzo");
    			}
    		}
    	}
    
    	[DataMember]
    	public bool? lBzo
    	{
    		get { return _lBzo; }
    		set
    		{
    			// The lifted bool? comparison makes null != false true, so a first assignment or a
    			// clearing to null is reported, while false followed by false is not.
    			if (_lBzo != value)
    			{
    				_lBzo = value;
    				OnPropertyChanged("lBzo");
    			}
    		}
    	}
    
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
    
    	[DataMember]
    	public string Prinad_id
    	{
    		get { return _prinad_id; }
    		set
    		{
    			if (_prinad_id != value)
    			{
    				_prinad_id = value;
    				OnPropertyChanged("Prinad_id");
    			}
    		}
    	}
    
    	[DataMember]
    	public string Zona_id
    	{
    		get { return _zona_id; }
    		set
    		{
    			if (_zona_id != value)
    			{
    				_zona_id = value;
    				OnPropertyChanged("Zona_id");
    			}
    		}
    	}
    
    	[DataMember]
    	public decimal? Region
    	{
    		get { return _region; }
    		set
    		{
    			// decimal? compares by numeric value and ignores scale. With 1.0 stored, assigning
    			// 1.00 tests equal, so the field keeps 1.0 and no change is recorded even though
    			// the two print differently. With null stored, any non-null value counts as a
    			// change.
    			if (_region != value)
    			{
    				_region = value;
    				OnPropertyChanged("Region");
    			}
    		}
    	}
    
    	[DataMember]
    	public decimal? nTk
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
    
    	[DataMember]
    	public decimal? nNp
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
    
    	[DataMember]
    	public DateTime? dDateOb
    	{
    		get { return _dDateOb; }
    		set
    		{
    			// DateTime equality compares ticks only and ignores Kind. Replacing a Local value
    			// with a Utc value of the same ticks is therefore not seen as a change, and the
    			// stored value keeps its old Kind.
    			if (_dDateOb != value)
    			{
    				_dDateOb = value;
    				OnPropertyChanged("dDateOb");
    			}
    		}
    	}
    
    	[DataMember]
    	public string Spob_id
    	{
    		get { return _spob_id; }
    		set
    		{
    			if (_spob_id != value)
    			{
    				_spob_id = value;
    				OnPropertyChanged("Spob_id");
    			}
    		}
    	}
    
    	[DataMember]
    	public decimal? nPlob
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
    
    	[DataMember]
    	public decimal? nVeter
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
    	public decimal? nKpoOb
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
    
    	[DataMember]
    	public string Prich_id
    	{
    		get { return _prich_id; }
    		set
    		{
    			if (_prich_id != value)
    			{
    				_prich_id = value;
    				OnPropertyChanged("Prich_id");
    			}
    		}
    	}
    
    	[DataMember]
    	public decimal? nRastNp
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
    
    	[DataMember]
    	public decimal? nRastMv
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
    
    	[DataMember]
    	public decimal? nRastPt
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
    
    	[DataMember]
    	public string Poroda_id
    	{
    		get { return _poroda_id; }
    		set
    		{
    			if (_poroda_id != value)
    			{
    				_poroda_id = value;
    				OnPropertyChanged("Poroda_id");
    			}
    		}
    	}
    
    	[DataMember]
    	public string Pokrov_id
    	{
    		get { return _pokrov_id; }
    		set
    		{
    			if (_pokrov_id != value)
    			{
    				_pokrov_id = value;
    				OnPropertyChanged("Pokrov_id");
    			}
    		}
    	}
    
    	[DataMember]
    	public string Katles_id
    	{
    		get { return _katles_id; }
    		set
    		{
    			if (_katles_id != value)
    			{
    				_katles_id = value;
    				OnPropertyChanged("Katles_id");
    			}
    		}
    	}
    
    	[DataMember]
    	public string Katzem_id
    	{
    		get { return _katzem_id; }
    		set
    		{
    			if (_katzem_id != value)
    			{
    				_katzem_id = value;
    				OnPropertyChanged("Katzem_id");
    			}
    		}
    	}
    
    	[DataMember]
    	public DateTime? dDateSv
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
    
    	[DataMember]
    	public DateTime? dDateNt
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
    
    	[DataMember]
    	public decimal? nPrki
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
    
    	[DataMember]
    	public decimal? nSpuski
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
    
    	[DataMember]
    	public decimal? nAps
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
    
    	[DataMember]
    	public decimal? nLoh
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
    
    	[DataMember]
    	public decimal? nNas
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
    
    	[DataMember]
    	public decimal? nGruz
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
    
    	[DataMember]
    	public DateTime? dDateLok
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
    
    	[DataMember]
    	public DateTime? dDateLik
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
    
    	[DataMember]
    	public decimal? nKpoLik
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
    
    	[DataMember]
    	public decimal? nPlLes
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
    
    	[DataMember]
    	public decimal? nPlVer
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
    
    	[DataMember]
    	public decimal? nPlPod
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
    
    	[DataMember]
    	public decimal? nPlNepokr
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
    
    	[DataMember]
    	public decimal? nPlNles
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
    
    	[DataMember]
    	public string Tip1_id
    	{
    		get { return _tip1_id; }
    		set
    		{
    			if (_tip1_id != value)
    			{
    				_tip1_id = value;
    				OnPropertyChanged("Tip1_id");
    			}
    		}
    	}
    
    	[DataMember]
    	public string Tip2_id
    	{
    		get { return _tip2_id; }
    		set
    		{
    			if (_tip2_id != value)
    			{
    				_tip2_id = value;
    				OnPropertyChanged("Tip2_id");
    			}
    		}
    	}
    
    	[DataMember]
    	public string Tip3_id
    	{
    		get { return _tip3_id; }
    		set
    		{
    			if (_tip3_id != value)
    			{
    				_tip3_id = value;
    				OnPropertyChanged("Tip3_id");
    			}
    		}
    	}
    
    	[DataMember]
    	public string Tip4_id
    	{
    		get { return _tip4_id; }
    		set
    		{
    			if (_tip4_id != value)
    			{
    				_tip4_id = value;
    				OnPropertyChanged("Tip4_id");
    			}
    		}
    	}
    
    	[DataMember]
    	public string Tip5_id
    	{
    		get { return _tip5_id; }
    		set
    		{
    			if (_tip5_id != value)
    			{
    				_tip5_id = value;
    				OnPropertyChanged("Tip5_id");
    			}
    		}
    	}
    
    	[DataMember]
    	public string Tip6_id
    	{
    		get { return _tip6_id; }
    		set
    		{
    			if (_tip6_id != value)
    			{
    				_tip6_id = value;
    				OnPropertyChanged("Tip6_id");
    			}
    		}
    	}
    
    	[DataMember]
    	public string Tip7_id
    	{
    		get { return _tip7_id; }
    		set
    		{
    			if (_tip7_id != value)
    			{
    				_tip7_id = value;
    				OnPropertyChanged("Tip7_id");
    			}
    		}
    	}
    
    	[DataMember]
    	public string Tip8_id
    	{
    		get { return _tip8_id; }
    		set
    		{
    			if (_tip8_id != value)
    			{
    				_tip8_id = value;
    				OnPropertyChanged("Tip8_id");
    			}
    		}
    	}
    
    	[DataMember]
    	public string Sr1_id
    	{
    		get { return _sr1_id; }
    		set
    		{
    			if (_sr1_id != value)
    			{
    				_sr1_id = value;
    				OnPropertyChanged("Sr1_id");
    			}
    		}
    	}
    
    	[DataMember]
    	public string Sr2_id
    	{
    		get { return _sr2_id; }
    		set
    		{
    			if (_sr2_id != value)
    			{
    				_sr2_id = value;
    				OnPropertyChanged("Sr2_id");
    			}
    		}
    	}
    
    	[DataMember]
    	public string Sr3_id
    	{
    		get { return _sr3_id; }
    		set
    		{
    			if (_sr3_id != value)
    			{
    				_sr3_id = value;
    				OnPropertyChanged("Sr3_id");
    			}
    		}
    	}
    
    	[DataMember]
    	public string Sr4_id
    	{
    		get { return _sr4_id; }
    		set
    		{
    			if (_sr4_id != value)
    			{
    				_sr4_id = value;
    				OnPropertyChanged("Sr4_id");
    			}
    		}
    	}
    
    	[DataMember]
    	public string Sr5_id
    	{
    		get { return _sr5_id; }
    		set
    		{
    			if (_sr5_id != value)
    			{
    				_sr5_id = value;
    				OnPropertyChanged("Sr5_id");
    			}
    		}
    	}
    
    	[DataMember]
    	public string Sr6_id
    	{
    		get { return _sr6_id; }
    		set
    		{
    			if (_sr6_id != value)
    			{
    				_sr6_id = value;
    				OnPropertyChanged("Sr6_id");
    			}
    		}
    	}
    
    	[DataMember]
    	public string Sr7_id
    	{
    		get { return _sr7_id; }
    		set
    		{
    			if (_sr7_id != value)
    			{
    				_sr7_id = value;
    				OnPropertyChanged("Sr7_id");
    			}
    		}
    	}
    
    	[DataMember]
    	public string Sr8_id
    	{
    		get { return _sr8_id; }
    		set
    		{
    			if (_sr8_id != value)
    			{
    				_sr8_id = value;
    				OnPropertyChanged("Sr8_id");
    			}
    		}
    	}
    
    	[DataMember]
    	public DateTime? dDateFros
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
    
    	[DataMember]
    	public decimal? nZatrAb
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
    
    	[DataMember]
    	public decimal? nArenda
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
    
    	[DataMember]
    	public decimal? nTushen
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
    
    	[DataMember]
    	public decimal? nZatrSum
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
    
    	[DataMember]
    	public decimal? nAps_Nt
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
    
    	[DataMember]
    	public decimal? nLoh_Nt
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
    
    	[DataMember]
    	public decimal? nNas_Nt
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
    
    	[DataMember]
    	public decimal? nGruz_Nt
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
    
    	[DataMember]
    	public decimal? nAps_Vs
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
    
    	[DataMember]
    	public decimal? nLoh_vs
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
    
    	[DataMember]
    	public decimal? nNas_vs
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
    
    	[DataMember]
    	public decimal? nGruz_vs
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
    
    	[DataMember]
    	public string id
    	{
    		get { return _id; }
    		set
    		{
    			if (_id != value)
    			{
    				// The guard runs only after the equality test, so assigning the id the record
    				// already has never throws. While tracking is enabled, a new id is accepted
    				// only in the Added state; with tracking disabled, it can change in any state.
    				if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
    				{
    					// The throw comes before the field is written, so a rejected assignment
    					// leaves both the old id and the tracker state unchanged.
    					throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
    				}
    				// An allowed key change still goes through OnPropertyChanged, and that call
    				// leaves an Added record in the Added state.
    				_id = value;
    				OnPropertyChanged("id");
    			}
    		}
    	}
    
    	[DataMember]
    	public string Ter_id
    	{
    		get { return _ter_id; }
    		set
    		{
    			if (_ter_id != value)
    			{
    				_ter_id = value;
    				OnPropertyChanged("Ter_id");
    			}
    		}
    	}
    
    	/// <summary>
    	/// This value changes only when a caller assigns it; nothing here updates it when other
    	/// properties change.
    	/// </summary>
    	[DataMember]
    	public DateTime? dEdit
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
    
    	[DataMember]
    	public bool? lAct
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
    
    	[DataMember]
    	public bool? intime
    	{
    		get { return _intime; }
    		set
    		{
    			if (_intime != value)
    			{
    				_intime = value;
    				OnPropertyChanged("intime");
    			}
    		}
    	}
    
    	/// <summary>
    	/// Unlike id, this string has no key guard and can be reassigned in any tracker state.
    	/// </summary>
    	[DataMember]
    	public string id_Avia_23
    	{
    		get { return _id_Avia_23; }
    		set
    		{
    			if (_id_Avia_23 != value)
    			{
    				_id_Avia_23 = value;
    				OnPropertyChanged("id_Avia_23");
    			}
    		}
    	}
    
    	[DataMember]
    	public double? fShirota
    	{
    		get { return _fShirota; }
    		set
    		{
    			// In double comparison NaN is unequal to itself, so assigning NaN while NaN is
    			// stored counts as a change every time and raises the event again.
    			if (_fShirota != value)
    			{
    				_fShirota = value;
    				OnPropertyChanged("fShirota");
    			}
    		}
    	}
    
    	[DataMember]
    	public double? fDolgota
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
    
    	[DataMember]
    	public string lesn
    	{
    		get { return _lesn; }
    		set
    		{
    			if (_lesn != value)
    			{
    				_lesn = value;
    				OnPropertyChanged("lesn");
    			}
    		}
    	}
    
    	[DataMember]
    	public decimal? nNKrup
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
    
    	[DataMember]
    	public decimal? nPlLes_ar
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
    
    	[DataMember]
    	public decimal? nPlVer_ar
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
    
    	[DataMember]
    	public decimal? nPlPod_ar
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
    
    	[DataMember]
    	public decimal? nPlNepokr_ar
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
    
    	[DataMember]
    	public decimal? nPlNles_ar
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
    
    	[DataMember]
    	public decimal? PlpokZas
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
    
    	[DataMember]
    	public decimal? PlpokExpl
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
    
    	[DataMember]
    	public decimal? PlpokRez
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
    	
    
    	#region INotifyPropertyChanged
    
    	/// <summary>
    	/// Every scalar setter calls this after storing its field, so listeners that read the
    	/// getter see the new value. Reading ChangeTracker here creates a tracker if none exists
    	/// yet, so even the first change to a new record has a tracker to mark.
    	/// </summary>
    	protected virtual void OnPropertyChanged(String propertyName)
    	{
    		// A record marked Added keeps that mark instead of becoming Modified, and a Deleted
    		// one stays Deleted. Every other state is replaced with Modified.
    		if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
    		{
    			// The state is set whether or not ChangeTrackingEnabled is on; in this class only
    			// the id setter checks that flag.
    			ChangeTracker.State = ObjectState.Modified;
    		}
    		// The event field is null when nothing is subscribed, and this check avoids invoking
    		// null. The state change above happens either way.
    		if (_propertyChanged != null)
    		{
    			_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
    		}
    	}
    
    	/// <summary>
    	/// Raises PropertyChanged without touching the tracker state, for changes to navigation
    	/// properties. This class declares none, and derived classes can call it for their own.
    	/// </summary>
    	protected virtual void OnNavigationPropertyChanged(String propertyName)
    	{
    		if (_propertyChanged != null)
    		{
    			_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
    		}
    	}
    
    	/// <summary>
    	/// Because the event is implemented explicitly, PropertyChanged can be subscribed only
    	/// through an INotifyPropertyChanged reference, as data binding does. The accessors forward
    	/// to the private event below.
    	/// </summary>
    	event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    	{
    		add { _propertyChanged += value; }
    		remove { _propertyChanged -= value; }
    	}
    
    	/// <summary>
    	/// This private field-like event holds the subscriber list, and the two protected methods
    	/// above invoke it directly.
    	/// </summary>
    	private event PropertyChangedEventHandler _propertyChanged;
    
    	#endregion
    
    
    	#region ChangeTracking
    	
    	#region ObjectChangeTracking
    
    	/// <summary>
    	/// Stays null until the ChangeTracker getter or setter runs.
    	/// </summary>
    	private ObjectChangeTracker _changeTracker ;
    
    	/// <summary>
    	/// Object Change Tracker class
    	/// </summary>
    	[DataMember]
    	public ObjectChangeTracker ChangeTracker
    	{
    		// The getter creates the tracker lazily, so it never returns null, even after the
    		// setter was given null.
    		get
    		{
    			if (_changeTracker == null)
    			{
    				_changeTracker = new ObjectChangeTracker();
    				// The handler is attached once, when the tracker is created here, so each
    				// ObjectStateChanging event reaches this record once.
    				_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
    			}
            	return _changeTracker;
            }
            set
            {
    			// Detaching from the old tracker first means a replaced tracker no longer calls
    			// into this record. It also keeps the handler from being attached twice when the
    			// same tracker is assigned again.
    			if (_changeTracker != null)
    			{
    				_changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
    			}
            	// Because ChangeTracker is a DataMember, deserialization also assigns through this
            	// setter, so a tracker read from the stream gets the handler attached below.
            	_changeTracker = value;
    			if (_changeTracker != null)
    			{
    				// A null tracker gets no handler, and the next read of ChangeTracker creates
    				// and wires a fresh one.
    				_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
    			}
            }
    	}
    	
    	/// <summary>
    	/// Subscribed to the tracker's ObjectStateChanging event. It acts only when the new state
    	/// is Deleted and ignores every other state.
    	/// </summary>
    	private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
    	{
    		if (e.NewState == ObjectState.Deleted)
    		{
    			// Lets a derived class drop its links to other records when this one is marked
    			// Deleted; the method in this class is empty.
    			ClearNavigationProperties();
    		}
    	}
    	
    	#endregion
        
    	#region Private
    	
    	/// <summary>
    	/// True from the serializer's OnDeserializing callback until its OnDeserialized callback.
    	/// The private setter means only those two methods change it, while derived classes can
    	/// read it.
    	/// </summary>
    	protected bool IsDeserializing { get; private set; }
        
        /// <summary>
        /// The serializer calls this on the new instance before it sets any member.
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
            // Tracking is turned on only after every member, including the tracker, has been read,
            // so from here on the id setter enforces its key rule on this instance. If the stream
            // held no tracker, this getter call creates one.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Virtual so that a derived class with navigation properties can clear them when the
        /// record is deleted; HandleObjectStateChanging is its only caller here.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
        }
    
    	#endregion
    		
    	#endregion
    }
}
