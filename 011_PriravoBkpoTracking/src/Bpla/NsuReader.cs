/*
 * Receives UDP packets from an NSU ground station, decodes each telemetry payload into a GPS point
 * and feeds it into the tracking manager, replying to each telemetry packet it handles.
 * NsuZalaUdpReader runs a worker thread that Start creates and Stop or Dispose ends. The socket
 * the worker opens is shared with SendFlightPlan, which sends waypoint lists encoded by
 * BplaZalaDataParser.NsuPathPack. For each payload, BplaZalaDataParser.Parse builds BplaData; the
 * reader then resolves the device and abonent, saves points spaced by a minimum interval, starts
 * tracking once speed reaches a threshold and raises events from flag bits.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using Priravo.Common.Model;
using Priravo.Server;
using Priravo.Server.Interfaces;

using Data;
using Data.Galretia;
using Data.Galretia.Model.Old;
using Data.Gis.Model.Gps;

using Torsalin.Common.Data;
using Torsalin.Common.Logging;
using Torsalin.Common.Querying;
using Torsalin.Server;
using Torsalin.Exceptions;

namespace Priravo.Bkpo.Tracking.Bpla
{
	/// <summary>
	/// Объект-ридер сообщений НСУ Залы.
	/// </summary>
	internal sealed class NsuZalaUdpReader : IDisposable
	{
		private Logger log;
		private bool disposed;

		private TrackingManager trackingManager;
		/// <summary>
		/// Set when StartTracking is called and cleared once the abonent's history shows a track,
		/// so a start is requested only once while the track has not yet appeared.
		/// </summary>
		private bool trackIsNowStarting;
		/// <summary>
		/// Opened on the local port by the worker thread and also used by SendFlightPlan. Stop
		/// closes it, which makes a blocking Receive throw so the loop can reach the stop check.
		/// </summary>
		private UdpClient clientForRecieve;

		/// <summary>
		/// Fetched once at construction. Each point's device is mapped to an abonent by matching
		/// cVip against the device's BplaVip.
		/// </summary>
		private IList<C_Abonent> bplaAbonents;
		/// <summary>
		/// Incremented for each flight plan and sent as that plan's 4-byte identifier, so the first
		/// plan carries 1.
		/// </summary>
		private int sendedflightTaskCount;
		private Thread workerThread;

		/// <summary>
		/// Создает новый инстанс ридера.
		/// </summary>
		public NsuZalaUdpReader(Data.Gis.Model.Gps.NsuDevice bplaDevice, TrackingManager trackingManager, BplaManager bplaManager)
		{
			log = new Logger(this.GetType().Name);
			this.NsuDevice = bplaDevice;

			// On a null manager the constructor returns early, so the abonent list is not loaded
			// either.
			if (trackingManager == null)
			{
				log.Error("trackingManager == null");
				return;
			}

			this.trackingManager = trackingManager;

			bplaAbonents = bplaManager.GetBplaAbonents();
		}

		/// <summary>
		/// Выполняется при сборке мусора.
		/// </summary>
		~NsuZalaUdpReader()
		{
			Dispose(false);
		}

		/// <summary>
		/// Запускает ридер в отдельном треде.
		/// </summary>
		public void Start()
		{
			// Checked before any thread exists, so a device with no configured aircraft fails in
			// the caller. The worker relies on this when it takes the first entry for payloads
			// without an id.
			if (this.NsuDevice.BplaDevices.Count == 0)
			{
				throw new TorsalinException("В кофигурации для NSU отсутствуют настройки для БПЛА.");
			}

			if (this.workerThread != null)
			{
				// у нас уже работает поток. выходим
				return;
			}

			this.workerThread = new Thread(this.WorkerThreadProc);
			// Copies the caller's UI culture, so culture-dependent formatting on the worker
			// matches the caller.
			this.workerThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
			try
			{
				this.workerThread.Start();
			}
			catch (ThreadAbortException)
			{
				throw;
			}
			catch (Exception)
			{
				// Clearing the field lets a later Start retry after a failed thread start.
				this.workerThread = null;
				throw;
			}

			// Re-arms the stop signal after an earlier Stop so the new loop keeps running.
			this.stopEvent.Reset();
		}

		/// <summary>
		/// Прерывает работу ридера
		/// </summary>
		public void Stop(int waitTimeout)
		{
			// Closing the socket first unblocks a Receive in progress, so the worker can get back
			// to the wait and see the stop event.
			if (this.clientForRecieve != null)
			{
				this.clientForRecieve.Close();
			}

			this.clientForRecieve = null;
			this.stopEvent.Set();
			if (this.workerThread != null)
			{
				// запрашиваем остановку
				if (!this.workerThread.Join(waitTimeout))
				{
					// After the timeout the thread is aborted; the worker swallows
					// ThreadAbortException at its outer level.
					this.workerThread.Abort();
				}


				// обнуляем поток
				this.workerThread = null;
			}
		}

		/// <summary>
		/// Работает в треде опроса.
		/// </summary>
		private void WorkerThreadProc()
		{
            // Threshold compared with the parsed speed; tracking is started only for points at or
            // above it.
            int nHz = 30; 

			// WaitAny returns 1 only when stopEvent is set, which ends the loop; a 50 ms timeout
			// keeps the loop going.
			var waitHandle = new WaitHandle[] { this.updateEvent, this.stopEvent };
			try
			{
				// Declared outside the loop, so the last resolved device and abonent stay in these
				// variables between packets.
				C_Abonent bplaAbonent = null;
				BplaDevice bplaDevice = null;
				var dataParser = new BplaZalaDataParser();
				var nsuEndPoint = new IPEndPoint(this.NsuDevice.NsuAddress, this.NsuDevice.NsuPort);
				var LocalEndPoint = new IPEndPoint(IPAddress.Any, this.NsuDevice.LocalPort);
				byte[] data = new byte[1024];
				// Binds to any local address on the configured port. Replies and flight plans go
				// out through this same socket.
				this.clientForRecieve = new UdpClient(LocalEndPoint);
				while (WaitHandle.WaitAny(waitHandle, 50, false) != 1)
				{
					try
					{
						IPEndPoint remoteEndPoint = null;
						// Blocks until a datagram arrives, so the 50 ms wait above only happens
						// between datagrams.
						data = this.clientForRecieve.Receive(ref remoteEndPoint);
						// Packets shorter than the 5-byte header, or from any address other than
						// the NSU's, are dropped without a reply.
						if (data == null || data.Length < 5 || remoteEndPoint == null || !remoteEndPoint.Address.Equals(nsuEndPoint.Address))
						{
							continue;
						}

						// Packets starting with 0xAA, the marker this reader puts on its own
						// replies, yield no point and no reply.
						if (data[0] == 0xAA)
						{
							byte[] idFlight = new byte[4];
							Array.ConstrainedCopy(data, 1, idFlight, 0, 4);
						}
						else
						{
							// Other packets carry a 19-byte payload after the 5-byte header, so
							// anything under 24 bytes is skipped without a reply.
							var dataToRecive = new byte[19];
							if (data.Length < 5 + dataToRecive.Length)
							{
								continue;
							}

							Array.ConstrainedCopy(data, 5, dataToRecive, 0, 19);
							var bplaData = dataParser.Parse(dataToRecive);

							// обрабатываем, только если координаты не равны нулю
							if (bplaData != null && bplaData.Point != null && bplaData.Point.nLat != 0.0 && bplaData.Point.nLon != 0.0)
							{
								try
								{
									// With an id, the device must exist in configuration or the
									// exception is logged below. Without one, the first configured
									// device is used.
									if (!string.IsNullOrEmpty(bplaData.BplaId))
									{
										// если получили идентификатор БПЛА - выбираем его настройку
										bplaDevice = this.NsuDevice.BplaDevices.FirstOrDefault(x => x.BplaId == bplaData.BplaId);
										if (bplaDevice != null)
										{
											bplaAbonent = this.bplaAbonents.FirstOrDefault(x => x.cVip == bplaDevice.BplaVip);
										}
										else
										{
											throw new TorsalinException(string.Format("В конфигурации отсутсвует БПЛА с номером '{0}'", bplaData.BplaId));
										}
									}
									else
									{
										// если не получили - без выбора
										bplaDevice = this.NsuDevice.BplaDevices.First();
										bplaAbonent = this.bplaAbonents.FirstOrDefault(x => x.cVip == bplaDevice.BplaVip);
									}

									if (bplaAbonent == null)
									{
										// This exception is logged below and the acknowledgement is
										// still sent when the device has no matching abonent.
										throw new TorsalinException(string.Format("В конфигурации отсутсвует абонент для БПЛА '{0}'", bplaDevice.BplaVip));
									}
									if (bplaDevice != null)
									{
										bplaData.NavigationData.CurrentGpsDevice.BplaDevice = bplaDevice;
									}

									bplaData.Point.cAbonentID = bplaAbonent.id;
									// Counted before the save checks, so the fourth accepted point
									// is the first that can be saved.
									this.PointsCount++;

									// The live update goes out only while a UI is connected. It is
									// sent for each accepted point, whatever the save filters
									// below decide.
									if (this.trackingManager.ProcessingCenter != null && this.trackingManager.UIConnected)
									{
										((IContextListener)this.trackingManager.ProcessingCenter).Update(new EntityStateEntry(bplaData.NavigationData, EntityState.Added, null));
									}

									// Points need the GPS-actual flag and a count above 3. For
									// example, points 1–3 are only shown, while point 4 may be
									// saved.
									if (bplaData.Point.lGpsAct.Value && this.PointsCount > 3)
									{
										// проверяем, прошло ли минимальное время для того,
										// чтобы считать новую точку как новую
										if (this.LastBplaData == null || (this.LastBplaData != null && bplaData.Point.dDate - this.LastBplaData.Point.dDate > bplaDevice.MinTimeSpan))
										{
											// A failed save suppresses the tracking start and
											// events for this point, but LastBplaData is still
											// updated.
											var isExceptionExists = false;
											try
											{
												((IGpsSaver)this.trackingManager).AddPoint(new List<gpsPoint>() { bplaData.Point }, bplaAbonent.id, true, true, NavigationSourceType.bpla);
											}
											catch (TorsalinException)
											{
												isExceptionExists = true;
											}
											catch (Exception ex2)
											{
												this.log.Error(ex2);
												isExceptionExists = true;
											}

											// History is read after the save, so a track created
											// by an earlier start shows up here.
											var bplaTrack = this.trackingManager.GetTrackingHistory(bplaAbonent.id);
											if (bplaTrack != null)
											{
												if (bplaTrack.Track == null && !isExceptionExists)
												{
													try
													{
														if (!trackIsNowStarting)
														{
															// Example: a speed byte of 9 gives 32 (9 × 3.6
															// rounded), which reaches 30 and starts tracking; a
															// byte of 8 gives 29 and does not.
															if (bplaData.Point.nSpeed >= nHz)
															{
																trackIsNowStarting = true;
																this.trackingManager.StartTracking(bplaAbonent.id, true, NavigationSourceType.bpla);
															}
														}
													}
													catch (TorsalinException)
													{
													}
													catch (Exception ex2)
													{
														this.log.Error(ex2);
													}
	                                            }

												// Once a track exists, the starting flag is cleared
												// and events are raised from this point's flags.
												if (bplaTrack.Track != null && !isExceptionExists)
												{
													trackIsNowStarting = false;

													if (bplaData.FFirePoint)
													{
														trackingManager.CreateEvent(bplaAbonent.id, "Mark".Trim(), "Точка фиксации пожара");
													}

													if (bplaData.PlacePoint != 0)
													{
														if (bplaData.PlacePoint == 1)
															trackingManager.CreateEvent(bplaAbonent.id, "SpecPoint1".Trim());
														else if (bplaData.PlacePoint == 2)
															trackingManager.CreateEvent(bplaAbonent.id, "SpecPoint2".Trim());
														else if (bplaData.PlacePoint == 3)
															trackingManager.CreateEvent(bplaAbonent.id, "SpecPoint3".Trim());
														else if (bplaData.PlacePoint == 4)
															trackingManager.CreateEvent(bplaAbonent.id, "SpecPoint4".Trim());
													}

	                                                // AreaStart and AreaStop fire when FCont changes
	                                                // against the last saved point, so the first saved
	                                                // point raises neither.
	                                                if (this.LastBplaData != null && !this.LastBplaData.FCont && bplaData.FCont)
														trackingManager.CreateEvent(bplaAbonent.id, "AreaStart".Trim());

													if (this.LastBplaData != null && this.LastBplaData.FCont && !bplaData.FCont)
														trackingManager.CreateEvent(bplaAbonent.id, "AreaStop".Trim());
												}
											}

											// сохраненим последнюю точку с учетом даты приема точки
											this.LastBplaData = bplaData;
										}
									}
								}
								catch (Exception ex)
								{
									this.log.Error(ex);
								}
							}

							// Each payload packet of sufficient length gets a reply, even when
							// parsing or saving failed. The reply is 0xAA followed by bytes 1–4
							// echoed from the received header.
							byte[] data1 = new byte[5];
							data1[0] = 0xAA;
							data1[1] = data[1];
							data1[2] = data[2];
							data1[3] = data[3];
							data1[4] = data[4];
							// The socket is null after Stop, so no reply is attempted then.
							if (this.clientForRecieve != null)
							{
								this.clientForRecieve.Send(data1, data1.Length, remoteEndPoint);
							}
						}
					}
					catch (ThreadAbortException)
					{
						// Rethrown so an abort from Stop ends the loop instead of being logged for
						// each packet.
						throw;
					}
					catch (Exception e)
					{
						// Any other error is logged and the loop re-checks the stop event; this
						// includes a Receive interrupted by Stop closing the socket.
						log.Error(e);
					}
				}
			}
			catch (ThreadAbortException)
			{
			}
			catch (Exception e)
			{
				this.log.Error(e);
			}
		}

		/// <summary>
		/// Отправляет БВС задание на полет.
		/// </summary>
		public void SendFlightPlan(IList<gpsPoint> pnts)
		{
			try
			{
				var dataParser = new BplaZalaDataParser();
				var nsuIpEndPoint = new IPEndPoint(this.NsuDevice.NsuAddress, this.NsuDevice.NsuPort);
				// The payload is 0x05, the point count and 8 bytes per point. It is just 05 00
				// when the list has fewer than 3 or more than 99 points.
				byte[] data = dataParser.NsuPathPack(pnts);
				// The header is 0x55 plus a 4-byte big-endian counter, and the payload follows it.
				byte[] allData = new byte[data.Length + 5];
				allData[0] = 0x55;
				this.sendedflightTaskCount++;
				var idFlight = this.sendedflightTaskCount;
				byte[] b = new byte[4];
				byte b1;
				byte b2;
				byte b3;
				byte b4;
				// Splits the counter into bytes by repeated division by 256; for example, 300
				// becomes 00 00 01 2C.
				int d1 = idFlight / 256;
				b4 = (byte)(idFlight - d1 * 256);
				int d2 = d1;
				d1 = d2 / 256;
				b3 = (byte)(d2 - d1 * 256);
				int d3 = d1;
				d1 = d3 / 256;
				b2 = (byte)(d3 - d1 * 256);
				b1 = (byte)d1;
				allData[1] = b1;
				allData[2] = b2;
				allData[3] = b3;
				allData[4] = b4;
				int l = pnts.Count * 8 + 2;
				d1 = l / 256;
				b4 = (byte)(l - d1 * 256);
				b1 = (byte)d1;
				Array.ConstrainedCopy(allData, 1, b, 0, 4);
				Array.ConstrainedCopy(data, 0, allData, 5, data.Length);
				// Uses the worker's socket, so the plan goes out only while the reader runs;
				// otherwise the exception is caught and logged below.
				this.clientForRecieve.Send(allData, allData.Length, nsuIpEndPoint);
			}
			catch (Exception e)
			{
				this.log.Error(e);
			}
		}

		/// <summary>
		/// Закрывает реадер и экономит место в системе.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Выполняет закрытие реадера и экономит место в системе.
		/// </summary>
		private void Dispose(bool disposing)
		{
			// The disposed flag makes a second call do nothing.
			if (!this.disposed)
			{
				// Stop runs first, waiting up to 100 ms before aborting, so the worker is done
				// with the events before they are closed.
				this.Stop(100);
				if (this.stopEvent != null)
				{
					this.stopEvent.Close();
					this.stopEvent = null;
				}

				if (this.updateEvent != null)
				{
					this.updateEvent.Close();
					this.updateEvent = null;
				}

				if (disposing && this.clientForRecieve != null)
				{
					this.clientForRecieve.Close();
				}

				this.clientForRecieve = null;
				this.disposed = true;
			}
		}
		/// <summary>
		/// Holds the last point that passed the interval check; it is used for the interval and
		/// FCont comparisons.
		/// </summary>
		public BplaData LastBplaData { get; private set; }
		public int PointsCount { get; private set; }
		public NsuDevice NsuDevice { get; private set; }
		#region Code to Execute Once

		/// <summary>
		/// Новое состояние опроса.
		/// </summary>
		private ManualResetEvent stopEvent = new ManualResetEvent(false);
		/// <summary>
		/// Wait handle at index 0 in the worker loop; setting it only ends the current wait early.
		/// </summary>
		private AutoResetEvent updateEvent = new AutoResetEvent(false);

		#endregion
	}


	/// <summary>
	/// Converts between NSU byte formats and the model: a telemetry payload becomes BplaData, and a
	/// point list becomes flight-plan bytes.
	/// </summary>
	internal class BplaZalaDataParser
	{
		private Logger log;
		public BplaZalaDataParser()
		{
			this.log = new Logger(this.GetType().Name);
		}

		/// <summary>
		/// Expects at least 19 bytes. A shorter array throws inside the try and yields null after
		/// logging.
		/// </summary>
		public BplaData Parse(byte[] d)
		{
			try
			{
				var newBplaData = new BplaData();
				if ((d[0] & 4) != 0x4)
				{
					// если нет флага актуальности, то выходим
					return null;
				}

				// Big-endian 32-bit values divided by 600000, the inverse of NsuPathPack's scale.
				// For example, bytes 01 FC 1E 20 give 33300000, which is 55.5.
				var llat2 = d[1] * 16777216 + d[2] * 65536 + d[3] * 256 + d[4];
				var llon2 = d[5] * 16777216 + d[6] * 65536 + d[7] * 256 + d[8];
				// Direction comes from bytes 9–10 and speed is byte 11 × 3.6, rounded. Altitude is
				// bytes 12–13 cast to short, so FF 9C gives -100. Bit 0x20 of byte 17 sets the
				// GPS-actual flag.
				newBplaData.Point = new gpsPoint()
				{
					id = cGuid.Guid(),
					nLat = llat2 / 600000.0,
					nLon = llon2 / 600000.0,
					dDate = DateTime.Now,
					lGpsAct = (d[17] & 0x20) == 0x20,
					nDirection = d[9] * 256 + d[10],
					nSpeed = Convert.ToInt32(d[11] * 3.6),
					nAlt = (short)(d[12] * 256 + d[13]),
				};
				newBplaData.NavigationData = this.CreateNaviData(newBplaData.Point);
				try
				{
					newBplaData.Point.dDate = DateTime.Now;
				}
				catch (Exception ex)
				{
					newBplaData.Point.lGpsAct = false;
					this.log.Error(ex);
				}

				// Bits 0x40 and 0x80 of byte 17 set FCont and FFirePoint, which the reader turns
				// into events.
				newBplaData.FCont = (d[17] & 0x40) == 0x40;
				newBplaData.FFirePoint = (d[17] & 0x80) == 0x80;

				// Later checks overwrite earlier ones, so the lowest set bit among 0x80–0x10 wins.
				// For example, 0xC0 gives 2 and 0x90 gives 4.
				newBplaData.PlacePoint = 0;
				if ((d[18] & 0x80) == 0x80)
				{
					newBplaData.PlacePoint = 1;
				}
				if ((d[18] & 0x40) == 0x40)
				{
					newBplaData.PlacePoint = 2;
				}
				if ((d[18] & 0x20) == 0x20)
				{
					newBplaData.PlacePoint = 3;
				}
				if ((d[18] & 0x10) == 0x10)
				{
					newBplaData.PlacePoint = 4;
				}

				return newBplaData;
			}
			catch (Exception ex)
			{
				this.log.Error(ex);
				return null;
			}
		}
		/// <summary>
		/// Метод подготавливает массив данных для отправки.
		/// </summary>
		/// <param name="p">Список точек, которыми задается полетное задание.</param>
		public byte[] NsuPathPack(IList<gpsPoint> p)
		{
			// Outside 3–99 points, only the 05 00 header is returned, so the plan carries zero
			// points.
			if (p.Count < 3 || p.Count > 99)
			{
				return new byte[2] { 0x05, 0x00 };
			}

			// Two header bytes, then 8 per point; for example, 3 points give 26 bytes.
			byte[] data = new byte[2 + p.Count * 8];
			data[0] = 0x05;
			data[1] = (byte)p.Count;

			for (int i = 0; i < p.Count; i++)
			{
				// Degrees become minutes × 10000. For example, 55.5 gives 55 × 60 × 10000 + 30 ×
				// 10000 = 33300000.
				double nlat = (double)p[i].nLat;
				bool latpos = nlat > 0;
				nlat = Math.Abs(nlat);
				int dd = (int)(nlat);
				float mm = (float)(nlat - dd);
				dd = dd * 60;
				mm = mm * 60;
				int lat = dd * 10000 + Convert.ToInt32(mm * 10000f);

				double nlon = (double)p[i].nLon;
				bool lonpos = nlon > 0;
				nlon = Math.Abs(nlon);
				int nlon_i = (int)(nlon);
				float lon_mm = (float)(nlon - nlon_i);

				int lon_dd = nlon_i * 60;
				lon_mm = lon_mm * 60;

				int lon = lon_dd * 10000 + Convert.ToInt32(lon_mm * 10000f);

				// The magnitude is written big-endian in 4 bytes; for example, 33300000 becomes 01
				// FC 1E 20.
				int temp = (int)(lat / 256);
				byte lat_low = (byte)(lat - temp * 256);
				byte lat_l2 = (byte)(temp - (temp / 256) * 256);
				temp = temp / 256;
				byte lat_l3 = (byte)(temp - (temp / 256) * 256);
				temp = temp / 256;
				byte lat_h = (byte)temp;

				// The sign is carried by bit 0x04 of the latitude high byte and bit 0x08 of the
				// longitude high byte. Because the test is > 0, a zero value also sets the bit.
				if (!latpos)
				{
					lat_h = (byte)(lat_h | 0x04);
				}

				data[8 * i + 2] = (byte)lat_h;
				data[8 * i + 3] = (byte)lat_l3;
				data[8 * i + 4] = (byte)lat_l2;
				data[8 * i + 5] = (byte)lat_low;

				temp = (int)(lon / 256);
				byte lon_low = (byte)(lon - temp * 256);
				byte lon_l2 = (byte)(temp - (temp / 256) * 256);
				temp = temp / 256;
				byte lon_l3 = (byte)(temp - (temp / 256) * 256);
				temp = temp / 256;
				byte lon_h = (byte)temp;

				if (!lonpos)
				{
					lon_h = (byte)(lon_h | 0x08);
				}

				data[8 * i + 6] = (byte)lon_h;
				data[8 * i + 7] = (byte)lon_l3;
				data[8 * i + 8] = (byte)lon_l2;
				data[8 * i + 9] = (byte)lon_low;
			}

			return data;
		}

		/// <summary>
		/// Wraps the point as RMC and GGA records tagged as an Nsu source. Null fields become 0,
		/// and a missing GPS-actual flag counts as unverified.
		/// </summary>
		private NavigationData CreateNaviData(gpsPoint pnt)
		{
			var navigationData = new NavigationData()
			{
				CurrentGpsDevice = new GpsDeviceConfigure()
				{
					Type = GpsSourceType.Nsu
				}
			};

			// RMC speed is the point speed divided by 1.852; for example, 90 gives about 48.6.
			navigationData.RmcData = new RMC()
            {
                Course = (double)(pnt.nDirection ?? 0),
                Position = new Coordinate()
                {
                    Latitude = pnt.nLat ?? 0,
                    Longitude = pnt.nLon ?? 0
                },
                Speed = (double)(pnt.nSpeed ?? 0) / 1.852,
                Status = pnt.lGpsAct ?? false ? StatusEnum.Verified : StatusEnum.NotVerified,
                TimeOfFix = pnt.dDate,
			};

			navigationData.GgaData = new GGA()
                                         {
                                             Altitude = pnt.nAlt ?? 0,
                                             FixQuality = pnt.lGpsAct ?? false ? FixQualityEnum.GPSFix : FixQualityEnum.NoFix,
                                             Position = new Coordinate()
                                                            {
                                                                Latitude = pnt.nLat ?? 0,
                                                                Longitude = pnt.nLon ?? 0
                                                            },
                                             TimeOfFix = pnt.dDate,
                                         };

			return navigationData;
		}
	}
}
