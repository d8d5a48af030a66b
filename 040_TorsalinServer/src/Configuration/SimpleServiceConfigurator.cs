/*
 * Applies the WCF service settings from the application's config file to a service object.
 * ConfigureExtraConfig finds the service element whose name equals the target's full type name and
 * wraps it in an AppliedConfigContainer. It then assigns the container to the single public
 * instance property marked ConfigurationItemAttribute. SaveExtraConfig does nothing, so this
 * parser adds nothing to saved XML, and the data argument is never read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Reflection;
using System.Xml;
using System.Configuration;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;


namespace Torsalin.Server.Configuration
{
    public class SimpleServiceConfigurator : IExtraServiceConfigurator, IExtraConfigurator
    {
        /// <summary>
        /// GetConfigurationProperty stores its result here as well as returning it.
        /// </summary>
        PropertyInfo configurationProperty;
                
        public void ConfigureExtraConfig(object target, XmlElement data)
        {
            PropertyInfo configurationProperty = GetConfigurationProperty(target);

            //Сначала - из конфиг-файла, пусть там будет основная конфигурация
            AppliedConfigContainer applifiedconfig = new AppliedConfigContainer();
            // GetSection returns null when the config file has no system.serviceModel/services
            // section, and the lookup two lines below then fails.
            ServicesSection services = (ServicesSection)ConfigurationManager.GetSection("system.serviceModel/services");
            applifiedconfig.services = new List<ServiceElement>();
            string targetFullname = target.GetType().FullName;
            // First throws when no service element's name exactly matches the full type name, for
            // example "Ns.MyService". The comparison is case-sensitive.
            applifiedconfig.services.Add(services.Services.Cast<ServiceElement>().First(x => x.Name == targetFullname));
            configurationProperty.SetValue(target, applifiedconfig, null);
        }
        public void SaveExtraConfig(object target, XmlElement data)
        {
        }
        PropertyInfo GetConfigurationProperty(object service)
        {
            Type type = service.GetType();
            PropertyInfo[] properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty);

            // Single throws unless exactly one property carries ConfigurationItemAttribute.
            // Because inherit is false, the attribute must be declared on the property itself.
            this.configurationProperty = properties.Single<PropertyInfo>(
                delegate(PropertyInfo property)
                {
                    object[] attrs = property.GetCustomAttributes(typeof(ConfigurationItemAttribute), false);

                    return attrs != null && attrs.Length > 0;
                });

            return this.configurationProperty;
        }
    }
}
