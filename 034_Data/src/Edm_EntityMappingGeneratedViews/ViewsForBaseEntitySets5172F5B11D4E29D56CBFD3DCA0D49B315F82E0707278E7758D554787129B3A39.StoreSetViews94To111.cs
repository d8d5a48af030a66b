/*
 * Supplies Entity Framework with pre-generated mapping views for eighteen store entity sets, one
 * per method. Each method returns a pair. The key names a set in YasenModelOldStoreContainer. The
 * value is an Entity SQL query that rebuilds every row of that store set from the matching
 * YasenOldEntities entity set, with no filter. The methods share no state, need no call order and
 * build their strings afresh on each call. Most return one verbatim literal, while the ISDMFire
 * and Dinamika views are assembled from fixed text chunks in a StringBuilder.
 */
namespace Edm_EntityMappingGeneratedViews
{
    public sealed partial class ViewsForBaseEntitySets5172F5B11D4E29D56CBFD3DCA0D49B315F82E0707278E7758D554787129B3A39 : System.Data.Mapping.EntityViewContainer
    {
        /// <summary>
        /// Builds the AnalyticRate view. The inner SELECT copies each of the 14 AnalyticRate
        /// columns under an alias of the form AnalyticRate_Column. The outer SELECT VALUE passes
        /// those aliases, in the same order, to the store type constructor. Constructor arguments
        /// are positional, so the order of the aliases, not their names, decides which store
        /// property each value fills.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView94()
        {
            // The key and the query belong together: the key names the store set this view
            // defines, and the query must construct that set's store type,
            // YasenModelOld.Store.AnalyticRate here. The verbatim literal opens with a line break,
            // so the Entity SQL text starts on a fresh line, the same layout the StringBuilder
            // views produce with their leading \r\n.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.AnalyticRate", @"
    SELECT VALUE -- Constructing AnalyticRate
        [YasenModelOld.Store.AnalyticRate](T1.AnalyticRate_AnalyticRateId, T1.AnalyticRate_TerId, T1.AnalyticRate_Date, T1.AnalyticRate_ActiveFire, T1.AnalyticRate_FoundThisDayFire, T1.AnalyticRate_LokFire, T1.AnalyticRate_LikvFire, T1.AnalyticRate_LikvPrevDateFire, T1.AnalyticRate_BigFire, T1.AnalyticRate_FoundSquare, T1.AnalyticRate_PokSquare, T1.AnalyticRate_NepokSquare, T1.AnalyticRate_VerhSquare, T1.AnalyticRate_NelesSquare)
    FROM (
        SELECT 
            T.AnalyticRateId AS AnalyticRate_AnalyticRateId, 
            T.TerId AS AnalyticRate_TerId, 
            T.Date AS AnalyticRate_Date, 
            T.ActiveFire AS AnalyticRate_ActiveFire, 
            T.FoundThisDayFire AS AnalyticRate_FoundThisDayFire, 
            T.LokFire AS AnalyticRate_LokFire, 
            T.LikvFire AS AnalyticRate_LikvFire, 
            T.LikvPrevDateFire AS AnalyticRate_LikvPrevDateFire, 
            T.BigFire AS AnalyticRate_BigFire, 
            T.FoundSquare AS AnalyticRate_FoundSquare, 
            T.PokSquare AS AnalyticRate_PokSquare, 
            T.NepokSquare AS AnalyticRate_NepokSquare, 
            T.VerhSquare AS AnalyticRate_VerhSquare, 
            T.NelesSquare AS AnalyticRate_NelesSquare, 
            True AS _from0
        FROM YasenOldEntities.AnalyticRate AS T
    ) AS T1");
        }

        /// <summary>
        /// Same shape as the AnalyticRate view, with eight columns and one rename. The store
        /// property TerId is filled from the conceptual TerGuid column: T.TerGuid is aliased
        /// PeopleType_TerId, and that alias is the eighth and last constructor argument.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView95()
        {
            // If TerGuid is renamed or removed in the conceptual model, this query has to follow.
            // Otherwise it names a member that no longer exists and the view can no longer be
            // built.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.PeopleType", @"
    SELECT VALUE -- Constructing PeopleType
        [YasenModelOld.Store.PeopleType](T1.PeopleType_PeopleTypeId, T1.PeopleType_TipCode, T1.PeopleType_Name, T1.PeopleType_ShortName, T1.PeopleType_Year, T1.PeopleType_IsActive, T1.PeopleType_DateModify, T1.PeopleType_TerId)
    FROM (
        SELECT 
            T.PeopleTypeId AS PeopleType_PeopleTypeId, 
            T.TipCode AS PeopleType_TipCode, 
            T.Name AS PeopleType_Name, 
            T.ShortName AS PeopleType_ShortName, 
            T.Year AS PeopleType_Year, 
            T.IsActive AS PeopleType_IsActive, 
            T.DateModify AS PeopleType_DateModify, 
            T.TerGuid AS PeopleType_TerId, 
            True AS _from0
        FROM YasenOldEntities.PeopleType AS T
    ) AS T1");
        }

