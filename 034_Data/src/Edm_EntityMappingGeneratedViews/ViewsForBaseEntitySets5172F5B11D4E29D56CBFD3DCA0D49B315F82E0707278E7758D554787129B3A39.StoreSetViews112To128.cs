/*
 * Supplies Entity Framework, through the EntityViewContainer base type, with Entity SQL views that
 * describe how each of seventeen store entity sets in YasenModelOldStoreContainer is built from
 * the matching entity set of YasenOldEntities. Each private method returns one pair: the key is
 * the container-qualified store set name and the value is the query text. Every query has the same
 * two layers. An inner SELECT reads each column of the source set and renames it with the entity
 * name as a prefix, and an outer SELECT VALUE passes those renamed columns, in order, to the store
 * type's constructor. No query filters or joins, and the methods share no state.
 */
namespace Edm_EntityMappingGeneratedViews
{
    /// <summary>
    /// The type providing mapping views for ObjectContext 'YasenOldEntities'.
    /// </summary>
    /// <remarks>
    /// This file contains mapping view information in the original edmx file.
    /// Please do not modify this file.
    /// </remarks>
    public sealed partial class ViewsForBaseEntitySets5172F5B11D4E29D56CBFD3DCA0D49B315F82E0707278E7758D554787129B3A39 : System.Data.Mapping.EntityViewContainer
    {
        /// <summary>
        /// Builds the view for the link set between meteostations and meteoscales. The constructor
        /// takes its three arguments by position, so their order must match the property order of
        /// YasenModelOld.Store.MeteostationMeteoscale. For example, a source row with
        /// MeteostationMeteoscaleId 5, MeteoscaleId 2 and MeteostationId 9 yields a store entity
        /// built as (5, 2, 9).
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView112()
        {
            // The key and the FROM clause name the same set in two containers,
            // YasenModelOldStoreContainer and YasenOldEntities; that pairing is what ties each
            // store set to its source, so renaming one side without the other breaks the view.
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.MeteostationMeteoscale", 
               @"
    SELECT VALUE -- Constructing MeteostationMeteoscale
        [YasenModelOld.Store.MeteostationMeteoscale](T1.MeteostationMeteoscale_MeteostationMeteoscaleId, T1.MeteostationMeteoscale_MeteoscaleId, T1.MeteostationMeteoscale_MeteostationId)
    FROM (
        SELECT 
            T.MeteostationMeteoscaleId AS MeteostationMeteoscale_MeteostationMeteoscaleId, 
            T.MeteoscaleId AS MeteostationMeteoscale_MeteoscaleId, 
            T.MeteostationId AS MeteostationMeteoscale_MeteostationId, 
            True AS _from0
        FROM YasenOldEntities.MeteostationMeteoscale AS T
    ) AS T1");
        }
        /// <summary>
        /// Same two-layer shape for the meteostation-territory link set. TerId is passed before
        /// MeteostationId, following the store type's property order. Swapping the two arguments
        /// would put each id into the other's property.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView113()
        {
            // Every row of YasenOldEntities.MeteostationTer yields one store row because the inner
            // query has no WHERE clause. An empty source set gives an empty view, not an error.
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.MeteostationTer", 
               @"
    SELECT VALUE -- Constructing MeteostationTer
        [YasenModelOld.Store.MeteostationTer](T1.MeteostationTer_MeteostationTerId, T1.MeteostationTer_TerId, T1.MeteostationTer_MeteostationId)
    FROM (
        SELECT 
            T.MeteostationTerId AS MeteostationTer_MeteostationTerId, 
            T.TerId AS MeteostationTer_TerId, 
            T.MeteostationId AS MeteostationTer_MeteostationId, 
            True AS _from0
        FROM YasenOldEntities.MeteostationTer AS T
    ) AS T1");
        }
        /// <summary>
        /// The widest of the single-literal views, with fourteen constructor arguments. The outer
        /// argument list and the inner aliases must stay in step. Every T1 name used in the
        /// constructor has to exist as an alias in the inner SELECT, or Entity Framework rejects
        /// the view when it loads it.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView114()
        {
            // Date, the numeric columns and IsForecast are passed straight through with no CAST.
            // Each value reaches the store constructor with the type it has in the source set.
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.Meteo", 
               @"
    SELECT VALUE -- Constructing Meteo
        [YasenModelOld.Store.Meteo](T1.Meteo_MeteoId, T1.Meteo_MeteostationId, T1.Meteo_Date, T1.Meteo_KPPONesterov, T1.Meteo_KPONesterov, T1.Meteo_KPPOPV1, T1.Meteo_KPOPV1, T1.Meteo_KPPOPV2, T1.Meteo_KPOPV2, T1.Meteo_Precipitation, T1.Meteo_Temperature, T1.Meteo_DewPoint, T1.Meteo_WindAvg, T1.Meteo_IsForecast)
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
        FROM YasenOldEntities.Meteo AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the Meteoscale view with seven arguments, in order: the id, DateBegin, DateEnd
        /// and then the four KPO columns. Reordering the inner SELECT is harmless, but reordering
        /// the constructor arguments is not.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView115()
        {
            // Each view string is self-contained. The range names T and T1 and the prefixed
            // aliases are repeated across methods without clashing, because each query is parsed
            // on its own.
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.Meteoscale", 
               @"
    SELECT VALUE -- Constructing Meteoscale
        [YasenModelOld.Store.Meteoscale](T1.Meteoscale_MeteoscaleId, T1.Meteoscale_DateBegin, T1.Meteoscale_DateEnd, T1.Meteoscale_KPO1, T1.Meteoscale_KPO2, T1.Meteoscale_KPO3, T1.Meteoscale_KPO4)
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
        FROM YasenOldEntities.Meteoscale AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the Meteostation view with six arguments: id, Code, Name, Latitude, Longitude and
        /// IsActive.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView116()
        {
            // IsActive is copied as a column, not used as a condition. Rows whose IsActive is
            // false still appear in the store set.
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.Meteostation", 
               @"
    SELECT VALUE -- Constructing Meteostation
        [YasenModelOld.Store.Meteostation](T1.Meteostation_MeteostationId, T1.Meteostation_Code, T1.Meteostation_Name, T1.Meteostation_Latitude, T1.Meteostation_Longitude, T1.Meteostation_IsActive)
    FROM (
        SELECT 
            T.MeteostationId AS Meteostation_MeteostationId, 
            T.Code AS Meteostation_Code, 
            T.Name AS Meteostation_Name, 
            T.Latitude AS Meteostation_Latitude, 
            T.Longitude AS Meteostation_Longitude, 
            T.IsActive AS Meteostation_IsActive, 
            True AS _from0
        FROM YasenOldEntities.Meteostation AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the DataOwnerQuery view with five arguments: its id, EntityType and three
        /// property-name columns numbered 1 to 3, in that order.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView117()
        {
            // The three PropertyNName columns are separate properties. The view does not combine
            // them or check them for null, so a row with only Property1Name set still passes
            // through unchanged.
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.DataOwnerQuery", 
               @"
    SELECT VALUE -- Constructing DataOwnerQuery
        [YasenModelOld.Store.DataOwnerQuery](T1.DataOwnerQuery_DataOwnerQueryId, T1.DataOwnerQuery_EntityType, T1.DataOwnerQuery_Property1Name, T1.DataOwnerQuery_Property2Name, T1.DataOwnerQuery_Property3Name)
    FROM (
        SELECT 
            T.DataOwnerQueryId AS DataOwnerQuery_DataOwnerQueryId, 
            T.EntityType AS DataOwnerQuery_EntityType, 
            T.Property1Name AS DataOwnerQuery_Property1Name, 
            T.Property2Name AS DataOwnerQuery_Property2Name, 
            T.Property3Name AS DataOwnerQuery_Property3Name, 
            True AS _from0
        FROM YasenOldEntities.DataOwnerQuery AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the link view with three arguments: its own id, then DataOwnerQueryValueId, then
        /// AbonentId.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView118()
        {
            // Only DataOwnerQueryAbonent is read. The view does not check that the referenced
            // value or abonent rows exist, so such consistency has to come from the data itself.
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.DataOwnerQueryAbonent", 
               @"
    SELECT VALUE -- Constructing DataOwnerQueryAbonent
        [YasenModelOld.Store.DataOwnerQueryAbonent](T1.DataOwnerQueryAbonent_DataOwnerQueryAbonentId, T1.DataOwnerQueryAbonent_DataOwnerQueryValueId, T1.DataOwnerQueryAbonent_AbonentId)
    FROM (
        SELECT 
            T.DataOwnerQueryAbonentId AS DataOwnerQueryAbonent_DataOwnerQueryAbonentId, 
            T.DataOwnerQueryValueId AS DataOwnerQueryAbonent_DataOwnerQueryValueId, 
            T.AbonentId AS DataOwnerQueryAbonent_AbonentId, 
            True AS _from0
        FROM YasenOldEntities.DataOwnerQueryAbonent AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the DataOwnerQueryValue view with five arguments. DataOwnerQueryId carries the
        /// same column name that the DataOwnerQuery view uses as its id, but the two views are
        /// built independently, with no join between them.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView119()
        {
            // Property1Value, Property2Value and Property3Value keep the same numbering and
            // positions as the name columns in the DataOwnerQuery view, as the third to fifth
            // constructor arguments.
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.DataOwnerQueryValue", 
               @"
    SELECT VALUE -- Constructing DataOwnerQueryValue
        [YasenModelOld.Store.DataOwnerQueryValue](T1.DataOwnerQueryValue_DataOwnerQueryValueId, T1.DataOwnerQueryValue_DataOwnerQueryId, T1.DataOwnerQueryValue_Property1Value, T1.DataOwnerQueryValue_Property2Value, T1.DataOwnerQueryValue_Property3Value)
    FROM (
        SELECT 
            T.DataOwnerQueryValueId AS DataOwnerQueryValue_DataOwnerQueryValueId, 
            T.DataOwnerQueryId AS DataOwnerQueryValue_DataOwnerQueryId, 
            T.Property1Value AS DataOwnerQueryValue_Property1Value, 
            T.Property2Value AS DataOwnerQueryValue_Property2Value, 
            T.Property3Value AS DataOwnerQueryValue_Property3Value, 
            True AS _from0
        FROM YasenOldEntities.DataOwnerQueryValue AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the EmergencyAffect view with eight arguments. The two foreign ids,
        /// EmergencyInfoId and MunicipalDistrictId, sit second and fourth, with EmergencyAffectDate
        /// between them.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView120()
        {
            // DeadCount, InjuredCount and DamagedCount are copied as they are, with no totals or
            // defaults. A null count in the source stays null in the store entity.
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.EmergencyAffect", 
               @"
    SELECT VALUE -- Constructing EmergencyAffect
        [YasenModelOld.Store.EmergencyAffect](T1.EmergencyAffect_EmergencyAffectId, T1.EmergencyAffect_EmergencyInfoId, T1.EmergencyAffect_EmergencyAffectDate, T1.EmergencyAffect_MunicipalDistrictId, T1.EmergencyAffect_DeadCount, T1.EmergencyAffect_InjuredCount, T1.EmergencyAffect_DamagedCount, T1.EmergencyAffect_Description)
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
        FROM YasenOldEntities.EmergencyAffect AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the EmergencyDistrict link view with three arguments: its id, EmergencyInfoId and
        /// MunicipalDistrictId.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView121()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.EmergencyDistrict", 
               @"
    SELECT VALUE -- Constructing EmergencyDistrict
        [YasenModelOld.Store.EmergencyDistrict](T1.EmergencyDistrict_EmergencyDistrictId, T1.EmergencyDistrict_EmergencyInfoId, T1.EmergencyDistrict_MunicipalDistrictId)
    FROM (
        SELECT 
            T.EmergencyDistrictId AS EmergencyDistrict_EmergencyDistrictId, 
            T.EmergencyInfoId AS EmergencyDistrict_EmergencyInfoId, 
            T.MunicipalDistrictId AS EmergencyDistrict_MunicipalDistrictId, 
            True AS _from0
        FROM YasenOldEntities.EmergencyDistrict AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the EmergencyInfo view with ten arguments. The begin and end pairs (BeginDate
        /// with BeginAct, EndDate with EndAct) sit side by side, and DateModify is the last
        /// argument.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView122()
        {
            // EndDate and EndAct are passed through unchanged. The view does not require an end
            // date, so rows without one still appear.
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.EmergencyInfo", 
               @"
    SELECT VALUE -- Constructing EmergencyInfo
        [YasenModelOld.Store.EmergencyInfo](T1.EmergencyInfo_EmergencyInfoId, T1.EmergencyInfo_TerId, T1.EmergencyInfo_EmergencyTypeId, T1.EmergencyInfo_BeginDate, T1.EmergencyInfo_BeginAct, T1.EmergencyInfo_EndDate, T1.EmergencyInfo_EndAct, T1.EmergencyInfo_IsAllTerritory, T1.EmergencyInfo_Description, T1.EmergencyInfo_DateModify)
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
        FROM YasenOldEntities.EmergencyInfo AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the EmergencyType view with five arguments, ending with Year. Year is a property
        /// reached as T.Year, not a date function applied to a value.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView123()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.EmergencyType", 
               @"
    SELECT VALUE -- Constructing EmergencyType
        [YasenModelOld.Store.EmergencyType](T1.EmergencyType_EmergencyTypeId, T1.EmergencyType_Code, T1.EmergencyType_Name, T1.EmergencyType_ShortName, T1.EmergencyType_Year)
    FROM (
        SELECT 
            T.EmergencyTypeId AS EmergencyType_EmergencyTypeId, 
            T.Code AS EmergencyType_Code, 
            T.Name AS EmergencyType_Name, 
            T.ShortName AS EmergencyType_ShortName, 
            T.Year AS EmergencyType_Year, 
            True AS _from0
        FROM YasenOldEntities.EmergencyType AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the AvailabilityAircraft view with four arguments. The Count column is always
        /// read as T.Count and carried under a prefixed alias, never as a bare name.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView124()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.AvailabilityAircraft", 
               @"
    SELECT VALUE -- Constructing AvailabilityAircraft
        [YasenModelOld.Store.AvailabilityAircraft](T1.AvailabilityAircraft_AvailabilityAircraftId, T1.AvailabilityAircraft_AvailabilityResourcesId, T1.AvailabilityAircraft_MarkaId, T1.AvailabilityAircraft_Count)
    FROM (
        SELECT 
            T.AvailabilityAircraftId AS AvailabilityAircraft_AvailabilityAircraftId, 
            T.AvailabilityResourcesId AS AvailabilityAircraft_AvailabilityResourcesId, 
            T.MarkaId AS AvailabilityAircraft_MarkaId, 
            T.Count AS AvailabilityAircraft_Count, 
            True AS _from0
        FROM YasenOldEntities.AvailabilityAircraft AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the AvailabilityPeople view with five arguments. FireFightingFormationId comes
        /// last, after Count, matching the store type's order.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView125()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.AvailabilityPeople", 
               @"
    SELECT VALUE -- Constructing AvailabilityPeople
        [YasenModelOld.Store.AvailabilityPeople](T1.AvailabilityPeople_AvailabilityPeopleId, T1.AvailabilityPeople_AvailabilityResourcesId, T1.AvailabilityPeople_PeopleTypeId, T1.AvailabilityPeople_Count, T1.AvailabilityPeople_FireFightingFormationId)
    FROM (
        SELECT 
            T.AvailabilityPeopleId AS AvailabilityPeople_AvailabilityPeopleId, 
            T.AvailabilityResourcesId AS AvailabilityPeople_AvailabilityResourcesId, 
            T.PeopleTypeId AS AvailabilityPeople_PeopleTypeId, 
            T.Count AS AvailabilityPeople_Count, 
            T.FireFightingFormationId AS AvailabilityPeople_FireFightingFormationId, 
            True AS _from0
        FROM YasenOldEntities.AvailabilityPeople AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the AvailabilityResources view with three arguments: its id, TerId and Date. Its
        /// id is the value that the aircraft, people and technic views carry as
        /// AvailabilityResourcesId.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView126()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.AvailabilityResources", 
               @"
    SELECT VALUE -- Constructing AvailabilityResources
        [YasenModelOld.Store.AvailabilityResources](T1.AvailabilityResources_AvailabilityResourcesId, T1.AvailabilityResources_TerId, T1.AvailabilityResources_Date)
    FROM (
        SELECT 
            T.AvailabilityResourcesId AS AvailabilityResources_AvailabilityResourcesId, 
            T.TerId AS AvailabilityResources_TerId, 
            T.Date AS AvailabilityResources_Date, 
            True AS _from0
        FROM YasenOldEntities.AvailabilityResources AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the AvailabilityTechnic view. It has the same five positions as the people view,
        /// with TechnicTypeId in place of PeopleTypeId, so the fourth argument is still Count and
        /// the fifth FireFightingFormationId.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView127()
        {
            // As in the other views, every row of the source set produces one store row, whatever
            // its Count, including zero.
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.AvailabilityTechnic", 
               @"
    SELECT VALUE -- Constructing AvailabilityTechnic
        [YasenModelOld.Store.AvailabilityTechnic](T1.AvailabilityTechnic_AvailabilityTechnicId, T1.AvailabilityTechnic_AvailabilityResourcesId, T1.AvailabilityTechnic_TechnicTypeId, T1.AvailabilityTechnic_Count, T1.AvailabilityTechnic_FireFightingFormationId)
    FROM (
        SELECT 
            T.AvailabilityTechnicId AS AvailabilityTechnic_AvailabilityTechnicId, 
            T.AvailabilityResourcesId AS AvailabilityTechnic_AvailabilityResourcesId, 
            T.TechnicTypeId AS AvailabilityTechnic_TechnicTypeId, 
            T.Count AS AvailabilityTechnic_Count, 
            T.FireFightingFormationId AS AvailabilityTechnic_FireFightingFormationId, 
            True AS _from0
        FROM YasenOldEntities.AvailabilityTechnic AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the FireLiability view from a chain of Append fragments instead of one literal.
        /// The joined text has the same two-layer shape as the other views. The fragments cut
        /// identifiers at arbitrary points, so they only form valid Entity SQL when joined in
        /// exactly this order.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView128()
        {
            // 4877 is only the initial capacity in characters. If the appended text is longer,
            // StringBuilder grows, so the number affects allocation but never the resulting query.
            System.Text.StringBuilder builder = new System.Text.StringBuilder(4877);
            // This fragment ends with the letter F, and the next begins with ireLiability], which
            // together form [YasenModelOld.Store.FireLiability]. Inserting or dropping a fragment
            // here would corrupt the type name.
            builder.Append(@"
    SELECT VALUE -- Constructing FireLiability
        [YasenModelOld.Store.F");
            // From here the fragments list the constructor arguments. Names such as
            // T1.FireLiability_FirePreventionLiabilityId are split across consecutive Append
            // calls.
            builder.Append(@"ireLiability](T1.FireLiability_FireLiabilityId, T1.FireLiability_FirePreventionL");
            builder.Append(@"iabilityId, T1.FireLiability_RaidCount, T1.FireLiability_ViolationCount, T1.Fire");
            builder.Append(@"Liability_AdminFineTotalCount, T1.FireLiability_AdminFineCitizenCount, T1.FireLi");
            builder.Append(@"ability_AdminFineCitizenCost, T1.FireLiability_AdminFineOfficialCount, T1.FireLi");
            builder.Append(@"ability_AdminFineOfficialCost, T1.FireLiability_AdminFineJuridicCount, T1.FireLi");
            builder.Append(@"ability_AdminFineJuridicCost, T1.FireLiability_AdminFinePart1Count, T1.FireLiabi");
            // This fragment ends with FireLiability_, and the next supplies AdminFinePart2Cost to
            // complete the argument name.
            builder.Append(@"lity_AdminFinePart1Cost, T1.FireLiability_AdminFinePart2Count, T1.FireLiability_");
            builder.Append(@"AdminFinePart2Cost, T1.FireLiability_AdminFinePart3Count, T1.FireLiability_Admin");
            builder.Append(@"FinePart3Cost, T1.FireLiability_AdminFinePart4Count, T1.FireLiability_AdminFineP");
            builder.Append(@"art4Cost, T1.FireLiability_CompetMaterialCount, T1.FireLiability_CompetCrimCaseC");
            builder.Append(@"ount, T1.FireLiability_CompetCrimPart3Count, T1.FireLiability_CompetCrimPart4Cou");
            builder.Append(@"nt, T1.FireLiability_CompetPunishPersonCount, T1.FireLiability_CompetRefusalProc");
            builder.Append(@"eedCount, T1.FireLiability_CompetAppealCount, T1.FireLiability_CompetAppealResul");
            builder.Append(@"tCount, T1.FireLiability_InquiryMaterialCount, T1.FireLiability_InquiryCrimCaseC");
            builder.Append(@"ount, T1.FireLiability_InquiryCrimPart1Count, T1.FireLiability_InquiryCrimPart2C");
            builder.Append(@"ount, T1.FireLiability_InquiryPunishPersonCount, T1.FireLiability_InquiryRefusal");
            builder.Append(@"ProceedCount, T1.FireLiability_InquiryAppealCount, T1.FireLiability_InquiryAppea");
            builder.Append(@"lResultCount, T1.FireLiability_TortActionBroughCost, T1.FireLiability_TortFreeCo");
            builder.Append(@"mpensCost, T1.FireLiability_TortActionCost, T1.FireLiability_TortCourtDenyCost, ");
            // Closes the constructor argument list. Every T1 name listed so far must reappear as
            // an alias in the inner SELECT that the following fragments build, one for one.
            builder.Append(@"T1.FireLiability_TortCourtAwardCost, T1.FireLiability_TortCourtCompensCost)
   ");
            // Opens the inner SELECT. The subquery started by FROM ( stays open until the last
            // fragment.
            builder.Append(@" FROM (
        SELECT 
            T.FireLiabilityId AS FireLiability_FireLia");
            // Joined with the preceding fragment, FireLiability_FireLia plus bilityId gives
            // FireLiability_FireLiabilityId, the alias the first constructor argument reads.
            builder.Append(@"bilityId, 
            T.FirePreventionLiabilityId AS FireLiability_FirePrevent");
            builder.Append(@"ionLiabilityId, 
            T.RaidCount AS FireLiability_RaidCount, 
        ");
            builder.Append(@"    T.ViolationCount AS FireLiability_ViolationCount, 
            T.AdminFineT");
            builder.Append(@"otalCount AS FireLiability_AdminFineTotalCount, 
            T.AdminFineCitizen");
            builder.Append(@"Count AS FireLiability_AdminFineCitizenCount, 
            T.AdminFineCitizenCo");
            builder.Append(@"st AS FireLiability_AdminFineCitizenCost, 
            T.AdminFineOfficialCount");
            builder.Append(@" AS FireLiability_AdminFineOfficialCount, 
            T.AdminFineOfficialCost ");
            builder.Append(@"AS FireLiability_AdminFineOfficialCost, 
            T.AdminFineJuridicCount AS");
            builder.Append(@" FireLiability_AdminFineJuridicCount, 
            T.AdminFineJuridicCost AS Fi");
            builder.Append(@"reLiability_AdminFineJuridicCost, 
            T.AdminFinePart1Count AS FireLia");
            builder.Append(@"bility_AdminFinePart1Count, 
            T.AdminFinePart1Cost AS FireLiability_");
            builder.Append(@"AdminFinePart1Cost, 
            T.AdminFinePart2Count AS FireLiability_AdminFi");
            builder.Append(@"nePart2Count, 
            T.AdminFinePart2Cost AS FireLiability_AdminFinePart2");
            // Here a fragment boundary falls just before a line break instead of inside a name, so
            // the next fragment begins with the newline.
            builder.Append(@"Cost, 
            T.AdminFinePart3Count AS FireLiability_AdminFinePart3Count, ");
            builder.Append(@"
            T.AdminFinePart3Cost AS FireLiability_AdminFinePart3Cost, 
      ");
            builder.Append(@"      T.AdminFinePart4Count AS FireLiability_AdminFinePart4Count, 
            ");
            builder.Append(@"T.AdminFinePart4Cost AS FireLiability_AdminFinePart4Cost, 
            T.Compet");
            builder.Append(@"MaterialCount AS FireLiability_CompetMaterialCount, 
            T.CompetCrimCa");
            builder.Append(@"seCount AS FireLiability_CompetCrimCaseCount, 
            T.CompetCrimPart3Cou");
            builder.Append(@"nt AS FireLiability_CompetCrimPart3Count, 
            T.CompetCrimPart4Count A");
            // Joined with the preceding fragment, the text reads T.CompetCrimPart4Count AS
            // FireLiability_CompetCrimPart4Count. The split falls inside the keyword AS.
            builder.Append(@"S FireLiability_CompetCrimPart4Count, 
            T.CompetPunishPersonCount AS");
            builder.Append(@" FireLiability_CompetPunishPersonCount, 
            T.CompetRefusalProceedCoun");
            builder.Append(@"t AS FireLiability_CompetRefusalProceedCount, 
            T.CompetAppealCount ");
            builder.Append(@"AS FireLiability_CompetAppealCount, 
            T.CompetAppealResultCount AS F");
            builder.Append(@"ireLiability_CompetAppealResultCount, 
            T.InquiryMaterialCount AS Fi");
            builder.Append(@"reLiability_InquiryMaterialCount, 
            T.InquiryCrimCaseCount AS FireLi");
            builder.Append(@"ability_InquiryCrimCaseCount, 
            T.InquiryCrimPart1Count AS FireLiabi");
            builder.Append(@"lity_InquiryCrimPart1Count, 
            T.InquiryCrimPart2Count AS FireLiabili");
            builder.Append(@"ty_InquiryCrimPart2Count, 
            T.InquiryPunishPersonCount AS FireLiabil");
            builder.Append(@"ity_InquiryPunishPersonCount, 
            T.InquiryRefusalProceedCount AS Fire");
            builder.Append(@"Liability_InquiryRefusalProceedCount, 
            T.InquiryAppealCount AS Fire");
            builder.Append(@"Liability_InquiryAppealCount, 
            T.InquiryAppealResultCount AS FireLi");
            // Each inner line follows the pattern T.Column AS FireLiability_Column. The alias is
            // the source name with the prefix, which is how the outer list finds each value.
            builder.Append(@"ability_InquiryAppealResultCount, 
            T.TortActionBroughCost AS FireLi");
            builder.Append(@"ability_TortActionBroughCost, 
            T.TortFreeCompensCost AS FireLiabili");
            builder.Append(@"ty_TortFreeCompensCost, 
            T.TortActionCost AS FireLiability_TortActi");
            builder.Append(@"onCost, 
            T.TortCourtDenyCost AS FireLiability_TortCourtDenyCost, 
");
            builder.Append(@"            T.TortCourtAwardCost AS FireLiability_TortCourtAwardCost, 
        ");
            // The last mapped column, TortCourtCompensCost, matches the last constructor argument.
            // Inner and outer lists end on the same name.
            builder.Append(@"    T.TortCourtCompensCost AS FireLiability_TortCourtCompensCost, 
            ");
            // Adds the constant column, names the source set YasenOldEntities.FireLiability and
            // closes the subquery as T1. Without this fragment the FROM ( opened earlier would be
            // unbalanced and the T1 range would not exist.
            builder.Append(@"True AS _from0
        FROM YasenOldEntities.FireLiability AS T
    ) AS T1");
            // Unlike the other methods, this one builds the query text before the key. The
            // returned pair still has the same layout: the store set name first and the full text,
            // from a single ToString call, second.
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.FireLiability", 
              builder.ToString());
        }
    }
}
