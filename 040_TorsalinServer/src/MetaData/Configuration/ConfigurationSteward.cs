namespace Torsalin.Server.MetaData.Configuration
{
  using System;
  using System.Collections.Generic;
  using System.Xml.Linq;
  using Torsalin.Interfaces.Environment;
  using Torsalin.MetaData.Configuration;
  using Torsalin.MetaData.Configuration.DOD;
  using Torsalin.MetaData.Configuration.UI;
  using Torsalin.MetaData.Interfaces;
  using Torsalin.Server.MetaData.Configuration.Readers;
  using Torsalin.Server.MetaData.Interfaces;

  /// <summary>
  /// Управляет конфигурациями: находит их описания в файлах метаданных (ConfigurationFinder) и
  /// читает их в объекты описаний (ConfigurationReader). Нет описания - null.
  /// </summary>
  public class ConfigurationSteward : IConfigurationSteward
  {
    private readonly ConfigurationFinder finder;
    private readonly IConfigurationReader reader;

    public ConfigurationSteward(ConfigurationFinder finder, IConfigurationReader reader)
    {
      this.finder = finder;
      this.reader = reader;
    }

    public ObjectDefinition GetDOD(String name, IUser user)
    {
      return (ObjectDefinition)Read(finder.GetDodNode(name), user);
    }

    public ViewDefinition GetDODView(String name, IUser user, bool forVisualiser = false)
    {
      return (ViewDefinition)Read(finder.GetDodViewNode(name), user);
    }

    public List<String> GetDODs()
    {
      return finder.GetDodNames();
    }

    public IConfiguration GetConfiguration(ConfigurationConsumerType consumer, String dodName, String configurationName, IUser user)
    {
      return Read(finder.Get(consumer, dodName, configurationName), user);
    }

    private IConfiguration Read(XElement element, IUser user)
    {
      return element == null ? null : reader.Get(element, user);
    }
  }
}
