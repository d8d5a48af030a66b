using System;
using System.Management;

namespace Torsalin.Common
{
    /// <summary>
    /// Tells whether the program runs on a mobile machine (a laptop or tablet carried to the field).
    /// </summary>
    public static class MobileDetector
    {
        /// <summary>
        /// A machine with a system battery counts as mobile; where the battery cannot be asked (no WMI) it does not.
        /// </summary>
        public static bool DetectMobile()
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT DeviceID FROM Win32_Battery"))
                using (var batteries = searcher.Get())
                    return batteries.Count > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
