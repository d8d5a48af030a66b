using System;
using Microsoft.Win32;

namespace Torsalin.Common.Manager
{
    /// <summary>
    /// Remembers in the registry which services have been set up, so a service can tell whether
    /// its settings were saved before.
    /// </summary>
    public class ServiceAvailableManager
    {
        /// <summary>
        /// The registry key under the current user that holds one value per service type.
        /// </summary>
        public const string RootName = @"Software\Torsalin\Services";

        private static readonly ServiceAvailableManager manageServices = new ServiceAvailableManager();

        private readonly object sync = new object();

        public static ServiceAvailableManager ManageServices
        {
            get { return manageServices; }
        }

        /// <summary>
        /// True when the service type has been saved as available.
        /// </summary>
        public bool LoadFromRegistry(Type serviceType)
        {
            lock (sync)
            {
                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RootName))
                {
                    return key != null && key.GetValue(serviceType.FullName) != null;
                }
            }
        }

        /// <summary>
        /// Saves the service type as available.
        /// </summary>
        public void SaveToRegistry(Type serviceType)
        {
            lock (sync)
            {
                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RootName))
                {
                    key.SetValue(serviceType.FullName, 1, RegistryValueKind.DWord);
                }
            }
        }
    }
}
