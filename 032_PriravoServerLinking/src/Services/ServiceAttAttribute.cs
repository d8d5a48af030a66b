using System;

namespace Priravo.Server.Linking.Services
{
    /// <summary>
    /// Names a server service and describes it for the service lists.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ServiceAttAttribute : Attribute
    {
        public ServiceAttAttribute(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; private set; }
        public string Description { get; private set; }
    }
}
