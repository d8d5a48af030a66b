/*
 * Installs or uninstalls the running executable as a Windows service by passing its own assembly
 * path to ManagedInstallerClass.InstallHelper, which runs the installers declared in that
 * assembly. Any exception is swallowed and reported only as a false result.
 */
namespace Torsalin.Server.Starter
{
    using System.Configuration.Install;
    using System.Reflection;

    public static class SelfInstaller
    {
        public static bool InstallMe()
        {
            try
            {
                var location = Assembly.GetExecutingAssembly().Location;
                ManagedInstallerClass.InstallHelper(new[] { location });
                
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }

        public static bool UninstallMe()
        {
            try
            {
                string location = Assembly.GetExecutingAssembly().Location;
                // The /u switch selects uninstall for the same assembly.
                ManagedInstallerClass.InstallHelper(new[] { "/u", location });
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
    }
}
