/*
 * Finds serial ports by walking the device tree under HKLM\System\CurrentControlSet\Enum, starting
 * from the constructor through FillPortNames and ParsRegistryForCOM. ScanRegKeysForCOM descends
 * recursively. At each key whose name contains "Device Parameters" it first rewrites that key's
 * access rules with SetWriteAccessToRegistryAllSids, then passes the key to ParseRegistry.
 * ParseRegistry reads PortName, FriendlyName and PortNumber into a PortDevice slot indexed by the
 * COM number and adds the name to a list. When opening a key to change its permissions throws
 * SecurityException, the rights step returns early but the key is still parsed.
 */
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using Torsalin.Common.Security;
using System.IO;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Priravo.Bkpo.UI.Controls.NavReceiver
{
    class ComPortWorker
    {
        public object PortNames;
        public object PortNumbers;

         /// <summary>
         /// Building the object runs the whole registry scan synchronously on the calling thread.
         /// </summary>
         public ComPortWorker()
        {
            FillPortNames();
        }
       
        public void FillPortNames()
        {
            ParsRegistryForCOM();
        }

        public void ParsRegistryForCOM()
        {

            // OpenSubKey opens the key read-only here; a null result makes ScanRegKeysForCOM
            // return at once.
            RegistryKey currentkey = Registry.LocalMachine.OpenSubKey("System\\CurrentControlSet\\Enum");
            ScanRegKeysForCOM(currentkey);
        }


        /// <summary>
        /// Holds the registry values read for one port; Number stays null when the key has no
        /// PortNumber value.
        /// </summary>
        private class PortDevice
        {
            private string name;
            private string number;
            private string friendlyname;
            public string Number
            {
                get
                {
                    return number;
                }
                set
                {
                    number = value;
                }
            }
            public string Name
            {
                get
                {
                    return name;
                }
                set
                {
                    name = value;
                }
            }
            public string FriendlyName
            {
                get
                {
                    return friendlyname;
                }
                set
                {
                    friendlyname = value;
                }
            }
        }

        /// <summary>
        /// Reads PortName from one "Device Parameters" key. Names starting with "lpt" are skipped,
        /// case-insensitively. A name "comN", in any case, gives its number as the index, so "COM7"
        /// becomes 7 and "com12" becomes 12. Any other name gets "-1".
        /// </summary>
        private void ParseRegistry(RegistryKey rk, PortDevice[] result, List<string> ports)
        {
            string currentportname;

            string currentportnumber;
            string friendlyname;
            // currentportname is null when PortName is absent, and then the whole block below is
            // skipped.
            currentportname = (rk.GetValueNames().Contains("PortName")) ? rk.GetValue("PortName").ToString() : null;
            try
            {

                if (!string.IsNullOrEmpty(currentportname)
                    && !currentportname.ToLower().StartsWith("lpt"))
                {
                    // The Length > 3 test keeps a bare "COM" out of the digit check, where All
                    // over an empty string would be true.
                    if (currentportname.Length > 3 && currentportname.ToLower().StartsWith("com")
                        && currentportname.Substring(3).All(Char.IsDigit))
                    {
                        currentportnumber = currentportname.Substring(3);
                    }
                    else currentportnumber = "-1";
                    // For "-1", int.Parse gives -1 and the array index throws
                    // IndexOutOfRangeException. The same happens for numbers over 256, such as
                    // "COM300", and digit strings too long for int throw OverflowException. The
                    // catch then returns, so such ports are neither stored nor added to ports.
                    result[int.Parse(currentportnumber)] = new PortDevice();

                    if (rk.GetValueNames().Contains("PortName")) result[int.Parse(currentportnumber)].Name = rk.GetValue("PortName").ToString();
                    if (rk.GetValueNames().Contains("FriendlyName")) result[int.Parse(currentportnumber)].FriendlyName = rk.GetValue("FriendlyName").ToString();
                    else result[int.Parse(currentportnumber)].FriendlyName = "Неизвестный";
                    if (rk.GetValueNames().Contains("PortNumber")) result[int.Parse(currentportnumber)].Number = rk.GetValue("PortNumber").ToString();

                    // Reached only after every assignment above succeeded, so ports holds just the
                    // names that got an array slot.
                    ports.Add(currentportname);

                }
            }
            catch (Exception ex)
            {
                return;
            }

        }

        public void ScanRegKeysForCOM(RegistryKey rk)
        {
            List<string> portslist = new List<string>();
            // A new array and list are made on each call, including each recursive one. Neither is
            // returned. There is one slot for each port number up to COM256.
            PortDevice[] result = new PortDevice[257];
            string currentkeyname;
            RegistryKey subkey;
            // A key with no subkeys ends the walk here, before the "Device Parameters" test, so
            // such a key is parsed only if it has at least one subkey of its own.
            if (rk == null || !(rk.SubKeyCount > 0)) return;
            if ((currentkeyname = rk.Name).Contains("Device Parameters"))
            {
                // rk.Name is the full path, e.g.
                // "HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\A\B\Device Parameters".
                // Cutting through "CurrentControlSet\Enum\" and prefixing
                // "System\CurrentControlSet\Enum\" gives the HKLM-relative
                // "System\CurrentControlSet\Enum\A\B\Device Parameters".
                SetWriteAccessToRegistryAllSids("HKEY_LOCAL_MACHINE", "System\\CurrentControlSet\\Enum\\" + rk.Name.Substring(rk.Name.IndexOf("CurrentControlSet\\Enum\\") + "CurrentControlSet\\Enum\\".Length));
                ParseRegistry(rk, result, portslist);
            }
            else
            {
                foreach (string subkeyname in rk.GetSubKeyNames())
                {
                    // Subkeys that OpenSubKey cannot open (null) are skipped. The walk never goes
                    // below a "Device Parameters" key, since that branch parses instead of
                    // descending.
                    if (currentkeyname.Contains("Device Parameters") || null == (subkey = rk.OpenSubKey(subkeyname))) continue;


                    ScanRegKeysForCOM(subkey);
                }
            }

        }

        /// <summary>
        /// Only "HKEY_LOCAL_MACHINE" or "HKLM" as StartReg lead to any change; other values return.
        /// The loop body runs once. It opens Path with rights to read and change permissions, takes
        /// the key owner's SID, removes some existing rules, adds a ReadKey allow rule for the
        /// owner that reaches immediate subkeys only, and writes the ACL back.
        /// </summary>
        public static void SetWriteAccessToRegistryAllSids(object StartReg, object Path)
        {
            for (int i = 0; i < 1; i++)
            {
                string info;
                RegistrySecurity objACL;
                RegistryKey key;
                bool bModified = false;
                info = Path + "\\";
               

                switch (StartReg)
                {
                    case ("HKEY_LOCAL_MACHINE"):
                    case ("HKLM"): try { key = Registry.LocalMachine.OpenSubKey(info, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.ReadPermissions | RegistryRights.ChangePermissions); } catch (SecurityException) { return; } break;

                    default: return;
                }
                if (key == null) return;
                objACL = key.GetAccessControl();
                SecurityIdentifier aceUserSid = (SecurityIdentifier)objACL.GetOwner(typeof(SecurityIdentifier));

                RegistryAccessRule rule =
                    new RegistryAccessRule(aceUserSid,
                    RegistryRights.ReadKey,
                    InheritanceFlags.ContainerInherit,
                    PropagationFlags.NoPropagateInherit,
                    AccessControlType.Allow);

                // Look for rights in all rules matching SID and remove
                AuthorizationRuleCollection rights = objACL.GetAccessRules(false, false, typeof(SecurityIdentifier));

                foreach (AuthorizationRule aceIdentifiedRule in rights)
                {
                    // Every rule in the collection is tested, whatever its SID. Removals edit
                    // objACL, not the collection being looped over.
                    RegistryAccessRule aceRule = aceIdentifiedRule as RegistryAccessRule;

                    // Clean false entries from rule first
                    if (aceRule.InheritanceFlags != InheritanceFlags.ContainerInherit && aceRule.InheritanceFlags != InheritanceFlags.None)
                    {
                        objACL.RemoveAccessRule(aceRule);
                        bModified = true;
                    }

                    // A rule lacking any part of WriteKey that has propagation flags set is also
                    // dropped; one rule can meet both tests.
                    if ((aceRule.RegistryRights & RegistryRights.WriteKey) != RegistryRights.WriteKey && aceRule.PropagationFlags != PropagationFlags.None)
                    {
                        objACL.RemoveAccessRule(aceRule);
                        bModified = true;
                    }
                }

                // The three WriteKey variants for the owner are removed only when the loop changed
                // something.
                if (bModified)
                {
                    objACL.RemoveAccessRule(
                        new RegistryAccessRule(aceUserSid, RegistryRights.WriteKey, InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow));

                    objACL.RemoveAccessRule(
                        new RegistryAccessRule(aceUserSid, RegistryRights.WriteKey, InheritanceFlags.None, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));

                    objACL.RemoveAccessRule(
                        new RegistryAccessRule(aceUserSid, RegistryRights.WriteKey, InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow));
                }

                // Add user rights with clean rule
                objACL.AddAccessRule(rule);

                // The ReadKey rule added above is written even when nothing was removed.
                key.SetAccessControl(objACL);
                key.Close();
            }
        }
    }
}
