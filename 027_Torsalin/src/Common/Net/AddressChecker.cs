/*
 * Decides whether an address answers by probing it on a background worker thread while the caller
 * waits on a ManualResetEvent for at most the timeout. Check clears the shared available flag,
 * starts the worker, waits, then drops the thread reference; the worker writes available and
 * signals the event on every path. A numeric port suffix selects a TCP connect, a bare host a
 * ping.
 */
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

        private bool disposed = false;
        protected object workerDoneEvent = null;
        protected object workThread = null;
        private object fullAddress;
        private IntervalValue<int> timeout = null;
        private bool available;

        #endregion


        #region Constructor

        public AddressChecker( string fullAddress, int timeout )
        {
            this.fullAddress = fullAddress;
            // Milliseconds: 5 s by default, from 100 ms to 1 min.
            this.timeout = new IntervalValue<int>( timeout, 5000, 100, 60000 );
        }

        #endregion


        #region IDisposable Members

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        private void Dispose( bool disposing )
        {
            if ( disposed )
                return;
            if ( disposing )
            {
                // A wait of 0 does not block; it only clears the thread reference before the event
                // is closed.
                StopInternalThread( 0 );
                var done = workerDoneEvent as System.Threading.ManualResetEvent;
                if ( done != null )
                    done.Close();
                workerDoneEvent = null;
            }
            disposed = true;
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Check address availability.
        /// </summary>
        /// <returns>Returns true if sevice is responding, false otherwise.</returns>
        public bool Check()
        {
            // Cleared first so a result left from an earlier check cannot be returned.
            available = false;
            StartInternalThread();
            // The worker is given the timeout; a check still running then counts as no answer.
            bool done = ( (System.Threading.ManualResetEvent)workerDoneEvent ).WaitOne( timeout.Value );
            StopInternalThread( 0 );
            // If the wait timed out, a worker that succeeds later may still set available, so done
            // keeps that late result from being reported.
            return done && available;
        }

        #endregion


        #region Private Methods

        private void StartInternalThread()
        {
            // The event is made once and reused; the Reset that follows drops the signal from the
            // previous check so the wait blocks until this worker ends.
            if ( workerDoneEvent == null )
                workerDoneEvent = new System.Threading.ManualResetEvent( false );
            ( (System.Threading.ManualResetEvent)workerDoneEvent ).Reset();
            var thread = new System.Threading.Thread( ThreadProc );
            thread.IsBackground = true;
            thread.Name = "AddressChecker";
            workThread = thread;
            thread.Start();
        }

        private void StopInternalThread( int waitTimeout )
        {
            var thread = workThread as System.Threading.Thread;
            // A connect still hanging is left to end on its own (it is a background thread).
            if ( thread != null )
                thread.Join( waitTimeout );
            workThread = null;
        }

        /// <summary>
        /// Internal thread procedure.
        /// </summary>
        private void ThreadProc()
        {
            try
            {
                // "host:port" checks that a service accepts connections on the port; a bare host
                // is pinged.
                string address = Convert.ToString( fullAddress );
                int port = 0;
                int colon = address.LastIndexOf( ':' );
                if ( colon > 0 && int.TryParse( address.Substring( colon + 1 ), out port ) )
                    address = address.Substring( 0, colon );

                IPAddress ip = getIpAddress( address );
                if ( ip != null )
                {
                    // A port of 0 or below, as in "host:-5", falls back to ping.
                    if ( port > 0 )
                    {
                        using ( var client = new TcpClient( ip.AddressFamily ) )
                        {
                            // A refused or unreachable connection throws and the catch turns it
                            // into false.
                            client.Connect( ip, port );
                            available = client.Connected;
                        }
                    }
                    else
                    {
                        using ( var ping = new Ping() )
                        {
                            available = ping.Send( ip, timeout.Value ).Status == IPStatus.Success;
                        }
                    }
                }
            }
            catch ( Exception )
            {
                available = false;
            }
            finally
            {
                var done = workerDoneEvent as System.Threading.ManualResetEvent;
                // Signalled on every path so Check stops waiting as soon as the worker ends; the
                // null check covers a Dispose that already cleared the field.
                if ( done != null )
                    done.Set();
            }
        }

        private IPAddress getIpAddress( string address )
        {
            IPAddress ip;
            // An address literal is used as is; otherwise DNS is asked and the first IPv4 result
            // preferred, then the first of any family, and null when the lookup returns nothing,
            // which leaves available false.
            if ( IPAddress.TryParse( address, out ip ) )
                return ip;
            IPAddress[] addresses = Dns.GetHostAddresses( address );
            foreach ( IPAddress candidate in addresses )
                if ( candidate.AddressFamily == AddressFamily.InterNetwork )
                    return candidate;
            return addresses.Length > 0 ? addresses[0] : null;
        }

        #endregion


        #region Static Methods

        /// <summary>
        /// Checks that service located on specified address and port responding.
        /// </summary>
        public static bool CheckAddressAvailability( Object fullAddress )
        {
            // Uses a fixed 5000 ms timeout and disposes the checker after one check.
            using ( var checker = new AddressChecker( Convert.ToString( fullAddress ), 5000 ) )
            {
                return checker.Check();
            }
        }

        #endregion
    }
}
