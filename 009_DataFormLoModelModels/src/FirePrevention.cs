/*
 * Holds one flat set of fire-prevention figures that XmlSerializer reads and writes as attributes
 * of a single element, one attribute per property with the same name. Most figures come in Plan
 * and Fact pairs, several with a UseForest variant beside them, and five exist only as Fact. There
 * is no logic and no declared constructor. The implicit parameterless one leaves every count at 0
 * and every decimal at 0m, which is also what an attribute missing from the input deserializes to.
 */
namespace Data.FormLo.Model.Models
{
    public class FirePrevention
    {
        #region Properties

        /// <summary>
        /// The string in each XmlAttribute is the XML contract. Renaming a property leaves the
        /// output unchanged, but editing the string changes both what is written and what is
        /// accepted on read. Value-type attributes are written on every serialization, so a zero
        /// plan appears as "0" rather than being omitted.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("MobileGroupAmountPlan")]
        public int MobileGroupAmountPlan { get; set; }

        [System.Xml.Serialization.XmlAttribute("MobileGroupAmountFact")]
        public int MobileGroupAmountFact { get; set; }

        [System.Xml.Serialization.XmlAttribute("MobileGroupCountPlan")]
        public int MobileGroupCountPlan { get; set; }

        [System.Xml.Serialization.XmlAttribute("MobileGroupCountFact")]
        public int MobileGroupCountFact { get; set; }

        /// <summary>
        /// The UseForest counts are separate attributes next to the plain counts. Nothing in this
        /// class ties the two together or compares them, so each is stored exactly as set.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("MobileGroupUseForestAmountPlan")]
        public int MobileGroupUseForestAmountPlan { get; set; }

        [System.Xml.Serialization.XmlAttribute("MobileGroupUseForestAmountFact")]
        public int MobileGroupUseForestAmountFact { get; set; }

        [System.Xml.Serialization.XmlAttribute("MobileGroupUseForestCountPlan")]
        public int MobileGroupUseForestCountPlan { get; set; }

        [System.Xml.Serialization.XmlAttribute("MobileGroupUseForestCountFact")]
        public int MobileGroupUseForestCountFact { get; set; }

        [System.Xml.Serialization.XmlAttribute("FightTacticWorkerPlan")]
        public int FightTacticWorkerPlan { get; set; }

        [System.Xml.Serialization.XmlAttribute("FightTacticWorkerFact")]
        public int FightTacticWorkerFact { get; set; }

        [System.Xml.Serialization.XmlAttribute("FightTacticWorkerUseForestPlan")]
        public int FightTacticWorkerUseForestPlan { get; set; }

        [System.Xml.Serialization.XmlAttribute("FightTacticWorkerUseForestFact")]
        public int FightTacticWorkerUseForestFact { get; set; }

        [System.Xml.Serialization.XmlAttribute("FightLeaderPlan")]
        public int FightLeaderPlan { get; set; }

        [System.Xml.Serialization.XmlAttribute("FightLeaderFact")]
        public int FightLeaderFact { get; set; }

        [System.Xml.Serialization.XmlAttribute("FightLeaderUseForestPlan")]
        public int FightLeaderUseForestPlan { get; set; }

        [System.Xml.Serialization.XmlAttribute("FightLeaderUseForestFact")]
        public int FightLeaderUseForestFact { get; set; }

        [System.Xml.Serialization.XmlAttribute("BigFireFightLeaderPlan")]
        public int BigFireFightLeaderPlan { get; set; }

        [System.Xml.Serialization.XmlAttribute("BigFireFightLeaderFact")]
        public int BigFireFightLeaderFact { get; set; }

        [System.Xml.Serialization.XmlAttribute("BigFireFightLeaderUseForestPlan")]
        public int BigFireFightLeaderUseForestPlan { get; set; }

        [System.Xml.Serialization.XmlAttribute("BigFireFightLeaderUseForestFact")]
        public int BigFireFightLeaderUseForestFact { get; set; }

        /// <summary>
        /// From here to LandFormFact only a Fact value exists, with no Plan attribute to pair it
        /// with. Any pairing of Plan with Fact must handle these five on their own.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("FightWorkerFact")]
        public int FightWorkerFact { get; set; }

        [System.Xml.Serialization.XmlAttribute("ObserverPilotFact")]
        public int ObserverPilotFact { get; set; }

        [System.Xml.Serialization.XmlAttribute("ParachutistFact")]
        public int ParachutistFact { get; set; }

        [System.Xml.Serialization.XmlAttribute("ParatrooperFact")]
        public int ParatrooperFact { get; set; }

        [System.Xml.Serialization.XmlAttribute("LandFormFact")]
        public int LandFormFact { get; set; }

        [System.Xml.Serialization.XmlAttribute("SpecialOrganPlan")]
        public int SpecialOrganPlan { get; set; }

        [System.Xml.Serialization.XmlAttribute("SpecialOrganFact")]
        public int SpecialOrganFact { get; set; }

        [System.Xml.Serialization.XmlAttribute("AviaFormPlan")]
        public int AviaFormPlan { get; set; }

        [System.Xml.Serialization.XmlAttribute("AviaFormFact")]
        public int AviaFormFact { get; set; }

        [System.Xml.Serialization.XmlAttribute("AviaGroupPlan")]
        public int AviaGroupPlan { get; set; }

        [System.Xml.Serialization.XmlAttribute("AviaGroupFact")]
        public int AviaGroupFact { get; set; }

        [System.Xml.Serialization.XmlAttribute("FireFightChemStationPlan")]
        public int FireFightChemStationPlan { get; set; }

        [System.Xml.Serialization.XmlAttribute("FireFightChemStationFact")]
        public int FireFightChemStationFact { get; set; }

        [System.Xml.Serialization.XmlAttribute("MechanizUnitPlan")]
        public int MechanizUnitPlan { get; set; }

        [System.Xml.Serialization.XmlAttribute("MechanizUnitFact")]
        public int MechanizUnitFact { get; set; }

        [System.Xml.Serialization.XmlAttribute("OtherUnitPlan")]
        public int OtherUnitPlan { get; set; }

        [System.Xml.Serialization.XmlAttribute("OtherUnitFact")]
        public int OtherUnitFact { get; set; }

        /// <summary>
        /// The fuel figures are decimal, unlike the int counts above, so they keep fractions.
        /// XmlSerializer writes and reads them in invariant form: 12.5 is written as "12.5"
        /// whatever the thread culture, and an input of "12,5" makes the whole Deserialize call
        /// throw.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("FuelsLubricantPlan")]
        public decimal FuelsLubricantPlan { get; set; }

        [System.Xml.Serialization.XmlAttribute("FuelsLubricantFact")]
        public decimal FuelsLubricantFact { get; set; }

        [System.Xml.Serialization.XmlAttribute("FuelsLubricantAviaPlan")]
        public decimal FuelsLubricantAviaPlan { get; set; }

        [System.Xml.Serialization.XmlAttribute("FuelsLubricantAviaFact")]
        public decimal FuelsLubricantAviaFact { get; set; }

        #endregion
    }

}
