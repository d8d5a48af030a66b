/*
 * Connects the processing center's entity stream to a tracking client by exchanging DataMessage
 * objects. Subscribe registers five subscriptions: GPS points, GPS events, navigation data, client
 * commands and service messages meant for relay. Update turns points, events and navigation data
 * into XML replies sent from MessageFromName to MessageToName. It parses client commands and
 * passes them to ExecuteClientCommand, then publishes the reply to the client, and it readdresses
 * relayed service messages to the client. Process runs the same command path on request and
 * returns the reply without publishing it. Subscribe and UnSubscribe use processingCenter, which
 * only the second constructor sets.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Priravo.Common.Model;
using Priravo.Server.Linking.Interfaces;
using Data.Gis.Model.Utility;
using Data.Galretia.Model.Old;
using Torsalin.Common.Environment;
using Torsalin.Common.Extensions;
using Torsalin.Common.Logging;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.Server.Services.Processing;
using Data.Gis.Model.Gps;
using Data.Gis.Model.BaseObject;
using Data.Gis.Services.Filters;
using Torsalin.MetaData.Interfaces;
using Torsalin.ReferenceCollector;

namespace Priravo.Bkpo.Tracking
{
	/// <summary>
	/// Update takes EntityStateEntry objects, and its branches match the five queries set up in
	/// Subscribe; Process (IMethod) runs a client command on request.
	/// </summary>
	internal class TrackingDataMessageWorker : IContextListener, IMethod
	{
		/// <summary>
		/// The five subscriptions are set only by Subscribe; UnSubscribe skips any that are still
		/// null, so calling it before Subscribe sends nothing to the processing center.
		/// </summary>
		private ClientSubscription subscribtionGpsEvent;
		private ClientSubscription subscribtionFromClient;
		private ClientSubscription subscribtionFromService;
		private ClientSubscription subscribtionNavigationData;
		private ClientSubscription subscribtionGpsPoint;
		/// <summary>
		/// Builds outgoing XML bodies and parses incoming client commands and GPS events; one
		/// instance serves both directions.
		/// </summary>
		private TrackingXmlPrepare xmlPrepare;

		private Logger log;
		/// <summary>
		/// Created in Subscribe; UnSubscribe passes this same instance back with each subscription.
		/// </summary>
		private UserInfo user;

		private IProcessingCenter processingCenter;

		/// <summary>
		/// Service-side name: the sender of every outgoing data message and the recipient that
		/// client commands must name.
		/// </summary>
		public string MessageFromName
		{
			get; set;
		}

		/// <summary>
		/// Client-side name: the recipient of data and replies, and the sender that client commands
		/// must name.
		/// </summary>
		public string MessageToName
		{
			get; set;
		}

		/// <summary>
		/// Relay address: service messages sent here are forwarded to the client, and
		/// GetReplyDataMessage addresses its replies here.
		/// </summary>
		public string MessageRetranslate
		{
			get; set;
		}

		/// <summary>
		/// Sets the default names ("TrackingService", "TrackingClient", "TrackingServiceToClient");
		/// processingCenter stays null with this constructor.
		/// </summary>
		public TrackingDataMessageWorker()
		{
			this.log = new Logger(GetType().Name);
			this.MessageFromName = "TrackingService";
			this.MessageToName = "TrackingClient";
			this.MessageRetranslate = "TrackingServiceToClient";
			this.xmlPrepare = new TrackingXmlPrepare();
		}

		public TrackingDataMessageWorker(IProcessingCenter processingCenter) : this()
		{
			this.processingCenter = processingCenter;
		}

		public void Subscribe()
		{
			this.user = new UserInfo();
			this.subscribtionGpsPoint = new ClientSubscription(this);
			// Points, events and navigation data are subscribed with no filter expression, unlike
			// the two DataMessage subscriptions below.
			this.subscribtionGpsPoint.SetQuery<gpsPoint>(null);
			this.processingCenter.Subscribe(this.user, this.subscribtionGpsPoint, null, true, false);

			this.subscribtionGpsEvent = new ClientSubscription(this);
			this.subscribtionGpsEvent.SetQuery<gpsEvent>(null);
			this.processingCenter.Subscribe(this.user, this.subscribtionGpsEvent, null, true, false);

			this.subscribtionNavigationData = new ClientSubscription(this);
			this.subscribtionNavigationData.SetQuery<NavigationData>(null);
			this.processingCenter.Subscribe(this.user, this.subscribtionNavigationData, null, true, false);

			this.subscribtionFromClient = new ClientSubscription(this);
			// Client commands: with the default names, messages from "TrackingClient" to
			// "TrackingService"; Update checks the same pair before running a command.
			this.subscribtionFromClient.SetQuery<DataMessage>(x => x.Where(dm => 
													dm.MessageHeader.MessageFrom == this.MessageToName &&
													dm.MessageHeader.MessageTo == this.MessageFromName));
			this.processingCenter.Subscribe(this.user, this.subscribtionFromClient, null, true, false);

			this.subscribtionFromService = new ClientSubscription(this);
			// Service messages addressed to the relay name, which Update readdresses to the
			// client.
			this.subscribtionFromService.SetQuery<DataMessage>(x => x.Where(dm =>
													dm.MessageHeader.MessageFrom == this.MessageFromName &&
													dm.MessageHeader.MessageTo == this.MessageRetranslate));
			this.processingCenter.Subscribe(this.user, this.subscribtionFromService, null, true, false);
		}

		public void UnSubscribe()
		{
			if (this.subscribtionGpsEvent != null)
			{
				this.processingCenter.Unsubscribe(this.user, this.subscribtionGpsEvent, null, true);
			}
			if (this.subscribtionGpsPoint != null)
			{
				this.processingCenter.Unsubscribe(this.user, this.subscribtionGpsPoint, null, true);
			}
			if (this.subscribtionNavigationData != null)
			{
				this.processingCenter.Unsubscribe(this.user, this.subscribtionNavigationData, null, true);
			}
			if (this.subscribtionFromClient != null)
			{
				this.processingCenter.Unsubscribe(this.user, this.subscribtionFromClient, null, true);
			}
			if (this.subscribtionFromService != null)
			{
				this.processingCenter.Unsubscribe(this.user, this.subscribtionFromService, null, true);
			}
		}

		/// <summary>
		/// Picks a branch by entity type: points, events and point lists become a "GpsPoints"
		/// message, NavigationData becomes a "NavigationData" message, and DataMessage is either a
		/// client command or a relay. Each result is published as a new Added entry. Entries with a
		/// null Entity are ignored.
		/// </summary>
		public void Update(EntityStateEntry entry)
		{
			try
			{
				if (entry.Entity != null)
				{
					// Pre-addressed from service to client; only the point and navigation branches
					// use it, while the command branches build or reuse their own messages.
					var dataMessage = new DataMessage()
					{
						MessageHeader =
						{
							MessageFrom = this.MessageFromName,
							MessageTo = this.MessageToName
						}
					};
					// точки и события.
					if ((entry.Entity is gpsPoint || entry.Entity is gpsEvent) || entry.Entity is IList<gpsPoint>)
					{
						// Resolves one point from a point or from an event's point; for an
						// IList<gpsPoint> entity it stays null, which forces the list path below.
						gpsPoint gpsPoint = entry.Entity as gpsPoint;
						if (gpsPoint == null && entry.Entity is gpsEvent)
						{
							gpsPoint = (entry.Entity as gpsEvent).gpsPoint;
						}

						var trackingManager = RC.Get<TrackingManager>();
						var th = RC.Get<TrackingHelper>();
						var tp = RC.Get<TrackingProcess>();

						// Without TrackingManager or TrackingHelper, no point message is sent at
						// all.
						if (trackingManager != null && th != null)
						{
							IList<gpsPoint> list = new List<gpsPoint>();
							dataMessage.MessageHeader.MessageSubject = "GpsPoints";
							// The local abonent and abonents for which IsBplaAbonent is true get
							// single-point handling: a point is forwarded only while that
							// abonent's track is started and not stopped. A point wrapped in an
							// event is always forwarded.
							if (tp != null && gpsPoint != null && (tp.LocalAbonentId == gpsPoint.cAbonentID || th.IsBplaAbonent(gpsPoint.cAbonentID)))
							{
								list.Add(gpsPoint);
								dataMessage.MessageBody = this.xmlPrepare.PrepareServerReply(dataMessage.MessageHeader.MessageSubject, "", this.xmlPrepare.PrepareGpsPoints(list)).ToString();
								var newEntry = new EntityStateEntry(dataMessage, System.Data.EntityState.Added, null);
								var fcp = trackingManager.GetTrackingHistory(gpsPoint.cAbonentID);
								// For example, a plain gpsPoint of the local abonent with no
								// tracking history (fcp null) is dropped, but the same point
								// arriving inside a gpsEvent is still published.
								if ((fcp != null && fcp.Track != null && th.IsStarted(fcp.Track) && !th.IsStopped(fcp.Track)) || entry.Entity is gpsEvent)
									this.processingCenter.Update(newEntry);
							}
							else
							{
								// Every other case is forwarded without the track-state check; a
								// list entity replaces the empty list instead of being copied into
								// it.
								if (entry.Entity is gpsPoint)
								{
									list.Add(entry.Entity as gpsPoint);
								}
								else if (entry.Entity is IList<gpsPoint>)
								{
									list = entry.Entity as IList<gpsPoint>;
								}
								else if (entry.Entity is gpsEvent)
								{
									list.Add((entry.Entity as gpsEvent).gpsPoint);
								}

								dataMessage.MessageBody = this.xmlPrepare.PrepareServerReply(dataMessage.MessageHeader.MessageSubject, "", this.xmlPrepare.PrepareGpsPoints(list)).ToString();
								var newEntry = new EntityStateEntry(dataMessage, System.Data.EntityState.Added, null);
								this.processingCenter.Update(newEntry);
							}
						}
					}
					// навигация
					else if (entry.Entity is NavigationData)
					{
						// The body wraps the XML returned by NavigationData.GetXml in a server
						// reply under the same subject.
						dataMessage.MessageHeader.MessageSubject = "NavigationData";
						dataMessage.MessageBody = this.xmlPrepare.PrepareServerReply(dataMessage.MessageHeader.MessageSubject, "", (entry.Entity as NavigationData).GetXml()).ToString();
						var newEntry = new EntityStateEntry(dataMessage, System.Data.EntityState.Added, null);
						this.processingCenter.Update(newEntry);
					}
					// команды
					else if (entry.Entity is DataMessage)
					{
						var dm = entry.Entity as DataMessage;
						// команды от клиента
						if (dm.MessageHeader.MessageFrom == this.MessageToName && dm.MessageHeader.MessageTo == this.MessageFromName)
						{
							try
							{
								// ParseClientCommand yields (command name, argument); a null
								// result means a set-command with nothing to report, so nothing is
								// published.
								var resultDataMessage = this.ExecuteClientCommand(this.xmlPrepare.ParseClientCommand(dm.MessageBody as string));
								if (resultDataMessage != null)
								{
									// GetReplyDataMessage replies carry MessageRetranslate and the
									// inline start/stop/state replies carry no recipient, so this
									// overwrite leaves every published reply addressed to
									// MessageToName.
									resultDataMessage.MessageHeader.MessageTo = this.MessageToName;
									this.processingCenter.Update(new EntityStateEntry(resultDataMessage, System.Data.EntityState.Added, null));
								}
							}
							catch(TorsalinException)
							{
								// Rethrown as is; the outer catch below then ends processing
								// without logging, while any other error is logged and wrapped
								// first.
								throw;
							}
							catch (Exception ex)
							{
								log.Error(ex);
								throw new TorsalinException("Ошибка выполнения команды.", ex);
							}
						}
						// ретрансляция запросов из внешнего источника клиенту
						else if (dm.MessageHeader.MessageFrom == this.MessageFromName && dm.MessageHeader.MessageTo == this.MessageRetranslate)
						{
							// The received message is changed in place and republished; its
							// recipient no longer equals MessageRetranslate, so the relay branch
							// does not match it again.
							dm.MessageHeader.MessageTo = this.MessageToName;
							this.processingCenter.Update(new EntityStateEntry(dm, System.Data.EntityState.Added, null));
						}
					}
				}
			}
			catch (System.Threading.ThreadAbortException)
			{
				// Thread aborts pass through before the general handler can log them.
				throw;
			}
			catch (TorsalinException)
			{
			}
			catch (Exception e)
			{
				// Any other failure is logged here, so Update does not raise it to the caller.
				this.log.Error("Ошибка формирования или отправки ответа клиенту.", e, 0, true);
			}
		}

		/// <summary>
		/// Item1 names the command, matched case-insensitively. Item2 is its argument: an abonent
		/// id, a number, a bool, or XML, depending on the command. Get-commands and a few
		/// set-commands return a reply, the rest return null. TorsalinException passes through
		/// unchanged, and any other exception is logged and wrapped in a TorsalinException that
		/// names the command.
		/// </summary>
		public DataMessage ExecuteClientCommand(Tuple<string, string> commandFromClient)
		{
			try
			{
				// TrackingManager must be registered for every command; most commands also need
				// TrackingProcess, which CheckRcRegister verifies.
				if (!RC.IsRegistered<TrackingManager>())
				{
					throw RC.Get<TrackingHelper>().CreateAndLogIE(string.Format("Ошибка выполненения команды '{0}'. 'TrackingManager' не зарегистрирован в RC.", commandFromClient.Item1));
				}

				// Lowercasing makes "SetGpsFilter" and "setgpsfilter" the same command.
				var commandLower = commandFromClient.Item1.ToLower();

				switch (commandLower)
				{
					case "setgpsfilter":
						{
							GPSFilter.LastPoint = null;
						}
						break;
					case "setlastfixpoint":
						{
							this.CheckRcRegister();
							RC.Get<TrackingProcess>().LastFixPoint = null;
						}
			    		break;
					case "setlocalabonentid":
						{
							this.CheckRcRegister();
							// The argument is converted with GetCharId before lookup;
							// getlocalabonentid applies GetByteId when it sends the id back.
							string idAbonent = ((string)commandFromClient.Item2).GetCharId();
							C_Abonent absonentInfo = RC.Get<TrackingHelper>().GetAbonent(idAbonent);
							
							if (absonentInfo != null)
							{
								// When the abonent changes, auto-start is turned off and the old
								// abonent's tracking is stopped. Failures while stopping are
								// ignored. The saved speed is then restored for the new abonent.
								int savedSpeed = RC.Get<TrackingProcess>().AutoStartSpeed;
								if (!String.IsNullOrEmpty(RC.Get<TrackingProcess>().LocalAbonentId) && RC.Get<TrackingProcess>().LocalAbonentId != idAbonent)
								{
									RC.Get<TrackingProcess>().AutoStartSpeed = 0; //при смене абонента - выключаем автостарт
									try
									{
										// The null argument makes setstoptracking fall back to
										// LocalAbonentId, which still holds the old id here; that
										// is why LocalAbonentId is assigned only afterwards.
										ExecuteClientCommand(new Tuple<string, string>("setstoptracking", null)); //останавливаем трекинг старого абонента
									}
									catch
									{
									}
								}
								RC.Get<TrackingProcess>().LocalAbonentId = idAbonent;
								// cVip must be an integer string; otherwise int.Parse throws and
								// the outer handler wraps the error.
								RC.Get<TrackingProcess>().LocalAbonentNumber = int.Parse(absonentInfo.cVip);
								RC.Get<TrackingProcess>().AutoStartSpeed = savedSpeed; //при смене абонента - восстанавливаем автостарт
							}
							else
							{
								throw RC.Get<TrackingHelper>().CreateAndLogIE("Ошибка выполненения команды '{0}'. Абонента с id='{1}' не существует.".f(commandFromClient.Item1, idAbonent));
							}
						}
						break;
					case "getlocalabonentid":
						{
							this.CheckRcRegister();
							var replyDataMessage = this.GetReplyDataMessage("LocalAbonentId", RC.Get<TrackingProcess>().LocalAbonentId.GetByteId());
							return replyDataMessage;
						}
						break;
					case "setautostartspeed":
						{
							this.CheckRcRegister();
							// int.Parse throws on a non-numeric argument, which then surfaces as a
							// wrapped error.
							RC.Get<TrackingProcess>().AutoStartSpeed = int.Parse(commandFromClient.Item2);
						}
						break;
					case "getautostartspeed":
						{
							this.CheckRcRegister();
							var dataMessage = this.GetReplyDataMessage("AutoStartSpeed", RC.Get<TrackingProcess>().AutoStartSpeed.ToString());
							return dataMessage;
						}
						break;
					case "setminfixdistance":
						{
							this.CheckRcRegister();
							int distance;
							// A non-numeric argument leaves MinFixDistance unchanged and the
							// command still returns null without error.
							if (int.TryParse((string)commandFromClient.Item2, out distance))
							{
								RC.Get<TrackingProcess>().MinFixDistance = distance;
							}
						}
						break;
					case "getminfixdistance":
						{
							this.CheckRcRegister();
							var dataMessage = this.GetReplyDataMessage("MinFixDistance", RC.Get<TrackingProcess>().MinFixDistance.ToString());
							return dataMessage;
						}
						break;
					case "setmaxfixspeed":
						{
							this.CheckRcRegister();
							RC.Get<TrackingProcess>().MaxFixSpeed = int.Parse(commandFromClient.Item2);
						}
						break;
					case "getmaxfixspeed":
						{
							this.CheckRcRegister();
							var dataMessage = this.GetReplyDataMessage("MaxFixSpeed", RC.Get<TrackingProcess>().MaxFixSpeed.ToString());
							return dataMessage;
						}
						break;
					case "setuiconnected":
						{
							this.CheckRcRegister();
							// bool.Parse accepts "true"/"false" in any letter case and throws on
							// anything else.
							RC.Get<TrackingManager>().UIConnected = bool.Parse(commandFromClient.Item2);
						}
						break;
					case "settrackingtask":
					case "gettrackingtaskstate":
						{
							this.CheckRcRegister();
							// Both commands always end in an error.
							throw RC.Get<TrackingHelper>().CreateAndLogIE("Команда '{0}' еще не реализована.".f(commandFromClient.Item1));
						}
						break;
					case "setstarttracking":
						{
							this.CheckRcRegister();
							string idAbonent;
							// Abonent resolution order: an explicit argument, which must name an
							// existing abonent, then LocalAbonentId, then an error. gettrackstate
							// and setstoptracking repeat this order.
							if (!String.IsNullOrEmpty(commandFromClient.Item2))
							{
								idAbonent = ((string)commandFromClient.Item2).GetCharId();
								if (RC.Get<TrackingHelper>().GetAbonent(idAbonent) == null)
								{
									throw RC.Get<TrackingHelper>().CreateAndLogIE("Ошибка выполненения команды '{0}'. Не существует абонента с id='{1}'.".f(commandFromClient.Item1, idAbonent));
								}
							}
							else if (!String.IsNullOrEmpty(RC.Get<TrackingProcess>().LocalAbonentId))
							{
								idAbonent = RC.Get<TrackingProcess>().LocalAbonentId;
							}
							else
							{
								throw RC.Get<TrackingHelper>().CreateAndLogIE("Ошибка выполненения команды '{0}'. Не указан id абонента.".f(commandFromClient.Item1));
							}
							// Starts tracking with NavigationSourceType.bkpo as the source.
							RC.Get<TrackingManager>().StartTracking(idAbonent, false, NavigationSourceType.bkpo);
							// The body is the boolean true rather than an XML string, under the
							// lowercase subject "setstarttracking".
							var dataMessage = new DataMessage()
							{
								MessageBody = true,
								MessageHeader = new DataMessageHeader()
								{
									MessageSubject = "setstarttracking"
								}
							};

							return dataMessage;
						}
						break;
					case "gettrackstate":
						{
							this.CheckRcRegister();
							string idAbonent;
							if (!String.IsNullOrEmpty(commandFromClient.Item2))
							{
								idAbonent = ((string)commandFromClient.Item2).GetCharId();
								if (RC.Get<TrackingHelper>().GetAbonent(idAbonent) == null)
								{
									throw RC.Get<TrackingHelper>().CreateAndLogIE("Ошибка выполненения команды '{0}'. Не существует абонента с id='{1}'.".f(commandFromClient.Item1, idAbonent));
								}
							}
							else if (!String.IsNullOrEmpty(RC.Get<TrackingProcess>().LocalAbonentId))
							{
								idAbonent = RC.Get<TrackingProcess>().LocalAbonentId;
							}
							else
							{
								throw RC.Get<TrackingHelper>().CreateAndLogIE("Ошибка выполненения команды '{0}'. Не указан id абонента.".f(commandFromClient.Item1));
							}
							var trackingUnit = RC.Get<TrackingManager>().GetTrackingHistory(idAbonent);
							// Reports true only when the abonent has a tracking history that holds
							// a Track.
							var tracking = trackingUnit != null && trackingUnit.Track != null;
							var dataMessage = new DataMessage()
							{
								MessageBody = tracking,
								MessageHeader = new DataMessageHeader()
								{
									MessageSubject = "gettrackstate"
								}
							};
							return dataMessage;
						}
						break;
					case "setstoptracking":
						{
							this.CheckRcRegister();
							// Remains Unknown when the abonent comes from LocalAbonentId.
							NavigationSourceType navigationSource = NavigationSourceType.Unknown;
							string idAbonent;
							if (!String.IsNullOrEmpty(commandFromClient.Item2))
							{
								// The argument here is XML whose Abonent and Type attributes give
								// the id and source; Enum.Parse is case-sensitive and throws on a
								// name that is not in NavigationSourceType.
								var xElem = XElement.Parse((string)commandFromClient.Item2);
								idAbonent = xElem.Attribute("Abonent").SafeValue().GetCharId();
								navigationSource = (NavigationSourceType)Enum.Parse(typeof(NavigationSourceType), xElem.Attribute("Type").SafeValue());
								if (RC.Get<TrackingHelper>().GetAbonent(idAbonent) == null)
								{
									throw RC.Get<TrackingHelper>().CreateAndLogIE("Ошибка выполненения команды '{0}'. Не существует абонента с id='{1}'.".f(commandFromClient.Item1, idAbonent));
								}
							}
							else if (!String.IsNullOrEmpty(RC.Get<TrackingProcess>().LocalAbonentId))
							{
								idAbonent = RC.Get<TrackingProcess>().LocalAbonentId;
							}
							else
							{
								throw RC.Get<TrackingHelper>().CreateAndLogIE("Ошибка выполненения команды '{0}'. Не указан id абонента.".f(commandFromClient.Item1));
							}
							RC.Get<TrackingManager>().StopTracking(idAbonent, navigationSource);

							var dataMessage = new DataMessage()
							{
								MessageBody = true,
								MessageHeader = new DataMessageHeader()
								{
									MessageSubject = "StopTrackResponse"
								}
							};

							return dataMessage;
						}
						break;
					case "gettrackingunit":
						{
							// Abonent takes precedence over Track; WithPoints decides whether the
							// unit's XML includes its points.
							var xElem = XElement.Parse((string)commandFromClient.Item2);
							var abonent = xElem.Attribute("Abonent").SafeValue();
							var track = xElem.Attribute("Track").SafeValue();
							var withPoints = xElem.Attribute("WithPoints").SafeValue<bool>();
							if (!String.IsNullOrEmpty(abonent))
							{
								var trackingUnit = RC.Get<TrackingManager>().GetTrackingHistory(((string)abonent).GetCharId());
								// An abonent without tracking history gets an empty TrackingUnit
								// element instead of an error.
								var dataMessage = this.GetReplyDataMessage("TrackingUnit", "", trackingUnit == null ? new XElement("TrackingUnit") : trackingUnit.GetXml(withPoints));
								return dataMessage;
							}
							else if (!String.IsNullOrEmpty(track))
							{
								track = ((string)track).GetCharId();
								var points = RC.Get<TrackingHelper>().GetTrackingPoints(track, true);
								// For a track id, a new unit with an Unknown source is assembled
								// from the stored track and its points; AddPoint runs only when
								// points were found.
								var result = new TrackingUnit(NavigationSourceType.Unknown);
								result.Track = RC.Get<TrackingHelper>().GetTrack(track);
								if (points.Count() != 0)
								{
									result.AddPoint(points);
								}

								var dataMessage = this.GetReplyDataMessage("TrackingUnit", "", result == null ? new XElement("TrackingUnit") : result.GetXml(withPoints));
								return dataMessage;
							}
							else
							{
								throw RC.Get<TrackingHelper>().CreateAndLogIE("Ошибка выполненения команды '{0}'. Не указаны необходимые параметры.".f(commandFromClient.Item1));
							}
						}
						break;
					case "gettrackingunits":
						{
							// Keys are copied with ToList before the loop, so the loop walks a
							// fixed snapshot of Trackings.
							var withPoints = XElement.Parse((string)commandFromClient.Item2).Attribute("WithPoints").SafeValue<bool>();
							var trackings = RC.Get<TrackingManager>().Trackings.Keys.ToList();
							var xElem = new XElement("TrackingUnits");
							foreach (var tr in trackings)
							{
								var elem = RC.Get<TrackingManager>().GetTrackingHistory(tr).GetXml(withPoints);
								if (elem != null)
								{
									xElem.Add(elem);
								}
							}
							var dataMessage = this.GetReplyDataMessage("TrackingUnits", "", xElem);
							return dataMessage;
						}
						break;
					case "setdebugmode":
						{
							this.CheckRcRegister();
							RC.Get<TrackingProcess>().DebugMode = bool.Parse(commandFromClient.Item2);
						}
						break;
					case "getdebugmode":
						{
							this.CheckRcRegister();
							var dataMessage = this.GetReplyDataMessage("DebugMode", RC.Get<TrackingProcess>().DebugMode.ToString());
							return dataMessage;
						}
						break;
					case "setgpsevent":
						{
							this.CheckRcRegister();
							// The parsed event is always recorded against LocalAbonentId, and its
							// sensor graph id is trimmed before use.
							var data = this.xmlPrepare.ParseGpsEvent((string)commandFromClient.Item2);
							if (!String.IsNullOrEmpty(RC.Get<TrackingProcess>().LocalAbonentId))
							{
								RC.Get<TrackingManager>().CreateEvent(RC.Get<TrackingProcess>().LocalAbonentId, data.cSensorGraphId.Trim(), data.TextValue, data.cGpsPointId);
							}
							else
							{
								throw RC.Get<TrackingHelper>().CreateAndLogIE("Ошибка выполненения команды '{0}'. Не указан id абонента.".f(commandFromClient.Item1));
							}
						}
						break;
					case "setsendnavigationbycount":
						{
							this.CheckRcRegister();
							int count;
							if (int.TryParse((string)commandFromClient.Item2, out count))
							{
								// As with setminfixdistance, a non-numeric argument is ignored and
								// the command returns null.
								RC.Get<ITrackingSendQueue>().SendNavigationByCount = count;
							}
						}
						break;
					case "getsendnavigationbycount":
						{
							this.CheckRcRegister();
							var dataMessage = this.GetReplyDataMessage("SendNavigationByCount", RC.Get<ITrackingSendQueue>().SendNavigationByCount.ToString());
							return dataMessage;
						}
						break;
					case "setautosendnavigation":
						{
							this.CheckRcRegister();
							RC.Get<TrackingManager>().AutoSendNavigation = bool.Parse(commandFromClient.Item2);
						}
						break;
					case "getautosendnavigation":
						{
							this.CheckRcRegister();
							var dataMessage = this.GetReplyDataMessage("AutoSendNavigation", RC.Get<TrackingManager>().AutoSendNavigation.ToString());
							return dataMessage;
						}
						break;
					case "setclosetracking":
						{
							// The argument is converted with GetCharId and used as the key for
							// GetTrack; the result goes to AnalyzeTrackingToClose.
							string abonent = commandFromClient.Item2.GetCharId();
							var track = RC.Get<TrackingHelper>().GetTrack(abonent);
							RC.Get<TrackingHelper>().AnalyzeTrackingToClose(track);

						}
						break;
					case "setsendtracking":
						{
							this.CheckRcRegister();
							List<int> res = null;
							// Expected XML: Abonent (a number), Type, TrackId, and an optional
							// DestAbonents element whose children each hold an integer; without
							// DestAbonents, res stays null when passed to the send calls.
							var xElem = XElement.Parse((string)commandFromClient.Item2);
							var strAbonent = (string)xElem.Attribute("Abonent");
							var strBranchType = (string)xElem.Attribute("Type");
							var strTrackId = (string)xElem.Attribute("TrackId");
							var destAbonentsElem = xElem.Element("DestAbonents");
							if (destAbonentsElem != null)
							{
								res = new List<int>();
								foreach (var element in destAbonentsElem.Elements())
								{
									res.Add(int.Parse(element.Value));
								}
							}
							
							int abonent;
							// A missing or non-numeric Abonent falls back to LocalAbonentNumber;
							// int.TryParse returns false for null.
							if (!int.TryParse(strAbonent, out abonent))
							{
								abonent = RC.Get<TrackingProcess>().LocalAbonentNumber;
							}
							// Only a Type exactly equal to the BPLA enum name (case-sensitive)
							// marks the data as coming from BPLA.
							var fromBPLA = strBranchType == PriravoBranchType.BPLA.ToString();
							var trackId = strTrackId.GetCharId();
							var track = RC.Get<TrackingHelper>().GetTrack(trackId);
							var points = RC.Get<TrackingHelper>().GetTrackingPoints(trackId, true);
							var exchangeManager = RC.Get<IDataExchangeManager>();
							// The flight and then its points are queued while holding MegaLocker
							// with the exchange timer paused; finally resumes the timer even when
							// queuing throws.
							lock (exchangeManager.MegaLocker)
							{
								exchangeManager.PauseTimer();
								try
								{
									RC.Get<ITrackingSendQueue>().SendFlight(abonent, track, fromBPLA, res);
									RC.Get<ITrackingSendQueue>().SendPoints(abonent, points, fromBPLA, res);
								}
								finally
								{
									exchangeManager.ResumeTimer();
								}
							}
						}
						break;
					default:
						// Any name not listed above is rejected with an error that names the
						// command.
						throw RC.Get<TrackingHelper>().CreateAndLogIE("Неверное название команды '{0}'".f(commandFromClient.Item1));
				}

			}
			catch (TorsalinException)
			{
				throw;
			}
			catch (Exception ex)
			{
				log.Error(ex);
				throw new TorsalinException("Ошибка выполнения команды '{0}'.".f(commandFromClient.Item1), ex);
			}
			// Set-commands that finish normally reach this point and return null, so Update
			// publishes nothing for them.
			return null;
		}

		private void CheckRcRegister()
		{
			// Guards the commands that use TrackingProcess, or queue and manager settings, with an
			// error naming the unregistered type.
			if (!RC.IsRegistered<TrackingProcess>())
				throw RC.Get<TrackingHelper>().CreateAndLogIE("Ошибка выполненения команды. 'TrackingProcess' не зарегистрирован в RC.");
		}

		/// <summary>
		/// The body is PrepareServerReply(name, value, xElem) as a string, and the subject equals
		/// name. The message is addressed from the service to the relay name; Update later
		/// readdresses it to the client, while Process returns it as built.
		/// </summary>
		private DataMessage GetReplyDataMessage(string name, string value, System.Xml.Linq.XElement xElem = null)
		{
			return new DataMessage()
			{
				MessageBody = this.xmlPrepare.PrepareServerReply(name, value, xElem).ToString(),
				MessageHeader = new DataMessageHeader()
				{
					MessageTo = this.MessageRetranslate,
					MessageFrom = this.MessageFromName,
					MessageSubject = name
				},
			};
		}

		/// <summary>
		/// Runs a client command and returns its reply without publishing or readdressing it;
		/// errors from ExecuteClientCommand propagate to the caller. The address check matches
		/// Update's client branch, and any other value returns null.
		/// </summary>
		public object Process(object value, System.Globalization.CultureInfo cultureInfo)
		{
			var dataMessage = value as DataMessage;
			if (dataMessage != null && dataMessage.MessageHeader.MessageFrom == this.MessageToName && dataMessage.MessageHeader.MessageTo == this.MessageFromName)
			{
				return this.ExecuteClientCommand(this.xmlPrepare.ParseClientCommand(dataMessage.MessageBody as string));
			}

			return null;
		}
	}
}
