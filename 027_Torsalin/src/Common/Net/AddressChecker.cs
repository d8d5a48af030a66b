using Torsalin.Common.Data;
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.Serialization;
using System.Net.Sockets;

namespace Torsalin.Common.Net
{
    /// <summary>
    /// Represents address checker.
    /// </summary>
    [DataContract]
    class AddressChecker : IDisposable
    {
        #region Fields

        /// <summary>
        /// Set once disposal has run, so that a repeated Dispose call can be recognised.
        /// </summary>
        private bool disposed = false;
        protected object workerDoneEvent = null;
        protected object workThread = null;
        private object fullAddress;
        /// <summary>
        /// Timeout held as an IntervalValue of int rather than a plain int.
        /// </summary>
        private IntervalValue<int> timeout = null;

        #endregion


        #region Constructor

        public AddressChecker( string fullAddress, int timeout )
        {

        }

        #endregion


        #region IDisposable Members

        public void Dispose()
        {

        }

        /// <summary>
        /// The flag separates a call from Dispose from a call made during finalization.
        /// </summary>
        private void Dispose( bool disposing )
        {

        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Check address availability.
        /// </summary>
        /// <returns>Returns true if sevice is responding, false otherwise.</returns>
        public bool Check()
        {
            return true;
        }

        #endregion


        #region Private Methods

        private void StartInternalThread()
        {

        }

        private void StopInternalThread( int waitTimeout )
        {

        }

        /// <summary>
        /// Internal thread procedure.
        /// </summary>
        private void ThreadProc()
        {

        }

        private IPAddress getIpAddress( string address )
        {
            return null;
            
        }

        #endregion


        #region Static Methods

        /// <summary>
        /// Checks that service located on specified address and port responding.
        /// </summary>
        public static bool CheckAddressAvailability( Object fullAddress )
        {
            return true;
        }

        #endregion
    }
}
