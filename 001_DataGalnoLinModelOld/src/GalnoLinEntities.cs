/*
 * Exposes one typed ObjectSet per entity set of the GalnoLinEntities container, so callers query
 * and change rows through properties of the context. Each property pairs with a private field that
 * starts out null. The first read of the property calls the base CreateObjectSet with the entity
 * set's name and caches the result for the life of this context instance. Unqualified set names
 * resolve against the container that the constructors pass to the base class. Entities loaded
 * through any of these sets pass through the context's materialization handler before callers see
 * them.
 */
namespace Data.GalnoLin.Model.Old
{
    using System.Data.Objects;
    
    public partial class GalnoLinEntities
    {
        #region Private Fields

        /// <summary>
        /// Each field is named after its property: an underscore followed by the property name with
        /// its first character lowercased, so C_Abonent becomes _c_Abonent. Only the matching
        /// getter assigns a field, and nothing resets it to null afterwards.
        /// </summary>
        private ObjectSet<C_Abonent> _c_Abonent;
        private ObjectSet<C_AbonentChannel> _c_AbonentChannel;
        private ObjectSet<C_AbonentGroup> _c_AbonentGroup;
        private ObjectSet<C_AbonentRouting> _c_AbonentRouting;
        private ObjectSet<C_AuditExport> _c_AuditExport;
        private ObjectSet<C_Channel> _c_Channel;
        private ObjectSet<C_ChannelSub> _c_ChannelSub;
        private ObjectSet<C_Constraints> _c_Constraints;
        private ObjectSet<C_DataEvent> _c_DataEvent;
        private ObjectSet<C_DataFormatter> _c_DataFormatter;
        private ObjectSet<C_DataOwner> _c_DataOwner;
        private ObjectSet<C_DataProtect> _c_DataProtect;
        private ObjectSet<C_FileContent> _c_FileContent;
        private ObjectSet<C_Journal> _c_Journal;
        private ObjectSet<C_JournalOperation> _c_JournalOperation;
        private ObjectSet<C_JournalRecDiff> _c_JournalRecDiff;
        private ObjectSet<C_JournalRecordGroup> _c_JournalRecordGroup;
        private ObjectSet<C_JournalTemplate> _c_JournalTemplate;
        private ObjectSet<C_Message> _c_Message;
        private ObjectSet<C_MessageType> _c_MessageType;
        private ObjectSet<C_MessageTypeAbonent> _c_MessageTypeAbonent;
        private ObjectSet<C_Queue> _c_Queue;
        private ObjectSet<C_QueueBad> _c_QueueBad;
        private ObjectSet<C_QueueChannel> _c_QueueChannel;
        private ObjectSet<C_QueueInPart> _c_QueueInPart;
        private ObjectSet<C_QueuePart> _c_QueuePart;
        private ObjectSet<C_RecievedDataCopy> _c_RecievedDataCopy;
        private ObjectSet<C_RecivedDataModify> _c_RecivedDataModify;
        private ObjectSet<C_ReportLog> _c_ReportLog;
        private ObjectSet<C_RPA> _c_RPA;
        private ObjectSet<C_RPC> _c_RPC;
        private ObjectSet<C_ServerEmailOpts> _c_ServerEmailOpts;
        private ObjectSet<C_ServerLogin> _c_ServerLogin;
        private ObjectSet<C_ServerLoginAbonent> _c_ServerLoginAbonent;
        private ObjectSet<C_ServerLoginChannel> _c_ServerLoginChannel;
        private ObjectSet<C_ServerOperationMsgType_OLD> _c_ServerOperationMsgType_OLD;
        private ObjectSet<C_ServerOperations> _c_ServerOperations;
        private ObjectSet<C_ServerSchedule> _c_ServerSchedule;
        private ObjectSet<C_ServerScheduleAbonent> _c_ServerScheduleAbonent;
        private ObjectSet<C_ServerScheduleParameter> _c_ServerScheduleParameter;
        private ObjectSet<C_ServerServer> _c_ServerServer;
        private ObjectSet<C_ServiceMessage> _c_ServiceMessage;
        private ObjectSet<C_ServiceMessageType> _c_ServiceMessageType;
        private ObjectSet<C_Settings> _c_Settings;
        private ObjectSet<C_SystemValues> _c_SystemValues;
        private ObjectSet<C_TempTable> _c_TempTable;
        private ObjectSet<C_UnstructuredData> _c_UnstructuredData;
        private ObjectSet<C_Users> _c_Users;
        private ObjectSet<C_XML_Reports> _c_XML_Reports;
        private ObjectSet<C_YaFSession> _c_YaFSession;
        /// <summary>
        /// The naming rule lowercases only the first character, so the property ALO gets the field
        /// _aLO rather than _alo.
        /// </summary>
        private ObjectSet<ALO> _aLO;
        private ObjectSet<ArcGisEvent> _arcGisEvent;
        private ObjectSet<Arhiv_form_4> _arhiv_form_4;
        private ObjectSet<Arhiv_form_6> _arhiv_form_6;
        private ObjectSet<avia_1> _avia_1;
        private ObjectSet<avia_13> _avia_13;
        private ObjectSet<avia_13_tech> _avia_13_tech;
        private ObjectSet<avia_14> _avia_14;
        private ObjectSet<avia_15> _avia_15;
        private ObjectSet<avia_2_1> _avia_2_1;
        private ObjectSet<avia_2_2> _avia_2_2;
        private ObjectSet<avia_21_day> _avia_21_day;
        private ObjectSet<avia_21_day_temp> _avia_21_day_temp;
        private ObjectSet<avia_21_les> _avia_21_les;
        private ObjectSet<avia_21_lhtehn> _avia_21_lhtehn;
        private ObjectSet<avia_21_Month> _avia_21_Month;
        private ObjectSet<avia_21_Month_temp> _avia_21_Month_temp;
        private ObjectSet<avia_22_Dinamika> _avia_22_Dinamika;
        private ObjectSet<avia_22_Dinamika_temp> _avia_22_Dinamika_temp;
        private ObjectSet<avia_22_KrupFire> _avia_22_KrupFire;
        private ObjectSet<avia_22_KrupFire_temp> _avia_22_KrupFire_temp;
        /// <summary>
        /// This field keeps the lowercase form, while its property and entity set name are Avia_23
        /// with a capital A. Only the string passed to CreateObjectSet has to match the model.
        /// </summary>
        private ObjectSet<Avia_23> _avia_23;
        private ObjectSet<Avia_23_temp> _avia_23_temp;
        private ObjectSet<avia_3> _avia_3;
        private ObjectSet<avia_4> _avia_4;
        private ObjectSet<avia_5> _avia_5;
        private ObjectSet<avia_6> _avia_6;
        private ObjectSet<avia_7> _avia_7;
        private ObjectSet<avia_8> _avia_8;
        private ObjectSet<avia_KratPatrul> _avia_KratPatrul;
        private ObjectSet<avia_nalres> _avia_nalres;
        private ObjectSet<avia_nalres_temp> _avia_nalres_temp;
        private ObjectSet<avia_settings> _avia_settings;
        private ObjectSet<avia_zatrat> _avia_zatrat;
        private ObjectSet<avia_zatrat_temp> _avia_zatrat_temp;
        /// <summary>
        /// The same first-character rule gives _bKPOFlight for the property BKPOFlight.
        /// </summary>
        private ObjectSet<BKPOFlight> _bKPOFlight;
        private ObjectSet<BKPOFlightPlan> _bKPOFlightPlan;
        private ObjectSet<BKPOFlightPlanPoint> _bKPOFlightPlanPoint;
        private ObjectSet<BKPOPilot> _bKPOPilot;
        private ObjectSet<BKPOPlane> _bKPOPlane;
        private ObjectSet<burning_DetailPlan> _burning_DetailPlan;
        private ObjectSet<burning_SvodPlan> _burning_SvodPlan;
        private ObjectSet<Dolg> _dolg;
        private ObjectSet<dtproperties> _dtproperties;
        private ObjectSet<education> _education;
        private ObjectSet<EmergencySituations> _emergencySituations;
        private ObjectSet<ForestProtection> _forestProtection;
        private ObjectSet<GisData> _gisData;
        private ObjectSet<GisRate> _gisRate;
        private ObjectSet<GisReport> _gisReport;
        private ObjectSet<GisReportRate> _gisReportRate;
        private ObjectSet<GosDep_3> _gosDep_3;
        private ObjectSet<GosDep_4> _gosDep_4;
        private ObjectSet<GosDep_5> _gosDep_5;
        private ObjectSet<GosDepDates> _gosDepDates;
        private ObjectSet<gpsChannelQuality> _gpsChannelQuality;
        private ObjectSet<gpsEvent> _gpsEvent;
        private ObjectSet<gpsEventSet> _gpsEventSet;
        private ObjectSet<gpsGraphRegionEvent> _gpsGraphRegionEvent;
        private ObjectSet<gpsLogicalEventType> _gpsLogicalEventType;
        private ObjectSet<gpsMobileObjectStyle> _gpsMobileObjectStyle;
        private ObjectSet<gpsPoint> _gpsPoint;
        private ObjectSet<gpsSensor> _gpsSensor;
        private ObjectSet<ISDMFire> _iSDMFire;
        private ObjectSet<ISDMFireState> _iSDMFireState;
        private ObjectSet<KatDolg> _katDolg;
        private ObjectSet<Les> _les;
        private ObjectSet<Lesnichestva> _lesnichestva;
        private ObjectSet<Meteo> _meteo;
        private ObjectSet<meteo_npp> _meteo_npp;
        private ObjectSet<MeteoInterpolation> _meteoInterpolation;
        private ObjectSet<MeteoLocal> _meteoLocal;
        private ObjectSet<MeteoStation> _meteoStation;
        private ObjectSet<NarastItog> _narastItog;
        private ObjectSet<Nevisad> _nevisad;
        private ObjectSet<Okrug> _okrug;
        private ObjectSet<Org> _org;
        private ObjectSet<Parametrs_ReportPrint> _parametrs_ReportPrint;
        private ObjectSet<Plhar> _plhar;
        private ObjectSet<Pokrov> _pokrov;
        private ObjectSet<Poroda> _poroda;
        private ObjectSet<Prich> _prich;
        private ObjectSet<Prinad> _prinad;
        private ObjectSet<Pstate> _pstate;
        private ObjectSet<Pvid> _pvid;
        private ObjectSet<RepColumn> _repColumn;
        private ObjectSet<RepCustomType> _repCustomType;
        private ObjectSet<RepData> _repData;
        private ObjectSet<RepDoc> _repDoc;
        private ObjectSet<ReportsFile> _reportsFile;
        private ObjectSet<ReportsType> _reportsType;
        private ObjectSet<RepRow> _repRow;
        private ObjectSet<Spec> _spec;
        private ObjectSet<Spob> _spob;
        private ObjectSet<Sr> _sr;
        private ObjectSet<Statistica_export> _statistica_export;
        private ObjectSet<Statistica_import> _statistica_import;
        private ObjectSet<StructDepartmentType> _structDepartmentType;
        private ObjectSet<sysdiagrams> _sysdiagrams;
        private ObjectSet<table_1> _table_1;
        private ObjectSet<table_10> _table_10;
        private ObjectSet<table_2> _table_2;
        private ObjectSet<table_3> _table_3;
        private ObjectSet<table_4> _table_4;
        private ObjectSet<table_5> _table_5;
        private ObjectSet<table_6> _table_6;
        private ObjectSet<table_7> _table_7;
        private ObjectSet<table_8> _table_8;
        private ObjectSet<table_9> _table_9;
        private ObjectSet<Ter> _ter;
        private ObjectSet<ThreatObject> _threatObject;
        private ObjectSet<Tip> _tip;
        private ObjectSet<Tip_Podr> _tip_Podr;
        private ObjectSet<TipVs> _tipVs;
        private ObjectSet<Type_burning> _type_burning;
        private ObjectSet<Zem> _zem;
        private ObjectSet<Zona> _zona;
        private ObjectSet<AccessList> _accessList;
        private ObjectSet<AccessListPattern> _accessListPattern;
        private ObjectSet<AccessListType> _accessListType;
        private ObjectSet<Brand> _brand;
        private ObjectSet<DC> _dC;
        private ObjectSet<DongleData> _dongleData;
        private ObjectSet<gpsGREPointType> _gpsGREPointType;
        private ObjectSet<Group> _group;
        private ObjectSet<lastGpsPoint> _lastGpsPoint;
        private ObjectSet<Owner> _owner;
        private ObjectSet<Transport> _transport;
        private ObjectSet<User> _user;
        private ObjectSet<UserGroup> _userGroup;
        private ObjectSet<AdditionalFile> _additionalFile;
        private ObjectSet<AloHistory> _aloHistory;
        private ObjectSet<GosDep_2> _gosDep_2;
        private ObjectSet<KatDolgTable1> _katDolgTable1;
        private ObjectSet<KatDolgTable2> _katDolgTable2;
        private ObjectSet<StandardFireResource> _standardFireResource;
        private ObjectSet<TerritoryGeometry> _territoryGeometry;
        private ObjectSet<TklMediaContent> _tklMediaContent;
        private ObjectSet<TklParticipant> _tklParticipant;
        private ObjectSet<TklProject> _tklProject;
        private ObjectSet<TklProjectType> _tklProjectType;
        private ObjectSet<Dinamika> _dinamika;
        private ObjectSet<Fires> _fires;
        private ObjectSet<LesnichestvaLocal> _lesnichestvaLocal;
        private ObjectSet<Settlement> _settlement;
        private ObjectSet<Zone> _zone;
        private ObjectSet<ZoneRegion> _zoneRegion;
        private ObjectSet<AircraftFireControl> _aircraftFireControl;
        private ObjectSet<AircraftKind> _aircraftKind;
        private ObjectSet<AircraftPerfomance> _aircraftPerfomance;
        private ObjectSet<AircraftUsing> _aircraftUsing;
        private ObjectSet<Appraisal> _appraisal;
        private ObjectSet<Dinamika_temp> _dinamika_temp;
        private ObjectSet<District> _district;
        private ObjectSet<Emergency> _emergency;
        private ObjectSet<EmergencyDetail> _emergencyDetail;
        private ObjectSet<EmergencyDistrict> _emergencyDistrict;
        private ObjectSet<EmergencyLesnichestva> _emergencyLesnichestva;
        private ObjectSet<EmergencySituationType> _emergencySituationType;
        private ObjectSet<FinancFireControl> _financFireControl;
        private ObjectSet<FireFightingFormation> _fireFightingFormation;
        private ObjectSet<FirefightingSummaryPlan> _firefightingSummaryPlan;
        private ObjectSet<FirePrevention> _firePrevention;
        private ObjectSet<Fires_temp> _fires_temp;
        private ObjectSet<FireSafetyRulesViolation> _fireSafetyRulesViolation;
        private ObjectSet<GroundFireControl> _groundFireControl;
        private ObjectSet<LandCategory> _landCategory;
        private ObjectSet<Marka> _marka;
        private ObjectSet<MarkaAdmission> _markaAdmission;
        private ObjectSet<ParachuteProp> _parachuteProp;
        private ObjectSet<PeopleTechnicResources> _peopleTechnicResources;
        private ObjectSet<ResourcesAvailability> _resourcesAvailability;
        private ObjectSet<table_11_12_2012> _table_11_12_2012;
        private ObjectSet<table_11_12_2012_Other> _table_11_12_2012_Other;
        private ObjectSet<table_11_2013> _table_11_2013;
        private ObjectSet<table_13_2012> _table_13_2012;
        private ObjectSet<table_14_2012> _table_14_2012;
        private ObjectSet<table_15_2012> _table_15_2012;
        private ObjectSet<table_17_2012> _table_17_2012;
        private ObjectSet<table_21_2012> _table_21_2012;
        private ObjectSet<table_21_2013> _table_21_2013;
        private ObjectSet<table_22_2012> _table_22_2012;
        private ObjectSet<table_23_2012> _table_23_2012;
        private ObjectSet<table_23_2013> _table_23_2013;
        private ObjectSet<table_24_2012> _table_24_2012;
        private ObjectSet<table_25_2012> _table_25_2012;
        private ObjectSet<table_26_2012> _table_26_2012;
        private ObjectSet<table_27_2012> _table_27_2012;
        private ObjectSet<table_4_2012> _table_4_2012;
        private ObjectSet<table_4_2012_Other> _table_4_2012_Other;
        private ObjectSet<table_5_2012> _table_5_2012;
        private ObjectSet<table_5_2012_Other> _table_5_2012_Other;
        private ObjectSet<table_6_1> _table_6_1;
        private ObjectSet<table_7_2012> _table_7_2012;
        private ObjectSet<table_8_2012> _table_8_2012;
        private ObjectSet<table_8_2012_VsMarks> _table_8_2012_VsMarks;
        private ObjectSet<table_9_2013> _table_9_2013;
        private ObjectSet<DependencePrinadZoneZoneRegion> _dependencePrinadZoneZoneRegion;
        private ObjectSet<DependenceSpecialPurposeByCategory> _dependenceSpecialPurposeByCategory;

