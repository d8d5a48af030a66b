using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Configuration.UI;
using System.Collections.Generic;

namespace Torsalin.MetaData.Interfaces
{
    /// <summary>
    /// Менеджер хранилища необходимых для функционирования системы конфигураций
    /// </summary>
    public interface IGenUIConfigurationManager
    {
        /// <summary>
        /// Возвращает определение объекта, предприятия или атрибута
        /// </summary>
        /// <param name="name">имя объекта, предприятия или атрибута</param>
        /// <returns></returns>
        ObjectDefinition GetDOD(string name);

        /// <summary>
        /// Возвращает определение интерфейса объекта, предприятия или атрибута
        /// </summary>
        /// <param name="name">имя объекта, предприятия или атрибута</param>
        /// <returns></returns>
        ViewDefinition GetDODView(string name);

        /// <summary>
        /// Возвращает конфигурационную информацию
        /// </summary>
        /// <param name="consumer">тип потребителя информации (карточка, редактор, компоновка и т.д.)</param>
        /// <param name="dodName">имя объекта, предприятия или атрибута</param>
        /// <param name="configurationName">имя конфигурации</param>
        /// <returns></returns>
        IConfiguration GetConfiguration(ConfigurationConsumerType consumer, string dodName, string configurationName);

        /// <summary>
        /// Возвращает все определения объектов, предприятия или атрибутов
        /// </summary>
        /// <returns></returns>
        List<string> GetDODs();
    }
}
