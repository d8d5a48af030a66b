/*
 * Supplies fourteen Entity SQL view definitions, one per store entity set, each returned as a
 * key/value pair whose key is the store set's name in YasenModelOldStoreContainer and whose value
 * is a query that rebuilds that set's rows from the matching conceptual set in YasenOldEntities.
 * Every view has the same two-level shape: an inner SELECT copies each property of the conceptual
 * entity under an alias, and an outer SELECT VALUE passes those aliases by position to the store
 * type's constructor. No view filters, joins or discriminates by type, so each store row comes
 * from exactly one conceptual entity with every column copied unchanged. The getters share no
 * state and can be called in any order, since each builds a new pair from constant strings.
 */
namespace Edm_EntityMappingGeneratedViews
{
    public sealed partial class ViewsForBaseEntitySets5172F5B11D4E29D56CBFD3DCA0D49B315F82E0707278E7758D554787129B3A39 : System.Data.Mapping.EntityViewContainer
    {
        /// <summary>
        /// Builds the view for the avia_21_Month store set; the key and query are compile-time
        /// constants, so every call yields an equal pair and nothing is cached or shared with the
        /// other getters.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView63()
        {
            // The inner query gives each of the 16 properties a bracketed alias such as
            // [avia_21_Month.id]; the brackets make the dot part of one identifier rather than a
            // member access. The outer constructor binds arguments by position, so their order
            // must follow the store type's property order, and swapping two same-typed arguments
            // would silently put one column's value into the other. The constant _from0 column is
            // produced but never read by the outer projection.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.avia_21_Month", @"
    SELECT VALUE -- Constructing avia_21_Month
        [YasenModelOld.Store.avia_21_Month](T1.[avia_21_Month.id], T1.[avia_21_Month.cOKPO], T1.[avia_21_Month.dDate], T1.[avia_21_Month.cKod], T1.[avia_21_Month.ter], T1.[avia_21_Month.pri_kpri], T1.[avia_21_Month.nKol], T1.[avia_21_Month.nPl], T1.[avia_21_Month.nPl_Verh], T1.[avia_21_Month.nPl_podz], T1.[avia_21_Month.nPl_nepokr], T1.[avia_21_Month.nPl_neles], T1.[avia_21_Month.dEdit], T1.[avia_21_Month.cEdit], T1.[avia_21_Month.lAct], T1.[avia_21_Month.nLikv])
    FROM (
        SELECT 
            T.id AS [avia_21_Month.id], 
            T.cOKPO AS [avia_21_Month.cOKPO], 
            T.dDate AS [avia_21_Month.dDate], 
            T.cKod AS [avia_21_Month.cKod], 
            T.ter AS [avia_21_Month.ter], 
            T.pri_kpri AS [avia_21_Month.pri_kpri], 
            T.nKol AS [avia_21_Month.nKol], 
            T.nPl AS [avia_21_Month.nPl], 
            T.nPl_Verh AS [avia_21_Month.nPl_Verh], 
            T.nPl_podz AS [avia_21_Month.nPl_podz], 
            T.nPl_nepokr AS [avia_21_Month.nPl_nepokr], 
            T.nPl_neles AS [avia_21_Month.nPl_neles], 
            T.dEdit AS [avia_21_Month.dEdit], 
            T.cEdit AS [avia_21_Month.cEdit], 
            T.lAct AS [avia_21_Month.lAct], 
            T.nLikv AS [avia_21_Month.nLikv], 
            True AS _from0
        FROM YasenOldEntities.avia_21_Month AS T
    ) AS T1");
        }
        /// <summary>
        /// Returns the avia_22_Dinamika view, which copies 26 properties, more than any other view
        /// here except Avia_23.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView64()
        {
            // Adding a property to this set means editing two places: a T.x AS
            // [avia_22_Dinamika.x] line in the inner SELECT and a T1 argument at the matching
            // position in the constructor call, because the argument count has to equal the store
            // type's property count.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.avia_22_Dinamika", @"
    SELECT VALUE -- Constructing avia_22_Dinamika
        [YasenModelOld.Store.avia_22_Dinamika](T1.[avia_22_Dinamika.id], T1.[avia_22_Dinamika.cKod_Fire], T1.[avia_22_Dinamika.cKod], T1.[avia_22_Dinamika.tDateTime], T1.[avia_22_Dinamika.kod_neosm], T1.[avia_22_Dinamika.nPles], T1.[avia_22_Dinamika.nPverh], T1.[avia_22_Dinamika.nPpodz], T1.[avia_22_Dinamika.nPnepokr], T1.[avia_22_Dinamika.nPneles], T1.[avia_22_Dinamika.kod_sost], T1.[avia_22_Dinamika.kod_PlHar], T1.[avia_22_Dinamika.nPeople], T1.[avia_22_Dinamika.nPDPS], T1.[avia_22_Dinamika.nTs], T1.[avia_22_Dinamika.nBuld], T1.[avia_22_Dinamika.nTrakt], T1.[avia_22_Dinamika.nPM], T1.[avia_22_Dinamika.dEdit], T1.[avia_22_Dinamika.cEdit], T1.[avia_22_Dinamika.lAct], T1.[avia_22_Dinamika.nKPO_Nesterov], T1.[avia_22_Dinamika.extreme_ball], T1.[avia_22_Dinamika.extreme_estimation], T1.[avia_22_Dinamika.FireBorderLength], T1.[avia_22_Dinamika.nVeter])
    FROM (
        SELECT 
            T.id AS [avia_22_Dinamika.id], 
            T.cKod_Fire AS [avia_22_Dinamika.cKod_Fire], 
            T.cKod AS [avia_22_Dinamika.cKod], 
            T.tDateTime AS [avia_22_Dinamika.tDateTime], 
            T.kod_neosm AS [avia_22_Dinamika.kod_neosm], 
            T.nPles AS [avia_22_Dinamika.nPles], 
            T.nPverh AS [avia_22_Dinamika.nPverh], 
            T.nPpodz AS [avia_22_Dinamika.nPpodz], 
            T.nPnepokr AS [avia_22_Dinamika.nPnepokr], 
            T.nPneles AS [avia_22_Dinamika.nPneles], 
            T.kod_sost AS [avia_22_Dinamika.kod_sost], 
            T.kod_PlHar AS [avia_22_Dinamika.kod_PlHar], 
            T.nPeople AS [avia_22_Dinamika.nPeople], 
            T.nPDPS AS [avia_22_Dinamika.nPDPS], 
            T.nTs AS [avia_22_Dinamika.nTs], 
            T.nBuld AS [avia_22_Dinamika.nBuld], 
            T.nTrakt AS [avia_22_Dinamika.nTrakt], 
            T.nPM AS [avia_22_Dinamika.nPM], 
            T.dEdit AS [avia_22_Dinamika.dEdit], 
            T.cEdit AS [avia_22_Dinamika.cEdit], 
            T.lAct AS [avia_22_Dinamika.lAct], 
            T.nKPO_Nesterov AS [avia_22_Dinamika.nKPO_Nesterov], 
            T.extreme_ball AS [avia_22_Dinamika.extreme_ball], 
            T.extreme_estimation AS [avia_22_Dinamika.extreme_estimation], 
            T.FireBorderLength AS [avia_22_Dinamika.FireBorderLength], 
            T.nVeter AS [avia_22_Dinamika.nVeter], 
            True AS _from0
        FROM YasenOldEntities.avia_22_Dinamika AS T
    ) AS T1");
        }
        /// <summary>
        /// Returns the avia_22_KrupFire view; LesnichestvaId is copied as a plain scalar with no
        /// join to the Lesnichestva set built in GetView69, so this view does not check that a
        /// matching row exists.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView65()
        {
            // The argument list mirrors the inner SELECT line for line, which keeps the two lists
            // easy to compare; for example, the sixth argument is ter and the seventh nPl_Obnar,
            // in both places.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.avia_22_KrupFire", @"
    SELECT VALUE -- Constructing avia_22_KrupFire
        [YasenModelOld.Store.avia_22_KrupFire](T1.[avia_22_KrupFire.id], T1.[avia_22_KrupFire.cOKPO], T1.[avia_22_KrupFire.dDate], T1.[avia_22_KrupFire.nNumber], T1.[avia_22_KrupFire.pri_kpri], T1.[avia_22_KrupFire.ter], T1.[avia_22_KrupFire.nPl_Obnar], T1.[avia_22_KrupFire.name_lesh], T1.[avia_22_KrupFire.les_kod], T1.[avia_22_KrupFire.pr_kod], T1.[avia_22_KrupFire.zon_kod], T1.[avia_22_KrupFire.alo_bzo], T1.[avia_22_KrupFire.dEdit], T1.[avia_22_KrupFire.cEdit], T1.[avia_22_KrupFire.lAct], T1.[avia_22_KrupFire.id_ISDM], T1.[avia_22_KrupFire.fShirota], T1.[avia_22_KrupFire.fDolgota], T1.[avia_22_KrupFire.nMStCod], T1.[avia_22_KrupFire.cMStName], T1.[avia_22_KrupFire.extreme_ball], T1.[avia_22_KrupFire.extreme_estimation], T1.[avia_22_KrupFire.nRastMst], T1.[avia_22_KrupFire.LesnichestvaId])
    FROM (
        SELECT 
            T.id AS [avia_22_KrupFire.id], 
            T.cOKPO AS [avia_22_KrupFire.cOKPO], 
            T.dDate AS [avia_22_KrupFire.dDate], 
            T.nNumber AS [avia_22_KrupFire.nNumber], 
            T.pri_kpri AS [avia_22_KrupFire.pri_kpri], 
            T.ter AS [avia_22_KrupFire.ter], 
            T.nPl_Obnar AS [avia_22_KrupFire.nPl_Obnar], 
            T.name_lesh AS [avia_22_KrupFire.name_lesh], 
            T.les_kod AS [avia_22_KrupFire.les_kod], 
            T.pr_kod AS [avia_22_KrupFire.pr_kod], 
            T.zon_kod AS [avia_22_KrupFire.zon_kod], 
            T.alo_bzo AS [avia_22_KrupFire.alo_bzo], 
            T.dEdit AS [avia_22_KrupFire.dEdit], 
            T.cEdit AS [avia_22_KrupFire.cEdit], 
            T.lAct AS [avia_22_KrupFire.lAct], 
            T.id_ISDM AS [avia_22_KrupFire.id_ISDM], 
            T.fShirota AS [avia_22_KrupFire.fShirota], 
            T.fDolgota AS [avia_22_KrupFire.fDolgota], 
            T.nMStCod AS [avia_22_KrupFire.nMStCod], 
            T.cMStName AS [avia_22_KrupFire.cMStName], 
            T.extreme_ball AS [avia_22_KrupFire.extreme_ball], 
            T.extreme_estimation AS [avia_22_KrupFire.extreme_estimation], 
            T.nRastMst AS [avia_22_KrupFire.nRastMst], 
            T.LesnichestvaId AS [avia_22_KrupFire.LesnichestvaId], 
            True AS _from0
        FROM YasenOldEntities.avia_22_KrupFire AS T
    ) AS T1");
        }
        /// <summary>
        /// Returns the Avia_23 view, by far the widest here at 83 properties, with the key column
        /// id at position 67 rather than first.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView66()
        {
            // Since the constructor is positional, the arguments follow the store type's property
            // order: Bzo is argument 1, Tip1_id through Tip8_id span arguments 38 to 45, Sr1_id
            // through Sr8_id span 46 to 53, id is 67 and PlpokRez is 83. Each alias in the outer
            // list must name one defined by the inner query, so a column added to one list and not
            // the other breaks the whole view.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.Avia_23", @"
    SELECT VALUE -- Constructing Avia_23
        [YasenModelOld.Store.Avia_23](T1.[Avia_23.Bzo], T1.[Avia_23.lBzo], T1.[Avia_23.Okpo], T1.[Avia_23.Prinad_id], T1.[Avia_23.Zona_id], T1.[Avia_23.Region], T1.[Avia_23.nTk], T1.[Avia_23.nNp], T1.[Avia_23.dDateOb], T1.[Avia_23.Spob_id], T1.[Avia_23.nPlob], T1.[Avia_23.nVeter], T1.[Avia_23.nKpoOb], T1.[Avia_23.Prich_id], T1.[Avia_23.nRastNp], T1.[Avia_23.nRastMv], T1.[Avia_23.nRastPt], T1.[Avia_23.Poroda_id], T1.[Avia_23.Pokrov_id], T1.[Avia_23.Katles_id], T1.[Avia_23.Katzem_id], T1.[Avia_23.dDateSv], T1.[Avia_23.dDateNt], T1.[Avia_23.nPrki], T1.[Avia_23.nSpuski], T1.[Avia_23.nAps], T1.[Avia_23.nLoh], T1.[Avia_23.nNas], T1.[Avia_23.nGruz], T1.[Avia_23.dDateLok], T1.[Avia_23.dDateLik], T1.[Avia_23.nKpoLik], T1.[Avia_23.nPlLes], T1.[Avia_23.nPlVer], T1.[Avia_23.nPlPod], T1.[Avia_23.nPlNepokr], T1.[Avia_23.nPlNles], T1.[Avia_23.Tip1_id], T1.[Avia_23.Tip2_id], T1.[Avia_23.Tip3_id], T1.[Avia_23.Tip4_id], T1.[Avia_23.Tip5_id], T1.[Avia_23.Tip6_id], T1.[Avia_23.Tip7_id], T1.[Avia_23.Tip8_id], T1.[Avia_23.Sr1_id], T1.[Avia_23.Sr2_id], T1.[Avia_23.Sr3_id], T1.[Avia_23.Sr4_id], T1.[Avia_23.Sr5_id], T1.[Avia_23.Sr6_id], T1.[Avia_23.Sr7_id], T1.[Avia_23.Sr8_id], T1.[Avia_23.dDateFros], T1.[Avia_23.nZatrAb], T1.[Avia_23.nArenda], T1.[Avia_23.nTushen], T1.[Avia_23.nZatrSum], T1.[Avia_23.nAps_Nt], T1.[Avia_23.nLoh_Nt], T1.[Avia_23.nNas_Nt], T1.[Avia_23.nGruz_Nt], T1.[Avia_23.nAps_Vs], T1.[Avia_23.nLoh_vs], T1.[Avia_23.nNas_vs], T1.[Avia_23.nGruz_vs], T1.[Avia_23.id], T1.[Avia_23.Ter_id], T1.[Avia_23.dEdit], T1.[Avia_23.cEdit], T1.[Avia_23.lAct], T1.[Avia_23.fShirota], T1.[Avia_23.fDolgota], T1.[Avia_23.lesn], T1.[Avia_23.nNKrup], T1.[Avia_23.nPlLes_ar], T1.[Avia_23.nPlVer_ar], T1.[Avia_23.nPlPod_ar], T1.[Avia_23.nPlNepokr_ar], T1.[Avia_23.nPlNles_ar], T1.[Avia_23.PlpokZas], T1.[Avia_23.PlpokExpl], T1.[Avia_23.PlpokRez])
    FROM (
        SELECT 
            T.Bzo AS [Avia_23.Bzo], 
            T.lBzo AS [Avia_23.lBzo], 
            T.Okpo AS [Avia_23.Okpo], 
            T.Prinad_id AS [Avia_23.Prinad_id], 
            T.Zona_id AS [Avia_23.Zona_id], 
            T.Region AS [Avia_23.Region], 
            T.nTk AS [Avia_23.nTk], 
            T.nNp AS [Avia_23.nNp], 
            T.dDateOb AS [Avia_23.dDateOb], 
            T.Spob_id AS [Avia_23.Spob_id], 
            T.nPlob AS [Avia_23.nPlob], 
            T.nVeter AS [Avia_23.nVeter], 
            T.nKpoOb AS [Avia_23.nKpoOb], 
            T.Prich_id AS [Avia_23.Prich_id], 
            T.nRastNp AS [Avia_23.nRastNp], 
            T.nRastMv AS [Avia_23.nRastMv], 
            T.nRastPt AS [Avia_23.nRastPt], 
            T.Poroda_id AS [Avia_23.Poroda_id], 
            T.Pokrov_id AS [Avia_23.Pokrov_id], 
            T.Katles_id AS [Avia_23.Katles_id], 
            T.Katzem_id AS [Avia_23.Katzem_id], 
            T.dDateSv AS [Avia_23.dDateSv], 
            T.dDateNt AS [Avia_23.dDateNt], 
            T.nPrki AS [Avia_23.nPrki], 
            T.nSpuski AS [Avia_23.nSpuski], 
            T.nAps AS [Avia_23.nAps], 
            T.nLoh AS [Avia_23.nLoh], 
            T.nNas AS [Avia_23.nNas], 
            T.nGruz AS [Avia_23.nGruz], 
            T.dDateLok AS [Avia_23.dDateLok], 
            T.dDateLik AS [Avia_23.dDateLik], 
            T.nKpoLik AS [Avia_23.nKpoLik], 
            T.nPlLes AS [Avia_23.nPlLes], 
            T.nPlVer AS [Avia_23.nPlVer], 
            T.nPlPod AS [Avia_23.nPlPod], 
            T.nPlNepokr AS [Avia_23.nPlNepokr], 
            T.nPlNles AS [Avia_23.nPlNles], 
            T.Tip1_id AS [Avia_23.Tip1_id], 
            T.Tip2_id AS [Avia_23.Tip2_id], 
            T.Tip3_id AS [Avia_23.Tip3_id], 
            T.Tip4_id AS [Avia_23.Tip4_id], 
            T.Tip5_id AS [Avia_23.Tip5_id], 
            T.Tip6_id AS [Avia_23.Tip6_id], 
            T.Tip7_id AS [Avia_23.Tip7_id], 
            T.Tip8_id AS [Avia_23.Tip8_id], 
            T.Sr1_id AS [Avia_23.Sr1_id], 
            T.Sr2_id AS [Avia_23.Sr2_id], 
            T.Sr3_id AS [Avia_23.Sr3_id], 
            T.Sr4_id AS [Avia_23.Sr4_id], 
            T.Sr5_id AS [Avia_23.Sr5_id], 
            T.Sr6_id AS [Avia_23.Sr6_id], 
            T.Sr7_id AS [Avia_23.Sr7_id], 
            T.Sr8_id AS [Avia_23.Sr8_id], 
            T.dDateFros AS [Avia_23.dDateFros], 
            T.nZatrAb AS [Avia_23.nZatrAb], 
            T.nArenda AS [Avia_23.nArenda], 
            T.nTushen AS [Avia_23.nTushen], 
            T.nZatrSum AS [Avia_23.nZatrSum], 
            T.nAps_Nt AS [Avia_23.nAps_Nt], 
            T.nLoh_Nt AS [Avia_23.nLoh_Nt], 
            T.nNas_Nt AS [Avia_23.nNas_Nt], 
            T.nGruz_Nt AS [Avia_23.nGruz_Nt], 
            T.nAps_Vs AS [Avia_23.nAps_Vs], 
            T.nLoh_vs AS [Avia_23.nLoh_vs], 
            T.nNas_vs AS [Avia_23.nNas_vs], 
            T.nGruz_vs AS [Avia_23.nGruz_vs], 
            T.id AS [Avia_23.id], 
            T.Ter_id AS [Avia_23.Ter_id], 
            T.dEdit AS [Avia_23.dEdit], 
            T.cEdit AS [Avia_23.cEdit], 
            T.lAct AS [Avia_23.lAct], 
            T.fShirota AS [Avia_23.fShirota], 
            T.fDolgota AS [Avia_23.fDolgota], 
            T.lesn AS [Avia_23.lesn], 
            T.nNKrup AS [Avia_23.nNKrup], 
            T.nPlLes_ar AS [Avia_23.nPlLes_ar], 
            T.nPlVer_ar AS [Avia_23.nPlVer_ar], 
            T.nPlPod_ar AS [Avia_23.nPlPod_ar], 
            T.nPlNepokr_ar AS [Avia_23.nPlNepokr_ar], 
            T.nPlNles_ar AS [Avia_23.nPlNles_ar], 
            T.PlpokZas AS [Avia_23.PlpokZas], 
            T.PlpokExpl AS [Avia_23.PlpokExpl], 
            T.PlpokRez AS [Avia_23.PlpokRez], 
            True AS _from0
        FROM YasenOldEntities.Avia_23 AS T
    ) AS T1");
        }
        /// <summary>
        /// Returns the ALO1 view, whose aliases mix two styles: most use an underscore form such as
        /// ALO1_id, while id_ter uses the bracketed form [ALO1.id_ter].
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView67()
        {
            // Alias names are independent of store column names; only a value's position in the
            // constructor call binds it to a store property, so here conceptual id (aliased
            // ALO1_id) fills the first store property and id_ter the fifth.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.ALO1", @"
    SELECT VALUE -- Constructing ALO1
        [YasenModelOld.Store.ALO1](T1.ALO1_id, T1.ALO1_cod, T1.ALO1_name, T1.ALO1_sokr, T1.[ALO1.id_ter], T1.ALO1_year, T1.ALO1_loc, T1.ALO1_poas, T1.ALO1_act)
    FROM (
        SELECT 
            T.id AS ALO1_id, 
            T.cod AS ALO1_cod, 
            T.name AS ALO1_name, 
            T.sokr AS ALO1_sokr, 
            T.id_ter AS [ALO1.id_ter], 
            T.year AS ALO1_year, 
            T.loc AS ALO1_loc, 
            T.poas AS ALO1_poas, 
            T.act AS ALO1_act, 
            True AS _from0
        FROM YasenOldEntities.ALO1 AS T
    ) AS T1");
        }
        /// <summary>
        /// Returns the Les1 view over a six-column lookup shape (cod, name, sokr, act, id, year)
        /// that Pokrov1, Poroda1, Prich1 and Spob1 repeat in the same order.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView68()
        {
            // Unlike the event tables, the key id comes fifth here, after cod, name, sokr and act,
            // so any change to the store type's property order has to be mirrored in this argument
            // list.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.Les1", @"
    SELECT VALUE -- Constructing Les1
        [YasenModelOld.Store.Les1](T1.Les1_cod, T1.Les1_name, T1.Les1_sokr, T1.Les1_act, T1.Les1_id, T1.Les1_year)
    FROM (
        SELECT 
            T.cod AS Les1_cod, 
            T.name AS Les1_name, 
            T.sokr AS Les1_sokr, 
            T.act AS Les1_act, 
            T.id AS Les1_id, 
            T.year AS Les1_year, 
            True AS _from0
        FROM YasenOldEntities.Les1 AS T
    ) AS T1");
        }
        /// <summary>
        /// Returns the Lesnichestva view: seven properties, no cod or sokr column, and year as the
        /// last argument.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView69()
        {
            // Four aliases (id_ter, kod_OIV, kod_LV, kod_LV_unikalniy) use the bracketed dotted
            // form and the other three the underscore form; both are ordinary aliases, and the
            // outer list refers to each exactly as the inner query defines it.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.Lesnichestva", @"
    SELECT VALUE -- Constructing Lesnichestva
        [YasenModelOld.Store.Lesnichestva](T1.Lesnichestva_id, T1.Lesnichestva_name, T1.[Lesnichestva.id_ter], T1.[Lesnichestva.kod_OIV], T1.[Lesnichestva.kod_LV], T1.[Lesnichestva.kod_LV_unikalniy], T1.Lesnichestva_year)
    FROM (
        SELECT 
            T.id AS Lesnichestva_id, 
            T.name AS Lesnichestva_name, 
            T.id_ter AS [Lesnichestva.id_ter], 
            T.kod_OIV AS [Lesnichestva.kod_OIV], 
            T.kod_LV AS [Lesnichestva.kod_LV], 
            T.kod_LV_unikalniy AS [Lesnichestva.kod_LV_unikalniy], 
            T.year AS Lesnichestva_year, 
            True AS _from0
        FROM YasenOldEntities.Lesnichestva AS T
    ) AS T1");
        }
        /// <summary>
        /// Returns the Pokrov1 view with the same six-column order as Les1; only the entity names
        /// and alias prefixes differ.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView70()
        {
            // Each view string is a verbatim literal, so its line breaks and indentation become
            // part of the query text, and the -- Constructing line is an Entity SQL comment that
            // has no effect on the result.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.Pokrov1", @"
    SELECT VALUE -- Constructing Pokrov1
        [YasenModelOld.Store.Pokrov1](T1.Pokrov1_cod, T1.Pokrov1_name, T1.Pokrov1_sokr, T1.Pokrov1_act, T1.Pokrov1_id, T1.Pokrov1_year)
    FROM (
        SELECT 
            T.cod AS Pokrov1_cod, 
            T.name AS Pokrov1_name, 
            T.sokr AS Pokrov1_sokr, 
            T.act AS Pokrov1_act, 
            T.id AS Pokrov1_id, 
            T.year AS Pokrov1_year, 
            True AS _from0
        FROM YasenOldEntities.Pokrov1 AS T
    ) AS T1");
        }
        /// <summary>
        /// Returns the Poroda1 view, identical in shape to Les1 and Pokrov1.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView71()
        {
            // The constructor receives Poroda1_cod as argument 1 and Poroda1_year as argument 6;
            // reordering only the inner SELECT lines would change nothing, because only the outer
            // argument order decides which store property each value fills.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.Poroda1", @"
    SELECT VALUE -- Constructing Poroda1
        [YasenModelOld.Store.Poroda1](T1.Poroda1_cod, T1.Poroda1_name, T1.Poroda1_sokr, T1.Poroda1_act, T1.Poroda1_id, T1.Poroda1_year)
    FROM (
        SELECT 
            T.cod AS Poroda1_cod, 
            T.name AS Poroda1_name, 
            T.sokr AS Poroda1_sokr, 
            T.act AS Poroda1_act, 
            T.id AS Poroda1_id, 
            T.year AS Poroda1_year, 
            True AS _from0
        FROM YasenOldEntities.Poroda1 AS T
    ) AS T1");
        }
        /// <summary>
        /// Returns the Prich1 view, another copy of the six-column lookup shape.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView72()
        {
            // Nothing in the query filters on act or year, so inactive rows and rows of any year
            // in the conceptual set map to store rows the same way as active ones.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.Prich1", @"
    SELECT VALUE -- Constructing Prich1
        [YasenModelOld.Store.Prich1](T1.Prich1_cod, T1.Prich1_name, T1.Prich1_sokr, T1.Prich1_act, T1.Prich1_id, T1.Prich1_year)
    FROM (
        SELECT 
            T.cod AS Prich1_cod, 
            T.name AS Prich1_name, 
            T.sokr AS Prich1_sokr, 
            T.act AS Prich1_act, 
            T.id AS Prich1_id, 
            T.year AS Prich1_year, 
            True AS _from0
        FROM YasenOldEntities.Prich1 AS T
    ) AS T1");
        }
        /// <summary>
        /// Returns the Prinad1 view: the six-column lookup shape plus a seventh property, name_god,
        /// appended last.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView73()
        {
            // name_god takes the bracketed alias [Prinad1.name_god] while the six shared columns
            // keep the Prinad1_ prefix, and it must stay the seventh constructor argument to land
            // in the store property after year.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.Prinad1", @"
    SELECT VALUE -- Constructing Prinad1
        [YasenModelOld.Store.Prinad1](T1.Prinad1_cod, T1.Prinad1_name, T1.Prinad1_sokr, T1.Prinad1_act, T1.Prinad1_id, T1.Prinad1_year, T1.[Prinad1.name_god])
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
        FROM YasenOldEntities.Prinad1 AS T
    ) AS T1");
        }
        /// <summary>
        /// Returns the Spob1 view, the last set here that uses the plain six-column lookup shape.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView74()
        {
            // The key couples this query to the Spob1 store set, and the constructor name
            // [YasenModelOld.Store.Spob1] couples it to the store type; renaming the set means
            // changing the key, and renaming the type means changing the constructor.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.Spob1", @"
    SELECT VALUE -- Constructing Spob1
        [YasenModelOld.Store.Spob1](T1.Spob1_cod, T1.Spob1_name, T1.Spob1_sokr, T1.Spob1_act, T1.Spob1_id, T1.Spob1_year)
    FROM (
        SELECT 
            T.cod AS Spob1_cod, 
            T.name AS Spob1_name, 
            T.sokr AS Spob1_sokr, 
            T.act AS Spob1_act, 
            T.id AS Spob1_id, 
            T.year AS Spob1_year, 
            True AS _from0
        FROM YasenOldEntities.Spob1 AS T
    ) AS T1");
        }
        /// <summary>
        /// Returns the Ter1 view: eight properties, no sokr, with id_alo and id_okrug placed second
        /// and third, right after cod.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView75()
        {
            // id_alo and id_okrug are copied as plain values with no join to ALO1 or any other
            // set, and nPl is the eighth and final constructor argument.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.Ter1", @"
    SELECT VALUE -- Constructing Ter1
        [YasenModelOld.Store.Ter1](T1.Ter1_cod, T1.[Ter1.id_alo], T1.[Ter1.id_okrug], T1.Ter1_name, T1.Ter1_act, T1.Ter1_id, T1.Ter1_year, T1.Ter1_nPl)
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
        FROM YasenOldEntities.Ter1 AS T
    ) AS T1");
        }
        /// <summary>
        /// Returns the Tip1 view: the six-column lookup shape with sokr17 inserted between sokr and
        /// act, for seven properties.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView76()
        {
            // Because sokr17 sits fourth, act, id and year move to arguments 5, 6 and 7, unlike
            // Les1 where they are 4, 5 and 6; copying another lookup view's argument list into
            // this one would misplace those three values.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.Tip1", @"
    SELECT VALUE -- Constructing Tip1
        [YasenModelOld.Store.Tip1](T1.Tip1_cod, T1.Tip1_name, T1.Tip1_sokr, T1.Tip1_sokr17, T1.Tip1_act, T1.Tip1_id, T1.Tip1_year)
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
        FROM YasenOldEntities.Tip1 AS T
    ) AS T1");
        }
    }
}
