/*
 * Reacts to changes of fire records numbered 20 or more by sending Incident notifications to the
 * control queue of the configured processing center. Update reloads the fire and looks for a zone
 * that is default or lists the fire. Without a zone, it alerts only when the latest dynamics area
 * exceeds 10000. With a zone, it alerts on a missing forecast and sends two notification alerts
 * when the fire's time window fails the RadarCalc check. It then sends one forecast-crossing alert
 * for each ignored fire of the zone whose dates pass that check. All lookups go through
 * DataContext.Current, and each alert is a CreateCommand carrying an Incident.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Data.Galretia.Model.Old;
using Torsalin.Common.Logging;
using Torsalin.Common.Querying;
using Torsalin.Server;

namespace Priravo.Regional.Server.Triggers
{
	/// <summary>
	/// All alerting happens inline in Update, and nothing records which alerts were already sent.
	/// Each qualifying Update call for the same fire therefore sends them again.
	/// </summary>
	internal class FiresBigNumberTrigger: IContextListener
    {
        #region Соответствие очагов и зон

        private object subscription;

        [SettingsProperty(typeof(TriggerElement), "ProcessingCenterName")]
	    public string ProcessingCenterName { get; set; }

        public void Update(EntityStateEntry entry)
        {
            // Deleted and detached entries are ignored. Unchanged entries still pass, so alerts
            // can be sent even when the fire itself was not edited.
            if (entry.Entity is Fires && (entry.State == EntityState.Added || entry.State == EntityState.Modified || entry.State == EntityState.Unchanged))
            {
                var f = entry.Entity as Fires;
                
                // A null Number, or a Number of 19 or less, returns before any query runs.
                if (f != null && f.Number != null && f.Number.Value > 19)
                {
                    // Everything below works on this reloaded record, whose Dinamika and
                    // ETAStopforce are used. When no row has this Id, nothing is sent.
                    var fireFull = DataContext.Current.Fires.FirstOrDefault(x => x.Id == f.Id);
                    if (fireFull != null)
                    {
                        // The condition is an OR, so any zone marked IsDefault matches even if it
                        // does not list this fire. The no-zone branch runs only when no zone is
                        // default and none lists the fire.
                        var zones = DataContext.Current.Zonas.FirstOrDefault(x => x.IsDefault || x.Fires.Any(y => y.Id == f.Id));
                        if (zones == null)
                        {
                            // The latest dynamics record is the one whose Data equals the maximum
                            // Data. If several share that date, the first one's S_baza is used.
                            var dmax = fireFull.Dinamika.Max(x => x.Data);
                            var s = fireFull.Dinamika.FirstOrDefault(x => x.Data == dmax)?.S_baza;
                            // A null area, or an area of 10000 or less, sends nothing. For
                            // example, S_baza 12000 raises the unassigned-fire incident.
                            if (s.HasValue && s.Value > 10000)
                            {
                                // IncidentTime falls back from DataRozp to DataVyjav to the
                                // current time, taken from the entry entity f. IncidentTypeId is
                                // the first type whose FullName contains the tag, or the default
                                // value when none does.
                                var command = new CreateCommand
                                {
                                    EntityType = typeof(Incident).FullName,
                                    Notification = new Incident {

                                        IncidentTime = f.DataRozp ?? f.DataVyjav ?? DateTime.Now,
                                        Title = "Пожар ID: " + f.Id + " № " + f.Number + " зафиксирован в области, необходимо отнести к зоне",
                                        Calculable = true,
                                        IncidentTypeId = DataContext.Current.SpravIncidentType.Where(x => x.FullName.Contains("FIRE_NEW")).Select(y => y.Id).FirstOrDefault(),
                                        MessageType = DataContext.Current.SpravMessageType.Where(y => y.NAME == MessageTypeId.T.ToString()).Select(x => x.TYPE).FirstOrDefault(),
                                        Ack = new AckInfo
                                        {
                                            AckTime = DateTime.Now,
                                            State = AckState.Triggered
                                        },
                                    },
                                    UserId = 9
                                };
                                // Every alert in this method is sent the same way, addressed by
                                // InstanceSettings.IProcessingCenterName.
                                AMQPTools.sendMessageToControlQueue(command, InstanceSettings.IProcessingCenterName);
                            }
                        }

                        if (zones != null)
                        {
                            // A zone without Forcast gets its own alert, and the checks below
                            // still run for that zone.
                            if (zones.Forcast == null)
                            {
                                var command = new CreateCommand
                                {
                                    EntityType = typeof(Incident).FullName,
                                    Notification = new Incident
                                    {
                                        IncidentTime = f.DataRozp ?? f.DataVyjav ?? DateTime.Now,
                                        Title = "В зоне " + zones.Name + " не указан прогноз действия пожарных.",
                                        Calculable = true,
                                        IncidentTypeId = DataContext.Current.SpravIncidentType.Where(x => x.FullName.Contains("FIRE_ZONE_ALERT")).Select(y => y.Id).FirstOrDefault(),
                                        MessageType = DataContext.Current.SpravMessageType.Where(y => y.NAME == MessageTypeId.T.ToString()).Select(x => x.TYPE).FirstOrDefault(),
	                                    Ack = new AckInfo
	                                    {
		                                    AckTime = DateTime.Now,
		                                    State = AckState.Triggered
	                                    },
                                    },
                                };
                                AMQPTools.sendMessageToControlQueue(command, InstanceSettings.IProcessingCenterName);
                            }

                            var k = 0;
                            // This is a query over the zone's ignore records, projected to the
                            // linked fire's fields. It is only executed when the foreach below
                            // enumerates it.
                            var chro = DataContext.Current.FiresZonasIgnore.Where(x => x.Zonas.Id == zones.Id)
                            .Select(x => new
                            {
                                x.Fires.Id,
                                x.Fires.IdentRajona,
                                x.Fires.Number,
                                x.Fires.DataVyjav,
	                            x.Fires.DataRozp,
                                x.UserName,
                                x.WorkStation,
                            });

	                    // Fills a missing DataVyjav from DataRozp on the reloaded record itself,
	                    // so the change persists on that object and the loop below sees it too.
	                    if (fireFull.DataVyjav == null)
		                    fireFull.DataVyjav = fireFull.DataRozp;
	                    // If both dates are null, both alerts are sent without the window check.
	                    var to = fireFull.DataVyjav;
	                    var tk = fireFull.ETAStopforce();
	                    var rt = new Priravo.Common.RadarCalc();
						
						// The window runs from 90 minutes before DataVyjav to 30 minutes after the
						// ETAStopforce value; detection at 10:00 with an ETA of 12:00 gives 08:30
						// to 12:30. A null ETA or a null detection date skips the RadarCalc call
						// and sends both alerts.
						if ((tk == null || to == null || chro == null) || !rt.holdsTime(to.Value - TimeSpan.FromMinutes(90), tk.Value + TimeSpan.FromMinutes(30)))
						{
							k++;
							// These lists are declared dynamic, so the Add calls and String.Join
							// bind at run time. prms_id holds the names for the first alert and
							// unprms_id those for the second.
							dynamic prms_id = new List<string>();
							dynamic unprms_id = new List<string>();
							// prms and prms1 are fixed field labels placed in ReasonMessage; the
							// second list leaves out the dispatcher phone.
							dynamic prms = new List<string>() { "Ф.И.О Руководителя", "Телефон Руководителя", "Телефон диспетчера" };
							dynamic prms1 = new List<string>() { "Ф.И.О Руководителя", "Телефон Руководителя"};

							// Only the first active line is used. With no active line, both id
							// lists stay empty and each title ends with an empty name list.
							var ur = DataContext.Current.uprline.Where(x=> x.IsActive).FirstOrDefault();
							if (ur != null)
							{
								// These are added only if some person on this line has both FIO
								// and PhoneWork. An id that is null is skipped.
								if (DataContext.Current.spravUprlinePerson.Where(x => x.FIO != null && x.PhoneWork != null && x.UprlineId == ur.Id).ToArray().Length > 0)
								{
									// Each id that is set is resolved with FirstName in the order
									// director, director phone, dispatcher phone. The title can
									// therefore list up to three entries joined by commas.
									if (ur.FIO_Director_Id.HasValue)
										prms_id.Add(DataContext.Current.FirstName(ur.FIO_Director_Id.Value));
									if (ur.PhoneDirector_Id.HasValue)
										prms_id.Add(DataContext.Current.FirstName(ur.PhoneDirector_Id.Value));
									if (ur.Disp_Phone_Work_Id.HasValue)
										prms_id.Add(DataContext.Current.FirstName(ur.Disp_Phone_Work_Id.Value));
								}

								// The second list depends on a person having FIO and SecondPhone,
								// and takes only the director name and director phone ids.
								if (DataContext.Current.spravUprlinePerson.Where(x => x.FIO != null && x.SecondPhone != null && x.UprlineId == ur.Id).ToArray().Length > 0)
								{
									if (ur.FIO_Director_Id.HasValue)
										unprms_id.Add(DataContext.Current.FirstName(ur.FIO_Director_Id.Value));
									if (ur.PhoneDirector_Id.HasValue)
										unprms_id.Add(DataContext.Current.FirstName(ur.PhoneDirector_Id.Value));
								}
							}

							// Unlike the other alerts, this pair carries no Ack and no UserId but
							// adds ReasonMessage text.
							var command = new CreateCommand
							{
								EntityType = typeof (Incident).FullName,
								Notification = new Incident
								{
									IncidentTime = f.DataRozp ?? f.DataVyjav ?? DateTime.Now,
									Title = "В зоне " + zones.Name + " сменился РТП или отменен выезд.\n При необходимости произведите оповещение ТП " + String.Join(", ", prms_id) + ".",
									ReasonMessage = "В зоне " + zones.Name + " сменился РТП или он отменил выезд.\n При необходимости произведите оповещение ТП.\n Телефон: " + String.Join(", ", prms),
									Calculable = true,
									IncidentTypeId = DataContext.Current.SpravIncidentType.Where(x => x.FullName.Contains("FIRE_CHRONOMETRAJ_FAILED")).Select(y => y.Id).FirstOrDefault(),
									MessageType = DataContext.Current.SpravMessageType.Where(y => y.NAME == MessageTypeId.T.ToString()).Select(x => x.TYPE).FirstOrDefault(),
								},
							};
							AMQPTools.sendMessageToControlQueue(command, InstanceSettings.IProcessingCenterName);

							// This alert repeats the first zone message but uses the
							// SecondPhone-based names, the two-label list and the
							// FIRE_UNCHRONOMETRAJ_FAILED type.
							var command2 = new CreateCommand
							{
								EntityType = typeof(Incident).FullName,
								Notification = new Incident
								{
									IncidentTime = f.DataRozp ?? f.DataVyjav ?? DateTime.Now,
									Title = "В зоне " + zones.Name + " сменился РТП или отменен выезд.\n При необходимости произведите оповещение ТП " + String.Join(", ", unprms_id) + ".",
									ReasonMessage = "В зоне " + zones.Name + " сменился РТП или он отменил выезд.\n При необходимости произведите оповещение ТП.\n Телефон: " + String.Join(", ", prms1),
									Calculable = true,
									IncidentTypeId = DataContext.Current.SpravIncidentType.Where(x => x.FullName.Contains("FIRE_UNCHRONOMETRAJ_FAILED")).Select(y => y.Id).FirstOrDefault(),
									MessageType = DataContext.Current.SpravMessageType.Where(y => y.NAME == MessageTypeId.T.ToString()).Select(x => x.TYPE).FirstOrDefault(),
								},
							};
							AMQPTools.sendMessageToControlQueue(command2, InstanceSettings.IProcessingCenterName);
						}

						if (chro == null)
						{
							// When no unconfirmed record links this fire, the projected id
							// defaults to 0, and 0 sends nothing.
							var pdoId = DataContext.Current.FiresUnconfirm.Where(x => x.Fires.Id == fireFull.Id).Select(y => y.Pdo.Id).FirstOrDefault();
							if (pdoId > 0)
							{
								var command = new CreateCommand
								{
									EntityType = typeof(Incident).FullName,
									Notification = new Incident
									{
										IncidentTime = f.DataRozp ?? f.DataVyjav ?? DateTime.Now,
										Title = "В зоне " + zones.Name + " не указано время выезда РТП. Ожидается ответ от ТП.",
										Calculable = true,
										IncidentTypeId = DataContext.Current.SpravIncidentType.Where(x => x.FullName.Contains("FIRE_WAITING")).Select(y => y.Id).FirstOrDefault(),
										MessageType = DataContext.Current.SpravMessageType.Where(y => y.NAME == MessageTypeId.T.ToString()).Select(x => x.TYPE).FirstOrDefault(),
									},
								};
								AMQPTools.sendMessageToControlQueue(command, InstanceSettings.IProcessingCenterName);
							}
						}

						k = 0;
                        // Each row is an ignored fire of this zone. The query does not exclude the
                        // current fire, so it can appear here as well.
                        foreach (var ch in chro)
	                    {
	                        // The bounds come from the reloaded fire, not from ch, so they are the
	                        // same on every iteration.
	                        if (fireFull.DataVyjav == null)
	                            fireFull.DataVyjav = fireFull.DataRozp;
	                        var fromCh = fireFull.DataVyjav;
	                        var toCh = fireFull.ETAStopforce();

	                        // This is a lifted comparison: if either date is null it yields false
	                        // and the row is not skipped. Only a DataVyjav later than the ETA
	                        // skips the row.
	                        if (fromCh > toCh) continue;
                            var lk = new Priravo.Common.RadarCalc();
                            // The check receives ch's own DataVyjav and DataRozp; fromCh and toCh
                            // are not passed to it.
                            bool intersects = lk.holdsTime(ch.DataVyjav, ch.DataRozp);

                            if (intersects)
                            {
                                k++;
                                // Collects every ignore record of that fire, from any zone, as one
                                // description line per record: user name, workstation and comment
                                // joined by spaces.
                                var ftl = DataContext.Current.FiresZonasIgnore.Where(x => x.Fires.Id == ch.Id).Select(x => new
                                {
                                    x.UserName,
                                    x.WorkStation,
                                    x.Comment,
                                    x.Id
                                });

                                var command = new CreateCommand
                                {
                                    EntityType = typeof(Incident).FullName,
                                    Notification = new Incident
                                    {
                                        IncidentTime = f.DataRozp ?? f.DataVyjav ?? DateTime.Now,
                                        Title = "Пересечение прогнозов. Пожар Id " + ch.Id + "\t№ " + ch.Number + " " + ch.DataVyjav + "-" + ch.DataRozp,
                                        ExtendedDescription = ftl.Select(x => x.UserName + " " + x.WorkStation + " " + x.Comment).ToArray(),
                                        Calculable = true,
                                        IncidentTypeId = DataContext.Current.SpravIncidentType.Where(x => x.FullName.Contains("FIRE_FORECAST_CROSS")).Select(y => y.Id).FirstOrDefault(),
                                        MessageType = DataContext.Current.SpravMessageType.Where(y => y.NAME == MessageTypeId.T.ToString()).Select(x => x.TYPE).FirstOrDefault(),
	                                    Ack = new AckInfo
	                                    {
		                                    AckTime = DateTime.Now,
		                                    State = AckState.Triggered
	                                    },
                                    },
                                    UserId = 9
                                };
                                // One forecast-crossing alert is sent for each matching row, so
                                // two matching ignored fires give two messages.
                                AMQPTools.sendMessageToControlQueue(command, InstanceSettings.IProcessingCenterName);
                            }
                        }
                    }
                }
            }
        }
        }

        #region Start/Stop

        /// <summary>
        /// Start and Stop do nothing; the listener acts only through Update calls.
        /// </summary>
        public void Start() { }
	    public void Stop() { }

	    #endregion Start/Stop

		#endregion Соответствие очагов и зон
	}
}
