using System;
using System.Diagnostics;

namespace Torsalin.WinAPI.PowerScheme
{
    /// <summary>
    /// Switches the Windows power plan for the onboard complex: high performance while a UI client
    /// is connected, balanced (normal) otherwise. Where there is no powercfg (not Windows) the
    /// switch does nothing.
    /// </summary>
    public class PowerSchemeManager
    {
        private const string HighPerformance = "8c5e7fda-e8bf-4a96-9a85-a6e23a8c635c";
        private const string Balanced = "381b4222-f694-41f0-9685-ff5bb260df2e";

        public PowerSchemeManager(string schemeName)
        {
            SchemeName = schemeName;
        }

        public string SchemeName { get; private set; }

        public void SetHighPowerPolicy()
        {
            SetActive(HighPerformance);
        }

        public void SetNormPowerPolicy()
        {
            SetActive(Balanced);
        }

        private static void SetActive(string scheme)
        {
            if (System.Environment.OSVersion.Platform != PlatformID.Win32NT) return;
            var info = new ProcessStartInfo("powercfg", "/setactive " + scheme) { UseShellExecute = false, CreateNoWindow = true };
            using (var process = Process.Start(info))
                process.WaitForExit(5000);
        }
    }
}
