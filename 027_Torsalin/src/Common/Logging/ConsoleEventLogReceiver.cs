using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace Torsalin.Common.Logging
{
  /// <summary>
  /// Deriving from MarshalByRefObject lets a receiver living in another application domain be
  /// called through a proxy instead of being copied there.
  /// </summary>
  public class ConsoleEventLogReceiver : MarshalByRefObject, ILogReceiver, IDisposable
  {

    //***************************************************************************

    public ConsoleEventLogReceiver()
    {
    }

    //***************************************************************************

    public void Dispose()
    {
      // A second call returns here, so suppressing finalization and the cleanup below run at most
      // once per instance.
      if (disposed == true)
        return;

      // This object will be cleaned up by the Dispose method.
      // Therefore, you should call GC.SupressFinalize to
      // take this object off the finalization queue
      // and prevent finalization code for this object
      // from executing a second time.
      GC.SuppressFinalize(this);

      // Passes false, so the managed branch of the private overload is never entered from this
      // path; it currently holds nothing to release either way.
      Dispose(false);

      // Flag us as being disposed.
      disposed = true;
    }

    //***************************************************************************

    private void Dispose(bool disposing)
    {
      // If disposing equals false,
      // the method has been called by the
      // runtime from Inside the finalizer and you should not reference (access)
      // other managed objects, as they already have been garbage collected.
      // If disposing equals true,
      // the method has been called directly or indirectly by a user's
      // code. Managed and unmanaged resources can be disposed.
      if (disposing)
      {
      }
    }

    //***************************************************************************
    //***************************************************************************
    //***************************************************************************



    public string Name                                                            //|ConsoleEventLogReceiver|//
    {
      get { return name; }
      set { name = value; }
    }
    private string name = "ConsoleLog";


    public LoggingLevel LoggingLevel
    {
      get { return loggingLevel; }
      set { loggingLevel = value; }
    }
    private LoggingLevel loggingLevel = LoggingLevel.Verbose;


    public string Description
    {
      get { return description; }
      set { description = value; }
    }
    private string description = "Console logger";

    public string JournalName
    {
      get { return logName; }
      set { logName = value; }
    }
    private string logName = "Torsalin";

    public string JournalPrefix
    {
      get { return journalPrefix; }
      set { journalPrefix = value; }
    }
    private string journalPrefix = "Torsalin";
    

    public Dictionary<string, string> Parameters
    {
      get { return parameters; }
      private set { parameters = value; }

    }
    /// <summary>
    /// Starts as null and the setter is private, so callers reading Parameters must handle a null
    /// dictionary.
    /// </summary>
    private Dictionary<string, string> parameters = null;

    //***************************************************************************

    private bool disposed = new bool();

    #region ILogReceiver Members

    /// <summary>
    /// These tables are never filled by the methods shown, since the add and remove calls do
    /// nothing.
    /// </summary>
    private Hashtable listeners = new Hashtable();
    public Hashtable writers = new Hashtable();
    #endregion


    #region ILogReceiver Members

    #region ILogReceiver Members

    /// <summary>
    /// Writers and listeners are accepted and ignored, so adding or removing one never changes what
    /// reaches the console.
    /// </summary>
    public void AddWriter(ILogWriter writer)
    {
      // do not track writer
    }

    public void RemoveWriter(ILogWriter writer)
    {
      // do not track writer
    }

    public void AddListener(ILogListener listener)
    {
      // do not track listener
    }

    public void RemoveListener(ILogListener listener)
    {
      // do not track listener
    }

    //***************************************************************************

    public void Log(ILogWriter writer, object message, LoggingLevel loggingLevel, int eventID, bool safe=true )
    {
      // Every message is printed whatever its level or event ID; the LoggingLevel property and the
      // safe flag are not consulted here.
      Console.WriteLine( message );
    }

    //***************************************************************************

    #endregion

    #endregion
  }
}
