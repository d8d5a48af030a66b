/*
 * Static entry points for checking whether an address responds; each builds an AddressChecker,
 * runs one Check and disposes it, using a 5000 ms timeout unless a timeout is passed in.
 */
using System;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Runtime.Serialization;

namespace Torsalin.Common.Net
{
    [DataContract]
    public class NetLib
    {
        public static bool CheckAddressAvailability( String fullAddress )
        {
            return AddressChecker.CheckAddressAvailability( fullAddress );
        }

        public static bool CheckAddressAvailability( string fullAddress, int timeout )
        {
            using ( var checker = new AddressChecker( fullAddress, timeout ) )
            {
                return checker.Check();
            }
        }

        public static void CloseTcpConnectionsOnPort( int port )
        {

        }
    }
}
