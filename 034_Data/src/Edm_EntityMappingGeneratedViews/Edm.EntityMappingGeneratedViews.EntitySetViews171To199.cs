/*
 * Supplies Entity Framework, through its EntityViewContainer base type, with Entity SQL mapping
 * views for 29 entity sets of the YasenOldEntities container, one private method per set from
 * GetView171 to GetView199. Each method returns a pair. Its key names the entity set, and its
 * value is a query that reads every row of the same-named table in YasenModelOldStoreContainer and
 * builds one YasenModelOld entity per row. The methods take no arguments and share no state, so
 * they can run in any order and any number of times, and each call yields an equal pair. Every
 * view has two levels: an inner SELECT renames store columns to unique aliases, and an outer
 * SELECT VALUE passes those aliases by position into the entity type's constructor.
 */
namespace Edm_EntityMappingGeneratedViews
{
    using System.Data.Objects;
    using System.Data.Metadata.Edm;
    using System.Data.Common;
    using System.Data.Mapping;
    using System.Data.Common.Utils;
    using System.Collections.Generic;
    
    public sealed partial class ViewsForBaseEntitySets5172F5B11D4E29D56CBFD3DCA0D49B315F82E0707278E7758D554787129B3A39 : System.Data.Mapping.EntityViewContainer
    {
        /// <summary>
        /// Builds the Marka view. Both strings are verbatim literals, so the query is returned
        /// exactly as written, including its leading newline and indentation. The inner SELECT
        /// yields 16 columns: the 15 store columns plus the constant _from0. The outer constructor
        /// takes 15 arguments and never reads _from0. Store column Marka is aliased Marka_Marka1
        /// and fills the second constructor slot, so the property in that position is read from
        /// column Marka.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView171()
        {
            // Entity SQL type constructors bind arguments by position, not by alias, so the T1
            // list must follow the property order of YasenModelOld.Marka. If two arguments of the
            // same type swap places, their values swap between properties. Every column whose name
            // contains an underscore (here id_marka and id_Parent) gets a bracketed alias of the
            // form Marka.column, because an alias containing a dot needs brackets. Every other
            // column gets Marka_column.
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.Marka",
                                                                    @"
    SELECT VALUE -- Constructing Marka
        [YasenModelOld.Marka](T1.[Marka.id_marka], T1.Marka_Marka1, T1.Marka_gruppa, T1.Marka_act, T1.Marka_MarkaCode, T1.Marka_Class, T1.Marka_Speed, T1.Marka_FuelConsumption, T1.Marka_FuelCapacity, T1.Marka_AirstripLenght, T1.Marka_AeroTimeShift, T1.Marka_DateModify, T1.Marka_AircraftKindId, T1.[Marka.id_Parent], T1.Marka_IsFederal)
    FROM (
        SELECT 
            T.id_marka AS [Marka.id_marka], 
            T.Marka AS Marka_Marka1, 
            T.gruppa AS Marka_gruppa, 
            T.act AS Marka_act, 
            T.MarkaCode AS Marka_MarkaCode, 
            T.Class AS Marka_Class, 
            T.Speed AS Marka_Speed, 
            T.FuelConsumption AS Marka_FuelConsumption, 
            T.FuelCapacity AS Marka_FuelCapacity, 
            T.AirstripLenght AS Marka_AirstripLenght, 
            T.AeroTimeShift AS Marka_AeroTimeShift, 
            T.DateModify AS Marka_DateModify, 
            T.AircraftKindId AS Marka_AircraftKindId, 
            T.id_Parent AS [Marka.id_Parent], 
            T.IsFederal AS Marka_IsFederal, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Marka AS T
    ) AS T1");
        }

