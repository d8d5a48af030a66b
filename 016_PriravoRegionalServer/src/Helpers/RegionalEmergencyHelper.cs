/*
 * Builds an XML description of a regional emergency for one territory and date, and reads such XML
 * back into a RegionalEmergency object. GetXmlWithRegionalEmergency picks the latest same-day
 * dynamics record for the requested paramCount, looks up the territory's district rectangle and
 * three tree elements, then hands them to RegionalEmergencyPrepareHelper: PrepareElements first,
 * then ActualSetDistanceStep. Both receive the same emergency element and the decoded Mdz bytes by
 * reference. ActualSetDistanceStep also gets threatFires by reference. The finished element is
 * wrapped in a RegionalEmergencyDescription root. CreateRegionalEmergencyObject parses one
 * RegionalEmergency element, turning each missing value into zero or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Data.Galretia.Model.Old;
using Priravo.Regional.Helpers;
using Stimulsoft.Base.Drawing;

namespace Priravo.Regional.Server.Helpers
{
    public class RegionalEmergencyHelper
    {
        /// <summary>
        /// Returns a RegionalEmergencyDescription root whose only child is the RegionalEmergency
        /// element filled by the prepare helper; threatFires is passed through by reference to
        /// ActualSetDistanceStep, not read here.
        /// </summary>
        public XElement GetXmlWithRegionalEmergency(YasenOldEntities context, DateTime date, Ter ter, 
            int paramCount, ref List<Fires> threatFires, int? roundingCount = null, int? roundingArea = null, bool isShowLogMessage = true)
        {
            var resultRegionalEmergencyElement = new XElement(@"RegionalEmergencyDescription");
            // With no territory the caller still gets the root element, just without a
            // RegionalEmergency child.
            if (ter == null) return resultRegionalEmergencyElement;

            // Keeps only records for this paramCount dated on the same calendar day, newest first,
            // and packs date, east speed, north speed, wind gap, full area and commit fire, with
            // missing values as 0. For example, records at 08:00 and 14:00 on that day give the
            // 14:00 one. No match leaves null.
            var currentRate = ter.Dinamika
                .Where(d => d != null && d.ParamCount == paramCount && d.Date != null && ((DateTime) d.Date).Date == date.Date)
                .OrderByDescending(d => d.Date)
                .Select(d => new Tuple<DateTime, decimal, decimal, decimal, decimal, decimal>
                (
                   (DateTime)d.Date,
                   (d.SpeedSpreadEast.HasValue) ? (decimal)d.SpeedSpreadEast : 0,
                   (d.SpeedSpreadNorth.HasValue) ? (decimal)d.SpeedSpreadNorth : 0,
                   (d.WindGap.HasValue) ? (decimal)d.WindGap : 0,
                   (d.FullArea.HasValue) ? (decimal)d.FullArea:0,
                   (d.CommitFire.HasValue) ? (decimal)d.CommitFire:0
                )
                ).FirstOrDefault();

            // A null context or an unknown OcrugId leaves ocrug and rect null, and that null rect
            // is still handed to PrepareRect.
            var ocrug = context?.Ocrug.FirstOrDefault(o => o.ID == ter.OcrugId);
            var rect = ocrug?.Rect;
            var currentRectDic = RegionalEmergencyPrepareHelper.PrepareRect(rect);

            var emergencyXml = new XElement(@"RegionalEmergency");

            var currentDate = date;
            // Tree is only called when IdFo is set; otherwise all three elements stay null.
            XElement ter1 = ter.IdFo == null ? null : ter.Tree("1");
            XElement ter3 = ter.IdFo == null ? null : ter.Tree("3");
            XElement ter5 = ter.IdFo == null ? null : ter.Tree("5");

            // Counts how many of the three trees are missing, from 0 to 3; only the value 3
            // matters below, where it becomes a boolean flag. A territory without IdFo always
            // gives 3.
            int notAvaiableCount = (ter5 == null) ? 1 : 0;
            notAvaiableCount += (ter3 == null) ? 1 : 0;
            notAvaiableCount += (ter1 == null) ? 1 : 0;
            // Same filter and ordering as currentRate, but keeps the entity itself so its Mdz text
            // and the record can be passed on.
            var dynamikRecord = ter.Dinamika.Where(t => t != null && t.ParamCount == paramCount && t.Date!=null && ((DateTime)t.Date).Date == date.Date).OrderByDescending(t=>t.Date).FirstOrDefault();

            // With no record or no Mdz text the empty string decodes to an empty array. Text that
            // is not valid Base64 makes FromBase64String throw here.
            byte[] mdz = Convert.FromBase64String(dynamikRecord?.Mdz ?? string.Empty);
            // Rounding falls back to 2 here and below, and the area rounding to 5. PrepareElements
            // must run first, because emergencyXml, mdz and ter are all passed by reference and
            // ActualSetDistanceStep works on what it leaves behind.
            bool prepareResult = RegionalEmergencyPrepareHelper.PrepareElements(roundingCount ?? 2, context, ref mdz, ter1, ter3, ter5,
                ref emergencyXml, ref ter, currentDate, paramCount, isShowLogMessage);
            currentRate = RegionalEmergencyPrepareHelper.ActualSetDistanceStep(emergencyXml, currentRate, currentRectDic, paramCount,
                0, notAvaiableCount == 3, ter.Points, context, ref mdz, dynamikRecord, ref threatFires, roundingCount ?? 2, roundingArea ?? 5, false, isShowLogMessage);

            resultRegionalEmergencyElement.Add(emergencyXml);
            return resultRegionalEmergencyElement;
        }

        /// <summary>
        /// Reads back the element produced above, nested sub-elements included, into a
        /// RegionalEmergency with MainDangerZone, WindDangerZone and BurningArea parts.
        /// </summary>
        public RegionalEmergency CreateRegionalEmergencyObject(XElement regionalEmergencyXml)
        {
            // A null element gives null rather than an object full of zeros.
            if (regionalEmergencyXml == null) return null;

            // A missing ParamCount becomes 0 and a missing flag becomes false; present but
            // non-numeric or non-boolean text makes Convert throw FormatException.
            int paramCount = Convert.ToInt32(regionalEmergencyXml.Element("ParamCount")?.Value ?? "0");
            bool isDecreaseInaccuracyOfConstruction = Convert.ToBoolean(regionalEmergencyXml.Element("IsDecreaseInaccuracyOfConstruction")?.Value ?? "false");

            // ReSharper disable once PossibleInvalidOperationException
            decimal zeroToSpeedSpreadNorth = regionalEmergencyXml.Element("ZeroToSpeedSpreadNorth") != null
                ? decimal.Parse(regionalEmergencyXml.Element("ZeroToSpeedSpreadNorth")?.Value, System.Globalization.CultureInfo.InvariantCulture)
                : 0;
            // ReSharper disable once PossibleInvalidOperationException
            decimal zeroToSpeedSpreadNorthRaw = regionalEmergencyXml.Element("ZeroToSpeedSpreadNorthRaw") != null
                ? decimal.Parse(regionalEmergencyXml.Element("ZeroToSpeedSpreadNorthRaw")?.Value, System.Globalization.CultureInfo.InvariantCulture)
                : 0;

            // Each value follows the same rule: a missing element gives 0, and a present one is
            // parsed with the invariant culture, so the decimal separator is a dot whatever the
            // server culture. Empty or non-numeric text in a present element makes decimal.Parse
            // throw.
            decimal mainDangerZoneLength = regionalEmergencyXml.Element("MainDangerZone")?.Element("Length") != null
                ? decimal.Parse(regionalEmergencyXml.Element("MainDangerZone")?.Element("Length")?.Value ?? "0", System.Globalization.CultureInfo.InvariantCulture)
                : 0;
            decimal mainDangerZoneWidth = regionalEmergencyXml.Element("MainDangerZone")?.Element("Width") != null
                ? decimal.Parse(regionalEmergencyXml.Element("MainDangerZone")?.Element("Width")?.Value ?? "0", System.Globalization.CultureInfo.InvariantCulture)
                : 0;
            decimal mainDangerZoneArea = regionalEmergencyXml.Element("MainDangerZone")?.Element("Area") != null
                ? decimal.Parse(regionalEmergencyXml.Element("MainDangerZone")?.Element("Area")?.Value ?? "0", System.Globalization.CultureInfo.InvariantCulture)
                : 0;
            decimal mainDangerZoneLengthRaw = regionalEmergencyXml.Element("MainDangerZone")?.Element("LengthRaw") != null
                ? decimal.Parse(regionalEmergencyXml.Element("MainDangerZone")?.Element("LengthRaw")?.Value ?? "0", System.Globalization.CultureInfo.InvariantCulture)
                : 0;
            decimal mainDangerZoneWidthRaw = regionalEmergencyXml.Element("MainDangerZone")?.Element("WidthRaw") != null
                ? decimal.Parse(regionalEmergencyXml.Element("MainDangerZone")?.Element("WidthRaw")?.Value ?? "0", System.Globalization.CultureInfo.InvariantCulture)
                : 0;
            decimal mainDangerZoneAreaRaw = regionalEmergencyXml.Element("MainDangerZone")?.Element("AreaRaw") != null
                ? decimal.Parse(regionalEmergencyXml.Element("MainDangerZone")?.Element("AreaRaw")?.Value,
                    System.Globalization.CultureInfo.InvariantCulture)
                : 0;

            // Same six values as the main zone, read from the WindDangerZone element.
            decimal windDangerZoneLength = regionalEmergencyXml.Element("WindDangerZone")?.Element("Length") != null
                ? decimal.Parse(regionalEmergencyXml.Element("WindDangerZone")?.Element("Length")?.Value ?? "0", System.Globalization.CultureInfo.InvariantCulture)
                : 0;
            decimal windDangerZoneWidth = regionalEmergencyXml.Element("WindDangerZone")?.Element("Width") != null
                ? decimal.Parse(regionalEmergencyXml.Element("WindDangerZone")?.Element("Width")?.Value ?? "0", System.Globalization.CultureInfo.InvariantCulture)
                : 0;
            decimal windDangerZoneArea = regionalEmergencyXml.Element("WindDangerZone")?.Element("Area") != null
                ? decimal.Parse(regionalEmergencyXml.Element("WindDangerZone")?.Element("Area")?.Value ?? "0", System.Globalization.CultureInfo.InvariantCulture)
                : 0;
            decimal windDangerZoneLengthRaw = regionalEmergencyXml.Element("WindDangerZone")?.Element("LengthRaw") != null
                ? decimal.Parse(regionalEmergencyXml.Element("WindDangerZone")?.Element("LengthRaw")?.Value ?? "0", System.Globalization.CultureInfo.InvariantCulture)
                : 0;
            decimal windDangerZoneWidthRaw = regionalEmergencyXml.Element("WindDangerZone")?.Element("WidthRaw") != null
                ? decimal.Parse(regionalEmergencyXml.Element("WindDangerZone")?.Element("WidthRaw")?.Value ?? "0", System.Globalization.CultureInfo.InvariantCulture)
                : 0;
            decimal windDangerZoneAreaRaw = regionalEmergencyXml.Element("WindDangerZone")?.Element("AreaRaw") != null
                ? decimal.Parse(regionalEmergencyXml.Element("WindDangerZone")?.Element("AreaRaw")?.Value ?? "0", System.Globalization.CultureInfo.InvariantCulture)
                : 0;

            // The burning area carries only an area and its raw form.
            decimal burningAreaArea = regionalEmergencyXml.Element("BurningArea")?.Element("Area") != null
                ? decimal.Parse(regionalEmergencyXml.Element("BurningArea")?.Element("Area")?.Value ?? "0", System.Globalization.CultureInfo.InvariantCulture)
                : 0;
            decimal burningAreaAreaRaw = regionalEmergencyXml.Element("BurningArea")?.Element("AreaRaw") != null
                ? decimal.Parse(regionalEmergencyXml.Element("BurningArea")?.Element("AreaRaw")?.Value ?? "0", System.Globalization.CultureInfo.InvariantCulture)
                : 0;
            decimal periodBurning = regionalEmergencyXml.Element("PeriodBurning") != null
                ? decimal.Parse(regionalEmergencyXml.Element("PeriodBurning")?.Value ?? "0", System.Globalization.CultureInfo.InvariantCulture)
                : 0;

            // Sub-objects are always created, so callers get zero-filled zones rather than null
            // when the XML lacks them.
            var regionalEmergency = new RegionalEmergency()
            {
                ParamCount = paramCount,
                IsDecreaseInaccuracyOfConstruction = isDecreaseInaccuracyOfConstruction,
                ZeroToSpeedSpreadNorth = zeroToSpeedSpreadNorth,
                ZeroToSpeedSpreadNorthRaw = zeroToSpeedSpreadNorthRaw,
                MainDangerZone = new MainDangerZone
                {
                    Length = mainDangerZoneLength,
                    Width = mainDangerZoneWidth,
                    Area = mainDangerZoneArea,
                    LengthRaw = mainDangerZoneLengthRaw,
                    WidthRaw = mainDangerZoneWidthRaw,
                    AreaRaw = mainDangerZoneAreaRaw,
                },
                WindDangerZone = new WindDangerZone
                {
                    Length = windDangerZoneLength,
                    Width = windDangerZoneWidth,
                    Area = windDangerZoneArea,
                    LengthRaw = windDangerZoneLengthRaw,
                    WidthRaw = windDangerZoneWidthRaw,
                    AreaRaw = windDangerZoneAreaRaw,
                },
                BurningArea = new BurningArea
                {
                    Area = burningAreaArea,
                    AreaRaw = burningAreaAreaRaw,
                },
                PeriodBurning = periodBurning
            };

            return regionalEmergency;
        }
    }
}
