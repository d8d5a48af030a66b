using System.Runtime.Serialization;

namespace Torsalin.MetaData.Configuration.Part
{
  /// <summary>
  /// Описание механизма связи
  /// </summary>
  [DataContract]
  public class ReferenceDefinition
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
  }
}
