/*
 * Produces lowercase hexadecimal keyed digests of UTF-8 text and checks them against an expected
 * value. HmacSign builds inner and outer 64-byte pads from the key, feeds them with the message
 * through an HmacMD5 instance in two passes, and turns the final bytes into text with toHex.
 * verifySign signs the source twice and compares the result with the supplied string.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using Tiger;

namespace Tiger.MiddleWare.Service.BLL.UMPay
{
    public class NormalSignUtil
    {
        public static string toHex(byte[] input)
        {
            StringBuilder buff = null;
            int i = 0;
            // A null array gives null rather than an empty string.
            if (input == null)
            {
                return null;
            }
            // Each byte yields exactly two characters, so capacity is twice the length; for byte
            // 0x0A, di is 10, below 16, so "0" then "a" gives "0a".
            buff = new StringBuilder(input.Length * 2);
            while (i < input.Length)
            {
                var di = input[i] & 0xff;
                if (di < 16)
                {
                    buff.Append("0");
                }
                buff.Append((di).ToString("x"));
                i++;
            }
            return buff.ToString();

        }

        /// <summary>
        /// Hmac签名实现
        /// </summary>
        /// <param name="aValue">需要签名的原消息</param>
        /// <param name="aKey">加解密私钥</param>
        /// <returns>加密的字符串</returns>
        public static string HmacSign(String aValue, String aKey)
        {
            byte[] k_ipad = new byte[64];
            byte[] k_opad = new byte[64];
            byte[] keyb;
            byte[] value;
            int i;

            keyb = Encoding.UTF8.GetBytes(aKey);
            value = Encoding.UTF8.GetBytes(aValue);

            // Positions past the end of the key keep the bare pad constants 0x36 and 0x5c (54 and
            // 92); the loop below XORs each key byte with the same constants.
            for (i = 0; i < 64; i++)
            {
                k_ipad[i] = 54;
                k_opad[i] = 92;
            }
            for (i = 0; i < keyb.Length; i++)
            {
                k_ipad[i] = (byte)(keyb[i] ^ 0x36);
                k_opad[i] = (byte)(keyb[i] ^ 0x5c);
            }
            HmacMD5 md = new HmacMD5();
            md.update(k_ipad, (uint)k_ipad.Length);
            md.update(value, (uint)value.Length);
            byte[] dg = md.finalize();
            // The same instance is reused for the outer pass over k_opad, followed by the first 16
            // bytes of the inner result dg.
            md.init();
            md.update(k_opad, (uint)k_opad.Length);
            md.update(dg, 16);
            string strHmac = toHex(md.finalize());
            return strHmac;
        }

        /// <summary>
        /// Hmac签名实现
        /// </summary>
        /// <param name="aValue">需要签名的原消息</param>
        /// <returns>加密的字符串</returns>
        public static String HmacSign(String aValue)
        {
            // Delegates to the two-argument overload with a fixed key string.
            String aKey = "";
            return HmacSign(aValue, aKey);
        }

        /// <summary>
        /// 验证Hmac签名
        /// </summary>
        /// <param name="source">需要签名的原消息</param>
        /// <param name="key">加解密私钥</param>
        /// <param name="hmac">签名后的消息</param>
        /// <returns>boolean 是否验证成功</returns>
        public static bool verifySign(String source, String key, String hmac)
        {
            // The source is signed with the fixed key, and that hex string is signed again with
            // the caller's key. The loop body runs once: a null or empty result breaks out to
            // false, otherwise the case-sensitive string comparison decides.
            String checkHmac = HmacSign(HmacSign(source), key);
            for (int i = 0; i < 1; i++)
            {
                if (string.IsNullOrEmpty(checkHmac))
                {
                    break;
                }
                if (checkHmac.Equals(hmac))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
