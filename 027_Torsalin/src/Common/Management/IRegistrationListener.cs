namespace Torsalin.Common.Management
{
    /// <summary>
    /// Called when an object is registered with or removed from a management server under the given
    /// name.
    /// </summary>
    public interface IRegistrationListener
    {
        void OnRegister(IManagementServer server, string objName);
        void OnUnregister();
    }
}
