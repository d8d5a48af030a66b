using Torsalin.MetaData.Configuration;

namespace Torsalin.MetaData.Interfaces
{
    /// <summary>
    /// Действие исполнителя
    /// </summary>
    public interface IClientMethod
    {
        /// <summary>
        /// Наименование
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Отображение в интерфейсе
        /// </summary>
        string Caption { get; set; }

        /// <summary>
        /// Иконка
        /// </summary>
        string Icon { get; set; }

        /// <summary>
        /// Тип
        /// </summary>
        string Type { get; set; }

        /// <summary>
        /// Объект реализации процедуры
        /// </summary>
        string Service { get; set; }

        /// <summary>
        /// Процедура, реализующая команду
        /// </summary>
        string Method { get; set; }

        /// <summary>
        /// Массив параметrов, привязанных к методу
        /// </summary>
        string ExtraData { get; set; }

        /// <summary>
        /// Количество элементов, к которым применяется команда
        /// </summary>
        ItemsCountEnum ItemsCount { get; set; }
    }
}
