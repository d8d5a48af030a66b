/*
 * Supplies Entity Framework query views through a subclass of EntityViewContainer. Each private
 * GetViewNNN method returns a pair: the key names an entity set in the YasenOldEntities container,
 * and the value is an Entity SQL query that builds instances of the matching YasenModelOld entity
 * type from the table of the same name in YasenModelOldStoreContainer. Every query has the same
 * shape. An inner SELECT reads each store column under an alias and adds a constant True column,
 * _from0, and an outer SELECT VALUE passes the aliased columns by position to the entity type
 * constructor. The methods share no state and can be called in any order, and each one returns the
 * same text on every call.
 */
namespace Edm_EntityMappingGeneratedViews
{
    using System.Data.Mapping;
    
    public sealed partial class ViewsForBaseEntitySets5172F5B11D4E29D56CBFD3DCA0D49B315F82E0707278E7758D554787129B3A39 : EntityViewContainer
    {
        /// <summary>
        /// Maps the Pokrov1 set: the store columns cod, name, sokr, act, id and year become the six
        /// constructor arguments in that order. Arguments inside [YasenModelOld.Pokrov1](...) are
        /// matched by position to the entity's declared properties, not by alias name. Swapping two
        /// arguments of the same type would still run but would fill the wrong properties.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView213()
        {
            // The line break after the -- comment is required, because an Entity SQL comment runs
            // to the end of its line. Joining this text into one line would comment out the rest
            // of the query.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Pokrov1", @"
    SELECT VALUE -- Constructing Pokrov1
        [YasenModelOld.Pokrov1](T1.Pokrov1_cod, T1.Pokrov1_name, T1.Pokrov1_sokr, T1.Pokrov1_act, T1.Pokrov1_id, T1.Pokrov1_year)
    FROM (
        SELECT 
            T.cod AS Pokrov1_cod, 
            T.name AS Pokrov1_name, 
            T.sokr AS Pokrov1_sokr, 
            T.act AS Pokrov1_act, 
            T.id AS Pokrov1_id, 
            T.year AS Pokrov1_year, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Pokrov1 AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the Poroda1 view with the same six-column shape as Pokrov1; only the entity, the
        /// table and the alias prefix differ. The key must stay "YasenOldEntities." followed by the
        /// set name so that it matches the entity set.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView214()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Poroda1", @"
    SELECT VALUE -- Constructing Poroda1
        [YasenModelOld.Poroda1](T1.Poroda1_cod, T1.Poroda1_name, T1.Poroda1_sokr, T1.Poroda1_act, T1.Poroda1_id, T1.Poroda1_year)
    FROM (
        SELECT 
            T.cod AS Poroda1_cod, 
            T.name AS Poroda1_name, 
            T.sokr AS Poroda1_sokr, 
            T.act AS Poroda1_act, 
            T.id AS Poroda1_id, 
            T.year AS Poroda1_year, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Poroda1 AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the Prich1 view, again with six arguments in the order cod, name, sokr, act, id,
        /// year, read one to one from the Prich1 store table.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView215()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Prich1", @"
    SELECT VALUE -- Constructing Prich1
        [YasenModelOld.Prich1](T1.Prich1_cod, T1.Prich1_name, T1.Prich1_sokr, T1.Prich1_act, T1.Prich1_id, T1.Prich1_year)
    FROM (
        SELECT 
            T.cod AS Prich1_cod, 
            T.name AS Prich1_name, 
            T.sokr AS Prich1_sokr, 
            T.act AS Prich1_act, 
            T.id AS Prich1_id, 
            T.year AS Prich1_year, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Prich1 AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the Prinad1 view, which has a seventh argument, name_god, placed last after year
        /// and read from the store column of the same name.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView216()
        {
            // The alias [Prinad1.name_god] contains a dot, so it has to stay bracketed both where
            // it is declared and where T1 reads it. Unbracketed, T1.Prinad1.name_god would parse
            // as member access on a column Prinad1, and T1 has no such column.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Prinad1", @"
    SELECT VALUE -- Constructing Prinad1
        [YasenModelOld.Prinad1](T1.Prinad1_cod, T1.Prinad1_name, T1.Prinad1_sokr, T1.Prinad1_act, T1.Prinad1_id, T1.Prinad1_year, T1.[Prinad1.name_god])
    FROM (
        SELECT 
            T.cod AS Prinad1_cod, 
            T.name AS Prinad1_name, 
            T.sokr AS Prinad1_sokr, 
            T.act AS Prinad1_act, 
            T.id AS Prinad1_id, 
            T.year AS Prinad1_year, 
            T.name_god AS [Prinad1.name_god], 
            True AS _from0
        FROM YasenModelOldStoreContainer.Prinad1 AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the Spob1 view with the common six-column shape; each store column is read
        /// unchanged and no value is converted or filtered.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView217()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Spob1", @"
    SELECT VALUE -- Constructing Spob1
        [YasenModelOld.Spob1](T1.Spob1_cod, T1.Spob1_name, T1.Spob1_sokr, T1.Spob1_act, T1.Spob1_id, T1.Spob1_year)
    FROM (
        SELECT 
            T.cod AS Spob1_cod, 
            T.name AS Spob1_name, 
            T.sokr AS Spob1_sokr, 
            T.act AS Spob1_act, 
            T.id AS Spob1_id, 
            T.year AS Spob1_year, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Spob1 AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the Ter1 view, whose argument order differs from its siblings: cod, id_alo,
        /// id_okrug, name, act, id, year, nPl. It has no sokr column. Because constructor arguments
        /// are positional, this sequence must match Ter1's property order exactly.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView218()
        {
            // id_alo and id_okrug use dotted, bracketed aliases while the other columns use
            // underscore aliases. Both styles work, as long as each T1 reference repeats the
            // declared alias exactly.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Ter1", @"
    SELECT VALUE -- Constructing Ter1
        [YasenModelOld.Ter1](T1.Ter1_cod, T1.[Ter1.id_alo], T1.[Ter1.id_okrug], T1.Ter1_name, T1.Ter1_act, T1.Ter1_id, T1.Ter1_year, T1.Ter1_nPl)
    FROM (
        SELECT 
            T.cod AS Ter1_cod, 
            T.id_alo AS [Ter1.id_alo], 
            T.id_okrug AS [Ter1.id_okrug], 
            T.name AS Ter1_name, 
            T.act AS Ter1_act, 
            T.id AS Ter1_id, 
            T.year AS Ter1_year, 
            T.nPl AS Ter1_nPl, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Ter1 AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the Tip1 view with seven arguments: sokr17 comes right after sokr and before act.
        /// For example, the fourth constructor argument is T.sokr17, passed through the alias
        /// Tip1_sokr17.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView219()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Tip1", @"
    SELECT VALUE -- Constructing Tip1
        [YasenModelOld.Tip1](T1.Tip1_cod, T1.Tip1_name, T1.Tip1_sokr, T1.Tip1_sokr17, T1.Tip1_act, T1.Tip1_id, T1.Tip1_year)
    FROM (
        SELECT 
            T.cod AS Tip1_cod, 
            T.name AS Tip1_name, 
            T.sokr AS Tip1_sokr, 
            T.sokr17 AS Tip1_sokr17, 
            T.act AS Tip1_act, 
            T.id AS Tip1_id, 
            T.year AS Tip1_year, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Tip1 AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the Zem1 view with the common six-column shape over the Zem1 store table.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView220()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Zem1", @"
    SELECT VALUE -- Constructing Zem1
        [YasenModelOld.Zem1](T1.Zem1_cod, T1.Zem1_name, T1.Zem1_sokr, T1.Zem1_act, T1.Zem1_id, T1.Zem1_year)
    FROM (
        SELECT 
            T.cod AS Zem1_cod, 
            T.name AS Zem1_name, 
            T.sokr AS Zem1_sokr, 
            T.act AS Zem1_act, 
            T.id AS Zem1_id, 
            T.year AS Zem1_year, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Zem1 AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the Zona1 view with the common six-column shape over the Zona1 store table.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView221()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Zona1", @"
    SELECT VALUE -- Constructing Zona1
        [YasenModelOld.Zona1](T1.Zona1_cod, T1.Zona1_name, T1.Zona1_sokr, T1.Zona1_act, T1.Zona1_id, T1.Zona1_year)
    FROM (
        SELECT 
            T.cod AS Zona1_cod, 
            T.name AS Zona1_name, 
            T.sokr AS Zona1_sokr, 
            T.act AS Zona1_act, 
            T.id AS Zona1_id, 
            T.year AS Zona1_year, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Zona1 AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the avia_21_day view, where every alias is dotted and bracketed. One column is
        /// renamed: the store column ter feeds the property terCode. T.ter AS [avia_21_day.terCode]
        /// is then read back as T1.[avia_21_day.terCode], the sixth constructor argument. The other
        /// names pass through unchanged.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView222()
        {
            // 2799 is only the builder's starting capacity. If the query text is longer, the
            // builder grows, so editing the query does not require changing this number.
            System.Text.StringBuilder builder = new System.Text.StringBuilder(2799);
            // A single Append of one literal, so builder.ToString() yields exactly this text,
            // including its line breaks and indentation, which the -- comment depends on.
            builder.Append(@"
    SELECT VALUE -- Constructing avia_21_day
        [YasenModelOld.avia_21_day](T1.[avia_21_day.id], T1.[avia_21_day.cOKPO], T1.[avia_21_day.dDate], T1.[avia_21_day.cKod], T1.[avia_21_day.pri_kpri], T1.[avia_21_day.terCode], T1.[avia_21_day.nKol], T1.[avia_21_day.nKol_Day], T1.[avia_21_day.nLikv], T1.[avia_21_day.nLikv_Prev], T1.[avia_21_day.nPl_Ob], T1.[avia_21_day.nPl], T1.[avia_21_day.nPl_verh], T1.[avia_21_day.nPl_nepok], T1.[avia_21_day.nPl_neles], T1.[avia_21_day.nPeople], T1.[avia_21_day.nPDPS], T1.[avia_21_day.nPriv], T1.[avia_21_day.nTech], T1.[avia_21_day.nVS], T1.[avia_21_day.nVert], T1.[avia_21_day.nGot_PDPS], T1.[avia_21_day.nLesozag], T1.[avia_21_day.nSelhoz], T1.[avia_21_day.nGroz], T1.[avia_21_day.nNasel], T1.[avia_21_day.nNeobsl], T1.[avia_21_day.dEdit], T1.[avia_21_day.cEdit], T1.[avia_21_day.lAct], T1.[avia_21_day.lNew], T1.[avia_21_day.nLok], T1.[avia_21_day.LokDay], T1.[avia_21_day.LikvFirstDay], T1.[avia_21_day.ReadyGroundPeople])
    FROM (
        SELECT 
            T.id AS [avia_21_day.id], 
            T.cOKPO AS [avia_21_day.cOKPO], 
            T.dDate AS [avia_21_day.dDate], 
            T.cKod AS [avia_21_day.cKod], 
            T.pri_kpri AS [avia_21_day.pri_kpri], 
            T.ter AS [avia_21_day.terCode], 
            T.nKol AS [avia_21_day.nKol], 
            T.nKol_Day AS [avia_21_day.nKol_Day], 
            T.nLikv AS [avia_21_day.nLikv], 
            T.nLikv_Prev AS [avia_21_day.nLikv_Prev], 
            T.nPl_Ob AS [avia_21_day.nPl_Ob], 
            T.nPl AS [avia_21_day.nPl], 
            T.nPl_verh AS [avia_21_day.nPl_verh], 
            T.nPl_nepok AS [avia_21_day.nPl_nepok], 
            T.nPl_neles AS [avia_21_day.nPl_neles], 
            T.nPeople AS [avia_21_day.nPeople], 
            T.nPDPS AS [avia_21_day.nPDPS], 
            T.nPriv AS [avia_21_day.nPriv], 
            T.nTech AS [avia_21_day.nTech], 
            T.nVS AS [avia_21_day.nVS], 
            T.nVert AS [avia_21_day.nVert], 
            T.nGot_PDPS AS [avia_21_day.nGot_PDPS], 
            T.nLesozag AS [avia_21_day.nLesozag], 
            T.nSelhoz AS [avia_21_day.nSelhoz], 
            T.nGroz AS [avia_21_day.nGroz], 
            T.nNasel AS [avia_21_day.nNasel], 
            T.nNeobsl AS [avia_21_day.nNeobsl], 
            T.dEdit AS [avia_21_day.dEdit], 
            T.cEdit AS [avia_21_day.cEdit], 
            T.lAct AS [avia_21_day.lAct], 
            T.lNew AS [avia_21_day.lNew], 
            T.nLok AS [avia_21_day.nLok], 
            T.LokDay AS [avia_21_day.LokDay], 
            T.LikvFirstDay AS [avia_21_day.LikvFirstDay], 
            T.ReadyGroundPeople AS [avia_21_day.ReadyGroundPeople], 
            True AS _from0
        FROM YasenModelOldStoreContainer.avia_21_day AS T
    ) AS T1");
            // Pairs the built text with the set name in the same way as the methods that return a
            // literal directly.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.avia_21_day", builder.ToString());
        }
        /// <summary>
        /// Builds the FlightLog view from 21 columns, Id through DateModify, read one to one. Store
        /// and property names must match character for character, including ChekingMan as spelled
        /// here. Renaming one side only would break the query.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView223()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.FlightLog", @"
    SELECT VALUE -- Constructing FlightLog
        [YasenModelOld.FlightLog](T1.FlightLog_Id, T1.FlightLog_Date, T1.FlightLog_PlaneNumber, T1.FlightLog_RequestNumber, T1.FlightLog_PlaneCommander, T1.FlightLog_PilotObserver, T1.FlightLog_ChekingMan, T1.FlightLog_NextFireNumber, T1.FlightLog_NextReportNumber, T1.FlightLog_Kpo, T1.FlightLog_Altitude, T1.FlightLog_WindDirection, T1.FlightLog_WindSpeed, T1.FlightLog_Pressure, T1.FlightLog_SafeAltitude, T1.FlightLog_AbId, T1.FlightLog_AoId, T1.FlightLog_PlaneId, T1.FlightLog_RouteId, T1.FlightLog_NaletId, T1.FlightLog_DateModify)
    FROM (
        SELECT 
            T.Id AS FlightLog_Id, 
            T.Date AS FlightLog_Date, 
            T.PlaneNumber AS FlightLog_PlaneNumber, 
            T.RequestNumber AS FlightLog_RequestNumber, 
            T.PlaneCommander AS FlightLog_PlaneCommander, 
            T.PilotObserver AS FlightLog_PilotObserver, 
            T.ChekingMan AS FlightLog_ChekingMan, 
            T.NextFireNumber AS FlightLog_NextFireNumber, 
            T.NextReportNumber AS FlightLog_NextReportNumber, 
            T.Kpo AS FlightLog_Kpo, 
            T.Altitude AS FlightLog_Altitude, 
            T.WindDirection AS FlightLog_WindDirection, 
            T.WindSpeed AS FlightLog_WindSpeed, 
            T.Pressure AS FlightLog_Pressure, 
            T.SafeAltitude AS FlightLog_SafeAltitude, 
            T.AbId AS FlightLog_AbId, 
            T.AoId AS FlightLog_AoId, 
            T.PlaneId AS FlightLog_PlaneId, 
            T.RouteId AS FlightLog_RouteId, 
            T.NaletId AS FlightLog_NaletId, 
            T.DateModify AS FlightLog_DateModify, 
            True AS _from0
        FROM YasenModelOldStoreContainer.FlightLog AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the FlightLogLandingPoint view from ten columns. Number is the last argument,
        /// after FlightLogId, and the constructor order must keep that position.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView224()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.FlightLogLandingPoint", @"
    SELECT VALUE -- Constructing FlightLogLandingPoint
        [YasenModelOld.FlightLogLandingPoint](T1.FlightLogLandingPoint_Id, T1.FlightLogLandingPoint_SunRise, T1.FlightLogLandingPoint_SunSet, T1.FlightLogLandingPoint_Temperature, T1.FlightLogLandingPoint_Pressure, T1.FlightLogLandingPoint_WindDirection, T1.FlightLogLandingPoint_WindSpeed, T1.FlightLogLandingPoint_RoutePointId, T1.FlightLogLandingPoint_FlightLogId, T1.FlightLogLandingPoint_Number)
    FROM (
        SELECT 
            T.Id AS FlightLogLandingPoint_Id, 
            T.SunRise AS FlightLogLandingPoint_SunRise, 
            T.SunSet AS FlightLogLandingPoint_SunSet, 
            T.Temperature AS FlightLogLandingPoint_Temperature, 
            T.Pressure AS FlightLogLandingPoint_Pressure, 
            T.WindDirection AS FlightLogLandingPoint_WindDirection, 
            T.WindSpeed AS FlightLogLandingPoint_WindSpeed, 
            T.RoutePointId AS FlightLogLandingPoint_RoutePointId, 
            T.FlightLogId AS FlightLogLandingPoint_FlightLogId, 
            T.Number AS FlightLogLandingPoint_Number, 
            True AS _from0
        FROM YasenModelOldStoreContainer.FlightLogLandingPoint AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the FlightLogWorkPlan view from four columns: Id, PlanText, FlightLogId and
        /// Number, in that order.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView225()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.FlightLogWorkPlan", @"
    SELECT VALUE -- Constructing FlightLogWorkPlan
        [YasenModelOld.FlightLogWorkPlan](T1.FlightLogWorkPlan_Id, T1.FlightLogWorkPlan_PlanText, T1.FlightLogWorkPlan_FlightLogId, T1.FlightLogWorkPlan_Number)
    FROM (
        SELECT 
            T.Id AS FlightLogWorkPlan_Id, 
            T.PlanText AS FlightLogWorkPlan_PlanText, 
            T.FlightLogId AS FlightLogWorkPlan_FlightLogId, 
            T.Number AS FlightLogWorkPlan_Number, 
            True AS _from0
        FROM YasenModelOldStoreContainer.FlightLogWorkPlan AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the LeaseholderLeaseType view from three columns: its own LeaseholderLeaseTypeId
        /// followed by LeaseholderId and LeaseTypeId, each read unchanged.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView226()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.LeaseholderLeaseType", @"
    SELECT VALUE -- Constructing LeaseholderLeaseType
        [YasenModelOld.LeaseholderLeaseType](T1.LeaseholderLeaseType_LeaseholderLeaseTypeId, T1.LeaseholderLeaseType_LeaseholderId, T1.LeaseholderLeaseType_LeaseTypeId)
    FROM (
        SELECT 
            T.LeaseholderLeaseTypeId AS LeaseholderLeaseType_LeaseholderLeaseTypeId, 
            T.LeaseholderId AS LeaseholderLeaseType_LeaseholderId, 
            T.LeaseTypeId AS LeaseholderLeaseType_LeaseTypeId, 
            True AS _from0
        FROM YasenModelOldStoreContainer.LeaseholderLeaseType AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the LeaseType view from three columns: LeaseTypeId, Name and IsActive.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView227()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.LeaseType", @"
    SELECT VALUE -- Constructing LeaseType
        [YasenModelOld.LeaseType](T1.LeaseType_LeaseTypeId, T1.LeaseType_Name, T1.LeaseType_IsActive)
    FROM (
        SELECT 
            T.LeaseTypeId AS LeaseType_LeaseTypeId, 
            T.Name AS LeaseType_Name, 
            T.IsActive AS LeaseType_IsActive, 
            True AS _from0
        FROM YasenModelOldStoreContainer.LeaseType AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the LeshozPart view from five columns: LeshozPartId, Name, LesvoId, Year and
        /// DateModify.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView228()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.LeshozPart", @"
    SELECT VALUE -- Constructing LeshozPart
        [YasenModelOld.LeshozPart](T1.LeshozPart_LeshozPartId, T1.LeshozPart_Name, T1.LeshozPart_LesvoId, T1.LeshozPart_Year, T1.LeshozPart_DateModify)
    FROM (
        SELECT 
            T.LeshozPartId AS LeshozPart_LeshozPartId, 
            T.Name AS LeshozPart_Name, 
            T.LesvoId AS LeshozPart_LesvoId, 
            T.Year AS LeshozPart_Year, 
            T.DateModify AS LeshozPart_DateModify, 
            True AS _from0
        FROM YasenModelOldStoreContainer.LeshozPart AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the Fires view, the widest here, with 54 constructor arguments. Nine of them
        /// (pri_kpri, zon_kod, pr_kod, spo_kod, les_kod, pok_kod, zem_kod, id_dinamika, por_kod)
        /// use dotted bracketed aliases, and the rest use underscore aliases. por_kod is the 42nd
        /// argument, between OkatokId and FiresId. A column added or removed in the inner SELECT
        /// must also be added or removed at the matching position in the constructor list.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView229()
        {
            // 3848 is the builder's starting capacity, not a limit. The text can exceed it, and
            // then the builder reallocates.
            System.Text.StringBuilder builder = new System.Text.StringBuilder(3848);
            // The store columns id and FiresId are separate columns. Each is passed to its own
            // argument (first and 43rd), so the two must not be merged or swapped.
            builder.Append(@"
    SELECT VALUE -- Constructing Fires
        [YasenModelOld.Fires](T1.Fires_id, T1.Fires_nNumber, T1.Fires_nNumberKrup, T1.Fires_nAzimut, T1.Fires_nUdalen, T1.Fires_nAzimutNP, T1.Fires_nUdalenNP, T1.Fires_nUdalenVys, T1.Fires_nUdalenPut, T1.Fires_dOsadki, T1.Fires_cNumProtocol, T1.Fires_dDateProtocol, T1.[Fires.pri_kpri], T1.[Fires.zon_kod], T1.[Fires.pr_kod], T1.[Fires.spo_kod], T1.[Fires.les_kod], T1.[Fires.pok_kod], T1.[Fires.zem_kod], T1.Fires_tTush, T1.Fires_cPrim, T1.[Fires.id_dinamika], T1.Fires_nYear, T1.Fires_dEdit, T1.Fires_tSoob, T1.Fires_nVeter, T1.Fires_nKPOob, T1.Fires_nKPOlik, T1.Fires_nNumberLes, T1.Fires_nShirota, T1.Fires_nDolgota, T1.Fires_CostTotal, T1.Fires_CostRent, T1.Fires_CostDamage, T1.Fires_LeaseholderId, T1.Fires_DateAdded, T1.Fires_AloId, T1.Fires_LeshozId, T1.Fires_LesvoId, T1.Fires_RnkId, T1.Fires_OkatokId, T1.[Fires.por_kod], T1.Fires_FiresId, T1.Fires_NumberIsdm, T1.Fires_LossOfWoodM3, T1.Fires_LossOfWoodRub, T1.Fires_YoungForestLossHa, T1.Fires_YoungForestLossRub, T1.Fires_ProductsLossRub, T1.Fires_IncludingHarvestedWoodM3, T1.Fires_IncludingHarvestedWoodRub, T1.Fires_ProtocolCreator, T1.Fires_WasNotViewed, T1.Fires_ParsingErrors)
    FROM (
        SELECT 
            T.id AS Fires_id, 
            T.nNumber AS Fires_nNumber, 
            T.nNumberKrup AS Fires_nNumberKrup, 
            T.nAzimut AS Fires_nAzimut, 
            T.nUdalen AS Fires_nUdalen, 
            T.nAzimutNP AS Fires_nAzimutNP, 
            T.nUdalenNP AS Fires_nUdalenNP, 
            T.nUdalenVys AS Fires_nUdalenVys, 
            T.nUdalenPut AS Fires_nUdalenPut, 
            T.dOsadki AS Fires_dOsadki, 
            T.cNumProtocol AS Fires_cNumProtocol, 
            T.dDateProtocol AS Fires_dDateProtocol, 
            T.pri_kpri AS [Fires.pri_kpri], 
            T.zon_kod AS [Fires.zon_kod], 
            T.pr_kod AS [Fires.pr_kod], 
            T.spo_kod AS [Fires.spo_kod], 
            T.les_kod AS [Fires.les_kod], 
            T.pok_kod AS [Fires.pok_kod], 
            T.zem_kod AS [Fires.zem_kod], 
            T.tTush AS Fires_tTush, 
            T.cPrim AS Fires_cPrim, 
            T.id_dinamika AS [Fires.id_dinamika], 
            T.nYear AS Fires_nYear, 
            T.dEdit AS Fires_dEdit, 
            T.tSoob AS Fires_tSoob, 
            T.nVeter AS Fires_nVeter, 
            T.nKPOob AS Fires_nKPOob, 
            T.nKPOlik AS Fires_nKPOlik, 
            T.nNumberLes AS Fires_nNumberLes, 
            T.nShirota AS Fires_nShirota, 
            T.nDolgota AS Fires_nDolgota, 
            T.CostTotal AS Fires_CostTotal, 
            T.CostRent AS Fires_CostRent, 
            T.CostDamage AS Fires_CostDamage, 
            T.LeaseholderId AS Fires_LeaseholderId, 
            T.DateAdded AS Fires_DateAdded, 
            T.AloId AS Fires_AloId, 
            T.LeshozId AS Fires_LeshozId, 
            T.LesvoId AS Fires_LesvoId, 
            T.RnkId AS Fires_RnkId, 
            T.OkatokId AS Fires_OkatokId, 
            T.por_kod AS [Fires.por_kod], 
            T.FiresId AS Fires_FiresId, 
            T.NumberIsdm AS Fires_NumberIsdm, 
            T.LossOfWoodM3 AS Fires_LossOfWoodM3, 
            T.LossOfWoodRub AS Fires_LossOfWoodRub, 
            T.YoungForestLossHa AS Fires_YoungForestLossHa, 
            T.YoungForestLossRub AS Fires_YoungForestLossRub, 
            T.ProductsLossRub AS Fires_ProductsLossRub, 
            T.IncludingHarvestedWoodM3 AS Fires_IncludingHarvestedWoodM3, 
            T.IncludingHarvestedWoodRub AS Fires_IncludingHarvestedWoodRub, 
            T.ProtocolCreator AS Fires_ProtocolCreator, 
            T.WasNotViewed AS Fires_WasNotViewed, 
            T.ParsingErrors AS Fires_ParsingErrors, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Fires AS T
    ) AS T1");
            // Returns the built query under the Fires set name; the text equals the appended
            // literal.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Fires", builder.ToString());
        }
        /// <summary>
        /// Builds the TklFlightArea view from three columns. The store column is spelled
        /// FlyghtAreaStart_Id and its stop counterpart FlightAreaStop_Id. Each alias reads its
        /// column by that exact spelling, so the two names must not be unified on one side only.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView230()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.TklFlightArea", @"
    SELECT VALUE -- Constructing TklFlightArea
        [YasenModelOld.TklFlightArea](T1.TklFlightArea_Id, T1.[TklFlightArea.FlyghtAreaStart_Id], T1.[TklFlightArea.FlightAreaStop_Id])
    FROM (
        SELECT 
            T.Id AS TklFlightArea_Id, 
            T.FlyghtAreaStart_Id AS [TklFlightArea.FlyghtAreaStart_Id], 
            T.FlightAreaStop_Id AS [TklFlightArea.FlightAreaStop_Id], 
            True AS _from0
        FROM YasenModelOldStoreContainer.TklFlightArea AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the TklParticipant view from six columns: Id, Fio, Position, TklProjectId, IsMain
        /// and FamiliarWithAct, each read from the TklParticipant store table without conversion.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView231()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.TklParticipant", @"
    SELECT VALUE -- Constructing TklParticipant
        [YasenModelOld.TklParticipant](T1.TklParticipant_Id, T1.TklParticipant_Fio, T1.TklParticipant_Position, T1.TklParticipant_TklProjectId, T1.TklParticipant_IsMain, T1.TklParticipant_FamiliarWithAct)
    FROM (
        SELECT 
            T.Id AS TklParticipant_Id, 
            T.Fio AS TklParticipant_Fio, 
            T.Position AS TklParticipant_Position, 
            T.TklProjectId AS TklParticipant_TklProjectId, 
            T.IsMain AS TklParticipant_IsMain, 
            T.FamiliarWithAct AS TklParticipant_FamiliarWithAct, 
            True AS _from0
        FROM YasenModelOldStoreContainer.TklParticipant AS T
    ) AS T1");
        }
    }
}
