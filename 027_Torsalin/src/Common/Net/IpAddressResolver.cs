/*
 * Helpers that decide whether a host string means the local machine and turn host names or IP
 * strings into IPv4 IPAddress values. Both public resolve methods rely on the private
 * ResolveIpAddress, which tries a literal parse first and falls back to a DNS lookup, logging
 * before and after when a logger is given. ResolveLocalIpAddress also weighs the given IP against
 * the machine's own host name and prefers a non-loopback IPv4 result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

using Torsalin.Common.Logging;

namespace Torsalin.Common.Net
{
    public static class IpAddressResolver
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsLocalIpAddress(string hostOrIp, string localHostName)
        {
            // True when the string equals the local host name ignoring case, or is the IPv4
            // loopback literal; forms such as "localhost" or "::1" match only if they equal
            // localHostName.
            return string.Equals(hostOrIp, localHostName, StringComparison.InvariantCultureIgnoreCase) || hostOrIp == "127.0.0.1";
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CheckLocalHostNameByIp(string hostOrIp)
        {
            // Only the IPv4 loopback literal is mapped to the machine's DNS host name; any other
            // value, null included, is returned unchanged.
            return hostOrIp == "127.0.0.1" ? Dns.GetHostName() : hostOrIp;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IPAddress ResolveLocalIpAddress(string ip, Logger logger = null)
        {
            // IPAddress.Parse throws FormatException for a non-literal string, so ip must be an
            // address, not a host name.
            var localCandidates = new List<IPAddress>()
            {
                IPAddress.Parse(ip),
                ResolveIpAddress(Dns.GetHostName(), logger),
            };

            var localCandidatesFiltered = localCandidates.Where(t => t != null && t.AddressFamily == AddressFamily.InterNetwork);
            return localCandidatesFiltered.FirstOrDefault(t => !IPAddress.IsLoopback(t)) ?? localCandidatesFiltered.FirstOrDefault();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IPAddress ResolveRemoteIpAddress(string ip, Logger logger = null)
        {
            return ResolveIpAddress(ip, logger);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IPAddress ResolveIpAddress(object ip, Logger logger = null)
        {
            IPAddress resultIpAddress;

            if (logger != null)
            {
                logger.Debug(string.Format("Resolving IP address for '{0}': {1}", ip, string.Empty));
            }

            IPAddress parsedIpAddress;
            // ip is typed as object and converted with ToString, so a null argument throws
            // NullReferenceException here.
            if (IPAddress.TryParse(ip.ToString(), out parsedIpAddress))
            {
                resultIpAddress = parsedIpAddress;
            }
            else
            {
                var hostEntry = Dns.GetHostEntry(ip.ToString());
                // Takes the first IPv4 entry, so a host with only IPv6 addresses gives null;
                // GetHostEntry throws when the name cannot be resolved.
                resultIpAddress = hostEntry.AddressList.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            }

            if (logger != null)
            {
                logger.Debug(string.Format("Resolving IP address for '{0}': {1}", ip, resultIpAddress != null ? resultIpAddress.ToString() : string.Empty));
            }
            return resultIpAddress;
        }
    }
}
