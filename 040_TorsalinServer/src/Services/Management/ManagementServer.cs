using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.Common.Logging;

namespace Torsalin.Server.Management.Services
{
    /// <summary>
    /// Keeps the server's manageable objects by name; the server itself is registered as "Server"
    /// while the management server runs.
    /// </summary>
    public class ManagementServer : MarshalByRefObject, IManagementServer
    {
        public const string ServerObjectName = "Server";

        private readonly IServer server;
        private readonly Dictionary<string, object> objects = new Dictionary<string, object>();
        private readonly Logger log = new Logger("ManagementServer");

        public ManagementServer(IServer server)
        {
            this.server = server;
        }

        public void Start()
        {
            if (!IsRegistered(ServerObjectName))
            {
                RegisterManageableObject(ServerObjectName, server);
            }

            log.Info("Сервер управления запущен");
        }

        public void Stop()
        {
            foreach (string name in GetManageableObjectNames())
            {
                UnregisterManageableObject(name);
            }

            log.Info("Сервер управления остановлен");
        }

        public void RegisterManageableObject(string name, object obj)
        {
            lock (objects)
            {
                if (objects.ContainsKey(name))
                {
                    throw new Exceptions.InvalidUsageException("Object '" + name + "' is already registered.", this);
                }

                objects.Add(name, obj);
            }

            (obj as IRegistrationListener)?.OnRegister(this, name);
        }

        public void UnregisterManageableObject(string name)
        {
            object obj;
            lock (objects)
            {
                if (!objects.TryGetValue(name, out obj))
                {
                    return;
                }

                objects.Remove(name);
            }

            (obj as IRegistrationListener)?.OnUnregister();
        }

        public object GetManageableObject(string name)
        {
            lock (objects)
            {
                object obj;
                return objects.TryGetValue(name, out obj) ? obj : null;
            }
        }

        public bool IsRegistered(string name)
        {
            lock (objects)
            {
                return objects.ContainsKey(name);
            }
        }

        public string[] GetManageableObjectNames()
        {
            lock (objects)
            {
                return objects.Keys.ToArray();
            }
        }

        public string GetName()
        {
            return System.Environment.MachineName;
        }
    }
}
