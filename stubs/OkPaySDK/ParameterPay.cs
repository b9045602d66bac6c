// Stand-in for the OK-Pay SDK's request parameters: the fields the program sets, the local IP/MAC
// lookups, and ToPayData, which puts every field that is set into an OKPayData.
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;

namespace Tiger.MiddleWare.Service.BLL.OKpaySDK.lib
{
    public class ParameterPay
    {
        public string clientNo;
        public string merchantId;
        public string cashierNo;
        public string clientIP;
        public string clientMac;
        public string mercClientNo;
        public string currency;
        public string orderTime;
        public string payCode;
        public string totalAmount;
        public string requestId;
        public string oldRequestId;
        public string productDesc;
        public string productName;
        public string productId;
        public string validNum;
        public string validUnit;

        public string getip()
        {
            try
            {
                IPAddress ip = Dns.GetHostEntry(Dns.GetHostName()).AddressList.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
                return ip == null ? "127.0.0.1" : ip.ToString();
            }
            catch
            {
                return "127.0.0.1";
            }
        }

        public string getmac()
        {
            try
            {
                NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetPhysicalAddress().GetAddressBytes().Length == 6);
                return nic == null ? "" : string.Join("-", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
            }
            catch
            {
                return "";
            }
        }

        public OKPayData ToPayData()
        {
            OKPayData data = new OKPayData();
            foreach (FieldInfo f in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object v = f.GetValue(this);
                if (v != null)
                {
                    data.SetValue(f.Name, v);
                }
            }
            return data;
        }
    }
}

namespace Tiger.MiddleWare.Service.BLL.OKpaySDK.lib
{
    /// <summary>Stand-in for the OK-Pay SDK's order query parameters (same fields, those set are sent).</summary>
    public class ParameterOrderSearch : ParameterPay
    {
    }
}
