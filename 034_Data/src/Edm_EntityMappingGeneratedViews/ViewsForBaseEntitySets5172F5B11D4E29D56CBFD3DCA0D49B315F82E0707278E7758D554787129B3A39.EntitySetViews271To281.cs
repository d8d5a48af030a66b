/*
 * Supplies Entity Framework mapping views: each GetViewNNN method pairs a conceptual entity set
 * name, such as YasenOldEntities.FireLiability, with an Entity SQL query that reads the matching
 * table of YasenModelOldStoreContainer and builds instances of the YasenModelOld entity type. The
 * methods share no state and can be called in any order. Each one builds its string from literals
 * alone and returns a new KeyValuePair. Most queries have two levels: an inner SELECT renames
 * every store column to an alias prefixed with the type name, and an outer SELECT VALUE passes
 * those aliases to the type constructor. GetView281 nests three levels and builds two entity
 * references with CreateRef. Long queries are assembled with a StringBuilder, short ones with a
 * single concatenated literal.
 */
namespace Edm_EntityMappingGeneratedViews
{
    
    /// <summary>
    /// Represents a class that holds the list of views that are exposed by the extent partition of the entity sets that are maped in one or more EntitySetMap instances. Instances of this typr represents a specific content of the storage of YasenModelOld database instance.
    /// </summary>
    public sealed partial class ViewsForBaseEntitySets5172F5B11D4E29D56CBFD3DCA0D49B315F82E0707278E7758D554787129B3A39 : System.Data.Mapping.EntityViewContainer
    {
        
