/*
 * Builds a ThreathenPopulatedLocality XML list of populated localities threatened by fires and
 * reads single entries back into objects. Active fires with Err of 30 or more are first grouped by
 * an OKATO code into the threats field. Entries are then added for every fire already in
 * threatFires, followed by the lowest-Err fire of each group. CheckAndAddLocalityElements keeps
 * one entry per code and appends each fire it uses to threatFires. The threats field is rebuilt on
 * every call and shared by the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Data.Galretia.Model.Old;

namespace Priravo.Regional.Server.Helpers
{
    public class ThreathenPopulatedLocalityHelper
    {
        /// <summary>
        /// Groups of active fires keyed by OKATO code; Item1 is the code and Item2 the fires, with
        /// no duplicate Ids in a group.
        /// </summary>
        private List<Tuple<string, List<Fires>>> threats;

        public XElement GetXmlWithThreathenPopulatedLocality(YasenOldEntities context, DateTime date,Ter ter
            ,List<Fires> activeFiresByTer,ref List<Fires> threatFires)
        {
            threats=new List<Tuple<string, List<Fires>>>();
            var threathenPopulatedLocalityXml=new XElement(@"ThreathenPopulatedLocality");
            foreach(var activeFire in activeFiresByTer)
            {
                Tuple<string, List<Fires>> currentThreatment = null;
                var err = activeFire.Err;
                // Fires with no Err or Err below 30 are left out of the groups, so Err 29 is
                // skipped and Err 30 is kept.
                if (err.HasValue && err>=30)
                {
                    // The code comes from the Fo when IdFo is set, otherwise from the Leshoz,
                    // otherwise from the Area.
                    string okatoCode = (activeFire.IdFo.HasValue)
                        ? activeFire.Fo?.OKATO
                        : activeFire.IdLesn.HasValue
                            ? activeFire.Leshoz?.OkatoCode
                            : activeFire.IdArea.HasValue
                                ? activeFire.Area?.Okato
                                : null;
                    if (activeFire.IdFo != null)
                    {
                        okatoCode = activeFire.Fo?.OKATO;
                    }
                    // Fires whose code resolves to null join no group.
                    if (okatoCode!=null)
                    {
                        // A known code gets the fire added to its existing group, unless a fire
                        // with the same Id is already there.
                        if (threats.Any(t => t.Item1 == okatoCode))
                        {
                            currentThreatment = threats.First(t => t.Item1 == okatoCode);
                            if(!currentThreatment.Item2.Any(t=>t.Id==activeFire.Id))
                                currentThreatment.Item2.Add(activeFire);
                            continue;
                        }
                        currentThreatment = new Tuple<string, List<Fires>>(okatoCode, new List<Fires> { { activeFire } });
                        threats.Add(currentThreatment);
                    }
                }
            }

            // A null threatFires is treated as empty.
            foreach (var threatFire in threatFires ?? Enumerable.Empty<Fires>())
            {
                // Entries are keyed by the fire's Okrug OKATO code, so a second threat fire in the
                // same district is skipped.
                XElement locality = threathenPopulatedLocalityXml.Elements().FirstOrDefault(l => l.Element(@"Code")?.Value == threatFire.Okrug?.OKATO);
                if (locality!=null)
                {
                    continue;
                }

                // A positive UserErrBlis is passed as the user distance, which can raise the
                // stored distance; otherwise none is passed.
                if (threatFire.UserErrBlis > 0)
                {
                    CheckAndAddLocalityElements(threatFire, threatFire.Okrug?.OKATO,
                        threatFire.Fo?.Naspunkt?.Centr?.TypeOfPopulatedPlaceShort, threatFire.Fo?.Naspunkt?.Centr?.NaspName,
                        threatFire.Fo?.Naspunkt?.Mera, threatFire.Fo?.Naspunkt?.Merv, threatFire.Distance,
                        threatFire.UserErrBlis, ref threathenPopulatedLocalityXml, ref threatFires);
                    continue;
                }
                CheckAndAddLocalityElements(threatFire, threatFire.Okrug?.OKATO,
                    threatFire.Fo?.Naspunkt?.Centr?.TypeOfPopulatedPlaceShort, threatFire.Fo?.Naspunkt?.Centr?.NaspName,
                    threatFire.Fo?.Naspunkt?.Mera, threatFire.Fo?.Naspunkt?.Merv, threatFire.Distance,
                    null, ref threathenPopulatedLocalityXml, ref threatFires);
            }
            if (threats.Any())
            {
                foreach(var threat in threats)
                {
                    // Each group only holds fires with Err 30 or more, so ordering picks the one
                    // with the smallest Err to represent the group.
                    var preparedFire = threat.Item2.OrderBy(t => t.Err).First();
                    CheckAndAddLocalityElements(preparedFire, preparedFire.Okrug?.OKATO,
                        preparedFire.Fo?.Naspunkt?.Centr?.TypeOfPopulatedPlaceShort, preparedFire.Fo?.Naspunkt?.Centr?.NaspName,
                        preparedFire.Fo?.Naspunkt?.Mera, preparedFire.Fo?.Naspunkt?.Merv, preparedFire.Distance,
                        null, ref threathenPopulatedLocalityXml, ref threatFires);
                }
            }
            return threathenPopulatedLocalityXml;
        }

        /// <summary>
        /// Adds an entry for okatoCode only when none exists yet; the first fire to claim a code
        /// decides its data.
        /// </summary>
        private void CheckAndAddLocalityElements(Fires activeFire, string okatoCode,string prefix,string name,decimal? lat,decimal? lon
            ,decimal? distance,decimal? userDistance,ref XElement xml, ref List<Fires> threatFires)
        {
            XElement locality = xml.Elements().FirstOrDefault(l => l.Element(@"Code")?.Value == okatoCode);
            if (locality == null)
            {
                xml.Add(new XElement(@"ThreathenPopulatedLocality",
                    new XElement(@"Code", okatoCode),
                    new XElement(@"Prefix", prefix),
                    new XElement(@"Name", name),
                    new XElement(@"Latitude", lat),
                    new XElement(@"Longitude", lon),
                    new XElement(@"Distance", (userDistance.HasValue && userDistance > distance) ? userDistance : distance),
                    new XElement(@"TimeToReach", TimeSpan.FromMinutes(20))
                ));

                // Appends the fire only when threatFires is non-null and holds no fire with the
                // same Id.
                if(!threatFires?.Any(f=>f.Id==activeFire.Id)??false)
                    threatFires?.Add(activeFire);
            }
        }


        /// <summary>
        /// Reads one entry back; missing Code, Prefix or Name stay null and missing numbers become
        /// 0.
        /// </summary>
        public ThreathenPopulatedLocality CreateThreathenPopulatedLocalityObject(XElement threatLocality)
        {
            if (threatLocality == null) return null;

            string code = threatLocality.Element("Code")?.Value;
            string prefix = threatLocality.Element("Prefix")?.Value;
            string name = threatLocality.Element("Name")?.Value;
            double latitude = Convert.ToDouble(threatLocality.Element("Latitude")?.Value ?? "0", System.Globalization.CultureInfo.InvariantCulture);
            double longitude = Convert.ToDouble(threatLocality.Element("Longitude")?.Value ?? "0", System.Globalization.CultureInfo.InvariantCulture);
            double distance = Convert.ToDouble(threatLocality.Element("Distance")?.Value ?? "0", System.Globalization.CultureInfo.InvariantCulture);
            // TimeToReach must be present: First throws InvalidOperationException otherwise, and
            // the cast parses the duration text written by the TimeSpan element above.
            var timeToReach = (TimeSpan)threatLocality.Elements("TimeToReach").First();

            var threatObject = new ThreathenPopulatedLocality
            {
                Code = code,
                Prefix=prefix,
                Name = name,
                Latitude = latitude,
                Longitude = longitude,
                Distance = distance,
                TimeToReach = timeToReach
            };

            return threatObject;
        }
    }
}
