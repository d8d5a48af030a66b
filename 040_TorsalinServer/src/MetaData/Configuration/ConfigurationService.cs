namespace Torsalin.Server.MetaData.Configuration
{
  using System;
  using System.IO;
  using Torsalin.ReferenceCollector;
  using Torsalin.Server.MetaData.Configuration.Readers;
  using Torsalin.Server.MetaData.Interfaces;

  /// <summary>
  /// Сервис конфигурирования метаданных: читает файлы метаданных из папки Folder (относительно
  /// папки сервера) и публикует в RC под своим именем IConfigurationSteward, по которому
  /// процессинговый центр (MetadataConfigurationServiceName) отдает клиентам описания.
  /// </summary>
  public class ConfigurationService : ServiceBasis
  {
    /// <summary>
    /// Папка файлов метаданных
    /// </summary>
    public string Folder { get; set; }

    protected override void InitializeService()
    {
      string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Folder ?? "Metadata");
      RC.Register<IConfigurationSteward>(new ConfigurationSteward(new ConfigurationFinder(folder), new ConfigurationReader()), Name);
    }

    protected override void StartService()
    {
    }

    protected override void StopService()
    {
    }

    protected override void UnInitializeService()
    {
      if (RC.IsRegistered<IConfigurationSteward>(Name))
        RC.Unregister<IConfigurationSteward>(Name);
    }
  }
}
