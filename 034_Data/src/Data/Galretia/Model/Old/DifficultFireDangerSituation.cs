/*
 * Plain data classes for a report on difficult fire danger. A DifficultFireDangerSituation holds
 * items, and each item ties a territory code and name and a moment in time to its fires, a
 * municipal emergency, threatened populated localities and a regional emergency. The classes only
 * carry values and have no behaviour, so whoever fills them sets each field. Each list property
 * starts as an empty list, so a newly built object can be added to without null checks, but every
 * list setter also accepts null.
 */
using System;
using System.Collections.Generic;

namespace Data.Galretia.Model.Old
{
    public class DifficultFireDangerSituationItem
    {
        public DateTime DateTime { get; set; }

        public string TerCode { get; set; }

        public string TerName { get; set; }


        /// <summary>
        /// The backing field starts as an empty list. Assigning through the setter replaces the
        /// list object itself, null included, rather than copying items into it.
        /// </summary>
        public List<FireInfo> FireInfoList
        {
            get { return fireInfoList; }
            set { fireInfoList = value; }
        }
        private List<FireInfo> fireInfoList = new List<FireInfo>();

        public MunicipalEmergency MunEmergency { get; set; }

        public ThreathenPopulatedLocality ThreatLocality { get; set; }

        public RegionalEmergency RegEmergency { get; set; }
    }

    public class FireInfo
    {
        /// <summary>
        /// GUID is nullable and Id is a string. Nothing in these classes ties one to the other or
        /// requires either to be set.
        /// </summary>
        public Guid? GUID { get; set; }
        public string AloName { get; set; }
        public string ForestryName { get; set; }
        public decimal Latitude { get; set; }
        public decimal Longitude { get; set; }
        public string FireType { get; set; }
        public string Intensity { get; set; }
        public string DistrictOKATO { get; set; }
        public string DistrictName { get; set; }
        /// <summary>
        /// The three areas are nullable, so an unknown area stays null rather than reading as zero.
        /// Number and PrinadCode are not nullable and default to 0.
        /// </summary>
        public decimal? SquareCovered { get; set; }
        public decimal? SquareUncovered { get; set; }
        public decimal? SquareNonForest { get; set; }
        /// <summary>
        /// Both times are non-nullable, so a FireInfo whose times are never set carries
        /// DateTime.MinValue.
        /// </summary>
        public DateTime DateTimeFirst { get; set; }
        public DateTime DateTimeCurrent { get; set; }
        public decimal Number { get; set; }
        public decimal PrinadCode { get; set; }
        public string PrinadName { get; set; }
        public string Id { get; set; }
    }

    public class ThreathenPopulatedLocalityItem
    {
        public string Okato { get; set; }
        public string Prefix { get; set; }
        public string Name { get; set; }
        public decimal Latitude { get; set; }
        public decimal Longitude { get; set; }
        /// <summary>
        /// Each entry is a Guid with two nullable decimals. As with the other list properties here,
        /// the setter swaps the whole list.
        /// </summary>
        public List<Tuple<Guid, decimal?, decimal?>> FireThreatList
        {
            get { return fireThreatList; }
            set { fireThreatList = value; }
        }
        private List<Tuple<Guid, decimal?, decimal?>> fireThreatList = new List<Tuple<Guid, decimal?, decimal?>>();
    }

    public class RegionalEmergencyItem
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public decimal Value { get; set; }
        public decimal Average { get; set; }
        public decimal Percent { get; set; }
    }

    public class RegionalEmergency
    {
        public List<RegionalEmergencyItem> RegionalEmergencyItemList
        {
            get { return regionalEmergencyItemList; }
            set { regionalEmergencyItemList = value; }
        }
        private List<RegionalEmergencyItem> regionalEmergencyItemList = new List<RegionalEmergencyItem>();

        public string Text { get; set; }
    }

    public class DifficultFireDangerSituation
    {
        public List<DifficultFireDangerSituationItem> DifficultFireDangerSituationItemList
        {
            get { return difficultFireDangerSituationItemList; }
            set { difficultFireDangerSituationItemList = value; }
        }
        private List<DifficultFireDangerSituationItem> difficultFireDangerSituationItemList = new List<DifficultFireDangerSituationItem>();
    }

    public class MunicipalEmergency
    {
        public List<MunicipalEmergencyFire> MunicipalEmergencyList
        {
            get { return municipalEmergencyList; }
            set { municipalEmergencyList = value; }
        }

        private List<MunicipalEmergencyFire> municipalEmergencyList = new List<MunicipalEmergencyFire>();
    }
    /// <summary>
    /// One district of a municipal emergency: the ids of its big fires not localized and of its
    /// fires burning more than two days.
    /// </summary>
    public class MunicipalEmergencyFire
    {
        public string DistrictName { get; set; }
        /// <summary>
        /// Both id lists start empty through property initializers, so a district with no fires in
        /// a category has an empty list, not null.
        /// </summary>
        public List<Guid> NotLokBigfireList { get; set; } = new List<Guid>();
        public List<Guid> TwoDayFireList { get; set; } = new List<Guid>();
    }

    /// <summary>
    /// Populated localities a territory's fires threaten; the regional server also reads one
    /// locality at a time into the same type.
    /// </summary>
    public class ThreathenPopulatedLocality
    {
        public List<ThreathenPopulatedLocalityItem> ThreathenPopulatedLocalityItemList { get; set; } = new List<ThreathenPopulatedLocalityItem>();
        public string Code { get; set; }
        public string Prefix { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Coordinates and distance here are double, while ThreathenPopulatedLocalityItem and
        /// FireInfo use decimal, so copying between them needs an explicit conversion.
        /// </summary>
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Distance { get; set; }
        public TimeSpan TimeToReach { get; set; }
    }
}
