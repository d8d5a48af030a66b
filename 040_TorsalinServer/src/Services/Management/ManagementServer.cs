using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.Common.Logging;
using Torsalin.Common.Management;
using Torsalin.Server.Services.Management;

namespace Torsalin.Server.Management.Services
{
    /// <summary>
    /// Keeps the server's manageable objects by name; the server itself is registered as "Server"
    /// and "ApplicationServer" while the management server runs.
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
            // the server and the management service both start it, on different threads
            lock (objects)
            {
                if (!IsRegistered(ServerObjectName))
                {
                    RegisterManageableObject(ServerObjectName, server);
                    // the clients read the server's state under this name
                    RegisterManageableObject("ApplicationServer", server);
                }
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

        /// <summary>
        /// Registers the database update's management object ("DataBaseManager") that the clients
        /// poll for the migrations' progress; an earlier one is replaced.
        /// </summary>
        public void RegisterECM7Management(Torsalin.Server.Implementations.DataBaseManager manager)
        {
            UnregisterManageableObject(Torsalin.Server.Implementations.DataBaseManager.ObjectName);
            RegisterManageableObject(Torsalin.Server.Implementations.DataBaseManager.ObjectName, manager);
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

        /// <summary>
        /// Creates an object of the named class (assembly-qualified or found in the loaded
        /// assemblies) and registers it under the given name.
        /// </summary>
        public object CreateManageableObject(string name, string className)
        {
            return CreateManageableObjectWhithParameters(name, className, new object[0]);
        }

        public object CreateManageableObjectWhithParameters(string name, string className, object[] parameters)
        {
            Type type = Type.GetType(className) ?? AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
            if (type == null)
            {
                throw new Exceptions.InvalidUsageException("Class '" + className + "' is not found.", this);
            }

            object obj = Activator.CreateInstance(type, parameters ?? new object[0]);
            RegisterManageableObject(name, obj);
            return obj;
        }

        public ManageableObjectInfo GetManageableObjectInfo(string name)
        {
            return new ManageableObjectInfo(name, Get(name));
        }

        public Property GetProperty(string name, string propertyName)
        {
            return Get(name).GetProperty(propertyName, this);
        }

        public List<Property> GetProperties(string name, string[] properties)
        {
            return Get(name).GetProperties(properties, this);
        }

        public void SetProperty(string name, Property property)
        {
            Get(name).SetProperty(property, this);
        }

        public void SetProperties(string name, List<Property> properties)
        {
            Get(name).SetProperties(properties, this);
        }

        public object InvokeOperation(string name, string operationName, object[] parameters)
        {
            return Get(name).InvokeOperation(operationName, this, parameters);
        }

        private object Get(string name)
        {
            object obj = GetManageableObject(name);
            if (obj == null)
            {
                throw new Exceptions.InvalidUsageException("Object '" + name + "' is not registered.", this);
            }

            return obj;
        }
    }
}
