/*
 * Resolves a host name or address text through DNS and returns the first IPv4 address in the
 * resolver's order, or the first address of any family when there is no IPv4 one.
 */
using System.Net;
using System.Net.Sockets;

namespace Obnoza.FC.Classes
{
    /// <summary>
    /// 网络地址方法
    /// </summary>
    public sealed class Net
    {
        /// <summary>
        /// 取得主机的IP地址，优先返回IPv4地址
        /// </summary>
        /// <param name="host">主机名或IP</param>
        public static IPAddress GetIpFromHost(ref string host)
        {
            IPAddress[] addresses = Dns.GetHostAddresses(host);
            foreach (IPAddress address in addresses)
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    return address;
                }
            }
            return addresses[0];
        }
    }
}
