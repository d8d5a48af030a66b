/*
 * Holds one private method per table of the YasenModelOld store model, and each returns the Entity
 * SQL view that Entity Framework's EntityViewContainer uses to express that table in terms of the
 * YasenOldEntities conceptual sets. Every method returns a new KeyValuePair: the key is the store
 * set's full name, and the value is a query. The inner SELECT of that query renames each
 * conceptual property to an alias, and the outer SELECT VALUE passes those aliases by position to
 * the store type's constructor. The methods share no state and don't depend on each other, so they
 * can be called in any order. Each view must stay in step with the mapping, because a renamed,
 * added or reordered column breaks the matching constructor call.
 */
namespace Edm_EntityMappingGeneratedViews
{
    using System.Data.Mapping;
    
    public sealed partial class ViewsForBaseEntitySets5172F5B11D4E29D56CBFD3DCA0D49B315F82E0707278E7758D554787129B3A39 : EntityViewContainer
    {
        /// <summary>
        /// Returns the NaletWork view. The inner query reads every row of the conceptual NaletWork
        /// set with no WHERE clause or join, and the outer query builds one
        /// YasenModelOld.Store.NaletWork per row, so an empty set yields an empty view.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView34()
        {
            // Constructor arguments are positional and must follow the store type's member order.
            // Swapping T1.NaletWork_nTime and T1.[NaletWork.id_fires], for instance, would hand
            // each value to the other column or fail type checking. Names containing an
            // underscore, such as Id_vrem, take the bracketed alias [NaletWork.Id_vrem], while
            // names without one, such as nTime, take NaletWork_nTime.
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.NaletWork", @"
    SELECT VALUE -- Constructing NaletWork
        [YasenModelOld.Store.NaletWork](T1.NaletWork_id, T1.[NaletWork.Id_vrem], T1.[NaletWork.id_nalet], T1.NaletWork_nTime, T1.[NaletWork.id_fires], T1.NaletWork_nSliv, T1.NaletWork_nVozd, T1.NaletWork_dEdit, T1.NaletWork_PrinadId, T1.NaletWork_TrainingJump, T1.NaletWork_TrainingDescent)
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
            T.PrinadId AS NaletWork_PrinadId, 
            T.TrainingJump AS NaletWork_TrainingJump, 
            T.TrainingDescent AS NaletWork_TrainingDescent, 
            True AS _from0
        FROM YasenOldEntities.NaletWork AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the Nevisad view, a row-for-row projection of four columns. The constant _from0
        /// column is computed in the inner query but never passed to the constructor.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView35()
        {
            // The outer query must write short_name with the same brackets, [Nevisad.short_name].
            // Left unbracketed, the dotted name would be read as a member access on T1.Nevisad
            // instead of a single alias.
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.Nevisad", @"
    SELECT VALUE -- Constructing Nevisad
        [YasenModelOld.Store.Nevisad](T1.Nevisad_kod, T1.Nevisad_name, T1.[Nevisad.short_name], T1.Nevisad_act)
    FROM (
        SELECT 
            T.kod AS Nevisad_kod, 
            T.name AS Nevisad_name, 
            T.short_name AS [Nevisad.short_name], 
            T.act AS Nevisad_act, 
            True AS _from0
        FROM YasenOldEntities.Nevisad AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the Plhar view with five columns. short5 has no underscore and becomes
        /// Plhar_short5, while short_name takes the bracketed [Plhar.short_name] form.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView36()
        {
            // Key and query are verbatim string literals, so the line breaks and indentation
            // inside the query are part of the text.
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.Plhar", @"
    SELECT VALUE -- Constructing Plhar
        [YasenModelOld.Store.Plhar](T1.Plhar_kod, T1.Plhar_name, T1.[Plhar.short_name], T1.Plhar_short5, T1.Plhar_act)
    FROM (
        SELECT 
            T.kod AS Plhar_kod, 
            T.name AS Plhar_name, 
            T.short_name AS [Plhar.short_name], 
            T.short5 AS Plhar_short5, 
            T.act AS Plhar_act, 
            True AS _from0
        FROM YasenOldEntities.Plhar AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the Podr view. None of its six column names contain an underscore, so every
        /// alias uses the Podr_ prefix and none needs brackets.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView37()
        {
            // The key joins the store container name and the set name,
            // YasenModelOldStoreContainer.Podr. It must name the same set whose type the query
            // constructs, here YasenModelOld.Store.Podr.
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.Podr", @"
    SELECT VALUE -- Constructing Podr
        [YasenModelOld.Store.Podr](T1.Podr_id, T1.Podr_cName, T1.Podr_lAvia, T1.Podr_dEdit, T1.Podr_lAct, T1.Podr_DateModify)
    FROM (
        SELECT 
            T.id AS Podr_id, 
            T.cName AS Podr_cName, 
            T.lAvia AS Podr_lAvia, 
            T.dEdit AS Podr_dEdit, 
            T.lAct AS Podr_lAct, 
            T.DateModify AS Podr_DateModify, 
            True AS _from0
        FROM YasenOldEntities.Podr AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the Pokrov view. pok_kod, pok_name and pok_sokr all contain underscores and get
        /// bracketed aliases, which leaves only act in the Pokrov_act form.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView38()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.Pokrov", @"
    SELECT VALUE -- Constructing Pokrov
        [YasenModelOld.Store.Pokrov](T1.[Pokrov.pok_kod], T1.[Pokrov.pok_name], T1.[Pokrov.pok_sokr], T1.Pokrov_act)
    FROM (
        SELECT 
            T.pok_kod AS [Pokrov.pok_kod], 
            T.pok_name AS [Pokrov.pok_name], 
            T.pok_sokr AS [Pokrov.pok_sokr], 
            T.act AS Pokrov_act, 
            True AS _from0
        FROM YasenOldEntities.Pokrov AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the Poroda view. It has the same four-column shape as Pokrov: three bracketed
        /// por_ columns, then act as Poroda_act.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView39()
        {
            // The constructor takes the key column [Poroda.por_kod] first, which matches the order
            // of the inner projection.
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.Poroda", @"
    SELECT VALUE -- Constructing Poroda
        [YasenModelOld.Store.Poroda](T1.[Poroda.por_kod], T1.[Poroda.por_name], T1.[Poroda.por_sokr], T1.Poroda_act)
    FROM (
        SELECT 
            T.por_kod AS [Poroda.por_kod], 
            T.por_name AS [Poroda.por_name], 
            T.por_sokr AS [Poroda.por_sokr], 
            T.act AS Poroda_act, 
            True AS _from0
        FROM YasenOldEntities.Poroda AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the Prich view. It has the same shape again, with pr_kod, pr_name and pr_sokr
        /// bracketed and act last.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView40()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.Prich", @"
    SELECT VALUE -- Constructing Prich
        [YasenModelOld.Store.Prich](T1.[Prich.pr_kod], T1.[Prich.pr_name], T1.[Prich.pr_sokr], T1.Prich_act)
    FROM (
        SELECT 
            T.pr_kod AS [Prich.pr_kod], 
            T.pr_name AS [Prich.pr_name], 
            T.pr_sokr AS [Prich.pr_sokr], 
            T.act AS Prich_act, 
            True AS _from0
        FROM YasenOldEntities.Prich AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the Prinad view with seven columns. Six contain underscores, including name_god,
        /// which lacks the pri_ prefix but still becomes [Prinad.name_god]; only act takes the
        /// Prinad_act form.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView41()
        {
            // act sits fifth, between pri_namepp and pri_sokr7, and not last. A column added here
            // has to go in the position the store type declares, not simply at the end.
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.Prinad", @"
    SELECT VALUE -- Constructing Prinad
        [YasenModelOld.Store.Prinad](T1.[Prinad.pri_kpri], T1.[Prinad.pri_name], T1.[Prinad.pri_sokr], T1.[Prinad.pri_namepp], T1.Prinad_act, T1.[Prinad.pri_sokr7], T1.[Prinad.name_god])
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
        FROM YasenOldEntities.Prinad AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the Pstate view with five columns. Only short_name is bracketed; kod, name,
        /// sokr3 and act use the Pstate_ prefix.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView42()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.Pstate", @"
    SELECT VALUE -- Constructing Pstate
        [YasenModelOld.Store.Pstate](T1.Pstate_kod, T1.Pstate_name, T1.[Pstate.short_name], T1.Pstate_sokr3, T1.Pstate_act)
    FROM (
        SELECT 
            T.kod AS Pstate_kod, 
            T.name AS Pstate_name, 
            T.short_name AS [Pstate.short_name], 
            T.sokr3 AS Pstate_sokr3, 
            T.act AS Pstate_act, 
            True AS _from0
        FROM YasenOldEntities.Pstate AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the Pvid view. id_pvid is bracketed, and T.pvid1 is read under the alias
        /// Pvid_pvid, so the conceptual and store member names differ here. A rename on either side
        /// has to keep this pairing by hand.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView43()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.Pvid", @"
    SELECT VALUE -- Constructing Pvid
        [YasenModelOld.Store.Pvid](T1.[Pvid.id_pvid], T1.Pvid_pvid, T1.Pvid_name, T1.Pvid_act)
    FROM (
        SELECT 
            T.id_pvid AS [Pvid.id_pvid], 
            T.pvid1 AS Pvid_pvid, 
            T.name AS Pvid_name, 
            T.act AS Pvid_act, 
            True AS _from0
        FROM YasenOldEntities.Pvid AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the Spob view, four columns in the same code, name, short name and act layout as
        /// Pokrov, with spo_ names bracketed.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView44()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.Spob", @"
    SELECT VALUE -- Constructing Spob
        [YasenModelOld.Store.Spob](T1.[Spob.spo_kod], T1.[Spob.spo_name], T1.[Spob.spo_sokr], T1.Spob_act)
    FROM (
        SELECT 
            T.spo_kod AS [Spob.spo_kod], 
            T.spo_name AS [Spob.spo_name], 
            T.spo_sokr AS [Spob.spo_sokr], 
            T.act AS Spob_act, 
            True AS _from0
        FROM YasenOldEntities.Spob AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the Sr view. After the bracketed sr_ columns and act, it carries
        /// FireFightingResourceId as a fifth, unbracketed column.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView45()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.Sr", @"
    SELECT VALUE -- Constructing Sr
        [YasenModelOld.Store.Sr](T1.[Sr.sr_kod], T1.[Sr.sr_name], T1.[Sr.sr_sokr], T1.Sr_act, T1.Sr_FireFightingResourceId)
    FROM (
        SELECT 
            T.sr_kod AS [Sr.sr_kod], 
            T.sr_name AS [Sr.sr_name], 
            T.sr_sokr AS [Sr.sr_sokr], 
            T.act AS Sr_act, 
            T.FireFightingResourceId AS Sr_FireFightingResourceId, 
            True AS _from0
        FROM YasenOldEntities.Sr AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the StavkaNalet view with eleven columns. Only id_marka is bracketed.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView46()
        {
            // n1 to n6 reach the constructor in that exact order. Because they sit side by side, a
            // misordering might still type-check and quietly store each value under another
            // column.
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.StavkaNalet", @"
    SELECT VALUE -- Constructing StavkaNalet
        [YasenModelOld.Store.StavkaNalet](T1.StavkaNalet_id, T1.[StavkaNalet.id_marka], T1.StavkaNalet_dDate, T1.StavkaNalet_n1, T1.StavkaNalet_n2, T1.StavkaNalet_n3, T1.StavkaNalet_n4, T1.StavkaNalet_n5, T1.StavkaNalet_n6, T1.StavkaNalet_dEdit, T1.StavkaNalet_DateModify)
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
        FROM YasenOldEntities.StavkaNalet AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the Tip view. It has the same layout as Sr: three bracketed tip_ columns, act,
        /// then FireFightingResourceId.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView47()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.Tip", @"
    SELECT VALUE -- Constructing Tip
        [YasenModelOld.Store.Tip](T1.[Tip.tip_kod], T1.[Tip.tip_name], T1.[Tip.tip_sokr], T1.Tip_act, T1.Tip_FireFightingResourceId)
    FROM (
        SELECT 
            T.tip_kod AS [Tip.tip_kod], 
            T.tip_name AS [Tip.tip_name], 
            T.tip_sokr AS [Tip.tip_sokr], 
            T.act AS Tip_act, 
            T.FireFightingResourceId AS Tip_FireFightingResourceId, 
            True AS _from0
        FROM YasenOldEntities.Tip AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the Vrem view. As in Pvid, the conceptual property vrem1 is aliased Vrem_vrem,
        /// and Id_vrem takes the bracketed form [Vrem.Id_vrem].
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView48()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.Vrem", @"
    SELECT VALUE -- Constructing Vrem
        [YasenModelOld.Store.Vrem](T1.[Vrem.Id_vrem], T1.Vrem_vrem, T1.Vrem_q, T1.Vrem_act)
    FROM (
        SELECT 
            T.Id_vrem AS [Vrem.Id_vrem], 
            T.vrem1 AS Vrem_vrem, 
            T.q AS Vrem_q, 
            T.act AS Vrem_act, 
            True AS _from0
        FROM YasenOldEntities.Vrem AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the Zem view, a four-column projection with bracketed zem_ names and act as
        /// Zem_act.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView49()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.Zem", @"
    SELECT VALUE -- Constructing Zem
        [YasenModelOld.Store.Zem](T1.[Zem.zem_kod], T1.[Zem.zem_name], T1.[Zem.zem_sokr], T1.Zem_act)
    FROM (
        SELECT 
            T.zem_kod AS [Zem.zem_kod], 
            T.zem_name AS [Zem.zem_name], 
            T.zem_sokr AS [Zem.zem_sokr], 
            T.act AS Zem_act, 
            True AS _from0
        FROM YasenOldEntities.Zem AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the Zona view. After the bracketed zon_ columns and act come nKrupSquare and
        /// DateModify, both in the Zona_ form.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView50()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.Zona", @"
    SELECT VALUE -- Constructing Zona
        [YasenModelOld.Store.Zona](T1.[Zona.zon_kod], T1.[Zona.zon_name], T1.[Zona.zon_sokr], T1.Zona_act, T1.Zona_nKrupSquare, T1.Zona_DateModify)
    FROM (
        SELECT 
            T.zon_kod AS [Zona.zon_kod], 
            T.zon_name AS [Zona.zon_name], 
            T.zon_sokr AS [Zona.zon_sokr], 
            T.act AS Zona_act, 
            T.nKrupSquare AS Zona_nKrupSquare, 
            T.DateModify AS Zona_DateModify, 
            True AS _from0
        FROM YasenOldEntities.Zona AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the PeopleWork view. At thirteen columns it is tied with RoutePoint for the most
        /// in this class, and no name contains an underscore, so every alias is prefixed
        /// PeopleWork_.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView51()
        {
            // The constructor argument list repeats all thirteen inner aliases in the same order.
            // Adding a column means editing both lists.
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.PeopleWork", @"
    SELECT VALUE -- Constructing PeopleWork
        [YasenModelOld.Store.PeopleWork](T1.PeopleWork_PeopleWorkId, T1.PeopleWork_ExternalId, T1.PeopleWork_DinamikaId, T1.PeopleWork_Delivered, T1.PeopleWork_Working, T1.PeopleWork_Required, T1.PeopleWork_Exported, T1.PeopleWork_DeliveredAir, T1.PeopleWork_ByAviabase, T1.PeopleWork_DateModify, T1.PeopleWork_PeopleTypeId, T1.PeopleWork_Planned, T1.PeopleWork_FireFightingFormationId)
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
        FROM YasenOldEntities.PeopleWork AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the TechnicWork view with ten columns, all aliased in the TechnicWork_ form.
        /// PeopleTypeId and TechnicTypeId sit between DinamikaId and Amount.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView52()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.TechnicWork", @"
    SELECT VALUE -- Constructing TechnicWork
        [YasenModelOld.Store.TechnicWork](T1.TechnicWork_TechnicWorkId, T1.TechnicWork_ExternalId, T1.TechnicWork_DinamikaId, T1.TechnicWork_PeopleTypeId, T1.TechnicWork_TechnicTypeId, T1.TechnicWork_Amount, T1.TechnicWork_Required, T1.TechnicWork_DateModify, T1.TechnicWork_Planned, T1.TechnicWork_FireFightingFormationId)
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
        FROM YasenOldEntities.TechnicWork AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the ISDMFireZona view. With only Id and Name it is one of the two smallest views
        /// here, along with ISDMFireExclusionReason.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView53()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.ISDMFireZona", @"
    SELECT VALUE -- Constructing ISDMFireZona
        [YasenModelOld.Store.ISDMFireZona](T1.ISDMFireZona_Id, T1.ISDMFireZona_Name)
    FROM (
        SELECT 
            T.Id AS ISDMFireZona_Id, 
            T.Name AS ISDMFireZona_Name, 
            True AS _from0
        FROM YasenOldEntities.ISDMFireZona AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the DinamikaKvartal view with five columns. Kvartal and Vydel are carried as-is
        /// under the DinamikaKvartal_ prefix.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView54()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.DinamikaKvartal", @"
    SELECT VALUE -- Constructing DinamikaKvartal
        [YasenModelOld.Store.DinamikaKvartal](T1.DinamikaKvartal_DinamikaKvartalId, T1.DinamikaKvartal_DinamikaId, T1.DinamikaKvartal_LeshozPartId, T1.DinamikaKvartal_Kvartal, T1.DinamikaKvartal_Vydel)
    FROM (
        SELECT 
            T.DinamikaKvartalId AS DinamikaKvartal_DinamikaKvartalId, 
            T.DinamikaId AS DinamikaKvartal_DinamikaId, 
            T.LeshozPartId AS DinamikaKvartal_LeshozPartId, 
            T.Kvartal AS DinamikaKvartal_Kvartal, 
            T.Vydel AS DinamikaKvartal_Vydel, 
            True AS _from0
        FROM YasenOldEntities.DinamikaKvartal AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the Dogovor view with nine columns. Only id_podr contains an underscore and
        /// becomes [Dogovor.id_podr].
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView55()
        {
            // The constructor order is id, id_podr, cNum, lNds, dDate, cPrim, dEdit, lAct,
            // DateModify, matching the inner projection one for one.
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.Dogovor", @"
    SELECT VALUE -- Constructing Dogovor
        [YasenModelOld.Store.Dogovor](T1.Dogovor_id, T1.[Dogovor.id_podr], T1.Dogovor_cNum, T1.Dogovor_lNds, T1.Dogovor_dDate, T1.Dogovor_cPrim, T1.Dogovor_dEdit, T1.Dogovor_lAct, T1.Dogovor_DateModify)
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
        FROM YasenOldEntities.Dogovor AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the VS view with ten columns. id_marka and id_Dogovor are bracketed; lVed, cNum,
        /// FlightTime, Price and the others use the VS_ prefix.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView56()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.VS", @"
    SELECT VALUE -- Constructing VS
        [YasenModelOld.Store.VS](T1.VS_id, T1.[VS.id_marka], T1.[VS.id_Dogovor], T1.VS_lVed, T1.VS_cNum, T1.VS_dEdit, T1.VS_lAct, T1.VS_DateModify, T1.VS_FlightTime, T1.VS_Price)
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
            T.FlightTime AS VS_FlightTime, 
            T.Price AS VS_Price, 
            True AS _from0
        FROM YasenOldEntities.VS AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the Route view with five columns: Id, Name, IsActive, LengthFlight and
        /// TimeFlight.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView57()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.Route", @"
    SELECT VALUE -- Constructing Route
        [YasenModelOld.Store.Route](T1.Route_Id, T1.Route_Name, T1.Route_IsActive, T1.Route_LengthFlight, T1.Route_TimeFlight)
    FROM (
        SELECT 
            T.Id AS Route_Id, 
            T.Name AS Route_Name, 
            T.IsActive AS Route_IsActive, 
            T.LengthFlight AS Route_LengthFlight, 
            T.TimeFlight AS Route_TimeFlight, 
            True AS _from0
        FROM YasenOldEntities.Route AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the Route2Point view. RouteId, RoutePointId and Number are copied straight
        /// through with no join to Route or RoutePoint.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView58()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.Route2Point", @"
    SELECT VALUE -- Constructing Route2Point
        [YasenModelOld.Store.Route2Point](T1.Route2Point_Id, T1.Route2Point_RouteId, T1.Route2Point_RoutePointId, T1.Route2Point_Number)
    FROM (
        SELECT 
            T.Id AS Route2Point_Id, 
            T.RouteId AS Route2Point_RouteId, 
            T.RoutePointId AS Route2Point_RoutePointId, 
            T.Number AS Route2Point_Number, 
            True AS _from0
        FROM YasenOldEntities.Route2Point AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the RoutePoint view with thirteen columns, all in the RoutePoint_ form.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView59()
        {
            // Latitude, Longitude and MagneticDeclination are adjacent. A reordering might still
            // type-check while swapping their values.
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.RoutePoint", @"
    SELECT VALUE -- Constructing RoutePoint
        [YasenModelOld.Store.RoutePoint](T1.RoutePoint_Id, T1.RoutePoint_Name, T1.RoutePoint_Latitude, T1.RoutePoint_Longitude, T1.RoutePoint_MagneticDeclination, T1.RoutePoint_IsAirField, T1.RoutePoint_ExcessKTA, T1.RoutePoint_LengthVPP, T1.RoutePoint_CoverVPP, T1.RoutePoint_CallDPRM, T1.RoutePoint_FrequencyDPRM, T1.RoutePoint_StartCourse, T1.RoutePoint_IsActive)
    FROM (
        SELECT 
            T.Id AS RoutePoint_Id, 
            T.Name AS RoutePoint_Name, 
            T.Latitude AS RoutePoint_Latitude, 
            T.Longitude AS RoutePoint_Longitude, 
            T.MagneticDeclination AS RoutePoint_MagneticDeclination, 
            T.IsAirField AS RoutePoint_IsAirField, 
            T.ExcessKTA AS RoutePoint_ExcessKTA, 
            T.LengthVPP AS RoutePoint_LengthVPP, 
            T.CoverVPP AS RoutePoint_CoverVPP, 
            T.CallDPRM AS RoutePoint_CallDPRM, 
            T.FrequencyDPRM AS RoutePoint_FrequencyDPRM, 
            T.StartCourse AS RoutePoint_StartCourse, 
            T.IsActive AS RoutePoint_IsActive, 
            True AS _from0
        FROM YasenOldEntities.RoutePoint AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the RouteSegment view. RoutePointBegin and RoutePointEnd are copied as plain
        /// columns, in that order, ahead of MagneticAngle, Distance and HeightRelief.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView60()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.RouteSegment", @"
    SELECT VALUE -- Constructing RouteSegment
        [YasenModelOld.Store.RouteSegment](T1.RouteSegment_Id, T1.RouteSegment_RoutePointBegin, T1.RouteSegment_RoutePointEnd, T1.RouteSegment_MagneticAngle, T1.RouteSegment_Distance, T1.RouteSegment_HeightRelief)
    FROM (
        SELECT 
            T.Id AS RouteSegment_Id, 
            T.RoutePointBegin AS RouteSegment_RoutePointBegin, 
            T.RoutePointEnd AS RouteSegment_RoutePointEnd, 
            T.MagneticAngle AS RouteSegment_MagneticAngle, 
            T.Distance AS RouteSegment_Distance, 
            T.HeightRelief AS RouteSegment_HeightRelief, 
            True AS _from0
        FROM YasenOldEntities.RouteSegment AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the ISDMFireExclusionReason view, which has the same two-column Id and Name
        /// shape as ISDMFireZona.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView61()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.ISDMFireExclusionReason", @"
    SELECT VALUE -- Constructing ISDMFireExclusionReason
        [YasenModelOld.Store.ISDMFireExclusionReason](T1.ISDMFireExclusionReason_Id, T1.ISDMFireExclusionReason_Name)
    FROM (
        SELECT 
            T.Id AS ISDMFireExclusionReason_Id, 
            T.Name AS ISDMFireExclusionReason_Name, 
            True AS _from0
        FROM YasenOldEntities.ISDMFireExclusionReason AS T
    ) AS T1");
        }

        /// <summary>
        /// Returns the VSCostByType view with six columns. Unlike VS, its DogovorId and MarkaId
        /// contain no underscore, so they take the VSCostByType_ prefix with no brackets.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView62()
        {
            // The key ends with VSCostByType, and the query constructs
            // [YasenModelOld.Store.VSCostByType] from YasenOldEntities.VSCostByType. All three
            // names must change together if the set is renamed.
            return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.VSCostByType", @"
    SELECT VALUE -- Constructing VSCostByType
        [YasenModelOld.Store.VSCostByType](T1.VSCostByType_VSCostByTypeId, T1.VSCostByType_VremId, T1.VSCostByType_FlightTime, T1.VSCostByType_Price, T1.VSCostByType_DogovorId, T1.VSCostByType_MarkaId)
    FROM (
        SELECT 
            T.VSCostByTypeId AS VSCostByType_VSCostByTypeId, 
            T.VremId AS VSCostByType_VremId, 
            T.FlightTime AS VSCostByType_FlightTime, 
            T.Price AS VSCostByType_Price, 
            T.DogovorId AS VSCostByType_DogovorId, 
            T.MarkaId AS VSCostByType_MarkaId, 
            True AS _from0
        FROM YasenOldEntities.VSCostByType AS T
    ) AS T1");
        }
    }
}
