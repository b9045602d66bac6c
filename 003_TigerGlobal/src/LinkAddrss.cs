/*
 * Holds a host string and an integer port, built from an int, numeric text or a decimal; ToString
 * renders them through retrieved format strings.
 */
using System;

namespace Tiger.Global
{
    /// <summary>
    /// ip地址模型
    /// </summary>
    public class LinkAddrss
    {
        private string _ipaddress;
        private int _name;

        public LinkAddrss(string url, int port)
        {
            Url = url;
            Port = port;
        }

        public LinkAddrss(string url, string port)
        {
            Url = url;
            int p;
            // Null, non-numeric or out-of-range text leaves p at 0, so Port becomes 0 rather than
            // throwing.
            int.TryParse(port, out p);
            Port = p;
        }

        public LinkAddrss(string url, decimal port)
        {
            Url = url;
            // The cast drops the fraction, e.g. 8080.9 becomes 8080, and throws OverflowException
            // outside the int range.
            Port = (int)port;
        }

        public string Url
        {
            get
            {
                return _ipaddress;
            }
            set
            {
                _ipaddress = value;
            }
        }

        public int Port
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public override string ToString()
        {
            string format = GetMessage(1366);
            if (!Url.StartsWith(GetMessage(1386)))
            {
                // Unless Url already starts with the retrieved prefix, it is rewritten in place,
                // so the stored Url itself changes on the first call.
                Url = string.Format(GetMessage(1404), Url);
            }
            return string.Format(format, Url, Port);
        }

        private static string GetMessage(int id)
        {
            return zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(id);
        }
    }
}
