namespace Torsalin.Server.MetaData.Configuration
{
  using System;
  using System.Configuration;
  using System.IO;
  using System.Linq;
  using System.Xml.Linq;
  using Torsalin.MetaData.Configuration;
  using Torsalin.MetaData.Configuration.Editor;
  using Torsalin.Server.MetaData.Interfaces;

  /// <summary>
  /// Finds the metadata elements in the files of a folder: each file's root holds definitions
  /// (ObjectDefinition, ViewDefinition, EditorDefinition, ArrangementItem, ReportDefinition,
  /// PartDefinition, GridDefinition, CardDefinition) named by their Name and DodName attributes.
  /// </summary>
  public class ConfigurationFinder : IConfigurationFinder 
  {
    private System.Collections.Generic.Dictionary<string, string> nameToFileName = null;

    /// <summary>
    /// The definitions by key (see GetConfigKey) and the object definitions and views by name.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<string, XElement> elements = new System.Collections.Generic.Dictionary<string, XElement>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// The files of the folder (and its subfolders) by name, each read once.
    /// </summary>
    private readonly System.Collections.Generic.List<Tuple<string, XDocument>> files;

    public ConfigurationFinder(string rootFolder)
    {
      nameToFileName = new System.Collections.Generic.Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      files = Directory.Exists(rootFolder)
        ? Directory.GetFiles(rootFolder, "*.xml", SearchOption.AllDirectories).OrderBy(f => f).Select(f => Tuple.Create(f, XDocument.Load(f))).ToList()
        : new System.Collections.Generic.List<Tuple<string, XDocument>>();
      foreach (ConfigurationConsumerType consumer in Enum.GetValues(typeof(ConfigurationConsumerType)))
        ScanFolders(consumer);
      ScanSpecialFolders(ConfigurationConsumerType.None);
    }

    /// <summary>
    /// The definition of the consumer: an editor by its name (dodName empty) or by the kind named
    /// by configurationName; other consumers by their object definition and name.
    /// </summary>
    public XElement Get(ConfigurationConsumerType consumer, string dodName, string configurationName)
    {
      EditorKind kind;
      if (consumer == ConfigurationConsumerType.Editor)
        return string.IsNullOrEmpty(dodName) ? GetEditorNode(configurationName)
          : Enum.TryParse(configurationName, true, out kind) ? GetEditorNode(dodName, kind) : null;
      return Find(consumer, dodName ?? string.Empty, configurationName);
    }

    public 
        XElement GetDodNode(string name)
    {
      XElement x;
      return elements.TryGetValue(GetConfigKey("ObjectDefinition", string.Empty, name), out x) ? x : null;
    }

    public XElement GetDodViewNode(string name)
    {
      XElement x;
      return elements.TryGetValue(GetConfigKey("ViewDefinition", string.Empty, name), out x) ? x : null;
    }
    
    /// <summary>
    /// The editor of this name, whatever object definition it edits.
    /// </summary>
    public XElement GetEditorNode(string name)
    {
      return elements.Values.FirstOrDefault(x => x.Name.LocalName == "EditorDefinition" && (string)x.Attribute("Name") == name);
    }

    /// <summary>
    /// The editor of the object definition whose EditorKind attribute has this kind's value
    /// (Default, Edit and Editor are Card).
    /// </summary>
    public XElement GetEditorNode(string dodName, EditorKind editorKind)
    {
      EditorKind kind;
      return elements.Values.FirstOrDefault(x => x.Name.LocalName == "EditorDefinition" && (string)x.Attribute("DodName") == dodName
        && Enum.TryParse((string)x.Attribute("EditorKind") ?? "Card", true, out kind) && kind == editorKind);
    }

    public XElement GetReportNode(string name)
    {
      return Find(ConfigurationConsumerType.Report, string.Empty, name);
    }

    public XElement GetPartNode(string name)
    {
      return Find(ConfigurationConsumerType.Part, string.Empty, name);
    }

    /// <summary>
    /// The names of the object definitions found.
    /// </summary>
    public System.Collections.Generic.List<string> GetDodNames()
    {
      return elements.Values.Where(x => x.Name.LocalName == "ObjectDefinition").Select(x => (string)x.Attribute("Name")).ToList();
    }

    private XElement Find(ConfigurationConsumerType consumer, string dodName, string name)
    {
      XElement x;
      return elements.TryGetValue(GetConfigKey(consumer.ToString(), dodName, name), out x) ? x : null;
    }

    /// <summary>
    /// Reads the definitions of the consumer from the files.
    /// </summary>
    private void ScanFolders(ConfigurationConsumerType consumer)
    {
      string elementName = ElementName(consumer);
      if (elementName == null)
        return;
      foreach (var file in files)
        foreach (XElement x in file.Item2.Root.Elements(elementName))
          AddConfigKey(consumer, x, file.Item1);
    }

    /// <summary>
    /// Reads the object definitions and their views, which are found by name alone.
    /// </summary>
    private void ScanSpecialFolders(ConfigurationConsumerType consumer)
    {
      foreach (var file in files)
        foreach (XElement x in file.Item2.Root.Elements().Where(e => e.Name.LocalName == "ObjectDefinition" || e.Name.LocalName == "ViewDefinition"))
          AddSpecialConfigKey(consumer, x, file.Item1);
    }

    private static string ElementName(ConfigurationConsumerType consumer)
    {
      switch (consumer)
      {
        case ConfigurationConsumerType.Grid: return "GridDefinition";
        case ConfigurationConsumerType.Card: return "CardDefinition";
        case ConfigurationConsumerType.Arrangement: return "ArrangementItem";
        case ConfigurationConsumerType.Report: return "ReportDefinition";
        case ConfigurationConsumerType.Editor: return "EditorDefinition";
        case ConfigurationConsumerType.Part: return "PartDefinition";
        default: return null;
      }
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

    /// <summary>
    /// A definition is found by its consumer, its object definition (DodName) and its Name; the
    /// first file read wins.
    /// </summary>
    private void AddConfigKey(ConfigurationConsumerType consumer, XElement x, string filename)
    {
      string key = GetConfigKey(consumer.ToString(), (string)x.Attribute("DodName") ?? string.Empty, (string)x.Attribute("Name") ?? string.Empty);
      if (!elements.ContainsKey(key))
      {
        elements[key] = x;
        nameToFileName[key] = filename;
      }
    }

    private void AddSpecialConfigKey(ConfigurationConsumerType consumer, XElement x, string filename)
    {
      string key = GetConfigKey(x.Name.LocalName, string.Empty, (string)x.Attribute("Name") ?? string.Empty);
      if (!elements.ContainsKey(key))
      {
        elements[key] = x;
        nameToFileName[key] = filename;
      }
    }

    /// <summary>
    /// The file the object definition of this name was read from; null when there is none.
    /// </summary>
    private string GetDODFullFileName(string name)
    {
      string filename;
      return nameToFileName.TryGetValue(GetConfigKey("ObjectDefinition", string.Empty, name), out filename) ? filename : null;
    }
  }
}
