using System;
using System.Collections.Generic;
using System.Linq;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.Gps;
using Data.Gis.Model.Utility;
using Data.Galretia.Model.Old;
using Torsalin.Common.Logging;
using System.Xml.Linq;
using Torsalin.Common.Management;
using Torsalin.ReferenceCollector;
using Data.Gis.Services.Converters;
using Torsalin.Exceptions;

namespace Priravo.Bkpo.Tracking.Bpla
{
    /// <summary>
    /// Класс для хранения информации об устройствах NSU (Наземный сервер управления)
    /// </summary>
    [Manageable]
    public class BplaManager : IDisposable
    {
        #region Variables
        /// <summary>
        /// Объект логирования
        /// </summary>
        private Logger log;
        /// <summary>
        /// Список объектов udp считывателей данных от аппаратуры наземного сервера управления
        /// </summary>
        private IList<NsuZalaUdpReader> updDataReaders;

        /// <summary>
        /// Список Абонентов БПЛА
        /// </summary>
        private IList<C_Abonent> bplaAbonents;

        /// <summary>
        /// Список устройств приема информации по bpla
        /// </summary>
        public IList<NsuDevice> NsuDevices { get; private set; }

        #endregion

        #region Constructors
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="bplaDevices"></param>
        public BplaManager(IList<NsuDevice> bplaDevices)
        {
            // Resolves each drone's abonent once at start; BplaVip must be an integer string, or
            // int.Parse throws and construction fails.
            log = new Logger(GetType().Name);
            NsuDevices = bplaDevices;
            updDataReaders = new List<NsuZalaUdpReader>();
            bplaAbonents = new List<C_Abonent>();
            foreach (var dev in NsuDevices)
            {
                foreach (var bpla in dev.BplaDevices)
                {
                    var abonent = RC.Get<TrackingHelper>().GetAbonent(int.Parse(bpla.BplaVip));
                    // Unknown abonents are only logged, so GetBplaAbonents can hold fewer entries
                    // than there are configured drones.
                    if (abonent == null)
                        log.Error(string.Format("Абонента '{0}' в БД не существует.", bpla.BplaVip));
                    else
                        bplaAbonents.Add(abonent);
                }
            }

        }

        #endregion
        #region Methods

        /// <summary>
        /// Обновляет или добавляет информацию о новом устройстве приема информации от бпла
        /// </summary>
        /// <param name="xElem"></param>
        public void UpdateBplaDevices(string xElem)
        {
            try
            {
                // Devices are matched through NsuDevice.Equals, so an existing device is replaced,
                // and its reader restarted, rather than added twice.
                NsuDevice newDev = new NsuDevice(XElement.Parse(xElem));
                var devSearch = NsuDevices.FirstOrDefault(x => x.Equals(newDev));
                if (devSearch != null)
                {
                    NsuZalaUdpReader r = updDataReaders.FirstOrDefault(x => x.NsuDevice.Id == devSearch.Id);
                    if (r != null)
                    {
                        // The old reader is stopped before the new one starts, because both would
                        // bind to the same UDP socket.
                        r.Stop(100);
                        updDataReaders.Remove(r);
                    }
                    NsuDevices.Remove(devSearch);
                    //Даем время на освобождения сокета
                    System.Threading.Thread.Sleep(1000);
                }
                NsuDevices.Add(newDev);
                var reader = new NsuZalaUdpReader(newDev, RC.Get<TrackingManager>(), this);
                updDataReaders.Add(reader);
                reader.Start();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Возвращает XML процессов текущих Bpla CMD
        /// </summary>
        /// <returns></returns>
        public string GetBplaDevices()
        {
            var ret = new XElement("nsudevices");
            foreach (var dev in NsuDevices)
            {
                ret.Add(dev.GetXml(true));
            }
            return ret.ToString();
        }
       
        /// <summary>
        /// Запуск считывания информации
        /// </summary>
        [Manageable]
        public void StartAll()
        {
            try
            {
                // Starting is refused while any reader exists, so StopAll must come first, or a
                // second call would open duplicate sockets.
                if (updDataReaders.Count == 0)
                {
                    foreach (var devItm in NsuDevices)
                    {
                        var reader = new NsuZalaUdpReader(devItm, RC.Get<TrackingManager>(), this);
                        updDataReaders.Add(reader);
                        reader.Start();
                    }
                }
                else
                {
                    var message = "Прием данных от БПЛА уже запущен.";
                    log.Error(message);
                    throw new TorsalinException(message);
                }
            }
            catch (TorsalinException)
            {
                throw;
            }
            catch (Exception ex)
            {
                log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Остановка считывания информации
        /// </summary>
        [Manageable]
        public void StopAll()
        {
            try
            {
                // Errors while stopping are only logged; if one Stop throws, Clear is skipped and
                // the later readers keep running.
                foreach (NsuZalaUdpReader item in updDataReaders)
                {
                    item.Stop(100);
                }
                updDataReaders.Clear();
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }
        }

        /// <summary>
        /// отправка полетного задания на аппарат БПЛА
        /// </summary>
        /// <param name="flightTask"></param>
        [Manageable]
        public void SendFlightTask(string flightTask)
        {
            try
            {
                // The flight plan goes only to the first reader; with no running reader it is
                // silently dropped.
                var reader = updDataReaders.FirstOrDefault();
                if (reader != null)
                {
                    var points = ZalaFlightPlanConverter.ConvertToPoints(flightTask).ToList();
                    // Only latitude and longitude pass on to the drone; other point fields stay at
                    // their defaults.
                    reader.SendFlightPlan(points.Select(x => new gpsPoint() { nLat = x.Latitude, nLon = x.Longitude }).ToList());
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Возвращает список Abonent'ов для BPLA
        /// </summary>
        /// <returns></returns>
        public IList<C_Abonent> GetBplaAbonents()
        {
            return bplaAbonents;
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Флаг происходит ли выполнение в методе Dispose
        /// </summary>
        private bool _disposed = false;

        /// <summary>
        /// Освобождение объекта
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Метод освобождения памяти
        /// </summary>
        /// <param name="disposing">TRUE - освобождаем ресурсы (вызов из метода Dispose).
        /// FALSE (вызов из деструктора)</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Stopping the readers on dispose frees their UDP sockets.
                    StopAll();
                    if (log != null)
                        log.Dispose();
                }
                log = null;
                _disposed = true;
            }
        }

        #endregion
    }
}
