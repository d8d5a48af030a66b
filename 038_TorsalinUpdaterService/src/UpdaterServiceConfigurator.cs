/*
 * Moves the service's extra XML configuration between the server configuration and UpdaterService.
 * On load the element becomes the service's Configuration; on save its inner XML is written back
 * into the given element. Both methods ignore targets of any other type.
 */
using System.Xml;
using Torsalin.Server.Configuration;

namespace Torsalin.Updater.Service
{
    /// <summary>
    /// Конфигуратор для контроллера обновления систем
    /// </summary>
    public class UpdaterServiceConfigurator : IExtraServiceConfigurator
    {
        /// <summary>
        /// Для того чтобы потом сохранить в конфиге переносим все сюда
        /// </summary>
        public void ConfigureExtraConfig(object target, XmlElement data)
        {
            if (target is UpdaterService)
            {
                ((UpdaterService)target).Configuration = data;
            }
        }

        /// <summary>
        /// Сохраняем в конфиг
        /// </summary>
        public void SaveExtraConfig(object target, XmlElement data)
        {
            if (target is UpdaterService)
            {
                var conf = ((UpdaterService) target).Configuration;
                if (conf != null)
                {
                    // A service with no Configuration leaves the given element unchanged.
                    data.InnerXml = conf.InnerXml;
                }
            }
        }
    }
}
