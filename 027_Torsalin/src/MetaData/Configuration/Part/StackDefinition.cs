using System.Collections.Generic;
using System.Runtime.Serialization;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.MetaData.Configuration.Part
{
    /// <summary>
    /// Serializable layout node that places its children in one direction, given by Orientation.
    /// </summary>
    [DataContract]
    public class StackDefinition 
        : IConfiguration
    {
        string nameF = "";
        /// <summary>
        /// Vertical is the default when Orientation is neither set nor deserialized.
        /// </summary>
        StackOrientation orientationF = StackOrientation.Vertical;

        /// <summary>
        /// Null until deserialization assigns it; only the serializer or this class can replace the
        /// list.
        /// </summary>
        List<IConfiguration> itemsF = null;                

        /// <summary>
        /// Конструктор по умолчанию
        /// - нужен для сериализации
        /// </summary>
        public StackDefinition() { }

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
        /// Ориентация
        /// </summary>
        [DataMember()]
        public StackOrientation Orientation
        {
            get { return orientationF; }
            set { orientationF = value; }
        }

        /// <summary>
        /// Элементы
        /// </summary>
        [DataMember()]
        public List<IConfiguration> Items
        {
            get { return itemsF; }
            private set { itemsF = value; }
        }

        /// <summary>
        /// Получение дочерних элементов для сохранения ссылок в сериализованном объекте
        /// </summary>
        /// <returns>Дочерние элементы</returns>
        public IEnumerable<IConfiguration> GetChildElements()
        {
            // Returns the live list, which may be null.
            return Items;
        }
    }
}
