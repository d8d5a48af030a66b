/*
 * Supplies precompiled Entity Framework mapping views for one block of entity sets of the
 * YasenOldEntities container, as private members of a partial EntityViewContainer subclass. Each
 * GetViewNNN method takes no input and returns a fixed pair: the key is the qualified entity set
 * name, and the value is an Entity SQL query over the matching YasenModelOldStoreContainer table.
 * Every query has the same two-level shape. An inner SELECT renames each store column to
 * EntityName_Column under alias T1, and the outer SELECT VALUE passes those columns by position to
 * the YasenModelOld entity type constructor. The methods share no state and can be called in any
 * order, since each call builds a new pair from constant strings.
 */
namespace Edm_EntityMappingGeneratedViews
{
    #region Contexts
    
    /// <summary>
    /// Представления для контекста "Context"
    /// </summary>
    public sealed partial class ViewsForBaseEntitySets5172F5B11D4E29D56CBFD3DCA0D49B315F82E0707278E7758D554787129B3A39 : System.Data.Mapping.EntityViewContainer
    {
        /// <summary>
        /// Builds the view for the IncomingMessageLog set. All twelve store columns are read with
        /// no WHERE clause, so each table row becomes exactly one entity and nothing is filtered or
        /// joined. Constructor arguments are positional and must follow the declared property order
        /// of YasenModelOld.IncomingMessageLog. Adding, removing or reordering a property therefore
        /// means editing the inner alias list and the outer argument list together.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView250()
        {
            // The key must equal the entity set name in the conceptual container. The value is a
            // verbatim string, so its line breaks and the text after "--" (an Entity SQL comment)
            // are part of the query text but do not change its meaning.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.IncomingMessageLog", @"
    SELECT VALUE -- Constructing IncomingMessageLog
        [YasenModelOld.IncomingMessageLog](T1.IncomingMessageLog_IncomingMessageLogId, T1.IncomingMessageLog_TerId, T1.IncomingMessageLog_IncomingMessageTypeId, T1.IncomingMessageLog_Date, T1.IncomingMessageLog_Contact, T1.IncomingMessageLog_Description, T1.IncomingMessageLog_Location, T1.IncomingMessageLog_Measure, T1.IncomingMessageLog_Result, T1.IncomingMessageLog_Receiver, T1.IncomingMessageLog_DateModify, T1.IncomingMessageLog_Number)
    FROM (
        SELECT 
            T.IncomingMessageLogId AS IncomingMessageLog_IncomingMessageLogId, 
            T.TerId AS IncomingMessageLog_TerId, 
            T.IncomingMessageTypeId AS IncomingMessageLog_IncomingMessageTypeId, 
            T.Date AS IncomingMessageLog_Date, 
            T.Contact AS IncomingMessageLog_Contact, 
            T.Description AS IncomingMessageLog_Description, 
            T.Location AS IncomingMessageLog_Location, 
            T.Measure AS IncomingMessageLog_Measure, 
            T.Result AS IncomingMessageLog_Result, 
            T.Receiver AS IncomingMessageLog_Receiver, 
            T.DateModify AS IncomingMessageLog_DateModify, 
            T.Number AS IncomingMessageLog_Number, 
            True AS _from0
        FROM YasenModelOldStoreContainer.IncomingMessageLog AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the IncomingMessageType view with four columns. As a trace, a store row whose
        /// IncomingMessageTypeId is 7 is selected as IncomingMessageType_IncomingMessageTypeId = 7
        /// and passed as the first constructor argument. The resulting entity gets
        /// IncomingMessageTypeId 7, and Name, Code and DateModify fill the second to fourth
        /// arguments the same way.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView251()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.IncomingMessageType", @"
    SELECT VALUE -- Constructing IncomingMessageType
        [YasenModelOld.IncomingMessageType](T1.IncomingMessageType_IncomingMessageTypeId, T1.IncomingMessageType_Name, T1.IncomingMessageType_Code, T1.IncomingMessageType_DateModify)
    FROM (
        SELECT 
            T.IncomingMessageTypeId AS IncomingMessageType_IncomingMessageTypeId, 
            T.Name AS IncomingMessageType_Name, 
            T.Code AS IncomingMessageType_Code, 
            T.DateModify AS IncomingMessageType_DateModify, 
            True AS _from0
        FROM YasenModelOldStoreContainer.IncomingMessageType AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the MeteoHourly view, the widest here at fifteen columns. Temperature and
        /// TemperatureMeasured, like DewPoint and DewPointMeasured, are separate columns mapped one
        /// to one. The query does no arithmetic or conversion, so any difference between them comes
        /// straight from the table. The MeteoHourly_ prefix keeps names unique inside T1, and it
        /// must stay identical between the inner and outer lists or the outer reference no longer
        /// resolves.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView252()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.MeteoHourly", @"
    SELECT VALUE -- Constructing MeteoHourly
        [YasenModelOld.MeteoHourly](T1.MeteoHourly_MeteoHourlyId, T1.MeteoHourly_MeteostationId, T1.MeteoHourly_DateUTC, T1.MeteoHourly_DateLocal, T1.MeteoHourly_Temperature, T1.MeteoHourly_TemperatureMeasured, T1.MeteoHourly_DewPoint, T1.MeteoHourly_DewPointMeasured, T1.MeteoHourly_IsForecast, T1.MeteoHourly_IsPrecipitation, T1.MeteoHourly_IsSmoke, T1.MeteoHourly_Visibility, T1.MeteoHourly_WindDirection, T1.MeteoHourly_WindSpeed, T1.MeteoHourly_WindGust)
    FROM (
        SELECT 
            T.MeteoHourlyId AS MeteoHourly_MeteoHourlyId, 
            T.MeteostationId AS MeteoHourly_MeteostationId, 
            T.DateUTC AS MeteoHourly_DateUTC, 
            T.DateLocal AS MeteoHourly_DateLocal, 
            T.Temperature AS MeteoHourly_Temperature, 
            T.TemperatureMeasured AS MeteoHourly_TemperatureMeasured, 
            T.DewPoint AS MeteoHourly_DewPoint, 
            T.DewPointMeasured AS MeteoHourly_DewPointMeasured, 
            T.IsForecast AS MeteoHourly_IsForecast, 
            T.IsPrecipitation AS MeteoHourly_IsPrecipitation, 
            T.IsSmoke AS MeteoHourly_IsSmoke, 
            T.Visibility AS MeteoHourly_Visibility, 
            T.WindDirection AS MeteoHourly_WindDirection, 
            T.WindSpeed AS MeteoHourly_WindSpeed, 
            T.WindGust AS MeteoHourly_WindGust, 
            True AS _from0
        FROM YasenModelOldStoreContainer.MeteoHourly AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the MeteostationALO view with four columns, including the weight WeightCoefAlo,
        /// which is copied unchanged. AloId and MeteostationId are passed as plain scalar
        /// constructor arguments, and the query builds only the entity itself.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView253()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.MeteostationALO", @"
    SELECT VALUE -- Constructing MeteostationALO
        [YasenModelOld.MeteostationALO](T1.MeteostationALO_MeteostationAloId, T1.MeteostationALO_AloId, T1.MeteostationALO_MeteostationId, T1.MeteostationALO_WeightCoefAlo)
    FROM (
        SELECT 
            T.MeteostationAloId AS MeteostationALO_MeteostationAloId, 
            T.AloId AS MeteostationALO_AloId, 
            T.MeteostationId AS MeteostationALO_MeteostationId, 
            T.WeightCoefAlo AS MeteostationALO_WeightCoefAlo, 
            True AS _from0
        FROM YasenModelOldStoreContainer.MeteostationALO AS T
    ) AS T1");
        }
        /// <summary>
        /// Uses the same shape as the MeteostationALO view, over the MeteostationLeshoz table, with
        /// LeshozId and WeightCoefLeshoz in place of AloId and WeightCoefAlo. The argument order is
        /// key, LeshozId, MeteostationId, then the weight.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView254()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.MeteostationLeshoz", @"
    SELECT VALUE -- Constructing MeteostationLeshoz
        [YasenModelOld.MeteostationLeshoz](T1.MeteostationLeshoz_MeteostationLeshozId, T1.MeteostationLeshoz_LeshozId, T1.MeteostationLeshoz_MeteostationId, T1.MeteostationLeshoz_WeightCoefLeshoz)
    FROM (
        SELECT 
            T.MeteostationLeshozId AS MeteostationLeshoz_MeteostationLeshozId, 
            T.LeshozId AS MeteostationLeshoz_LeshozId, 
            T.MeteostationId AS MeteostationLeshoz_MeteostationId, 
            T.WeightCoefLeshoz AS MeteostationLeshoz_WeightCoefLeshoz, 
            True AS _from0
        FROM YasenModelOldStoreContainer.MeteostationLeshoz AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds a three-column view for MeteostationMeteoscale: its own key, then MeteoscaleId,
        /// then MeteostationId, in that order in both lists.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView255()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.MeteostationMeteoscale", @"
    SELECT VALUE -- Constructing MeteostationMeteoscale
        [YasenModelOld.MeteostationMeteoscale](T1.MeteostationMeteoscale_MeteostationMeteoscaleId, T1.MeteostationMeteoscale_MeteoscaleId, T1.MeteostationMeteoscale_MeteostationId)
    FROM (
        SELECT 
            T.MeteostationMeteoscaleId AS MeteostationMeteoscale_MeteostationMeteoscaleId, 
            T.MeteoscaleId AS MeteostationMeteoscale_MeteoscaleId, 
            T.MeteostationId AS MeteostationMeteoscale_MeteostationId, 
            True AS _from0
        FROM YasenModelOldStoreContainer.MeteostationMeteoscale AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds a three-column view for MeteostationTer, matching the MeteostationMeteoscale
        /// shape with TerId as the second argument.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView256()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.MeteostationTer", @"
    SELECT VALUE -- Constructing MeteostationTer
        [YasenModelOld.MeteostationTer](T1.MeteostationTer_MeteostationTerId, T1.MeteostationTer_TerId, T1.MeteostationTer_MeteostationId)
    FROM (
        SELECT 
            T.MeteostationTerId AS MeteostationTer_MeteostationTerId, 
            T.TerId AS MeteostationTer_TerId, 
            T.MeteostationId AS MeteostationTer_MeteostationId, 
            True AS _from0
        FROM YasenModelOldStoreContainer.MeteostationTer AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the Meteo view with fourteen columns. The KP* columns and the weather values are
        /// read as stored, with no computation. The query has no condition on IsForecast, so
        /// forecast and other rows both appear in this set as separate entities.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView257()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Meteo", @"
    SELECT VALUE -- Constructing Meteo
        [YasenModelOld.Meteo](T1.Meteo_MeteoId, T1.Meteo_MeteostationId, T1.Meteo_Date, T1.Meteo_KPPONesterov, T1.Meteo_KPONesterov, T1.Meteo_KPPOPV1, T1.Meteo_KPOPV1, T1.Meteo_KPPOPV2, T1.Meteo_KPOPV2, T1.Meteo_Precipitation, T1.Meteo_Temperature, T1.Meteo_DewPoint, T1.Meteo_WindAvg, T1.Meteo_IsForecast)
    FROM (
        SELECT 
            T.MeteoId AS Meteo_MeteoId, 
            T.MeteostationId AS Meteo_MeteostationId, 
            T.Date AS Meteo_Date, 
            T.KPPONesterov AS Meteo_KPPONesterov, 
            T.KPONesterov AS Meteo_KPONesterov, 
            T.KPPOPV1 AS Meteo_KPPOPV1, 
            T.KPOPV1 AS Meteo_KPOPV1, 
            T.KPPOPV2 AS Meteo_KPPOPV2, 
            T.KPOPV2 AS Meteo_KPOPV2, 
            T.Precipitation AS Meteo_Precipitation, 
            T.Temperature AS Meteo_Temperature, 
            T.DewPoint AS Meteo_DewPoint, 
            T.WindAvg AS Meteo_WindAvg, 
            T.IsForecast AS Meteo_IsForecast, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Meteo AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the Meteoscale view from seven arguments in declared order: the key, DateBegin,
        /// DateEnd and the four KPO columns. The two dates are copied as independent columns, and
        /// nothing in the query compares DateBegin with DateEnd.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView258()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Meteoscale", @"
    SELECT VALUE -- Constructing Meteoscale
        [YasenModelOld.Meteoscale](T1.Meteoscale_MeteoscaleId, T1.Meteoscale_DateBegin, T1.Meteoscale_DateEnd, T1.Meteoscale_KPO1, T1.Meteoscale_KPO2, T1.Meteoscale_KPO3, T1.Meteoscale_KPO4)
    FROM (
        SELECT 
            T.MeteoscaleId AS Meteoscale_MeteoscaleId, 
            T.DateBegin AS Meteoscale_DateBegin, 
            T.DateEnd AS Meteoscale_DateEnd, 
            T.KPO1 AS Meteoscale_KPO1, 
            T.KPO2 AS Meteoscale_KPO2, 
            T.KPO3 AS Meteoscale_KPO3, 
            T.KPO4 AS Meteoscale_KPO4, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Meteoscale AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the Meteostation view with six columns, among them Latitude, Longitude and
        /// IsActive. Rows with any IsActive value are included, since the query has no condition on
        /// it.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView259()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Meteostation", @"
    SELECT VALUE -- Constructing Meteostation
        [YasenModelOld.Meteostation](T1.Meteostation_MeteostationId, T1.Meteostation_Code, T1.Meteostation_Name, T1.Meteostation_Latitude, T1.Meteostation_Longitude, T1.Meteostation_IsActive)
    FROM (
        SELECT 
            T.MeteostationId AS Meteostation_MeteostationId, 
            T.Code AS Meteostation_Code, 
            T.Name AS Meteostation_Name, 
            T.Latitude AS Meteostation_Latitude, 
            T.Longitude AS Meteostation_Longitude, 
            T.IsActive AS Meteostation_IsActive, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Meteostation AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the DataOwnerQuery view: the key, EntityType and three Property*Name columns,
        /// passed in that order as five constructor arguments.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView260()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.DataOwnerQuery", @"
    SELECT VALUE -- Constructing DataOwnerQuery
        [YasenModelOld.DataOwnerQuery](T1.DataOwnerQuery_DataOwnerQueryId, T1.DataOwnerQuery_EntityType, T1.DataOwnerQuery_Property1Name, T1.DataOwnerQuery_Property2Name, T1.DataOwnerQuery_Property3Name)
    FROM (
        SELECT 
            T.DataOwnerQueryId AS DataOwnerQuery_DataOwnerQueryId, 
            T.EntityType AS DataOwnerQuery_EntityType, 
            T.Property1Name AS DataOwnerQuery_Property1Name, 
            T.Property2Name AS DataOwnerQuery_Property2Name, 
            T.Property3Name AS DataOwnerQuery_Property3Name, 
            True AS _from0
        FROM YasenModelOldStoreContainer.DataOwnerQuery AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the DataOwnerQueryAbonent view from three columns: its key, then
        /// DataOwnerQueryValueId, then AbonentId.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView261()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.DataOwnerQueryAbonent", @"
    SELECT VALUE -- Constructing DataOwnerQueryAbonent
        [YasenModelOld.DataOwnerQueryAbonent](T1.DataOwnerQueryAbonent_DataOwnerQueryAbonentId, T1.DataOwnerQueryAbonent_DataOwnerQueryValueId, T1.DataOwnerQueryAbonent_AbonentId)
    FROM (
        SELECT 
            T.DataOwnerQueryAbonentId AS DataOwnerQueryAbonent_DataOwnerQueryAbonentId, 
            T.DataOwnerQueryValueId AS DataOwnerQueryAbonent_DataOwnerQueryValueId, 
            T.AbonentId AS DataOwnerQueryAbonent_AbonentId, 
            True AS _from0
        FROM YasenModelOldStoreContainer.DataOwnerQueryAbonent AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the DataOwnerQueryValue view with five columns. Property1Value to Property3Value
        /// sit in positions three to five, the same positions the Property*Name columns hold in the
        /// DataOwnerQuery view.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView262()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.DataOwnerQueryValue", @"
    SELECT VALUE -- Constructing DataOwnerQueryValue
        [YasenModelOld.DataOwnerQueryValue](T1.DataOwnerQueryValue_DataOwnerQueryValueId, T1.DataOwnerQueryValue_DataOwnerQueryId, T1.DataOwnerQueryValue_Property1Value, T1.DataOwnerQueryValue_Property2Value, T1.DataOwnerQueryValue_Property3Value)
    FROM (
        SELECT 
            T.DataOwnerQueryValueId AS DataOwnerQueryValue_DataOwnerQueryValueId, 
            T.DataOwnerQueryId AS DataOwnerQueryValue_DataOwnerQueryId, 
            T.Property1Value AS DataOwnerQueryValue_Property1Value, 
            T.Property2Value AS DataOwnerQueryValue_Property2Value, 
            T.Property3Value AS DataOwnerQueryValue_Property3Value, 
            True AS _from0
        FROM YasenModelOldStoreContainer.DataOwnerQueryValue AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the EmergencyAffect view with eight columns: the key, EmergencyInfoId,
        /// EmergencyAffectDate, MunicipalDistrictId, the three count columns and Description. The
        /// counts are copied as stored, and the view neither sums nor checks them.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView263()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.EmergencyAffect", @"
    SELECT VALUE -- Constructing EmergencyAffect
        [YasenModelOld.EmergencyAffect](T1.EmergencyAffect_EmergencyAffectId, T1.EmergencyAffect_EmergencyInfoId, T1.EmergencyAffect_EmergencyAffectDate, T1.EmergencyAffect_MunicipalDistrictId, T1.EmergencyAffect_DeadCount, T1.EmergencyAffect_InjuredCount, T1.EmergencyAffect_DamagedCount, T1.EmergencyAffect_Description)
    FROM (
        SELECT 
            T.EmergencyAffectId AS EmergencyAffect_EmergencyAffectId, 
            T.EmergencyInfoId AS EmergencyAffect_EmergencyInfoId, 
            T.EmergencyAffectDate AS EmergencyAffect_EmergencyAffectDate, 
            T.MunicipalDistrictId AS EmergencyAffect_MunicipalDistrictId, 
            T.DeadCount AS EmergencyAffect_DeadCount, 
            T.InjuredCount AS EmergencyAffect_InjuredCount, 
            T.DamagedCount AS EmergencyAffect_DamagedCount, 
            T.Description AS EmergencyAffect_Description, 
            True AS _from0
        FROM YasenModelOldStoreContainer.EmergencyAffect AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the EmergencyDistrict view from three columns: the key, EmergencyInfoId and
        /// MunicipalDistrictId.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView264()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.EmergencyDistrict", @"
    SELECT VALUE -- Constructing EmergencyDistrict
        [YasenModelOld.EmergencyDistrict](T1.EmergencyDistrict_EmergencyDistrictId, T1.EmergencyDistrict_EmergencyInfoId, T1.EmergencyDistrict_MunicipalDistrictId)
    FROM (
        SELECT 
            T.EmergencyDistrictId AS EmergencyDistrict_EmergencyDistrictId, 
            T.EmergencyInfoId AS EmergencyDistrict_EmergencyInfoId, 
            T.MunicipalDistrictId AS EmergencyDistrict_MunicipalDistrictId, 
            True AS _from0
        FROM YasenModelOldStoreContainer.EmergencyDistrict AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the EmergencyInfo view with ten columns. BeginDate and BeginAct, and EndDate and
        /// EndAct, are copied independently, and IsAllTerritory is passed as a plain value next to
        /// TerId. Rows are returned whatever EndDate holds, because the query has no condition.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView265()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.EmergencyInfo", @"
    SELECT VALUE -- Constructing EmergencyInfo
        [YasenModelOld.EmergencyInfo](T1.EmergencyInfo_EmergencyInfoId, T1.EmergencyInfo_TerId, T1.EmergencyInfo_EmergencyTypeId, T1.EmergencyInfo_BeginDate, T1.EmergencyInfo_BeginAct, T1.EmergencyInfo_EndDate, T1.EmergencyInfo_EndAct, T1.EmergencyInfo_IsAllTerritory, T1.EmergencyInfo_Description, T1.EmergencyInfo_DateModify)
    FROM (
        SELECT 
            T.EmergencyInfoId AS EmergencyInfo_EmergencyInfoId, 
            T.TerId AS EmergencyInfo_TerId, 
            T.EmergencyTypeId AS EmergencyInfo_EmergencyTypeId, 
            T.BeginDate AS EmergencyInfo_BeginDate, 
            T.BeginAct AS EmergencyInfo_BeginAct, 
            T.EndDate AS EmergencyInfo_EndDate, 
            T.EndAct AS EmergencyInfo_EndAct, 
            T.IsAllTerritory AS EmergencyInfo_IsAllTerritory, 
            T.Description AS EmergencyInfo_Description, 
            T.DateModify AS EmergencyInfo_DateModify, 
            True AS _from0
        FROM YasenModelOldStoreContainer.EmergencyInfo AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the EmergencyType view with five columns. For example, the third store column,
        /// Name, becomes EmergencyType_Name and then the third constructor argument. The order key,
        /// Code, Name, ShortName, Year must therefore match the type's properties.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView266()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.EmergencyType", @"
    SELECT VALUE -- Constructing EmergencyType
        [YasenModelOld.EmergencyType](T1.EmergencyType_EmergencyTypeId, T1.EmergencyType_Code, T1.EmergencyType_Name, T1.EmergencyType_ShortName, T1.EmergencyType_Year)
    FROM (
        SELECT 
            T.EmergencyTypeId AS EmergencyType_EmergencyTypeId, 
            T.Code AS EmergencyType_Code, 
            T.Name AS EmergencyType_Name, 
            T.ShortName AS EmergencyType_ShortName, 
            T.Year AS EmergencyType_Year, 
            True AS _from0
        FROM YasenModelOldStoreContainer.EmergencyType AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the AvailabilityAircraft view: the key, AvailabilityResourcesId, MarkaId and
        /// Count. Count is reached through the T alias as T.Count, so it is read as a member of the
        /// row rather than called as a function.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView267()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.AvailabilityAircraft", @"
    SELECT VALUE -- Constructing AvailabilityAircraft
        [YasenModelOld.AvailabilityAircraft](T1.AvailabilityAircraft_AvailabilityAircraftId, T1.AvailabilityAircraft_AvailabilityResourcesId, T1.AvailabilityAircraft_MarkaId, T1.AvailabilityAircraft_Count)
    FROM (
        SELECT 
            T.AvailabilityAircraftId AS AvailabilityAircraft_AvailabilityAircraftId, 
            T.AvailabilityResourcesId AS AvailabilityAircraft_AvailabilityResourcesId, 
            T.MarkaId AS AvailabilityAircraft_MarkaId, 
            T.Count AS AvailabilityAircraft_Count, 
            True AS _from0
        FROM YasenModelOldStoreContainer.AvailabilityAircraft AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the AvailabilityPeople view with five columns. FireFightingFormationId comes last
        /// in both lists and is copied as stored.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView268()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.AvailabilityPeople", @"
    SELECT VALUE -- Constructing AvailabilityPeople
        [YasenModelOld.AvailabilityPeople](T1.AvailabilityPeople_AvailabilityPeopleId, T1.AvailabilityPeople_AvailabilityResourcesId, T1.AvailabilityPeople_PeopleTypeId, T1.AvailabilityPeople_Count, T1.AvailabilityPeople_FireFightingFormationId)
    FROM (
        SELECT 
            T.AvailabilityPeopleId AS AvailabilityPeople_AvailabilityPeopleId, 
            T.AvailabilityResourcesId AS AvailabilityPeople_AvailabilityResourcesId, 
            T.PeopleTypeId AS AvailabilityPeople_PeopleTypeId, 
            T.Count AS AvailabilityPeople_Count, 
            T.FireFightingFormationId AS AvailabilityPeople_FireFightingFormationId, 
            True AS _from0
        FROM YasenModelOldStoreContainer.AvailabilityPeople AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the AvailabilityResources view from three columns: the key, TerId and Date. The
        /// aircraft, people and technic views each carry a column named AvailabilityResourcesId,
        /// but none of these queries joins to another.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView269()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.AvailabilityResources", @"
    SELECT VALUE -- Constructing AvailabilityResources
        [YasenModelOld.AvailabilityResources](T1.AvailabilityResources_AvailabilityResourcesId, T1.AvailabilityResources_TerId, T1.AvailabilityResources_Date)
    FROM (
        SELECT 
            T.AvailabilityResourcesId AS AvailabilityResources_AvailabilityResourcesId, 
            T.TerId AS AvailabilityResources_TerId, 
            T.Date AS AvailabilityResources_Date, 
            True AS _from0
        FROM YasenModelOldStoreContainer.AvailabilityResources AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the AvailabilityTechnic view, the last in this block. It has the same five-column
        /// shape as AvailabilityPeople, with TechnicTypeId in the third position instead of
        /// PeopleTypeId.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView270()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.AvailabilityTechnic", @"
    SELECT VALUE -- Constructing AvailabilityTechnic
        [YasenModelOld.AvailabilityTechnic](T1.AvailabilityTechnic_AvailabilityTechnicId, T1.AvailabilityTechnic_AvailabilityResourcesId, T1.AvailabilityTechnic_TechnicTypeId, T1.AvailabilityTechnic_Count, T1.AvailabilityTechnic_FireFightingFormationId)
    FROM (
        SELECT 
            T.AvailabilityTechnicId AS AvailabilityTechnic_AvailabilityTechnicId, 
            T.AvailabilityResourcesId AS AvailabilityTechnic_AvailabilityResourcesId, 
            T.TechnicTypeId AS AvailabilityTechnic_TechnicTypeId, 
            T.Count AS AvailabilityTechnic_Count, 
            T.FireFightingFormationId AS AvailabilityTechnic_FireFightingFormationId, 
            True AS _from0
        FROM YasenModelOldStoreContainer.AvailabilityTechnic AS T
    ) AS T1");
        }
    }
    #endregion
}
