using System.Collections.Generic;

namespace Torsalin.MetaData.Interfaces
{

    /// <summary>
    /// Интерфейс описания визуализации, представления значений свойства, описанного в DOD
    /// </summary>
    /// <remark>
    /// Каждый визуализатор имеет уникальное имя, получаемое свойством Name.
    /// Вызов метода Clone возвращает клон визуалайзера. 
    /// Набор правил, определяемых интерфейсом IRule, сгруппированные в список Rules, 
    /// отвечают за корреткное представление значения в интерфейсе пользователя
    /// </remark>
    public interface IVisualizer
    {
        /// <summary>
        /// Имя элемента меню редактирования (визуализатора)
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Данные, используемые при заполнении списка при отображении
        /// </summary>
        IDataDefinition DefaultRule { get; set; }

        /// <summary>
        /// список правил визуализации
        /// </summary>
        List<IRule> Rules { get; }

        /// <summary>
        /// Отображаемый элемент
        /// </summary>
        string DisplayMember { get; set; }

        /// <summary>
        /// Клонировать объект
        /// </summary>
        /// <returns>клон объекта</returns>
        IVisualizer Clone();
    }
}
