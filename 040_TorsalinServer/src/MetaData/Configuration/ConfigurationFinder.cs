namespace Torsalin.Server.MetaData.Configuration
{
  using System.Configuration;
  using System.Xml.Linq;
  using Torsalin.MetaData.Configuration;
  using Torsalin.MetaData.Configuration.Editor;
  using Torsalin.Server.MetaData.Interfaces;

  public class ConfigurationFinder : IConfigurationFinder 
  {
    private System.Collections.Generic.Dictionary<string, string> nameToFileName = null;

    /// <summary>
    /// Always returns null, whatever the consumer and names, so callers must handle a missing
    /// element.
    /// </summary>
    public XElement Get(ConfigurationConsumerType consumer, string dodName, string configurationName)
    {
      return null;
    }

    public 
        XElement GetDodNode(string name)
    {
      return null;
    }

    public XElement GetDodViewNode(string name)
    {
      return null;
    }
    
    public XElement GetEditorNode(string name)
    {
      return null;
    }

    /// <summary>
    /// Returns null for every editor kind, just like the lookup by name.
    /// </summary>
    public XElement GetEditorNode(string dodName, EditorKind editorKind)
    {
      return null;
    }

    public XElement GetReportNode(string name)
    {
      return null;
    }

    public XElement GetPartNode(string name)
    {
      return null;
    }

    private void ScanFolders(ConfigurationConsumerType consumer, string RootFolder)
    {
    }

    private void ScanSpecialFolders(ConfigurationConsumerType consumer, string rootFolder)
    {
    }

    /// <summary>
    /// Keys built here leave the consumer out, so dodName "Order" with configurationName "Default"
    /// gives "Order::Default" for every consumer.
    /// </summary>
    private string GetConfigKey(ConfigurationConsumerType consumer, string dodName, string configurationName)
    {
      return dodName + "::" + configurationName;
    }

    /// <summary>
    /// Keys built here put the consumer first, so "Ui", "Order", "Default" gives
    /// "Ui::Order::Default". These never equal keys from the enum overload, because they carry one
    /// more "::" segment.
    /// </summary>
    private string GetConfigKey(string consumer, string dodName, string configurationName)
    {
      return consumer + "::" + dodName + "::" + configurationName;
    }

    private void AddConfigKey(ConfigurationConsumerType consumer, XElement x, string filename)
    {
    }

    private void AddSpecialConfigKey(ConfigurationConsumerType consumer, XElement x, string filename)
    {
    }

    private string GetDODFullFileName(string name)
    {
           return null;
    }
  }
}
