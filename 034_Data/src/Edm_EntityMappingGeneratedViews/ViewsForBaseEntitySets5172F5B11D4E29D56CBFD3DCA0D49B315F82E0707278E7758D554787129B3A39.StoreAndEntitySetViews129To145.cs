/*
 * Supplies seventeen Entity SQL view definitions, each returned by its own private method as a
 * pair of an extent name and query text. The first fourteen are keyed by sets of
 * YasenModelOldStoreContainer and rebuild each store row from the matching YasenOldEntities set.
 * The last three run the other way and build YasenOldEntities sets from store tables. Every query
 * has the same two-level shape: an inner SELECT renames the source columns to prefixed aliases,
 * and an outer SELECT VALUE passes those aliases, in order, to a type constructor. The methods
 * share no state and can be called in any order.
 */
namespace Edm_EntityMappingGeneratedViews
{
    using System.Data.Mapping;
    
    public sealed partial class ViewsForBaseEntitySets5172F5B11D4E29D56CBFD3DCA0D49B315F82E0707278E7758D554787129B3A39 : EntityViewContainer
    {
        /// <summary>
        /// Maps the YasenOldEntities.FirePrevention set onto the FirePrevention store table,
        /// carrying forty-eight columns straight across with no computation. Only locals are
        /// touched, so repeated calls return equal pairs.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView129()
        {
            // The capacity only sizes the starting buffer. If the appended text is longer the
            // builder grows, so this number affects allocation but never the returned text.
            System.Text.StringBuilder builder = new System.Text.StringBuilder(6237);
            // The bracketed type name is split across this Append and the next one, which supplies
            // "FirePrevention](". Inserting anything between the two calls would break the
            // identifier.
            builder.Append("\r\n    SELECT VALUE -- Constructing FirePrevention\r\n        [YasenModelOld.Store.");
            // Constructor arguments are positional, so they must stay in the store type's member
            // order, and each T1 name must match an alias from the inner SELECT. For example, a
            // FirePrevention entity with MobGrpCountPlan 5 gives T.MobGrpCountPlan 5, aliased
            // FirePrevention_MobGrpCountPlan, which lands as the fifth argument of the store row.
            builder.Append("FirePrevention](T1.FirePrevention_FirePreventionId, T1.FirePrevention_FirePreventionLiabilityId, " +
                    "T1.FirePrevention_MobGrpAmountPlan, T1.FirePrevention_MobGrpAmountFact, " +
                    "T1.FirePrevention_MobGrpCountPlan, T1.FirePrevention_MobGrpCountFact, " +
                    "T1.FirePrevention_MobGrpUseForestAmountPlan, T1.FirePrevention_MobGrpUseForestAmountFact, " +
                    "T1.FirePrevention_MobGrpUseForestCountPlan, T1.FirePrevention_MobGrpUseForestCountFact, " +
                    "T1.FirePrevention_FightTacticWorkerCountPlan, T1.FirePrevention_FightTacticWorkerCountFact, " +
                    "T1.FirePrevention_FightTacticWorkerUseForestCountPlan, T1.FirePrevention_FightTacticWorkerUseForestCountFact, " +
                    "T1.FirePrevention_FightLeaderCountPlan, T1.FirePrevention_FightLeaderCountFact, " +
                    "T1.FirePrevention_FightLeaderUseForestCountPlan, T1.FirePrevention_FightLeaderUseForestCountFact, " +
                    "T1.FirePrevention_BigFireFightLeaderCountPlan, T1.FirePrevention_BigFireFightLeaderCountFact, " +
                    "T1.FirePrevention_BigFireFightLeaderUseForestCountPlan, T1.FirePrevention_BigFireFightLeaderUseForestCountFact, " +
                    "T1.FirePrevention_FightWorkerCountPlan, T1.FirePrevention_FightWorkerCountFact, " +
                    "T1.FirePrevention_ObserverPilotCountPlan, T1.FirePrevention_ObserverPilotCountFact, " +
                    "T1.FirePrevention_ParachutistCountPlan, T1.FirePrevention_ParachutistCountFact, " +
                    "T1.FirePrevention_ParatrooperCountPlan, T1.FirePrevention_ParatrooperCountFact, " +
                    "T1.FirePrevention_LandFormCountPlan, T1.FirePrevention_LandFormCountFact, " +
                    "T1.FirePrevention_SpecialOrgCountPlan, T1.FirePrevention_SpecialOrgCountFact, " +
                    "T1.FirePrevention_AviaFormCountPlan, T1.FirePrevention_AviaFormCountFact, " +
                    "T1.FirePrevention_AviaGrpCountPlan, T1.FirePrevention_AviaGrpCountFact, " +
                    "T1.FirePrevention_FireFightChemStationCountPlan, T1.FirePrevention_FireFightChemStationCountFact, " +
                    "T1.FirePrevention_MechanizeUnitCountPlan, T1.FirePrevention_MechanizeUnitCountFact, " +
                    "T1.FirePrevention_OtherUnitCountPlan, T1.FirePrevention_OtherUnitCountFact, " +
                    "T1.FirePrevention_FuelsLubricantReservePlan, T1.FirePrevention_FuelsLubricantReserveFact, " +
                    "T1.FirePrevention_FuelsLubricantReserveAviaPlan, T1.FirePrevention_FuelsLubricantReserveAviaFact)\r\n" +
                    "    FROM (\r\n" +
                    "        SELECT \r\n" +
                    "            T.FirePreventionId AS FirePrevention_FirePreventionId, \r\n" +
                    "            T.FirePreventionLiabilityId AS FirePrevention_FirePreventionLiabilityId, \r\n" +
                    "            T.MobGrpAmountPlan AS FirePrevention_MobGrpAmountPlan, \r\n" +
                    "            T.MobGrpAmountFact AS FirePrevention_MobGrpAmountFact, \r\n" +
                    "            T.MobGrpCountPlan AS FirePrevention_MobGrpCountPlan, \r\n" +
                    "            T.MobGrpCountFact AS FirePrevention_MobGrpCountFact, \r\n" +
                    "            T.MobGrpUseForestAmountPlan AS FirePrevention_MobGrpUseForestAmountPlan, \r\n" +
                    "            T.MobGrpUseForestAmountFact AS FirePrevention_MobGrpUseForestAmountFact, \r\n" +
                    "            T.MobGrpUseForestCountPlan AS FirePrevention_MobGrpUseForestCountPlan, \r\n" +
                    "            T.MobGrpUseForestCountFact AS FirePrevention_MobGrpUseForestCountFact, \r\n" +
                    "            T.FightTacticWorkerCountPlan AS FirePrevention_FightTacticWorkerCountPlan, \r\n" +
                    "            T.FightTacticWorkerCountFact AS FirePrevention_FightTacticWorkerCountFact, \r\n" +
                    "            T.FightTacticWorkerUseForestCountPlan AS FirePrevention_FightTacticWorkerUseForestCountPlan, \r\n" +
                    "            T.FightTacticWorkerUseForestCountFact AS FirePrevention_FightTacticWorkerUseForestCountFact, \r\n" +
                    "            T.FightLeaderCountPlan AS FirePrevention_FightLeaderCountPlan, \r\n" +
                    "            T.FightLeaderCountFact AS FirePrevention_FightLeaderCountFact, \r\n" +
                    "            T.FightLeaderUseForestCountPlan AS FirePrevention_FightLeaderUseForestCountPlan, \r\n" +
                    "            T.FightLeaderUseForestCountFact AS FirePrevention_FightLeaderUseForestCountFact, \r\n" +
                    "            T.BigFireFightLeaderCountPlan AS FirePrevention_BigFireFightLeaderCountPlan, \r\n" +
                    "            T.BigFireFightLeaderCountFact AS FirePrevention_BigFireFightLeaderCountFact, \r\n" +
                    "            T.BigFireFightLeaderUseForestCountPlan AS FirePrevention_BigFireFightLeaderUseForestCountPlan, \r\n" +
                    "            T.BigFireFightLeaderUseForestCountFact AS FirePrevention_BigFireFightLeaderUseForestCountFact, \r\n" +
                    "            T.FightWorkerCountPlan AS FirePrevention_FightWorkerCountPlan, \r\n" +
                    "            T.FightWorkerCountFact AS FirePrevention_FightWorkerCountFact, \r\n" +
                    "            T.ObserverPilotCountPlan AS FirePrevention_ObserverPilotCountPlan, \r\n" +
                    "            T.ObserverPilotCountFact AS FirePrevention_ObserverPilotCountFact, \r\n" +
                    "            T.ParachutistCountPlan AS FirePrevention_ParachutistCountPlan, \r\n" +
                    "            T.ParachutistCountFact AS FirePrevention_ParachutistCountFact, \r\n" +
                    "            T.ParatrooperCountPlan AS FirePrevention_ParatrooperCountPlan, \r\n" +
                    "            T.ParatrooperCountFact AS FirePrevention_ParatrooperCountFact, \r\n" +
                    "            T.LandFormCountPlan AS FirePrevention_LandFormCountPlan, \r\n" +
                    "            T.LandFormCountFact AS FirePrevention_LandFormCountFact, \r\n" +
                    "            T.SpecialOrgCountPlan AS FirePrevention_SpecialOrgCountPlan, \r\n" +
                    "            T.SpecialOrgCountFact AS FirePrevention_SpecialOrgCountFact, \r\n" +
                    "            T.AviaFormCountPlan AS FirePrevention_AviaFormCountPlan, \r\n" +
                    "            T.AviaFormCountFact AS FirePrevention_AviaFormCountFact, \r\n" +
                    "            T.AviaGrpCountPlan AS FirePrevention_AviaGrpCountPlan, \r\n" +
                    "            T.AviaGrpCountFact AS FirePrevention_AviaGrpCountFact, \r\n" +
                    "            T.FireFightChemStationCountPlan AS FirePrevention_FireFightChemStationCountPlan, \r\n" +
                    "            T.FireFightChemStationCountFact AS FirePrevention_FireFightChemStationCountFact, \r\n" +
                    "            T.MechanizeUnitCountPlan AS FirePrevention_MechanizeUnitCountPlan, \r\n" +
                    "            T.MechanizeUnitCountFact AS FirePrevention_MechanizeUnitCountFact, \r\n" +
                    "            T.OtherUnitCountPlan AS FirePrevention_OtherUnitCountPlan, \r\n" +
                    "            T.OtherUnitCountFact AS FirePrevention_OtherUnitCountFact, \r\n" +
                    "            T.FuelsLubricantReservePlan AS FirePrevention_FuelsLubricantReservePlan, \r\n" +
                    "            T.FuelsLubricantReserveFact AS FirePrevention_FuelsLubricantReserveFact, \r\n" +
                    "            T.FuelsLubricantReserveAviaPlan AS FirePrevention_FuelsLubricantReserveAviaPlan, \r\n" +
                    "            T.FuelsLubricantReserveAviaFact AS FirePrevention_FuelsLubricantReserveAviaFact, \r\n" +
                    "            True AS _from0\r\n" +
                    "        FROM YasenOldEntities.FirePrevention AS T\r\n" +
                    "    ) AS T1");
            // The key is the container-qualified store set this view describes, and the value is
            // the whole query text assembled above.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.FirePrevention", builder.ToString());
        }
        /// <summary>
        /// Rebuilds the FirePreventionLiability store table from the entity set of the same name,
        /// with seven columns copied one-to-one.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView130()
        {
            // Two aliases are bracketed because they contain a period, which Entity SQL would
            // otherwise read as member access, and the outer references must use the same
            // bracketed spelling. The literals joined by + are all constants, so the value is one
            // fixed string with no per-call building.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.FirePreventionLiability", "\r\n    SELECT VALUE -- Constructing FirePreventionLiability\r\n        [YasenModelOld.Store." +
                    "FirePreventionLiability](T1.FirePreventionLiability_FirePreventionLiabilityId, " +
                    "T1.FirePreventionLiability_TerId, T1.FirePreventionLiability_Date, " +
                    "T1.FirePreventionLiability_DateModify, T1.[FirePreventionLiability.cod_ter], " +
                    "T1.[FirePreventionLiability.cod_leshoz], T1.FirePreventionLiability_Prinad)\r\n" +
                    "    FROM (\r\n" +
                    "        SELECT \r\n" +
                    "            T.FirePreventionLiabilityId AS FirePreventionLiability_FirePreventionLiabilityId, \r\n" +
                    "            T.TerId AS FirePreventionLiability_TerId, \r\n" +
                    "            T.Date AS FirePreventionLiability_Date, \r\n" +
                    "            T.DateModify AS FirePreventionLiability_DateModify, \r\n" +
                    "            T.cod_ter AS [FirePreventionLiability.cod_ter], \r\n" +
                    "            T.cod_leshoz AS [FirePreventionLiability.cod_leshoz], \r\n" +
                    "            T.Prinad AS FirePreventionLiability_Prinad, \r\n" +
                    "            True AS _from0\r\n" +
                    "        FROM YasenOldEntities.FirePreventionLiability AS T\r\n" +
                    "    ) AS T1");
        }
        /// <summary>
        /// Rebuilds the FireFightingFormation store table from its entity set, copying six columns
        /// in order from the Id through DateModify.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView131()
        {
            // The constructor list and the inner SELECT are parallel lists of six items each.
            // Adding a property to the store type means adding it at the same position in the
            // constructor list and as a new alias in the inner SELECT.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.FireFightingFormation", "\r\n    SELECT VALUE -- Constructing FireFightingFormation\r\n        [YasenModelOld.Store." +
                    "FireFightingFormation](T1.FireFightingFormation_FireFightingFormationId, " +
                    "T1.FireFightingFormation_Code, T1.FireFightingFormation_Name, T1.FireFightingFormation_ShortName, " +
                    "T1.FireFightingFormation_Year, T1.FireFightingFormation_DateModify)\r\n" +
                    "    FROM (\r\n" +
                    "        SELECT \r\n" +
                    "            T.FireFightingFormationId AS FireFightingFormation_FireFightingFormationId, \r\n" +
                    "            T.Code AS FireFightingFormation_Code, \r\n" +
                    "            T.Name AS FireFightingFormation_Name, \r\n" +
                    "            T.ShortName AS FireFightingFormation_ShortName, \r\n" +
                    "            T.Year AS FireFightingFormation_Year, \r\n" +
                    "            T.DateModify AS FireFightingFormation_DateModify, \r\n" +
                    "            True AS _from0\r\n" +
                    "        FROM YasenOldEntities.FireFightingFormation AS T\r\n" +
                    "    ) AS T1");
        }
        /// <summary>
        /// Rebuilds the AircraftKind store table, the smallest plain copy here, with three columns:
        /// the Id, Code and Name.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView132()
        {
            // An AircraftKind entity with AircraftKindId 3, Code A and Name B passes through as
            // AircraftKind_AircraftKindId, AircraftKind_Code and AircraftKind_Name and becomes the
            // store row (3, A, B).
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.AircraftKind", "\r\n    SELECT VALUE -- Constructing AircraftKind\r\n        [YasenModelOld.Store." +
                    "AircraftKind](T1.AircraftKind_AircraftKindId, T1.AircraftKind_Code, T1.AircraftKind_Name)\r\n" +
                    "    FROM (\r\n" +
                    "        SELECT \r\n" +
                    "            T.AircraftKindId AS AircraftKind_AircraftKindId, \r\n" +
                    "            T.Code AS AircraftKind_Code, \r\n" +
                    "            T.Name AS AircraftKind_Name, \r\n" +
                    "            True AS _from0\r\n" +
                    "        FROM YasenOldEntities.AircraftKind AS T\r\n" +
                    "    ) AS T1");
        }
        /// <summary>
        /// Rebuilds the FireFightingResource store table from four entity properties, with
        /// ShortName as the last constructor argument.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView133()
        {
            // Every column is a direct rename and there is no filter. So each entity in the set
            // yields exactly one store row, and an empty set yields an empty table.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.FireFightingResource", "\r\n    SELECT VALUE -- Constructing FireFightingResource\r\n        [YasenModelOld.Store." +
                    "FireFightingResource](T1.FireFightingResource_FireFightingResourceId, " +
                    "T1.FireFightingResource_Code, T1.FireFightingResource_Name, T1.FireFightingResource_ShortName)\r\n" +
                    "    FROM (\r\n" +
                    "        SELECT \r\n" +
                    "            T.FireFightingResourceId AS FireFightingResource_FireFightingResourceId, \r\n" +
                    "            T.Code AS FireFightingResource_Code, \r\n" +
                    "            T.Name AS FireFightingResource_Name, \r\n" +
                    "            T.ShortName AS FireFightingResource_ShortName, \r\n" +
                    "            True AS _from0\r\n" +
                    "        FROM YasenOldEntities.FireFightingResource AS T\r\n" +
                    "    ) AS T1");
        }
        /// <summary>
        /// Rebuilds the FireFightingFormationToPeopleType store table. This entity carries
        /// PeopleTypeId and FireFightingFormationId as ordinary scalar properties.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView134()
        {
            // Both Id values are read as plain properties, so no Key() navigation is needed here,
            // unlike the TklStage link views further down.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.FireFightingFormationToPeopleType", "\r\n    SELECT VALUE -- Constructing FireFightingFormationToPeopleType\r\n        [YasenModelOld.Store." +
                    "FireFightingFormationToPeopleType](T1.FireFightingFormationToPeopleType_FireFightingFormationToPeopleTypeId, " +
                    "T1.FireFightingFormationToPeopleType_PeopleTypeId, " +
                    "T1.FireFightingFormationToPeopleType_FireFightingFormationId, " +
                    "T1.FireFightingFormationToPeopleType_Year, T1.FireFightingFormationToPeopleType_DateModify)\r\n" +
                    "    FROM (\r\n" +
                    "        SELECT \r\n" +
                    "            T.FireFightingFormationToPeopleTypeId AS FireFightingFormationToPeopleType_FireFightingFormationToPeopleTypeId, \r\n" +
                    "            T.PeopleTypeId AS FireFightingFormationToPeopleType_PeopleTypeId, \r\n" +
                    "            T.FireFightingFormationId AS FireFightingFormationToPeopleType_FireFightingFormationId, \r\n" +
                    "            T.Year AS FireFightingFormationToPeopleType_Year, \r\n" +
                    "            T.DateModify AS FireFightingFormationToPeopleType_DateModify, \r\n" +
                    "            True AS _from0\r\n" +
                    "        FROM YasenOldEntities.FireFightingFormationToPeopleType AS T\r\n" +
                    "    ) AS T1");
        }
        /// <summary>
        /// Rebuilds the MeteostationDistrict store table from four entity properties.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView135()
        {
            // The constructor lists MeteostationDistrictId last, after MeteostationId, DistrictId
            // and WeightCoef. Arguments bind by position, so this order must match the store type
            // and must not be rearranged to put the Id first.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.MeteostationDistrict", "\r\n    SELECT VALUE -- Constructing MeteostationDistrict\r\n        [YasenModelOld.Store." +
                    "MeteostationDistrict](T1.MeteostationDistrict_MeteostationId, T1.MeteostationDistrict_DistrictId, " +
                    "T1.MeteostationDistrict_WeightCoef, T1.MeteostationDistrict_MeteostationDistrictId)\r\n" +
                    "    FROM (\r\n" +
                    "        SELECT \r\n" +
                    "            T.MeteostationId AS MeteostationDistrict_MeteostationId, \r\n" +
                    "            T.DistrictId AS MeteostationDistrict_DistrictId, \r\n" +
                    "            T.WeightCoef AS MeteostationDistrict_WeightCoef, \r\n" +
                    "            T.MeteostationDistrictId AS MeteostationDistrict_MeteostationDistrictId, \r\n" +
                    "            True AS _from0\r\n" +
                    "        FROM YasenOldEntities.MeteostationDistrict AS T\r\n" +
                    "    ) AS T1");
        }
        /// <summary>
        /// Rebuilds the CulpritFire store table, copying twenty columns one-to-one from the entity
        /// set.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView136()
        {
            // All the text goes in through a single Append before ToString. As in the first view,
            // the preset capacity changes allocation only, never the query.
            System.Text.StringBuilder builder = new System.Text.StringBuilder(2478);
            // Several columns come in Number and Date pairs, such as DeedNumber and DeedDate, and
            // each pair sits side by side in both lists. Moving one member alone would shift every
            // later positional argument onto the wrong store column.
            builder.Append("\r\n    SELECT VALUE -- Constructing CulpritFire\r\n        [YasenModelOld.Store." +
                    "CulpritFire](T1.CulpritFire_CulpritFireId, T1.CulpritFire_FireId, T1.CulpritFire_DeedNumber, " +
                    "T1.CulpritFire_DeedDate, T1.CulpritFire_IsCriminalProceedings, " +
                    "T1.CulpritFire_CriminalProceedingsNumber, T1.CulpritFire_CriminalProceedingsDate, " +
                    "T1.CulpritFire_CriminalProceedingsParagraph, T1.CulpritFire_AppealDocumentNumber, " +
                    "T1.CulpritFire_AppealDocumentDate, T1.CulpritFire_RecoveryOfDamages, " +
                    "T1.CulpritFire_CriminalCaseNumber, T1.CulpritFire_CriminalCaseDate, T1.CulpritFire_PaymentOfDamages, " +
                    "T1.CulpritFire_AboutCulprit, T1.CulpritFire_ProtocolAdminResponsibilityNumber, " +
                    "T1.CulpritFire_ProtocolAdminResponsibilityDate, T1.CulpritFire_AdminResponsibilityRecoveryOfDamages, " +
                    "T1.CulpritFire_AdminResponsibilityPaymentOfDamages, T1.CulpritFire_AdminResponsibilityAboutCulprit)\r\n" +
                    "    FROM (\r\n" +
                    "        SELECT \r\n" +
                    "            T.CulpritFireId AS CulpritFire_CulpritFireId, \r\n" +
                    "            T.FireId AS CulpritFire_FireId, \r\n" +
                    "            T.DeedNumber AS CulpritFire_DeedNumber, \r\n" +
                    "            T.DeedDate AS CulpritFire_DeedDate, \r\n" +
                    "            T.IsCriminalProceedings AS CulpritFire_IsCriminalProceedings, \r\n" +
                    "            T.CriminalProceedingsNumber AS CulpritFire_CriminalProceedingsNumber, \r\n" +
                    "            T.CriminalProceedingsDate AS CulpritFire_CriminalProceedingsDate, \r\n" +
                    "            T.CriminalProceedingsParagraph AS CulpritFire_CriminalProceedingsParagraph, \r\n" +
                    "            T.AppealDocumentNumber AS CulpritFire_AppealDocumentNumber, \r\n" +
                    "            T.AppealDocumentDate AS CulpritFire_AppealDocumentDate, \r\n" +
                    "            T.RecoveryOfDamages AS CulpritFire_RecoveryOfDamages, \r\n" +
                    "            T.CriminalCaseNumber AS CulpritFire_CriminalCaseNumber, \r\n" +
                    "            T.CriminalCaseDate AS CulpritFire_CriminalCaseDate, \r\n" +
                    "            T.PaymentOfDamages AS CulpritFire_PaymentOfDamages, \r\n" +
                    "            T.AboutCulprit AS CulpritFire_AboutCulprit, \r\n" +
                    "            T.ProtocolAdminResponsibilityNumber AS CulpritFire_ProtocolAdminResponsibilityNumber, \r\n" +
                    "            T.ProtocolAdminResponsibilityDate AS CulpritFire_ProtocolAdminResponsibilityDate, \r\n" +
                    "            T.AdminResponsibilityRecoveryOfDamages AS CulpritFire_AdminResponsibilityRecoveryOfDamages, \r\n" +
                    "            T.AdminResponsibilityPaymentOfDamages AS CulpritFire_AdminResponsibilityPaymentOfDamages, \r\n" +
                    "            T.AdminResponsibilityAboutCulprit AS CulpritFire_AdminResponsibilityAboutCulprit, \r\n" +
                    "            True AS _from0\r\n" +
                    "        FROM YasenOldEntities.CulpritFire AS T\r\n" +
                    "    ) AS T1");
            // Keyed by the store set CulpritFire, so this text describes that table in terms of
            // the CulpritFire entity set.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.CulpritFire", builder.ToString());
        }
        /// <summary>
        /// Rebuilds the LeaseholderLeshoz store table from four Id properties of the entity set.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView137()
        {
            // All four columns are identifiers: the row's own LeaseholderLeshozId plus
            // LeaseholderId, LeshozId and LesvoId. All of them are read as plain properties, not
            // through Key().
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.LeaseholderLeshoz", "\r\n    SELECT VALUE -- Constructing LeaseholderLeshoz\r\n        [YasenModelOld.Store." +
                    "LeaseholderLeshoz](T1.LeaseholderLeshoz_LeaseholderLeshozId, T1.LeaseholderLeshoz_LeaseholderId, " +
                    "T1.LeaseholderLeshoz_LeshozId, T1.LeaseholderLeshoz_LesvoId)\r\n" +
                    "    FROM (\r\n" +
                    "        SELECT \r\n" +
                    "            T.LeaseholderLeshozId AS LeaseholderLeshoz_LeaseholderLeshozId, \r\n" +
                    "            T.LeaseholderId AS LeaseholderLeshoz_LeaseholderId, \r\n" +
                    "            T.LeshozId AS LeaseholderLeshoz_LeshozId, \r\n" +
                    "            T.LesvoId AS LeaseholderLeshoz_LesvoId, \r\n" +
                    "            True AS _from0\r\n" +
                    "        FROM YasenOldEntities.LeaseholderLeshoz AS T\r\n" +
                    "    ) AS T1");
        }
        /// <summary>
        /// Builds the TklStageavia_22_KrupFire link table from the association set of the same
        /// name, producing one row per link between a TklStage and an avia_22_KrupFire.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView138()
        {
            // Key() takes each association end's entity reference and exposes its key, read as .Id
            // for TklStage and .id for avia_22_KrupFire. A link between TklStage 4 and
            // avia_22_KrupFire 9 becomes the store row (4, 9).
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.TklStageavia_22_KrupFire", "\r\n    SELECT VALUE -- Constructing TklStageavia_22_KrupFire\r\n        [YasenModelOld.Store." +
                    "TklStageavia_22_KrupFire](T1.[TklStageavia_22_KrupFire.TklStage_Id], " +
                    "T1.[TklStageavia_22_KrupFire.avia_22_KrupFire_Id])\r\n" +
                    "    FROM (\r\n" +
                    "        SELECT \r\n" +
                    "            Key(T.TklStage).Id AS [TklStageavia_22_KrupFire.TklStage_Id], \r\n" +
                    "            Key(T.avia_22_KrupFire).id AS [TklStageavia_22_KrupFire.avia_22_KrupFire_Id], \r\n" +
                    "            True AS _from0\r\n" +
                    "        FROM YasenOldEntities.TklStageavia_22_KrupFire AS T\r\n" +
                    "    ) AS T1");
        }
        /// <summary>
        /// Builds the TklStageAvia_23 link table from its association set, using the same
        /// two-column Key() pattern as the view above.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView139()
        {
            // The first column comes from the TklStage end and the second from the Avia_23 end.
            // Swapping them would store each link's keys in the wrong columns.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.TklStageAvia_23", "\r\n    SELECT VALUE -- Constructing TklStageAvia_23\r\n        [YasenModelOld.Store." +
                    "TklStageAvia_23](T1.[TklStageAvia_23.TklStage_Id], T1.[TklStageAvia_23.Avia_23_Id])\r\n" +
                    "    FROM (\r\n" +
                    "        SELECT \r\n" +
                    "            Key(T.TklStage).Id AS [TklStageAvia_23.TklStage_Id], \r\n" +
                    "            Key(T.Avia_23).id AS [TklStageAvia_23.Avia_23_Id], \r\n" +
                    "            True AS _from0\r\n" +
                    "        FROM YasenOldEntities.TklStageAvia_23 AS T\r\n" +
                    "    ) AS T1");
        }
        /// <summary>
        /// Builds the TklStageFires link table from the association between TklStage and Fires.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView140()
        {
            // Each row pairs the TklStage key with the Fires key. There is no filter, so every
            // link in the association set becomes one row, and an empty set gives an empty table.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.TklStageFires", "\r\n    SELECT VALUE -- Constructing TklStageFires\r\n        [YasenModelOld.Store." +
                    "TklStageFires](T1.[TklStageFires.TklStage_Id], T1.[TklStageFires.Fires_Id])\r\n" +
                    "    FROM (\r\n" +
                    "        SELECT \r\n" +
                    "            Key(T.TklStage).Id AS [TklStageFires.TklStage_Id], \r\n" +
                    "            Key(T.Fires).id AS [TklStageFires.Fires_Id], \r\n" +
                    "            True AS _from0\r\n" +
                    "        FROM YasenOldEntities.TklStageFires AS T\r\n" +
                    "    ) AS T1");
        }
        /// <summary>
        /// Builds the TklStageTklFlightArea link table from its association set.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView141()
        {
            // Here both ends read their key through .Id. Otherwise the shape matches the other
            // TklStage link views: one Key() column per end, in TklStage-first order.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.TklStageTklFlightArea", "\r\n    SELECT VALUE -- Constructing TklStageTklFlightArea\r\n        [YasenModelOld.Store." +
                    "TklStageTklFlightArea](T1.[TklStageTklFlightArea.TklStage_Id], T1.[TklStageTklFlightArea.TklFlightArea_Id])\r\n" +
                    "    FROM (\r\n" +
                    "        SELECT \r\n" +
                    "            Key(T.TklStage).Id AS [TklStageTklFlightArea.TklStage_Id], \r\n" +
                    "            Key(T.TklFlightArea).Id AS [TklStageTklFlightArea.TklFlightArea_Id], \r\n" +
                    "            True AS _from0\r\n" +
                    "        FROM YasenOldEntities.TklStageTklFlightArea AS T\r\n" +
                    "    ) AS T1");
        }
        /// <summary>
        /// Builds the TklStageISDMFire link table from the association between TklStage and
        /// ISDMFire.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView142()
        {
            // The aliases contain a period and so need brackets. The outer constructor must refer
            // to them with the identical bracketed names, or it would reference a column the inner
            // SELECT never produced.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.TklStageISDMFire", "\r\n    SELECT VALUE -- Constructing TklStageISDMFire\r\n        [YasenModelOld.Store." +
                    "TklStageISDMFire](T1.[TklStageISDMFire.TklStage_Id], T1.[TklStageISDMFire.ISDMFire_Id])\r\n" +
                    "    FROM (\r\n" +
                    "        SELECT \r\n" +
                    "            Key(T.TklStage).Id AS [TklStageISDMFire.TklStage_Id], \r\n" +
                    "            Key(T.ISDMFire).id AS [TklStageISDMFire.ISDMFire_Id], \r\n" +
                    "            True AS _from0\r\n" +
                    "        FROM YasenOldEntities.TklStageISDMFire AS T\r\n" +
                    "    ) AS T1");
        }
        /// <summary>
        /// Runs in the opposite direction from the views above. It defines the
        /// YasenOldEntities.C_Abonent entity set by reading the _Abonent store table and copying
        /// twenty-four columns across.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView143()
        {
            // The builder collects the text in two Appends, and its preset capacity only sizes the
            // buffer.
            System.Text.StringBuilder builder = new System.Text.StringBuilder(2230);
            // The constructor is the type YasenModelOld.C_Abonent, without the Store segment the
            // earlier views use, which matches the entity-set key returned below. The opening
            // parenthesis ends this Append, and the argument list continues in the next one.
            builder.Append("\r\n    SELECT VALUE -- Constructing C_Abonent\r\n        [YasenModelOld.C_Abonent](");
            // Every alias is bracketed because it contains a period. For example, the table's
            // nGroupID column becomes [C_Abonent.nGroupID] and is passed fourth, so a stored value
            // of 2 sets the entity's fourth constructor argument to 2.
            builder.Append("T1.[C_Abonent.id], T1.[C_Abonent.cVip], T1.[C_Abonent.cNick], T1.[C_Abonent.nGroupID], " +
                    "T1.[C_Abonent.cName], T1.[C_Abonent.idParent], T1.[C_Abonent.nMainChannel], " +
                    "T1.[C_Abonent.nSecondChannel], T1.[C_Abonent.nBlockSize], T1.[C_Abonent.nRepeatCount], " +
                    "T1.[C_Abonent.nFrequencyGPS], T1.[C_Abonent.nBlockGPSSize], T1.[C_Abonent.cRetrans], " +
                    "T1.[C_Abonent.nFrequencyContour], T1.[C_Abonent.nBlockGPSSizeContour], " +
                    "T1.[C_Abonent.lAbonentTracking], T1.[C_Abonent.lGpsOptionsSent], T1.[C_Abonent.nLastRouteNum], " +
                    "T1.[C_Abonent.nTimeToAutoGPS], T1.[C_Abonent.nTimeToStopGPS], T1.[C_Abonent.nTimeAutoRequest], " +
                    "T1.[C_Abonent.nAboType], T1.[C_Abonent.cAbonInfo], T1.[C_Abonent.cInsideCode])\r\n" +
                    "    FROM (\r\n" +
                    "        SELECT \r\n" +
                    "            T.id AS [C_Abonent.id], \r\n" +
                    "            T.cVip AS [C_Abonent.cVip], \r\n" +
                    "            T.cNick AS [C_Abonent.cNick], \r\n" +
                    "            T.nGroupID AS [C_Abonent.nGroupID], \r\n" +
                    "            T.cName AS [C_Abonent.cName], \r\n" +
                    "            T.idParent AS [C_Abonent.idParent], \r\n" +
                    "            T.nMainChannel AS [C_Abonent.nMainChannel], \r\n" +
                    "            T.nSecondChannel AS [C_Abonent.nSecondChannel], \r\n" +
                    "            T.nBlockSize AS [C_Abonent.nBlockSize], \r\n" +
                    "            T.nRepeatCount AS [C_Abonent.nRepeatCount], \r\n" +
                    "            T.nFrequencyGPS AS [C_Abonent.nFrequencyGPS], \r\n" +
                    "            T.nBlockGPSSize AS [C_Abonent.nBlockGPSSize], \r\n" +
                    "            T.cRetrans AS [C_Abonent.cRetrans], \r\n" +
                    "            T.nFrequencyContour AS [C_Abonent.nFrequencyContour], \r\n" +
                    "            T.nBlockGPSSizeContour AS [C_Abonent.nBlockGPSSizeContour], \r\n" +
                    "            T.lAbonentTracking AS [C_Abonent.lAbonentTracking], \r\n" +
                    "            T.lGpsOptionsSent AS [C_Abonent.lGpsOptionsSent], \r\n" +
                    "            T.nLastRouteNum AS [C_Abonent.nLastRouteNum], \r\n" +
                    "            T.nTimeToAutoGPS AS [C_Abonent.nTimeToAutoGPS], \r\n" +
                    "            T.nTimeToStopGPS AS [C_Abonent.nTimeToStopGPS], \r\n" +
                    "            T.nTimeAutoRequest AS [C_Abonent.nTimeAutoRequest], \r\n" +
                    "            T.nAboType AS [C_Abonent.nAboType], \r\n" +
                    "            T.cAbonInfo AS [C_Abonent.cAbonInfo], \r\n" +
                    "            T.cInsideCode AS [C_Abonent.cInsideCode], \r\n" +
                    "            True AS _from0\r\n" +
                    "        FROM YasenModelOldStoreContainer._Abonent AS T\r\n" +
                    "    ) AS T1");
            // Keyed by the entity set name C_Abonent, while the FROM clause names the store set
            // _Abonent. Renaming the entity set changes this key, and renaming the table changes
            // the FROM clause.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.C_Abonent", builder.ToString());
        }
        /// <summary>
        /// Defines the C_AbonentChannel entity set from the _AbonentChannel store table, with three
        /// columns.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView144()
        {
            // The constructor is positional: idAbonent, then cOptions, then nSubChannel, the same
            // order the inner SELECT uses. The joined literals form a single constant string.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.C_AbonentChannel", "\r\n    SELECT VALUE -- Constructing C_AbonentChannel\r\n        [YasenModelOld.C_AbonentChannel](" +
                    "T1.[C_AbonentChannel.idAbonent], T1.[C_AbonentChannel.cOptions], T1.[C_AbonentChannel.nSubChannel])\r\n" +
                    "    FROM (\r\n" +
                    "        SELECT \r\n" +
                    "            T.idAbonent AS [C_AbonentChannel.idAbonent], \r\n" +
                    "            T.cOptions AS [C_AbonentChannel.cOptions], \r\n" +
                    "            T.nSubChannel AS [C_AbonentChannel.nSubChannel], \r\n" +
                    "            True AS _from0\r\n" +
                    "        FROM YasenModelOldStoreContainer._AbonentChannel AS T\r\n" +
                    "    ) AS T1");
        }
        /// <summary>
        /// Defines the C_AbonentGroup entity set from the _AbonentGroup store table, with five
        /// columns including imgImage and ParentId.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView145()
        {
            // The id and ParentId come from the same table row, so a row with id 5 and ParentId 2
            // yields one entity carrying both values. The view does no join, so it does not check
            // that a group with id 2 exists.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.C_AbonentGroup", "\r\n    SELECT VALUE -- Constructing C_AbonentGroup\r\n        [YasenModelOld.C_AbonentGroup](" +
                    "T1.[C_AbonentGroup.id], T1.[C_AbonentGroup.cName], T1.[C_AbonentGroup.bMoving], " +
                    "T1.[C_AbonentGroup.imgImage], T1.[C_AbonentGroup.ParentId])\r\n" +
                    "    FROM (\r\n" +
                    "        SELECT \r\n" +
                    "            T.id AS [C_AbonentGroup.id], \r\n" +
                    "            T.cName AS [C_AbonentGroup.cName], \r\n" +
                    "            T.bMoving AS [C_AbonentGroup.bMoving], \r\n" +
                    "            T.imgImage AS [C_AbonentGroup.imgImage], \r\n" +
                    "            T.ParentId AS [C_AbonentGroup.ParentId], \r\n" +
                    "            True AS _from0\r\n" +
                    "        FROM YasenModelOldStoreContainer._AbonentGroup AS T\r\n" +
                    "    ) AS T1");
        }
    }
}
