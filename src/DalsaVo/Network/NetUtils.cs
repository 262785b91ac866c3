/*
 * Finds the machine's local IPv4 address as text. Only interfaces that are up are searched,
 * Ethernet before Wi-Fi, and the first IPv4 unicast address found is returned. An empty string
 * means neither kind of interface had one.
 */
using DalsaVo.Log;
using DalsaVo.Text;
using System.Net.Sockets;

namespace DalsaVo.Network
{
    public class NetUtils
    {
        /// <summary>
        /// 得到IPV4
        /// </summary>
        public static string getIpV4()
        {
            string IP = GetLocalIPv4(System.Net.NetworkInformation.NetworkInterfaceType.Ethernet);
            // Wi-Fi is searched only when no Ethernet address was found.
            if (string.IsNullOrWhiteSpace(IP))
            {
                IP = GetLocalIPv4(System.Net.NetworkInformation.NetworkInterfaceType.Wireless80211);
            }
            return IP;
        }

        /// <summary>
        /// 得到Ipv4
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private static string GetLocalIPv4(System.Net.NetworkInformation.NetworkInterfaceType type)
        {
            // With several matching interfaces, the first one in this enumeration decides the
            // result.
            foreach (System.Net.NetworkInformation.NetworkInterface item in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
            {
                if (item.NetworkInterfaceType == type && item.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up)
                {
                    foreach (System.Net.NetworkInformation.UnicastIPAddressInformation ip in item.GetIPProperties().UnicastAddresses)
                    {
                        // IPv6 addresses are skipped.
                        if (ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        {
                            return ip.Address.ToString();
                        }
                    }
                }
            }
            // Empty rather than null, which the caller's blank check expects.
            return string.Empty;
        }
    }
}
