/*
 * Pre-requirements task that holds an IP address and answers its requirement check with success,
 * adding no disposal logic beyond its base class.
 */
using System;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;

namespace Torsalin.Server.Services.Core.Tasks
{
    public class CheckNetworkInterface : PreRequirementsTask
    {
        #region IDisposable Implementation

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #endregion

        #region Properties

        public string IPAddress { get; set; }

        #endregion

        #region Methods

        //Check whether network interface exists 
        //or its not already occupied
        protected override bool CheckPreRequirements()
        {
            // Returns true whatever IPAddress holds, so this task's check always passes.
            return true;
        }

        #endregion
    }
}
