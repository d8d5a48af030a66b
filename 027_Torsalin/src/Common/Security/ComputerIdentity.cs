/*
 * Reads the processor ID reported by WMI's Win32_Processor class to use as a machine identifier,
 * in two variants that differ when there are several processors or none.
 */
using System;
using System.Management;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

namespace Torsalin.Common.Security
{
    public class ComputerIdentity
    {
        #region 硬件唯一性标识

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetComputerIdentity()
        {
            var cpuInfo = String.Empty;
            var clsObj = new ManagementClass("Win32_Processor");

            foreach (var mo in clsObj.GetInstances())
            {
                // Each instance overwrites the one before, so the last processor's ID is returned.
                // With no instances the result is an empty string.
                cpuInfo = mo.Properties["ProcessorId"].Value.ToString();
            }
            return cpuInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetComputerIdentityWithPtocess()
        {
            using (var mc = new ManagementClass("Win32_Processor"))
            {
                using (var moc = mc.GetInstances())
                {
                    foreach (var mo in moc)
                    {
                        // Returns on the first instance, unlike GetComputerIdentity. When WMI
                        // yields none, the loop falls through to the exception.
                        return mo.Properties["ProcessorId"].Value.ToString();
                    }
                    throw new Exception("Cannot find computer.");
                }
            }
        }

        #endregion
    }
}
