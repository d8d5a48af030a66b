/*
 * Moves the service's XML configuration between the server configuration and BplaService.
 * ConfigureExtraConfig stores the raw element on the service, and ParseConfiguration turns its
 * nsudevices/nsudevice children into NsuDevice objects. SaveExtraConfig writes the manager's
 * current devices back into the element. BplaService.StartService parses its Configuration
 * property, so ConfigureExtraConfig has to run first; otherwise the parse gets null and yields an
 * empty device list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.Server;
using Torsalin.Server.Configuration;
using System.Xml;
using Torsalin.ReferenceCollector;
using Data.Gis.Model.Gps;
using System.Xml.Linq;
using Torsalin.Common.Logging;
using System.Threading;
using Torsalin.Interfaces.Logging;
using Torsalin.Exceptions;

namespace Priravo.Bkpo.Tracking.Bpla
{
    /// <summary>
    /// Объект описывающий конфигурацию передачи Zala датчика
    /// </summary>
    public class BplaServiceConfigurator : IExtraServiceConfigurator
    {


        /// <summary>
        /// Передача загруженной конфигурации в объект BplaService
        /// </summary>
        /// <param name="target"></param>
        /// <param name="data"></param>
        public void ConfigureExtraConfig(object target, XmlElement data)
        {
            // A target that is not a BplaService is ignored without any error.
            var service = target as BplaService;
            if (service != null)
            {
                service.Configuration = data;
            }
        }

        /// <summary>
        /// Парсинг конфигурации
        /// </summary>
        /// <param name="configuration">Строка конфигурация</param>
        /// <returns></returns>
        public IList<NsuDevice> ParseConfiguration(XmlElement configuration)
        {
            try
            {
                IList<NsuDevice> ret = new List<NsuDevice>();
                if (configuration != null)
                {
                    // InnerXml is parsed, so nsudevices must be a child of the configuration
                    // element, not the element itself. XDocument.Parse needs that inner XML to
                    // have a single root, so more than one top-level child throws an exception,
                    // which is logged and rethrown below.
                    XElement nsudevices = XDocument.Parse(configuration.InnerXml).Element("nsudevices");
                    if (nsudevices != null)
                    {
                        foreach (var dev in nsudevices.Elements("nsudevice"))
                        {
                            NsuDevice newDev = new NsuDevice(dev);
                            ret.Add(newDev);

                        }
                    }
                }
                // A null configuration or a missing nsudevices element gives an empty list rather
                // than an error.
                return ret;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (TorsalinException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Only unexpected failures are logged here; ThreadAbortException and
                // TorsalinException pass through unlogged, and every exception still reaches the
                // caller.
                RC.Get<ILog>().Error("BplaServiceConfigurator :: " + ex, true);
                throw;
            }
        }


        /// <summary>
        /// Сохранение конфигурации
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="data">The data.</param>
        public void SaveExtraConfig(object target, XmlElement data)
        {
            var service = target as BplaService;
            // When there is no manager or it has no devices, data is left untouched, so an empty
            // device list never erases the stored devices.
            if (service != null && service.BplaManager != null && service.BplaManager.NsuDevices != null && service.BplaManager.NsuDevices.Count > 0)
            {
                // RemoveAll clears both the children and the attributes of the existing nsudevices
                // node, which must already exist under data.
                data.SelectSingleNode("nsudevices").RemoveAll();
                foreach (var xdev in service.BplaManager.NsuDevices.Select(x => x.GetXml(false)).ToList())
                {
                    XmlElement xmlSensor = null;
                    using (var xmlReader = xdev.CreateReader())
                    {
                        // ReadNode builds each device element inside data's own XmlDocument,
                        // because an XmlNode can only be appended to the document that owns it.
                        xmlSensor = data.OwnerDocument.ReadNode(xmlReader) as XmlElement;
                    }
                    data.SelectSingleNode("nsudevices").AppendChild(xmlSensor);
                }
            }
        }
    }
}
