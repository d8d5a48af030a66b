/*
 * Converts tracking objects to XML and client XML back to values. PrepareTrackingUnit nests
 * PrepareGpsPoints, which nests PrepareGpsPoint, which nests PrepareGpsEvent, giving TrackingUnit
 * > GpsPoints > GpsPoint > GpsEvents > GpsEvent. PrepareServerReply can then wrap such an element
 * in Tracking/ServerReply. The parsers read one GpsEvent and the Tracking/ClientCommand envelope.
 * A TorsalinException raised by an inner Prepare call passes each outer catch unchanged, so a
 * failure deep in the tree is wrapped and logged only once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.Utility;
using Data.Galretia.Model.Old;
using Torsalin.Common.Extensions;
using Torsalin.Common.Logging;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;

namespace Priravo.Bkpo.Tracking
{
    /// <summary>
    /// Builds the XML replies sent to tracking clients and parses the XML commands they send; every
    /// public method rethrows TorsalinException as is and wraps any other failure in an TorsalinException
    /// after logging it.
    /// </summary>
    internal class TrackingXmlPrepare
    {
        /// <summary>
        /// Named after the runtime type and used only in the generic catch blocks, before a failure
        /// is wrapped.
        /// </summary>
        private readonly Logger log;
        #region Constructors

        public TrackingXmlPrepare()
        {
            log = new Logger(GetType().Name);
        }

        #endregion

        #region Methods

        /// <summary>
        /// xElem may be null; LINQ to XML ignores null content, so the reply then carries only the
        /// two attributes. A null name or value makes the XAttribute constructor throw
        /// ArgumentNullException, which reaches the caller wrapped in TorsalinException.
        /// </summary>
        public XElement PrepareServerReply(string name, string value, XElement xElem)
        {
            try
            {
                return new XElement("Tracking",
                     new XElement("ServerReply",
                        new XAttribute("name", name),
                        new XAttribute("value", value),
                        xElem));
            }
            catch (TorsalinException)
            {
                throw;
            }
            catch (Exception ex)
            {
                log.Error(ex);
                throw new TorsalinException("Ошибка подготовки ответа.", ex);
            }
        }

        /// <summary>
        /// A missing nValue is written as an empty string, and ParseGpsEvent turns that empty
        /// string back into null, so the absence survives a round trip; a null TextValue likewise
        /// becomes an empty string.
        /// </summary>
        public XElement PrepareGpsEvent(gpsEvent ev)
        {
            try
            {
                // Returning null lets callers pass the result straight to XContainer.Add, which
                // ignores null, so a null event simply does not appear under GpsEvents.
                if (ev == null)
                    return null;
                return
                    new XElement("GpsEvent",
                        // ReSharper disable once AssignNullToNotNullAttribute
                        new XAttribute("id", ev.id.GetByteId()),
                        new XAttribute("cGpsPointId", ev.cGpsPointId.GetByteId()),
                        new XAttribute("cSensorGraphId", ev.cSensorGraphId.Trim()),
                        new XAttribute("nType", ev.nType),
                        new XAttribute("nValue", !ev.nValue.HasValue ? "" : ev.nValue.Value.ToString()),
                        new XAttribute("TextValue", ev.TextValue ?? ""));
            }
            catch (TorsalinException)
            {
                throw;
            }
            catch (Exception ex)
            {
                log.Error(ex);
                throw new TorsalinException("Ошибка подготовки ответа.", ex);
            }
        }

        public XElement PrepareGpsPoint(gpsPoint pnt)
        {
            try
            {
                if (pnt == null)
                    return null;
                // Numbers are formatted with ru-RU culture, whose decimal separator is a comma: a
                // latitude of 55.75 is written as "55,75", and the reader has to parse with the
                // same culture. Missing numeric values are written as "0" rather than omitted, so
                // a missing position and a real zero look the same.
                var ret =
                    new XElement("GpsPoint",
                        new XAttribute("id", (pnt.id == null ? "" : pnt.id.GetByteId())),
                        new XAttribute("cAbonentID", (string.IsNullOrEmpty(pnt.cAbonentID) ? "" : pnt.cAbonentID.GetByteId())),
                        new XAttribute("lGpsAct", pnt.lGpsAct.GetValueOrDefault()),
                        new XAttribute("dDate", pnt.dDate),
                        new XAttribute("nLat", !pnt.nLat.HasValue ? "0" : pnt.nLat.Value.ToString(CultureInfo.GetCultureInfo("ru-Ru"))),
                        new XAttribute("nLon", !pnt.nLon.HasValue ? "0" : pnt.nLon.Value.ToString(CultureInfo.GetCultureInfo("ru-Ru"))),
                        new XAttribute("nDirection", !pnt.nDirection.HasValue ? "0" : pnt.nDirection.Value.ToString(CultureInfo.GetCultureInfo("ru-Ru"))),
                        new XAttribute("nSpeed", !pnt.nSpeed.HasValue ? "0" : pnt.nSpeed.Value.ToString(CultureInfo.GetCultureInfo("ru-Ru"))),
                        new XAttribute("nGpsSat", pnt.nGpsSat.GetValueOrDefault()),
                        new XAttribute("nAlt", pnt.nAlt.GetValueOrDefault()),
                        new XAttribute("Mileage", (!pnt.Mileage.HasValue ? "0" : pnt.Mileage.Value.ToString(CultureInfo.GetCultureInfo("ru-Ru")))));
                // GpsEvents is added whenever the event collection is non-null, so an empty
                // collection still produces an empty GpsEvents element.
                if (pnt.gpsEvent != null)
                {
                    var gpsEvents = new XElement("GpsEvents");
                    foreach (var ev in pnt.gpsEvent)
                    {
                        gpsEvents.Add(PrepareGpsEvent(ev));
                    }
                    ret.Add(gpsEvents);
                }
                return ret;
            }
            catch (TorsalinException)
            {
                throw;
            }
            catch (Exception ex)
            {
                log.Error(ex);
                throw new TorsalinException("Ошибка подготовки ответа.", ex);
            }
        }

        /// <summary>
        /// A null sequence returns null, but an empty one returns an empty GpsPoints element; null
        /// entries are skipped because PrepareGpsPoint returns null for them.
        /// </summary>
        public XElement PrepareGpsPoints(IEnumerable<gpsPoint> pnts)
        {
            try
            {
                if (pnts == null)
                    return null;
                var ret = new XElement("GpsPoints");
                foreach (var pnt in pnts)
                {
                    ret.Add(PrepareGpsPoint(pnt));
                }
                return ret;
            }
            catch (TorsalinException)
            {
                throw;
            }
            catch (Exception ex)
            {
                log.Error(ex);
                throw new TorsalinException("Ошибка подготовки ответа.", ex);
            }
        }

        /// <summary>
        /// With withPoints set to false only the header is built, even when Points is filled.
        /// Without a Track the element has no attributes at all. Null ids and counts become empty
        /// strings, and a missing dDate falls back to the default DateTime.
        /// </summary>
        public XElement PrepareTrackingUnit(TrackingUnit trUnit, bool withPoints = true)
        {
            try
            {
                if (trUnit == null)
                    return null;
                var ret =
                    new XElement("TrackingUnit");
                if (trUnit.Track != null)
                {
                    ret.Add(
                        new XAttribute("id", (trUnit.Track.id == null ? "" : trUnit.Track.id.GetByteId())),
                        new XAttribute("cComment", trUnit.Track.cComment ?? ""),
                        new XAttribute("dDate", trUnit.Track.dDate.GetValueOrDefault()),
                        new XAttribute("id_evbegin", (trUnit.Track.id_evbegin == null ? "" : trUnit.Track.id_evbegin.GetByteId())),
                        new XAttribute("id_evend", (trUnit.Track.id_evend == null ? "" : trUnit.Track.id_evend.GetByteId())),
                        new XAttribute("id_pilot", (trUnit.Track.id_pilot == null ? "" : trUnit.Track.id_pilot.GetByteId())),
                        new XAttribute("id_plane", (trUnit.Track.id_plane == null ? "" : trUnit.Track.id_plane.GetByteId())),
                        new XAttribute("lAct", trUnit.Track.lAct),
                        new XAttribute("nLength", (trUnit.Track.nLength != null ? trUnit.Track.nLength.ToString() : "")),
                        new XAttribute("nTime", (trUnit.Track.nTime != null ? trUnit.Track.nTime.ToString() : "")));
                }
                if (withPoints && trUnit.Points != null)
                {
                    ret.Add(PrepareGpsPoints(trUnit.Points));
                }
                return ret;
            }

            catch (TorsalinException)
            {
                throw;
            }
            catch (Exception ex)
            {
                log.Error(ex);
                throw new TorsalinException("Ошибка подготовки ответа.", ex);
            }
        }

        #endregion

        #region Parser

        /// <summary>
        /// Reverse of PrepareGpsEvent. The root element must be named GpsEvent, and ids pass
        /// through Helpers.GetCharId. An empty or absent nValue becomes null, so the empty string
        /// written for a missing value round-trips.
        /// </summary>
        public gpsEvent ParseGpsEvent(string xElemString)
        {
            try
            {
                if (string.IsNullOrEmpty(xElemString))
                    throw RC.Get<TrackingHelper>().CreateAndLogIE("xElem==null");
                var xElem = XElement.Parse(xElemString);
                if (xElem.Name != ("GpsEvent"))
                    throw RC.Get<TrackingHelper>().CreateAndLogIE(string.Format("Неправильный заголовок команды '{0}'.", xElem.Name));
                // nValue is converted to decimal only after its text is known to be non-empty, so
                // the empty string is never parsed as a number.
                return new gpsEvent
                {
                    //Attribytes
                    id = Helpers.GetCharId(xElem.Attribute("id").SafeValue()),
                    cGpsPointId = Helpers.GetCharId(xElem.Attribute("cGpsPointId").SafeValue()),
                    cSensorGraphId = xElem.Attribute("cSensorGraphId").SafeValue(),
                    nType = xElem.Attribute("nType").SafeValue<byte>(),
                    nValue = !string.IsNullOrEmpty(xElem.Attribute("nValue").SafeValue()) ? xElem.Attribute("nValue").SafeValue<decimal>() : (decimal?) null,
                    TextValue = xElem.Attribute("TextValue").SafeValue(),
                };
            }
            catch (TorsalinException)
            {
                throw;
            }
            catch (Exception ex)
            {
                log.Error(ex);
                throw new TorsalinException("Ошибка разбора команды '{0}'.".f(xElemString), ex);
            }
        }

        /// <summary>
        /// Returns the pair (name, value) taken from Tracking/ClientCommand. Both attributes are
        /// required unless the command carries child elements. When a known child element is
        /// present, its XML replaces the value attribute.
        /// </summary>
        public Tuple<string, string> ParseClientCommand(string xElemString)
        {
            try
            {
                if (string.IsNullOrEmpty(xElemString))
                    throw RC.Get<TrackingHelper>().CreateAndLogIE("xElem==null");
                var tracking = XElement.Parse(xElemString);
                if (tracking.Name != ("Tracking"))
                    throw RC.Get<TrackingHelper>().CreateAndLogIE(string.Format("Неправильный заголовок команды '{0}'.", tracking.Name));
                // If ClientCommand is absent, xElem is null and the attribute access below throws
                // NullReferenceException, which the generic catch logs and wraps.
                var xElem = tracking.Element("ClientCommand");
                // For example, <ClientCommand name="x"><GpsEvent/></ClientCommand> passes because
                // it has children, while <ClientCommand name="x"/> with no value is rejected.
                if (string.IsNullOrEmpty(xElem.Attribute("name").SafeValue()) || string.IsNullOrEmpty(xElem.Attribute("value").SafeValue()))
                {
                    if (!xElem.HasElements)
                        throw RC.Get<TrackingHelper>().CreateAndLogIE("Команда '{0}' не имеет необходимых атрибутов или значений.".f(xElemString));
                }
                var value = xElem.Attribute("value").SafeValue();
                // The literal text "null" stands for no value and is passed on as an empty string.
                if (value != null && value == "null")
                {
                    value = "";
                }
                // Each known child replaces value with its full XML so the caller can parse it
                // further. The checks run in this order, so when several children are present the
                // last match wins: with both GpsEvent and SetStopTracking, value holds
                // SetStopTracking's XML.
                if (xElem.Element("GpsEvent") != null)
                {
                    value = xElem.Element("GpsEvent").ToString();
                }
                if (xElem.Element("GetTrackinUnit") != null)
                {
                    value = xElem.Element("GetTrackinUnit").ToString();
                }
                if (xElem.Element("GetTrackinUnits") != null)
                {
                    value = xElem.Element("GetTrackinUnits").ToString();
                }
                if (xElem.Element("SetStopTracking") != null)
                {
                    value = xElem.Element("SetStopTracking").ToString();
                }
                if (xElem.Element("SetSendTracking") != null)
                {
                    value = xElem.Element("SetSendTracking").ToString();
                }
                // The name is not guaranteed to be non-empty, because a command with child
                // elements passes the check above without it.
                return new Tuple<string, string>(xElem.Attribute("name").SafeValue(), value);
            }
            catch (TorsalinException)
            {
                throw;
            }
            catch (Exception ex)
            {
                log.Error(ex);
                throw new TorsalinException("Ошибка разбора команды '{0}'.".f(xElemString), ex);
            }
        }

        #endregion
    }
}
