using System.Collections.Generic;

namespace Torsalin.Server
{
    /// <summary>
    /// The server's registry of manageable objects, started and stopped with the server.
    /// </summary>
    public interface IManagementServer
    {
        void Start();
        void Stop();

        void RegisterManageableObject(string name, object obj);
        void UnregisterManageableObject(string name);
        object GetManageableObject(string name);
        bool IsRegistered(string name);
        string[] GetManageableObjectNames();
        string GetName();
    }

    /// <summary>
    /// Told when it is registered with or removed from the management server.
    /// </summary>
    public interface IRegistrationListener
    {
        void OnRegister(IManagementServer managementServer, string name);
        void OnUnregister();
    }
}