        /// <summary>
        /// Mirrors the PeopleType view column for column, except that the code column is SrCode
        /// instead of TipCode. Here too the store TerId is read from TerGuid, as the eighth of
        /// eight constructor arguments.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView96()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.TechnicType", @"
    SELECT VALUE -- Constructing TechnicType
        [YasenModelOld.Store.TechnicType](T1.TechnicType_TechnicTypeId, T1.TechnicType_SrCode, T1.TechnicType_Name, T1.TechnicType_ShortName, T1.TechnicType_Year, T1.TechnicType_IsActive, T1.TechnicType_DateModify, T1.TechnicType_TerId)
    FROM (
        SELECT 
            T.TechnicTypeId AS TechnicType_TechnicTypeId, 
            T.SrCode AS TechnicType_SrCode, 
            T.Name AS TechnicType_Name, 
            T.ShortName AS TechnicType_ShortName, 
            T.Year AS TechnicType_Year, 
            T.IsActive AS TechnicType_IsActive, 
            T.DateModify AS TechnicType_DateModify, 
            T.TerGuid AS TechnicType_TerId, 
            True AS _from0
        FROM YasenOldEntities.TechnicType AS T
    ) AS T1");
        }

        /// <summary>
        /// Maps eight TklProject columns one to one with no renames. Id is the first constructor
        /// argument and InspectMethod the last, matching their positions in the inner projection.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView97()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.TklProject", @"
    SELECT VALUE -- Constructing TklProject
        [YasenModelOld.Store.TklProject](T1.TklProject_Id, T1.TklProject_ModifyDate, T1.TklProject_ExecuteDate, T1.TklProject_Transport, T1.TklProject_City, T1.TklProject_Comment, T1.TklProject_TerId, T1.TklProject_InspectMethod)
    FROM (
        SELECT 
            T.Id AS TklProject_Id, 
            T.ModifyDate AS TklProject_ModifyDate, 
            T.ExecuteDate AS TklProject_ExecuteDate, 
            T.Transport AS TklProject_Transport, 
            T.City AS TklProject_City, 
            T.Comment AS TklProject_Comment, 
            T.TerId AS TklProject_TerId, 
            T.InspectMethod AS TklProject_InspectMethod, 
            True AS _from0
        FROM YasenOldEntities.TklProject AS T
    ) AS T1");
        }

        /// <summary>
        /// The Ter view carries two irregular aliases. The conceptual column ter1 is aliased
        /// Ter_ter, so its value becomes the first constructor argument and fills the store
        /// property ter. The column name_ter contains an underscore, so it is aliased in the
        /// bracketed dotted form [Ter.name_ter] and quoted the same way in the outer list.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView98()
        {
            // The brackets make Ter.name_ter one identifier. Written as T1.Ter.name_ter without
            // them, it would be parsed as two member accesses instead of one alias.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.Ter", @"
    SELECT VALUE -- Constructing Ter
        [YasenModelOld.Store.Ter](T1.Ter_ter, T1.[Ter.name_ter], T1.Ter_act, T1.Ter_TerId, T1.Ter_Year, T1.Ter_OkrugId, T1.Ter_ForestFondSquare, T1.Ter_FireDangerousPeriodBegin, T1.Ter_FireDangerousPeriodEnd, T1.Ter_DateModify, T1.Ter_Oktmo)
    FROM (
        SELECT 
            T.ter1 AS Ter_ter, 
            T.name_ter AS [Ter.name_ter], 
            T.act AS Ter_act, 
            T.TerId AS Ter_TerId, 
            T.Year AS Ter_Year, 
            T.OkrugId AS Ter_OkrugId, 
            T.ForestFondSquare AS Ter_ForestFondSquare, 
            T.FireDangerousPeriodBegin AS Ter_FireDangerousPeriodBegin, 
            T.FireDangerousPeriodEnd AS Ter_FireDangerousPeriodEnd, 
            T.DateModify AS Ter_DateModify, 
            T.Oktmo AS Ter_Oktmo, 
            True AS _from0
        FROM YasenOldEntities.Ter AS T
    ) AS T1");
        }

        /// <summary>
        /// Eight Okrug columns pass through with their names unchanged. Lower-case names such as
        /// cod, sokr, year and nSort keep their spelling in both the alias and the constructor
        /// argument, and OkrugId sits seventh in both lists.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView99()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.Okrug", @"
    SELECT VALUE -- Constructing Okrug
        [YasenModelOld.Store.Okrug](T1.Okrug_cod, T1.Okrug_name, T1.Okrug_sokr, T1.Okrug_act, T1.Okrug_year, T1.Okrug_nSort, T1.Okrug_OkrugId, T1.Okrug_DateModify)
    FROM (
        SELECT 
            T.cod AS Okrug_cod, 
            T.name AS Okrug_name, 
            T.sokr AS Okrug_sokr, 
            T.act AS Okrug_act, 
            T.year AS Okrug_year, 
            T.nSort AS Okrug_nSort, 
            T.OkrugId AS Okrug_OkrugId, 
            T.DateModify AS Okrug_DateModify, 
            True AS _from0
        FROM YasenOldEntities.Okrug AS T
    ) AS T1");
        }

        /// <summary>
        /// Builds the ISDMFire view, with 34 constructor arguments, in the same query shape as the
        /// literal views. The text is appended in fixed-size chunks to a StringBuilder rather than
        /// written as one literal. The chunks cut through identifiers, brackets and line breaks, so
        /// the query is correct only as their exact concatenation; any edit has to be checked
        /// across chunk borders.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView100()
        {
            // Presets the capacity to 2793 characters so the appends need not reallocate while the
            // text fits. Exceeding the capacity only makes the builder grow, never truncates, so
            // the number affects allocation and not the resulting query.
            System.Text.StringBuilder builder = new System.Text.StringBuilder(2793);
            // The \r\n escapes reproduce the line breaks and indentation that the verbatim-literal
            // views carry. This chunk ends mid-word with ISDMFi and the next begins with re];
            // together they give [YasenModelOld.Store.ISDMFire].
            builder.Append("\r\n    SELECT VALUE -- Constructing ISDMFire\r\n        [YasenModelOld.Store.ISDMFi");
            builder.Append("re](T1.ISDMFire_id, T1.ISDMFire_cNumber, T1.ISDMFire_fShirota, T1.ISDMFire_fDolg");
            // cCod_lx and kod_LV_unikalniy contain underscores and so use bracketed dotted
            // aliases. The following argument is split across the border: this chunk ends with T
            // and the next begins with 1., forming T1.ISDMFire_iAzimuth.
            builder.Append("ota, T1.ISDMFire_cCity, T1.[ISDMFire.cCod_lx], T1.[ISDMFire.kod_LV_unikalniy], T");
            builder.Append("1.ISDMFire_iAzimuth, T1.ISDMFire_fUdalen, T1.ISDMFire_FirstFixDate, T1.ISDMFire_");
            builder.Append("LastFixDate, T1.ISDMFire_FixArea, T1.ISDMFire_cCodState, T1.ISDMFire_cCodStateOn");
            builder.Append("Date, T1.ISDMFire_bStateOnDateName, T1.ISDMFire_LiqDate, T1.ISDMFire_AreaAll, T1");
            // [ISDMFire.pol at the end of this chunk and y_wkb] at the start of the next form the
            // single alias [ISDMFire.poly_wkb]. Renaming that column means editing both halves.
            builder.Append(".ISDMFire_AreaPokr, T1.ISDMFire_cComment, T1.ISDMFire_uniqISDM, T1.[ISDMFire.pol");
            builder.Append("y_wkb], T1.ISDMFire_areaTotal, T1.ISDMFire_areaLesTotal, T1.ISDMFire_areaLesFond");
            builder.Append("Total, T1.ISDMFire_areaLesFondLesTotal, T1.ISDMFire_areaLesFond, T1.ISDMFire_are");
            builder.Append("aLesFondLes, T1.ISDMFire_ISDMFireZonaId, T1.ISDMFire_ISDMFireExclusionReasonId, ");
            builder.Append("T1.ISDMFire_LeshozPartName, T1.ISDMFire_UchLeshozName, T1.ISDMFire_Kvartal, T1.I");
            // The argument list closes here and the inner projection begins. From here on, each
            // line pairs a conceptual column T.x with the alias the constructor list above reads,
            // in the same order, from id down to LeshozId.
            builder.Append("SDMFire_TerId, T1.ISDMFire_LeshozId)\r\n    FROM (\r\n        SELECT \r\n            T");
            builder.Append(".id AS ISDMFire_id, \r\n            T.cNumber AS ISDMFire_cNumber, \r\n            T");
            builder.Append(".fShirota AS ISDMFire_fShirota, \r\n            T.fDolgota AS ISDMFire_fDolgota, \r");
            builder.Append("\n            T.cCity AS ISDMFire_cCity, \r\n            T.cCod_lx AS [ISDMFire.cCo");
            builder.Append("d_lx], \r\n            T.kod_LV_unikalniy AS [ISDMFire.kod_LV_unikalniy], \r\n      ");
            builder.Append("      T.iAzimuth AS ISDMFire_iAzimuth, \r\n            T.fUdalen AS ISDMFire_fUdal");
            builder.Append("en, \r\n            T.FirstFixDate AS ISDMFire_FirstFixDate, \r\n            T.LastF");
            builder.Append("ixDate AS ISDMFire_LastFixDate, \r\n            T.FixArea AS ISDMFire_FixArea, \r\n ");
            builder.Append("           T.cCodState AS ISDMFire_cCodState, \r\n            T.cCodStateOnDate AS");
            builder.Append(" ISDMFire_cCodStateOnDate, \r\n            T.bStateOnDateName AS ISDMFire_bStateOn");
            builder.Append("DateName, \r\n            T.LiqDate AS ISDMFire_LiqDate, \r\n            T.AreaAll A");
            builder.Append("S ISDMFire_AreaAll, \r\n            T.AreaPokr AS ISDMFire_AreaPokr, \r\n           ");
            builder.Append(" T.cComment AS ISDMFire_cComment, \r\n            T.uniqISDM AS ISDMFire_uniqISDM,");
            // poly_wkb is projected under the same bracketed alias the outer list uses. A mismatch
            // between the two spellings would leave the constructor argument referring to a column
            // the inner SELECT does not produce.
            builder.Append(" \r\n            T.poly_wkb AS [ISDMFire.poly_wkb], \r\n            T.areaTotal AS I");
            builder.Append("SDMFire_areaTotal, \r\n            T.areaLesTotal AS ISDMFire_areaLesTotal, \r\n    ");
            builder.Append("        T.areaLesFondTotal AS ISDMFire_areaLesFondTotal, \r\n            T.areaLes");
            builder.Append("FondLesTotal AS ISDMFire_areaLesFondLesTotal, \r\n            T.areaLesFond AS ISD");
            builder.Append("MFire_areaLesFond, \r\n            T.areaLesFondLes AS ISDMFire_areaLesFondLes, \r\n");
            builder.Append("            T.ISDMFireZonaId AS ISDMFire_ISDMFireZonaId, \r\n            T.ISDMFir");
            builder.Append("eExclusionReasonId AS ISDMFire_ISDMFireExclusionReasonId, \r\n            T.Leshoz");
            builder.Append("PartName AS ISDMFire_LeshozPartName, \r\n            T.UchLeshozName AS ISDMFire_U");
            builder.Append("chLeshozName, \r\n            T.Kvartal AS ISDMFire_Kvartal, \r\n            T.TerId");
            builder.Append(" AS ISDMFire_TerId, \r\n            T.LeshozId AS ISDMFire_LeshozId, \r\n           ");
            // Ends the projection with the constant _from0 column, reads from the conceptual set
            // YasenOldEntities.ISDMFire as T, and names the whole subquery T1 for the outer
            // SELECT.
            builder.Append(" True AS _from0\r\n        FROM YasenOldEntities.ISDMFire AS T\r\n    ) AS T1");
            // ToString runs only after the last chunk is appended, so the pair always receives the
            // complete query text under the ISDMFire key.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.ISDMFire", builder.ToString());
        }

        /// <summary>
        /// Eleven Okatok columns map one to one. lon and lat are the fourth and fifth arguments,
        /// matching their positions in the inner projection, so swapping them in only one list
        /// would exchange the two values.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView101()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.Okatok", @"
    SELECT VALUE -- Constructing Okatok
        [YasenModelOld.Store.Okatok](T1.Okatok_code, T1.Okatok_prefix, T1.Okatok_name, T1.Okatok_lon, T1.Okatok_lat, T1.Okatok_act, T1.Okatok_DateModify, T1.Okatok_TerCode, T1.Okatok_OkatokId, T1.Okatok_RnkId, T1.Okatok_Oktmo)
    FROM (
        SELECT 
            T.code AS Okatok_code, 
            T.prefix AS Okatok_prefix, 
            T.name AS Okatok_name, 
            T.lon AS Okatok_lon, 
            T.lat AS Okatok_lat, 
            T.act AS Okatok_act, 
            T.DateModify AS Okatok_DateModify, 
            T.TerCode AS Okatok_TerCode, 
            T.OkatokId AS Okatok_OkatokId, 
            T.RnkId AS Okatok_RnkId, 
            T.Oktmo AS Okatok_Oktmo, 
            True AS _from0
        FROM YasenOldEntities.Okatok AS T
    ) AS T1");
        }

        /// <summary>
        /// rn_kod and rn_name contain underscores and take bracketed dotted aliases. That is why
        /// the first two constructor arguments are written in brackets, while the remaining five
        /// use the plain RNK_Column form.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView102()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.RNK", @"
    SELECT VALUE -- Constructing RNK
        [YasenModelOld.Store.RNK](T1.[RNK.rn_kod], T1.[RNK.rn_name], T1.RNK_act, T1.RNK_DateModify, T1.RNK_TerCode, T1.RNK_RnkId, T1.RNK_Oktmo)
    FROM (
        SELECT 
            T.rn_kod AS [RNK.rn_kod], 
            T.rn_name AS [RNK.rn_name], 
            T.act AS RNK_act, 
            T.DateModify AS RNK_DateModify, 
            T.TerCode AS RNK_TerCode, 
            T.RnkId AS RNK_RnkId, 
            T.Oktmo AS RNK_Oktmo, 
            True AS _from0
        FROM YasenOldEntities.RNK AS T
    ) AS T1");
        }

        /// <summary>
        /// Six TempData columns map one to one, from TempDataId as the first constructor argument
        /// to ObjectId as the last.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView103()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.TempData", @"
    SELECT VALUE -- Constructing TempData
        [YasenModelOld.Store.TempData](T1.TempData_TempDataId, T1.TempData_AbonentId, T1.TempData_Data, T1.TempData_Date, T1.TempData_ObjectType, T1.TempData_ObjectId)
    FROM (
        SELECT 
            T.TempDataId AS TempData_TempDataId, 
            T.AbonentId AS TempData_AbonentId, 
            T.Data AS TempData_Data, 
            T.Date AS TempData_Date, 
            T.ObjectType AS TempData_ObjectType, 
            T.ObjectId AS TempData_ObjectId, 
            True AS _from0
        FROM YasenOldEntities.TempData AS T
    ) AS T1");
        }

        /// <summary>
        /// Leshoz mixes both alias styles. Seven columns with underscores (cod_leshoz, cod_lesvo,
        /// name_lesh, zon_kod, cod_leshoz_1lo, cod_lesvo_1lo, kod_LV_unikalniy) use brackets, and
        /// the other twelve use Leshoz_Column, giving 19 constructor arguments.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView104()
        {
            // The argument list interleaves the two styles, so order has to be checked by position
            // rather than by pattern. For example, Prinad is third here and must stay third in the
            // inner SELECT, between [Leshoz.cod_lesvo] and [Leshoz.name_lesh].
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.Leshoz", @"
    SELECT VALUE -- Constructing Leshoz
        [YasenModelOld.Store.Leshoz](T1.[Leshoz.cod_leshoz], T1.[Leshoz.cod_lesvo], T1.Leshoz_Prinad, T1.[Leshoz.name_lesh], T1.[Leshoz.zon_kod], T1.Leshoz_DateModify, T1.Leshoz_LookRoundArea, T1.Leshoz_IsBaikal, T1.Leshoz_LeshozId, T1.Leshoz_AloId, T1.Leshoz_Year, T1.Leshoz_TerId, T1.Leshoz_RnkId, T1.[Leshoz.cod_leshoz_1lo], T1.[Leshoz.cod_lesvo_1lo], T1.[Leshoz.kod_LV_unikalniy], T1.Leshoz_ParentId, T1.Leshoz_ParentPrinad, T1.Leshoz_IsActive)
    FROM (
        SELECT 
            T.cod_leshoz AS [Leshoz.cod_leshoz], 
            T.cod_lesvo AS [Leshoz.cod_lesvo], 
            T.Prinad AS Leshoz_Prinad, 
            T.name_lesh AS [Leshoz.name_lesh], 
            T.zon_kod AS [Leshoz.zon_kod], 
            T.DateModify AS Leshoz_DateModify, 
            T.LookRoundArea AS Leshoz_LookRoundArea, 
            T.IsBaikal AS Leshoz_IsBaikal, 
            T.LeshozId AS Leshoz_LeshozId, 
            T.AloId AS Leshoz_AloId, 
            T.Year AS Leshoz_Year, 
            T.TerId AS Leshoz_TerId, 
            T.RnkId AS Leshoz_RnkId, 
            T.cod_leshoz_1lo AS [Leshoz.cod_leshoz_1lo], 
            T.cod_lesvo_1lo AS [Leshoz.cod_lesvo_1lo], 
            T.kod_LV_unikalniy AS [Leshoz.kod_LV_unikalniy], 
            T.ParentId AS Leshoz_ParentId, 
            T.ParentPrinad AS Leshoz_ParentPrinad, 
            T.IsActive AS Leshoz_IsActive, 
            True AS _from0
        FROM YasenOldEntities.Leshoz AS T
    ) AS T1");
        }

        /// <summary>
        /// Five Leaseholder columns map one to one, with no renames and no bracketed aliases.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView105()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.Leaseholder", @"
    SELECT VALUE -- Constructing Leaseholder
        [YasenModelOld.Store.Leaseholder](T1.Leaseholder_LeaseholderId, T1.Leaseholder_Name, T1.Leaseholder_TerId, T1.Leaseholder_Year, T1.Leaseholder_DateModify)
    FROM (
        SELECT 
            T.LeaseholderId AS Leaseholder_LeaseholderId, 
            T.Name AS Leaseholder_Name, 
            T.TerId AS Leaseholder_TerId, 
            T.Year AS Leaseholder_Year, 
            T.DateModify AS Leaseholder_DateModify, 
            True AS _from0
        FROM YasenOldEntities.Leaseholder AS T
    ) AS T1");
        }

        /// <summary>
        /// Like the ISDMFire view, assembles the query from chunks in a StringBuilder, here with 33
        /// constructor arguments. Nine columns with underscores use bracketed aliases: id_fires,
        /// id_pvid, id_nevisad, id_plhar and the five names ending in _ar.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView106()
        {
            // The capacity of 2529 follows the same rule as in the ISDMFire view: it only spares
            // reallocation and never limits the length of the query.
            System.Text.StringBuilder builder = new System.Text.StringBuilder(2529);
            // Dinami at the end of this chunk and ka]( at the start of the next form the store
            // type name [YasenModelOld.Store.Dinamika] and open its argument list.
            builder.Append("\r\n    SELECT VALUE -- Constructing Dinamika\r\n        [YasenModelOld.Store.Dinami");
            builder.Append("ka](T1.Dinamika_id, T1.[Dinamika.id_fires], T1.Dinamika_tDateTime, T1.Dinamika_c");
            builder.Append("Kvartal, T1.[Dinamika.id_pvid], T1.[Dinamika.id_nevisad], T1.[Dinamika.id_plhar]");
            builder.Append(", T1.Dinamika_nPles, T1.Dinamika_nPneles, T1.Dinamika_nPverh, T1.Dinamika_nPpodz");
            builder.Append(", T1.Dinamika_nPr, T1.Dinamika_nSp, T1.Dinamika_nDost, T1.Dinamika_kod, T1.Dinam");
            // [Dinamika.nPles_ar opens at the end of this chunk and its closing bracket is the
            // first character of the next, so this alias cannot be edited in one place.
            builder.Append("ika_dEdit, T1.Dinamika_nDostAvia, T1.Dinamika_nPneles2008, T1.[Dinamika.nPles_ar");
            builder.Append("], T1.[Dinamika.nPverh_ar], T1.[Dinamika.nPpodz_ar], T1.[Dinamika.nPneles_ar], T");
            builder.Append("1.[Dinamika.nPneles2008_ar], T1.Dinamika_cVydel, T1.Dinamika_FireBorderLength, T");
            builder.Append("1.Dinamika_PlpokZas, T1.Dinamika_PlpokExpl, T1.Dinamika_PlpokRez, T1.Dinamika_In");
            builder.Append("tensityId, T1.Dinamika_FireManager, T1.Dinamika_Description, T1.Dinamika_DangerN");
            // The constructor list closes after ActiveBurningArea, and the inner SELECT begins in
            // the same chunk, with T.id split from its AS alias by the chunk border.
            builder.Append("P, T1.Dinamika_ActiveBurningArea)\r\n    FROM (\r\n        SELECT \r\n            T.id");
            builder.Append(" AS Dinamika_id, \r\n            T.id_fires AS [Dinamika.id_fires], \r\n            ");
            builder.Append("T.tDateTime AS Dinamika_tDateTime, \r\n            T.cKvartal AS Dinamika_cKvartal");
            builder.Append(", \r\n            T.id_pvid AS [Dinamika.id_pvid], \r\n            T.id_nevisad AS [");
            builder.Append("Dinamika.id_nevisad], \r\n            T.id_plhar AS [Dinamika.id_plhar], \r\n       ");
            builder.Append("     T.nPles AS Dinamika_nPles, \r\n            T.nPneles AS Dinamika_nPneles, \r\n ");
            builder.Append("           T.nPverh AS Dinamika_nPverh, \r\n            T.nPpodz AS Dinamika_nPpod");
            builder.Append("z, \r\n            T.nPr AS Dinamika_nPr, \r\n            T.nSp AS Dinamika_nSp, \r\n ");
            builder.Append("           T.nDost AS Dinamika_nDost, \r\n            T.kod AS Dinamika_kod, \r\n   ");
            builder.Append("         T.dEdit AS Dinamika_dEdit, \r\n            T.nDostAvia AS Dinamika_nDostA");
            builder.Append("via, \r\n            T.nPneles2008 AS Dinamika_nPneles2008, \r\n            T.nPles_");
            builder.Append("ar AS [Dinamika.nPles_ar], \r\n            T.nPverh_ar AS [Dinamika.nPverh_ar], \r\n");
            builder.Append("            T.nPpodz_ar AS [Dinamika.nPpodz_ar], \r\n            T.nPneles_ar AS [");
            builder.Append("Dinamika.nPneles_ar], \r\n            T.nPneles2008_ar AS [Dinamika.nPneles2008_ar");
            builder.Append("], \r\n            T.cVydel AS Dinamika_cVydel, \r\n            T.FireBorderLength A");
            builder.Append("S Dinamika_FireBorderLength, \r\n            T.PlpokZas AS Dinamika_PlpokZas, \r\n  ");
            builder.Append("          T.PlpokExpl AS Dinamika_PlpokExpl, \r\n            T.PlpokRez AS Dinamik");
            builder.Append("a_PlpokRez, \r\n            T.IntensityId AS Dinamika_IntensityId, \r\n            T");
            builder.Append(".FireManager AS Dinamika_FireManager, \r\n            T.Description AS Dinamika_De");
            builder.Append("scription, \r\n            T.DangerNP AS Dinamika_DangerNP, \r\n            T.Active");
            builder.Append("BurningArea AS Dinamika_ActiveBurningArea, \r\n            True AS _from0\r\n       ");
            // Closes the inner SELECT over YasenOldEntities.Dinamika and names it T1, the name
            // that every constructor argument at the top refers to.
            builder.Append(" FROM YasenOldEntities.Dinamika AS T\r\n    ) AS T1");
            // The finished text is paired with the Dinamika key. As with ISDMFire, the key must
            // name the store set whose type the query constructs.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.Dinamika", builder.ToString());
        }

        /// <summary>
        /// Twelve IncomingMessageLog columns map one to one. IncomingMessageLogId is first and
        /// Number is last in both the constructor list and the inner projection.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView107()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.IncomingMessageLog", @"
    SELECT VALUE -- Constructing IncomingMessageLog
        [YasenModelOld.Store.IncomingMessageLog](T1.IncomingMessageLog_IncomingMessageLogId, T1.IncomingMessageLog_TerId, T1.IncomingMessageLog_IncomingMessageTypeId, T1.IncomingMessageLog_Date, T1.IncomingMessageLog_Contact, T1.IncomingMessageLog_Description, T1.IncomingMessageLog_Location, T1.IncomingMessageLog_Measure, T1.IncomingMessageLog_Result, T1.IncomingMessageLog_Receiver, T1.IncomingMessageLog_DateModify, T1.IncomingMessageLog_Number)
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
        FROM YasenOldEntities.IncomingMessageLog AS T
    ) AS T1");
        }

        /// <summary>
        /// Four IncomingMessageType columns map one to one, with IncomingMessageTypeId as the first
        /// constructor argument.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView108()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.IncomingMessageType", @"
    SELECT VALUE -- Constructing IncomingMessageType
        [YasenModelOld.Store.IncomingMessageType](T1.IncomingMessageType_IncomingMessageTypeId, T1.IncomingMessageType_Name, T1.IncomingMessageType_Code, T1.IncomingMessageType_DateModify)
    FROM (
        SELECT 
            T.IncomingMessageTypeId AS IncomingMessageType_IncomingMessageTypeId, 
            T.Name AS IncomingMessageType_Name, 
            T.Code AS IncomingMessageType_Code, 
            T.DateModify AS IncomingMessageType_DateModify, 
            True AS _from0
        FROM YasenOldEntities.IncomingMessageType AS T
    ) AS T1");
        }

        /// <summary>
        /// Fifteen MeteoHourly columns map one to one. DateUTC and DateLocal are adjacent third and
        /// fourth arguments, so reordering either list would exchange the two timestamps without a
        /// type change to reveal it.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView109()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.MeteoHourly", @"
    SELECT VALUE -- Constructing MeteoHourly
        [YasenModelOld.Store.MeteoHourly](T1.MeteoHourly_MeteoHourlyId, T1.MeteoHourly_MeteostationId, T1.MeteoHourly_DateUTC, T1.MeteoHourly_DateLocal, T1.MeteoHourly_Temperature, T1.MeteoHourly_TemperatureMeasured, T1.MeteoHourly_DewPoint, T1.MeteoHourly_DewPointMeasured, T1.MeteoHourly_IsForecast, T1.MeteoHourly_IsPrecipitation, T1.MeteoHourly_IsSmoke, T1.MeteoHourly_Visibility, T1.MeteoHourly_WindDirection, T1.MeteoHourly_WindSpeed, T1.MeteoHourly_WindGust)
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
        FROM YasenOldEntities.MeteoHourly AS T
    ) AS T1");
        }

        /// <summary>
        /// Four MeteostationALO columns, including WeightCoefAlo as the last argument, pass
        /// straight through with no renames.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView110()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.MeteostationALO", @"
    SELECT VALUE -- Constructing MeteostationALO
        [YasenModelOld.Store.MeteostationALO](T1.MeteostationALO_MeteostationAloId, T1.MeteostationALO_AloId, T1.MeteostationALO_MeteostationId, T1.MeteostationALO_WeightCoefAlo)
    FROM (
        SELECT 
            T.MeteostationAloId AS MeteostationALO_MeteostationAloId, 
            T.AloId AS MeteostationALO_AloId, 
            T.MeteostationId AS MeteostationALO_MeteostationId, 
            T.WeightCoefAlo AS MeteostationALO_WeightCoefAlo, 
            True AS _from0
        FROM YasenOldEntities.MeteostationALO AS T
    ) AS T1");
        }

        /// <summary>
        /// Same shape as the MeteostationALO view, with LeshozId in place of AloId and
        /// WeightCoefLeshoz as the fourth and last constructor argument.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView111()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.MeteostationLeshoz", @"
    SELECT VALUE -- Constructing MeteostationLeshoz
        [YasenModelOld.Store.MeteostationLeshoz](T1.MeteostationLeshoz_MeteostationLeshozId, T1.MeteostationLeshoz_LeshozId, T1.MeteostationLeshoz_MeteostationId, T1.MeteostationLeshoz_WeightCoefLeshoz)
    FROM (
        SELECT 
            T.MeteostationLeshozId AS MeteostationLeshoz_MeteostationLeshozId, 
            T.LeshozId AS MeteostationLeshoz_LeshozId, 
            T.MeteostationId AS MeteostationLeshoz_MeteostationId, 
            T.WeightCoefLeshoz AS MeteostationLeshoz_WeightCoefLeshoz, 
            True AS _from0
        FROM YasenOldEntities.MeteostationLeshoz AS T
    ) AS T1");
        }
    }
}
