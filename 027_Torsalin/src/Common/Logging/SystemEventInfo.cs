/*
 * Represents one log event by level, time, source, user, machine, message and index, each a plain
 * property over a private field with no input checks. It is marked for both data-contract and
 * classic serialization, so it can travel by either route.
 */
using System;

using System.Runtime.Serialization;

namespace Torsalin.Common.Logging
{
  /// <summary>
  /// DataContractSerializer writes only the [DataMember] properties, while [Serializable]
  /// formatters write the private fields directly.
  /// </summary>
  [DataContract]
  [Serializable]
  public class SystemEventInfo
  {
    //***************************************************************************

    [DataMember]
    public string LogLevel                                     //|SystemEventInfo.LogLevel|//
    {
      get { return logLevel; }
      set { logLevel = value; }
    }
    private string logLevel = null;


    [DataMember]
    public DateTime Timestamp                                     //|SystemEventInfo.Timestamp|//
    {
      get { return timestamp; }
      set { timestamp = value; }
    }
    /// <summary>
    /// An event whose time was never set reports DateTime.MinValue.
    /// </summary>
    private DateTime timestamp = new DateTime();


    [DataMember]
    public string Source                                     //|SystemEventInfo.Source|//
    {
      get { return source; }
      set { source = value; }
    }
    private string source = null;


    [DataMember]
    public string UserName                                     //|SystemEventInfo.UserName|//
    {
      get { return userName; }
      set { userName = value; }
    }
    private string userName = null;


    [DataMember]
    public string MachineName                                     //|SystemEventInfo.MachineName|//
    {
      get { return machineName; }
      set { machineName = value; }
    }
    private string machineName = null;


    /// <summary>
    /// Typed as object, so with DataContractSerializer the runtime type of the message must be a
    /// known, serializable type or serialization fails.
    /// </summary>
    [DataMember]
    public object Message                                     //|SystemEventInfo.Message|//
    {
      get { return message; }
      set { message = value; }
    }
    private object message = null;


    [DataMember]
    public int Index
    {
      get { return index; }
      set { index = value; }
    }
    private int index = new int();

    //***************************************************************************
  }
}