        /// <summary>
        /// View for the base extent partition YasenOldEntities.FireLiability
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView271()
        {
            // The capacity is only a starting size for the buffer. If the appended text runs
            // longer, StringBuilder grows itself, so a low number costs a reallocation, not a
            // truncated query. A capacity at least as large as the finished text lets all four
            // appends run without regrowing.
            System.Text.StringBuilder builder = new System.Text.StringBuilder(4882);
            // The text opens with a line break. The -- Constructing remark is an Entity SQL line
            // comment that ends at the next \r\n, so without that break the constructor and the
            // FROM clause would be commented out. The constructor [YasenModelOld.FireLiability]
            // takes its arguments by position. The list of T1 columns must therefore follow the
            // order in which the entity type declares its properties, from FireLiabilityId through
            // TortCourtCompensCost.
            builder.Append("\r\n    SELECT VALUE -- Constructing FireLiability\r\n        [YasenModelOld.FireLia" +
                    "bility](T1.FireLiability_FireLiabilityId, T1.FireLiability_FirePreventionLiabili" +
                    "tyId, T1.FireLiability_RaidCount, T1.FireLiability_ViolationCount, T1.FireLiabil" +
                    "ity_AdminFineTotalCount, T1.FireLiability_AdminFineCitizenCount, T1.FireLiabilit" +
                    "y_AdminFineCitizenCost, T1.FireLiability_AdminFineOfficialCount, T1.FireLiabilit" +
                    "y_AdminFineOfficialCost, T1.FireLiability_AdminFineJuridicCount, T1.FireLiabilit" +
                    "y_AdminFineJuridicCost, T1.FireLiability_AdminFinePart1Count, T1.FireLiability_A" +
                    "dminFinePart1Cost, T1.FireLiability_AdminFinePart2Count, T1.FireLiability_AdminF" +
                    "inePart2Cost, T1.FireLiability_AdminFinePart3Count, T1.FireLiability_AdminFinePa" +
                    "rt3Cost, T1.FireLiability_AdminFinePart4Count, T1.FireLiability_AdminFinePart4Co" +
                    "st, T1.FireLiability_CompetMaterialCount, T1.FireLiability_CompetCrimCaseCount, " +
                    "T1.FireLiability_CompetCrimPart3Count, T1.FireLiability_CompetCrimPart4Count, T1" +
                    ".FireLiability_CompetPunishPersonCount, T1.FireLiability_CompetRefusalProceedCou" +
                    "nt, T1.FireLiability_CompetAppealCount, T1.FireLiability_CompetAppealResultCount" +
                    ", T1.FireLiability_InquiryMaterialCount, T1.FireLiability_InquiryCrimCaseCount, " +
                    "T1.FireLiability_InquiryCrimPart1Count, T1.FireLiability_InquiryCrimPart2Count, " +
                    "T1.FireLiability_InquiryPunishPersonCount, T1.FireLiability_InquiryRefusalProcee" +
                    "dCount, T1.FireLiability_InquiryAppealCount, T1.FireLiability_InquiryAppealResul" +
                    "tCount, T1.FireLiability_TortActionBroughCost, T1.FireLiability_TortFreeCompensC" +
                    "ost, T1.FireLiability_TortActionCost, T1.FireLiability_TortCourtDenyCost, T1.Fir" +
                    "eLiability_TortCourtAwardCost, T1.FireLiability_TortCourtCompensCost)\r\n    FROM " +
                    "(\r\n        SELECT \r\n            T.FireLiabilityId AS FireLiability_FireLiability" +
                    "Id, \r\n            T.FirePreventionLiabilityId AS FireLiability_FirePreventionLia" +
                    "bilityId, \r\n            T.RaidCount AS FireLiability_RaidCount, \r\n            T.");
            // Append boundaries fall in the middle of tokens: the previous chunk ends with T. and
            // this one continues with ViolationCount. The chunks form valid Entity SQL only when
            // joined in exactly this order. Each inner alias, such as
            // FireLiability_ViolationCount, must match, character for character, the name the
            // outer constructor reads from T1, or the query cannot resolve it.
            builder.Append("ViolationCount AS FireLiability_ViolationCount, \r\n            T.AdminFineTotalCo" +
                    "unt AS FireLiability_AdminFineTotalCount, \r\n            T.AdminFineCitizenCount " +
                    "AS FireLiability_AdminFineCitizenCount, \r\n            T.AdminFineCitizenCost AS " +
                    "FireLiability_AdminFineCitizenCost, \r\n            T.AdminFineOfficialCount AS Fi" +
                    "reLiability_AdminFineOfficialCount, \r\n            T.AdminFineOfficialCost AS Fir" +
                    "eLiability_AdminFineOfficialCost, \r\n            T.AdminFineJuridicCount AS FireL" +
                    "iability_AdminFineJuridicCount, \r\n            T.AdminFineJuridicCost AS FireLiab" +
                    "ility_AdminFineJuridicCost, \r\n            T.AdminFinePart1Count AS FireLiability" +
                    "_AdminFinePart1Count, \r\n            T.AdminFinePart1Cost AS FireLiability_AdminF" +
                    "inePart1Cost, \r\n            T.AdminFinePart2Count AS FireLiability_AdminFinePart" +
                    "2Count, \r\n            T.AdminFinePart2Cost AS FireLiability_AdminFinePart2Cost, " +
                    "\r\n            T.AdminFinePart3Count AS FireLiability_AdminFinePart3Count, \r\n    " +
                    "        T.AdminFinePart3Cost AS FireLiability_AdminFinePart3Cost, \r\n            " +
                    "T.AdminFinePart4Count AS FireLiability_AdminFinePart4Count, \r\n            T.Admi" +
                    "nFinePart4Cost AS FireLiability_AdminFinePart4Cost, \r\n            T.CompetMateri" +
                    "alCount AS FireLiability_CompetMaterialCount, \r\n            T.CompetCrimCaseCoun" +
                    "t AS FireLiability_CompetCrimCaseCount, \r\n            T.CompetCrimPart3Count AS " +
                    "FireLiability_CompetCrimPart3Count, \r\n            T.CompetCrimPart4Count AS Fire" +
                    "Liability_CompetCrimPart4Count, \r\n            T.CompetPunishPersonCount AS FireL" +
                    "iability_CompetPunishPersonCount, \r\n            T.CompetRefusalProceedCount AS F" +
                    "ireLiability_CompetRefusalProceedCount, \r\n            T.CompetAppealCount AS Fir" +
                    "eLiability_CompetAppealCount, \r\n            T.CompetAppealResultCount AS FireLia" +
                    "bility_CompetAppealResultCount, \r\n            T.InquiryMaterialCount AS FireLiab");
            // Continues the inner projection with the Inquiry and Tort columns. This chunk also
            // starts mid-word: ility_InquiryMaterialCount completes the alias begun at the end of
            // the previous append. No chunk may be dropped, trimmed or reordered on its own.
            builder.Append("ility_InquiryMaterialCount, \r\n            T.InquiryCrimCaseCount AS FireLiabilit" +
                    "y_InquiryCrimCaseCount, \r\n            T.InquiryCrimPart1Count AS FireLiability_I" +
                    "nquiryCrimPart1Count, \r\n            T.InquiryCrimPart2Count AS FireLiability_Inq" +
                    "uiryCrimPart2Count, \r\n            T.InquiryPunishPersonCount AS FireLiability_In" +
                    "quiryPunishPersonCount, \r\n            T.InquiryRefusalProceedCount AS FireLiabil" +
                    "ity_InquiryRefusalProceedCount, \r\n            T.InquiryAppealCount AS FireLiabil" +
                    "ity_InquiryAppealCount, \r\n            T.InquiryAppealResultCount AS FireLiabilit" +
                    "y_InquiryAppealResultCount, \r\n            T.TortActionBroughCost AS FireLiabilit" +
                    "y_TortActionBroughCost, \r\n            T.TortFreeCompensCost AS FireLiability_Tor" +
                    "tFreeCompensCost, \r\n            T.TortActionCost AS FireLiability_TortActionCost" +
                    ", \r\n            T.TortCourtDenyCost AS FireLiability_TortCourtDenyCost, \r\n      " +
                    "      T.TortCourtAwardCost AS FireLiability_TortCourtAwardCost, \r\n            T.");
            // Ends the inner SELECT with TortCourtCompensCost and a constant True column named
            // _from0, then adds the FROM clause on YasenModelOldStoreContainer.FireLiability. It
            // names the subquery T1, the alias every outer column reference uses. Renaming T1 here
            // would require renaming it in all of the constructor arguments as well.
            builder.Append("TortCourtCompensCost AS FireLiability_TortCourtCompensCost, \r\n            True A" +
                    "S _from0\r\n        FROM YasenModelOldStoreContainer.FireLiability AS T\r\n    ) AS " +
                    "T1");
            // The key is the container-qualified entity set name and the value is the finished
            // query. Both the set named in the key and the type built by the query refer to
            // FireLiability, which keeps each view paired with its set.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.FireLiability", builder.ToString());
        }
        
