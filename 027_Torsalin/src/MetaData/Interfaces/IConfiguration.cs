using System.Collections.Generic;

namespace Torsalin.MetaData.Interfaces
{
    /// <summary>
    /// Базовый интерфейс для всех сущностей конфигурирования
    /// </summary>
    public interface IConfiguration
    {
        /// <summary>
        /// Уникальное имя сущности в пределах всех конфигурационных сущностей выбранного root
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Метод возвращает список своих сущностей (например поля, группы полей, исполнители и т.д.)
        /// </summary>
        /// <returns></returns>
        IEnumerable<IConfiguration> GetChildElements();
    }

    /// <summary>
    /// Интерфейс для сущностей конфигураций, поддерживающих наследование
    /// </summary>
    public interface IConfigurationWithInheritance : IConfiguration
    {
        /// <summary>
        /// Имя наследуемого элемента конфигурации или пустая строка
        /// </summary>
        string Inherits { get; }
    }
}