        #endregion
        #region ObjectSet Properties
    
        /// <summary>
        /// Each getter creates its set on first access and returns the same instance on later reads
        /// of this context. The string passed to CreateObjectSet must match the entity set name in
        /// the "GalnoLinEntities" container, or creation fails at run time. The null check and
        /// assignment are not synchronized, so two threads reading a property for the first time
        /// could each create a set; one context should be used from one thread.
        /// </summary>
        public ObjectSet<C_Abonent> C_Abonent
        {
            // The parenthesised assignment evaluates to the newly created set, so the first read
            // both stores it in the field and returns it. Later reads stop at the left side of ??.
            get { return _c_Abonent  ?? (_c_Abonent = CreateObjectSet<C_Abonent>("C_Abonent")); }
        }
        /// <summary>
        /// The type argument must be the entity type mapped to the named set. A mismatch between
        /// the two fails when the set is first created, not at compile time.
        /// </summary>
        public ObjectSet<C_AbonentChannel> C_AbonentChannel
        {
            // The name has no container prefix, so it is looked up in the default container, which
            // the constructors set to GalnoLinEntities through ContainerName.
            get { return _c_AbonentChannel  ?? (_c_AbonentChannel = CreateObjectSet<C_AbonentChannel>("C_AbonentChannel")); }
        }
        public ObjectSet<C_AbonentGroup> C_AbonentGroup
        {
            get { return _c_AbonentGroup  ?? (_c_AbonentGroup = CreateObjectSet<C_AbonentGroup>("C_AbonentGroup")); }
        }
        public ObjectSet<C_AbonentRouting> C_AbonentRouting
        {
            get { return _c_AbonentRouting  ?? (_c_AbonentRouting = CreateObjectSet<C_AbonentRouting>("C_AbonentRouting")); }
        }
        public ObjectSet<C_AuditExport> C_AuditExport
        {
            get { return _c_AuditExport  ?? (_c_AuditExport = CreateObjectSet<C_AuditExport>("C_AuditExport")); }
        }
        public ObjectSet<C_Channel> C_Channel
        {
            get { return _c_Channel  ?? (_c_Channel = CreateObjectSet<C_Channel>("C_Channel")); }
        }
        public ObjectSet<C_ChannelSub> C_ChannelSub
        {
            get { return _c_ChannelSub  ?? (_c_ChannelSub = CreateObjectSet<C_ChannelSub>("C_ChannelSub")); }
        }
        public ObjectSet<C_Constraints> C_Constraints
        {
            get { return _c_Constraints  ?? (_c_Constraints = CreateObjectSet<C_Constraints>("C_Constraints")); }
        }
        public ObjectSet<C_DataEvent> C_DataEvent
        {
            get { return _c_DataEvent  ?? (_c_DataEvent = CreateObjectSet<C_DataEvent>("C_DataEvent")); }
        }
        public ObjectSet<C_DataFormatter> C_DataFormatter
        {
            get { return _c_DataFormatter  ?? (_c_DataFormatter = CreateObjectSet<C_DataFormatter>("C_DataFormatter")); }
        }
        public ObjectSet<C_DataOwner> C_DataOwner
        {
            get { return _c_DataOwner  ?? (_c_DataOwner = CreateObjectSet<C_DataOwner>("C_DataOwner")); }
        }
        public ObjectSet<C_DataProtect> C_DataProtect
        {
            get { return _c_DataProtect  ?? (_c_DataProtect = CreateObjectSet<C_DataProtect>("C_DataProtect")); }
        }
        public ObjectSet<C_FileContent> C_FileContent
        {
            get { return _c_FileContent  ?? (_c_FileContent = CreateObjectSet<C_FileContent>("C_FileContent")); }
        }
        public ObjectSet<C_Journal> C_Journal
        {
            get { return _c_Journal  ?? (_c_Journal = CreateObjectSet<C_Journal>("C_Journal")); }
        }
        public ObjectSet<C_JournalOperation> C_JournalOperation
        {
            get { return _c_JournalOperation  ?? (_c_JournalOperation = CreateObjectSet<C_JournalOperation>("C_JournalOperation")); }
        }
        public ObjectSet<C_JournalRecDiff> C_JournalRecDiff
        {
            get { return _c_JournalRecDiff  ?? (_c_JournalRecDiff = CreateObjectSet<C_JournalRecDiff>("C_JournalRecDiff")); }
        }
        public ObjectSet<C_JournalRecordGroup> C_JournalRecordGroup
        {
            get { return _c_JournalRecordGroup  ?? (_c_JournalRecordGroup = CreateObjectSet<C_JournalRecordGroup>("C_JournalRecordGroup")); }
        }
        public ObjectSet<C_JournalTemplate> C_JournalTemplate
        {
            get { return _c_JournalTemplate  ?? (_c_JournalTemplate = CreateObjectSet<C_JournalTemplate>("C_JournalTemplate")); }
        }
        /// <summary>
        /// An ObjectSet is also a query, and enumerating it sends a new store query each time.
        /// Caching the set object does not cache any rows.
        /// </summary>
        public ObjectSet<C_Message> C_Message
        {
            get { return _c_Message  ?? (_c_Message = CreateObjectSet<C_Message>("C_Message")); }
        }
        public ObjectSet<C_MessageType> C_MessageType
        {
            get { return _c_MessageType  ?? (_c_MessageType = CreateObjectSet<C_MessageType>("C_MessageType")); }
        }
        public ObjectSet<C_MessageTypeAbonent> C_MessageTypeAbonent
        {
            get { return _c_MessageTypeAbonent  ?? (_c_MessageTypeAbonent = CreateObjectSet<C_MessageTypeAbonent>("C_MessageTypeAbonent")); }
        }
        public ObjectSet<C_Queue> C_Queue
        {
            get { return _c_Queue  ?? (_c_Queue = CreateObjectSet<C_Queue>("C_Queue")); }
        }
        public ObjectSet<C_QueueBad> C_QueueBad
        {
            get { return _c_QueueBad  ?? (_c_QueueBad = CreateObjectSet<C_QueueBad>("C_QueueBad")); }
        }
        public ObjectSet<C_QueueChannel> C_QueueChannel
        {
            get { return _c_QueueChannel  ?? (_c_QueueChannel = CreateObjectSet<C_QueueChannel>("C_QueueChannel")); }
        }
        public ObjectSet<C_QueueInPart> C_QueueInPart
        {
            get { return _c_QueueInPart  ?? (_c_QueueInPart = CreateObjectSet<C_QueueInPart>("C_QueueInPart")); }
        }
        public ObjectSet<C_QueuePart> C_QueuePart
        {
            get { return _c_QueuePart  ?? (_c_QueuePart = CreateObjectSet<C_QueuePart>("C_QueuePart")); }
        }
        public ObjectSet<C_RecievedDataCopy> C_RecievedDataCopy
        {
            get { return _c_RecievedDataCopy  ?? (_c_RecievedDataCopy = CreateObjectSet<C_RecievedDataCopy>("C_RecievedDataCopy")); }
        }
        public ObjectSet<C_RecivedDataModify> C_RecivedDataModify
        {
            get { return _c_RecivedDataModify  ?? (_c_RecivedDataModify = CreateObjectSet<C_RecivedDataModify>("C_RecivedDataModify")); }
        }
        public ObjectSet<C_ReportLog> C_ReportLog
        {
            get { return _c_ReportLog  ?? (_c_ReportLog = CreateObjectSet<C_ReportLog>("C_ReportLog")); }
        }
        public ObjectSet<C_RPA> C_RPA
        {
            get { return _c_RPA  ?? (_c_RPA = CreateObjectSet<C_RPA>("C_RPA")); }
        }
        public ObjectSet<C_RPC> C_RPC
        {
            get { return _c_RPC  ?? (_c_RPC = CreateObjectSet<C_RPC>("C_RPC")); }
        }
        public ObjectSet<C_ServerEmailOpts> C_ServerEmailOpts
        {
            get { return _c_ServerEmailOpts  ?? (_c_ServerEmailOpts = CreateObjectSet<C_ServerEmailOpts>("C_ServerEmailOpts")); }
        }
        public ObjectSet<C_ServerLogin> C_ServerLogin
        {
            get { return _c_ServerLogin  ?? (_c_ServerLogin = CreateObjectSet<C_ServerLogin>("C_ServerLogin")); }
        }
        public ObjectSet<C_ServerLoginAbonent> C_ServerLoginAbonent
        {
            get { return _c_ServerLoginAbonent  ?? (_c_ServerLoginAbonent = CreateObjectSet<C_ServerLoginAbonent>("C_ServerLoginAbonent")); }
        }
        public ObjectSet<C_ServerLoginChannel> C_ServerLoginChannel
        {
            get { return _c_ServerLoginChannel  ?? (_c_ServerLoginChannel = CreateObjectSet<C_ServerLoginChannel>("C_ServerLoginChannel")); }
        }
        /// <summary>
        /// The field, the property and the set-name string all keep the _OLD suffix verbatim. The
        /// field and property can be renamed freely, but the string must stay the model's set name.
        /// </summary>
        public ObjectSet<C_ServerOperationMsgType_OLD> C_ServerOperationMsgType_OLD
        {
            get { return _c_ServerOperationMsgType_OLD  ?? (_c_ServerOperationMsgType_OLD = CreateObjectSet<C_ServerOperationMsgType_OLD>("C_ServerOperationMsgType_OLD")); }
        }
        public ObjectSet<C_ServerOperations> C_ServerOperations
        {
            get { return _c_ServerOperations  ?? (_c_ServerOperations = CreateObjectSet<C_ServerOperations>("C_ServerOperations")); }
        }
        public ObjectSet<C_ServerSchedule> C_ServerSchedule
        {
            get { return _c_ServerSchedule  ?? (_c_ServerSchedule = CreateObjectSet<C_ServerSchedule>("C_ServerSchedule")); }
        }
        public ObjectSet<C_ServerScheduleAbonent> C_ServerScheduleAbonent
        {
            get { return _c_ServerScheduleAbonent  ?? (_c_ServerScheduleAbonent = CreateObjectSet<C_ServerScheduleAbonent>("C_ServerScheduleAbonent")); }
        }
        public ObjectSet<C_ServerScheduleParameter> C_ServerScheduleParameter
        {
            get { return _c_ServerScheduleParameter  ?? (_c_ServerScheduleParameter = CreateObjectSet<C_ServerScheduleParameter>("C_ServerScheduleParameter")); }
        }
        public ObjectSet<C_ServerServer> C_ServerServer
        {
            get { return _c_ServerServer  ?? (_c_ServerServer = CreateObjectSet<C_ServerServer>("C_ServerServer")); }
        }
        public ObjectSet<C_ServiceMessage> C_ServiceMessage
        {
            get { return _c_ServiceMessage  ?? (_c_ServiceMessage = CreateObjectSet<C_ServiceMessage>("C_ServiceMessage")); }
        }
        public ObjectSet<C_ServiceMessageType> C_ServiceMessageType
        {
            get { return _c_ServiceMessageType  ?? (_c_ServiceMessageType = CreateObjectSet<C_ServiceMessageType>("C_ServiceMessageType")); }
        }
        public ObjectSet<C_Settings> C_Settings
        {
            get { return _c_Settings  ?? (_c_Settings = CreateObjectSet<C_Settings>("C_Settings")); }
        }
        public ObjectSet<C_SystemValues> C_SystemValues
        {
            get { return _c_SystemValues  ?? (_c_SystemValues = CreateObjectSet<C_SystemValues>("C_SystemValues")); }
        }
        public ObjectSet<C_TempTable> C_TempTable
        {
            get { return _c_TempTable  ?? (_c_TempTable = CreateObjectSet<C_TempTable>("C_TempTable")); }
        }
        public ObjectSet<C_UnstructuredData> C_UnstructuredData
        {
            get { return _c_UnstructuredData  ?? (_c_UnstructuredData = CreateObjectSet<C_UnstructuredData>("C_UnstructuredData")); }
        }
        public ObjectSet<C_Users> C_Users
        {
            get { return _c_Users  ?? (_c_Users = CreateObjectSet<C_Users>("C_Users")); }
        }
        public ObjectSet<C_XML_Reports> C_XML_Reports
        {
            get { return _c_XML_Reports  ?? (_c_XML_Reports = CreateObjectSet<C_XML_Reports>("C_XML_Reports")); }
        }
        public ObjectSet<C_YaFSession> C_YaFSession
        {
            get { return _c_YaFSession  ?? (_c_YaFSession = CreateObjectSet<C_YaFSession>("C_YaFSession")); }
        }
        /// <summary>
        /// The property shares its name with its entity type. In the generic argument here, ALO is
        /// read as the type; in an expression inside this class, it means the property.
        /// </summary>
        public ObjectSet<ALO> ALO
        {
            get { return _aLO  ?? (_aLO = CreateObjectSet<ALO>("ALO")); }
        }
        public ObjectSet<ArcGisEvent> ArcGisEvent
        {
            get { return _arcGisEvent  ?? (_arcGisEvent = CreateObjectSet<ArcGisEvent>("ArcGisEvent")); }
        }
        public ObjectSet<Arhiv_form_4> Arhiv_form_4
        {
            get { return _arhiv_form_4  ?? (_arhiv_form_4 = CreateObjectSet<Arhiv_form_4>("Arhiv_form_4")); }
        }
        public ObjectSet<Arhiv_form_6> Arhiv_form_6
        {
            get { return _arhiv_form_6  ?? (_arhiv_form_6 = CreateObjectSet<Arhiv_form_6>("Arhiv_form_6")); }
        }
        /// <summary>
        /// Some property names start in lowercase, and callers must use the exact spelling. The
        /// set-name string repeats that spelling.
        /// </summary>
        public ObjectSet<avia_1> avia_1
        {
            get { return _avia_1  ?? (_avia_1 = CreateObjectSet<avia_1>("avia_1")); }
        }
        public ObjectSet<avia_13> avia_13
        {
            get { return _avia_13  ?? (_avia_13 = CreateObjectSet<avia_13>("avia_13")); }
        }
        public ObjectSet<avia_13_tech> avia_13_tech
        {
            get { return _avia_13_tech  ?? (_avia_13_tech = CreateObjectSet<avia_13_tech>("avia_13_tech")); }
        }
        public ObjectSet<avia_14> avia_14
        {
            get { return _avia_14  ?? (_avia_14 = CreateObjectSet<avia_14>("avia_14")); }
        }
        public ObjectSet<avia_15> avia_15
        {
            get { return _avia_15  ?? (_avia_15 = CreateObjectSet<avia_15>("avia_15")); }
        }
        public ObjectSet<avia_2_1> avia_2_1
        {
            get { return _avia_2_1  ?? (_avia_2_1 = CreateObjectSet<avia_2_1>("avia_2_1")); }
        }
        public ObjectSet<avia_2_2> avia_2_2
        {
            get { return _avia_2_2  ?? (_avia_2_2 = CreateObjectSet<avia_2_2>("avia_2_2")); }
        }
        public ObjectSet<avia_21_day> avia_21_day
        {
            get { return _avia_21_day  ?? (_avia_21_day = CreateObjectSet<avia_21_day>("avia_21_day")); }
        }
        public ObjectSet<avia_21_day_temp> avia_21_day_temp
        {
            get { return _avia_21_day_temp  ?? (_avia_21_day_temp = CreateObjectSet<avia_21_day_temp>("avia_21_day_temp")); }
        }
        public ObjectSet<avia_21_les> avia_21_les
        {
            get { return _avia_21_les  ?? (_avia_21_les = CreateObjectSet<avia_21_les>("avia_21_les")); }
        }
        public ObjectSet<avia_21_lhtehn> avia_21_lhtehn
        {
            get { return _avia_21_lhtehn  ?? (_avia_21_lhtehn = CreateObjectSet<avia_21_lhtehn>("avia_21_lhtehn")); }
        }
        public ObjectSet<avia_21_Month> avia_21_Month
        {
            get { return _avia_21_Month  ?? (_avia_21_Month = CreateObjectSet<avia_21_Month>("avia_21_Month")); }
        }
        public ObjectSet<avia_21_Month_temp> avia_21_Month_temp
        {
            get { return _avia_21_Month_temp  ?? (_avia_21_Month_temp = CreateObjectSet<avia_21_Month_temp>("avia_21_Month_temp")); }
        }
        public ObjectSet<avia_22_Dinamika> avia_22_Dinamika
        {
            get { return _avia_22_Dinamika  ?? (_avia_22_Dinamika = CreateObjectSet<avia_22_Dinamika>("avia_22_Dinamika")); }
        }
        public ObjectSet<avia_22_Dinamika_temp> avia_22_Dinamika_temp
        {
            get { return _avia_22_Dinamika_temp  ?? (_avia_22_Dinamika_temp = CreateObjectSet<avia_22_Dinamika_temp>("avia_22_Dinamika_temp")); }
        }
        public ObjectSet<avia_22_KrupFire> avia_22_KrupFire
        {
            get { return _avia_22_KrupFire  ?? (_avia_22_KrupFire = CreateObjectSet<avia_22_KrupFire>("avia_22_KrupFire")); }
        }
        public ObjectSet<avia_22_KrupFire_temp> avia_22_KrupFire_temp
        {
            get { return _avia_22_KrupFire_temp  ?? (_avia_22_KrupFire_temp = CreateObjectSet<avia_22_KrupFire_temp>("avia_22_KrupFire_temp")); }
        }
        /// <summary>
        /// This property starts with a capital A, unlike its avia_ neighbours, because it follows
        /// the type and set name Avia_23.
        /// </summary>
        public ObjectSet<Avia_23> Avia_23
        {
            get { return _avia_23  ?? (_avia_23 = CreateObjectSet<Avia_23>("Avia_23")); }
        }
        /// <summary>
        /// This set follows the same capitalised spelling as Avia_23, in its type, property and
        /// set-name string.
        /// </summary>
        public ObjectSet<Avia_23_temp> Avia_23_temp
        {
            get { return _avia_23_temp  ?? (_avia_23_temp = CreateObjectSet<Avia_23_temp>("Avia_23_temp")); }
        }
        public ObjectSet<avia_3> avia_3
        {
            get { return _avia_3  ?? (_avia_3 = CreateObjectSet<avia_3>("avia_3")); }
        }
        public ObjectSet<avia_4> avia_4
        {
            get { return _avia_4  ?? (_avia_4 = CreateObjectSet<avia_4>("avia_4")); }
        }
        public ObjectSet<avia_5> avia_5
        {
            get { return _avia_5  ?? (_avia_5 = CreateObjectSet<avia_5>("avia_5")); }
        }
        public ObjectSet<avia_6> avia_6
        {
            get { return _avia_6  ?? (_avia_6 = CreateObjectSet<avia_6>("avia_6")); }
        }
        public ObjectSet<avia_7> avia_7
        {
            get { return _avia_7  ?? (_avia_7 = CreateObjectSet<avia_7>("avia_7")); }
        }
        public ObjectSet<avia_8> avia_8
        {
            get { return _avia_8  ?? (_avia_8 = CreateObjectSet<avia_8>("avia_8")); }
        }
        public ObjectSet<avia_KratPatrul> avia_KratPatrul
        {
            get { return _avia_KratPatrul  ?? (_avia_KratPatrul = CreateObjectSet<avia_KratPatrul>("avia_KratPatrul")); }
        }
        public ObjectSet<avia_nalres> avia_nalres
        {
            get { return _avia_nalres  ?? (_avia_nalres = CreateObjectSet<avia_nalres>("avia_nalres")); }
        }
        public ObjectSet<avia_nalres_temp> avia_nalres_temp
        {
            get { return _avia_nalres_temp  ?? (_avia_nalres_temp = CreateObjectSet<avia_nalres_temp>("avia_nalres_temp")); }
        }
        public ObjectSet<avia_settings> avia_settings
        {
            get { return _avia_settings  ?? (_avia_settings = CreateObjectSet<avia_settings>("avia_settings")); }
        }
        public ObjectSet<avia_zatrat> avia_zatrat
        {
            get { return _avia_zatrat  ?? (_avia_zatrat = CreateObjectSet<avia_zatrat>("avia_zatrat")); }
        }
        public ObjectSet<avia_zatrat_temp> avia_zatrat_temp
        {
            get { return _avia_zatrat_temp  ?? (_avia_zatrat_temp = CreateObjectSet<avia_zatrat_temp>("avia_zatrat_temp")); }
        }
        public ObjectSet<BKPOFlight> BKPOFlight
        {
            get { return _bKPOFlight  ?? (_bKPOFlight = CreateObjectSet<BKPOFlight>("BKPOFlight")); }
        }
        public ObjectSet<BKPOFlightPlan> BKPOFlightPlan
        {
            get { return _bKPOFlightPlan  ?? (_bKPOFlightPlan = CreateObjectSet<BKPOFlightPlan>("BKPOFlightPlan")); }
        }
        public ObjectSet<BKPOFlightPlanPoint> BKPOFlightPlanPoint
        {
            get { return _bKPOFlightPlanPoint  ?? (_bKPOFlightPlanPoint = CreateObjectSet<BKPOFlightPlanPoint>("BKPOFlightPlanPoint")); }
        }
        public ObjectSet<BKPOPilot> BKPOPilot
        {
            get { return _bKPOPilot  ?? (_bKPOPilot = CreateObjectSet<BKPOPilot>("BKPOPilot")); }
        }
        public ObjectSet<BKPOPlane> BKPOPlane
        {
            get { return _bKPOPlane  ?? (_bKPOPlane = CreateObjectSet<BKPOPlane>("BKPOPlane")); }
        }
        public ObjectSet<burning_DetailPlan> burning_DetailPlan
        {
            get { return _burning_DetailPlan  ?? (_burning_DetailPlan = CreateObjectSet<burning_DetailPlan>("burning_DetailPlan")); }
        }
        public ObjectSet<burning_SvodPlan> burning_SvodPlan
        {
            get { return _burning_SvodPlan  ?? (_burning_SvodPlan = CreateObjectSet<burning_SvodPlan>("burning_SvodPlan")); }
        }
        /// <summary>
        /// Because proxy creation is off in Initialize, rows read through this set arrive as plain
        /// instances. Any instance implementing IObjectWithChangeTracker is marked Unchanged before
        /// the query hands it back.
        /// </summary>
        public ObjectSet<Dolg> Dolg
        {
            get { return _dolg  ?? (_dolg = CreateObjectSet<Dolg>("Dolg")); }
        }
        public ObjectSet<dtproperties> dtproperties
        {
            get { return _dtproperties  ?? (_dtproperties = CreateObjectSet<dtproperties>("dtproperties")); }
        }
        public ObjectSet<education> education
        {
            get { return _education  ?? (_education = CreateObjectSet<education>("education")); }
        }
        public ObjectSet<EmergencySituations> EmergencySituations
        {
            get { return _emergencySituations  ?? (_emergencySituations = CreateObjectSet<EmergencySituations>("EmergencySituations")); }
        }
        public ObjectSet<ForestProtection> ForestProtection
        {
            get { return _forestProtection  ?? (_forestProtection = CreateObjectSet<ForestProtection>("ForestProtection")); }
        }
        public ObjectSet<GisData> GisData
        {
            get { return _gisData  ?? (_gisData = CreateObjectSet<GisData>("GisData")); }
        }
        public ObjectSet<GisRate> GisRate
        {
            get { return _gisRate  ?? (_gisRate = CreateObjectSet<GisRate>("GisRate")); }
        }
        public ObjectSet<GisReport> GisReport
        {
            get { return _gisReport  ?? (_gisReport = CreateObjectSet<GisReport>("GisReport")); }
        }
        public ObjectSet<GisReportRate> GisReportRate
        {
            get { return _gisReportRate  ?? (_gisReportRate = CreateObjectSet<GisReportRate>("GisReportRate")); }
        }
        public ObjectSet<GosDep_3> GosDep_3
        {
            get { return _gosDep_3  ?? (_gosDep_3 = CreateObjectSet<GosDep_3>("GosDep_3")); }
        }
        public ObjectSet<GosDep_4> GosDep_4
        {
            get { return _gosDep_4  ?? (_gosDep_4 = CreateObjectSet<GosDep_4>("GosDep_4")); }
        }
        public ObjectSet<GosDep_5> GosDep_5
        {
            get { return _gosDep_5  ?? (_gosDep_5 = CreateObjectSet<GosDep_5>("GosDep_5")); }
        }
        public ObjectSet<GosDepDates> GosDepDates
        {
            get { return _gosDepDates  ?? (_gosDepDates = CreateObjectSet<GosDepDates>("GosDepDates")); }
        }
        public ObjectSet<gpsChannelQuality> gpsChannelQuality
        {
            get { return _gpsChannelQuality  ?? (_gpsChannelQuality = CreateObjectSet<gpsChannelQuality>("gpsChannelQuality")); }
        }
        public ObjectSet<gpsEvent> gpsEvent
        {
            get { return _gpsEvent  ?? (_gpsEvent = CreateObjectSet<gpsEvent>("gpsEvent")); }
        }
        public ObjectSet<gpsEventSet> gpsEventSet
        {
            get { return _gpsEventSet  ?? (_gpsEventSet = CreateObjectSet<gpsEventSet>("gpsEventSet")); }
        }
        public ObjectSet<gpsGraphRegionEvent> gpsGraphRegionEvent
        {
            get { return _gpsGraphRegionEvent  ?? (_gpsGraphRegionEvent = CreateObjectSet<gpsGraphRegionEvent>("gpsGraphRegionEvent")); }
        }
        public ObjectSet<gpsLogicalEventType> gpsLogicalEventType
        {
            get { return _gpsLogicalEventType  ?? (_gpsLogicalEventType = CreateObjectSet<gpsLogicalEventType>("gpsLogicalEventType")); }
        }
        public ObjectSet<gpsMobileObjectStyle> gpsMobileObjectStyle
        {
            get { return _gpsMobileObjectStyle  ?? (_gpsMobileObjectStyle = CreateObjectSet<gpsMobileObjectStyle>("gpsMobileObjectStyle")); }
        }
        /// <summary>
        /// The set's default merge option is AppendOnly. Re-running a query does not overwrite the
        /// values of entities this context already tracks, so changing MergeOption on the set is
        /// how to get fresh store values into them.
        /// </summary>
        public ObjectSet<gpsPoint> gpsPoint
        {
            get { return _gpsPoint  ?? (_gpsPoint = CreateObjectSet<gpsPoint>("gpsPoint")); }
        }
        public ObjectSet<gpsSensor> gpsSensor
        {
            get { return _gpsSensor  ?? (_gpsSensor = CreateObjectSet<gpsSensor>("gpsSensor")); }
        }
        public ObjectSet<ISDMFire> ISDMFire
        {
            get { return _iSDMFire  ?? (_iSDMFire = CreateObjectSet<ISDMFire>("ISDMFire")); }
        }
        public ObjectSet<ISDMFireState> ISDMFireState
        {
            get { return _iSDMFireState  ?? (_iSDMFireState = CreateObjectSet<ISDMFireState>("ISDMFireState")); }
        }
        public ObjectSet<KatDolg> KatDolg
        {
            get { return _katDolg  ?? (_katDolg = CreateObjectSet<KatDolg>("KatDolg")); }
        }
        public ObjectSet<Les> Les
        {
            get { return _les  ?? (_les = CreateObjectSet<Les>("Les")); }
        }
        public ObjectSet<Lesnichestva> Lesnichestva
        {
            get { return _lesnichestva  ?? (_lesnichestva = CreateObjectSet<Lesnichestva>("Lesnichestva")); }
        }
        public ObjectSet<Meteo> Meteo
        {
            get { return _meteo  ?? (_meteo = CreateObjectSet<Meteo>("Meteo")); }
        }
        public ObjectSet<meteo_npp> meteo_npp
        {
            get { return _meteo_npp  ?? (_meteo_npp = CreateObjectSet<meteo_npp>("meteo_npp")); }
        }
        public ObjectSet<MeteoInterpolation> MeteoInterpolation
        {
            get { return _meteoInterpolation  ?? (_meteoInterpolation = CreateObjectSet<MeteoInterpolation>("MeteoInterpolation")); }
        }
        public ObjectSet<MeteoLocal> MeteoLocal
        {
            get { return _meteoLocal  ?? (_meteoLocal = CreateObjectSet<MeteoLocal>("MeteoLocal")); }
        }
        public ObjectSet<MeteoStation> MeteoStation
        {
            get { return _meteoStation  ?? (_meteoStation = CreateObjectSet<MeteoStation>("MeteoStation")); }
        }
        public ObjectSet<NarastItog> NarastItog
        {
            get { return _narastItog  ?? (_narastItog = CreateObjectSet<NarastItog>("NarastItog")); }
        }
        public ObjectSet<Nevisad> Nevisad
        {
            get { return _nevisad  ?? (_nevisad = CreateObjectSet<Nevisad>("Nevisad")); }
        }
        public ObjectSet<Okrug> Okrug
        {
            get { return _okrug  ?? (_okrug = CreateObjectSet<Okrug>("Okrug")); }
        }
        /// <summary>
        /// AddObject on a set puts a new entity into the Added state, and DeleteObject marks a
        /// tracked one as Deleted. Neither reaches the database until SaveChanges is called on this
        /// context.
        /// </summary>
        public ObjectSet<Org> Org
        {
            get { return _org  ?? (_org = CreateObjectSet<Org>("Org")); }
        }
        public ObjectSet<Parametrs_ReportPrint> Parametrs_ReportPrint
        {
            get { return _parametrs_ReportPrint  ?? (_parametrs_ReportPrint = CreateObjectSet<Parametrs_ReportPrint>("Parametrs_ReportPrint")); }
        }
        public ObjectSet<Plhar> Plhar
        {
            get { return _plhar  ?? (_plhar = CreateObjectSet<Plhar>("Plhar")); }
        }
        public ObjectSet<Pokrov> Pokrov
        {
            get { return _pokrov  ?? (_pokrov = CreateObjectSet<Pokrov>("Pokrov")); }
        }
        public ObjectSet<Poroda> Poroda
        {
            get { return _poroda  ?? (_poroda = CreateObjectSet<Poroda>("Poroda")); }
        }
        public ObjectSet<Prich> Prich
        {
            get { return _prich  ?? (_prich = CreateObjectSet<Prich>("Prich")); }
        }
        public ObjectSet<Prinad> Prinad
        {
            get { return _prinad  ?? (_prinad = CreateObjectSet<Prinad>("Prinad")); }
        }
        public ObjectSet<Pstate> Pstate
        {
            get { return _pstate  ?? (_pstate = CreateObjectSet<Pstate>("Pstate")); }
        }
        public ObjectSet<Pvid> Pvid
        {
            get { return _pvid  ?? (_pvid = CreateObjectSet<Pvid>("Pvid")); }
        }
        public ObjectSet<RepColumn> RepColumn
        {
            get { return _repColumn  ?? (_repColumn = CreateObjectSet<RepColumn>("RepColumn")); }
        }
        public ObjectSet<RepCustomType> RepCustomType
        {
            get { return _repCustomType  ?? (_repCustomType = CreateObjectSet<RepCustomType>("RepCustomType")); }
        }
        public ObjectSet<RepData> RepData
        {
            get { return _repData  ?? (_repData = CreateObjectSet<RepData>("RepData")); }
        }
        public ObjectSet<RepDoc> RepDoc
        {
            get { return _repDoc  ?? (_repDoc = CreateObjectSet<RepDoc>("RepDoc")); }
        }
        public ObjectSet<ReportsFile> ReportsFile
        {
            get { return _reportsFile  ?? (_reportsFile = CreateObjectSet<ReportsFile>("ReportsFile")); }
        }
        public ObjectSet<ReportsType> ReportsType
        {
            get { return _reportsType  ?? (_reportsType = CreateObjectSet<ReportsType>("ReportsType")); }
        }
        public ObjectSet<RepRow> RepRow
        {
            get { return _repRow  ?? (_repRow = CreateObjectSet<RepRow>("RepRow")); }
        }
        public ObjectSet<Spec> Spec
        {
            get { return _spec  ?? (_spec = CreateObjectSet<Spec>("Spec")); }
        }
        public ObjectSet<Spob> Spob
        {
            get { return _spob  ?? (_spob = CreateObjectSet<Spob>("Spob")); }
        }
        public ObjectSet<Sr> Sr
        {
            get { return _sr  ?? (_sr = CreateObjectSet<Sr>("Sr")); }
        }
        public ObjectSet<Statistica_export> Statistica_export
        {
            get { return _statistica_export  ?? (_statistica_export = CreateObjectSet<Statistica_export>("Statistica_export")); }
        }
        public ObjectSet<Statistica_import> Statistica_import
        {
            get { return _statistica_import  ?? (_statistica_import = CreateObjectSet<Statistica_import>("Statistica_import")); }
        }
        public ObjectSet<StructDepartmentType> StructDepartmentType
        {
            get { return _structDepartmentType  ?? (_structDepartmentType = CreateObjectSet<StructDepartmentType>("StructDepartmentType")); }
        }
        public ObjectSet<sysdiagrams> sysdiagrams
        {
            get { return _sysdiagrams  ?? (_sysdiagrams = CreateObjectSet<sysdiagrams>("sysdiagrams")); }
        }
        /// <summary>
        /// Here the set name, the property name and the type name are spelled identically, like
        /// most of the sets in this class.
        /// </summary>
        public ObjectSet<table_1> table_1
        {
            get { return _table_1  ?? (_table_1 = CreateObjectSet<table_1>("table_1")); }
        }
        public ObjectSet<table_10> table_10
        {
            get { return _table_10  ?? (_table_10 = CreateObjectSet<table_10>("table_10")); }
        }
        public ObjectSet<table_2> table_2
        {
            get { return _table_2  ?? (_table_2 = CreateObjectSet<table_2>("table_2")); }
        }
        public ObjectSet<table_3> table_3
        {
            get { return _table_3  ?? (_table_3 = CreateObjectSet<table_3>("table_3")); }
        }
        public ObjectSet<table_4> table_4
        {
            get { return _table_4  ?? (_table_4 = CreateObjectSet<table_4>("table_4")); }
        }
        public ObjectSet<table_5> table_5
        {
            get { return _table_5  ?? (_table_5 = CreateObjectSet<table_5>("table_5")); }
        }
        public ObjectSet<table_6> table_6
        {
            get { return _table_6  ?? (_table_6 = CreateObjectSet<table_6>("table_6")); }
        }
        public ObjectSet<table_7> table_7
        {
            get { return _table_7  ?? (_table_7 = CreateObjectSet<table_7>("table_7")); }
        }
        public ObjectSet<table_8> table_8
        {
            get { return _table_8  ?? (_table_8 = CreateObjectSet<table_8>("table_8")); }
        }
        public ObjectSet<table_9> table_9
        {
            get { return _table_9  ?? (_table_9 = CreateObjectSet<table_9>("table_9")); }
        }
        public ObjectSet<Ter> Ter
        {
            get { return _ter  ?? (_ter = CreateObjectSet<Ter>("Ter")); }
        }
        public ObjectSet<ThreatObject> ThreatObject
        {
            get { return _threatObject  ?? (_threatObject = CreateObjectSet<ThreatObject>("ThreatObject")); }
        }
        public ObjectSet<Tip> Tip
        {
            get { return _tip  ?? (_tip = CreateObjectSet<Tip>("Tip")); }
        }
        public ObjectSet<Tip_Podr> Tip_Podr
        {
            get { return _tip_Podr  ?? (_tip_Podr = CreateObjectSet<Tip_Podr>("Tip_Podr")); }
        }
        public ObjectSet<TipVs> TipVs
        {
            get { return _tipVs  ?? (_tipVs = CreateObjectSet<TipVs>("TipVs")); }
        }
        public ObjectSet<Type_burning> Type_burning
        {
            get { return _type_burning  ?? (_type_burning = CreateObjectSet<Type_burning>("Type_burning")); }
        }
        public ObjectSet<Zem> Zem
        {
            get { return _zem  ?? (_zem = CreateObjectSet<Zem>("Zem")); }
        }
        public ObjectSet<Zona> Zona
        {
            get { return _zona  ?? (_zona = CreateObjectSet<Zona>("Zona")); }
        }
        /// <summary>
        /// A set belongs to the context that created it. Queries made through it need this context
        /// to be undisposed when they run.
        /// </summary>
        public ObjectSet<AccessList> AccessList
        {
            get { return _accessList  ?? (_accessList = CreateObjectSet<AccessList>("AccessList")); }
        }
        public ObjectSet<AccessListPattern> AccessListPattern
        {
            get { return _accessListPattern  ?? (_accessListPattern = CreateObjectSet<AccessListPattern>("AccessListPattern")); }
        }
        public ObjectSet<AccessListType> AccessListType
        {
            get { return _accessListType  ?? (_accessListType = CreateObjectSet<AccessListType>("AccessListType")); }
        }
        public ObjectSet<Brand> Brand
        {
            get { return _brand  ?? (_brand = CreateObjectSet<Brand>("Brand")); }
        }
        public ObjectSet<DC> DC
        {
            get { return _dC  ?? (_dC = CreateObjectSet<DC>("DC")); }
        }
        public ObjectSet<DongleData> DongleData
        {
            get { return _dongleData  ?? (_dongleData = CreateObjectSet<DongleData>("DongleData")); }
        }
        public ObjectSet<gpsGREPointType> gpsGREPointType
        {
            get { return _gpsGREPointType  ?? (_gpsGREPointType = CreateObjectSet<gpsGREPointType>("gpsGREPointType")); }
        }
        /// <summary>
        /// Group is both the entity type and this property. Inside the class, an unqualified Group
        /// in an expression resolves to the property, and in a type position it resolves to the
        /// type.
        /// </summary>
        public ObjectSet<Group> Group
        {
            get { return _group  ?? (_group = CreateObjectSet<Group>("Group")); }
        }
        public ObjectSet<lastGpsPoint> lastGpsPoint
        {
            get { return _lastGpsPoint  ?? (_lastGpsPoint = CreateObjectSet<lastGpsPoint>("lastGpsPoint")); }
        }
        public ObjectSet<Owner> Owner
        {
            get { return _owner  ?? (_owner = CreateObjectSet<Owner>("Owner")); }
        }
        public ObjectSet<Transport> Transport
        {
            get { return _transport  ?? (_transport = CreateObjectSet<Transport>("Transport")); }
        }
        /// <summary>
        /// The same name rule as for Group applies here: User in an expression inside this class
        /// means the property, not the type.
        /// </summary>
        public ObjectSet<User> User
        {
            get { return _user  ?? (_user = CreateObjectSet<User>("User")); }
        }
        public ObjectSet<UserGroup> UserGroup
        {
            get { return _userGroup  ?? (_userGroup = CreateObjectSet<UserGroup>("UserGroup")); }
        }
        public ObjectSet<AdditionalFile> AdditionalFile
        {
            get { return _additionalFile  ?? (_additionalFile = CreateObjectSet<AdditionalFile>("AdditionalFile")); }
        }
        public ObjectSet<AloHistory> AloHistory
        {
            get { return _aloHistory  ?? (_aloHistory = CreateObjectSet<AloHistory>("AloHistory")); }
        }
        public ObjectSet<GosDep_2> GosDep_2
        {
            get { return _gosDep_2  ?? (_gosDep_2 = CreateObjectSet<GosDep_2>("GosDep_2")); }
        }
        public ObjectSet<KatDolgTable1> KatDolgTable1
        {
            get { return _katDolgTable1  ?? (_katDolgTable1 = CreateObjectSet<KatDolgTable1>("KatDolgTable1")); }
        }
        public ObjectSet<KatDolgTable2> KatDolgTable2
        {
            get { return _katDolgTable2  ?? (_katDolgTable2 = CreateObjectSet<KatDolgTable2>("KatDolgTable2")); }
        }
        public ObjectSet<StandardFireResource> StandardFireResource
        {
            get { return _standardFireResource  ?? (_standardFireResource = CreateObjectSet<StandardFireResource>("StandardFireResource")); }
        }
        public ObjectSet<TerritoryGeometry> TerritoryGeometry
        {
            get { return _territoryGeometry  ?? (_territoryGeometry = CreateObjectSet<TerritoryGeometry>("TerritoryGeometry")); }
        }
        public ObjectSet<TklMediaContent> TklMediaContent
        {
            get { return _tklMediaContent  ?? (_tklMediaContent = CreateObjectSet<TklMediaContent>("TklMediaContent")); }
        }
        public ObjectSet<TklParticipant> TklParticipant
        {
            get { return _tklParticipant  ?? (_tklParticipant = CreateObjectSet<TklParticipant>("TklParticipant")); }
        }
        public ObjectSet<TklProject> TklProject
        {
            get { return _tklProject  ?? (_tklProject = CreateObjectSet<TklProject>("TklProject")); }
        }
        public ObjectSet<TklProjectType> TklProjectType
        {
            get { return _tklProjectType  ?? (_tklProjectType = CreateObjectSet<TklProjectType>("TklProjectType")); }
        }
        public ObjectSet<Dinamika> Dinamika
        {
            get { return _dinamika  ?? (_dinamika = CreateObjectSet<Dinamika>("Dinamika")); }
        }
        /// <summary>
        /// Each getter only creates the set object and does not touch the database. The first store
        /// access happens when a query built from the set is enumerated or executed.
        /// </summary>
        public ObjectSet<Fires> Fires
        {
            get { return _fires  ?? (_fires = CreateObjectSet<Fires>("Fires")); }
        }
        public ObjectSet<LesnichestvaLocal> LesnichestvaLocal
        {
            get { return _lesnichestvaLocal  ?? (_lesnichestvaLocal = CreateObjectSet<LesnichestvaLocal>("LesnichestvaLocal")); }
        }
        public ObjectSet<Settlement> Settlement
        {
            get { return _settlement  ?? (_settlement = CreateObjectSet<Settlement>("Settlement")); }
        }
        public ObjectSet<Zone> Zone
        {
            get { return _zone  ?? (_zone = CreateObjectSet<Zone>("Zone")); }
        }
        public ObjectSet<ZoneRegion> ZoneRegion
        {
            get { return _zoneRegion  ?? (_zoneRegion = CreateObjectSet<ZoneRegion>("ZoneRegion")); }
        }
        public ObjectSet<AircraftFireControl> AircraftFireControl
        {
            get { return _aircraftFireControl  ?? (_aircraftFireControl = CreateObjectSet<AircraftFireControl>("AircraftFireControl")); }
        }
        public ObjectSet<AircraftKind> AircraftKind
        {
            get { return _aircraftKind  ?? (_aircraftKind = CreateObjectSet<AircraftKind>("AircraftKind")); }
        }
        public ObjectSet<AircraftPerfomance> AircraftPerfomance
        {
            get { return _aircraftPerfomance  ?? (_aircraftPerfomance = CreateObjectSet<AircraftPerfomance>("AircraftPerfomance")); }
        }
        public ObjectSet<AircraftUsing> AircraftUsing
        {
            get { return _aircraftUsing  ?? (_aircraftUsing = CreateObjectSet<AircraftUsing>("AircraftUsing")); }
        }
        public ObjectSet<Appraisal> Appraisal
        {
            get { return _appraisal  ?? (_appraisal = CreateObjectSet<Appraisal>("Appraisal")); }
        }
        public ObjectSet<Dinamika_temp> Dinamika_temp
        {
            get { return _dinamika_temp  ?? (_dinamika_temp = CreateObjectSet<Dinamika_temp>("Dinamika_temp")); }
        }
        public ObjectSet<District> District
        {
            get { return _district  ?? (_district = CreateObjectSet<District>("District")); }
        }
        public ObjectSet<Emergency> Emergency
        {
            get { return _emergency  ?? (_emergency = CreateObjectSet<Emergency>("Emergency")); }
        }
        public ObjectSet<EmergencyDetail> EmergencyDetail
        {
            get { return _emergencyDetail  ?? (_emergencyDetail = CreateObjectSet<EmergencyDetail>("EmergencyDetail")); }
        }
        public ObjectSet<EmergencyDistrict> EmergencyDistrict
        {
            get { return _emergencyDistrict  ?? (_emergencyDistrict = CreateObjectSet<EmergencyDistrict>("EmergencyDistrict")); }
        }
        public ObjectSet<EmergencyLesnichestva> EmergencyLesnichestva
        {
            get { return _emergencyLesnichestva  ?? (_emergencyLesnichestva = CreateObjectSet<EmergencyLesnichestva>("EmergencyLesnichestva")); }
        }
        public ObjectSet<EmergencySituationType> EmergencySituationType
        {
            get { return _emergencySituationType  ?? (_emergencySituationType = CreateObjectSet<EmergencySituationType>("EmergencySituationType")); }
        }
        public ObjectSet<FinancFireControl> FinancFireControl
        {
            get { return _financFireControl  ?? (_financFireControl = CreateObjectSet<FinancFireControl>("FinancFireControl")); }
        }
        public ObjectSet<FireFightingFormation> FireFightingFormation
        {
            get { return _fireFightingFormation  ?? (_fireFightingFormation = CreateObjectSet<FireFightingFormation>("FireFightingFormation")); }
        }
        public ObjectSet<FirefightingSummaryPlan> FirefightingSummaryPlan
        {
            get { return _firefightingSummaryPlan  ?? (_firefightingSummaryPlan = CreateObjectSet<FirefightingSummaryPlan>("FirefightingSummaryPlan")); }
        }
        public ObjectSet<FirePrevention> FirePrevention
        {
            get { return _firePrevention  ?? (_firePrevention = CreateObjectSet<FirePrevention>("FirePrevention")); }
        }
        public ObjectSet<Fires_temp> Fires_temp
        {
            get { return _fires_temp  ?? (_fires_temp = CreateObjectSet<Fires_temp>("Fires_temp")); }
        }
        public ObjectSet<FireSafetyRulesViolation> FireSafetyRulesViolation
        {
            get { return _fireSafetyRulesViolation  ?? (_fireSafetyRulesViolation = CreateObjectSet<FireSafetyRulesViolation>("FireSafetyRulesViolation")); }
        }
        public ObjectSet<GroundFireControl> GroundFireControl
        {
            get { return _groundFireControl  ?? (_groundFireControl = CreateObjectSet<GroundFireControl>("GroundFireControl")); }
        }
        public ObjectSet<LandCategory> LandCategory
        {
            get { return _landCategory  ?? (_landCategory = CreateObjectSet<LandCategory>("LandCategory")); }
        }
        public ObjectSet<Marka> Marka
        {
            get { return _marka  ?? (_marka = CreateObjectSet<Marka>("Marka")); }
        }
        public ObjectSet<MarkaAdmission> MarkaAdmission
        {
            get { return _markaAdmission  ?? (_markaAdmission = CreateObjectSet<MarkaAdmission>("MarkaAdmission")); }
        }
        public ObjectSet<ParachuteProp> ParachuteProp
        {
            get { return _parachuteProp  ?? (_parachuteProp = CreateObjectSet<ParachuteProp>("ParachuteProp")); }
        }
        public ObjectSet<PeopleTechnicResources> PeopleTechnicResources
        {
            get { return _peopleTechnicResources  ?? (_peopleTechnicResources = CreateObjectSet<PeopleTechnicResources>("PeopleTechnicResources")); }
        }
        public ObjectSet<ResourcesAvailability> ResourcesAvailability
        {
            get { return _resourcesAvailability  ?? (_resourcesAvailability = CreateObjectSet<ResourcesAvailability>("ResourcesAvailability")); }
        }
        /// <summary>
        /// The digits and underscores are part of the type, property and set names exactly as
        /// written. The string must keep them unchanged to match the model.
        /// </summary>
        public ObjectSet<table_11_12_2012> table_11_12_2012
        {
            get { return _table_11_12_2012  ?? (_table_11_12_2012 = CreateObjectSet<table_11_12_2012>("table_11_12_2012")); }
        }
        public ObjectSet<table_11_12_2012_Other> table_11_12_2012_Other
        {
            get { return _table_11_12_2012_Other  ?? (_table_11_12_2012_Other = CreateObjectSet<table_11_12_2012_Other>("table_11_12_2012_Other")); }
        }
        public ObjectSet<table_11_2013> table_11_2013
        {
            get { return _table_11_2013  ?? (_table_11_2013 = CreateObjectSet<table_11_2013>("table_11_2013")); }
        }
        public ObjectSet<table_13_2012> table_13_2012
        {
            get { return _table_13_2012  ?? (_table_13_2012 = CreateObjectSet<table_13_2012>("table_13_2012")); }
        }
        public ObjectSet<table_14_2012> table_14_2012
        {
            get { return _table_14_2012  ?? (_table_14_2012 = CreateObjectSet<table_14_2012>("table_14_2012")); }
        }
        public ObjectSet<table_15_2012> table_15_2012
        {
            get { return _table_15_2012  ?? (_table_15_2012 = CreateObjectSet<table_15_2012>("table_15_2012")); }
        }
        public ObjectSet<table_17_2012> table_17_2012
        {
            get { return _table_17_2012  ?? (_table_17_2012 = CreateObjectSet<table_17_2012>("table_17_2012")); }
        }
        public ObjectSet<table_21_2012> table_21_2012
        {
            get { return _table_21_2012  ?? (_table_21_2012 = CreateObjectSet<table_21_2012>("table_21_2012")); }
        }
        public ObjectSet<table_21_2013> table_21_2013
        {
            get { return _table_21_2013  ?? (_table_21_2013 = CreateObjectSet<table_21_2013>("table_21_2013")); }
        }
        public ObjectSet<table_22_2012> table_22_2012
        {
            get { return _table_22_2012  ?? (_table_22_2012 = CreateObjectSet<table_22_2012>("table_22_2012")); }
        }
        public ObjectSet<table_23_2012> table_23_2012
        {
            get { return _table_23_2012  ?? (_table_23_2012 = CreateObjectSet<table_23_2012>("table_23_2012")); }
        }
        public ObjectSet<table_23_2013> table_23_2013
        {
            get { return _table_23_2013  ?? (_table_23_2013 = CreateObjectSet<table_23_2013>("table_23_2013")); }
        }
        public ObjectSet<table_24_2012> table_24_2012
        {
            get { return _table_24_2012  ?? (_table_24_2012 = CreateObjectSet<table_24_2012>("table_24_2012")); }
        }
        public ObjectSet<table_25_2012> table_25_2012
        {
            get { return _table_25_2012  ?? (_table_25_2012 = CreateObjectSet<table_25_2012>("table_25_2012")); }
        }
        public ObjectSet<table_26_2012> table_26_2012
        {
            get { return _table_26_2012  ?? (_table_26_2012 = CreateObjectSet<table_26_2012>("table_26_2012")); }
        }
        public ObjectSet<table_27_2012> table_27_2012
        {
            get { return _table_27_2012  ?? (_table_27_2012 = CreateObjectSet<table_27_2012>("table_27_2012")); }
        }
        public ObjectSet<table_4_2012> table_4_2012
        {
            get { return _table_4_2012  ?? (_table_4_2012 = CreateObjectSet<table_4_2012>("table_4_2012")); }
        }
        public ObjectSet<table_4_2012_Other> table_4_2012_Other
        {
            get { return _table_4_2012_Other  ?? (_table_4_2012_Other = CreateObjectSet<table_4_2012_Other>("table_4_2012_Other")); }
        }
        public ObjectSet<table_5_2012> table_5_2012
        {
            get { return _table_5_2012  ?? (_table_5_2012 = CreateObjectSet<table_5_2012>("table_5_2012")); }
        }
        public ObjectSet<table_5_2012_Other> table_5_2012_Other
        {
            get { return _table_5_2012_Other  ?? (_table_5_2012_Other = CreateObjectSet<table_5_2012_Other>("table_5_2012_Other")); }
        }
        public ObjectSet<table_6_1> table_6_1
        {
            get { return _table_6_1  ?? (_table_6_1 = CreateObjectSet<table_6_1>("table_6_1")); }
        }
        public ObjectSet<table_7_2012> table_7_2012
        {
            get { return _table_7_2012  ?? (_table_7_2012 = CreateObjectSet<table_7_2012>("table_7_2012")); }
        }
        public ObjectSet<table_8_2012> table_8_2012
        {
            get { return _table_8_2012  ?? (_table_8_2012 = CreateObjectSet<table_8_2012>("table_8_2012")); }
        }
        /// <summary>
        /// This set has its own type and set name. Reading it creates a separate ObjectSet from
        /// table_8_2012, with its own cached field.
        /// </summary>
        public ObjectSet<table_8_2012_VsMarks> table_8_2012_VsMarks
        {
            get { return _table_8_2012_VsMarks  ?? (_table_8_2012_VsMarks = CreateObjectSet<table_8_2012_VsMarks>("table_8_2012_VsMarks")); }
        }
        public ObjectSet<table_9_2013> table_9_2013
        {
            get { return _table_9_2013  ?? (_table_9_2013 = CreateObjectSet<table_9_2013>("table_9_2013")); }
        }
        public ObjectSet<DependencePrinadZoneZoneRegion> DependencePrinadZoneZoneRegion
        {
            get { return _dependencePrinadZoneZoneRegion  ?? (_dependencePrinadZoneZoneRegion = CreateObjectSet<DependencePrinadZoneZoneRegion>("DependencePrinadZoneZoneRegion")); }
        }
        public ObjectSet<DependenceSpecialPurposeByCategory> DependenceSpecialPurposeByCategory
        {
            // Adding an entity set to the model also needs a field and property here to be exposed
            // the same way. Until then, callers can still reach it by calling the public
            // CreateObjectSet with its set name, which builds a new uncached set on each call.
            get { return _dependenceSpecialPurposeByCategory  ?? (_dependenceSpecialPurposeByCategory = CreateObjectSet<DependenceSpecialPurposeByCategory>("DependenceSpecialPurposeByCategory")); }
        }

        #endregion
    }
}
