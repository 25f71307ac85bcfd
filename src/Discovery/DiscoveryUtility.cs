using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace Jalrovik.Driver.DeviceSettingsApp.Discovery
{
    internal static class DiscoveryUtility
    {
        /// <summary>
        /// Normalize an IP address
        /// </summary>
        /// <param name="IpAddress">IP address</param>
        /// <returns>The normalized IP address, or null if it is invalid.</returns>
        public static string NormalizeIpAddress(string IpAddress)
        {
            if (String.IsNullOrEmpty(IpAddress))
            {
                return null;
            }

            IPAddress ipAddress = null;
            if (!IPAddress.TryParse(IpAddress, out ipAddress))
            {
                return null;
            }

            return ipAddress.ToString();
        }

        /// <summary>
        /// Convert an IP address to IPv4
        /// </summary>
        /// <param name="ipAddress">IP address</param>
        /// <returns>The first IPv4 address resolved for the IP address, or an empty string.</returns>
        public static string ConvertToIPv4Address(string ipAddress)
        {
            if (String.IsNullOrEmpty(ipAddress))
            {
                return String.Empty;
            }

            IPAddress parsedIP;
            if (!IPAddress.TryParse(ipAddress, out parsedIP))
            {
                return String.Empty;
            }

            try
            {
                // Does a reverse lookup and returns the first IPv4 address found; lookup failures
                // and lists without one give an empty string.
                return Dns.GetHostEntry(parsedIP).AddressList.First(x => x.AddressFamily == AddressFamily.InterNetwork).ToString();
            }
            catch (Exception)
            {
                // The user may have specified an invalid DNS name
            }

            return String.Empty;
        }

        /// <summary>
        /// Converting OID string to IP address string
        /// </summary>
        public static string ConvertOIDtoIPv6Address(string OidString)
        {
            if (String.IsNullOrEmpty(OidString))
            {
                return String.Empty;
            }

            // Insert a colon every 4 characters into an IPv6 string
            string pattern = ".{4}";
            string replacement = "$0:";
            string IpAddressString = Regex.Replace(OidString.Replace(" ", ""), pattern, replacement).TrimEnd(':');

            IPAddress parsedIP = null;
            if (!IPAddress.TryParse(IpAddressString, out parsedIP))
            {
                return String.Empty;
            }

            return parsedIP.ToString();
        }

        public static bool IsIPv6(string ipAddress)
        {
            if (String.IsNullOrEmpty(ipAddress))
            {
                return false;
            }

            IPAddress parsedIP;
            if (!IPAddress.TryParse(ipAddress, out parsedIP))
            {
                return false;
            }

            // Literal addresses only; host names return false.
            return (parsedIP.AddressFamily == AddressFamily.InterNetworkV6);
        }
    }
}
