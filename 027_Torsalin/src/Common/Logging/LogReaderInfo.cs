/*
 * Describes a log reader by several names, a list of receiver references and a property table;
 * SystemEventLogReader takes one in its constructor and exposes it unchanged. Every field starts
 * null and the setters accept anything, so code reading it must handle missing values.
 */
using System;
using System.Collections.Generic;

namespace Torsalin.Common.Logging
{
  /// <summary>
  /// Marked serializable so the private fields, including the list and Hashtable contents, can be
  /// binary-serialized; their elements must be serializable too.
  /// </summary>
  [Serializable]
  public class LogReaderInfo
  {
    //***************************************************************************

    public string Name
    {
      get { return name; }
      set { name = value; }
    }
    private string name = null;


    public string Description
    {
      get { return description; }
      set { description = value; }
    }
    private string description = null;


    public string AssemblyName
    {
      get { return assemblyName; }
      set { assemblyName = value; }
    }
    private string assemblyName = null;


    public string ClassName
    {
      get { return className; }
      set { className = value; }
    }
    private string className = null;


    public IList<LogReceiverRefInfo> LogReceivers
    {
      get { return logReceivers; }
      set { logReceivers = value; }
    }
    private IList<LogReceiverRefInfo> logReceivers = null;


    public string TypeName
    {
      get { return typeName; }
      set { typeName = value; }
    }
    private string typeName = null;


    public System.Collections.Hashtable Properties
    {
      get { return properties; }
      set { properties = value; }
    }
    private System.Collections.Hashtable properties = null;

    //***************************************************************************
  }
}
