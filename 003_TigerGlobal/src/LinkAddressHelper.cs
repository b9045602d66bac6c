/*
 * Parses address strings into host/port models and resolves relative links, both through
 * System.Uri.
 */
using System;

namespace Tiger.Global
{
    public static class LinkAddressHelper
    {
        public static bool ParseLinkAddress(string address, out LinkAddrss linkAddress)
        {
            linkAddress = null;
            // Null or empty input gives false and a null result; malformed text throws from the
            // Uri constructor instead.
            if (string.IsNullOrEmpty(address))
            {
                return false;
            }
            var url = new Uri(address);
            linkAddress = new LinkAddrss(url.Host, url.Port);
            return true;
        }

        public static string CombineUrl(string baseUri, string relativeUri)
        {
            Uri myBaseUri = new Uri(baseUri);
            return (new Uri(myBaseUri, relativeUri).ToString());
        }
    }
}
