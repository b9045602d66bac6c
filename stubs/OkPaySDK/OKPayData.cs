// Stand-in for the OK-Pay SDK's data class OKPayData: a sorted key/value set that turns into and from
// the gateway's XML and signs itself with the client key (MD5 over "k=v&...&key=clientKey", upper case).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace Tiger.MiddleWare.Service.BLL.OKpaySDK.lib
{
    public class OKPayData
    {
        private readonly SortedDictionary<string, object> m_values = new SortedDictionary<string, object>();

        public void SetValue(string key, object value)
        {
            m_values[key] = value;
        }

        public object GetValue(string key)
        {
            object o;
            m_values.TryGetValue(key, out o);
            return o;
        }

        public bool IsSet(string key)
        {
            object o;
            m_values.TryGetValue(key, out o);
            return o != null;
        }

        public string ToXml()
        {
            if (m_values.Count == 0)
            {
                throw new OKPayException("OKPayData数据为空!");
            }
            StringBuilder xml = new StringBuilder("<xml>");
            foreach (KeyValuePair<string, object> pair in m_values)
            {
                if (pair.Value == null)
                {
                    throw new OKPayException("OKPayData内部含有值为null的字段!");
                }
                xml.Append("<" + pair.Key + ">" + SecurityElementEscape(pair.Value.ToString()) + "</" + pair.Key + ">");
            }
            xml.Append("</xml>");
            return xml.ToString();
        }

        /// <summary>The length of the XML body in bytes (UTF-8), as eight digits, sent in front of the body.</summary>
        public string GetXmlLength()
        {
            return Encoding.UTF8.GetByteCount(ToXml()).ToString("D8");
        }

        public SortedDictionary<string, object> FromXml(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                throw new OKPayException("将空的xml串转换为OKPayData不合法!");
            }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            foreach (XmlNode node in doc.FirstChild.ChildNodes)
            {
                m_values[node.Name] = node.InnerText;
            }
            return m_values;
        }

        public string ToUrl()
        {
            StringBuilder buff = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in m_values)
            {
                if (pair.Key != "sign" && pair.Value != null && pair.Value.ToString() != "")
                {
                    buff.Append(pair.Key + "=" + pair.Value + "&");
                }
            }
            return buff.ToString().TrimEnd('&');
        }

        public string MakeSign(string clientKey)
        {
            string str = ToUrl() + "&key=" + clientKey;
            using (MD5 md5 = MD5.Create())
            {
                byte[] bs = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in bs)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString().ToUpper();
            }
        }

        private static string SecurityElementEscape(string s)
        {
            return System.Security.SecurityElement.Escape(s);
        }
    }

    public class OKPayException : Exception
    {
        public OKPayException(string msg) : base(msg)
        {
        }
    }

    /// <summary>Stand-in for the SDK's log: writes to the trace output.</summary>
    public class OKLog
    {
        public static void Debug(string className, string content)
        {
            System.Diagnostics.Trace.WriteLine("DEBUG " + className + " " + content);
        }

        public static void Error(string className, string content)
        {
            System.Diagnostics.Trace.WriteLine("ERROR " + className + " " + content);
        }
    }

    /// <summary>
    /// Stand-in for the SDK's HTTP transport. There is no OK-Pay gateway here: every post is answered
    /// as a refused call ("result" F), unless a test's own call sets Answer.
    /// </summary>
    public class HttpService
    {
        public static Func<string, string, string> Answer = (xml, url) => "<xml><result>F</result><msg>支付网关不可用</msg></xml>";

        public static string Post(string xml, string url, int timeout)
        {
            return Answer(xml, url);
        }
    }
}
