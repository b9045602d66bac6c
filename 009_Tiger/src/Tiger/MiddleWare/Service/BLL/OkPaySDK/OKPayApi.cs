/*
 * Sends signed XML payment requests over HTTP and parses the XML replies. Micropay first checks
 * four required fields and screens the code field by its first two digits; OrderQuery skips these
 * checks. Both then store a signature made from the client key in the passed object, which changes
 * it, and prefix the XML with its length. They log the request and reply, post to the base URL
 * plus a fixed path, and load the reply into a new OKPayData.
 */
using System;
using Tiger.MiddleWare.Service.BLL.OKpaySDK.lib;

namespace Tiger.MiddleWare.Service.BLL.OkPaySDK
{
    public class OKPayApi
    {
        /// <summary>
        /// Any failed check throws OKPayException before a signature is made or anything is sent.
        /// </summary>
        public static OKPayData Micropay(OKPayData inputObj, string clientKey, string mainUrl, int timeOut = 10)
        {
            if (!inputObj.IsSet(GetString(742094)))
            {
                throw new OKPayException(GetString(742118));
            }
            if (!inputObj.IsSet(GetString(742182)))
            {
                throw new OKPayException(GetString(742204));
            }
            if (!inputObj.IsSet(GetString(742266)))
            {
                throw new OKPayException(GetString(742292));
            }
            if (!inputObj.IsSet(GetString(742346)))
            {
                throw new OKPayException(GetString(742364));
            }

            string authCode = inputObj.GetValue(GetString(742346)).ToString().Trim();
            // Codes shorter than three characters are rejected here, so the two-character
            // Substring below cannot run past the end.
            if (authCode.Length < 3)
            {
                throw new OKPayException(GetString(742422));
            }

            int prefix = 0;
            // A non-numeric start leaves prefix at 0, so neither rule below matches: "AB123"
            // passes.
            int.TryParse(authCode.Substring(0, 2), out prefix);
            if (prefix == 28)
            {
                throw new OKPayException(GetString(742438));
            }
            // An 18-character code starting with "13" is rejected, but a 17-character one is not.
            if (prefix >= 10 && prefix <= 15 && authCode.Length == 18)
            {
                throw new OKPayException(GetString(742438));
            }

            // The signature is set before ToXml, so it is part of both the body and its length
            // prefix.
            inputObj.SetValue(GetString(725108), inputObj.MakeSign(clientKey));
            string xml = inputObj.GetXmlLength() + inputObj.ToXml();

            DateTime start = DateTime.Now;
            OKLog.Debug(GetString(742460), GetString(742480) + xml);
            string response = HttpService.Post(xml, mainUrl + GetString(742522), timeOut);
            OKLog.Debug(GetString(742460), GetString(742566) + response);

            TimeSpan elapsed = DateTime.Now - start;
            _ = elapsed.TotalMilliseconds;

            OKPayData outputData = new OKPayData();
            outputData.FromXml(response);
            return outputData;
        }

        /// <summary>
        /// Unlike Micropay, no fields are checked here, and the default timeout is 6 rather than
        /// 10.
        /// </summary>
        public static OKPayData OrderQuery(OKPayData inputObj, string clientKey, string mainUrl, int timeOut = 6)
        {
            string url = mainUrl + GetString(742610);

            inputObj.SetValue(GetString(725108), inputObj.MakeSign(clientKey));
            string xml = inputObj.GetXmlLength() + inputObj.ToXml();

            DateTime start = DateTime.Now;
            OKLog.Debug(GetString(742460), GetString(742670) + xml);
            string response = HttpService.Post(xml, url, timeOut);
            OKLog.Debug(GetString(742460), GetString(742716) + response);

            TimeSpan elapsed = DateTime.Now - start;
            _ = elapsed.TotalMilliseconds;

            OKPayData outputData = new OKPayData();
            outputData.FromXml(response);
            return outputData;
        }

        /// <summary>
        /// Passes the id to a helper and returns the string it gives back.
        /// </summary>
        private static string GetString(int id)
        {
            return zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(id);
        }
    }
}
