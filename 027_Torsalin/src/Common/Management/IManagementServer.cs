namespace Torsalin.Common.Management
{
    using System.Collections.Generic;

    /// <summary>
    /// Registry of named objects whose properties and operations can be read, set and invoked
    /// remotely by name.
    /// </summary>
    public interface IManagementServer
    {
        void RegisterManageableObject(string name, object obj);
        void UnregisterManageableObject(string name);
        /// <summary>
        /// Creates an object from a class name and registers it under the given name. The second
        /// form passes constructor parameters.
        /// </summary>
        object CreateManageableObject(string name, string className);
        object CreateManageableObjectWhithParameters(string name, string className, object[] parameters);
        string[] GetManageableObjectNames();
        bool IsRegistered(string name);
        ManageableObjectInfo GetManageableObjectInfo(string name);
        object GetManageableObject(string name);
        /// <summary>
        /// Property access is by the registered object's name and then the property name.
        /// </summary>
        Property GetProperty(string name, string propertyName);
        List<Property> GetProperties(string name, string[] properties);
        void SetProperty(string name, Property property);
        void SetProperties(string name, List<Property> properties);
        /// <summary>
        /// Invokes a named operation on a registered object and returns its result.
        /// </summary>
        object InvokeOperation(string name, string operationName, object[] parameters);
        string GetName();
    }
}
