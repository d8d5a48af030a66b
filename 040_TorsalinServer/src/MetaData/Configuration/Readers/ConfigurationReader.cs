namespace Torsalin.Server.MetaData.Configuration.Readers
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Linq;
  using System.Reflection;
  using System.Xml.Linq;
  using Torsalin.Interfaces.Environment;
  using Torsalin.MetaData.Interfaces;
  using Torsalin.Server.MetaData.Interfaces;

  /// <summary>
  /// Reads a metadata element into the definition type of its name (027's Torsalin.MetaData.Configuration
  /// types): its attributes set the properties of the same name, a child element named as a list
  /// property (such as Items or Properties) holds the definitions added to that list, one named as
  /// a definition property (such as PrimaryKeyProperty) holds that definition.
  /// </summary>
  public class ConfigurationReader : IConfigurationReader
  {
    public IConfiguration Get(XElement elem, IUser user)
    {
      return (IConfiguration)Read(elem);
    }

    /// <summary>
    /// The definition types by name (the first of a name), found once.
    /// </summary>
    private static readonly Dictionary<string, Type> definitionTypes = typeof(IConfiguration).Assembly.GetTypes()
      .Where(t => t.Namespace != null && t.Namespace.StartsWith("Torsalin.MetaData.Configuration") && !t.IsAbstract)
      .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());

    public static object Read(XElement elem)
    {
      Type type = definitionTypes[elem.Name.LocalName];
      object result = Activator.CreateInstance(type, true);
      foreach (XAttribute attribute in elem.Attributes())
      {
        // An attribute the type has no property for (the DodName that files an arrangement) only finds it.
        PropertyInfo property = type.GetProperty(attribute.Name.LocalName, BindingFlags.Public | BindingFlags.Instance);
        if (property != null)
          property.SetValue(result, ToType(property.PropertyType, attribute.Value), null);
      }
      foreach (XElement child in elem.Elements())
      {
        PropertyInfo property = Property(type, child.Name.LocalName);
        if (!typeof(IList).IsAssignableFrom(property.PropertyType))
        {
          // A property of one definition (such as PrimaryKeyProperty) holds it alone.
          property.SetValue(result, Read(child.Elements().Single()), null);
          continue;
        }
        IList items = (IList)property.GetValue(result, null);
        if (items == null)
          property.SetValue(result, items = (IList)Activator.CreateInstance(property.PropertyType), null);
        foreach (XElement item in child.Elements())
          items.Add(Read(item));
      }
      return result;
    }

    private static PropertyInfo Property(Type type, string name)
    {
      PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
      if (property == null)
        throw new Torsalin.MetaData.Configuration.GenUIConfigurationException(string.Format("{0} has no property {1}", type.Name, name));
      return property;
    }

    private static object ToType(Type type, string value)
    {
      Type plain = Nullable.GetUnderlyingType(type) ?? type;
      if (plain == typeof(string))
        return value;
      if (plain == typeof(Type))
        return Type.GetType(value, true);
      if (plain.IsEnum)
        return Enum.Parse(plain, value, true);
      if (plain == typeof(Guid))
        return Guid.Parse(value);
      return Convert.ChangeType(value, plain, System.Globalization.CultureInfo.InvariantCulture);
    }
  }
}