        /// <summary>
        /// Nalet view. Eight store columns map one-to-one into an eight-argument constructor. Id_VS
        /// is the only bracketed alias because it is the only column name with an underscore. There
        /// is no WHERE clause and no join, so a table with N rows yields N entities, and an empty
        /// table yields an empty set.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView172()
        {
            // The key joins the container name and the set name with a dot, "YasenOldEntities"
            // plus "Nalet". The FROM clause names the store set the same way under
            // YasenModelOldStoreContainer. Renaming either side means editing the matching literal
            // here.
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.Nalet",
                                                                    @"
    SELECT VALUE -- Constructing Nalet
        [YasenModelOld.Nalet](T1.Nalet_id, T1.Nalet_cZayavka, T1.Nalet_dZayavka, T1.Nalet_dPolet, T1.[Nalet.Id_VS], T1.Nalet_dEdit, T1.Nalet_DateEnd, T1.Nalet_AloId)
    FROM (
        SELECT 
            T.id AS Nalet_id, 
            T.cZayavka AS Nalet_cZayavka, 
            T.dZayavka AS Nalet_dZayavka, 
            T.dPolet AS Nalet_dPolet, 
            T.Id_VS AS [Nalet.Id_VS], 
            T.dEdit AS Nalet_dEdit, 
            T.DateEnd AS Nalet_DateEnd, 
            T.AloId AS Nalet_AloId, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Nalet AS T
    ) AS T1");
        }

        /// <summary>
        /// NaletGruppa view with 13 constructor arguments. The columns n1 through n6 appear in
        /// ascending order in both SELECT lists. If any two of them swap in only one list, their
        /// values move between properties without any type error, provided their types match. Three
        /// id_ columns get bracketed aliases, and the remaining ten use the NaletGruppa_ prefix.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView173()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.NaletGruppa",
                                                                    @"
    SELECT VALUE -- Constructing NaletGruppa
        [YasenModelOld.NaletGruppa](T1.NaletGruppa_id, T1.[NaletGruppa.id_nalet], T1.[NaletGruppa.id_naletlich], T1.[NaletGruppa.id_naletwork], T1.NaletGruppa_n1, T1.NaletGruppa_n2, T1.NaletGruppa_n3, T1.NaletGruppa_n4, T1.NaletGruppa_n5, T1.NaletGruppa_n6, T1.NaletGruppa_nVoznag, T1.NaletGruppa_dEdit, T1.NaletGruppa_ConsiderInReport)
    FROM (
        SELECT 
            T.id AS NaletGruppa_id, 
            T.id_nalet AS [NaletGruppa.id_nalet], 
            T.id_naletlich AS [NaletGruppa.id_naletlich], 
            T.id_naletwork AS [NaletGruppa.id_naletwork], 
            T.n1 AS NaletGruppa_n1, 
            T.n2 AS NaletGruppa_n2, 
            T.n3 AS NaletGruppa_n3, 
            T.n4 AS NaletGruppa_n4, 
            T.n5 AS NaletGruppa_n5, 
            T.n6 AS NaletGruppa_n6, 
            T.nVoznag AS NaletGruppa_nVoznag, 
            T.dEdit AS NaletGruppa_dEdit, 
            T.ConsiderInReport AS NaletGruppa_ConsiderInReport, 
            True AS _from0
        FROM YasenModelOldStoreContainer.NaletGruppa AS T
    ) AS T1");
        }

