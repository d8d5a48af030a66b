namespace Data.Galretia.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Data.EntityClient;
    
    
    /// <summary>
    /// AnyObject context for the model.
    /// </summary>
    public class YasenOldEntities : ObjectContext
    {
    	#region Constructors
        /// <summary>
        /// Constructs a new context with the specified name.
        /// </summary>
        public YasenOldEntities()
            : base(ConnectionString, ContainerName)
        {
            // Every constructor must call Initialize. A context built without it would create
            // proxies and skip the post-load reset of self-tracking entities.
            this.Initialize();
        }
        /// <summary>
        /// The "name=" form tells Entity Framework to read the full connection string from the
        /// application configuration under this name.
        /// </summary>
        public const string ConnectionString = "name=YasenOldEntities";
        /// <summary>
        /// This must match the entity container name in the model. The other two constructors
        /// repeat the same literal, so a rename has to change all three places.
        /// </summary>
        public const string ContainerName = "YasenOldEntities";
        

        /// <summary>
        /// Constructs a new context with the specified connection string.
        /// </summary>
        public YasenOldEntities(string connectionString)
            : base(connectionString, "YasenOldEntities")
        {
            // The connection string can be a full entity connection string or a "name=" reference.
            // The container name is fixed regardless of which is passed.
            this.Initialize();
        }
        
        /// <summary>
        /// Constructs a new context with the specified connection.
        /// </summary>
        public YasenOldEntities(EntityConnection connection)
            : base(connection, "YasenOldEntities")
        {
            // The caller supplies the connection, so the caller also controls its lifetime.
            this.Initialize();
        }

        #endregion
        private void Initialize()
        {
    		// Self-tracking entities must be materialized as their declared types.
    		// Runtime-generated proxy subclasses would replace them if proxy creation were left
    		// on.
    		ContextOptions.ProxyCreationEnabled = false;
            // Every query result goes through HandleObjectMaterialized. Without this subscription,
            // loaded self-tracking entities would not be reset to Unchanged.
            ObjectMaterialized += HandleObjectMaterialized;
        }

        private void HandleObjectMaterialized(object sender, ObjectMaterializedEventArgs e)
        {
            // Only self-tracking entities are handled. Any other materialized object passes
            // through untouched.
            var entity = e.Entity as IObjectWithChangeTracker;
            if (entity != null)
            {
                // MarkAsUnchanged changes the tracker's enabled flag as a side effect, so the
                // caller's setting is saved here and put back afterwards.
                bool changeTrackingEnabled = entity.ChangeTracker.ChangeTrackingEnabled;
                try
                {
                    // A freshly loaded entity must start as Unchanged. Otherwise the values set
                    // while it was being materialized would be recorded as edits and sent back on
                    // save.
                    entity.MarkAsUnchanged();
                }
                finally
                {
                    // This runs in finally, so the original tracking flag is restored even if
                    // marking the entity fails.
                    entity.ChangeTracker.ChangeTrackingEnabled = changeTrackingEnabled;
                }
                // This runs only after the state has been reset, so the reference key values
                // stored here match what was loaded from the database.
                this.StoreReferenceKeyValues(entity);
            }
        }

    
        #region AnyObject Set Properties
    	private ObjectSet<C_Abonent> _c_Abonent;
        private ObjectSet<C_AbonentChannel> _c_AbonentChannel;
    	private ObjectSet<C_AbonentGroup> _c_AbonentGroup;
    	private ObjectSet<C_AbonentRouting> _c_AbonentRouting;
    	private ObjectSet<C_Channel> _c_Channel;
    	private ObjectSet<C_ChannelSub> _c_ChannelSub;
    	private ObjectSet<C_Constraints> _c_Constraints;
    	private ObjectSet<C_DataEvent> _c_DataEvent;
    	private ObjectSet<C_DataOwner> _c_DataOwner;
    	private ObjectSet<C_DataProtect> _c_DataProtect;
    	private ObjectSet<C_FileContent> _c_FileContent;
    	private ObjectSet<C_Message> _c_Message;
    	private ObjectSet<C_MessageType> _c_MessageType;
    	private ObjectSet<C_MessageTypeAbonent> _c_MessageTypeAbonent;
    	private ObjectSet<C_Queue> _c_Queue;
    	private ObjectSet<C_QueueChannel> _c_QueueChannel;
    	private ObjectSet<C_QueueInPart> _c_QueueInPart;
    	private ObjectSet<C_QueuePart> _c_QueuePart;
    	private ObjectSet<C_RecievedDataCopy> _c_RecievedDataCopy;
    	private ObjectSet<C_ServerLogin> _c_ServerLogin;
    	private ObjectSet<C_ServerLoginAbonent> _c_ServerLoginAbonent;
    	private ObjectSet<C_ServerLoginChannel> _c_ServerLoginChannel;
    	private ObjectSet<C_SystemValues> _c_SystemValues;
    	private ObjectSet<C_TempTable> _c_TempTable;
    	private ObjectSet<C_UnstructuredData> _c_UnstructuredData;
    	private ObjectSet<AccessList> _accessList;
    	private ObjectSet<AccessListPattern> _accessListPattern;
    	private ObjectSet<AccessListType> _accessListType;
    	private ObjectSet<BKPOFlight> _bKPOFlight;
    	private ObjectSet<DinLS> _dinLS;
    	private ObjectSet<DinRadiogram> _dinRadiogram;
    	private ObjectSet<Dolg> _dolg;
    	private ObjectSet<DongleData> _dongleData;
    	private ObjectSet<dtproperties> _dtproperties;
    	private ObjectSet<FiresLog> _firesLog;
    	private ObjectSet<gpsEvent> _gpsEvent;
    	private ObjectSet<gpsLogicalEventType> _gpsLogicalEventType;
    	private ObjectSet<gpsPoint> _gpsPoint;
    	private ObjectSet<Intensity> _intensity;
    	private ObjectSet<ISDMFireState> _iSDMFireState;
    	private ObjectSet<KatDolg> _katDolg;
    	private ObjectSet<Les> _les;
    	private ObjectSet<LS> _lS;
    	private ObjectSet<Marka> _marka;
    	private ObjectSet<Nalet> _nalet;
    	private ObjectSet<NaletGruppa> _naletGruppa;
    	private ObjectSet<NaletLich> _naletLich;
    	private ObjectSet<NaletOplata> _naletOplata;
    	private ObjectSet<NaletOsmotr> _naletOsmotr;
    	private ObjectSet<NaletWork> _naletWork;
    	private ObjectSet<Nevisad> _nevisad;
    	private ObjectSet<Plhar> _plhar;
    	private ObjectSet<Podr> _podr;
    	private ObjectSet<Pokrov> _pokrov;
    	private ObjectSet<Poroda> _poroda;
    	private ObjectSet<Prich> _prich;
    	private ObjectSet<Prinad> _prinad;
    	private ObjectSet<Pstate> _pstate;
    	private ObjectSet<Pvid> _pvid;
    	private ObjectSet<Radiogram> _radiogram;
    	private ObjectSet<Spob> _spob;
    	private ObjectSet<Sr> _sr;
    	private ObjectSet<StavkaNalet> _stavkaNalet;
    	private ObjectSet<Tip> _tip;
    	private ObjectSet<Type_burning> _type_burning;
    	private ObjectSet<User> _user;
    	private ObjectSet<UserGroup> _userGroup;
    	private ObjectSet<Vrem> _vrem;
    	private ObjectSet<Zem> _zem;
    	private ObjectSet<Zona> _zona;
    	private ObjectSet<PeopleWork> _peopleWork;
    	private ObjectSet<TechnicWork> _technicWork;
    	private ObjectSet<People> _people;
    	private ObjectSet<ISDMFireZona> _iSDMFireZona;
    	private ObjectSet<DinamikaKvartal> _dinamikaKvartal;
    	private ObjectSet<LeshozPartRNK> _leshozPartRNK;
    	private ObjectSet<Dogovor> _dogovor;
    	private ObjectSet<VS> _vS;
    	private ObjectSet<MarkEventType> _markEventType;
    	private ObjectSet<Adjustment> _adjustment;
    	private ObjectSet<Route> _route;
    	private ObjectSet<Route2Point> _route2Point;
    	private ObjectSet<RoutePoint> _routePoint;
    	private ObjectSet<RouteSegment> _routeSegment;
    	private ObjectSet<ISDMFireExclusionReason> _iSDMFireExclusionReason;
    	private ObjectSet<VSCostByType> _vSCostByType;
    	private ObjectSet<MarkPoint> _markPoint;
    	private ObjectSet<avia_21_Month> _avia_21_Month;
    	private ObjectSet<avia_22_Dinamika> _avia_22_Dinamika;
    	private ObjectSet<avia_22_KrupFire> _avia_22_KrupFire;
    	private ObjectSet<Avia_23> _avia_23;
    	private ObjectSet<ALO1> _aLO1;
    	private ObjectSet<Les1> _les1;
    	private ObjectSet<Lesnichestva> _lesnichestva;
    	private ObjectSet<Org1> _org1;
    	private ObjectSet<Pokrov1> _pokrov1;
    	private ObjectSet<Poroda1> _poroda1;
    	private ObjectSet<Prich1> _prich1;
    	private ObjectSet<Prinad1> _prinad1;
    	private ObjectSet<Spob1> _spob1;
    	private ObjectSet<Ter1> _ter1;
    	private ObjectSet<Tip1> _tip1;
    	private ObjectSet<Zem1> _zem1;
    	private ObjectSet<Zona1> _zona1;
    	private ObjectSet<avia_21_day> _avia_21_day;
    	private ObjectSet<FlightLog> _flightLog;
    	private ObjectSet<FlightLogLandingPoint> _flightLogLandingPoint;
    	private ObjectSet<FlightLogWorkPlan> _flightLogWorkPlan;
    	private ObjectSet<LeaseholderLeaseType> _leaseholderLeaseType;
    	private ObjectSet<LeaseType> _leaseType;
    	private ObjectSet<LeshozPart> _leshozPart;
    	private ObjectSet<Fires> _fires;
    	private ObjectSet<TklFlightArea> _tklFlightArea;
    	private ObjectSet<TklParticipant> _tklParticipant;
    	private ObjectSet<TklStage> _tklStage;
    	private ObjectSet<Sr1> _sr1;
    	private ObjectSet<FireForecast> _fireForecast;
    	private ObjectSet<FireForecastIteration> _fireForecastIteration;
    	private ObjectSet<ALO> _aLO;
    	private ObjectSet<AnalyticRate> _analyticRate;
    	private ObjectSet<PeopleType> _peopleType;
    	private ObjectSet<TechnicType> _technicType;
    	private ObjectSet<TklProject> _tklProject;
    	private ObjectSet<Ter> _ter;
    	private ObjectSet<Okrug> _okrug;
    	private ObjectSet<ISDMFire> _iSDMFire;
    	private ObjectSet<Okatok> _okatok;
    	private ObjectSet<RNK> _rNK;
    	private ObjectSet<Audit> _audit;
    	private ObjectSet<AuditConfiguration> _auditConfiguration;
    	private ObjectSet<EntityInfo> _entityInfo;
    	private ObjectSet<Notification> _notification;
    	private ObjectSet<Notification2User> _notification2User;
    	private ObjectSet<NotificationGroup> _notificationGroup;
    	private ObjectSet<TempData> _tempData;
    	private ObjectSet<Leshoz> _leshoz;
    	private ObjectSet<Leaseholder> _leaseholder;
    	private ObjectSet<Dinamika> _dinamika;
    	private ObjectSet<IncomingMessageLog> _incomingMessageLog;
    	private ObjectSet<IncomingMessageType> _incomingMessageType;
    	private ObjectSet<MeteoHourly> _meteoHourly;
    	private ObjectSet<MeteostationALO> _meteostationALO;
    	private ObjectSet<MeteostationLeshoz> _meteostationLeshoz;
    	private ObjectSet<MeteostationMeteoscale> _meteostationMeteoscale;
    	private ObjectSet<MeteostationTer> _meteostationTer;
    	private ObjectSet<Meteo> _meteo;
    	private ObjectSet<Meteoscale> _meteoscale;
    	private ObjectSet<Meteostation> _meteostation;
    	private ObjectSet<DataOwnerQuery> _dataOwnerQuery;
    	private ObjectSet<DataOwnerQueryAbonent> _dataOwnerQueryAbonent;
    	private ObjectSet<DataOwnerQueryValue> _dataOwnerQueryValue;
    	private ObjectSet<EmergencyAffect> _emergencyAffect;
    	private ObjectSet<EmergencyDistrict> _emergencyDistrict;
    	private ObjectSet<EmergencyInfo> _emergencyInfo;
    	private ObjectSet<EmergencyType> _emergencyType;
    	private ObjectSet<AvailabilityAircraft> _availabilityAircraft;
    	private ObjectSet<AvailabilityPeople> _availabilityPeople;
    	private ObjectSet<AvailabilityResources> _availabilityResources;
    	private ObjectSet<AvailabilityTechnic> _availabilityTechnic;
    	private ObjectSet<FireLiability> _fireLiability;
    	private ObjectSet<FirePrevention> _firePrevention;
    	private ObjectSet<FirePreventionLiability> _firePreventionLiability;
    	private ObjectSet<FireFightingFormation> _fireFightingFormation;
    	private ObjectSet<AircraftKind> _aircraftKind;
    	private ObjectSet<FireFightingResource> _fireFightingResource;
    	private ObjectSet<FireHazard> _fireHazard;
    	private ObjectSet<FireFightingFormationToPeopleType> _fireFightingFormationToPeopleType;
    	private ObjectSet<MeteostationDistrict> _meteostationDistrict;
    	private ObjectSet<CulpritFire> _culpritFire;
    	private ObjectSet<LeaseholderLeshoz> _leaseholderLeshoz;
    	/// <summary>
        /// There are no comments for C_Abonent in the schema.
        /// </summary>
        public ObjectSet<C_Abonent> C_Abonent
        {
            // Each set is created the first time it is read and then cached for the life of this
            // context. The string must match the entity set name in the container exactly, or
            // CreateObjectSet fails at the first access. All the set properties below follow the
            // same pattern.
            get { return _c_Abonent  ?? (_c_Abonent = CreateObjectSet<C_Abonent>("C_Abonent")); }
        }
    	/// <summary>
        /// There are no comments for C_AbonentChannel in the schema.
        /// </summary>
        public ObjectSet<C_AbonentChannel> C_AbonentChannel
        {
            get { return _c_AbonentChannel  ?? (_c_AbonentChannel = CreateObjectSet<C_AbonentChannel>("C_AbonentChannel")); }
        }
    	/// <summary>
        /// There are no comments for C_AbonentGroup in the schema.
        /// </summary>
        public ObjectSet<C_AbonentGroup> C_AbonentGroup
        {
            get { return _c_AbonentGroup  ?? (_c_AbonentGroup = CreateObjectSet<C_AbonentGroup>("C_AbonentGroup")); }
        }
    	/// <summary>
        /// There are no comments for C_AbonentRouting in the schema.
        /// </summary>
        public ObjectSet<C_AbonentRouting> C_AbonentRouting
        {
            get { return _c_AbonentRouting  ?? (_c_AbonentRouting = CreateObjectSet<C_AbonentRouting>("C_AbonentRouting")); }
        }
    	/// <summary>
        /// There are no comments for C_Channel in the schema.
        /// </summary>
        public ObjectSet<C_Channel> C_Channel
        {
            get { return _c_Channel  ?? (_c_Channel = CreateObjectSet<C_Channel>("C_Channel")); }
        }
    	/// <summary>
        /// There are no comments for C_ChannelSub in the schema.
        /// </summary>
        public ObjectSet<C_ChannelSub> C_ChannelSub
        {
            get { return _c_ChannelSub  ?? (_c_ChannelSub = CreateObjectSet<C_ChannelSub>("C_ChannelSub")); }
        }
    	/// <summary>
        /// There are no comments for C_Constraints in the schema.
        /// </summary>
        public ObjectSet<C_Constraints> C_Constraints
        {
            get { return _c_Constraints  ?? (_c_Constraints = CreateObjectSet<C_Constraints>("C_Constraints")); }
        }
    	/// <summary>
        /// There are no comments for C_DataEvent in the schema.
        /// </summary>
        public ObjectSet<C_DataEvent> C_DataEvent
        {
            get { return _c_DataEvent  ?? (_c_DataEvent = CreateObjectSet<C_DataEvent>("C_DataEvent")); }
        }
    	/// <summary>
        /// There are no comments for C_DataOwner in the schema.
        /// </summary>
        public ObjectSet<C_DataOwner> C_DataOwner
        {
            get { return _c_DataOwner  ?? (_c_DataOwner = CreateObjectSet<C_DataOwner>("C_DataOwner")); }
        }
    	/// <summary>
        /// There are no comments for C_DataProtect in the schema.
        /// </summary>
        public ObjectSet<C_DataProtect> C_DataProtect
        {
            get { return _c_DataProtect  ?? (_c_DataProtect = CreateObjectSet<C_DataProtect>("C_DataProtect")); }
        }
    	/// <summary>
        /// There are no comments for C_FileContent in the schema.
        /// </summary>
        public ObjectSet<C_FileContent> C_FileContent
        {
            get { return _c_FileContent  ?? (_c_FileContent = CreateObjectSet<C_FileContent>("C_FileContent")); }
        }
    	/// <summary>
        /// There are no comments for C_Message in the schema.
        /// </summary>
        public ObjectSet<C_Message> C_Message
        {
            get { return _c_Message  ?? (_c_Message = CreateObjectSet<C_Message>("C_Message")); }
        }
    	/// <summary>
        /// There are no comments for C_MessageType in the schema.
        /// </summary>
        public ObjectSet<C_MessageType> C_MessageType
        {
            get { return _c_MessageType  ?? (_c_MessageType = CreateObjectSet<C_MessageType>("C_MessageType")); }
        }
    	/// <summary>
        /// There are no comments for C_MessageTypeAbonent in the schema.
        /// </summary>
        public ObjectSet<C_MessageTypeAbonent> C_MessageTypeAbonent
        {
            get { return _c_MessageTypeAbonent  ?? (_c_MessageTypeAbonent = CreateObjectSet<C_MessageTypeAbonent>("C_MessageTypeAbonent")); }
        }
    	/// <summary>
        /// There are no comments for C_Queue in the schema.
        /// </summary>
        public ObjectSet<C_Queue> C_Queue
        {
            get { return _c_Queue  ?? (_c_Queue = CreateObjectSet<C_Queue>("C_Queue")); }
        }
    	/// <summary>
        /// There are no comments for C_QueueChannel in the schema.
        /// </summary>
        public ObjectSet<C_QueueChannel> C_QueueChannel
        {
            get { return _c_QueueChannel  ?? (_c_QueueChannel = CreateObjectSet<C_QueueChannel>("C_QueueChannel")); }
        }
    	/// <summary>
        /// There are no comments for C_QueueInPart in the schema.
        /// </summary>
        public ObjectSet<C_QueueInPart> C_QueueInPart
        {
            get { return _c_QueueInPart  ?? (_c_QueueInPart = CreateObjectSet<C_QueueInPart>("C_QueueInPart")); }
        }
    	/// <summary>
        /// There are no comments for C_QueuePart in the schema.
        /// </summary>
        public ObjectSet<C_QueuePart> C_QueuePart
        {
            get { return _c_QueuePart  ?? (_c_QueuePart = CreateObjectSet<C_QueuePart>("C_QueuePart")); }
        }
    	/// <summary>
        /// There are no comments for C_RecievedDataCopy in the schema.
        /// </summary>
        public ObjectSet<C_RecievedDataCopy> C_RecievedDataCopy
        {
            get { return _c_RecievedDataCopy  ?? (_c_RecievedDataCopy = CreateObjectSet<C_RecievedDataCopy>("C_RecievedDataCopy")); }
        }
    	/// <summary>
        /// There are no comments for C_ServerLogin in the schema.
        /// </summary>
        public ObjectSet<C_ServerLogin> C_ServerLogin
        {
            get { return _c_ServerLogin  ?? (_c_ServerLogin = CreateObjectSet<C_ServerLogin>("C_ServerLogin")); }
        }
    	/// <summary>
        /// There are no comments for C_ServerLoginAbonent in the schema.
        /// </summary>
        public ObjectSet<C_ServerLoginAbonent> C_ServerLoginAbonent
        {
            get { return _c_ServerLoginAbonent  ?? (_c_ServerLoginAbonent = CreateObjectSet<C_ServerLoginAbonent>("C_ServerLoginAbonent")); }
        }
    	/// <summary>
        /// There are no comments for C_ServerLoginChannel in the schema.
        /// </summary>
        public ObjectSet<C_ServerLoginChannel> C_ServerLoginChannel
        {
            get { return _c_ServerLoginChannel  ?? (_c_ServerLoginChannel = CreateObjectSet<C_ServerLoginChannel>("C_ServerLoginChannel")); }
        }
    	/// <summary>
        /// There are no comments for C_SystemValues in the schema.
        /// </summary>
        public ObjectSet<C_SystemValues> C_SystemValues
        {
            get { return _c_SystemValues  ?? (_c_SystemValues = CreateObjectSet<C_SystemValues>("C_SystemValues")); }
        }
    	/// <summary>
        /// There are no comments for C_TempTable in the schema.
        /// </summary>
        public ObjectSet<C_TempTable> C_TempTable
        {
            get { return _c_TempTable  ?? (_c_TempTable = CreateObjectSet<C_TempTable>("C_TempTable")); }
        }
    	/// <summary>
        /// There are no comments for C_UnstructuredData in the schema.
        /// </summary>
        public ObjectSet<C_UnstructuredData> C_UnstructuredData
        {
            get { return _c_UnstructuredData  ?? (_c_UnstructuredData = CreateObjectSet<C_UnstructuredData>("C_UnstructuredData")); }
        }
    	/// <summary>
        /// There are no comments for AccessList in the schema.
        /// </summary>
        public ObjectSet<AccessList> AccessList
        {
            get { return _accessList  ?? (_accessList = CreateObjectSet<AccessList>("AccessList")); }
        }
    	/// <summary>
        /// There are no comments for AccessListPattern in the schema.
        /// </summary>
        public ObjectSet<AccessListPattern> AccessListPattern
        {
            get { return _accessListPattern  ?? (_accessListPattern = CreateObjectSet<AccessListPattern>("AccessListPattern")); }
        }
    	/// <summary>
        /// There are no comments for AccessListType in the schema.
        /// </summary>
        public ObjectSet<AccessListType> AccessListType
        {
            get { return _accessListType  ?? (_accessListType = CreateObjectSet<AccessListType>("AccessListType")); }
        }
    	/// <summary>
        /// There are no comments for BKPOFlight in the schema.
        /// </summary>
        public ObjectSet<BKPOFlight> BKPOFlight
        {
            get { return _bKPOFlight  ?? (_bKPOFlight = CreateObjectSet<BKPOFlight>("BKPOFlight")); }
        }
    	/// <summary>
        /// There are no comments for DinLS in the schema.
        /// </summary>
        public ObjectSet<DinLS> DinLS
        {
            get { return _dinLS  ?? (_dinLS = CreateObjectSet<DinLS>("DinLS")); }
        }
    	/// <summary>
        /// There are no comments for DinRadiogram in the schema.
        /// </summary>
        public ObjectSet<DinRadiogram> DinRadiogram
        {
            get { return _dinRadiogram  ?? (_dinRadiogram = CreateObjectSet<DinRadiogram>("DinRadiogram")); }
        }
    	/// <summary>
        /// There are no comments for Dolg in the schema.
        /// </summary>
        public ObjectSet<Dolg> Dolg
        {
            get { return _dolg  ?? (_dolg = CreateObjectSet<Dolg>("Dolg")); }
        }
    	/// <summary>
        /// There are no comments for DongleData in the schema.
        /// </summary>
        public ObjectSet<DongleData> DongleData
        {
            get { return _dongleData  ?? (_dongleData = CreateObjectSet<DongleData>("DongleData")); }
        }
    	/// <summary>
        /// There are no comments for dtproperties in the schema.
        /// </summary>
        public ObjectSet<dtproperties> dtproperties
        {
            get { return _dtproperties  ?? (_dtproperties = CreateObjectSet<dtproperties>("dtproperties")); }
        }
    	/// <summary>
        /// There are no comments for FiresLog in the schema.
        /// </summary>
        public ObjectSet<FiresLog> FiresLog
        {
            get { return _firesLog  ?? (_firesLog = CreateObjectSet<FiresLog>("FiresLog")); }
        }
    	/// <summary>
        /// There are no comments for gpsEvent in the schema.
        /// </summary>
        public ObjectSet<gpsEvent> gpsEvent
        {
            get { return _gpsEvent  ?? (_gpsEvent = CreateObjectSet<gpsEvent>("gpsEvent")); }
        }
    	/// <summary>
        /// There are no comments for gpsLogicalEventType in the schema.
        /// </summary>
        public ObjectSet<gpsLogicalEventType> gpsLogicalEventType
        {
            get { return _gpsLogicalEventType  ?? (_gpsLogicalEventType = CreateObjectSet<gpsLogicalEventType>("gpsLogicalEventType")); }
        }
    	/// <summary>
        /// There are no comments for gpsPoint in the schema.
        /// </summary>
        public ObjectSet<gpsPoint> gpsPoint
        {
            get { return _gpsPoint  ?? (_gpsPoint = CreateObjectSet<gpsPoint>("gpsPoint")); }
        }
    	/// <summary>
        /// There are no comments for Intensity in the schema.
        /// </summary>
        public ObjectSet<Intensity> Intensity
        {
            get { return _intensity  ?? (_intensity = CreateObjectSet<Intensity>("Intensity")); }
        }
    	/// <summary>
        /// There are no comments for ISDMFireState in the schema.
        /// </summary>
        public ObjectSet<ISDMFireState> ISDMFireState
        {
            get { return _iSDMFireState  ?? (_iSDMFireState = CreateObjectSet<ISDMFireState>("ISDMFireState")); }
        }
    	/// <summary>
        /// There are no comments for KatDolg in the schema.
        /// </summary>
        public ObjectSet<KatDolg> KatDolg
        {
            get { return _katDolg  ?? (_katDolg = CreateObjectSet<KatDolg>("KatDolg")); }
        }
    	/// <summary>
        /// There are no comments for Les in the schema.
        /// </summary>
        public ObjectSet<Les> Les
        {
            get { return _les  ?? (_les = CreateObjectSet<Les>("Les")); }
        }
    	/// <summary>
        /// There are no comments for LS in the schema.
        /// </summary>
        public ObjectSet<LS> LS
        {
            get { return _lS  ?? (_lS = CreateObjectSet<LS>("LS")); }
        }
    	/// <summary>
        /// There are no comments for Marka in the schema.
        /// </summary>
        public ObjectSet<Marka> Marka
        {
            get { return _marka  ?? (_marka = CreateObjectSet<Marka>("Marka")); }
        }
    	/// <summary>
        /// There are no comments for Nalet in the schema.
        /// </summary>
        public ObjectSet<Nalet> Nalet
        {
            get { return _nalet  ?? (_nalet = CreateObjectSet<Nalet>("Nalet")); }
        }
    	/// <summary>
        /// There are no comments for NaletGruppa in the schema.
        /// </summary>
        public ObjectSet<NaletGruppa> NaletGruppa
        {
            get { return _naletGruppa  ?? (_naletGruppa = CreateObjectSet<NaletGruppa>("NaletGruppa")); }
        }
    	/// <summary>
        /// There are no comments for NaletLich in the schema.
        /// </summary>
        public ObjectSet<NaletLich> NaletLich
        {
            get { return _naletLich  ?? (_naletLich = CreateObjectSet<NaletLich>("NaletLich")); }
        }
    	/// <summary>
        /// There are no comments for NaletOplata in the schema.
        /// </summary>
        public ObjectSet<NaletOplata> NaletOplata
        {
            get { return _naletOplata  ?? (_naletOplata = CreateObjectSet<NaletOplata>("NaletOplata")); }
        }
    	/// <summary>
        /// There are no comments for NaletOsmotr in the schema.
        /// </summary>
        public ObjectSet<NaletOsmotr> NaletOsmotr
        {
            get { return _naletOsmotr  ?? (_naletOsmotr = CreateObjectSet<NaletOsmotr>("NaletOsmotr")); }
        }
    	/// <summary>
        /// There are no comments for NaletWork in the schema.
        /// </summary>
        public ObjectSet<NaletWork> NaletWork
        {
            get { return _naletWork  ?? (_naletWork = CreateObjectSet<NaletWork>("NaletWork")); }
        }
    	/// <summary>
        /// There are no comments for Nevisad in the schema.
        /// </summary>
        public ObjectSet<Nevisad> Nevisad
        {
            get { return _nevisad  ?? (_nevisad = CreateObjectSet<Nevisad>("Nevisad")); }
        }
    	/// <summary>
        /// There are no comments for Plhar in the schema.
        /// </summary>
        public ObjectSet<Plhar> Plhar
        {
            get { return _plhar  ?? (_plhar = CreateObjectSet<Plhar>("Plhar")); }
        }
    	/// <summary>
        /// There are no comments for Podr in the schema.
        /// </summary>
        public ObjectSet<Podr> Podr
        {
            get { return _podr  ?? (_podr = CreateObjectSet<Podr>("Podr")); }
        }
    	/// <summary>
        /// There are no comments for Pokrov in the schema.
        /// </summary>
        public ObjectSet<Pokrov> Pokrov
        {
            get { return _pokrov  ?? (_pokrov = CreateObjectSet<Pokrov>("Pokrov")); }
        }
    	/// <summary>
        /// There are no comments for Poroda in the schema.
        /// </summary>
        public ObjectSet<Poroda> Poroda
        {
            get { return _poroda  ?? (_poroda = CreateObjectSet<Poroda>("Poroda")); }
        }
    	/// <summary>
        /// There are no comments for Prich in the schema.
        /// </summary>
        public ObjectSet<Prich> Prich
        {
            get { return _prich  ?? (_prich = CreateObjectSet<Prich>("Prich")); }
        }
    	/// <summary>
        /// There are no comments for Prinad in the schema.
        /// </summary>
        public ObjectSet<Prinad> Prinad
        {
            get { return _prinad  ?? (_prinad = CreateObjectSet<Prinad>("Prinad")); }
        }
    	/// <summary>
        /// There are no comments for Pstate in the schema.
        /// </summary>
        public ObjectSet<Pstate> Pstate
        {
            get { return _pstate  ?? (_pstate = CreateObjectSet<Pstate>("Pstate")); }
        }
    	/// <summary>
        /// There are no comments for Pvid in the schema.
        /// </summary>
        public ObjectSet<Pvid> Pvid
        {
            get { return _pvid  ?? (_pvid = CreateObjectSet<Pvid>("Pvid")); }
        }
    	/// <summary>
        /// There are no comments for Radiogram in the schema.
        /// </summary>
        public ObjectSet<Radiogram> Radiogram
        {
            get { return _radiogram  ?? (_radiogram = CreateObjectSet<Radiogram>("Radiogram")); }
        }
    	/// <summary>
        /// There are no comments for Spob in the schema.
        /// </summary>
        public ObjectSet<Spob> Spob
        {
            get { return _spob  ?? (_spob = CreateObjectSet<Spob>("Spob")); }
        }
    	/// <summary>
        /// There are no comments for Sr in the schema.
        /// </summary>
        public ObjectSet<Sr> Sr
        {
            get { return _sr  ?? (_sr = CreateObjectSet<Sr>("Sr")); }
        }
    	/// <summary>
        /// There are no comments for StavkaNalet in the schema.
        /// </summary>
        public ObjectSet<StavkaNalet> StavkaNalet
        {
            get { return _stavkaNalet  ?? (_stavkaNalet = CreateObjectSet<StavkaNalet>("StavkaNalet")); }
        }
    	/// <summary>
        /// There are no comments for Tip in the schema.
        /// </summary>
        public ObjectSet<Tip> Tip
        {
            get { return _tip  ?? (_tip = CreateObjectSet<Tip>("Tip")); }
        }
    	/// <summary>
        /// There are no comments for Type_burning in the schema.
        /// </summary>
        public ObjectSet<Type_burning> Type_burning
        {
            get { return _type_burning  ?? (_type_burning = CreateObjectSet<Type_burning>("Type_burning")); }
        }
    	/// <summary>
        /// There are no comments for User in the schema.
        /// </summary>
        public ObjectSet<User> User
        {
            get { return _user  ?? (_user = CreateObjectSet<User>("User")); }
        }
    	/// <summary>
        /// There are no comments for UserGroup in the schema.
        /// </summary>
        public ObjectSet<UserGroup> UserGroup
        {
            get { return _userGroup  ?? (_userGroup = CreateObjectSet<UserGroup>("UserGroup")); }
        }
    	/// <summary>
        /// There are no comments for Vrem in the schema.
        /// </summary>
        public ObjectSet<Vrem> Vrem
        {
            get { return _vrem  ?? (_vrem = CreateObjectSet<Vrem>("Vrem")); }
        }
    	/// <summary>
        /// There are no comments for Zem in the schema.
        /// </summary>
        public ObjectSet<Zem> Zem
        {
            get { return _zem  ?? (_zem = CreateObjectSet<Zem>("Zem")); }
        }
    	/// <summary>
        /// There are no comments for Zona in the schema.
        /// </summary>
        public ObjectSet<Zona> Zona
        {
            get { return _zona  ?? (_zona = CreateObjectSet<Zona>("Zona")); }
        }
    	/// <summary>
        /// There are no comments for PeopleWork in the schema.
        /// </summary>
        public ObjectSet<PeopleWork> PeopleWork
        {
            get { return _peopleWork  ?? (_peopleWork = CreateObjectSet<PeopleWork>("PeopleWork")); }
        }
    	/// <summary>
        /// There are no comments for TechnicWork in the schema.
        /// </summary>
        public ObjectSet<TechnicWork> TechnicWork
        {
            get { return _technicWork  ?? (_technicWork = CreateObjectSet<TechnicWork>("TechnicWork")); }
        }
    	/// <summary>
        /// There are no comments for People in the schema.
        /// </summary>
        public ObjectSet<People> People
        {
            get { return _people  ?? (_people = CreateObjectSet<People>("People")); }
        }
    	/// <summary>
        /// There are no comments for ISDMFireZona in the schema.
        /// </summary>
        public ObjectSet<ISDMFireZona> ISDMFireZona
        {
            get { return _iSDMFireZona  ?? (_iSDMFireZona = CreateObjectSet<ISDMFireZona>("ISDMFireZona")); }
        }
    	/// <summary>
        /// There are no comments for DinamikaKvartal in the schema.
        /// </summary>
        public ObjectSet<DinamikaKvartal> DinamikaKvartal
        {
            get { return _dinamikaKvartal  ?? (_dinamikaKvartal = CreateObjectSet<DinamikaKvartal>("DinamikaKvartal")); }
        }
    	/// <summary>
        /// There are no comments for LeshozPartRNK in the schema.
        /// </summary>
        public ObjectSet<LeshozPartRNK> LeshozPartRNK
        {
            get { return _leshozPartRNK  ?? (_leshozPartRNK = CreateObjectSet<LeshozPartRNK>("LeshozPartRNK")); }
        }
    	/// <summary>
        /// There are no comments for Dogovor in the schema.
        /// </summary>
        public ObjectSet<Dogovor> Dogovor
        {
            get { return _dogovor  ?? (_dogovor = CreateObjectSet<Dogovor>("Dogovor")); }
        }
    	/// <summary>
        /// There are no comments for VS in the schema.
        /// </summary>
        public ObjectSet<VS> VS
        {
            get { return _vS  ?? (_vS = CreateObjectSet<VS>("VS")); }
        }
    	/// <summary>
        /// There are no comments for MarkEventType in the schema.
        /// </summary>
        public ObjectSet<MarkEventType> MarkEventType
        {
            get { return _markEventType  ?? (_markEventType = CreateObjectSet<MarkEventType>("MarkEventType")); }
        }
    	/// <summary>
        /// There are no comments for Adjustment in the schema.
        /// </summary>
        public ObjectSet<Adjustment> Adjustment
        {
            get { return _adjustment  ?? (_adjustment = CreateObjectSet<Adjustment>("Adjustment")); }
        }
    	/// <summary>
        /// There are no comments for Route in the schema.
        /// </summary>
        public ObjectSet<Route> Route
        {
            get { return _route  ?? (_route = CreateObjectSet<Route>("Route")); }
        }
    	/// <summary>
        /// There are no comments for Route2Point in the schema.
        /// </summary>
        public ObjectSet<Route2Point> Route2Point
        {
            get { return _route2Point  ?? (_route2Point = CreateObjectSet<Route2Point>("Route2Point")); }
        }
    	/// <summary>
        /// There are no comments for RoutePoint in the schema.
        /// </summary>
        public ObjectSet<RoutePoint> RoutePoint
        {
            get { return _routePoint  ?? (_routePoint = CreateObjectSet<RoutePoint>("RoutePoint")); }
        }
    	/// <summary>
        /// There are no comments for RouteSegment in the schema.
        /// </summary>
        public ObjectSet<RouteSegment> RouteSegment
        {
            get { return _routeSegment  ?? (_routeSegment = CreateObjectSet<RouteSegment>("RouteSegment")); }
        }
    	/// <summary>
        /// There are no comments for ISDMFireExclusionReason in the schema.
        /// </summary>
        public ObjectSet<ISDMFireExclusionReason> ISDMFireExclusionReason
        {
            get { return _iSDMFireExclusionReason  ?? (_iSDMFireExclusionReason = CreateObjectSet<ISDMFireExclusionReason>("ISDMFireExclusionReason")); }
        }
    	/// <summary>
        /// There are no comments for VSCostByType in the schema.
        /// </summary>
        public ObjectSet<VSCostByType> VSCostByType
        {
            get { return _vSCostByType  ?? (_vSCostByType = CreateObjectSet<VSCostByType>("VSCostByType")); }
        }
    	/// <summary>
        /// There are no comments for MarkPoint in the schema.
        /// </summary>
        public ObjectSet<MarkPoint> MarkPoint
        {
            get { return _markPoint  ?? (_markPoint = CreateObjectSet<MarkPoint>("MarkPoint")); }
        }
    	/// <summary>
        /// There are no comments for avia_21_Month in the schema.
        /// </summary>
        public ObjectSet<avia_21_Month> avia_21_Month
        {
            get { return _avia_21_Month  ?? (_avia_21_Month = CreateObjectSet<avia_21_Month>("avia_21_Month")); }
        }
    	/// <summary>
        /// There are no comments for avia_22_Dinamika in the schema.
        /// </summary>
        public ObjectSet<avia_22_Dinamika> avia_22_Dinamika
        {
            get { return _avia_22_Dinamika  ?? (_avia_22_Dinamika = CreateObjectSet<avia_22_Dinamika>("avia_22_Dinamika")); }
        }
    	/// <summary>
        /// There are no comments for avia_22_KrupFire in the schema.
        /// </summary>
        public ObjectSet<avia_22_KrupFire> avia_22_KrupFire
        {
            get { return _avia_22_KrupFire  ?? (_avia_22_KrupFire = CreateObjectSet<avia_22_KrupFire>("avia_22_KrupFire")); }
        }
    	/// <summary>
        /// There are no comments for Avia_23 in the schema.
        /// </summary>
        public ObjectSet<Avia_23> Avia_23
        {
            get { return _avia_23  ?? (_avia_23 = CreateObjectSet<Avia_23>("Avia_23")); }
        }
    	/// <summary>
        /// There are no comments for ALO1 in the schema.
        /// </summary>
        public ObjectSet<ALO1> ALO1
        {
            // The sets with a trailing 1 are separate entity sets with their own names. They are
            // not aliases of the sets without the digit, so queries against them do not see the
            // other set's data.
            get { return _aLO1  ?? (_aLO1 = CreateObjectSet<ALO1>("ALO1")); }
        }
    	/// <summary>
        /// There are no comments for Les1 in the schema.
        /// </summary>
        public ObjectSet<Les1> Les1
        {
            get { return _les1  ?? (_les1 = CreateObjectSet<Les1>("Les1")); }
        }
    	/// <summary>
        /// There are no comments for Lesnichestva in the schema.
        /// </summary>
        public ObjectSet<Lesnichestva> Lesnichestva
        {
            get { return _lesnichestva  ?? (_lesnichestva = CreateObjectSet<Lesnichestva>("Lesnichestva")); }
        }
    	/// <summary>
        /// There are no comments for Org1 in the schema.
        /// </summary>
        public ObjectSet<Org1> Org1
        {
            get { return _org1  ?? (_org1 = CreateObjectSet<Org1>("Org1")); }
        }
    	/// <summary>
        /// There are no comments for Pokrov1 in the schema.
        /// </summary>
        public ObjectSet<Pokrov1> Pokrov1
        {
            get { return _pokrov1  ?? (_pokrov1 = CreateObjectSet<Pokrov1>("Pokrov1")); }
        }
    	/// <summary>
        /// There are no comments for Poroda1 in the schema.
        /// </summary>
        public ObjectSet<Poroda1> Poroda1
        {
            get { return _poroda1  ?? (_poroda1 = CreateObjectSet<Poroda1>("Poroda1")); }
        }
    	/// <summary>
        /// There are no comments for Prich1 in the schema.
        /// </summary>
        public ObjectSet<Prich1> Prich1
        {
            get { return _prich1  ?? (_prich1 = CreateObjectSet<Prich1>("Prich1")); }
        }
    	/// <summary>
        /// There are no comments for Prinad1 in the schema.
        /// </summary>
        public ObjectSet<Prinad1> Prinad1
        {
            get { return _prinad1  ?? (_prinad1 = CreateObjectSet<Prinad1>("Prinad1")); }
        }
    	/// <summary>
        /// There are no comments for Spob1 in the schema.
        /// </summary>
        public ObjectSet<Spob1> Spob1
        {
            get { return _spob1  ?? (_spob1 = CreateObjectSet<Spob1>("Spob1")); }
        }
    	/// <summary>
        /// There are no comments for Ter1 in the schema.
        /// </summary>
        public ObjectSet<Ter1> Ter1
        {
            get { return _ter1  ?? (_ter1 = CreateObjectSet<Ter1>("Ter1")); }
        }
    	/// <summary>
        /// There are no comments for Tip1 in the schema.
        /// </summary>
        public ObjectSet<Tip1> Tip1
        {
            get { return _tip1  ?? (_tip1 = CreateObjectSet<Tip1>("Tip1")); }
        }
    	/// <summary>
        /// There are no comments for Zem1 in the schema.
        /// </summary>
        public ObjectSet<Zem1> Zem1
        {
            get { return _zem1  ?? (_zem1 = CreateObjectSet<Zem1>("Zem1")); }
        }
    	/// <summary>
        /// There are no comments for Zona1 in the schema.
        /// </summary>
        public ObjectSet<Zona1> Zona1
        {
            get { return _zona1  ?? (_zona1 = CreateObjectSet<Zona1>("Zona1")); }
        }
    	/// <summary>
        /// There are no comments for avia_21_day in the schema.
        /// </summary>
        public ObjectSet<avia_21_day> avia_21_day
        {
            get { return _avia_21_day  ?? (_avia_21_day = CreateObjectSet<avia_21_day>("avia_21_day")); }
        }
    	/// <summary>
        /// There are no comments for FlightLog in the schema.
        /// </summary>
        public ObjectSet<FlightLog> FlightLog
        {
            get { return _flightLog  ?? (_flightLog = CreateObjectSet<FlightLog>("FlightLog")); }
        }
    	/// <summary>
        /// There are no comments for FlightLogLandingPoint in the schema.
        /// </summary>
        public ObjectSet<FlightLogLandingPoint> FlightLogLandingPoint
        {
            get { return _flightLogLandingPoint  ?? (_flightLogLandingPoint = CreateObjectSet<FlightLogLandingPoint>("FlightLogLandingPoint")); }
        }
    	/// <summary>
        /// There are no comments for FlightLogWorkPlan in the schema.
        /// </summary>
        public ObjectSet<FlightLogWorkPlan> FlightLogWorkPlan
        {
            get { return _flightLogWorkPlan  ?? (_flightLogWorkPlan = CreateObjectSet<FlightLogWorkPlan>("FlightLogWorkPlan")); }
        }
    	/// <summary>
        /// There are no comments for LeaseholderLeaseType in the schema.
        /// </summary>
        public ObjectSet<LeaseholderLeaseType> LeaseholderLeaseType
        {
            get { return _leaseholderLeaseType  ?? (_leaseholderLeaseType = CreateObjectSet<LeaseholderLeaseType>("LeaseholderLeaseType")); }
        }
    	/// <summary>
        /// There are no comments for LeaseType in the schema.
        /// </summary>
        public ObjectSet<LeaseType> LeaseType
        {
            get { return _leaseType  ?? (_leaseType = CreateObjectSet<LeaseType>("LeaseType")); }
        }
    	/// <summary>
        /// There are no comments for LeshozPart in the schema.
        /// </summary>
        public ObjectSet<LeshozPart> LeshozPart
        {
            get { return _leshozPart  ?? (_leshozPart = CreateObjectSet<LeshozPart>("LeshozPart")); }
        }
    	/// <summary>
        /// There are no comments for Fires in the schema.
        /// </summary>
        public ObjectSet<Fires> Fires
        {
            // Fires and FiresLog are distinct sets, so a change saved through one of them does not
            // show up in the other unless the database links them.
            get { return _fires  ?? (_fires = CreateObjectSet<Fires>("Fires")); }
        }
    	/// <summary>
        /// There are no comments for TklFlightArea in the schema.
        /// </summary>
        public ObjectSet<TklFlightArea> TklFlightArea
        {
            get { return _tklFlightArea  ?? (_tklFlightArea = CreateObjectSet<TklFlightArea>("TklFlightArea")); }
        }
    	/// <summary>
        /// There are no comments for TklParticipant in the schema.
        /// </summary>
        public ObjectSet<TklParticipant> TklParticipant
        {
            get { return _tklParticipant  ?? (_tklParticipant = CreateObjectSet<TklParticipant>("TklParticipant")); }
        }
    	/// <summary>
        /// There are no comments for TklStage in the schema.
        /// </summary>
        public ObjectSet<TklStage> TklStage
        {
            get { return _tklStage  ?? (_tklStage = CreateObjectSet<TklStage>("TklStage")); }
        }
    	/// <summary>
        /// There are no comments for Sr1 in the schema.
        /// </summary>
        public ObjectSet<Sr1> Sr1
        {
            get { return _sr1  ?? (_sr1 = CreateObjectSet<Sr1>("Sr1")); }
        }
    	/// <summary>
        /// There are no comments for FireForecast in the schema.
        /// </summary>
        public ObjectSet<FireForecast> FireForecast
        {
            get { return _fireForecast  ?? (_fireForecast = CreateObjectSet<FireForecast>("FireForecast")); }
        }
    	/// <summary>
        /// There are no comments for FireForecastIteration in the schema.
        /// </summary>
        public ObjectSet<FireForecastIteration> FireForecastIteration
        {
            get { return _fireForecastIteration  ?? (_fireForecastIteration = CreateObjectSet<FireForecastIteration>("FireForecastIteration")); }
        }
    	/// <summary>
        /// There are no comments for ALO in the schema.
        /// </summary>
        public ObjectSet<ALO> ALO
        {
            get { return _aLO  ?? (_aLO = CreateObjectSet<ALO>("ALO")); }
        }
    	/// <summary>
        /// There are no comments for AnalyticRate in the schema.
        /// </summary>
        public ObjectSet<AnalyticRate> AnalyticRate
        {
            get { return _analyticRate  ?? (_analyticRate = CreateObjectSet<AnalyticRate>("AnalyticRate")); }
        }
    	/// <summary>
        /// There are no comments for PeopleType in the schema.
        /// </summary>
        public ObjectSet<PeopleType> PeopleType
        {
            get { return _peopleType  ?? (_peopleType = CreateObjectSet<PeopleType>("PeopleType")); }
        }
    	/// <summary>
        /// There are no comments for TechnicType in the schema.
        /// </summary>
        public ObjectSet<TechnicType> TechnicType
        {
            get { return _technicType  ?? (_technicType = CreateObjectSet<TechnicType>("TechnicType")); }
        }
    	/// <summary>
        /// There are no comments for TklProject in the schema.
        /// </summary>
        public ObjectSet<TklProject> TklProject
        {
            get { return _tklProject  ?? (_tklProject = CreateObjectSet<TklProject>("TklProject")); }
        }
    	/// <summary>
        /// There are no comments for Ter in the schema.
        /// </summary>
        public ObjectSet<Ter> Ter
        {
            get { return _ter  ?? (_ter = CreateObjectSet<Ter>("Ter")); }
        }
    	/// <summary>
        /// There are no comments for Okrug in the schema.
        /// </summary>
        public ObjectSet<Okrug> Okrug
        {
            get { return _okrug  ?? (_okrug = CreateObjectSet<Okrug>("Okrug")); }
        }
    	/// <summary>
        /// There are no comments for ISDMFire in the schema.
        /// </summary>
        public ObjectSet<ISDMFire> ISDMFire
        {
            get { return _iSDMFire  ?? (_iSDMFire = CreateObjectSet<ISDMFire>("ISDMFire")); }
        }
    	/// <summary>
        /// There are no comments for Okatok in the schema.
        /// </summary>
        public ObjectSet<Okatok> Okatok
        {
            get { return _okatok  ?? (_okatok = CreateObjectSet<Okatok>("Okatok")); }
        }
    	/// <summary>
        /// There are no comments for RNK in the schema.
        /// </summary>
        public ObjectSet<RNK> RNK
        {
            get { return _rNK  ?? (_rNK = CreateObjectSet<RNK>("RNK")); }
        }
    	/// <summary>
        /// There are no comments for Audit in the schema.
        /// </summary>
        public ObjectSet<Audit> Audit
        {
            get { return _audit  ?? (_audit = CreateObjectSet<Audit>("Audit")); }
        }
    	/// <summary>
        /// There are no comments for AuditConfiguration in the schema.
        /// </summary>
        public ObjectSet<AuditConfiguration> AuditConfiguration
        {
            get { return _auditConfiguration  ?? (_auditConfiguration = CreateObjectSet<AuditConfiguration>("AuditConfiguration")); }
        }
    	/// <summary>
        /// There are no comments for EntityInfo in the schema.
        /// </summary>
        public ObjectSet<EntityInfo> EntityInfo
        {
            get { return _entityInfo  ?? (_entityInfo = CreateObjectSet<EntityInfo>("EntityInfo")); }
        }
    	/// <summary>
        /// There are no comments for Notification in the schema.
        /// </summary>
        public ObjectSet<Notification> Notification
        {
            get { return _notification  ?? (_notification = CreateObjectSet<Notification>("Notification")); }
        }
    	/// <summary>
        /// There are no comments for Notification2User in the schema.
        /// </summary>
        public ObjectSet<Notification2User> Notification2User
        {
            get { return _notification2User  ?? (_notification2User = CreateObjectSet<Notification2User>("Notification2User")); }
        }
    	/// <summary>
        /// There are no comments for NotificationGroup in the schema.
        /// </summary>
        public ObjectSet<NotificationGroup> NotificationGroup
        {
            get { return _notificationGroup  ?? (_notificationGroup = CreateObjectSet<NotificationGroup>("NotificationGroup")); }
        }
    	/// <summary>
        /// There are no comments for TempData in the schema.
        /// </summary>
        public ObjectSet<TempData> TempData
        {
            get { return _tempData  ?? (_tempData = CreateObjectSet<TempData>("TempData")); }
        }
    	/// <summary>
        /// There are no comments for Leshoz in the schema.
        /// </summary>
        public ObjectSet<Leshoz> Leshoz
        {
            get { return _leshoz  ?? (_leshoz = CreateObjectSet<Leshoz>("Leshoz")); }
        }
    	/// <summary>
        /// There are no comments for Leaseholder in the schema.
        /// </summary>
        public ObjectSet<Leaseholder> Leaseholder
        {
            get { return _leaseholder  ?? (_leaseholder = CreateObjectSet<Leaseholder>("Leaseholder")); }
        }
    	/// <summary>
        /// There are no comments for Dinamika in the schema.
        /// </summary>
        public ObjectSet<Dinamika> Dinamika
        {
            get { return _dinamika  ?? (_dinamika = CreateObjectSet<Dinamika>("Dinamika")); }
        }
    	/// <summary>
        /// There are no comments for IncomingMessageLog in the schema.
        /// </summary>
        public ObjectSet<IncomingMessageLog> IncomingMessageLog
        {
            get { return _incomingMessageLog  ?? (_incomingMessageLog = CreateObjectSet<IncomingMessageLog>("IncomingMessageLog")); }
        }
    	/// <summary>
        /// There are no comments for IncomingMessageType in the schema.
        /// </summary>
        public ObjectSet<IncomingMessageType> IncomingMessageType
        {
            get { return _incomingMessageType  ?? (_incomingMessageType = CreateObjectSet<IncomingMessageType>("IncomingMessageType")); }
        }
    	/// <summary>
        /// There are no comments for MeteoHourly in the schema.
        /// </summary>
        public ObjectSet<MeteoHourly> MeteoHourly
        {
            get { return _meteoHourly  ?? (_meteoHourly = CreateObjectSet<MeteoHourly>("MeteoHourly")); }
        }
    	/// <summary>
        /// There are no comments for MeteostationALO in the schema.
        /// </summary>
        public ObjectSet<MeteostationALO> MeteostationALO
        {
            get { return _meteostationALO  ?? (_meteostationALO = CreateObjectSet<MeteostationALO>("MeteostationALO")); }
        }
    	/// <summary>
        /// There are no comments for MeteostationLeshoz in the schema.
        /// </summary>
        public ObjectSet<MeteostationLeshoz> MeteostationLeshoz
        {
            get { return _meteostationLeshoz  ?? (_meteostationLeshoz = CreateObjectSet<MeteostationLeshoz>("MeteostationLeshoz")); }
        }
    	/// <summary>
        /// There are no comments for MeteostationMeteoscale in the schema.
        /// </summary>
        public ObjectSet<MeteostationMeteoscale> MeteostationMeteoscale
        {
            get { return _meteostationMeteoscale  ?? (_meteostationMeteoscale = CreateObjectSet<MeteostationMeteoscale>("MeteostationMeteoscale")); }
        }
    	/// <summary>
        /// There are no comments for MeteostationTer in the schema.
        /// </summary>
        public ObjectSet<MeteostationTer> MeteostationTer
        {
            get { return _meteostationTer  ?? (_meteostationTer = CreateObjectSet<MeteostationTer>("MeteostationTer")); }
        }
    	/// <summary>
        /// There are no comments for Meteo in the schema.
        /// </summary>
        public ObjectSet<Meteo> Meteo
        {
            get { return _meteo  ?? (_meteo = CreateObjectSet<Meteo>("Meteo")); }
        }
    	/// <summary>
        /// There are no comments for Meteoscale in the schema.
        /// </summary>
        public ObjectSet<Meteoscale> Meteoscale
        {
            get { return _meteoscale  ?? (_meteoscale = CreateObjectSet<Meteoscale>("Meteoscale")); }
        }
    	/// <summary>
        /// There are no comments for Meteostation in the schema.
        /// </summary>
        public ObjectSet<Meteostation> Meteostation
        {
            get { return _meteostation  ?? (_meteostation = CreateObjectSet<Meteostation>("Meteostation")); }
        }
    	/// <summary>
        /// There are no comments for DataOwnerQuery in the schema.
        /// </summary>
        public ObjectSet<DataOwnerQuery> DataOwnerQuery
        {
            get { return _dataOwnerQuery  ?? (_dataOwnerQuery = CreateObjectSet<DataOwnerQuery>("DataOwnerQuery")); }
        }
    	/// <summary>
        /// There are no comments for DataOwnerQueryAbonent in the schema.
        /// </summary>
        public ObjectSet<DataOwnerQueryAbonent> DataOwnerQueryAbonent
        {
            get { return _dataOwnerQueryAbonent  ?? (_dataOwnerQueryAbonent = CreateObjectSet<DataOwnerQueryAbonent>("DataOwnerQueryAbonent")); }
        }
    	/// <summary>
        /// There are no comments for DataOwnerQueryValue in the schema.
        /// </summary>
        public ObjectSet<DataOwnerQueryValue> DataOwnerQueryValue
        {
            get { return _dataOwnerQueryValue  ?? (_dataOwnerQueryValue = CreateObjectSet<DataOwnerQueryValue>("DataOwnerQueryValue")); }
        }
    	/// <summary>
        /// There are no comments for EmergencyAffect in the schema.
        /// </summary>
        public ObjectSet<EmergencyAffect> EmergencyAffect
        {
            get { return _emergencyAffect  ?? (_emergencyAffect = CreateObjectSet<EmergencyAffect>("EmergencyAffect")); }
        }
    	/// <summary>
        /// There are no comments for EmergencyDistrict in the schema.
        /// </summary>
        public ObjectSet<EmergencyDistrict> EmergencyDistrict
        {
            get { return _emergencyDistrict  ?? (_emergencyDistrict = CreateObjectSet<EmergencyDistrict>("EmergencyDistrict")); }
        }
    	/// <summary>
        /// There are no comments for EmergencyInfo in the schema.
        /// </summary>
        public ObjectSet<EmergencyInfo> EmergencyInfo
        {
            get { return _emergencyInfo  ?? (_emergencyInfo = CreateObjectSet<EmergencyInfo>("EmergencyInfo")); }
        }
    	/// <summary>
        /// There are no comments for EmergencyType in the schema.
        /// </summary>
        public ObjectSet<EmergencyType> EmergencyType
        {
            get { return _emergencyType  ?? (_emergencyType = CreateObjectSet<EmergencyType>("EmergencyType")); }
        }
    	/// <summary>
        /// There are no comments for AvailabilityAircraft in the schema.
        /// </summary>
        public ObjectSet<AvailabilityAircraft> AvailabilityAircraft
        {
            get { return _availabilityAircraft  ?? (_availabilityAircraft = CreateObjectSet<AvailabilityAircraft>("AvailabilityAircraft")); }
        }
    	/// <summary>
        /// There are no comments for AvailabilityPeople in the schema.
        /// </summary>
        public ObjectSet<AvailabilityPeople> AvailabilityPeople
        {
            get { return _availabilityPeople  ?? (_availabilityPeople = CreateObjectSet<AvailabilityPeople>("AvailabilityPeople")); }
        }
    	/// <summary>
        /// There are no comments for AvailabilityResources in the schema.
        /// </summary>
        public ObjectSet<AvailabilityResources> AvailabilityResources
        {
            get { return _availabilityResources  ?? (_availabilityResources = CreateObjectSet<AvailabilityResources>("AvailabilityResources")); }
        }
    	/// <summary>
        /// There are no comments for AvailabilityTechnic in the schema.
        /// </summary>
        public ObjectSet<AvailabilityTechnic> AvailabilityTechnic
        {
            get { return _availabilityTechnic  ?? (_availabilityTechnic = CreateObjectSet<AvailabilityTechnic>("AvailabilityTechnic")); }
        }
    	/// <summary>
        /// There are no comments for FireLiability in the schema.
        /// </summary>
        public ObjectSet<FireLiability> FireLiability
        {
            get { return _fireLiability  ?? (_fireLiability = CreateObjectSet<FireLiability>("FireLiability")); }
        }
    	/// <summary>
        /// There are no comments for FirePrevention in the schema.
        /// </summary>
        public ObjectSet<FirePrevention> FirePrevention
        {
            get { return _firePrevention  ?? (_firePrevention = CreateObjectSet<FirePrevention>("FirePrevention")); }
        }
    	/// <summary>
        /// There are no comments for FirePreventionLiability in the schema.
        /// </summary>
        public ObjectSet<FirePreventionLiability> FirePreventionLiability
        {
            get { return _firePreventionLiability  ?? (_firePreventionLiability = CreateObjectSet<FirePreventionLiability>("FirePreventionLiability")); }
        }
    	/// <summary>
        /// There are no comments for FireFightingFormation in the schema.
        /// </summary>
        public ObjectSet<FireFightingFormation> FireFightingFormation
        {
            get { return _fireFightingFormation  ?? (_fireFightingFormation = CreateObjectSet<FireFightingFormation>("FireFightingFormation")); }
        }
    	/// <summary>
        /// There are no comments for AircraftKind in the schema.
        /// </summary>
        public ObjectSet<AircraftKind> AircraftKind
        {
            get { return _aircraftKind  ?? (_aircraftKind = CreateObjectSet<AircraftKind>("AircraftKind")); }
        }
    	/// <summary>
        /// There are no comments for FireFightingResource in the schema.
        /// </summary>
        public ObjectSet<FireFightingResource> FireFightingResource
        {
            get { return _fireFightingResource  ?? (_fireFightingResource = CreateObjectSet<FireFightingResource>("FireFightingResource")); }
        }
    	/// <summary>
        /// There are no comments for FireHazard in the schema.
        /// </summary>
        public ObjectSet<FireHazard> FireHazard
        {
            get { return _fireHazard  ?? (_fireHazard = CreateObjectSet<FireHazard>("FireHazard")); }
        }
    	/// <summary>
        /// There are no comments for FireFightingFormationToPeopleType in the schema.
        /// </summary>
        public ObjectSet<FireFightingFormationToPeopleType> FireFightingFormationToPeopleType
        {
            get { return _fireFightingFormationToPeopleType  ?? (_fireFightingFormationToPeopleType = CreateObjectSet<FireFightingFormationToPeopleType>("FireFightingFormationToPeopleType")); }
        }
    	/// <summary>
        /// There are no comments for MeteostationDistrict in the schema.
        /// </summary>
        public ObjectSet<MeteostationDistrict> MeteostationDistrict
        {
            get { return _meteostationDistrict  ?? (_meteostationDistrict = CreateObjectSet<MeteostationDistrict>("MeteostationDistrict")); }
        }
    	/// <summary>
        /// There are no comments for CulpritFire in the schema.
        /// </summary>
        public ObjectSet<CulpritFire> CulpritFire
        {
            get { return _culpritFire  ?? (_culpritFire = CreateObjectSet<CulpritFire>("CulpritFire")); }
        }
    	/// <summary>
        /// There are no comments for LeaseholderLeshoz in the schema.
        /// </summary>
        public ObjectSet<LeaseholderLeshoz> LeaseholderLeshoz
        {
            get { return _leaseholderLeshoz  ?? (_leaseholderLeshoz = CreateObjectSet<LeaseholderLeshoz>("LeaseholderLeshoz")); }
        }

        #endregion
    	#region AnyObject Function Imports
    	/// <summary>
        /// There are no comments for LineLength in the schema.
        /// </summary>
        [EdmFunction("YasenModelOld.Store", "LineLength")]
        public static float LineLength(float lat1, float lon1, float lat2, float lon2)
        {
            // This method only marks the mapping to the store function LineLength. It works inside
            // LINQ to Entities queries, where the call is translated to the database function.
            // Calling it directly in memory always throws.
            throw new NotSupportedException("Direct calls are not supported.");
        }
    	/// <summary>
        /// There are no comments for GuidToString in the schema.
        /// </summary>
        [EdmFunction("YasenModelOld.Store", "GuidToString")]
        public static string GuidToString(global::System.Guid id)
        {
            // When used inside a LINQ to Entities query, the call is sent to the store function
            // GuidToString instead of running here. When called directly in memory, it falls back
            // to the Guid's default string form.
            return id.ToString();
        }
    	/// <summary>
        /// There are no comments for VarBinToHexString in the schema.
        /// </summary>
        [EdmFunction("YasenModelOld.Store", "VarBinToHexString")]
        public static string VarBinToHexString(string value)
        {
            // The input is a decimal number held in a string, not binary data. Surrounding
            // whitespace is trimmed first. A null value fails on Trim, text that is not a number
            // throws FormatException, and a value outside the Int64 range throws
            // OverflowException.
            long number = Convert.ToInt64(value.Trim());
            // GetBytes returns the bytes in machine order, which is least significant first on
            // little-endian hardware. Reverse puts the most significant byte first, and SkipWhile
            // then drops only the leading zero bytes. For example, 255 gives the single byte FF,
            // and 256 gives 01 00 because the inner zero is kept. A negative value keeps all eight
            // bytes, so -1 gives eight FF bytes.
            IEnumerable < byte > bytes = BitConverter.GetBytes(number).Reverse().SkipWhile(x => x == 0);
            string res = "";

            // Each byte becomes exactly two upper-case hex digits, so the result keeps its leading
            // zeros within a byte. For example, 10 gives "0A" rather than "A". There are at most
            // eight iterations, so concatenating in the loop stays small.
            foreach (byte item in bytes) res += item.ToString("X2");

            // A value of zero leaves no bytes after the skip, so the result is the bare prefix
            // "0x".
            string hexStr = "0x" + res;

            return hexStr;
        }

    	#endregion
    }
}