        /// <summary>
        /// View for the base extent partition YasenOldEntities.FirePrevention
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView272()
        {
            // Uses the same builder pattern as GetView271 with a larger starting capacity. The
            // FirePrevention query lists its many Plan and Fact columns twice, once in the
            // constructor and once in the inner projection, so its text is longer.
            System.Text.StringBuilder builder = new System.Text.StringBuilder(6242);
            // Constructor arguments come in Plan/Fact pairs, for example MobGrpAmountPlan followed
            // by MobGrpAmountFact. Their position decides which entity property receives which
            // value. Swapping a pair here would route each figure into the other's property.
            builder.Append("\r\n    SELECT VALUE -- Constructing FirePrevention\r\n        [YasenModelOld.FirePr" +
                    "evention](T1.FirePrevention_FirePreventionId, T1.FirePrevention_FirePreventionLi" +
                    "abilityId, T1.FirePrevention_MobGrpAmountPlan, T1.FirePrevention_MobGrpAmountFac" +
                    "t, T1.FirePrevention_MobGrpCountPlan, T1.FirePrevention_MobGrpCountFact, T1.Fire" +
                    "Prevention_MobGrpUseForestAmountPlan, T1.FirePrevention_MobGrpUseForestAmountFac" +
                    "t, T1.FirePrevention_MobGrpUseForestCountPlan, T1.FirePrevention_MobGrpUseForest" +
                    "CountFact, T1.FirePrevention_FightTacticWorkerCountPlan, T1.FirePrevention_Fight" +
                    "TacticWorkerCountFact, T1.FirePrevention_FightTacticWorkerUseForestCountPlan, T1" +
                    ".FirePrevention_FightTacticWorkerUseForestCountFact, T1.FirePrevention_FightLead" +
                    "erCountPlan, T1.FirePrevention_FightLeaderCountFact, T1.FirePrevention_FightLead" +
                    "erUseForestCountPlan, T1.FirePrevention_FightLeaderUseForestCountFact, T1.FirePr" +
                    "evention_BigFireFightLeaderCountPlan, T1.FirePrevention_BigFireFightLeaderCountF" +
                    "act, T1.FirePrevention_BigFireFightLeaderUseForestCountPlan, T1.FirePrevention_B" +
                    "igFireFightLeaderUseForestCountFact, T1.FirePrevention_FightWorkerCountPlan, T1." +
                    "FirePrevention_FightWorkerCountFact, T1.FirePrevention_ObserverPilotCountPlan, T" +
                    "1.FirePrevention_ObserverPilotCountFact, T1.FirePrevention_ParachutistCountPlan,");
            // Finishes the constructor list with the FuelsLubricantReserve columns, closes it with
            // ), and then starts the inner SELECT. The chunk ends mid-alias at
            // FirePrevention_FirePreventionLiab, which the next append completes.
            builder.Append(" T1.FirePrevention_ParachutistCountFact, T1.FirePrevention_ParatrooperCountPlan," +
                    " T1.FirePrevention_ParatrooperCountFact, T1.FirePrevention_LandFormCountPlan, T1" +
                    ".FirePrevention_LandFormCountFact, T1.FirePrevention_SpecialOrgCountPlan, T1.Fir" +
                    "ePrevention_SpecialOrgCountFact, T1.FirePrevention_AviaFormCountPlan, T1.FirePre" +
                    "vention_AviaFormCountFact, T1.FirePrevention_AviaGrpCountPlan, T1.FirePrevention" +
                    "_AviaGrpCountFact, T1.FirePrevention_FireFightChemStationCountPlan, T1.FirePreve" +
                    "ntion_FireFightChemStationCountFact, T1.FirePrevention_MechanizeUnitCountPlan, T" +
                    "1.FirePrevention_MechanizeUnitCountFact, T1.FirePrevention_OtherUnitCountPlan, T" +
                    "1.FirePrevention_OtherUnitCountFact, T1.FirePrevention_FuelsLubricantReservePlan" +
                    ", T1.FirePrevention_FuelsLubricantReserveFact, T1.FirePrevention_FuelsLubricantR" +
                    "eserveAviaPlan, T1.FirePrevention_FuelsLubricantReserveAviaFact)\r\n    FROM (\r\n  " +
                    "      SELECT \r\n            T.FirePreventionId AS FirePrevention_FirePreventionId" +
                    ", \r\n            T.FirePreventionLiabilityId AS FirePrevention_FirePreventionLiab");
            // Renames the store columns of FirePrevention one by one: each T.X becomes
            // FirePrevention_X, so the outer list can read them from T1 by those names. A column
            // added to the table reaches the entity only if it is added both here and in the
            // constructor list at the matching position.
            builder.Append("ilityId, \r\n            T.MobGrpAmountPlan AS FirePrevention_MobGrpAmountPlan, \r\n" +
                    "            T.MobGrpAmountFact AS FirePrevention_MobGrpAmountFact, \r\n           " +
                    " T.MobGrpCountPlan AS FirePrevention_MobGrpCountPlan, \r\n            T.MobGrpCoun" +
                    "tFact AS FirePrevention_MobGrpCountFact, \r\n            T.MobGrpUseForestAmountPl" +
                    "an AS FirePrevention_MobGrpUseForestAmountPlan, \r\n            T.MobGrpUseForestA" +
                    "mountFact AS FirePrevention_MobGrpUseForestAmountFact, \r\n            T.MobGrpUse" +
                    "ForestCountPlan AS FirePrevention_MobGrpUseForestCountPlan, \r\n            T.MobG" +
                    "rpUseForestCountFact AS FirePrevention_MobGrpUseForestCountFact, \r\n            T" +
                    ".FightTacticWorkerCountPlan AS FirePrevention_FightTacticWorkerCountPlan, \r\n    " +
                    "        T.FightTacticWorkerCountFact AS FirePrevention_FightTacticWorkerCountFac" +
                    "t, \r\n            T.FightTacticWorkerUseForestCountPlan AS FirePrevention_FightTa" +
                    "cticWorkerUseForestCountPlan, \r\n            T.FightTacticWorkerUseForestCountFac" +
                    "t AS FirePrevention_FightTacticWorkerUseForestCountFact, \r\n            T.FightLe" +
                    "aderCountPlan AS FirePrevention_FightLeaderCountPlan, \r\n            T.FightLeade" +
                    "rCountFact AS FirePrevention_FightLeaderCountFact, \r\n            T.FightLeaderUs" +
                    "eForestCountPlan AS FirePrevention_FightLeaderUseForestCountPlan, \r\n            ");
            // Continues the projection with the leader, worker and pilot columns. The chunk begins
            // at T.FightLeaderUseForestCountFact, exactly where the previous one stopped after its
            // line break and part of the indentation.
            builder.Append("T.FightLeaderUseForestCountFact AS FirePrevention_FightLeaderUseForestCountFact," +
                    " \r\n            T.BigFireFightLeaderCountPlan AS FirePrevention_BigFireFightLeade" +
                    "rCountPlan, \r\n            T.BigFireFightLeaderCountFact AS FirePrevention_BigFir" +
                    "eFightLeaderCountFact, \r\n            T.BigFireFightLeaderUseForestCountPlan AS F" +
                    "irePrevention_BigFireFightLeaderUseForestCountPlan, \r\n            T.BigFireFight" +
                    "LeaderUseForestCountFact AS FirePrevention_BigFireFightLeaderUseForestCountFact," +
                    " \r\n            T.FightWorkerCountPlan AS FirePrevention_FightWorkerCountPlan, \r\n" +
                    "            T.FightWorkerCountFact AS FirePrevention_FightWorkerCountFact, \r\n   " +
                    "         T.ObserverPilotCountPlan AS FirePrevention_ObserverPilotCountPlan, \r\n  " +
                    "          T.ObserverPilotCountFact AS FirePrevention_ObserverPilotCountFact, \r\n ");
            // Adds the parachutist, paratrooper, formation and aviation group columns. The leading
            // spaces are the rest of the indentation begun at the end of the previous chunk, so
            // this split affects only whitespace.
            builder.Append("           T.ParachutistCountPlan AS FirePrevention_ParachutistCountPlan, \r\n    " +
                    "        T.ParachutistCountFact AS FirePrevention_ParachutistCountFact, \r\n       " +
                    "     T.ParatrooperCountPlan AS FirePrevention_ParatrooperCountPlan, \r\n          " +
                    "  T.ParatrooperCountFact AS FirePrevention_ParatrooperCountFact, \r\n            T" +
                    ".LandFormCountPlan AS FirePrevention_LandFormCountPlan, \r\n            T.LandForm" +
                    "CountFact AS FirePrevention_LandFormCountFact, \r\n            T.SpecialOrgCountPl" +
                    "an AS FirePrevention_SpecialOrgCountPlan, \r\n            T.SpecialOrgCountFact AS" +
                    " FirePrevention_SpecialOrgCountFact, \r\n            T.AviaFormCountPlan AS FirePr" +
                    "evention_AviaFormCountPlan, \r\n            T.AviaFormCountFact AS FirePrevention_" +
                    "AviaFormCountFact, \r\n            T.AviaGrpCountPlan AS FirePrevention_AviaGrpCou" +
                    "ntPlan, \r\n            T.AviaGrpCountFact AS FirePrevention_AviaGrpCountFact, \r\n ");
            // Adds the chemical station, mechanized unit, other unit and fuel reserve columns. It
            // ends with True AS, and the alias _from0 arrives in the next append.
            builder.Append("           T.FireFightChemStationCountPlan AS FirePrevention_FireFightChemStatio" +
                    "nCountPlan, \r\n            T.FireFightChemStationCountFact AS FirePrevention_Fire" +
                    "FightChemStationCountFact, \r\n            T.MechanizeUnitCountPlan AS FirePrevent" +
                    "ion_MechanizeUnitCountPlan, \r\n            T.MechanizeUnitCountFact AS FirePreven" +
                    "tion_MechanizeUnitCountFact, \r\n            T.OtherUnitCountPlan AS FirePreventio" +
                    "n_OtherUnitCountPlan, \r\n            T.OtherUnitCountFact AS FirePrevention_Other" +
                    "UnitCountFact, \r\n            T.FuelsLubricantReservePlan AS FirePrevention_Fuels" +
                    "LubricantReservePlan, \r\n            T.FuelsLubricantReserveFact AS FirePreventio" +
                    "n_FuelsLubricantReserveFact, \r\n            T.FuelsLubricantReserveAviaPlan AS Fi" +
                    "rePrevention_FuelsLubricantReserveAviaPlan, \r\n            T.FuelsLubricantReserv" +
                    "eAviaFact AS FirePrevention_FuelsLubricantReserveAviaFact, \r\n            True AS");
            // Supplies the _from0 alias, the FROM clause on
            // YasenModelOldStoreContainer.FirePrevention and the subquery name T1. Without the
            // final T1, the outer query's column references would have nothing to bind to.
            builder.Append(" _from0\r\n        FROM YasenModelOldStoreContainer.FirePrevention AS T\r\n    ) AS " +
                    "T1");
            // Returns the FirePrevention set name with the assembled text. ToString copies the
            // builder's contents into a new string, so the builder can be discarded afterwards.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.FirePrevention", builder.ToString());
        }
        
