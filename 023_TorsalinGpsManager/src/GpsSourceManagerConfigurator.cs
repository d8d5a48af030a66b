using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using Data.Gis.Model.Gps;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Configuration;
using System.Linq;
using System.Web;

namespace Torsalin.Gps.Manager
{
  /// <summary>
  /// Класс для конфигурирования сервиса GpsSourceManagerService на основании данных оставленных в xml.
  /// </summary>
  internal class GpsSourceManagerConfigurator : IExtraServiceConfigurator
  {
    /// <summary>
    /// Конфигурация дополнительных параметров
    /// </summary>
    /// <param name="target">Конфигурируемый сервис</param>
    /// <param name="data">Параметры в xml поставщика данных</param>
    public void ConfigureExtraConfig(object target, XmlElement data)
    {
      var configurable = target as GpsSourceManagerService;
      if (configurable != null)
      {
        configurable.Configuration = data;
      }
    }

    /// <summary>
    /// Парсинг конфигурации
    /// </summary>
    /// <param name="configuration">Конфигурация в xml</param>
    /// <returns>Лист устройств</returns>
    public IList<GpsDevice> ParseConfiguration(XmlElement configuration)
    {
      try
      {
        IList<GpsDevice> parserConfigurations = new List<GpsDevice>();
        if (configuration != null)
        {
          // The device list is stored either as a devices child element or HTML-encoded inside the
          // element; the encoded form is decoded before it is parsed as XML.
          string result = configuration["devices"] != null ? configuration["devices"].OuterXml : HttpUtility.HtmlDecode(configuration.InnerXml);
          var root = XDocument.Parse(result).Element("devices");
          if (root != null)
          {
            var devices = root.Elements("device");
            foreach (var el in devices)
            {
              // One GpsDevice per device element; devices are created here but not configured or
              // started.
              var device = new GpsDevice(new GpsDeviceConfigure(el));
              parserConfigurations.Add(device);
            }
          }
        }
        return parserConfigurations;
      }
      catch (System.Threading.ThreadAbortException)
      {
        // Thread aborts and domain exceptions are rethrown without being logged; all other
        // exceptions are logged and then rethrown.
        throw; 
      }
      catch (TorsalinException)
      {
        throw; 
      }
      catch (Exception e)
      {
        RC.Get<Interfaces.Logging.ILog>().Error("GpsSourceManagerConfigurator :: " + (e==null?null:e.ToString()));
        throw;
      }
    }

    /// <summary>
    /// Сохранение настроек
    /// </summary>
    /// <param name="target">Конфигурируемый сервис</param>
    /// <param name="data">Параметры в Xml</param>
    public void SaveExtraConfig(object target, XmlElement data)
    {
      var configurable = target as GpsSourceManagerService;
      if (configurable != null && configurable.GpsSourceManager.GpsDevices != null)
      {
        // Existing device entries are cleared and rewritten from the current devices; a missing
        // devices node is created first.
        var devicesNode = data.SelectSingleNode("devices");
        if (devicesNode == null)
        {
          devicesNode = data.AppendChild(data.OwnerDocument.CreateElement("devices"));
        }
        devicesNode.RemoveAll();
        if (configurable.GpsSourceManager.GpsDevices.Count > 0)
        {
          var reservedDeviceConfigures = configurable.GpsSourceManager.GpsDevices.Select(x => x.DeviceConfigure.GetXml()).ToList();
          foreach (var reservedDeviceElement in reservedDeviceConfigures)
          {
            XmlElement xmlParserSettings = null;
            using (var xr = reservedDeviceElement.CreateReader())
            {
              // ReadNode imports each LINQ to XML element into the target XmlDocument so it can be
              // appended.
              xmlParserSettings = data.OwnerDocument.ReadNode(xr) as XmlElement;
            }
            devicesNode.AppendChild(xmlParserSettings);
          }
        }
      }
    }
  }
}
