/*
 * Links a tracking client to a tracking service by exchanging DataMessage objects through the
 * YasenOldEntities context obtained from RC. Subscribe registers a ClientSubscription around this
 * listener for messages sent from TrackingService to TrackingClient, and UnSubscribe releases it
 * through the shared clientSubscribtion field. SendMessageToServer turns a subject string and its
 * arguments into an XML command, has the context process it with "ProcessTrackingClientCommand",
 * and converts the reply according to the subject. Update takes incoming DataMessage entries,
 * parses their XML bodies with TrackingHelper and passes the resulting gps points, gps events or
 * navigation data to IEntityMonitor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Torsalin.ReferenceCollector;
using Data.Galretia.Model;
using Torsalin.Exceptions;
using Torsalin.Common.Querying;
using Data.Galretia.Model.Old;
using System.Data.Entity;
using Torsalin.Interfaces.Logging;
using Torsalin.Common.Extensions;
using Data.Gis.Model.Gps;
using System.Globalization;
using Data.Gis.Model.Utility;
using System.Windows;
using Data.Common.Model;
using Torsalin.Common.Notification;

namespace Priravo.Client.Logic
{
    /// <summary>
    /// Класс содержит методы обработки сообщений для связи библиотеки трекинга клиент &lt;--&gt; сервер.
    /// </summary>
    public class ClientTrackingMessageProcess : IContextListener
    {
        /// <summary>
        /// Subject strings used as the MessageSubject header and as the ClientCommand name
        /// attribute; only some of them get special handling in SendMessageToServer, and the rest
        /// go through its default branches both when sending and when reading the reply.
        /// </summary>
        public const string setgpsfilter = "setgpsfilter";
        public const string setlastfixpoint = "setlastfixpoint";
        public const string getlocalabonentid = "getlocalabonentid";
        public const string setlocalabonentid = "setlocalabonentid";
        public const string getautostartspeed = "getautostartspeed";
        public const string setautostartspeed = "setautostartspeed";
        public const string getminfixdistance = "getminfixdistance";
        public const string setminfixdistance = "setminfixdistance";
        public const string getmaxfixspeed = "getmaxfixspeed";
        public const string setmaxfixspeed = "setmaxfixspeed";
        public const string setuiconnected = "setuiconnected";
        public const string setstarttracking = "setstarttracking";
        public const string gettrackstate = "gettrackstate";
        public const string setstoptracking = "setstoptracking";
        public const string getdebugmode = "getdebugmode";
        public const string setdebugmode = "setdebugmode";
        public const string setgpsevent = "setgpsevent";
        public const string setsendnavigationbycount = "setsendnavigationbycount";
        public const string getsendnavigationbycount = "getsendnavigationbycount";
        public const string setautosendnavigation = "setautosendnavigation";
        public const string getautosendnavigation = "getautosendnavigation";
        public const string gettrackingunit = "gettrackingunit";
        public const string gettrackingunits = "gettrackingunits";
        public const string setclosetracking = "setclosetracking";
        public const string setsendtracking = "setsendtracking";
        /// <summary>
        /// One helper serves every call; TrackingHelper has no fields, so sharing it carries no
        /// state between messages.
        /// </summary>
        TrackingHelper helper = new TrackingHelper();
        /// <summary>
        /// Null until Subscribe runs; UnSubscribe reads it to know whether there is anything to
        /// release and sets it back to null.
        /// </summary>
        ClientSubscription clientSubscribtion;

        /// <summary>
        /// Оформление подписчика.
        /// </summary>
        public void Subscribe()
        {
            // UIException and TorsalinException reach the caller unchanged, including the
            // UIException thrown below for a missing context; any other exception is logged and
            // wrapped in a TorsalinException.
            try
            {
                // The subscription is built around this instance, and its query admits only
                // messages going from the service to this client, the reverse of the header that
                // SendMessageToServer puts on outgoing commands.
                clientSubscribtion = new ClientSubscription(this);
                // для отпределенности от архивных событий устанавливаем подписку конкретно данного приложения.
                clientSubscribtion.SetQuery<DataMessage>(q => q.Where(s => s.MessageHeader.MessageFrom == "TrackingService" &&
                                                                      s.MessageHeader.MessageTo == "TrackingClient"));

                var context = RC.GetContext<YasenOldEntities>();
                if (context != null)
                    context.Subscribe(clientSubscribtion);
                else
                    throw new UIException("Отсутствует ClientContext");
            }
            catch (UIException)
            {
                throw;
            }
            catch (TorsalinException)
            {
                throw;
            }
            catch (Exception e)
            {
                RC.Get<ILog>().Error(e, true);
                throw new TorsalinException("Ошибка подписки на события сервера.", e);
            }
        }

        /// <summary>
        /// Отписка подписчика.
        /// </summary>
        public void UnSubscribe()
        {
            try
            {
                // The null check turns UnSubscribe into a no-op when Subscribe never ran or when
                // the subscription was already released, so repeated calls are harmless.
                if (clientSubscribtion != null)
                {
                    RC.GetContext<YasenOldEntities>().Unsubscribe(clientSubscribtion, false);
                    // The field is cleared only after Unsubscribe returns; if that call throws,
                    // the field keeps its value and a later UnSubscribe tries again.
                    clientSubscribtion = null;
                }
            }
            catch (UIException)
            {
                throw;
            }
            catch (TorsalinException)
            {
                throw;
            }
            catch (Exception e)
            {
                RC.Get<ILog>().Error(e, true);
                throw new TorsalinException("Ошибка отписки от событий сервера.", e);
            }
        }

        /// <summary>
        /// Отправка команды на сервер.
        /// </summary>
        public object SendMessageToServer(string messageSubject, string value, params object[] param)
        {
            // Every failure except ClientContextException, TorsalinException from the helper
            // included, ends in the generic catch below and becomes a UIException, so callers only
            // ever see UIException.
            try
            {
                XElement xElement = null;
                switch (messageSubject)
                {
                    // The value argument is the event type, param[0] is the text and an optional
                    // param[1] is the gps point id, with "" when absent; value is then set to
                    // "null" because the data travels in the GpsEvent child. An empty param array
                    // raises IndexOutOfRangeException and ends as a UIException.
                    case setgpsevent:
                        {
                            xElement = helper.CreateGpsEvent(value, param[0].ToString(), param.Length > 1 ? param[1].ToString() : "");
                            value = "null";
                        }
                        break;
                    // Needs at least three parameters: abonent, track and a with-points flag, each
                    // taken through ToString(). value is sent as given, and null becomes "null"
                    // further down.
                    case gettrackingunit:
                        {
                            xElement = new XElement(XName.Get("GetTrackinUnit"), new XAttribute(XName.Get("Abonent"),param[0].ToString()),
                                                                                 new XAttribute(XName.Get("Track"), param[1].ToString()),
                                                                                 new XAttribute(XName.Get("WithPoints"), param[2].ToString()));
                        }
                        break;
                    // Needs one parameter, the with-points flag; fewer makes param[0] throw and
                    // the call ends as a UIException.
                    case gettrackingunits:
                        {
                            xElement = new XElement(XName.Get("GetTrackinUnits"), new XAttribute(XName.Get("WithPoints"), param[0].ToString()));
                        }
                        break;
                    // The child element is built only for exactly two parameters, abonent and
                    // type; with any other count the command goes out with just its name and a
                    // value of "null".
                    case setstoptracking:
                        {
                            if (param != null && param.Length == 2)
                            {
                                xElement = new XElement(XName.Get("SetStopTracking"), new XAttribute(XName.Get("Abonent"), param[0].ToString()),
                                                                                      new XAttribute(XName.Get("Type"), param[1].ToString()));
                            }
                            else value = "null";
                        }
                        break;
                    // Exactly three parameters are required: abonent, type and a destination list.
                    // value carries the track id, and an empty one is sent as "null".
                    case setsendtracking:
                        {
                            if (param != null && param.Length == 3)
                            {
                                if (string.IsNullOrEmpty(value))
                                    value = "null";
                                xElement = new XElement(XName.Get("SetSendTracking"), new XAttribute(XName.Get("TrackId"), value),
                                                                                      new XAttribute(XName.Get("Abonent"), param[0].ToString()),
                                                                                      new XAttribute(XName.Get("Type"), param[1].ToString()));
                                // The DestAbonents element is added only when param[2] is a
                                // List<string>; for example a list of "a" and "b" yields two
                                // DestAbonent children with those texts, while null or any other
                                // type adds nothing.
                                var gps = param[2] as List<string>;
                                if (gps != null)
                                {
                                    var gpsList = new XElement(XName.Get("DestAbonents"));
                                    foreach (var o in gps)
                                    {
                                        gpsList.Add(new XElement(XName.Get("DestAbonent"), o));
                                    }
                                    xElement.Add(gpsList);
                                }
                            }
                            else value = "null";
                        }
                        break;
                    // Subjects without their own case send no child element; PrepareClientCommand
                    // then gets a null xElem, which LINQ to XML skips as content.
                    default:
                        {
                            if (string.IsNullOrEmpty(value))
                                value = "null";
                        }
                        break;
                }

                // XAttribute rejects a null value, and the gettrackingunit, gettrackingunits and
                // two-parameter setstoptracking branches keep the caller's value, so a null still
                // has to be replaced here before PrepareClientCommand builds the value attribute.
                if (value == null)
                    value = "null";

                var cmd = new DataMessage
                {
                    MessageHeader = new DataMessageHeader()
                    {
                        MessageFrom = "TrackingClient",
                        MessageTo = "TrackingService",
                        MessageSubject = messageSubject
                    },
                    MessageBody = helper.PrepareClientCommand(messageSubject, value, xElement).ToString()
                };
                // Т.к. сервер не юзерфейсный, то по ряду причин пакет(XDocument), генерируемый в виде кода выше, обрабатывается только 
                // методом ProcessTrackingClientCommand сервера (указан ниже). И результаты работы его сериализуются посредством пакета DataMessage.
                var result = RC.GetContext<YasenOldEntities>().ProcessObject(cmd, "ProcessTrackingClientCommand", new Dictionary<object, object>()) as DataMessage;
                // A null result, including a reply that is not a DataMessage because of the "as"
                // cast, makes the method return null without further checks.
                if (result != null)
                {
                    switch (messageSubject)
                    {
                        // For these three subjects the body is cast with "as bool?", so a body
                        // that is not a boxed bool yields null rather than an exception.
                        case setstarttracking:
                            return result.MessageBody as bool?;
                        case setstoptracking:
                            return result.MessageBody as bool?;
                        case gettrackstate:
                            return result.MessageBody as bool?;
                        case gettrackingunit:
                            // Returns a Tuple whose first item is the point list, or null when the
                            // unit has no GpsPoints element, and whose second item is the unit id.
                            return helper.ParseTrackingUnit(helper.GetXmlMessage(result.MessageBody));
                        case gettrackingunits:
                            return helper.ParseTrackingUnits(helper.GetXmlMessage(result.MessageBody));
                        case getautosendnavigation:
                            // The unwrapped reply must carry a "value" attribute; a missing one
                            // throws NullReferenceException, and bool.Parse accepts "true" or
                            // "false" in any letter case.
                            var tempBool = helper.GetXmlMessage(result.MessageBody).Attribute("value").Value;
                            return bool.Parse(tempBool);
                        case getautostartspeed:
                        case getmaxfixspeed:
                        case getminfixdistance:
                        case getsendnavigationbycount:
                            // These four integer settings share one path: for example value="15"
                            // returns 15, while "15.5" or an absent attribute throws and comes
                            // back as a UIException.
                            var tempInt = helper.GetXmlMessage(result.MessageBody).Attribute("value").Value;
                            return int.Parse(tempInt);
                        default:
                            // Any other subject returns the unwrapped reply element itself for the
                            // caller to read.
                            return helper.GetXmlMessage(result.MessageBody);
                    }
                }
                else
                    return null;
            }
            catch (ClientContextException ex)
            {
                // Uses the exception's Message when it is not empty and UIMessage otherwise; this
                // path writes nothing to the log.
                throw new UIException(string.IsNullOrEmpty(ex.Message) ? ex.UIMessage : ex.Message);
            }
            catch (Exception e)
            {
                // The original exception is kept only in the log; the caller gets a fixed message.
                RC.Get<ILog>().Error(e, true);
                throw new UIException("Ошибка выполнения команды на сервере. Подробности в логе.");
            }
        }

        /// <summary>
        /// Обработка входящего сообщения.
        /// </summary>
        public void Update(EntityStateEntry entry)
        {
            try
            {
                // A null entry or an entity of another type is ignored without error.
                if (entry != null && entry.Entity is DataMessage)
                {
                    var message = entry.Entity as DataMessage;
                    // When no IEntityMonitor is registered, the message bodies are still parsed,
                    // so bad XML still raises errors, but nobody is notified.
                    var em = RC.Get<IEntityMonitor>();
                    switch (message.MessageHeader.MessageSubject)
                    {
                        // NavigationHistory is ignored in the same way as unknown subjects.
                        case "NavigationHistory": break;
                        case "GpsPoints":
                            {
                                // The points arrive sorted by dDate from ParseGpsPoints, so
                                // listeners get one PropertyChanged notification per point in time
                                // order.
                                var listGpsPoint = helper.ParseGpsPoints(helper.GetXmlMessage(message.MessageBody));
                                if (em != null)
                                    foreach (var val in listGpsPoint)
                                        em.Notify<gpsPoint>(EntityMonitorEvent.PropertyChanged, val);
                            } break;
                        case "GpsEvent":
                            {
                                // A GpsEvent body must hold a single GpsEvent element; any other
                                // root makes ParseGpsEvent throw and the message is dropped.
                                var gpsevent = helper.ParseGpsEvent(helper.GetXmlMessage(message.MessageBody));
                                if (em != null)
                                    em.Notify<gpsEvent>(EntityMonitorEvent.PropertyChanged, gpsevent);
                            } break;
                        case "NavigationData":
                            {
                                var navData = NavigationData.CreateNavigationData(helper.GetXmlMessage(message.MessageBody));
                                if (em != null)
                                    em.Notify<NavigationData>(EntityMonitorEvent.PropertyChanged, navData);
                            } break;
                        // UIException and TorsalinException are swallowed without a trace and
                        // other exceptions are only logged, so Update never throws to the context
                        // that calls it.
                        default: break;
                    }
                }
            }
            catch(UIException)
            { }
            catch (TorsalinException)
            { }
            catch (Exception e)
            { RC.Get<ILog>().Error(e, true); }
        }

        /// <summary>
        /// Класс-помошник.
        /// </summary>
        internal class TrackingHelper
        { 
            /// <summary>
            /// Builds &lt;Tracking&gt;&lt;ClientCommand name
            /// value&gt;xElem&lt;/ClientCommand&gt;&lt;/Tracking&gt;; value must not be null
            /// because XAttribute rejects it.
            /// </summary>
            public XElement PrepareClientCommand(string name, string value, XElement xElem)
            {
                return new XElement(XName.Get("Tracking"), new XElement(XName.Get("ClientCommand"), new XAttribute(XName.Get("name"), name),
                                                                                                     new XAttribute(XName.Get("value"), value),
                                                                                                     xElem));
            }

            /// <summary>
            /// Сообщение с типом события и его описанием.
            /// </summary>
            public XElement CreateGpsEvent(string eventType, string text, string gpsPointId)
            {
                // The id and nValue attributes are empty and nType is always "1"; the event type
                // goes into cSensorGraphId. ParseGpsEvent reads this same set of attributes.
                return new XElement(XName.Get("GpsEvent"), new XAttribute(XName.Get("id"),""),
                                                             new XAttribute(XName.Get("cGpsPointId"), gpsPointId),
                                                             new XAttribute(XName.Get("cSensorGraphId"), eventType),
                                                             new XAttribute(XName.Get("nType"), "1"),
                                                             new XAttribute(XName.Get("nValue"), ""),
                                                             new XAttribute(XName.Get("TextValue"), text)
                                                             );
            }

            /// <summary>
            /// Парсинг пакета GpsEvent для последующего сохранения в БД.
            /// </summary>
            public gpsEvent ParseGpsEvent(XElement xElem)
            {
                // A null or wrongly named element is logged and thrown as TorsalinException, which
                // the first catch passes on unchanged; any other failure is logged and wrapped.
                try
                {
                    if (xElem == null)
                    {
                        string message = "xElem=null";
                        RC.Get<ILog>().Error(message, true);
                        throw new TorsalinException(message);
                    }

                    if (xElem.Name != XName.Get("GpsEvent"))
                    {
                        string message = "Неправильный формат пакета для 'ParseGpsEvent'.";
                        RC.Get<ILog>().Error(message, true);
                        throw new TorsalinException(message);
                    }

                    var gpsEvent = new gpsEvent()
                    {
                        id = xElem.Attribute(XName.Get("id")).SafeValue().GetCharId(),
                        cGpsPointId = xElem.Attribute(XName.Get("cGpsPointId")).SafeValue().GetCharId(),
                        cSensorGraphId = xElem.Attribute(XName.Get("cSensorGraphId")).SafeValue(),
                        nType = xElem.Attribute(XName.Get("nType")).SafeValue<byte>()
                    };

                    // When the nValue text is null or empty, nValue stays null instead of 0;
                    // otherwise it is converted to decimal.
                    gpsEvent.nValue = string.IsNullOrEmpty(xElem.Attribute(XName.Get("nValue")).SafeValue()) 
                                    ? (decimal?)null 
                                    : xElem.Attribute(XName.Get("nValue")).SafeValue<decimal>();
                    gpsEvent.TextValue = xElem.Attribute(XName.Get("TextValue")).SafeValue();
                    return gpsEvent;
                }
                catch (TorsalinException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    RC.Get<ILog>().Error(e, true);
                    throw new TorsalinException("Ошибка разбора пакета 'ParseGpsEvent'.", e);
                }
            }

            /// <summary>
            /// Same error handling as ParseGpsEvent: missing or wrongly named elements are logged
            /// and thrown, and other failures are wrapped.
            /// </summary>
            public gpsPoint ParseGpsPoint(XElement xElem)
            {
                try
                {
                    if (xElem == null)
                    {
                        string message = "xElem=null";
                        RC.Get<ILog>().Error(message, true);
                        throw new TorsalinException(message);
                    }

                    if (xElem.Name != XName.Get("GpsPoint"))
                    {
                        string message = "Неправильный формат пакета для 'ParseGpsPoint'.";
                        RC.Get<ILog>().Error(message, true);
                        throw new TorsalinException(message);
                    }

                    // nLat, nLon, nDirection, nSpeed and Mileage go through the private
                    // SafeValue<T> below, so a missing or empty attribute gives 0; the other
                    // fields use the SafeValue extension.
                    var gpsPoint = new gpsPoint()
                    {
                        id = xElem.Attribute(XName.Get("id")).SafeValue().GetCharId(),
                        cAbonentID = xElem.Attribute(XName.Get("cAbonentID")).SafeValue().GetCharId(),
                        lGpsAct = xElem.Attribute(XName.Get("lGpsAct")).SafeValue<bool>(),
                        dDate = xElem.Attribute(XName.Get("dDate")).SafeValue<DateTime>(),
                        nLat = SafeValue<double>(xElem.Attribute(XName.Get("nLat"))),
                        nLon = SafeValue<double>(xElem.Attribute(XName.Get("nLon"))),
                        nDirection = SafeValue<decimal>(xElem.Attribute(XName.Get("nDirection"))),
                        nSpeed = SafeValue<decimal>(xElem.Attribute(XName.Get("nSpeed"))),
                        nGpsSat = xElem.Attribute(XName.Get("nGpsSat")).SafeValue<byte>(),
                        nAlt = xElem.Attribute(XName.Get("nAlt")).SafeValue<short>(),
                        Mileage = SafeValue<decimal>(xElem.Attribute(XName.Get("Mileage")))
                    };

                    // Nested events are read from a GpsEvents child; any event that fails to parse
                    // makes the whole point fail.
                    var eventElem = xElem.Element(XName.Get("GpsEvents"));
                    if (eventElem != null)
                        foreach (var element in eventElem.Elements(XName.Get("GpsEvent")))
                            gpsPoint.gpsEvent.Add(ParseGpsEvent(element));
                    return gpsPoint;
                }
                catch (TorsalinException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    RC.Get<ILog>().Error(e, true);
                    throw new TorsalinException("Ошибка разбора пакета 'ParseGpsPoint'.", e);
                }
            }

            /// <summary>
            /// Reads only direct GpsPoint children; a GpsPoints element with none returns an empty
            /// list.
            /// </summary>
            public IList<gpsPoint> ParseGpsPoints(XElement xElem)
            {
                try
                {
                    if (xElem == null)
                    {
                        string message = "xElem=null";
                        RC.Get<ILog>().Error(message, true);
                        throw new TorsalinException(message);
                    }

                    if (xElem.Name != XName.Get("GpsPoints"))
                    {
                        string message = "Неправильный формат пакета для 'ParseGpsPoints'.";
                        RC.Get<ILog>().Error(message, true);
                        throw new TorsalinException(message);
                    }

                    var list = new List<gpsPoint>();
                    foreach (var element in xElem.Elements(XName.Get("GpsPoint")))
                        list.Add(ParseGpsPoint(element));
                    // Sorted by dDate ascending; OrderBy is stable, so points with equal dates
                    // keep their document order. For example, points dated 10:05 and then 10:00
                    // come back as 10:00, 10:05.
                    return list.OrderBy(x => x.dDate).ToList();
                }
                catch (TorsalinException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    RC.Get<ILog>().Error(e, true);
                    throw new TorsalinException("Ошибка разбора пакета 'ParseGpsPoints'.", e);
                }
            }

            /// <summary>
            /// Returns the unit's points together with its id attribute; unlike ParseGpsPoints the
            /// points keep document order and are not sorted.
            /// </summary>
            public Tuple<IList<gpsPoint>, string> ParseTrackingUnit(XElement xElem)
            {
                try
                {
                    if (xElem == null)
                    {
                        string message = "xElem=null";
                        RC.Get<ILog>().Error(message, true);
                        throw new TorsalinException(message);
                    }

                    if (xElem.Name != XName.Get("TrackingUnit"))
                    {
                        string message = "Неправильный формат пакета для 'ParseTrackingUnit'.";
                        RC.Get<ILog>().Error(message, true);
                        throw new TorsalinException(message);
                    }

                    var list = new List<gpsPoint>();
                    var points = xElem.Element(XName.Get("GpsPoints"));
                    // A missing GpsPoints element gives a null list, while an empty GpsPoints
                    // element gives an empty list, so callers must handle both.
                    if(points == null)
                        return new Tuple<IList<gpsPoint>, string>(null, xElem.Attribute("id").SafeValue());

                    foreach (var element in points.Elements(XName.Get("GpsPoint")))
                        list.Add(ParseGpsPoint(element));
                    return new Tuple<IList<gpsPoint>, string>(list, xElem.Attribute("id").SafeValue());
                }
                catch (TorsalinException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    RC.Get<ILog>().Error(e, true);
                    throw new TorsalinException("Ошибка разбора пакета 'ParseTrackingUnit'.", e);
                }
            }

            /// <summary>
            /// Each TrackingUnit child goes through ParseTrackingUnit in document order; the first
            /// unit that fails aborts the whole list.
            /// </summary>
            public IList<Tuple<IList<gpsPoint>, string>> ParseTrackingUnits(XElement xElem)
            {
                try
                {
                    if (xElem == null)
                    {
                        string message = "xElem=null";
                        RC.Get<ILog>().Error(message, true);
                        throw new TorsalinException(message);
                    }

                    if (xElem.Name != XName.Get("TrackingUnits"))
                    {
                        string message = "Неправильный формат пакета для TrackingUnits.";
                        RC.Get<ILog>().Error(message, true);
                        throw new TorsalinException(message);
                    }
                    return xElem.Elements(XName.Get("TrackingUnit")).Select(ParseTrackingUnit).ToList();
                }
                catch (TorsalinException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    RC.Get<ILog>().Error(e, true);
                    // The wrapped error names 'ParseTrackingUnit' in its message, the same text
                    // that ParseTrackingUnit itself uses.
                    throw new TorsalinException("Ошибка разбора пакета 'ParseTrackingUnit'.", e);
                }
            }

            /// <summary>
            /// Из пакета backMessage в котором поле body типа XElement получает XElement, для обработки выше.
            /// </summary>
            public XElement GetXmlMessage(Object xml)
            {
                // A null xml argument fails on ToString() and comes out as a TorsalinException
                // like any other parse error.
                try
                {
                    // The reply must contain a ServerReply child; if it does not, xElem is null,
                    // the next line throws NullReferenceException, and the caller receives an
                    // TorsalinException.
                    var xElem = XElement.Parse(xml.ToString()).Element(XName.Get("ServerReply"));
                    // Only the first child node of ServerReply is used, and any later siblings are
                    // ignored.
                    var firstNode = xElem.FirstNode;
                    // The first node is parsed again as a standalone element, so the result has no
                    // parent; for example <X><ServerReply><GpsPoints/></ServerReply></X> returns
                    // the GpsPoints element. A first node that is text fails to parse and is
                    // wrapped, and an empty ServerReply is returned as it is.
                    return xElem.FirstNode != null ? XElement.Parse(firstNode.ToString()) : xElem;
                }
                catch (TorsalinException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    RC.Get<ILog>().Error(e, true);
                    throw new TorsalinException("Ошибка разбора пакета 'ServerReply'.", e);
                }
            }

            /// <summary>
            /// Converts an attribute to T: a missing attribute gives default(T), an enum is parsed
            /// by name, an empty value gives default(T) for any type except string, and everything
            /// else goes through Convert.ChangeType.
            /// </summary>
            private T SafeValue<T>(XAttribute attr)
            {
                if (attr == null) return default(T);

                try
                {
                    if (typeof (T).IsEnum)
                    {
                        // The enum check comes before the empty check, so an empty enum attribute
                        // reaches Enum.Parse, which throws, and the error is rethrown as a
                        // TorsalinException.
                        return (T) Enum.Parse(typeof(T), attr.Value);
                    }
                    else if (string.IsNullOrEmpty(attr.Value) && typeof (T) != typeof (string))
                    {
                        // For example nSpeed="" gives 0m and an empty nLat gives 0.0.
                        return default(T);
                    }
                    // Numbers are parsed with the ru-RU culture, so a decimal separator in the
                    // attribute text must be a comma; for example "55,75" gives 55.75, while
                    // "55.75" fails and is rethrown as an TorsalinException.
                    return (T) Convert.ChangeType(attr.Value, typeof (T), CultureInfo.GetCultureInfo("ru-Ru"));
                }
                catch (Exception e)
                {
                    // The exception names the attribute, its raw text, the target type and the
                    // original message; nothing is logged here, unlike the Parse methods.
                    throw new TorsalinException(string.Format("Atribute {0} contains {1}; wish type is {2} :: {3}",attr.Name, attr.Value, typeof(T).FullName, e.Message));
                }
            }
        }
    }
}
