using System.Collections.Generic;

using System.Runtime.Serialization;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.MetaData.Configuration.Part
{
    /// <summary>
    /// Serializable layout node for a screen section; its children sit in Items, which can hold
    /// nested sections, stacks or any other IConfiguration.
    /// </summary>
    [DataContract]
    public class SectionDefinition 
        : IConfiguration
    {
        /// <summary>
        /// Text fields start as empty strings, so an instance made with the default constructor
        /// returns "" rather than null until a value is assigned.
        /// </summary>
        string nameF = "";
        string captionF = "";
        string descriptionF = "";

        bool expandableF = false;
        bool expandedF = false;
        bool slimF = false;

        StyleDefinition styleF;
        /// <summary>
        /// Items stays null until deserialization fills it, because the setter is private and
        /// nothing in the shown code creates the list.
        /// </summary>
        List<IConfiguration> itemsF = null;                

        /// <summary>
        /// Конструктор по умолчанию
        /// - нужен для сериализации
        /// </summary>
        public SectionDefinition() { }

        /// <summary>
        /// Название
        /// </summary>
        [DataMember()]
        public string Name
        {
            get { return nameF; }
            set { nameF = value; }
        }

        /// <summary>
        /// Заголовок
        /// </summary>
        [DataMember()]
        public string Caption
        {
            get { return captionF; }
            set { captionF = value; }
        }

        /// <summary>
        /// Описание
        /// </summary>
        [DataMember()]
        public string Description
        {
            get { return descriptionF; }
            set { descriptionF = value; }
        }

        /// <summary>
        /// Признак используемости наследником IExpandable
        /// </summary>
        [DataMember()]
        public bool Expandable
        {
            get { return expandableF; }
            set { expandableF = value; }
        }

        /// <summary>
        /// Признак раскрытости наследником IExpandable
        /// </summary>
        [DataMember()]
        public bool Expanded
        {
            get { return expandedF; }
            set { expandedF = value; }
        }

        /// <summary>
        /// Признак "худобы", т.е. минимальной ширины без пояснений и иконок
        /// </summary>
        [DataMember()]
        public bool Slim
        {
            get { return slimF; }
            set { slimF = value; }
        }

        /// <summary>
        /// Стиль
        /// </summary>
        [DataMember()]
        public StyleDefinition Style
        {
            // Style has no default and stays null unless it is set or deserialized.
            get { return styleF; }
            set { styleF = value; }
        }

        /// <summary>
        /// Элементы
        /// </summary>
        [DataMember()]
        public List<IConfiguration> Items
        {
            get { return itemsF; }
            // The private setter still lets the DataContract serializer assign the list, while
            // other callers can only change the contents.
            private set { itemsF = value; }
        }

        /// <summary>
        /// Получение дочерних элементов для сохранения ссылок в сериализованном объекте
        /// </summary>
        /// <returns>Дочерние элементы</returns>
        public IEnumerable<IConfiguration> GetChildElements()
        {
            // Returns the live Items list and not a copy; it is null when no items were
            // deserialized, so callers must check for null before enumerating.
            return Items;
        }
    }
}
