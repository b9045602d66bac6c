/*
 * Keeps one shared helper instance, created by the static constructor and replaced by Reload, that
 * callers reach through the _MoblieAppHelper property. Close unsubscribes by blanking the agent
 * and notice address options and reports the result through its ref message. GetLocalIP resolves
 * the machine's own host name and returns the first address matching a dotted four-group digit
 * pattern.
 */
using System;
using System.Windows.Forms;
using Tiger.Utility;
using System.ServiceModel;
using Tiger.MiddleWare.Business;
using Tiger.Global;
using Tiger.Utility.Product;
using System.Net;
using System.Text.RegularExpressions;
using System.Net.Sockets;



namespace Tiger.MiddleWare.UI.Action.MoblieApp
{
    class MoblieAppHelper
    {
        public MoblieAppHelper() { }

        /// <summary>
        /// Typed as object, so the property casts on every read; the static constructor and Reload
        /// are the only places that assign it.
        /// </summary>
        private static object _appHelper;

        /// <summary>
        /// Swaps in a fresh instance; any caller still holding the earlier reference from
        /// _MoblieAppHelper keeps using that old object.
        /// </summary>
        public static void Reload()
        {
            _appHelper = new MoblieAppHelper();
        }

        static MoblieAppHelper()
        {
            _appHelper = new MoblieAppHelper();
        }



        public static MoblieAppHelper _MoblieAppHelper
        {
            get
            {
                return (MoblieAppHelper)_appHelper;
            }
        }


        /// <summary>
        /// 注销订阅地址
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool Close(ref string message)
        {

         

            // If either write throws, the method returns false with the full exception text in
            // message, and the agent option may already be blank while the notice option is not.
            try
            {

                // Writes an empty string to the agent and notice address options, which the
                // settings panel fills with the server addresses.
                GlobalHelper._Global.SetSysOptionValue("agent_srv_addr", "");
                GlobalHelper._Global.SetSysOptionValue("notice_srv_addr", "");

           
                message = "取消订阅成功";
                return true;
            }
            catch (Exception exp)
            {
                message = exp.ToString();
                return false;
            }
        }





        /// <summary>
        ///  获取本机IP
        /// </summary>
        private string GetLocalIP()
        {
            // Returns only the matched part of the first address whose text fits the pattern; it
            // returns an empty string when no address fits or when the DNS lookup throws, since
            // the catch swallows everything.
            try
            {

                string strHostName = Dns.GetHostName();
                IPAddress[] strHostAddresses = Dns.GetHostAddresses(strHostName);

                for (int i = 0; i < strHostAddresses.Length; i++)
                {

                    Match match = Regex.Match(strHostAddresses[i].ToString(), @"(\d{1,3}.){3}\d{1,3}");
                    if (match.Success)
                    {
                        string IP = match.Value;
                        return IP;
                    }


                }
            }
            catch
            {
            }
            return "";



        }







    }
}
