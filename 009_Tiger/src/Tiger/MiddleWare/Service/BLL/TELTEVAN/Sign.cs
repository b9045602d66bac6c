/*
 * Builds a signature by DES-encrypting the parameter text with an 8-character key cut from the
 * given merchant key, or from the configured one when none is given, then percent-escaping the
 * result one character at a time; any exception gives an empty string.
 */
using System;
using System.Text;
using System.Web;
using System.Security.Cryptography;
using Tiger.Global;

namespace Tiger.MiddleWare.Service.BLL.TELTEVAN
{
   internal class Sign
    {
        /// <summary> 
        /// CCB加密，签名用
        /// </summary>
        public static string MakeSign(object parameter, object mchKey)
        {
            try
            {
                string encrypt;
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                string key = (string)mchKey;
                // The key is the 8 characters starting 30 from the end, so it must be at least 30
                // long: a 32-character key gives characters 2 to 9, and a shorter one throws.
                if (string.IsNullOrEmpty(key))
                {
                    encrypt = Config.MchKey.Substring(Config.MchKey.Length - 30, 8);
                }
                else
                {
                    encrypt = key.Substring(key.Length - 30, 8);
                }
                encrypt = MD5Helper.CCBDESEncrypt((string)parameter, encrypt);

                char[] charArray = encrypt.ToCharArray();
                for (int i = 0; i < charArray.Length; i++)
                {
                    char be = charArray[i];
                    // A character that needs escaping encodes to more than one character, for
                    // example '/' to %2f, which is appended as %2F; a space encodes to '+', length
                    // 1, so it stays a plain space.
                    if (System.Web.HttpUtility.UrlEncode(be.ToString(), System.Text.Encoding.GetEncoding(1252)).Length > 1)
                    {
                        stringBuilder.Append(System.Web.HttpUtility.UrlEncode(be.ToString(), System.Text.Encoding.GetEncoding(1252)).ToUpper());
                        continue;
                    }
                    stringBuilder.Append(be);
                }
                return stringBuilder.ToString();


            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