        /// <summary>
        /// View for the base extent partition YasenOldEntities.FirePreventionLiability
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView273()
        {
            // The whole query is one constant concatenated literal, so no builder is needed. The
            // aliases for cod_ter and cod_leshoz are written in brackets, as
            // [FirePreventionLiability.cod_ter], because they contain a dot, which unbracketed
            // would be read as member access. The outer list uses the same bracketed names. Date
            // and DateModify pass through with no conversion in the query.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.FirePreventionLiability", "\r\n    SELECT VALUE -- Constructing FirePreventionLiability\r\n        [YasenModelOld.FireP" +
                    "reventionLiability](T1.FirePreventionLiability_FirePreventionLiabilityId, T1.Fir" +
                    "ePreventionLiability_TerId, T1.FirePreventionLiability_Date, T1.FirePreventionLi" +
                    "ability_DateModify, T1.[FirePreventionLiability.cod_ter], T1.[FirePreventionLiabi" +
                    "lity.cod_leshoz], T1.FirePreventionLiability_Prinad)\r\n    FROM (\r\n        SELECT" +
                    " \r\n            T.FirePreventionLiabilityId AS FirePreventionLiability_FirePreventi" +
                    "onLiabilityId, \r\n            T.TerId AS FirePreventionLiability_TerId, \r\n       " +
                    "     T.Date AS FirePreventionLiability_Date, \r\n            T.DateModify AS FirePr" +
                    "eventionLiability_DateModify, \r\n            T.cod_ter AS [FirePreventionLiability.c" +
                    "od_ter], \r\n            T.cod_leshoz AS [FirePreventionLiability.cod_leshoz], \r\n    " +
                    "        T.Prinad AS FirePreventionLiability_Prinad, \r\n            True AS _from0\r" +
                    "\n        FROM YasenModelOldStoreContainer.FirePreventionLiability AS T\r\n    ) AS T1");
        }
        
