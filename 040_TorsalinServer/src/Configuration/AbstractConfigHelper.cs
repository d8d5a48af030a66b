/*
 * Converts a service configuration between its XML form and an AbstractConfig object, and builds a
 * configured service instance from that object. XmlToConfig walks the root's child elements,
 * matching names case-insensitively against AbstractConstants, and hands each parser element to
 * the config to load its extra parsers. ConfigToXml writes the main values, the endpoints and an
 * extra-config element into an existing document. CreateInctance activates ServiceType and passes
 * the result to Configure. Configure copies the plain AbstractConfig properties onto the target,
 * then runs each registered extra parser on it.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Xml;
using System.Reflection;
using System.Configuration;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Remoting;
using NLog;
using Torsalin.Server.Encryption;

namespace Torsalin.Server.Configuration
{
    /// <summary>
    /// Only a static helper: the private constructor keeps it from being instantiated, so every
    /// member is called through the type.
    /// </summary>
    public class AbstractConfigHelper
    {
        //закрытый конструктор - класс не предназначен для создания экземпляров
        private AbstractConfigHelper(){
        }

        /// <summary>
        /// Создает класс-конфигурацию сервиса из xml-описания (при загрузке конфигурации)
        /// </summary>
        /// <returns>Конфигурация сервиса</returns>
        public static AbstractConfig XmlToConfig(XmlElement xmlConfigRoot)
        {
            // ExtraConfigParsers starts as an empty dictionary, so ConfigToXml and Configure can
            // loop over it even when the XML has no extra-config element.
            AbstractConfig Config = new AbstractConfig();
            Config.ExtraConfigParsers = new SerializableDictionary<string, IExtraConfigurator>();

            try
            {
                //извлекаем основную конфигурацию
                foreach (XmlNode node in xmlConfigRoot.ChildNodes)
                {
                    // Each child element is tested against every known name in turn. ToLower on
                    // both sides makes element names case-insensitive, so "ServiceName" and
                    // "servicename" both match.
                    if (node.Name.ToLower() == AbstractConstants.ServiceNameString.ToLower())
                        Config.ServiceName = node.InnerText;
                    if (node.Name.ToLower() == AbstractConstants.ModeString.ToLower())
                        Config.Mode = (HostMode)Enum.Parse(typeof(HostMode), node.InnerText, true);
                    if (node.Name.ToLower() == AbstractConstants.ImplTypeString.ToLower())
                        Config.ServiceTypeString = node.InnerText;
                    if (node.Name.ToLower() == AbstractConstants.DescriptionString.ToLower())
                        Config.Description = node.InnerText;
                    if (node.Name.ToLower() == AbstractConstants.EndpointsString.ToLower())
                        Config.EndPoints = new SerializableDictionary<string, EndPointConfig>();
                        foreach (XmlNode endpointnode in node.ChildNodes)
                            if (endpointnode.Name.ToLower() == AbstractConstants.EndpointString.ToLower()){
                                EndPointConfig ec = new EndPointConfig();
                                foreach (XmlNode endpointparamnode in endpointnode.ChildNodes)
                                    if (endpointparamnode.Name.ToLower() == AbstractConstants.EndpointName.ToLower())
                                        ec.EndPointName = endpointparamnode.InnerText;
                                    else if (endpointparamnode.Name.ToLower() == AbstractConstants.EndPointAddressString.ToLower())
                                        ec.EndPointAddress  = endpointparamnode.InnerText;
                                    else if (endpointparamnode.Name.ToLower() == AbstractConstants.EndpointBindingTypeString.ToLower())
                                        ec.EndpointBindingType = endpointparamnode.InnerText;
                                    else if (endpointparamnode.Name.ToLower() == AbstractConstants.EndpointContractTypeString.ToLower())
                                        ec.EndpointContractType = endpointparamnode.InnerText;
                                // Endpoints are keyed by their name element. A duplicate name
                                // makes Add throw, so the whole load returns null.
                                Config.EndPoints.Add(ec.EndPointName, ec);
                            }
                    if (node.Name.ToLower() == AbstractConstants.ExtraConfigString.ToLower())
                        foreach (XmlNode extranode in node.ChildNodes)
                            if (extranode.Name.ToLower() == AbstractConstants.ExtraConfigParserObjectString.ToLower())
                            {
                                // Each parser-object child element is passed whole to the config,
                                // which builds its extra parsers from it.
                                Config.LoadExtraConfigParsers(extranode);
                            }
                }

            }
            catch (Exception e)
            {
                // Any exception while reading drops the partly filled config. Callers must check
                // for null instead of catching.
                return null;
            }

            return Config;
        }

        /// <summary>
        /// Создает xml-описание из класса - конфигурации сервиса (при сохранении конфигурации)
        /// </summary>
        public static void ConfigToXml(AbstractConfig config, XmlElement rootNode)
        {
            XmlElement el;
            XmlElement ecEl;

            // rootNode must belong to a document, because its OwnerDocument creates every new
            // element. The elements are appended in the fixed order name, mode, implementation
            // type, description, endpoints, extra config.
            el = rootNode.OwnerDocument.CreateElement(AbstractConstants.ServiceNameString);
            el.InnerText = config.ServiceName;
            rootNode.AppendChild(el);

            el = rootNode.OwnerDocument.CreateElement(AbstractConstants.ModeString);
            el.InnerText = config.Mode.ToString();
            rootNode.AppendChild(el);

            el = rootNode.OwnerDocument.CreateElement(AbstractConstants.ImplTypeString);
            // This writes ServiceType.ToString(), which for a Type is its namespace-qualified name
            // without the assembly. XmlToConfig reads the same element back into
            // ServiceTypeString.
            el.InnerText = config.ServiceType.ToString();
            rootNode.AppendChild(el);

            el = rootNode.OwnerDocument.CreateElement(AbstractConstants.DescriptionString);
            el.InnerText = config.Description;
            rootNode.AppendChild(el);

            XmlElement endpointsEl = rootNode.OwnerDocument.CreateElement(AbstractConstants.EndpointsString);
            // Each endpoint becomes one endpoint element with four children. The dictionary key
            // itself is not written, because the name element carries it and becomes the key again
            // on load.
            foreach (string key  in config.EndPoints.Keys){
                var currEndpoint = config.EndPoints[key];
                ecEl = rootNode.OwnerDocument.CreateElement(AbstractConstants.EndpointString);

                el = rootNode.OwnerDocument.CreateElement(AbstractConstants.EndpointName);
                el.InnerText = currEndpoint.EndPointName;
                ecEl.AppendChild(el);

                el = rootNode.OwnerDocument.CreateElement(AbstractConstants.EndPointAddressString);
                el.InnerText = currEndpoint.EndPointAddress;
                ecEl.AppendChild(el);

                el = rootNode.OwnerDocument.CreateElement(AbstractConstants.EndpointBindingTypeString);
                el.InnerText = currEndpoint.EndpointBindingType;
                ecEl.AppendChild(el);

                el = rootNode.OwnerDocument.CreateElement(AbstractConstants.EndpointContractTypeString);
                el.InnerText = currEndpoint.EndpointContractType;
                ecEl.AppendChild(el);


                endpointsEl.AppendChild(ecEl);
                }
            rootNode.AppendChild(endpointsEl);

            el = rootNode.OwnerDocument.CreateElement(AbstractConstants.ExtraConfigString);

            // Every registered parser writes into the same extra-config element, in dictionary
            // order.
            foreach (string key in config.ExtraConfigParsers.Keys)
                config.ExtraConfigParsers[key].SaveExtraConfig(config, el);

            // The extra-config element is appended even when no parser added anything to it.
            rootNode.AppendChild(el);
        }

        /// <summary>
        /// Создает реализацию сервиса  по описанию конфигурации (zапуск сервиса)
        /// </summary>
        /// <returns>System.ServiceModel.ServiceHost (выделен в отдельный абстрактный класс AbstractServiceHost)</returns>
        public static object CreateInctance(AbstractConfig config)
        {
            //создает класс сервиса по указанному типу
            object serviceobj = Activator.CreateInstance(config.ServiceType,true);

            //применяет конфигурацию к классу сервиса
            Configure(config, serviceobj);

            // The object returned here has already had its base properties and all extra parsers
            // applied.
            return serviceobj;
        }

        /// <summary>
        /// Конфигурация экземпляра сервиса
        /// </summary>
        static void Configure(object config, object target)
        {
            // Properties are taken from AbstractConfig itself, not from the runtime types of
            // config or target. Setting them on target therefore needs target to be an
            // AbstractConfig or a subclass, otherwise reflection throws.
            PropertyInfo[] CfgProperties = typeof(AbstractConfig).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty);
            
            //настраиваем из базового класса
            foreach (PropertyInfo property in CfgProperties)
            {
                object[] attribs = property.GetCustomAttributes(typeof(ConfigItemAttribute), true);

                if (attribs == null || attribs.Count() <= 0) // это базовое свойство
                {
                    // Only properties without ConfigItemAttribute are copied, by reading each one
                    // from config and writing the value to target. Properties that carry the
                    // attribute are left to the extra parsers.
                    property.SetValue(target, property.GetValue(config, null), null);
                }
            }

            //настраиваем из класса сервиса
            foreach (string key in ((AbstractConfig)config).ExtraConfigParsers.Keys)
            {
                ((AbstractConfig)config).ExtraConfigParsers[key].SaveExtraConfig(config, null);
                ((AbstractConfig)config).ExtraConfigParsers[key].ConfigureExtraConfig(target, null);
            }

        }

        static void LoadExtraConfigParser(object extraConfig)
        {
            if (extraConfig is string)
            {
                string objString = extraConfig as string;

                try
                {
                    // The text is split at its first comma into at most two parts: "My.Parser,
                    // Parsers.dll" gives type "My.Parser" and assembly file "Parsers.dll". Text
                    // with no comma yields one part, so objParms[1] throws and becomes the
                    // exception below.
                    string[] objParms = objString.Split(new char[] { ',' }, 2, StringSplitOptions.RemoveEmptyEntries);
                    ObjectHandle handle = Activator.CreateInstanceFrom(objParms[1].Trim(), objParms[0].Trim());
                    object inst = handle.Unwrap();
                }
                catch
                {
                    throw new Exception("Error loading parser object: " + objString);
                }
            }
            else if (extraConfig is Type)
            {
                try
                {
                    Type parserType = extraConfig as Type;
                    // GetConstructor returns null when the type has no public parameterless
                    // constructor. Invoke then fails, and the catch reports it as a parser loading
                    // error.
                    ConstructorInfo constructor = parserType.GetConstructor(Type.EmptyTypes);
                    CultureInfo culture = CultureInfo.CurrentCulture;

                    // create an instance 
                    object inst = constructor.Invoke(BindingFlags.Default, null, new object[] {}, culture);
                }
                catch
                {
                    throw new Exception("Error loading parser object: " + extraConfig.ToString());
                }
            }
            else throw new Exception("Error loading parser object: " + extraConfig.ToString());
        }
    }

}
