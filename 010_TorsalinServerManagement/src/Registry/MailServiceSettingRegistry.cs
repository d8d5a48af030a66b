using System;
using Microsoft.Win32;

namespace Torsalin.Server.Management.Registry
{
    /// <summary>
    /// Where the mail service keeps its SMTP settings in the registry.
    /// </summary>
    public static class MailServiceSettingRegistry
    {
        public const string RootName = @"Software\Torsalin\Services\Mail";
    }

    /// <summary>
    /// Reads the mail service's SMTP settings saved under a registry key of the current user;
    /// a missing value reads as its default.
    /// </summary>
    public class MailServiceSettingRegistrySaved
    {
        private readonly string rootName;

        public MailServiceSettingRegistrySaved(string rootName)
        {
            this.rootName = rootName;
        }

        private object Load(string name)
        {
            using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(rootName))
            {
                return key == null ? null : key.GetValue(name);
            }
        }

        public string LoadServer() { return (string)Load("Server"); }
        public int LoadPort() { return Convert.ToInt32(Load("Port") ?? 0); }
        public string LoadMessageFrom() { return (string)Load("MessageFrom"); }
        public string LoadMessagePassword() { return (string)Load("MessagePassword"); }
        public bool LoadEnableSsl() { return Convert.ToBoolean(Load("EnableSsl") ?? false); }
        public string LoadAddressToSend() { return (string)Load("AddressToSend"); }
    }
}