        /// <summary>
        /// View for the base extent partition YasenOldEntities.FireFightingFormation
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView274()
        {
            // Maps the six columns of the FireFightingFormation table (Id, Code, Name, ShortName,
            // Year and DateModify) one to one onto the entity. Each column is prefixed with
            // FireFightingFormation_ in the inner projection and read back under that name by the
            // constructor, in the same order.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.FireFightingFormation", "\r\n    SELECT VALUE -- Constructing FireFightingFormation\r\n        [YasenModelOld.FireFightingForma" +
                    "tion](T1.FireFightingFormation_FireFightingFormationId, T1.FireFightingFormation" +
                    "_Code, T1.FireFightingFormation_Name, T1.FireFightingFormation_ShortName, T1.FireF" +
                    "ightingFormation_Year, T1.FireFightingFormation_DateModify)\r\n    FROM (\r\n        " +
                    "SELECT \r\n            T.FireFightingFormationId AS FireFightingFormation_FireFight" +
                    "ingFormationId, \r\n            T.Code AS FireFightingFormation_Code, \r\n            T" +
                    ".Name AS FireFightingFormation_Name, \r\n            T.ShortName AS FireFightingFormat" +
                    "ion_ShortName, \r\n            T.Year AS FireFightingFormation_Year, \r\n            T" +
                    ".DateModify AS FireFightingFormation_DateModify, \r\n            True AS _from0\r\n      " +
                    "  FROM YasenModelOldStoreContainer.FireFightingFormation AS T\r\n    ) AS T1");
        }
        
        /// <summary>
        /// View for the base extent partition YasenOldEntities.AircraftKind
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView275()
        {
            // The smallest view here: three columns, AircraftKindId, Code and Name, pass from the
            // AircraftKind table into the constructor in the order they are selected.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.AircraftKind", "\r\n    SELECT VALUE -- Constructing AircraftKind\r\n        [YasenModelOld.AircraftKind](T1.A" +
                    "ircraftKind_AircraftKindId, T1.AircraftKind_Code, T1.AircraftKind_Name)\r\n    FRO" +
                    "M (\r\n        SELECT \r\n            T.AircraftKindId AS AircraftKind_AircraftKindId, " +
                    "\r\n            T.Code AS AircraftKind_Code, \r\n            T.Name AS AircraftKind_Na" +
                    "me, \r\n            True AS _from0\r\n        FROM YasenModelOldStoreContainer.Aircra" +
                    "ftKind AS T\r\n    ) AS T1");
        }
        
        /// <summary>
        /// View for the base extent partition YasenOldEntities.FireFightingResource
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView276()
        {
            // Has the same layout as the AircraftKind view plus ShortName. Adding a column means
            // editing both the inner SELECT and the constructor argument list at the same
            // position.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.FireFightingResource", "\r\n    SELECT VALUE -- Constructing FireFightingResource\r\n        [YasenModelOld.FireFightingReso" +
                    "urce](T1.FireFightingResource_FireFightingResourceId, T1.FireFightingResource_Cod" +
                    "e, T1.FireFightingResource_Name, T1.FireFightingResource_ShortName)\r\n    FROM (\r\n" +
                    "        SELECT \r\n            T.FireFightingResourceId AS FireFightingResource_Fire" +
                    "FightingResourceId, \r\n            T.Code AS FireFightingResource_Code, \r\n         " +
                    "   T.Name AS FireFightingResource_Name, \r\n            T.ShortName AS FireFightingRe" +
                    "source_ShortName, \r\n            True AS _from0\r\n        FROM YasenModelOldStoreCo" +
                    "ntainer.FireFightingResource AS T\r\n    ) AS T1");
        }
        
        /// <summary>
        /// View for the base extent partition YasenOldEntities.FireFightingFormationToPeopleType
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView277()
        {
            // The entity carries PeopleTypeId and FireFightingFormationId as plain scalar values.
            // Unlike GetView281, the query uses no CreateRef, so the entity holds the key values
            // themselves rather than references to other entities.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.FireFightingFormationToPeopleType", "\r\n    SELECT VALUE -- Cons" +
                    "tructing FireFightingFormationToPeopleType\r\n        [YasenModelOld.FireFightingFor" +
                    "mationToPeopleType](T1.FireFightingFormationToPeopleType_FireFightingFormationToP" +
                    "eopleTypeId, T1.FireFightingFormationToPeopleType_PeopleTypeId, T1.FireFightingFo" +
                    "rmationToPeopleType_FireFightingFormationId, T1.FireFightingFormationToPeopleType" +
                    "_Year, T1.FireFightingFormationToPeopleType_DateModify)\r\n    FROM (\r\n        SELEC" +
                    "T \r\n            T.FireFightingFormationToPeopleTypeId AS FireFightingFormationToPe" +
                    "opleType_FireFightingFormationToPeopleTypeId, \r\n            T.PeopleTypeId AS Fire" +
                    "FightingFormationToPeopleType_PeopleTypeId, \r\n            T.FireFightingFormationId" +
                    " AS FireFightingFormationToPeopleType_FireFightingFormationId, \r\n            T.Year" +
                    " AS FireFightingFormationToPeopleType_Year, \r\n            T.DateModify AS FireFight" +
                    "ingFormationToPeopleType_DateModify, \r\n            True AS _from0\r\n        FROM Yase" +
                    "nModelOldStoreContainer.FireFightingFormationToPeopleType AS T\r\n    ) AS T1");
        }
        
        /// <summary>
        /// View for the base extent partition YasenOldEntities.MeteostationDistrict
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView278()
        {
            // The key column MeteostationDistrictId is selected last, after MeteostationId,
            // DistrictId and WeightCoef, and the constructor takes it last too. Arguments match
            // properties by position, so moving it in one list without the other would assign
            // values to the wrong properties.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.MeteostationDistrict", "\r\n    SELECT VALUE -- Constructing MeteostationDi" +
                    "strict\r\n        [YasenModelOld.MeteostationDistrict](T1.MeteostationDistrict_Meteo" +
                    "stationId, T1.MeteostationDistrict_DistrictId, T1.MeteostationDistrict_WeightCoef" +
                    ", T1.MeteostationDistrict_MeteostationDistrictId)\r\n    FROM (\r\n        SELECT \r\n" +
                    "            T.MeteostationId AS MeteostationDistrict_MeteostationId, \r\n            T" +
                    ".DistrictId AS MeteostationDistrict_DistrictId, \r\n            T.WeightCoef AS Meteo" +
                    "stationDistrict_WeightCoef, \r\n            T.MeteostationDistrictId AS Meteostation" +
                    "District_MeteostationDistrictId, \r\n            True AS _from0\r\n        FROM Yase" +
                    "nModelOldStoreContainer.MeteostationDistrict AS T\r\n    ) AS T1");
        }
        
        /// <summary>
        /// View for the base extent partition YasenOldEntities.CulpritFire
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView279()
        {
            // CulpritFire has twenty columns, enough text to be built in four appends. The last
            // append adds only the subquery name.
            System.Text.StringBuilder builder = new System.Text.StringBuilder(2483);
            // Lists the twenty constructor arguments in entity property order. Number and Date
            // columns are paired for the deed, criminal proceedings, appeal document, criminal
            // case and admin-responsibility protocol. The chunk ends inside the alias
            // CulpritFire_FireId, which the next append completes.
            builder.Append("\r\n    SELECT VALUE -- Constructing CulpritFire\r\n        [YasenModelOld.CulpritFi" +
                    "re](T1.CulpritFire_CulpritFireId, T1.CulpritFire_FireId, T1.CulpritFire_DeedNumb" +
                    "er, T1.CulpritFire_DeedDate, T1.CulpritFire_CriminalProceedingsNumber, T1.Culpri" +
                    "tFire_CriminalProceedingsDate, T1.CulpritFire_CriminalProceedingsParagraph, T1.C" +
                    "ulpritFire_AppealDocumentNumber, T1.CulpritFire_AppealDocumentDate, T1.CulpritFi" +
                    "re_RecoveryOfDamages, T1.CulpritFire_CriminalCaseNumber, T1.CulpritFire_Criminal" +
                    "CaseDate, T1.CulpritFire_PaymentOfDamages, T1.CulpritFire_AboutCulprit, T1.Culpr" +
                    "itFire_ProtocolAdminResponsibilityNumber, T1.CulpritFire_ProtocolAdminResponsibi" +
                    "lityDate, T1.CulpritFire_IsCriminalProceedings, T1.CulpritFire_AdminResponsibili" +
                    "tyRecoveryOfDamages, T1.CulpritFire_AdminResponsibilityPaymentOfDamages, T1.Culp" +
                    "ritFire_AdminResponsibilityAboutCulprit)\r\n    FROM (\r\n        SELECT \r\n         " +
                    "   T.CulpritFireId AS CulpritFire_CulpritFireId, \r\n            T.FireId AS Culpr");
            // Projects FireId through AboutCulprit. FireId is carried as a scalar column, so the
            // query builds no reference to another entity for it. The chunk stops mid-name at
            // T.ProtocolAdminRespon.
            builder.Append("itFire_FireId, \r\n            T.DeedNumber AS CulpritFire_DeedNumber, \r\n         " +
                    "   T.DeedDate AS CulpritFire_DeedDate, \r\n            T.CriminalProceedingsNumber" +
                    " AS CulpritFire_CriminalProceedingsNumber, \r\n            T.CriminalProceedingsDa" +
                    "te AS CulpritFire_CriminalProceedingsDate, \r\n            T.CriminalProceedingsPa" +
                    "ragraph AS CulpritFire_CriminalProceedingsParagraph, \r\n            T.AppealDocum" +
                    "entNumber AS CulpritFire_AppealDocumentNumber, \r\n            T.AppealDocumentDat" +
                    "e AS CulpritFire_AppealDocumentDate, \r\n            T.RecoveryOfDamages AS Culpri" +
                    "tFire_RecoveryOfDamages, \r\n            T.CriminalCaseNumber AS CulpritFire_Crimi" +
                    "nalCaseNumber, \r\n            T.CriminalCaseDate AS CulpritFire_CriminalCaseDate," +
                    " \r\n            T.PaymentOfDamages AS CulpritFire_PaymentOfDamages, \r\n           " +
                    " T.AboutCulprit AS CulpritFire_AboutCulprit, \r\n            T.ProtocolAdminRespon");
            // Adds the protocol columns, IsCriminalProceedings and the three AdminResponsibility
            // columns, then the FROM clause on YasenModelOldStoreContainer.CulpritFire. It stops
            // at ) AS, so the subquery alias follows in the last append.
            builder.Append("sibilityNumber AS CulpritFire_ProtocolAdminResponsibilityNumber, \r\n            T" +
                    ".ProtocolAdminResponsibilityDate AS CulpritFire_ProtocolAdminResponsibilityDate," +
                    " \r\n            T.IsCriminalProceedings AS CulpritFire_IsCriminalProceedings, \r\n " +
                    "           T.AdminResponsibilityRecoveryOfDamages AS CulpritFire_AdminResponsibi" +
                    "lityRecoveryOfDamages, \r\n            T.AdminResponsibilityPaymentOfDamages AS Cu" +
                    "lpritFire_AdminResponsibilityPaymentOfDamages, \r\n            T.AdminResponsibili" +
                    "tyAboutCulprit AS CulpritFire_AdminResponsibilityAboutCulprit, \r\n            Tru" +
                    "e AS _from0\r\n        FROM YasenModelOldStoreContainer.CulpritFire AS T\r\n    ) AS");
            // Supplies the T1 alias on its own. Dropping this append would leave ) AS with no name
            // and the outer T1 references unresolved.
            builder.Append(" T1");
            // Pairs the CulpritFire set name with the built text. ToString returns a new string,
            // so the key-value pair does not depend on the builder afterwards.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.CulpritFire", builder.ToString());
        }
        
        /// <summary>
        /// View for the base extent partition YasenOldEntities.LeaseholderLeshoz
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView280()
        {
            // Besides its own key, the entity holds three identifiers, LeaseholderId, LeshozId and
            // LesvoId. Each is copied as a scalar value from the LeaseholderLeshoz table, and no
            // references are built.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.LeaseholderLeshoz", "\r\n    SELECT VALUE -- Constructing LeaseholderL" +
                    "eshoz\r\n        [YasenModelOld.LeaseholderLeshoz](T1.LeaseholderLeshoz_LeaseholderL" +
                    "eshozId, T1.LeaseholderLeshoz_LeaseholderId, T1.LeaseholderLeshoz_LeshozId, T1.Le" +
                    "aseholderLeshoz_LesvoId)\r\n    FROM (\r\n        SELECT \r\n            T.LeaseholderL" +
                    "eshozId AS LeaseholderLeshoz_LeaseholderLeshozId, \r\n            T.LeaseholderId AS" +
                    " LeaseholderLeshoz_LeaseholderId, \r\n            T.LeshozId AS LeaseholderLeshoz_Lesh" +
                    "ozId, \r\n            T.LesvoId AS LeaseholderLeshoz_LesvoId, \r\n            True A" +
                    "S _from0\r\n        FROM YasenModelOldStoreContainer.LeaseholderLeshoz AS T\r\n    ) A" +
                    "S T1");
        }
        
        /// <summary>
        /// View for the base extent partition YasenOldEntities.TklStageavia_22_KrupFire
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView281()
        {
            // Builds its result in three nested levels instead of two. T1 reads the two key
            // columns avia_22_KrupFire_Id and TklStage_Id from the store table. T2 turns the
            // TklStage id into a reference with CreateRef(YasenOldEntities.TklStage, row(key),
            // [YasenModelOld.TklStage]) and passes the other id through, and T3 does the same for
            // avia_22_KrupFire. The outer constructor then receives two references rather than
            // scalars. Each row(...) wraps the single key value its reference is built from. The
            // dotted bracketed aliases must match exactly across levels.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.TklStageavia_22_KrupFire", "\r\n    SELECT VALUE -- Construc" +
                    "ting TklStageavia_22_KrupFire\r\n        [YasenModelOld.TklStageavia_22_KrupFire](" +
                    "T3.[TklStageavia_22_KrupFire.avia_22_KrupFire], T3.[TklStageavia_22_KrupFire.TklS" +
                    "tage])\r\n    FROM (\r\n        SELECT -- Constructing avia_22_KrupFire\r\n            " +
                    "CreateRef(YasenOldEntities.avia_22_KrupFire, row(T2.[TklStageavia_22_KrupFire.avi" +
                    "a_22_KrupFire.id]), [YasenModelOld.avia_22_KrupFire]) AS [TklStageavia_22_KrupFir" +
                    "e.avia_22_KrupFire], \r\n            T2.[TklStageavia_22_KrupFire.TklStage]\r\n       " +
                    " FROM (\r\n            SELECT -- Constructing TklStage\r\n                T1.[TklStag" +
                    "eavia_22_KrupFire.avia_22_KrupFire.id], \r\n                CreateRef(YasenOldEntitie" +
                    "s.TklStage, row(T1.[TklStageavia_22_KrupFire.TklStage.Id]), [YasenModelOld.TklStag" +
                    "e]) AS [TklStageavia_22_KrupFire.TklStage]\r\n            FROM (\r\n                SE" +
                    "LECT \r\n                    T.avia_22_KrupFire_Id AS [TklStageavia_22_KrupFire.avia" +
                    "_22_KrupFire.id], \r\n                    T.TklStage_Id AS [TklStageavia_22_KrupFire." +
                    "TklStage.Id], \r\n                    True AS _from0\r\n                FROM YasenModelO" +
                    "ldStoreContainer.TklStageavia_22_KrupFire AS T\r\n            ) AS T1\r\n        ) AS T" +
                    "2\r\n    ) AS T3");
        }
    }
}
