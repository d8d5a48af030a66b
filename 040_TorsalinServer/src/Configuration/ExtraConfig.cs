/*
 * Holds one extra configuration entry: a name, the assembly and class of its parser, its XML data,
 * a string form of that data and the parser instance. The parser and XML fields are excluded from
 * binary serialization, so after a round trip only the name, the parser names and DataString
 * remain.
 */
using System;
using System.Collections.Generic;
using System.Xml;


namespace Torsalin.Server.Configuration
{
    /// <summary>
    /// Класс, реализующий "кэширование" загружаемых из файла наладки данных
    /// Передается каждому парсеру
    /// Количество объектов ExtraConfig = Количество объектов IExtraServiceConfigurator
    /// Объекты IExtraServiceConfigurator - в Dictionary AbstractConfig.ExtraConfigParsers
    /// </summary>
	[Serializable]
    public class ExtraConfig
    {

        /// <summary>
        /// DataString and Parser stay null here and must be set separately.
        /// </summary>
        public ExtraConfig(string name, string parserAssemblyName, string parserClassName, XmlElement data)
        {
            this.name = name;
            this.parserAssemblyName = parserAssemblyName;
            this.parserClassName = parserClassName;
            this.data = data;
        }

        public ExtraConfig(ExtraConfig arg)
        {
            // ImportNode with deep set to true copies the element and its whole subtree into a new
            // document, so the copy shares no nodes with arg. Parser is not copied and stays null.
            XmlDocument doc = new XmlDocument();
            name = arg.name;
            parserAssemblyName = arg.parserAssemblyName;
            parserClassName = arg.parserClassName;
            if (arg.data != null)
                data = (XmlElement)doc.ImportNode(arg.data, true);
            this.dataString = arg.dataString;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string ParserClassName
        {
            get { return parserClassName; }
            set { parserClassName = value; }
        }

        public string ParserAssemblyName
        {
            get { return parserAssemblyName; }
            set { parserAssemblyName = value; }
        }

        /// <summary>
        /// Dropped during binary serialization, so the XML content crosses it only through
        /// DataString.
        /// </summary>
        [NonSerialized]
        //XmlElement - из System.Xml.XmlElement
        private XmlElement data;

        public XmlElement Data
        {
            get { return data; }
            set { data = value; }
        }

        private string dataString;
        public string DataString
        {
            get { return dataString; }
            set { dataString = value; }
        }

        /// <summary>
        /// Also dropped during serialization: a deserialized entry has a null Parser until one is
        /// assigned again.
        /// </summary>
        [NonSerialized]
        private IExtraConfigurator parser;

        public IExtraConfigurator Parser
        {
            get { return parser; }
            set { parser = value; }
        }
		private string name;
		private string parserAssemblyName;
		private string parserClassName;
    }
}
