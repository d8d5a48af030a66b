using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Torsalin.Common.Serialization;
using System;
using System.Globalization;

namespace Torsalin.VlcPlayer
{
    /// <summary>
    /// Класс для сохранения пользовательских настроек VlcManager
    /// </summary>
    public class VlcManagerSettings
    {
        /// <summary>
        /// Настройки трансляции
        /// </summary>
        public TranslationSettings TranslationSettings { get; set; }

        /// <summary>
        /// Последний путь при открытии файла
        /// </summary>
        public string LastPath { get; set; }
        /// <summary>
        /// Последний путь/url при открытии ссылки/потока/трансляции
        /// </summary>
        public string LastLocation { get; set; }
        /// <summary>
        /// Последние введенные urls. 
        /// </summary>
        public ObservableCollection<string> LastUrls { get; set; }

        public bool Topmost { get; set; }

        public VlcManagerSettings()
        {
            LastUrls = new ObservableCollection<string>();
            TranslationSettings = new TranslationSettings();
        }

        /// <summary>
        /// Сохранить данные для повторной инициализации после перезапуска приложения
        /// </summary>
        /// <returns>Сохраненные данные</returns>
        public string Save()
        {
            // The whole object graph, including translation settings and recent URLs, goes into a
            // single XML string for the application settings.
            return Obj2XmlStr(this);
        }

        private string Obj2XmlStr(object obj)
        {
            string xml = string.Empty;
            if (obj == null)
            {
                return xml;
            }

            XmlSerializer serializer = new XmlSerializer(obj.GetType());
            StringBuilder sb = new StringBuilder();
            using (StringWriter writer = new StringWriter(sb, CultureInfo.InvariantCulture))
            {
                // An empty namespace list keeps the default xsi and xsd declarations out of the
                // stored XML.
                serializer.Serialize(writer, obj, new XmlSerializerNamespaces(new XmlQualifiedName[] { new XmlQualifiedName(string.Empty) }));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Преобразовать строку в объект
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static T XmlStr2Obj<T>(string xml)
        {
            if (xml == null)
            {
                return default(T);
            }
            if (xml == string.Empty)
            {
                // The default value of the setting is an empty string, so on the first run this
                // branch supplies the defaults.
                return (T)Activator.CreateInstance(typeof(T));
            }

            T obj;

            using (StringReader reader = new StringReader(xml))
            {
                // A cached serializer is used for reading, which avoids building a new
                // XmlSerializer on every load.
                obj = (T)SerializerCache.GetSerializer(typeof(T)).Deserialize(reader);
            }

            return obj;
        }
    }
}
