using System;
using System.Xml.Serialization;
using System.ServiceModel;
using Torsalin.Common;
using Torsalin.Common.Querying;
using Torsalin.Common.Data;
using System.Data.EntityClient;
using System.Data.Objects;
using System.Data.Common;
using System.Configuration;
using NLog;

namespace Torsalin.Server
{
  // Интерфейс определяет сервер
  public interface IServer
  {
    void Start();

    void Stop();

    /// <summary>
    /// Current lifecycle state of the server.
    /// </summary>
    ServerState ServerState { get; }

    bool IsStarted { get; }

    /// <summary>
    /// Null until the server has started.
    /// </summary>
    DateTime? StartDate { get; }

    Torsalin.Server.Configuration.IConfigManager ServiceManager { get; }

    /// <summary>
    /// The server's registry of manageable objects.
    /// </summary>
    Torsalin.Server.Management.Services.ManagementServer ManagementServer { get; }

    /// <summary>
    /// Reports an error that the server treats as critical.
    /// </summary>
    void CriticalServerError(Torsalin.Server.Exceptions.CriticalServerException exception);
  }

  // Интерфейс определяет слушателя сервера 
  public interface IApplicationServerListener
  {
    /// <summary>
    /// Lets a listener be notified of critical server errors.
    /// </summary>
    void CriticalServerError(Torsalin.Server.Exceptions.CriticalServerException exception);

    /// <summary>
    /// Called once the server has fully started.
    /// </summary>
    void ServerStart();

    /// <summary>
    /// Called once the server has stopped.
    /// </summary>
    void ServerStop();
  }
}