        /// <summary>
        /// NaletLich view. Six columns pass straight through. id_nalet and id_ls are bracketed
        /// because of their underscores, while lProv, lStag and dEdit keep the NaletLich_ prefix
        /// form. As in every view in this class, _from0 is True on every row, because the only
        /// source is one table.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView174()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.NaletLich",
                                                                    @"
    SELECT VALUE -- Constructing NaletLich
        [YasenModelOld.NaletLich](T1.NaletLich_id, T1.[NaletLich.id_nalet], T1.[NaletLich.id_ls], T1.NaletLich_lProv, T1.NaletLich_lStag, T1.NaletLich_dEdit)
    FROM (
        SELECT 
            T.id AS NaletLich_id, 
            T.id_nalet AS [NaletLich.id_nalet], 
            T.id_ls AS [NaletLich.id_ls], 
            T.lProv AS NaletLich_lProv, 
            T.lStag AS NaletLich_lStag, 
            T.dEdit AS NaletLich_dEdit, 
            True AS _from0
        FROM YasenModelOldStoreContainer.NaletLich AS T
    ) AS T1");
        }

        /// <summary>
        /// NaletOplata view with eight columns. id_podr and id_vrem sit second and third and are
        /// bracketed. The other six use the underscore alias form, and none of the columns is
        /// filtered or transformed.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView175()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.NaletOplata",
                                                                    @"
    SELECT VALUE -- Constructing NaletOplata
        [YasenModelOld.NaletOplata](T1.NaletOplata_id, T1.[NaletOplata.id_podr], T1.[NaletOplata.id_vrem], T1.NaletOplata_dDate, T1.NaletOplata_nPrice, T1.NaletOplata_cDoc, T1.NaletOplata_dDoc, T1.NaletOplata_dEdit)
    FROM (
        SELECT 
            T.id AS NaletOplata_id, 
            T.id_podr AS [NaletOplata.id_podr], 
            T.id_vrem AS [NaletOplata.id_vrem], 
            T.dDate AS NaletOplata_dDate, 
            T.nPrice AS NaletOplata_nPrice, 
            T.cDoc AS NaletOplata_cDoc, 
            T.dDoc AS NaletOplata_dDoc, 
            T.dEdit AS NaletOplata_dEdit, 
            True AS _from0
        FROM YasenModelOldStoreContainer.NaletOplata AS T
    ) AS T1");
        }

        /// <summary>
        /// NaletOsmotr view with five columns. AloId also appears in the Nalet view, but each view
        /// reads only its own table, so a column name shared between views creates no link between
        /// them here.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView176()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.NaletOsmotr",
                                                                    @"
    SELECT VALUE -- Constructing NaletOsmotr
        [YasenModelOld.NaletOsmotr](T1.NaletOsmotr_id, T1.[NaletOsmotr.id_nalet], T1.NaletOsmotr_dEdit, T1.NaletOsmotr_KratFact, T1.NaletOsmotr_AloId)
    FROM (
        SELECT 
            T.id AS NaletOsmotr_id, 
            T.id_nalet AS [NaletOsmotr.id_nalet], 
            T.dEdit AS NaletOsmotr_dEdit, 
            T.KratFact AS NaletOsmotr_KratFact, 
            T.AloId AS NaletOsmotr_AloId, 
            True AS _from0
        FROM YasenModelOldStoreContainer.NaletOsmotr AS T
    ) AS T1");
        }

        /// <summary>
        /// NaletWork view with 11 columns. Id_vrem keeps its mixed casing in the alias
        /// [NaletWork.Id_vrem], exactly as it appears in the store column. The three underscore
        /// columns, Id_vrem, id_nalet and id_fires, are interleaved with plain ones, so the
        /// bracketed and unbracketed arguments alternate in the constructor call and must stay in
        /// that exact order.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView177()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.NaletWork",
                                                                    @"
    SELECT VALUE -- Constructing NaletWork
        [YasenModelOld.NaletWork](T1.NaletWork_id, T1.[NaletWork.Id_vrem], T1.[NaletWork.id_nalet], T1.NaletWork_nTime, T1.[NaletWork.id_fires], T1.NaletWork_nSliv, T1.NaletWork_nVozd, T1.NaletWork_dEdit, T1.NaletWork_TrainingJump, T1.NaletWork_TrainingDescent, T1.NaletWork_PrinadId)
    FROM (
        SELECT 
            T.id AS NaletWork_id, 
            T.Id_vrem AS [NaletWork.Id_vrem], 
            T.id_nalet AS [NaletWork.id_nalet], 
            T.nTime AS NaletWork_nTime, 
            T.id_fires AS [NaletWork.id_fires], 
            T.nSliv AS NaletWork_nSliv, 
            T.nVozd AS NaletWork_nVozd, 
            T.dEdit AS NaletWork_dEdit, 
            T.TrainingJump AS NaletWork_TrainingJump, 
            T.TrainingDescent AS NaletWork_TrainingDescent, 
            T.PrinadId AS NaletWork_PrinadId, 
            True AS _from0
        FROM YasenModelOldStoreContainer.NaletWork AS T
    ) AS T1");
        }

        /// <summary>
        /// Nevisad view with four columns. Only short_name contains an underscore, so only it
        /// becomes the bracketed alias [Nevisad.short_name], while kod, name and act become
        /// Nevisad_kod, Nevisad_name and Nevisad_act.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView178()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.Nevisad",
                                                                    @"
    SELECT VALUE -- Constructing Nevisad
        [YasenModelOld.Nevisad](T1.Nevisad_kod, T1.Nevisad_name, T1.[Nevisad.short_name], T1.Nevisad_act)
    FROM (
        SELECT 
            T.kod AS Nevisad_kod, 
            T.name AS Nevisad_name, 
            T.short_name AS [Nevisad.short_name], 
            T.act AS Nevisad_act, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Nevisad AS T
    ) AS T1");
        }

        /// <summary>
        /// Plhar view with five columns. short5 has no underscore and so becomes Plhar_short5,
        /// while short_name is bracketed. The two similar-looking names therefore use different
        /// alias forms in the same list.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView179()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.Plhar",
                                                                    @"
    SELECT VALUE -- Constructing Plhar
        [YasenModelOld.Plhar](T1.Plhar_kod, T1.Plhar_name, T1.[Plhar.short_name], T1.Plhar_short5, T1.Plhar_act)
    FROM (
        SELECT 
            T.kod AS Plhar_kod, 
            T.name AS Plhar_name, 
            T.short_name AS [Plhar.short_name], 
            T.short5 AS Plhar_short5, 
            T.act AS Plhar_act, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Plhar AS T
    ) AS T1");
        }

        /// <summary>
        /// Podr view with six columns. dEdit and DateModify are separate store columns, and each
        /// fills its own constructor slot, fourth and sixth. Neither is derived from the other.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView180()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.Podr",
                                                                    @"
    SELECT VALUE -- Constructing Podr
        [YasenModelOld.Podr](T1.Podr_id, T1.Podr_cName, T1.Podr_lAvia, T1.Podr_dEdit, T1.Podr_lAct, T1.Podr_DateModify)
    FROM (
        SELECT 
            T.id AS Podr_id, 
            T.cName AS Podr_cName, 
            T.lAvia AS Podr_lAvia, 
            T.dEdit AS Podr_dEdit, 
            T.lAct AS Podr_lAct, 
            T.DateModify AS Podr_DateModify, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Podr AS T
    ) AS T1");
        }

        /// <summary>
        /// Pokrov view with four columns. Three of the four store columns start with pok_, so three
        /// aliases are bracketed, and only act uses the Pokrov_ prefix form.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView181()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.Pokrov",
                                                                    @"
    SELECT VALUE -- Constructing Pokrov
        [YasenModelOld.Pokrov](T1.[Pokrov.pok_kod], T1.[Pokrov.pok_name], T1.[Pokrov.pok_sokr], T1.Pokrov_act)
    FROM (
        SELECT 
            T.pok_kod AS [Pokrov.pok_kod], 
            T.pok_name AS [Pokrov.pok_name], 
            T.pok_sokr AS [Pokrov.pok_sokr], 
            T.act AS Pokrov_act, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Pokrov AS T
    ) AS T1");
        }

        /// <summary>
        /// Poroda view, the same four-column shape as Pokrov with the por_ prefix. Each method
        /// returns its own literal, so editing one view's text never affects another.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView182()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.Poroda",
                                                                    @"
    SELECT VALUE -- Constructing Poroda
        [YasenModelOld.Poroda](T1.[Poroda.por_kod], T1.[Poroda.por_name], T1.[Poroda.por_sokr], T1.Poroda_act)
    FROM (
        SELECT 
            T.por_kod AS [Poroda.por_kod], 
            T.por_name AS [Poroda.por_name], 
            T.por_sokr AS [Poroda.por_sokr], 
            T.act AS Poroda_act, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Poroda AS T
    ) AS T1");
        }

        /// <summary>
        /// Prich view, again four columns. The three pr_ columns are bracketed, and act fills the
        /// fourth constructor slot.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView183()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.Prich",
                                                                    @"
    SELECT VALUE -- Constructing Prich
        [YasenModelOld.Prich](T1.[Prich.pr_kod], T1.[Prich.pr_name], T1.[Prich.pr_sokr], T1.Prich_act)
    FROM (
        SELECT 
            T.pr_kod AS [Prich.pr_kod], 
            T.pr_name AS [Prich.pr_name], 
            T.pr_sokr AS [Prich.pr_sokr], 
            T.act AS Prich_act, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Prich AS T
    ) AS T1");
        }

        /// <summary>
        /// Prinad view with seven columns. Five are bracketed, including name_god and pri_sokr7.
        /// act sits fifth, between bracketed aliases, so inserting a column in either SELECT list
        /// without the matching change in the other shifts every later argument by one.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView184()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.Prinad",
                                                                    @"
    SELECT VALUE -- Constructing Prinad
        [YasenModelOld.Prinad](T1.[Prinad.pri_kpri], T1.[Prinad.pri_name], T1.[Prinad.pri_sokr], T1.[Prinad.pri_namepp], T1.Prinad_act, T1.[Prinad.pri_sokr7], T1.[Prinad.name_god])
    FROM (
        SELECT 
            T.pri_kpri AS [Prinad.pri_kpri], 
            T.pri_name AS [Prinad.pri_name], 
            T.pri_sokr AS [Prinad.pri_sokr], 
            T.pri_namepp AS [Prinad.pri_namepp], 
            T.act AS Prinad_act, 
            T.pri_sokr7 AS [Prinad.pri_sokr7], 
            T.name_god AS [Prinad.name_god], 
            True AS _from0
        FROM YasenModelOldStoreContainer.Prinad AS T
    ) AS T1");
        }

        /// <summary>
        /// Pstate view with five columns. short_name is bracketed, while sokr3 has no underscore
        /// and becomes Pstate_sokr3.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView185()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.Pstate",
                                                                    @"
    SELECT VALUE -- Constructing Pstate
        [YasenModelOld.Pstate](T1.Pstate_kod, T1.Pstate_name, T1.[Pstate.short_name], T1.Pstate_sokr3, T1.Pstate_act)
    FROM (
        SELECT 
            T.kod AS Pstate_kod, 
            T.name AS Pstate_name, 
            T.short_name AS [Pstate.short_name], 
            T.sokr3 AS Pstate_sokr3, 
            T.act AS Pstate_act, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Pstate AS T
    ) AS T1");
        }

        /// <summary>
        /// Pvid view with four columns. Store column pvid is aliased Pvid_pvid1 and fills the
        /// second slot, the same renaming seen for Marka, while id_pvid is bracketed.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView186()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.Pvid",
                                                                    @"
    SELECT VALUE -- Constructing Pvid
        [YasenModelOld.Pvid](T1.[Pvid.id_pvid], T1.Pvid_pvid1, T1.Pvid_name, T1.Pvid_act)
    FROM (
        SELECT 
            T.id_pvid AS [Pvid.id_pvid], 
            T.pvid AS Pvid_pvid1, 
            T.name AS Pvid_name, 
            T.act AS Pvid_act, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Pvid AS T
    ) AS T1");
        }

        /// <summary>
        /// Spob view with four columns. The three spo_ columns are bracketed, and act becomes
        /// Spob_act.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView187()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.Spob",
                                                                    @"
    SELECT VALUE -- Constructing Spob
        [YasenModelOld.Spob](T1.[Spob.spo_kod], T1.[Spob.spo_name], T1.[Spob.spo_sokr], T1.Spob_act)
    FROM (
        SELECT 
            T.spo_kod AS [Spob.spo_kod], 
            T.spo_name AS [Spob.spo_name], 
            T.spo_sokr AS [Spob.spo_sokr], 
            T.act AS Spob_act, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Spob AS T
    ) AS T1");
        }

        /// <summary>
        /// Sr view with five columns. FireFightingResourceId has no underscore, so it uses the
        /// alias Sr_FireFightingResourceId and is passed last. The three sr_ columns are bracketed.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView188()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.Sr",
                                                                    @"
    SELECT VALUE -- Constructing Sr
        [YasenModelOld.Sr](T1.[Sr.sr_kod], T1.[Sr.sr_name], T1.[Sr.sr_sokr], T1.Sr_act, T1.Sr_FireFightingResourceId)
    FROM (
        SELECT 
            T.sr_kod AS [Sr.sr_kod], 
            T.sr_name AS [Sr.sr_name], 
            T.sr_sokr AS [Sr.sr_sokr], 
            T.act AS Sr_act, 
            T.FireFightingResourceId AS Sr_FireFightingResourceId, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Sr AS T
    ) AS T1");
        }

        /// <summary>
        /// StavkaNalet view with 11 columns. Like NaletGruppa it carries n1 through n6 in order,
        /// which must stay aligned between both lists. id_marka is the only bracketed alias.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView189()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.StavkaNalet",
                                                                    @"
    SELECT VALUE -- Constructing StavkaNalet
        [YasenModelOld.StavkaNalet](T1.StavkaNalet_id, T1.[StavkaNalet.id_marka], T1.StavkaNalet_dDate, T1.StavkaNalet_n1, T1.StavkaNalet_n2, T1.StavkaNalet_n3, T1.StavkaNalet_n4, T1.StavkaNalet_n5, T1.StavkaNalet_n6, T1.StavkaNalet_dEdit, T1.StavkaNalet_DateModify)
    FROM (
        SELECT 
            T.id AS StavkaNalet_id, 
            T.id_marka AS [StavkaNalet.id_marka], 
            T.dDate AS StavkaNalet_dDate, 
            T.n1 AS StavkaNalet_n1, 
            T.n2 AS StavkaNalet_n2, 
            T.n3 AS StavkaNalet_n3, 
            T.n4 AS StavkaNalet_n4, 
            T.n5 AS StavkaNalet_n5, 
            T.n6 AS StavkaNalet_n6, 
            T.dEdit AS StavkaNalet_dEdit, 
            T.DateModify AS StavkaNalet_DateModify, 
            True AS _from0
        FROM YasenModelOldStoreContainer.StavkaNalet AS T
    ) AS T1");
        }

        /// <summary>
        /// Tip view with five columns, the same shape as Sr with tip_ columns.
        /// FireFightingResourceId is again passed in the fifth and final position.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView190()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.Tip",
                                                                    @"
    SELECT VALUE -- Constructing Tip
        [YasenModelOld.Tip](T1.[Tip.tip_kod], T1.[Tip.tip_name], T1.[Tip.tip_sokr], T1.Tip_act, T1.Tip_FireFightingResourceId)
    FROM (
        SELECT 
            T.tip_kod AS [Tip.tip_kod], 
            T.tip_name AS [Tip.tip_name], 
            T.tip_sokr AS [Tip.tip_sokr], 
            T.act AS Tip_act, 
            T.FireFightingResourceId AS Tip_FireFightingResourceId, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Tip AS T
    ) AS T1");
        }

        /// <summary>
        /// Vrem view with four columns. Store column vrem becomes Vrem_vrem1 in the second slot,
        /// and the one-letter column q passes through as Vrem_q. Id_vrem is bracketed.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView191()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.Vrem",
                                                                    @"
    SELECT VALUE -- Constructing Vrem
        [YasenModelOld.Vrem](T1.[Vrem.Id_vrem], T1.Vrem_vrem1, T1.Vrem_q, T1.Vrem_act)
    FROM (
        SELECT 
            T.Id_vrem AS [Vrem.Id_vrem], 
            T.vrem AS Vrem_vrem1, 
            T.q AS Vrem_q, 
            T.act AS Vrem_act, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Vrem AS T
    ) AS T1");
        }

        /// <summary>
        /// Zem view with four columns. The three zem_ columns are bracketed, and act fills the last
        /// slot.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView192()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.Zem",
                                                                    @"
    SELECT VALUE -- Constructing Zem
        [YasenModelOld.Zem](T1.[Zem.zem_kod], T1.[Zem.zem_name], T1.[Zem.zem_sokr], T1.Zem_act)
    FROM (
        SELECT 
            T.zem_kod AS [Zem.zem_kod], 
            T.zem_name AS [Zem.zem_name], 
            T.zem_sokr AS [Zem.zem_sokr], 
            T.act AS Zem_act, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Zem AS T
    ) AS T1");
        }

        /// <summary>
        /// Zona view with six columns. The three zon_ columns are bracketed. nKrupSquare and
        /// DateModify have no underscore and follow act as Zona_nKrupSquare and Zona_DateModify.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView193()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.Zona",
                                                                    @"
    SELECT VALUE -- Constructing Zona
        [YasenModelOld.Zona](T1.[Zona.zon_kod], T1.[Zona.zon_name], T1.[Zona.zon_sokr], T1.Zona_act, T1.Zona_nKrupSquare, T1.Zona_DateModify)
    FROM (
        SELECT 
            T.zon_kod AS [Zona.zon_kod], 
            T.zon_name AS [Zona.zon_name], 
            T.zon_sokr AS [Zona.zon_sokr], 
            T.act AS Zona_act, 
            T.nKrupSquare AS Zona_nKrupSquare, 
            T.DateModify AS Zona_DateModify, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Zona AS T
    ) AS T1");
        }

        /// <summary>
        /// PeopleWork view with 13 columns. No column name contains an underscore, so every alias
        /// uses the PeopleWork_ prefix and none needs brackets.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView194()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.PeopleWork",
                                                                    @"
    SELECT VALUE -- Constructing PeopleWork
        [YasenModelOld.PeopleWork](T1.PeopleWork_PeopleWorkId, T1.PeopleWork_ExternalId, T1.PeopleWork_DinamikaId, T1.PeopleWork_Delivered, T1.PeopleWork_Working, T1.PeopleWork_Required, T1.PeopleWork_Exported, T1.PeopleWork_DeliveredAir, T1.PeopleWork_ByAviabase, T1.PeopleWork_DateModify, T1.PeopleWork_PeopleTypeId, T1.PeopleWork_Planned, T1.PeopleWork_FireFightingFormationId)
    FROM (
        SELECT 
            T.PeopleWorkId AS PeopleWork_PeopleWorkId, 
            T.ExternalId AS PeopleWork_ExternalId, 
            T.DinamikaId AS PeopleWork_DinamikaId, 
            T.Delivered AS PeopleWork_Delivered, 
            T.Working AS PeopleWork_Working, 
            T.Required AS PeopleWork_Required, 
            T.Exported AS PeopleWork_Exported, 
            T.DeliveredAir AS PeopleWork_DeliveredAir, 
            T.ByAviabase AS PeopleWork_ByAviabase, 
            T.DateModify AS PeopleWork_DateModify, 
            T.PeopleTypeId AS PeopleWork_PeopleTypeId, 
            T.Planned AS PeopleWork_Planned, 
            T.FireFightingFormationId AS PeopleWork_FireFightingFormationId, 
            True AS _from0
        FROM YasenModelOldStoreContainer.PeopleWork AS T
    ) AS T1");
        }

        /// <summary>
        /// TechnicWork view with ten columns, all unbracketed for the same reason as PeopleWork.
        /// PeopleTypeId, DinamikaId and FireFightingFormationId appear in both views, but each view
        /// reads only its own table.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView195()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.TechnicWork",
                                                                    @"
    SELECT VALUE -- Constructing TechnicWork
        [YasenModelOld.TechnicWork](T1.TechnicWork_TechnicWorkId, T1.TechnicWork_ExternalId, T1.TechnicWork_DinamikaId, T1.TechnicWork_PeopleTypeId, T1.TechnicWork_TechnicTypeId, T1.TechnicWork_Amount, T1.TechnicWork_Required, T1.TechnicWork_DateModify, T1.TechnicWork_Planned, T1.TechnicWork_FireFightingFormationId)
    FROM (
        SELECT 
            T.TechnicWorkId AS TechnicWork_TechnicWorkId, 
            T.ExternalId AS TechnicWork_ExternalId, 
            T.DinamikaId AS TechnicWork_DinamikaId, 
            T.PeopleTypeId AS TechnicWork_PeopleTypeId, 
            T.TechnicTypeId AS TechnicWork_TechnicTypeId, 
            T.Amount AS TechnicWork_Amount, 
            T.Required AS TechnicWork_Required, 
            T.DateModify AS TechnicWork_DateModify, 
            T.Planned AS TechnicWork_Planned, 
            T.FireFightingFormationId AS TechnicWork_FireFightingFormationId, 
            True AS _from0
        FROM YasenModelOldStoreContainer.TechnicWork AS T
    ) AS T1");
        }

        /// <summary>
        /// ISDMFireZona view, the smallest in this class. Two store columns, Id and Name, feed a
        /// two-argument constructor, and the inner SELECT has three columns once _from0 is counted.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView196()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.ISDMFireZona",
                                                                    @"
    SELECT VALUE -- Constructing ISDMFireZona
        [YasenModelOld.ISDMFireZona](T1.ISDMFireZona_Id, T1.ISDMFireZona_Name)
    FROM (
        SELECT 
            T.Id AS ISDMFireZona_Id, 
            T.Name AS ISDMFireZona_Name, 
            True AS _from0
        FROM YasenModelOldStoreContainer.ISDMFireZona AS T
    ) AS T1");
        }

        /// <summary>
        /// DinamikaKvartal view with five columns, all unbracketed. Kvartal and Vydel come last, in
        /// fourth and fifth position.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView197()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.DinamikaKvartal",
                                                                    @"
    SELECT VALUE -- Constructing DinamikaKvartal
        [YasenModelOld.DinamikaKvartal](T1.DinamikaKvartal_DinamikaKvartalId, T1.DinamikaKvartal_DinamikaId, T1.DinamikaKvartal_LeshozPartId, T1.DinamikaKvartal_Kvartal, T1.DinamikaKvartal_Vydel)
    FROM (
        SELECT 
            T.DinamikaKvartalId AS DinamikaKvartal_DinamikaKvartalId, 
            T.DinamikaId AS DinamikaKvartal_DinamikaId, 
            T.LeshozPartId AS DinamikaKvartal_LeshozPartId, 
            T.Kvartal AS DinamikaKvartal_Kvartal, 
            T.Vydel AS DinamikaKvartal_Vydel, 
            True AS _from0
        FROM YasenModelOldStoreContainer.DinamikaKvartal AS T
    ) AS T1");
        }

        /// <summary>
        /// Dogovor view with nine columns. id_podr is the only bracketed alias. The columns lNds,
        /// lAct, dEdit and DateModify pass through unchanged in the order shown.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView198()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.Dogovor",
                                                                    @"
    SELECT VALUE -- Constructing Dogovor
        [YasenModelOld.Dogovor](T1.Dogovor_id, T1.[Dogovor.id_podr], T1.Dogovor_cNum, T1.Dogovor_lNds, T1.Dogovor_dDate, T1.Dogovor_cPrim, T1.Dogovor_dEdit, T1.Dogovor_lAct, T1.Dogovor_DateModify)
    FROM (
        SELECT 
            T.id AS Dogovor_id, 
            T.id_podr AS [Dogovor.id_podr], 
            T.cNum AS Dogovor_cNum, 
            T.lNds AS Dogovor_lNds, 
            T.dDate AS Dogovor_dDate, 
            T.cPrim AS Dogovor_cPrim, 
            T.dEdit AS Dogovor_dEdit, 
            T.lAct AS Dogovor_lAct, 
            T.DateModify AS Dogovor_DateModify, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Dogovor AS T
    ) AS T1");
        }

        /// <summary>
        /// VS view with ten columns. id_marka and id_Dogovor are bracketed, and they keep the
        /// casing of their store columns. Price and FlightTime close the constructor list in ninth
        /// and tenth position.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView199()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(
                                                                    @"YasenOldEntities.VS",
                                                                    @"
    SELECT VALUE -- Constructing VS
        [YasenModelOld.VS](T1.VS_id, T1.[VS.id_marka], T1.[VS.id_Dogovor], T1.VS_lVed, T1.VS_cNum, T1.VS_dEdit, T1.VS_lAct, T1.VS_DateModify, T1.VS_Price, T1.VS_FlightTime)
    FROM (
        SELECT 
            T.id AS VS_id, 
            T.id_marka AS [VS.id_marka], 
            T.id_Dogovor AS [VS.id_Dogovor], 
            T.lVed AS VS_lVed, 
            T.cNum AS VS_cNum, 
            T.dEdit AS VS_dEdit, 
            T.lAct AS VS_lAct, 
            T.DateModify AS VS_DateModify, 
            T.Price AS VS_Price, 
            T.FlightTime AS VS_FlightTime, 
            True AS _from0
        FROM YasenModelOldStoreContainer.VS AS T
    ) AS T1");
        }

    }
}
