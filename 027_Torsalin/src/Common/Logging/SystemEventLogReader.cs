/*
 * Implements ILogReader as a remotable object that keeps the LogReaderInfo it was built with and
 * answers every query with a fixed result: zero counts, null message lists, true for any receiver
 * name, and a Clear that does nothing. No call order is required.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Diagnostics;

namespace Torsalin.Common.Logging
{
  /// <summary>
  /// Deriving from MarshalByRefObject makes remoting callers in another application domain get a
  /// proxy to this instance rather than a copy.
  /// </summary>
  public class SystemEventLogReader : MarshalByRefObject, ILogReader
  {
    //***************************************************************************

    public SystemEventLogReader( LogReaderInfo logReaderInfo )
    {
      // Stored as passed, with no null check; the LogReaderInfo property returns this same
      // reference.
      this.logReaderInfo = logReaderInfo;
    }

    //***************************************************************************

    public LogReaderInfo LogReaderInfo
    {
      get { return logReaderInfo; }
    }

    public int GetMessageCount( string logReceiverName )
    {
      return 0;
    }

    //***************************************************************************

    public Dictionary<string, ILogReceiver> LogReceivers
    {
      get { return logReceivers; }
    }

    //***************************************************************************

    public bool IsKnownReceiver(string logReceiverName)
    {
      // Accepts every name, including null or empty, so this check never rules a receiver out.
      return true;
    }

    //***************************************************************************

    public List<SystemEventInfo> GetMessages(string logReceiverName, uint startWith, uint count, ILogFilter[] filters)
    {
      // Returns null rather than an empty list, so callers must test for null before iterating;
      // the same holds for the overload below.
      return null;
    }

    //***************************************************************************

    public List<SystemEventInfo> GetMessages(string logReceiverName, int objectId, ReadDirection direction, uint count, ILogFilter[] filters)
    {
      return null;
    }

    //***************************************************************************

    public void Clear()
    {
    }

    //***************************************************************************

    public int GetMaxMessageCount(string logReceiverName)
    {
      return 0;
    }

    //***************************************************************************

    private void ProcessEvent(List<SystemEventInfo> eventList, EventLogEntry entry, string prefix, ILogFilter[] filters, IDictionary parameters, ref int apt, ref int added, uint startWith)
    {
    }

    //***************************************************************************

    //***************************************************************************

    private LogReaderInfo logReaderInfo = null;

    private Dictionary<string, ILogReceiver> logReceivers = null;

      //***************************************************************************
    }
}
