/*
 * Supplies Entity Framework query views for thirteen entity sets of the YasenOldEntities
 * container. Each method, GetView200 through GetView212, returns a pair: the qualified entity set
 * name, and an Entity SQL query that builds YasenModelOld entities from the table of the same name
 * in YasenModelOldStoreContainer. The methods belong to a partial
 * System.Data.Mapping.EntityViewContainer subclass, read no fields and share no state, so the
 * order of calls does not matter. Every query has the same two levels: an inner SELECT that
 * aliases each store column and adds a constant True column, and an outer SELECT VALUE that passes
 * those aliases to the entity type constructor. GetView207 to GetView209 assemble their longer
 * text from StringBuilder fragments, and the rest return verbatim literals.
 */
namespace Edm_EntityMappingGeneratedViews
{
    #pragma warning disable 1591
    
	#region App View Container for Entity Sets

	public sealed partial class ViewsForBaseEntitySets5172F5B11D4E29D56CBFD3DCA0D49B315F82E0707278E7758D554787129B3A39 : System.Data.Mapping.EntityViewContainer
	{
		/// <summary>
		/// Returns the view for YasenOldEntities.Route. The key names the entity set in the form
		/// container.set, and the value is Entity SQL that reads YasenModelOldStoreContainer.Route.
		/// The five arguments of the [YasenModelOld.Route] constructor are matched by position, not
		/// by name, so they must follow the property order of that entity type. For example, the
		/// fifth argument, T1.Route_TimeFlight, is filled from T.TimeFlight through the alias
		/// Route_TimeFlight.
		/// </summary>
		private System.Collections.Generic.KeyValuePair<string, string> GetView200()
		{
			// The inner SELECT gives each column an alias prefixed with the entity name, and the
			// outer constructor reads each alias back through T1. Renaming an alias in one place
			// but not the other leaves T1 pointing at a name the subquery does not produce, and
			// the query then fails to parse. The constant True AS _from0 column is selected but
			// never read by the outer constructor, so each table row yields exactly one Route.
			return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenOldEntities.Route", @"
    SELECT VALUE -- Constructing Route
        [YasenModelOld.Route](T1.Route_Id, T1.Route_Name, T1.Route_IsActive, T1.Route_LengthFlight, T1.Route_TimeFlight)
    FROM (
        SELECT 
            T.Id AS Route_Id, 
            T.Name AS Route_Name, 
            T.IsActive AS Route_IsActive, 
            T.LengthFlight AS Route_LengthFlight, 
            T.TimeFlight AS Route_TimeFlight, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Route AS T
    ) AS T1");
		}

		/// <summary>
		/// Maps Route2Point with four columns, in constructor order Id, RouteId, RoutePointId,
		/// Number. RouteId and RoutePointId are copied as plain scalar values. The query joins
		/// neither the Route table nor the RoutePoint table, so this view does not check that those
		/// values name existing rows.
		/// </summary>
		private System.Collections.Generic.KeyValuePair<string, string> GetView201()
		{
			// Has the same shape as the Route view; only the source table and the four aliases
			// differ, and each alias appears once in the inner list and once in the outer
			// constructor.
			return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenOldEntities.Route2Point", @"
    SELECT VALUE -- Constructing Route2Point
        [YasenModelOld.Route2Point](T1.Route2Point_Id, T1.Route2Point_RouteId, T1.Route2Point_RoutePointId, T1.Route2Point_Number)
    FROM (
        SELECT 
            T.Id AS Route2Point_Id, 
            T.RouteId AS Route2Point_RouteId, 
            T.RoutePointId AS Route2Point_RoutePointId, 
            T.Number AS Route2Point_Number, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Route2Point AS T
    ) AS T1");
		}

		/// <summary>
		/// Maps RoutePoint, the widest of the verbatim-literal views here, with thirteen
		/// constructor arguments. Because matching is positional, swapping two arguments of the
		/// same type is not rejected. If T1.RoutePoint_Latitude and T1.RoutePoint_Longitude were
		/// swapped, each RoutePoint would silently receive its latitude as longitude and the
		/// reverse. A swap between arguments of different types, such as Name and IsAirField, would
		/// instead show up as a type mismatch when the Entity SQL is processed.
		/// </summary>
		private System.Collections.Generic.KeyValuePair<string, string> GetView202()
		{
			// Latitude, Longitude and the other values pass through unchanged; the view applies no
			// conversion, rounding or range check to any column.
			return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenOldEntities.RoutePoint", @"
    SELECT VALUE -- Constructing RoutePoint
        [YasenModelOld.RoutePoint](T1.RoutePoint_Id, T1.RoutePoint_Name, T1.RoutePoint_Latitude, T1.RoutePoint_Longitude, T1.RoutePoint_MagneticDeclination, T1.RoutePoint_IsAirField, T1.RoutePoint_ExcessKTA, T1.RoutePoint_LengthVPP, T1.RoutePoint_CoverVPP, T1.RoutePoint_CallDPRM, T1.RoutePoint_FrequencyDPRM, T1.RoutePoint_StartCourse, T1.RoutePoint_IsActive)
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
        FROM YasenModelOldStoreContainer.RoutePoint AS T
    ) AS T1");
		}

