/*
 * Supplies Entity SQL query views for eighteen entity sets of the YasenOldEntities container, one
 * private method per set. Each method returns a pair whose key is the entity set name and whose
 * value is the query text. Every query reads all rows of one table in YasenModelOldStoreContainer,
 * with no filter or join, and renames each column in an inner SELECT. The outer SELECT VALUE then
 * passes those aliases by position into a YasenModelOld type constructor. The methods share no
 * state, so they can be called in any order. Sixteen return one verbatim literal, while the
 * ISDMFire and Dinamika views build their text with a StringBuilder from fragments that only form
 * valid syntax once joined in order.
 */
namespace Edm_EntityMappingGeneratedViews
{
    ///<summary>
    /// Container class for code generated views.  These views are used by Entity Framework internally to represent
    /// the mapping information specified when building the model and are required for any operations performed on the model.
    ///</summary>
    public sealed partial class ViewsForBaseEntitySets5172F5B11D4E29D56CBFD3DCA0D49B315F82E0707278E7758D554787129B3A39 : System.Data.Mapping.EntityViewContainer
    {
        /// <summary>
        /// Returns the TklStage view: fifteen columns read from the store table, each renamed with
        /// a TklStage_ prefix and passed on unchanged.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView232()
        {
            // The type constructor binds its arguments by position, not by alias, so the outer
            // list must keep the entity's property order. For example, T.Number becomes
            // TklStage_Number and is the sixth argument, after Id, Comment, VerificationArea,
            // VerificationLesnArea and Media. Swapping two entries of the same type would not
            // fail, but it would silently load each value into the other property.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.TklStage",@"
    SELECT VALUE -- Constructing TklStage
        [YasenModelOld.TklStage](T1.TklStage_Id, T1.TklStage_Comment, T1.TklStage_VerificationArea, T1.TklStage_VerificationLesnArea, T1.TklStage_Media, T1.TklStage_Number, T1.TklStage_TklProjectId, T1.TklStage_DateObnAct, T1.TklStage_DateLiqAct, T1.TklStage_PlObnAct, T1.TklStage_PlLiqAct, T1.TklStage_DateObnBj, T1.TklStage_DateLiqBj, T1.TklStage_PlObnBj, T1.TklStage_PlLiqBj)
    FROM (
        SELECT 
            T.Id AS TklStage_Id, 
            T.Comment AS TklStage_Comment, 
            T.VerificationArea AS TklStage_VerificationArea, 
            T.VerificationLesnArea AS TklStage_VerificationLesnArea, 
            T.Media AS TklStage_Media, 
            T.Number AS TklStage_Number, 
            T.TklProjectId AS TklStage_TklProjectId, 
            T.DateObnAct AS TklStage_DateObnAct, 
            T.DateLiqAct AS TklStage_DateLiqAct, 
            T.PlObnAct AS TklStage_PlObnAct, 
            T.PlLiqAct AS TklStage_PlLiqAct, 
            T.DateObnBj AS TklStage_DateObnBj, 
            T.DateLiqBj AS TklStage_DateLiqBj, 
            T.PlObnBj AS TklStage_PlObnBj, 
            T.PlLiqBj AS TklStage_PlLiqBj, 
            True AS _from0
        FROM YasenModelOldStoreContainer.TklStage AS T
    ) AS T1");
        }
        /// <summary>
        /// Returns the Sr1 view: seven columns taken one-to-one from the Sr1 store table, in the
        /// order cod, name, sokr, sokr5, act, id, year.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView233()
        {
            // The lowercase store columns keep their spelling in the aliases, for example T.sokr5
            // AS Sr1_sokr5. The -- text after SELECT VALUE is an Entity SQL comment that runs to
            // the end of its line, so it has no effect on the query.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Sr1",@"
    SELECT VALUE -- Constructing Sr1
        [YasenModelOld.Sr1](T1.Sr1_cod, T1.Sr1_name, T1.Sr1_sokr, T1.Sr1_sokr5, T1.Sr1_act, T1.Sr1_id, T1.Sr1_year)
    FROM (
        SELECT 
            T.cod AS Sr1_cod, 
            T.name AS Sr1_name, 
            T.sokr AS Sr1_sokr, 
            T.sokr5 AS Sr1_sokr5, 
            T.act AS Sr1_act, 
            T.id AS Sr1_id, 
            T.year AS Sr1_year, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Sr1 AS T
    ) AS T1");
        }
        /// <summary>
        /// Returns the FireForecast view: eleven columns from the FireForecast store table, with
        /// FiresId last.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView234()
        {
            // An alias is only the link between the inner SELECT and the outer constructor.
            // Renaming an alias means changing both of its occurrences, or the outer reference
            // T1.FireForecast_X no longer resolves.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.FireForecast",@"
    SELECT VALUE -- Constructing FireForecast
        [YasenModelOld.FireForecast](T1.FireForecast_Id, T1.FireForecast_Name, T1.FireForecast_StartDate, T1.FireForecast_HourCount, T1.FireForecast_ArcMinimumLength, T1.FireForecast_ForecastTimeIncrement, T1.FireForecast_Temperature, T1.FireForecast_Dewpoint, T1.FireForecast_WindSpeed, T1.FireForecast_WindAngle, T1.FireForecast_FiresId)
    FROM (
        SELECT 
            T.Id AS FireForecast_Id, 
            T.Name AS FireForecast_Name, 
            T.StartDate AS FireForecast_StartDate, 
            T.HourCount AS FireForecast_HourCount, 
            T.ArcMinimumLength AS FireForecast_ArcMinimumLength, 
            T.ForecastTimeIncrement AS FireForecast_ForecastTimeIncrement, 
            T.Temperature AS FireForecast_Temperature, 
            T.Dewpoint AS FireForecast_Dewpoint, 
            T.WindSpeed AS FireForecast_WindSpeed, 
            T.WindAngle AS FireForecast_WindAngle, 
            T.FiresId AS FireForecast_FiresId, 
            True AS _from0
        FROM YasenModelOldStoreContainer.FireForecast AS T
    ) AS T1");
        }
        /// <summary>
        /// Returns the FireForecastIteration view, the smallest shape here besides Leaseholder,
        /// with five columns: Id, Date, WktPolygon, FireForecastId and Area.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView235()
        {
            // The line breaks and indentation inside the verbatim literal are whitespace to Entity
            // SQL, so re-indenting the text does not change the query.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.FireForecastIteration",@"
    SELECT VALUE -- Constructing FireForecastIteration
        [YasenModelOld.FireForecastIteration](T1.FireForecastIteration_Id, T1.FireForecastIteration_Date, T1.FireForecastIteration_WktPolygon, T1.FireForecastIteration_FireForecastId, T1.FireForecastIteration_Area)
    FROM (
        SELECT 
            T.Id AS FireForecastIteration_Id, 
            T.Date AS FireForecastIteration_Date, 
            T.WktPolygon AS FireForecastIteration_WktPolygon, 
            T.FireForecastId AS FireForecastIteration_FireForecastId, 
            T.Area AS FireForecastIteration_Area, 
            True AS _from0
        FROM YasenModelOldStoreContainer.FireForecastIteration AS T
    ) AS T1");
        }
        /// <summary>
        /// Returns the ALO view: eleven columns, of which the first four use bracketed Type.column
        /// aliases and the other seven use ALO_ prefixes.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView236()
        {
            // An alias such as ALO.alo_bzo holds a dot, so it must stay in square brackets both
            // where it is defined and where it is referenced. Without them the parser would read
            // T1.ALO.alo_bzo as a member access chain rather than as one name.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.ALO",@"
    SELECT VALUE -- Constructing ALO
        [YasenModelOld.ALO](T1.[ALO.alo_bzo], T1.[ALO.alo_name], T1.[ALO.alo_sokr], T1.[ALO.alo_loc], T1.ALO_nLat, T1.ALO_nLon, T1.ALO_LookRoundArea, T1.ALO_DateModify, T1.ALO_AloId, T1.ALO_Year, T1.ALO_TerId)
    FROM (
        SELECT 
            T.alo_bzo AS [ALO.alo_bzo], 
            T.alo_name AS [ALO.alo_name], 
            T.alo_sokr AS [ALO.alo_sokr], 
            T.alo_loc AS [ALO.alo_loc], 
            T.nLat AS ALO_nLat, 
            T.nLon AS ALO_nLon, 
            T.LookRoundArea AS ALO_LookRoundArea, 
            T.DateModify AS ALO_DateModify, 
            T.AloId AS ALO_AloId, 
            T.Year AS ALO_Year, 
            T.TerId AS ALO_TerId, 
            True AS _from0
        FROM YasenModelOldStoreContainer.ALO AS T
    ) AS T1");
        }
        /// <summary>
        /// Returns the AnalyticRate view, with fourteen columns: the AnalyticRateId, TerId and Date
        /// fields, then six fire counts and five square values, all read from the AnalyticRate
        /// store table.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView237()
        {
            // Worked case: the store column NelesSquare is aliased AnalyticRate_NelesSquare and is
            // the fourteenth and last constructor argument. Adding a column therefore needs an
            // inner SELECT entry and an outer argument at the matching position.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.AnalyticRate",@"
    SELECT VALUE -- Constructing AnalyticRate
        [YasenModelOld.AnalyticRate](T1.AnalyticRate_AnalyticRateId, T1.AnalyticRate_TerId, T1.AnalyticRate_Date, T1.AnalyticRate_ActiveFire, T1.AnalyticRate_FoundThisDayFire, T1.AnalyticRate_LokFire, T1.AnalyticRate_LikvFire, T1.AnalyticRate_LikvPrevDateFire, T1.AnalyticRate_BigFire, T1.AnalyticRate_FoundSquare, T1.AnalyticRate_PokSquare, T1.AnalyticRate_NepokSquare, T1.AnalyticRate_VerhSquare, T1.AnalyticRate_NelesSquare)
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
        FROM YasenModelOldStoreContainer.AnalyticRate AS T
    ) AS T1");
        }
        /// <summary>
        /// Returns the PeopleType view, with eight columns read from the PeopleType store table.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView238()
        {
            // Store column TerId is aliased PeopleType_TerGuid, so the alias does not repeat the
            // column name. Only its eighth position in the constructor decides which property
            // receives the value.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.PeopleType",@"
    SELECT VALUE -- Constructing PeopleType
        [YasenModelOld.PeopleType](T1.PeopleType_PeopleTypeId, T1.PeopleType_TipCode, T1.PeopleType_Name, T1.PeopleType_ShortName, T1.PeopleType_Year, T1.PeopleType_IsActive, T1.PeopleType_DateModify, T1.PeopleType_TerGuid)
    FROM (
        SELECT 
            T.PeopleTypeId AS PeopleType_PeopleTypeId, 
            T.TipCode AS PeopleType_TipCode, 
            T.Name AS PeopleType_Name, 
            T.ShortName AS PeopleType_ShortName, 
            T.Year AS PeopleType_Year, 
            T.IsActive AS PeopleType_IsActive, 
            T.DateModify AS PeopleType_DateModify, 
            T.TerId AS PeopleType_TerGuid, 
            True AS _from0
        FROM YasenModelOldStoreContainer.PeopleType AS T
    ) AS T1");
        }
        /// <summary>
        /// Returns the TechnicType view. It has the same eight-column shape as PeopleType, with
        /// SrCode in place of TipCode.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView239()
        {
            // As in PeopleType, T.TerId is aliased TechnicType_TerGuid and supplies the eighth
            // constructor argument.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.TechnicType",@"
    SELECT VALUE -- Constructing TechnicType
        [YasenModelOld.TechnicType](T1.TechnicType_TechnicTypeId, T1.TechnicType_SrCode, T1.TechnicType_Name, T1.TechnicType_ShortName, T1.TechnicType_Year, T1.TechnicType_IsActive, T1.TechnicType_DateModify, T1.TechnicType_TerGuid)
    FROM (
        SELECT 
            T.TechnicTypeId AS TechnicType_TechnicTypeId, 
            T.SrCode AS TechnicType_SrCode, 
            T.Name AS TechnicType_Name, 
            T.ShortName AS TechnicType_ShortName, 
            T.Year AS TechnicType_Year, 
            T.IsActive AS TechnicType_IsActive, 
            T.DateModify AS TechnicType_DateModify, 
            T.TerId AS TechnicType_TerGuid, 
            True AS _from0
        FROM YasenModelOldStoreContainer.TechnicType AS T
    ) AS T1");
        }
        /// <summary>
        /// Returns the TklProject view: eight columns from the TklProject store table, from Id
        /// through InspectMethod.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView240()
        {
            // The inner SELECT also emits True AS _from0, the same as every other view in this
            // class, so each view here keeps that same layout.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.TklProject",@"
    SELECT VALUE -- Constructing TklProject
        [YasenModelOld.TklProject](T1.TklProject_Id, T1.TklProject_ModifyDate, T1.TklProject_ExecuteDate, T1.TklProject_Transport, T1.TklProject_City, T1.TklProject_Comment, T1.TklProject_TerId, T1.TklProject_InspectMethod)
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
        FROM YasenModelOldStoreContainer.TklProject AS T
    ) AS T1");
        }
        /// <summary>
        /// Returns the Ter view: eleven columns, the first of which, store column ter, is aliased
        /// Ter_ter1.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView241()
        {
            // This view mixes the two alias styles: name_ter uses the bracketed Ter.name_ter form,
            // while every other column uses the Ter_ prefix. The bracket rule applies only to the
            // second argument.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Ter",@"
    SELECT VALUE -- Constructing Ter
        [YasenModelOld.Ter](T1.Ter_ter1, T1.[Ter.name_ter], T1.Ter_act, T1.Ter_TerId, T1.Ter_Year, T1.Ter_OkrugId, T1.Ter_ForestFondSquare, T1.Ter_FireDangerousPeriodBegin, T1.Ter_FireDangerousPeriodEnd, T1.Ter_DateModify, T1.Ter_Oktmo)
    FROM (
        SELECT 
            T.ter AS Ter_ter1, 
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
        FROM YasenModelOldStoreContainer.Ter AS T
    ) AS T1");
        }
        /// <summary>
        /// Returns the Okrug view: eight columns from the Okrug store table, in the order cod,
        /// name, sokr, act, year, nSort, OkrugId, DateModify.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView242()
        {
            // The lowercase year column feeds the fifth argument, while OkrugId comes seventh. The
            // argument order therefore follows the entity's property order, not alphabetical order
            // or key-first order.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Okrug",@"
    SELECT VALUE -- Constructing Okrug
        [YasenModelOld.Okrug](T1.Okrug_cod, T1.Okrug_name, T1.Okrug_sokr, T1.Okrug_act, T1.Okrug_year, T1.Okrug_nSort, T1.Okrug_OkrugId, T1.Okrug_DateModify)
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
        FROM YasenModelOldStoreContainer.Okrug AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the ISDMFire view. With thirty-four columns, this view assembles its query
        /// through a StringBuilder instead of a single literal, and returns the same kind of pair
        /// as the other methods.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView243()
        {
            // The capacity argument only presizes the buffer. If edits make the text longer, the
            // StringBuilder grows, and the result is still complete.
            System.Text.StringBuilder result = new System.Text.StringBuilder(2798);
            // This first fragment opens with a line break and ends on the bare T1. The next
            // fragment supplies the rest of the first argument, .ISDMFire_id.
            result.Append(@"
    SELECT VALUE -- Constructing ISDMFire
        [YasenModelOld.ISDMFire](T1");
            // These regular (non-verbatim) fragments continue one line of the outer argument list,
            // and many of them break inside a token. For example, this piece ends with T and the
            // next one starts with 1.ISDMFire_cCity, which together give T1.ISDMFire_cCity. No
            // fragment can be edited or reordered on its own.
            result.Append(".ISDMFire_id, T1.ISDMFire_cNumber, T1.ISDMFire_fShirota, T1.ISDMFire_fDolgota, T");
            result.Append("1.ISDMFire_cCity, T1.[ISDMFire.cCod_lx], T1.[ISDMFire.kod_LV_unikalniy], T1.ISDM");
            result.Append("Fire_iAzimuth, T1.ISDMFire_fUdalen, T1.ISDMFire_FirstFixDate, T1.ISDMFire_LastFi");
            result.Append("xDate, T1.ISDMFire_FixArea, T1.ISDMFire_cCodState, T1.ISDMFire_cCodStateOnDate, ");
            result.Append("T1.ISDMFire_bStateOnDateName, T1.ISDMFire_LiqDate, T1.ISDMFire_AreaAll, T1.ISDMF");
            // The bracketed aliases in this list (cCod_lx, kod_LV_unikalniy, poly_wkb) hold a dot,
            // so they keep their square brackets at both ends of the query.
            result.Append("ire_AreaPokr, T1.ISDMFire_cComment, T1.ISDMFire_uniqISDM, T1.[ISDMFire.poly_wkb]");
            result.Append(", T1.ISDMFire_areaTotal, T1.ISDMFire_areaLesTotal, T1.ISDMFire_areaLesFondTotal,");
            result.Append(" T1.ISDMFire_areaLesFondLesTotal, T1.ISDMFire_areaLesFond, T1.ISDMFire_areaLesFo");
            result.Append("ndLes, T1.ISDMFire_ISDMFireZonaId, T1.ISDMFire_ISDMFireExclusionReasonId, T1.ISD");
            result.Append("MFire_LeshozPartName, T1.ISDMFire_UchLeshozName, T1.ISDMFire_Kvartal, T1.ISDMFir");
            // This verbatim fragment closes the constructor after ISDMFire_LeshozId, the
            // thirty-fourth argument. It then opens the inner SELECT and stops in the middle of
            // T.id AS, which the next fragment finishes as ISDMFire_id.
            result.Append(@"e_TerId, T1.ISDMFire_LeshozId)
    FROM (
        SELECT 
            T.id AS");
            // From here each inner column fragment uses a verbatim string, so the line breaks and
            // indentation it carries become part of the query. These have no effect on Entity SQL,
            // but breaking a fragment at a different point moves where the text splits.
            result.Append(@" ISDMFire_id, 
            T.cNumber AS ISDMFire_cNumber, 
            T.fShir");
            result.Append(@"ota AS ISDMFire_fShirota, 
            T.fDolgota AS ISDMFire_fDolgota, 
     ");
            result.Append(@"       T.cCity AS ISDMFire_cCity, 
            T.cCod_lx AS [ISDMFire.cCod_lx],");
            result.Append(@" 
            T.kod_LV_unikalniy AS [ISDMFire.kod_LV_unikalniy], 
            ");
            result.Append(@"T.iAzimuth AS ISDMFire_iAzimuth, 
            T.fUdalen AS ISDMFire_fUdalen, 
");
            result.Append(@"            T.FirstFixDate AS ISDMFire_FirstFixDate, 
            T.LastFixDate");
            result.Append(@" AS ISDMFire_LastFixDate, 
            T.FixArea AS ISDMFire_FixArea, 
       ");
            result.Append(@"     T.cCodState AS ISDMFire_cCodState, 
            T.cCodStateOnDate AS ISDMF");
            result.Append(@"ire_cCodStateOnDate, 
            T.bStateOnDateName AS ISDMFire_bStateOnDateNa");
            result.Append(@"me, 
            T.LiqDate AS ISDMFire_LiqDate, 
            T.AreaAll AS ISDM");
            result.Append(@"Fire_AreaAll, 
            T.AreaPokr AS ISDMFire_AreaPokr, 
            T.cCo");
            result.Append(@"mment AS ISDMFire_cComment, 
            T.uniqISDM AS ISDMFire_uniqISDM, 
   ");
            // T.poly_wkb feeds the bracketed alias ISDMFire.poly_wkb, which the outer list reads
            // as its twenty-first argument.
            result.Append(@"         T.poly_wkb AS [ISDMFire.poly_wkb], 
            T.areaTotal AS ISDMFir");
            result.Append(@"e_areaTotal, 
            T.areaLesTotal AS ISDMFire_areaLesTotal, 
          ");
            result.Append(@"  T.areaLesFondTotal AS ISDMFire_areaLesFondTotal, 
            T.areaLesFondLe");
            result.Append(@"sTotal AS ISDMFire_areaLesFondLesTotal, 
            T.areaLesFond AS ISDMFire_");
            result.Append(@"areaLesFond, 
            T.areaLesFondLes AS ISDMFire_areaLesFondLes, 
      ");
            result.Append(@"      T.ISDMFireZonaId AS ISDMFire_ISDMFireZonaId, 
            T.ISDMFireExclu");
            result.Append(@"sionReasonId AS ISDMFire_ISDMFireExclusionReasonId, 
            T.LeshozPartNa");
            result.Append(@"me AS ISDMFire_LeshozPartName, 
            T.UchLeshozName AS ISDMFire_UchLesh");
            result.Append(@"ozName, 
            T.Kvartal AS ISDMFire_Kvartal, 
            T.TerId AS IS");
            result.Append(@"DMFire_TerId, 
            T.LeshozId AS ISDMFire_LeshozId, 
            True ");
            // The last fragment closes the inner query with FROM
            // YasenModelOldStoreContainer.ISDMFire and the T1 alias. Without it, the text would
            // end in the middle of the subquery.
            result.Append(@"AS _from0
        FROM YasenModelOldStoreContainer.ISDMFire AS T
    ) AS T1");
            // The pair is created only after every Append has run, so the key is matched with the
            // whole query string.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.ISDMFire", result.ToString());
        }
        private System.Collections.Generic.KeyValuePair<string, string> GetView244()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Okatok",@"
    SELECT VALUE -- Constructing Okatok
        [YasenModelOld.Okatok](T1.Okatok_code, T1.Okatok_prefix, T1.Okatok_name, T1.Okatok_lon, T1.Okatok_lat, T1.Okatok_act, T1.Okatok_DateModify, T1.Okatok_TerCode, T1.Okatok_OkatokId, T1.Okatok_RnkId, T1.Okatok_Oktmo)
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
        FROM YasenModelOldStoreContainer.Okatok AS T
    ) AS T1");
        }
        private System.Collections.Generic.KeyValuePair<string, string> GetView245()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.RNK",@"
    SELECT VALUE -- Constructing RNK
        [YasenModelOld.RNK](T1.[RNK.rn_kod], T1.[RNK.rn_name], T1.RNK_act, T1.RNK_DateModify, T1.RNK_TerCode, T1.RNK_RnkId, T1.RNK_Oktmo)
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
        FROM YasenModelOldStoreContainer.RNK AS T
    ) AS T1");
        }
        private System.Collections.Generic.KeyValuePair<string, string> GetView246()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.TempData",@"
    SELECT VALUE -- Constructing TempData
        [YasenModelOld.TempData](T1.TempData_TempDataId, T1.TempData_AbonentId, T1.TempData_Data, T1.TempData_Date, T1.TempData_ObjectType, T1.TempData_ObjectId)
    FROM (
        SELECT 
            T.TempDataId AS TempData_TempDataId, 
            T.AbonentId AS TempData_AbonentId, 
            T.Data AS TempData_Data, 
            T.Date AS TempData_Date, 
            T.ObjectType AS TempData_ObjectType, 
            T.ObjectId AS TempData_ObjectId, 
            True AS _from0
        FROM YasenModelOldStoreContainer.TempData AS T
    ) AS T1");
        }
        private System.Collections.Generic.KeyValuePair<string, string> GetView247()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Leshoz",@"
    SELECT VALUE -- Constructing Leshoz
        [YasenModelOld.Leshoz](T1.[Leshoz.cod_leshoz], T1.[Leshoz.cod_lesvo], T1.Leshoz_Prinad, T1.[Leshoz.name_lesh], T1.[Leshoz.zon_kod], T1.Leshoz_LookRoundArea, T1.Leshoz_DateModify, T1.Leshoz_IsBaikal, T1.Leshoz_LeshozId, T1.Leshoz_AloId, T1.Leshoz_Year, T1.Leshoz_TerId, T1.Leshoz_RnkId, T1.[Leshoz.cod_leshoz_1lo], T1.[Leshoz.cod_lesvo_1lo], T1.[Leshoz.kod_LV_unikalniy], T1.Leshoz_ParentId, T1.Leshoz_ParentPrinad, T1.Leshoz_IsActive)
    FROM (
        SELECT 
            T.cod_leshoz AS [Leshoz.cod_leshoz], 
            T.cod_lesvo AS [Leshoz.cod_lesvo], 
            T.Prinad AS Leshoz_Prinad, 
            T.name_lesh AS [Leshoz.name_lesh], 
            T.zon_kod AS [Leshoz.zon_kod], 
            T.LookRoundArea AS Leshoz_LookRoundArea, 
            T.DateModify AS Leshoz_DateModify, 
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
        FROM YasenModelOldStoreContainer.Leshoz AS T
    ) AS T1");
        }
        private System.Collections.Generic.KeyValuePair<string, string> GetView248()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Leaseholder",@"
    SELECT VALUE -- Constructing Leaseholder
        [YasenModelOld.Leaseholder](T1.Leaseholder_LeaseholderId, T1.Leaseholder_Name, T1.Leaseholder_Year, T1.Leaseholder_DateModify, T1.Leaseholder_TerId)
    FROM (
        SELECT 
            T.LeaseholderId AS Leaseholder_LeaseholderId, 
            T.Name AS Leaseholder_Name, 
            T.Year AS Leaseholder_Year, 
            T.DateModify AS Leaseholder_DateModify, 
            T.TerId AS Leaseholder_TerId, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Leaseholder AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the Dinamika view. Its thirty-three columns are assembled from StringBuilder
        /// fragments in the same way as the ISDMFire view, and the method returns a pair keyed by
        /// YasenOldEntities.Dinamika.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView249()
        {
            // Like the ISDMFire capacity, this number only sizes the buffer up front. It does not
            // limit or check the length of the text.
            System.Text.StringBuilder result = new System.Text.StringBuilder(2534);
            // This fragment opens with the constructor for YasenModelOld.Dinamika and stops at T1.
            // Its first argument, .Dinamika_id, starts in the next fragment.
            result.Append(@"
    SELECT VALUE -- Constructing Dinamika
        [YasenModelOld.Dinamika](T1");
            // These regular fragments split identifiers across Append calls. For example, this one
            // ends with Dinamika_cKvarta and the next begins with l, which together give
            // Dinamika_cKvartal.
            result.Append(".Dinamika_id, T1.[Dinamika.id_fires], T1.Dinamika_tDateTime, T1.Dinamika_cKvarta");
            result.Append("l, T1.[Dinamika.id_pvid], T1.[Dinamika.id_nevisad], T1.[Dinamika.id_plhar], T1.D");
            result.Append("inamika_nPles, T1.Dinamika_nPneles, T1.Dinamika_nPverh, T1.Dinamika_nPpodz, T1.D");
            result.Append("inamika_nPr, T1.Dinamika_nSp, T1.Dinamika_nDost, T1.Dinamika_kod, T1.Dinamika_dE");
            // The five _ar columns and id_fires, id_pvid, id_nevisad and id_plhar use bracketed
            // Dinamika.name aliases, which the inner SELECT must spell exactly the same way.
            result.Append("dit, T1.Dinamika_nDostAvia, T1.Dinamika_nPneles2008, T1.[Dinamika.nPles_ar], T1.");
            result.Append("[Dinamika.nPverh_ar], T1.[Dinamika.nPpodz_ar], T1.[Dinamika.nPneles_ar], T1.[Din");
            result.Append("amika.nPneles2008_ar], T1.Dinamika_cVydel, T1.Dinamika_FireBorderLength, T1.Dina");
            result.Append("mika_PlpokZas, T1.Dinamika_PlpokExpl, T1.Dinamika_PlpokRez, T1.Dinamika_Intensit");
            result.Append("yId, T1.Dinamika_FireManager, T1.Dinamika_Description, T1.Dinamika_DangerNP, T1.");
            // This fragment ends the outer list with Dinamika_ActiveBurningArea, the thirty-third
            // argument, and starts the inner SELECT. It is cut at T.id AS Di, and the next
            // fragment adds namika_id.
            result.Append(@"Dinamika_ActiveBurningArea)
    FROM (
        SELECT 
            T.id AS Di");
            result.Append(@"namika_id, 
            T.id_fires AS [Dinamika.id_fires], 
            T.tDat");
            result.Append(@"eTime AS Dinamika_tDateTime, 
            T.cKvartal AS Dinamika_cKvartal, 
  ");
            result.Append(@"          T.id_pvid AS [Dinamika.id_pvid], 
            T.id_nevisad AS [Dinami");
            result.Append(@"ka.id_nevisad], 
            T.id_plhar AS [Dinamika.id_plhar], 
            T");
            result.Append(@".nPles AS Dinamika_nPles, 
            T.nPneles AS Dinamika_nPneles, 
       ");
            result.Append(@"     T.nPverh AS Dinamika_nPverh, 
            T.nPpodz AS Dinamika_nPpodz, 
 ");
            result.Append(@"           T.nPr AS Dinamika_nPr, 
            T.nSp AS Dinamika_nSp, 
       ");
            result.Append(@"     T.nDost AS Dinamika_nDost, 
            T.kod AS Dinamika_kod, 
         ");
            result.Append(@"   T.dEdit AS Dinamika_dEdit, 
            T.nDostAvia AS Dinamika_nDostAvia, 
");
            // nPneles2008 and nPneles2008_ar are separate columns with separate aliases: the first
            // becomes the prefixed Dinamika_nPneles2008 and the second the bracketed
            // Dinamika.nPneles2008_ar.
            result.Append(@"            T.nPneles2008 AS Dinamika_nPneles2008, 
            T.nPles_ar AS ");
            result.Append(@"[Dinamika.nPles_ar], 
            T.nPverh_ar AS [Dinamika.nPverh_ar], 
       ");
            result.Append(@"     T.nPpodz_ar AS [Dinamika.nPpodz_ar], 
            T.nPneles_ar AS [Dinami");
            result.Append(@"ka.nPneles_ar], 
            T.nPneles2008_ar AS [Dinamika.nPneles2008_ar], 
 ");
            result.Append(@"           T.cVydel AS Dinamika_cVydel, 
            T.FireBorderLength AS Dina");
            result.Append(@"mika_FireBorderLength, 
            T.PlpokZas AS Dinamika_PlpokZas, 
        ");
            result.Append(@"    T.PlpokExpl AS Dinamika_PlpokExpl, 
            T.PlpokRez AS Dinamika_Plpo");
            result.Append(@"kRez, 
            T.IntensityId AS Dinamika_IntensityId, 
            T.FireM");
            result.Append(@"anager AS Dinamika_FireManager, 
            T.Description AS Dinamika_Descript");
            result.Append(@"ion, 
            T.DangerNP AS Dinamika_DangerNP, 
            T.ActiveBurnin");
            // After the last column, this fragment adds the True AS _from0 entry and ends with
            // FROM followed by a space. The next fragment supplies the table name, so removing
            // that trailing space would fuse the keyword with the identifier.
            result.Append(@"gArea AS Dinamika_ActiveBurningArea, 
            True AS _from0
        FROM ");
            // This fragment names the single source table and closes the subquery as T1, the alias
            // that every outer argument refers to.
            result.Append(@"YasenModelOldStoreContainer.Dinamika AS T
    ) AS T1");
            // The finished string is paired with the entity set name only after all of the
            // fragments above have been appended in order.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Dinamika", result.ToString());
        }
    }
}
