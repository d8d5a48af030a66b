using static Data.Gis.Model.Utility.XmlUtility;

namespace Data.Gis.Model.Style{
    /// <summary>
    /// Для сохранения стилей объекта на сервере
    /// </summary>
    public sealed class StyleSaver{
        /// <summary>
        /// Идентификатор объекта
        /// </summary>
        public string ObjectId { get; set; }

        /// <summary>
        /// Название набора стилей
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Стиль
        /// </summary>
        public object Style { get; set; }


        /// <summary>
        /// Тип контроллера с объектом
        /// </summary>
        public string MapControllerType { get; set; }

        /// <summary>
        /// Метод который удобно выполнять, переданным ему значением будет xml этого класса
        /// </summary>
        /// <param name="xml">Xml</param>
        /// <returns></returns>
        public static StyleSaver StyleSaverCreator(string xml){
            // Builds an instance back from the XML made by GetXml.
            return xml.XmlStr2Obj<StyleSaver>();
        }

        /// <summary>
        /// Получить XML стилей
        /// </summary>
        /// <returns></returns>
        public string GetXml(){
            // A StyleSet is replaced by its own XML string before the outer object is serialized.
            // This changes Style for good, so later calls see a string. A null Style throws here.
            if(Style.GetType()==typeof(StyleSet))
                Style = Style.Obj2XmlStr();
            return this.Obj2XmlStr();
        }
    }
}
