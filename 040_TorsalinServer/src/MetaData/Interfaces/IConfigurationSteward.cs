using System;
using System.Collections.Generic;
using Torsalin.MetaData.Configuration.UI;
using Torsalin.MetaData.Configuration.Report;
using Torsalin.Common.Data;
using Torsalin.Interfaces.Environment;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.Server.MetaData.Interfaces;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.Server.MetaData.Interfaces
{
  // Интерфейс для объекта ConfigurationSteward, управляющего конфигурациями.
  public interface IConfigurationSteward
  {
    // Предоставляет объект описания DOD.
    Torsalin.MetaData.Configuration.DOD.ObjectDefinition GetDOD(String name, IUser user);

    // Предоставляет объект описания View.
    Torsalin.MetaData.Configuration.UI.ViewDefinition GetDODView(String name, IUser user, bool forVisualiser = false);

    // Предоставляет список всех описаний DOD.
    List<String> GetDODs();

    // Предоставляет объект описания любой конфигурации.
    IConfiguration GetConfiguration(ConfigurationConsumerType consumer, String dodName, String configurationName, IUser user);

  }
}
