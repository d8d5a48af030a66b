using Microsoft.Win32;
using Torsalin.Common.Logging;

namespace Torsalin.Server.Power
{
    /// <summary>
    /// Follows the machine's power events while the server runs and writes them to the main log.
    /// </summary>
    public static class PowerManagement
    {
        private static bool running;

        public static void Run()
        {
            if (!running)
            {
                SystemEvents.PowerModeChanged += OnPowerModeChanged;
                running = true;
            }
        }

        public static void ShutDown()
        {
            if (running)
            {
                SystemEvents.PowerModeChanged -= OnPowerModeChanged;
                running = false;
            }
        }

        private static void OnPowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            Logger.MainLog.Info("Питание: " + e.Mode);
        }
    }
}
