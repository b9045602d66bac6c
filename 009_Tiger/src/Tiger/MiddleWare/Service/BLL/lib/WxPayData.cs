using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace Tiger.MiddleWare.Service.BLL.lib
{
    /// <summary>
    /// 微信支付协议的数据：参数按名字排序保存，可转成/读自微信的 XML，转成 URL 参数串，并以商户 API 密钥签名(MD5)。
    /// </summary>
    public class WxPayData
    {
        private SortedDictionary<string, object> m_values = new SortedDictionary<string, object>();

        public void SetValue(string key, object value)
        {
            m_values[key] = value;
        }

        public object GetValue(string key)
        {
            object o = null;
            m_values.TryGetValue(key, out o);
            return o;
        }

        public bool IsSet(string key)
        {
            object o = null;
            m_values.TryGetValue(key, out o);
            return null != o;
        }

        public SortedDictionary<string, object> GetValues()
        {
            return m_values;
        }

        /// <summary>
        /// 转成微信的 XML：字符串值放在 CDATA 里，数值原样；值为 null 的字段不合法。
        /// </summary>
        public string ToXml()
        {
            if (0 == m_values.Count)
            {
                throw new WxPayException();
            }
            StringBuilder xml = new StringBuilder("<xml>");
            foreach (KeyValuePair<string, object> pair in m_values)
            {
                if (pair.Value == null)
                {
                    throw new WxPayException();
                }
                if (pair.Value.GetType() == typeof(int))
                {
                    xml.Append("<" + pair.Key + ">" + pair.Value + "</" + pair.Key + ">");
                }
                else if (pair.Value.GetType() == typeof(string))
                {
                    xml.Append("<" + pair.Key + "><![CDATA[" + pair.Value + "]]></" + pair.Key + ">");
                }
                else
                {
                    throw new WxPayException();
                }
            }
            xml.Append("</xml>");
            return xml.ToString();
        }

        /// <summary>
        /// 读微信返回的 XML，把根下每个元素作为字符串参数。
        /// </summary>
        public SortedDictionary<string, object> FromXml(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                throw new WxPayException();
            }
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(xml);
            foreach (XmlNode xn in xmlDoc.FirstChild.ChildNodes)
            {
                XmlElement xe = xn as XmlElement;
                if (xe != null)
                {
                    m_values[xe.Name] = xe.InnerText;
                }
            }
            return m_values;
        }

        /// <summary>
        /// 除 sign 及空值外的参数，按名字顺序连成 key=value&amp;...
        /// </summary>
        public string ToUrl()
        {
            StringBuilder buff = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in m_values)
            {
                if (pair.Value == null)
                {
                    throw new WxPayException();
                }
                if (pair.Key != "sign" && pair.Value.ToString() != "")
                {
                    buff.Append(pair.Key + "=" + pair.Value + "&");
                }
            }
            return buff.ToString().Trim('&');
        }

        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(m_values);
        }

        public string ToPrintStr()
        {
            StringBuilder str = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in m_values)
            {
                str.Append(pair.Key + "=" + (pair.Value == null ? "" : pair.Value.ToString()) + "<br>");
            }
            return str.ToString();
        }

        /// <summary>
        /// 签名：ToUrl() 之后接 &amp;key=API密钥，取 MD5 的大写十六进制。
        /// </summary>
        public string MakeSign()
        {
            string str = ToUrl() + "&key=" + WxPayConfig.KEY;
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

        /// <summary>
        /// 核对返回的签名；没有签名或签名不符时抛出 WxPayException。
        /// </summary>
        public bool CheckSign()
        {
            if (!IsSet("sign") || GetValue("sign").ToString() == "")
            {
                throw new WxPayException();
            }
            if (GetValue("sign").ToString() == MakeSign())
            {
                return true;
            }
            throw new WxPayException();
        }
    }
}
