/*
 * Converts RSA keys between Base64 DER encodings (PKCS#8 for private keys, SubjectPublicKeyInfo
 * for public keys) and the .NET XML RSAKeyValue format, using BouncyCastle for parsing and
 * encoding. Each direction is its own static method, and the private and public variants are
 * separate. Turning a private key into XML pads the CRT fields to fixed lengths through
 * ToFixedLength. Turning XML back into a key reads each element as an unsigned big-endian number.
 */
using System;
using System.Xml;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace Tiger.MiddleWare.Service.BLL.FuYou
{
    /// <summary>
    /// RSA转换类（.net和JAVA的XML私钥不同需要转换）
    /// </summary>
    internal class RSAConverter
    {
        /// <summary>
        /// 密钥转换(java to .net)
        /// </summary>
        /// <param name="privateKey">java privateKey </param>
        /// <returns>.net privateKey</returns>
        public static String RSAPrivateKeyJava2DotNet(Object privateKey)
        {
            // The argument must be a string. A key that is not an RSA CRT private key fails the
            // cast with an InvalidCastException.
            var key = (RsaPrivateCrtKeyParameters)PrivateKeyFactory.CreateKey(Convert.FromBase64String((String)privateKey));
            int modLen = key.Modulus.ToByteArrayUnsigned().Length;
            // Rounds up for odd lengths. A 256-byte modulus (2048 bits) gives 128, and a 129-byte
            // modulus gives 65.
            int halfLen = (modLen + 1) / 2;
            // .NET's XML import expects P, Q, DP, DQ and InverseQ to be half the modulus length
            // and D to be the full length. ToByteArrayUnsigned drops leading zero bytes, so these
            // fields are padded, while Modulus and Exponent are written as-is.
            return String.Format("<RSAKeyValue><Modulus>{0}</Modulus><Exponent>{1}</Exponent><P>{2}</P><Q>{3}</Q><DP>{4}</DP><DQ>{5}</DQ><InverseQ>{6}</InverseQ><D>{7}</D></RSAKeyValue>",
                                  Convert.ToBase64String(key.Modulus.ToByteArrayUnsigned()),
                                  Convert.ToBase64String(key.PublicExponent.ToByteArrayUnsigned()),
                                  Convert.ToBase64String(ToFixedLength(key.P, halfLen)),
                                  Convert.ToBase64String(ToFixedLength(key.Q, halfLen)),
                                  Convert.ToBase64String(ToFixedLength(key.DP, halfLen)),
                                  Convert.ToBase64String(ToFixedLength(key.DQ, halfLen)),
                                  Convert.ToBase64String(ToFixedLength(key.QInv, halfLen)),
                                  Convert.ToBase64String(ToFixedLength(key.Exponent, modLen)));
        }

        /// <summary>
        /// Left-pads with zero bytes so the value keeps its big-endian meaning. For example, a
        /// 127-byte value with length 128 gets one leading zero. A value already at or over the
        /// length is returned unchanged, never truncated.
        /// </summary>
        private static byte[] ToFixedLength(Org.BouncyCastle.Math.BigInteger value, int length)
        {
            byte[] bytes = value.ToByteArrayUnsigned();
            if (bytes.Length >= length)
                return bytes;
            byte[] padded = new byte[length];
            Buffer.BlockCopy(bytes, 0, padded, length - bytes.Length, bytes.Length);
            return padded;
        }

        /// <summary>
        /// 密钥转换(.net to java)
        /// </summary>
        /// <param name="privateKey">.net privateKey </param>
        /// <returns>java privateKey(PCKS#8)</returns>
        public static String RSAPrivateKeyDotNet2Java(Object privateKey)
        {
            var doc = new XmlDocument();
            doc.LoadXml((String)privateKey);
            // Sign 1 reads the bytes as a positive magnitude, so a first byte of 0x80 or above is
            // not taken as negative. If an element is missing, indexing the empty node list leads
            // to an exception.
            var m = new Org.BouncyCastle.Math.BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("Modulus")[0].InnerText));
            var p = new Org.BouncyCastle.Math.BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("P")[0].InnerText));
            var q = new Org.BouncyCastle.Math.BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("Q")[0].InnerText));
            var dp = new Org.BouncyCastle.Math.BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("DP")[0].InnerText));
            var dq = new Org.BouncyCastle.Math.BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("DQ")[0].InnerText));
            var qinv = new Org.BouncyCastle.Math.BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("InverseQ")[0].InnerText));
            var d = new Org.BouncyCastle.Math.BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("D")[0].InnerText));
            var e = new Org.BouncyCastle.Math.BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("Exponent")[0].InnerText));
            // The arguments follow BouncyCastle's order: modulus, public exponent, private
            // exponent, p, q, dP, dQ, qInv. Here e is the XML Exponent and d is the private
            // exponent.
            return Convert.ToBase64String(PrivateKeyInfoFactory.CreatePrivateKeyInfo(new RsaPrivateCrtKeyParameters(m, e, d, p, q, dp, dq, qinv)).ToAsn1Object().GetEncoded());
        }

        /// <summary>
        /// 公钥 java 2 .net
        /// </summary>
        /// <param name="publicKey"></param>
        /// <returns></returns>
        public static string RSAPublicKeyJava2DotNet(Object publicKey)
        {
            // The argument must be Base64 of a DER SubjectPublicKeyInfo holding an RSA key, or the
            // cast fails.
            RsaKeyParameters key = (RsaKeyParameters)PublicKeyFactory.CreateKey(Convert.FromBase64String((String)publicKey));
            return String.Format("<RSAKeyValue><Modulus>{0}</Modulus><Exponent>{1}</Exponent></RSAKeyValue>",
                                  Convert.ToBase64String(key.Modulus.ToByteArrayUnsigned()),
                                  Convert.ToBase64String(key.Exponent.ToByteArrayUnsigned()));
        }

        /// <summary>
        /// 公钥 .net 2 java
        /// </summary>
        /// <param name="publicKey"></param>
        /// <returns></returns>
        public static string RSAPublicKeyDotNet2Java(Object publicKey)
        {
            XmlDocument doc = null;
            Org.BouncyCastle.Math.BigInteger exponent, modulus;
            if (doc == null)
            {
                doc = new XmlDocument();
                doc.LoadXml((String)publicKey);
            }
            modulus = new Org.BouncyCastle.Math.BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("Modulus")[0].InnerText));
            exponent = new Org.BouncyCastle.Math.BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("Exponent")[0].InnerText));

            // The false flag marks the parameters as public. The result is the DER-encoded
            // SubjectPublicKeyInfo in Base64.
            return Convert.ToBase64String(SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(new RsaKeyParameters(false, modulus, exponent)).ToAsn1Object().GetDerEncoded());
        }
    }
}