		/// <summary>
		/// Maps RouteSegment with six columns. RoutePointBegin and RoutePointEnd are read as
		/// scalars from the same row, with no join to RoutePoint. A segment whose begin and end
		/// hold the same value is therefore returned as it is, because the view keeps no rule
		/// relating the two.
		/// </summary>
		private System.Collections.Generic.KeyValuePair<string, string> GetView203()
		{
			return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenOldEntities.RouteSegment", @"
    SELECT VALUE -- Constructing RouteSegment
        [YasenModelOld.RouteSegment](T1.RouteSegment_Id, T1.RouteSegment_RoutePointBegin, T1.RouteSegment_RoutePointEnd, T1.RouteSegment_MagneticAngle, T1.RouteSegment_Distance, T1.RouteSegment_HeightRelief)
    FROM (
        SELECT 
            T.Id AS RouteSegment_Id, 
            T.RoutePointBegin AS RouteSegment_RoutePointBegin, 
            T.RoutePointEnd AS RouteSegment_RoutePointEnd, 
            T.MagneticAngle AS RouteSegment_MagneticAngle, 
            T.Distance AS RouteSegment_Distance, 
            T.HeightRelief AS RouteSegment_HeightRelief, 
            True AS _from0
        FROM YasenModelOldStoreContainer.RouteSegment AS T
    ) AS T1");
		}

		/// <summary>
		/// Maps ISDMFireExclusionReason, the smallest view here: two columns, Id then Name, in that
		/// constructor order.
		/// </summary>
		private System.Collections.Generic.KeyValuePair<string, string> GetView204()
		{
			// Even with only two columns, the query keeps the subquery and the _from0 column, so
			// it has the same shape as every other view in this class.
			return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenOldEntities.ISDMFireExclusionReason", @"
    SELECT VALUE -- Constructing ISDMFireExclusionReason
        [YasenModelOld.ISDMFireExclusionReason](T1.ISDMFireExclusionReason_Id, T1.ISDMFireExclusionReason_Name)
    FROM (
        SELECT 
            T.Id AS ISDMFireExclusionReason_Id, 
            T.Name AS ISDMFireExclusionReason_Name, 
            True AS _from0
        FROM YasenModelOldStoreContainer.ISDMFireExclusionReason AS T
    ) AS T1");
		}

		/// <summary>
		/// Maps VSCostByType, whose identifying column is VSCostByTypeId rather than Id. The alias
		/// VSCostByType_VSCostByTypeId carries that name through and stays the first constructor
		/// argument. VremId, DogovorId and MarkaId are copied as scalars with no join to other
		/// tables.
		/// </summary>
		private System.Collections.Generic.KeyValuePair<string, string> GetView205()
		{
			return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenOldEntities.VSCostByType", @"
    SELECT VALUE -- Constructing VSCostByType
        [YasenModelOld.VSCostByType](T1.VSCostByType_VSCostByTypeId, T1.VSCostByType_VremId, T1.VSCostByType_FlightTime, T1.VSCostByType_Price, T1.VSCostByType_DogovorId, T1.VSCostByType_MarkaId)
    FROM (
        SELECT 
            T.VSCostByTypeId AS VSCostByType_VSCostByTypeId, 
            T.VremId AS VSCostByType_VremId, 
            T.FlightTime AS VSCostByType_FlightTime, 
            T.Price AS VSCostByType_Price, 
            T.DogovorId AS VSCostByType_DogovorId, 
            T.MarkaId AS VSCostByType_MarkaId, 
            True AS _from0
        FROM YasenModelOldStoreContainer.VSCostByType AS T
    ) AS T1");
		}

