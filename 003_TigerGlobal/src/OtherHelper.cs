using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Tiger.Global
{
    /// <summary>
    /// 本机信息
    /// </summary>
    public static class OtherHelper
    {
        /// <summary>
        /// 本机标识：各网卡物理地址，以逗号分隔
        /// </summary>
        public static string GetGuid()
        {
            return string.Join(",", NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.GetPhysicalAddress().ToString())
                .Where(a => !string.IsNullOrEmpty(a)));
        }

        /// <summary>
        /// 第一块网卡的物理地址
        /// </summary>
        public static string GetMAC()
        {
            return GetGuid().Split(',')[0];
        }

        /// <summary>
        /// 本机第一个 IPv4 地址
        /// </summary>
        public static string getip()
        {
            IPAddress ip = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            return ip == null ? "127.0.0.1" : ip.ToString();
        }
    }
}
