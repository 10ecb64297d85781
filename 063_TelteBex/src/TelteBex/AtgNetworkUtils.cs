/*
 * Lists this machine's IPv4 addresses on interfaces that are up, finds the mask for one of them,
 * and tests whether two addresses share a subnet. The address list and the mask lookup use the
 * same query, so both see the same interfaces.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace TelteBex
{
    /// <summary>The IPv4 addresses of this machine's network interfaces and their subnets.</summary>
    public static class AtgNetworkUtils
    {
        private static IEnumerable<UnicastIPAddressInformation> LocalUnicast()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
        }

        public static List<IPAddress> GetLocalIPAddresses()
        {
            return LocalUnicast().Select(a => a.Address).ToList();
        }

        public static string[] GetLocalIPAddressesStrings()
        {
            return GetLocalIPAddresses().Select(a => a.ToString()).ToArray();
        }

        /// <summary>The mask of the local interface that holds address; 255.255.255.255 when none does.</summary>
        public static IPAddress GetSubnetMask(IPAddress address)
        {
            var local = LocalUnicast().FirstOrDefault(a => a.Address.Equals(address));
            return local != null && local.IPv4Mask != null ? local.IPv4Mask : IPAddress.Broadcast;
        }

        public static bool IsInSameSubnet(IPAddress first, IPAddress second, IPAddress subnetMask)
        {
            byte[] a = first.GetAddressBytes(), b = second.GetAddressBytes(), mask = subnetMask.GetAddressBytes();
            // Mixed address families never match: an IPv4 address gives 4 bytes and an IPv6
            // address gives 16.
            if (a.Length != b.Length || a.Length != mask.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
                if ((a[i] & mask[i]) != (b[i] & mask[i]))
                    return false;
            return true;
        }
    }
}