		/// <summary>
		/// Maps avia_21_Month with sixteen columns. Its aliases contain a dot, as in
		/// avia_21_Month.id, so each one is written as a bracketed escaped identifier, both where
		/// it is defined and where T1 reads it. Without the brackets, the dot would be parsed as
		/// member access on T1 and the name would not resolve.
		/// </summary>
		private System.Collections.Generic.KeyValuePair<string, string> GetView206()
		{
			return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenOldEntities.avia_21_Month", @"
    SELECT VALUE -- Constructing avia_21_Month
        [YasenModelOld.avia_21_Month](T1.[avia_21_Month.id], T1.[avia_21_Month.cOKPO], T1.[avia_21_Month.dDate], T1.[avia_21_Month.cKod], T1.[avia_21_Month.ter], T1.[avia_21_Month.pri_kpri], T1.[avia_21_Month.nKol], T1.[avia_21_Month.nPl], T1.[avia_21_Month.nPl_Verh], T1.[avia_21_Month.nPl_podz], T1.[avia_21_Month.nPl_nepokr], T1.[avia_21_Month.nPl_neles], T1.[avia_21_Month.dEdit], T1.[avia_21_Month.cEdit], T1.[avia_21_Month.lAct], T1.[avia_21_Month.nLikv])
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
        FROM YasenModelOldStoreContainer.avia_21_Month AS T
    ) AS T1");
		}

		/// <summary>
		/// Builds the view for avia_22_Dinamika, which has twenty-six columns, from consecutive
		/// string fragments instead of one literal. The fragments are joined in call order with
		/// nothing between them, so the text is correct only as a whole. Removing, reordering or
		/// inserting an Append changes the query.
		/// </summary>
		private System.Collections.Generic.KeyValuePair<string, string> GetView207()
		{
			// The capacity is only a size hint for the buffer. If edits make the text longer, the
			// builder enlarges itself, so a stale number costs an extra allocation but never
			// truncates the query.
			System.Text.StringBuilder builder = new System.Text.StringBuilder(2487);
			// Fragments break in the middle of tokens. This one ends with [YasenModelOld.avia and
			// the next starts with _22_Dinamika], and together they form the type name. To edit a
			// name, find all of its pieces across neighbouring fragments.
			builder.Append("\r\n    SELECT VALUE -- Constructing avia_22_Dinamika\r\n        [YasenModelOld.avia");
			builder.Append("_22_Dinamika](T1.[avia_22_Dinamika.id], T1.[avia_22_Dinamika.cKod_Fire], T1.[avi");
			builder.Append("a_22_Dinamika.cKod], T1.[avia_22_Dinamika.tDateTime], T1.[avia_22_Dinamika.kod_n");
			builder.Append("eosm], T1.[avia_22_Dinamika.nPles], T1.[avia_22_Dinamika.nPverh], T1.[avia_22_Di");
			builder.Append("namika.nPpodz], T1.[avia_22_Dinamika.nPnepokr], T1.[avia_22_Dinamika.nPneles], T");
			builder.Append("1.[avia_22_Dinamika.kod_sost], T1.[avia_22_Dinamika.kod_PlHar], T1.[avia_22_Dina");
			builder.Append("mika.nPeople], T1.[avia_22_Dinamika.nPDPS], T1.[avia_22_Dinamika.nTs], T1.[avia_");
			builder.Append("22_Dinamika.nBuld], T1.[avia_22_Dinamika.nTrakt], T1.[avia_22_Dinamika.nPM], T1.");
			builder.Append("[avia_22_Dinamika.dEdit], T1.[avia_22_Dinamika.cEdit], T1.[avia_22_Dinamika.lAct");
			builder.Append("], T1.[avia_22_Dinamika.nKPO_Nesterov], T1.[avia_22_Dinamika.extreme_ball], T1.[");
			builder.Append("avia_22_Dinamika.extreme_estimation], T1.[avia_22_Dinamika.FireBorderLength], T1");
			// This fragment closes the constructor argument list after nVeter and opens the FROM
			// subquery, so the outer projection ends here and the per-column alias list begins.
			builder.Append(".[avia_22_Dinamika.nVeter])\r\n    FROM (\r\n        SELECT \r\n            T.id AS [a");
			builder.Append("via_22_Dinamika.id], \r\n            T.cKod_Fire AS [avia_22_Dinamika.cKod_Fire], ");
			builder.Append("\r\n            T.cKod AS [avia_22_Dinamika.cKod], \r\n            T.tDateTime AS [a");
			builder.Append("via_22_Dinamika.tDateTime], \r\n            T.kod_neosm AS [avia_22_Dinamika.kod_n");
			builder.Append("eosm], \r\n            T.nPles AS [avia_22_Dinamika.nPles], \r\n            T.nPverh");
			builder.Append(" AS [avia_22_Dinamika.nPverh], \r\n            T.nPpodz AS [avia_22_Dinamika.nPpod");
			builder.Append("z], \r\n            T.nPnepokr AS [avia_22_Dinamika.nPnepokr], \r\n            T.nPn");
			builder.Append("eles AS [avia_22_Dinamika.nPneles], \r\n            T.kod_sost AS [avia_22_Dinamik");
			builder.Append("a.kod_sost], \r\n            T.kod_PlHar AS [avia_22_Dinamika.kod_PlHar], \r\n      ");
			builder.Append("      T.nPeople AS [avia_22_Dinamika.nPeople], \r\n            T.nPDPS AS [avia_22");
			builder.Append("_Dinamika.nPDPS], \r\n            T.nTs AS [avia_22_Dinamika.nTs], \r\n            T");
			builder.Append(".nBuld AS [avia_22_Dinamika.nBuld], \r\n            T.nTrakt AS [avia_22_Dinamika.");
			builder.Append("nTrakt], \r\n            T.nPM AS [avia_22_Dinamika.nPM], \r\n            T.dEdit AS");
			builder.Append(" [avia_22_Dinamika.dEdit], \r\n            T.cEdit AS [avia_22_Dinamika.cEdit], \r\n");
			builder.Append("            T.lAct AS [avia_22_Dinamika.lAct], \r\n            T.nKPO_Nesterov AS ");
			builder.Append("[avia_22_Dinamika.nKPO_Nesterov], \r\n            T.extreme_ball AS [avia_22_Dinam");
			builder.Append("ika.extreme_ball], \r\n            T.extreme_estimation AS [avia_22_Dinamika.extre");
			builder.Append("me_estimation], \r\n            T.FireBorderLength AS [avia_22_Dinamika.FireBorder");
			builder.Append("Length], \r\n            T.nVeter AS [avia_22_Dinamika.nVeter], \r\n            True");
			// The last fragments add the constant _from0 column, name the source table and close
			// the subquery as T1, the alias that the constructor arguments refer to.
			builder.Append(" AS _from0\r\n        FROM YasenModelOldStoreContainer.avia_22_Dinamika AS T\r\n    ");
			builder.Append(") AS T1");
			// The entity set name is a separate literal key; only the query text comes from the
			// builder.
			return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenOldEntities.avia_22_Dinamika", builder.ToString());
		}

		/// <summary>
		/// Builds the view for avia_22_KrupFire, which has twenty-four columns, using the same
		/// fragment technique. LesnichestvaId is copied as a plain scalar. The query does not join
		/// the Lesnichestva table mapped by GetView212, so the two views stay independent.
		/// </summary>
		private System.Collections.Generic.KeyValuePair<string, string> GetView208()
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder(2324);
			builder.Append("\r\n    SELECT VALUE -- Constructing avia_22_KrupFire\r\n        [YasenModelOld.avia");
			builder.Append("_22_KrupFire](T1.[avia_22_KrupFire.id], T1.[avia_22_KrupFire.cOKPO], T1.[avia_22");
			builder.Append("_KrupFire.dDate], T1.[avia_22_KrupFire.nNumber], T1.[avia_22_KrupFire.pri_kpri],");
			builder.Append(" T1.[avia_22_KrupFire.ter], T1.[avia_22_KrupFire.nPl_Obnar], T1.[avia_22_KrupFir");
			builder.Append("e.name_lesh], T1.[avia_22_KrupFire.les_kod], T1.[avia_22_KrupFire.pr_kod], T1.[a");
			builder.Append("via_22_KrupFire.zon_kod], T1.[avia_22_KrupFire.alo_bzo], T1.[avia_22_KrupFire.dE");
			builder.Append("dit], T1.[avia_22_KrupFire.cEdit], T1.[avia_22_KrupFire.lAct], T1.[avia_22_KrupF");
			builder.Append("ire.id_ISDM], T1.[avia_22_KrupFire.fShirota], T1.[avia_22_KrupFire.fDolgota], T1");
			builder.Append(".[avia_22_KrupFire.nMStCod], T1.[avia_22_KrupFire.cMStName], T1.[avia_22_KrupFir");
			builder.Append("e.extreme_ball], T1.[avia_22_KrupFire.extreme_estimation], T1.[avia_22_KrupFire.");
			builder.Append("nRastMst], T1.[avia_22_KrupFire.LesnichestvaId])\r\n    FROM (\r\n        SELECT \r\n ");
			builder.Append("           T.id AS [avia_22_KrupFire.id], \r\n            T.cOKPO AS [avia_22_Krup");
			builder.Append("Fire.cOKPO], \r\n            T.dDate AS [avia_22_KrupFire.dDate], \r\n            T.");
			builder.Append("nNumber AS [avia_22_KrupFire.nNumber], \r\n            T.pri_kpri AS [avia_22_Krup");
			builder.Append("Fire.pri_kpri], \r\n            T.ter AS [avia_22_KrupFire.ter], \r\n            T.n");
			builder.Append("Pl_Obnar AS [avia_22_KrupFire.nPl_Obnar], \r\n            T.name_lesh AS [avia_22_");
			builder.Append("KrupFire.name_lesh], \r\n            T.les_kod AS [avia_22_KrupFire.les_kod], \r\n  ");
			builder.Append("          T.pr_kod AS [avia_22_KrupFire.pr_kod], \r\n            T.zon_kod AS [avi");
			builder.Append("a_22_KrupFire.zon_kod], \r\n            T.alo_bzo AS [avia_22_KrupFire.alo_bzo], \r");
			builder.Append("\n            T.dEdit AS [avia_22_KrupFire.dEdit], \r\n            T.cEdit AS [avia");
			builder.Append("_22_KrupFire.cEdit], \r\n            T.lAct AS [avia_22_KrupFire.lAct], \r\n        ");
			builder.Append("    T.id_ISDM AS [avia_22_KrupFire.id_ISDM], \r\n            T.fShirota AS [avia_2");
			builder.Append("2_KrupFire.fShirota], \r\n            T.fDolgota AS [avia_22_KrupFire.fDolgota], \r");
			builder.Append("\n            T.nMStCod AS [avia_22_KrupFire.nMStCod], \r\n            T.cMStName A");
			builder.Append("S [avia_22_KrupFire.cMStName], \r\n            T.extreme_ball AS [avia_22_KrupFire");
			builder.Append(".extreme_ball], \r\n            T.extreme_estimation AS [avia_22_KrupFire.extreme_");
			builder.Append("estimation], \r\n            T.nRastMst AS [avia_22_KrupFire.nRastMst], \r\n        ");
			builder.Append("    T.LesnichestvaId AS [avia_22_KrupFire.LesnichestvaId], \r\n            True AS");
			builder.Append(" _from0\r\n        FROM YasenModelOldStoreContainer.avia_22_KrupFire AS T\r\n    ) A");
			// The closing AS T1 is split across this fragment and the previous one, as ) A and S
			// T1, so deleting either Append breaks the alias.
			builder.Append("S T1");
			return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenOldEntities.avia_22_KrupFire", builder.ToString());
		}

		/// <summary>
		/// Builds the view for Avia_23, the longest query in this class, with more than eighty
		/// columns. The constructor list begins with Bzo, and id appears only after nGruz_vs. The
		/// arguments follow the type's property order, so moving id to the front to match other
		/// views would misassign every value placed before it.
		/// </summary>
		private System.Collections.Generic.KeyValuePair<string, string> GetView209()
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder(5772);
			// The type name and the opening bracket of the first argument share this fragment, so
			// Avia_23.Bzo is split across two Append calls.
			builder.Append("\r\n    SELECT VALUE -- Constructing Avia_23\r\n        [YasenModelOld.Avia_23](T1.[");
			builder.Append("Avia_23.Bzo], T1.[Avia_23.lBzo], T1.[Avia_23.Okpo], T1.[Avia_23.Prinad_id], T1.[");
			builder.Append("Avia_23.Zona_id], T1.[Avia_23.Region], T1.[Avia_23.nTk], T1.[Avia_23.nNp], T1.[A");
			builder.Append("via_23.dDateOb], T1.[Avia_23.Spob_id], T1.[Avia_23.nPlob], T1.[Avia_23.nVeter], ");
			builder.Append("T1.[Avia_23.nKpoOb], T1.[Avia_23.Prich_id], T1.[Avia_23.nRastNp], T1.[Avia_23.nR");
			builder.Append("astMv], T1.[Avia_23.nRastPt], T1.[Avia_23.Poroda_id], T1.[Avia_23.Pokrov_id], T1");
			builder.Append(".[Avia_23.Katles_id], T1.[Avia_23.Katzem_id], T1.[Avia_23.dDateSv], T1.[Avia_23.");
			builder.Append("dDateNt], T1.[Avia_23.nPrki], T1.[Avia_23.nSpuski], T1.[Avia_23.nAps], T1.[Avia_");
			builder.Append("23.nLoh], T1.[Avia_23.nNas], T1.[Avia_23.nGruz], T1.[Avia_23.dDateLok], T1.[Avia");
			builder.Append("_23.dDateLik], T1.[Avia_23.nKpoLik], T1.[Avia_23.nPlLes], T1.[Avia_23.nPlVer], T");
			builder.Append("1.[Avia_23.nPlPod], T1.[Avia_23.nPlNepokr], T1.[Avia_23.nPlNles], T1.[Avia_23.Ti");
			builder.Append("p1_id], T1.[Avia_23.Tip2_id], T1.[Avia_23.Tip3_id], T1.[Avia_23.Tip4_id], T1.[Av");
			builder.Append("ia_23.Tip5_id], T1.[Avia_23.Tip6_id], T1.[Avia_23.Tip7_id], T1.[Avia_23.Tip8_id]");
			builder.Append(", T1.[Avia_23.Sr1_id], T1.[Avia_23.Sr2_id], T1.[Avia_23.Sr3_id], T1.[Avia_23.Sr4");
			builder.Append("_id], T1.[Avia_23.Sr5_id], T1.[Avia_23.Sr6_id], T1.[Avia_23.Sr7_id], T1.[Avia_23");
			builder.Append(".Sr8_id], T1.[Avia_23.dDateFros], T1.[Avia_23.nZatrAb], T1.[Avia_23.nArenda], T1");
			builder.Append(".[Avia_23.nTushen], T1.[Avia_23.nZatrSum], T1.[Avia_23.nAps_Nt], T1.[Avia_23.nLo");
			builder.Append("h_Nt], T1.[Avia_23.nNas_Nt], T1.[Avia_23.nGruz_Nt], T1.[Avia_23.nAps_Vs], T1.[Av");
			builder.Append("ia_23.nLoh_vs], T1.[Avia_23.nNas_vs], T1.[Avia_23.nGruz_vs], T1.[Avia_23.id], T1");
			builder.Append(".[Avia_23.Ter_id], T1.[Avia_23.dEdit], T1.[Avia_23.cEdit], T1.[Avia_23.lAct], T1");
			builder.Append(".[Avia_23.fShirota], T1.[Avia_23.fDolgota], T1.[Avia_23.lesn], T1.[Avia_23.nNKru");
			builder.Append("p], T1.[Avia_23.nPlLes_ar], T1.[Avia_23.nPlVer_ar], T1.[Avia_23.nPlPod_ar], T1.[");
			builder.Append("Avia_23.nPlNepokr_ar], T1.[Avia_23.nPlNles_ar], T1.[Avia_23.PlpokZas], T1.[Avia_");
			// The outer argument list ends with PlpokRez in this fragment. The alias list that
			// follows must define every name read above, but in any order, because T1 finds
			// subquery columns by name.
			builder.Append("23.PlpokExpl], T1.[Avia_23.PlpokRez])\r\n    FROM (\r\n        SELECT \r\n            ");
			builder.Append("T.Bzo AS [Avia_23.Bzo], \r\n            T.lBzo AS [Avia_23.lBzo], \r\n            T.");
			builder.Append("Okpo AS [Avia_23.Okpo], \r\n            T.Prinad_id AS [Avia_23.Prinad_id], \r\n    ");
			builder.Append("        T.Zona_id AS [Avia_23.Zona_id], \r\n            T.Region AS [Avia_23.Regio");
			builder.Append("n], \r\n            T.nTk AS [Avia_23.nTk], \r\n            T.nNp AS [Avia_23.nNp], ");
			builder.Append("\r\n            T.dDateOb AS [Avia_23.dDateOb], \r\n            T.Spob_id AS [Avia_2");
			builder.Append("3.Spob_id], \r\n            T.nPlob AS [Avia_23.nPlob], \r\n            T.nVeter AS ");
			builder.Append("[Avia_23.nVeter], \r\n            T.nKpoOb AS [Avia_23.nKpoOb], \r\n            T.Pr");
			builder.Append("ich_id AS [Avia_23.Prich_id], \r\n            T.nRastNp AS [Avia_23.nRastNp], \r\n  ");
			builder.Append("          T.nRastMv AS [Avia_23.nRastMv], \r\n            T.nRastPt AS [Avia_23.nR");
			builder.Append("astPt], \r\n            T.Poroda_id AS [Avia_23.Poroda_id], \r\n            T.Pokrov");
			builder.Append("_id AS [Avia_23.Pokrov_id], \r\n            T.Katles_id AS [Avia_23.Katles_id], \r\n");
			builder.Append("            T.Katzem_id AS [Avia_23.Katzem_id], \r\n            T.dDateSv AS [Avia");
			builder.Append("_23.dDateSv], \r\n            T.dDateNt AS [Avia_23.dDateNt], \r\n            T.nPrk");
			builder.Append("i AS [Avia_23.nPrki], \r\n            T.nSpuski AS [Avia_23.nSpuski], \r\n          ");
			builder.Append("  T.nAps AS [Avia_23.nAps], \r\n            T.nLoh AS [Avia_23.nLoh], \r\n          ");
			builder.Append("  T.nNas AS [Avia_23.nNas], \r\n            T.nGruz AS [Avia_23.nGruz], \r\n        ");
			builder.Append("    T.dDateLok AS [Avia_23.dDateLok], \r\n            T.dDateLik AS [Avia_23.dDate");
			builder.Append("Lik], \r\n            T.nKpoLik AS [Avia_23.nKpoLik], \r\n            T.nPlLes AS [A");
			builder.Append("via_23.nPlLes], \r\n            T.nPlVer AS [Avia_23.nPlVer], \r\n            T.nPlP");
			builder.Append("od AS [Avia_23.nPlPod], \r\n            T.nPlNepokr AS [Avia_23.nPlNepokr], \r\n    ");
			builder.Append("        T.nPlNles AS [Avia_23.nPlNles], \r\n            T.Tip1_id AS [Avia_23.Tip1");
			builder.Append("_id], \r\n            T.Tip2_id AS [Avia_23.Tip2_id], \r\n            T.Tip3_id AS [");
			builder.Append("Avia_23.Tip3_id], \r\n            T.Tip4_id AS [Avia_23.Tip4_id], \r\n            T.");
			builder.Append("Tip5_id AS [Avia_23.Tip5_id], \r\n            T.Tip6_id AS [Avia_23.Tip6_id], \r\n  ");
			builder.Append("          T.Tip7_id AS [Avia_23.Tip7_id], \r\n            T.Tip8_id AS [Avia_23.Ti");
			builder.Append("p8_id], \r\n            T.Sr1_id AS [Avia_23.Sr1_id], \r\n            T.Sr2_id AS [A");
			builder.Append("via_23.Sr2_id], \r\n            T.Sr3_id AS [Avia_23.Sr3_id], \r\n            T.Sr4_");
			builder.Append("id AS [Avia_23.Sr4_id], \r\n            T.Sr5_id AS [Avia_23.Sr5_id], \r\n          ");
			builder.Append("  T.Sr6_id AS [Avia_23.Sr6_id], \r\n            T.Sr7_id AS [Avia_23.Sr7_id], \r\n  ");
			builder.Append("          T.Sr8_id AS [Avia_23.Sr8_id], \r\n            T.dDateFros AS [Avia_23.dD");
			builder.Append("ateFros], \r\n            T.nZatrAb AS [Avia_23.nZatrAb], \r\n            T.nArenda ");
			builder.Append("AS [Avia_23.nArenda], \r\n            T.nTushen AS [Avia_23.nTushen], \r\n          ");
			builder.Append("  T.nZatrSum AS [Avia_23.nZatrSum], \r\n            T.nAps_Nt AS [Avia_23.nAps_Nt]");
			builder.Append(", \r\n            T.nLoh_Nt AS [Avia_23.nLoh_Nt], \r\n            T.nNas_Nt AS [Avia");
			builder.Append("_23.nNas_Nt], \r\n            T.nGruz_Nt AS [Avia_23.nGruz_Nt], \r\n            T.nA");
			builder.Append("ps_Vs AS [Avia_23.nAps_Vs], \r\n            T.nLoh_vs AS [Avia_23.nLoh_vs], \r\n    ");
			builder.Append("        T.nNas_vs AS [Avia_23.nNas_vs], \r\n            T.nGruz_vs AS [Avia_23.nGr");
			builder.Append("uz_vs], \r\n            T.id AS [Avia_23.id], \r\n            T.Ter_id AS [Avia_23.T");
			builder.Append("er_id], \r\n            T.dEdit AS [Avia_23.dEdit], \r\n            T.cEdit AS [Avia");
			builder.Append("_23.cEdit], \r\n            T.lAct AS [Avia_23.lAct], \r\n            T.fShirota AS ");
			builder.Append("[Avia_23.fShirota], \r\n            T.fDolgota AS [Avia_23.fDolgota], \r\n          ");
			builder.Append("  T.lesn AS [Avia_23.lesn], \r\n            T.nNKrup AS [Avia_23.nNKrup], \r\n      ");
			builder.Append("      T.nPlLes_ar AS [Avia_23.nPlLes_ar], \r\n            T.nPlVer_ar AS [Avia_23.");
			builder.Append("nPlVer_ar], \r\n            T.nPlPod_ar AS [Avia_23.nPlPod_ar], \r\n            T.nP");
			builder.Append("lNepokr_ar AS [Avia_23.nPlNepokr_ar], \r\n            T.nPlNles_ar AS [Avia_23.nPl");
			builder.Append("Nles_ar], \r\n            T.PlpokZas AS [Avia_23.PlpokZas], \r\n            T.PlpokE");
			builder.Append("xpl AS [Avia_23.PlpokExpl], \r\n            T.PlpokRez AS [Avia_23.PlpokRez], \r\n  ");
			builder.Append("          True AS _from0\r\n        FROM YasenModelOldStoreContainer.Avia_23 AS T\r");
			builder.Append("\n    ) AS T1");
			return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenOldEntities.Avia_23", builder.ToString());
		}

		/// <summary>
		/// Maps ALO1 with nine columns and mixes two alias styles. Most aliases use an underscore,
		/// as in ALO1_id, but id_ter becomes the bracketed [ALO1.id_ter]. Each T1 reference must
		/// use exactly the style of its alias, so writing T1.ALO1_id_ter would name a column the
		/// subquery does not produce.
		/// </summary>
		private System.Collections.Generic.KeyValuePair<string, string> GetView210()
		{
			return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenOldEntities.ALO1", @"
    SELECT VALUE -- Constructing ALO1
        [YasenModelOld.ALO1](T1.ALO1_id, T1.ALO1_cod, T1.ALO1_name, T1.ALO1_sokr, T1.[ALO1.id_ter], T1.ALO1_year, T1.ALO1_loc, T1.ALO1_poas, T1.ALO1_act)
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
        FROM YasenModelOldStoreContainer.ALO1 AS T
    ) AS T1");
		}

		/// <summary>
		/// Maps Les1 with six columns. cod comes first and id fifth, again following the entity
		/// type's property order rather than putting id first.
		/// </summary>
		private System.Collections.Generic.KeyValuePair<string, string> GetView211()
		{
			return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenOldEntities.Les1", @"
    SELECT VALUE -- Constructing Les1
        [YasenModelOld.Les1](T1.Les1_cod, T1.Les1_name, T1.Les1_sokr, T1.Les1_act, T1.Les1_id, T1.Les1_year)
    FROM (
        SELECT 
            T.cod AS Les1_cod, 
            T.name AS Les1_name, 
            T.sokr AS Les1_sokr, 
            T.act AS Les1_act, 
            T.id AS Les1_id, 
            T.year AS Les1_year, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Les1 AS T
    ) AS T1");
		}

		/// <summary>
		/// Maps Lesnichestva with seven columns. Three of them, id, name and year, use the
		/// underscore alias style, and four, id_ter, kod_OIV, kod_LV and kod_LV_unikalniy, use
		/// bracketed dotted aliases; each T1 reference matches its own style.
		/// </summary>
		private System.Collections.Generic.KeyValuePair<string, string> GetView212()
		{
			// As in every view here, there is no WHERE clause, so every row of the Lesnichestva
			// table becomes an entity, whatever its year or other values.
			return new System.Collections.Generic.KeyValuePair<string, string>(@"YasenOldEntities.Lesnichestva", @"
    SELECT VALUE -- Constructing Lesnichestva
        [YasenModelOld.Lesnichestva](T1.Lesnichestva_id, T1.Lesnichestva_name, T1.[Lesnichestva.id_ter], T1.[Lesnichestva.kod_OIV], T1.[Lesnichestva.kod_LV], T1.[Lesnichestva.kod_LV_unikalniy], T1.Lesnichestva_year)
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
        FROM YasenModelOldStoreContainer.Lesnichestva AS T
    ) AS T1");
		}

	}

	#endregion

}

#pragma warning restore 1591
