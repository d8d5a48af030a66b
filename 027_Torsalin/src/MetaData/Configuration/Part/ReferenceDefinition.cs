using System.Runtime.Serialization;

namespace Torsalin.MetaData.Configuration.Part
{
  /// <summary>
  /// Описание механизма связи
  /// </summary>
  [DataContract]
  public class ReferenceDefinition : Torsalin.MetaData.Interfaces.IConfiguration
  {

    /// <summary>
    /// Declared through the interface type, so any concrete implementation sent here must be known
    /// to the serializer, for example as a known type, or serialization fails.
    /// </summary>
    Torsalin.MetaData.Interfaces.IDataDefinition dataSource = null;

    /// <summary>
    /// Источник данных
    /// </summary>
    [DataMember]
    public Torsalin.MetaData.Interfaces.IDataDefinition DataSource
    {
      get { return dataSource; }
      set { dataSource = value; }
    }
    /// <summary>
    /// Defaults to empty for constructed instances only. The serializer can leave it null when the
    /// value is absent.
    /// </summary>
    string key = "";

    /// <summary>
    /// Ключ
    /// </summary>
    [DataMember]
    public string Key
    {
      get { return key; }
      set { key = value; }
    }

    /// <summary>
    /// A reference is named by its key in the configuration tree.
    /// </summary>
    public string Name
    {
      get { return key; }
    }

    public System.Collections.Generic.IEnumerable<Torsalin.MetaData.Interfaces.IConfiguration> GetChildElements()
    {
      return new Torsalin.MetaData.Interfaces.IConfiguration[0];
    }
  }
}
