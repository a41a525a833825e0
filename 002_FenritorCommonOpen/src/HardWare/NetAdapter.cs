/*
 * Reports this machine's IP addresses, either by resolving the host name or by listing every
 * network interface. The interface list is joined into one string and kept in a static field,
 * which is reused on later calls unless the caller opts out.
 */
using System.Net;
using System.Net.NetworkInformation;

namespace Fenritor.Common.Open.HardWare
{
    /// <summary>
    /// 网卡
    /// </summary>
    public class NetAdapter
    {
        private static string serverIp = string.Empty;
        private static readonly object serverIpLock = new object();

        /// <summary>
        /// 获取客户端IP,如果服务器是在内网，会有问题
        /// </summary>
        /// <returns></returns>
        public static string GetAddsIp()
        {
            var name = Dns.GetHostName();
            var addresses = Dns.GetHostEntry(name).AddressList;
            // Takes only the first address in the order the resolver returns; an empty address
            // list would make this indexing throw.
            return addresses[0].ToString();
        }

        public static string GetServerIps(bool cacheable = true)
        {
            //每台机器的那个ip都是不会变的，缓存一下，不用每次循环一次
            if (!serverIp.IsDBNull() & cacheable)
            {
                return serverIp;
            }
            
            // The lock serializes rebuilds; the cached read above does not take it.
            lock(serverIpLock)
            {
                // Built in a local and stored once, so a caller skipping the lock on the cache path
                // never reads a partial list.
                var ips = string.Empty;
                var netInterfaces = NetworkInterface.GetAllNetworkInterfaces();
                foreach (var netInterface in netInterfaces)
                {
                    var unicastIPAddressInformationCollection = netInterface.GetIPProperties().UnicastAddresses;
                    if (unicastIPAddressInformationCollection.Count > 0)
                    {
                        foreach (var item in unicastIPAddressInformationCollection)
                        {
                            var ip = item.Address.ToString();
                            // Drops loopback and any address whose text contains "::", which
                            // covers most IPv6 forms such as fe80::1.
                            if (ip != "127.0.0.1" && ip != "::1" && !ip.Contains("::"))
                            {
                                ips += $"{ip}|";
                            }
                        }
                    }
                }
                serverIp = string.IsNullOrEmpty(ips) ? "" : ips.TrimEnd('|');
            }
            return serverIp;
        }
    }
}
