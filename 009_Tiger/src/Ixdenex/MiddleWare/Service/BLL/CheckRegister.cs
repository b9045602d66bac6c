/*
 * Tracks licensing state and limits how many terminals may be connected at once. The static
 * constructor reads flag strings and stored serial and register numbers once, fills OpenRights,
 * UserRights, licenseCount and the trial flag, then starts a background loop. ApplyUsersMiddleWare
 * admits or refreshes a terminal in the shared UsersDic while holding a Monitor lock on it,
 * refusing new terminals once the count reaches licenseCount. Every ten minutes the loop runs
 * CheckUsersNum to drop entries idle for more than three hours, and ClearTestUser removes a single
 * terminal's entry directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceModel.Activation;
using System.Threading;
using System.Management;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.NewHandler;
using TigerData.Client.Model;
using Tiger.Utility.Product;
using Tiger.Utility;
using Tiger.MobileReport.ClientModels;
namespace Tiger.MiddleWare.Service.BLL
{
	public partial class CheckRegister
	{
		/// <summary>
		///  静态成员
		/// </summary>
		static CheckRegister()
		{
		    // These objects are created before the try block so they exist even if initialisation
		    // fails; if it fails before licenseCount is assigned, licenseCount keeps its default
		    // of zero and ApplyUsersMiddleWare refuses every terminal.
		    UsersDic = new Dictionary<string, OnlineInfo>();
		    UserRights = new RightsInfo();
		    OpenRights = new RightsInfo();
		    try
		    {
		        string strRights = "0000000000000000";

		        // 取非盈界定版权限信息
		        string strOpenRights = GlobalHelper._Global.GetSysOptionValue("SP_OpenRights", "").ToLower();
		        if (!string.IsNullOrEmpty(strOpenRights))
		        {
		            // PadLeft aligns the flags from the right, so "101" becomes
		            // "0000000000000101"; a value longer than 16 characters keeps its extra
		            // characters and only the first 16 are read.
		            strOpenRights = strOpenRights.PadLeft(16, '0');
		            // Index 0 maps to CoinPurses and so on up to index 15 for YunPay; only the
		            // character '1' turns a right on.
		            OpenRights.CoinPurses = strOpenRights.Substring(0, 1) == "1" ? true : false;
		            OpenRights.Sweepstake = strOpenRights.Substring(1, 1) == "1" ? true : false;
		            OpenRights.IntegralPay = strOpenRights.Substring(2, 1) == "1" ? true : false;
		            OpenRights.SaveCardPay = strOpenRights.Substring(3, 1) == "1" ? true : false;
		            OpenRights.SendSms = strOpenRights.Substring(4, 1) == "1" ? true : false;
		            OpenRights.ZYESale = strOpenRights.Substring(5, 1) == "1" ? true : false;
		            OpenRights.Alipay = strOpenRights.Substring(6, 1) == "1" ? true : false;
		            OpenRights.WechatPay = strOpenRights.Substring(7, 1) == "1" ? true : false;
		            OpenRights.LJEVip = strOpenRights.Substring(8, 1) == "1" ? true : false;
		            OpenRights.Other = strOpenRights.Substring(9, 1) == "1" ? true : false;
		            OpenRights.NewWechatPay = strOpenRights.Substring(10, 1) == "1" ? true : false;
		            OpenRights.BestPay = strOpenRights.Substring(11, 1) == "1" ? true : false;
		            OpenRights.NaHuanSuan = strOpenRights.Substring(12, 1) == "1" ? true : false;
		            OpenRights.UMPay = strOpenRights.Substring(13, 1) == "1" ? true : false;
		            OpenRights.OkPay = strOpenRights.Substring(14, 1) == "1" ? true : false;
		            OpenRights.YunPay = strOpenRights.Substring(15, 1) == "1" ? true : false;
		        }
		        // These three payment rights are switched on after parsing, whatever the option
		        // held.
		        OpenRights.WechatPay = true;
		        OpenRights.Alipay = true;
		        OpenRights.NewWechatPay = true;

		        _MainSerialNo = ProductUtility.GetProductSerialNo(GlobalHelper._Global.GetDBHelper(), GlobalHelper._Global._MiddleWareArgs.Product.ProductType);
		        string strSerialNo = ProductUtility.GetProductRegisterNo(GlobalHelper._Global.GetDBHelper(), GlobalHelper._Global._MiddleWareArgs.Product.ProductType);
		        string _RegisterNo = "";
		        CheckRegistionResult1 a;
		        // Both numbers must be non-empty to use the registration path; otherwise the else
		        // branch builds a trial result.
		        if (!string.IsNullOrEmpty(_MainSerialNo) && !string.IsNullOrEmpty(strSerialNo))
		        {
		            _serialNo = ProductUtility.ValueAddSoftGetSerialNo(GlobalHelper._Global.GetDBHelper(), GlobalHelper._Global._MiddleWareArgs.Product.ProductType, "SP_V.3");
		            _RegisterNo = ProductUtility.ValueAddSoftGetRegisterNo(GlobalHelper._Global.GetDBHelper(), GlobalHelper._Global._MiddleWareArgs.Product.ProductType, "SP_V.3");
		            a = ProductUtility.ValueAddSoftCheckRegistion1(_serialNo, _RegisterNo);
		            // If the option is missing, the default is today's date, which means zero days
		            // have elapsed.
		            string _Trial = GlobalHelper._Global.GetSysOptionValue("SP_Trial_Date", DateTime.Now.ToString("yyyy-MM-dd"));
		            if (a.IsRegistion)
		            {
		                // A successful check stays in force for only 20 days after SP_Trial_Date.
		                // A date 10 days ago keeps it and takes the rights from SP_OpenRights; 21
		                // days ago, or an empty value, clears it and leaves licenseCount to the
		                // expiry path below. A date that cannot be parsed throws into the catch.
		                if (string.IsNullOrEmpty(_Trial) || (DateTime.Now - DateTime.Parse(_Trial)).TotalDays > 20)
		                {
		                    a.IsSystemTrial = false;
		                    a.IsRegistion = false;
		                    a.LicenseCount = 0;
		                }
		                else
		                {
		                    strRights = GlobalHelper._Global.GetSysOptionValue("SP_OpenRights", "").ToLower();
		                }
		            }
		            else if (!string.IsNullOrEmpty(_serialNo) && !string.IsNullOrEmpty(_RegisterNo))
		            {
		                // The number checked is _serialNo, then "X", then the last four register
		                // characters. licenseCount is filled through ref and copied into a. A
		                // register number shorter than four characters throws into the catch.
		                a.IsRegistion = GlobalHelper._Global.CheckSerailRegister(_serialNo + "X" + _RegisterNo.Substring(_RegisterNo.Length - 4, 4), _RegisterNo, ref licenseCount);
		                a.LicenseCount = licenseCount;
		                // The last four register characters are read as hex and written out in
		                // binary to form the flags: "00FF" gives 255, then "11111111", which is
		                // padded below to "0000000011111111", turning on indexes 8 to 15. Non-hex
		                // input throws into the catch.
		                strRights = Convert.ToString(Convert.ToInt32(_RegisterNo.Substring(_RegisterNo.Length - 4, 4), 16), 2);
		            }
		        }
		        else
		        {
		            // IsRegistion is false and IsSystemTrial is true, so licenseCount becomes 1000
		            // below.
		            CheckRegistionResult1 aTrial = new CheckRegistionResult1();
		            aTrial.IsSystemTrial = true;
		            aTrial.IsRegistion = false;
		            a = aTrial;
		            strRights = "0000000000000000";
		        }

		        // The same layout as OpenRights: pad on the left, then read indexes 0 to 15.
		        strRights = strRights.PadLeft(16, '0');
		        // 取产品权限信息
		        UserRights.CoinPurses = strRights.Substring(0, 1) == "1" ? true : false;
		        UserRights.Sweepstake = strRights.Substring(1, 1) == "1" ? true : false;
		        UserRights.IntegralPay = strRights.Substring(2, 1) == "1" ? true : false;
		        UserRights.SaveCardPay = strRights.Substring(3, 1) == "1" ? true : false;
		        UserRights.SendSms = strRights.Substring(4, 1) == "1" ? true : false;
		        UserRights.ZYESale = strRights.Substring(5, 1) == "1" ? true : false;
		        UserRights.Alipay = strRights.Substring(6, 1) == "1" ? true : false;
		        UserRights.WechatPay = strRights.Substring(7, 1) == "1" ? true : false;
		        UserRights.LJEVip = strRights.Substring(8, 1) == "1" ? true : false;
		        UserRights.Other = strRights.Substring(9, 1) == "1" ? true : false;
		        UserRights.NewWechatPay = strRights.Substring(10, 1) == "1" ? true : false;
		        UserRights.BestPay = strRights.Substring(11, 1) == "1" ? true : false;
		        UserRights.NaHuanSuan = strRights.Substring(12, 1) == "1" ? true : false;
		        UserRights.UMPay = strRights.Substring(13, 1) == "1" ? true : false;
		        UserRights.OkPay = strRights.Substring(14, 1) == "1" ? true : false;
		        UserRights.YunPay= strRights.Substring(15, 1) == "1" ? true : false;

		        // Precedence for licenseCount: the registered count first, then 1000 for a trial,
		        // then the stored expiry data.
		        IsSystemTrial = a.IsSystemTrial;
		        if (a.IsRegistion)
		        {
		            licenseCount = a.LicenseCount;
		        }
		        else if (a.IsSystemTrial)
		        {
		            licenseCount = 1000;
		        }
		        else
		        {
		            string _Expire = ProductUtility.ValueAddSoftGetExpireData(GlobalHelper._Global.GetDBHelper(), "SP_V.3");
		            // A non-null result means the expiry window is still open, so its LicenseCount
		            // applies and the trial flag makes rejections ask the user to register.
		            SoftDelayInfo sdi = CheckSoftDelayInfo(_Expire);
		            if (sdi != null)//是试用状态
		            {
		                licenseCount = sdi.LicenseCount;
		                IsSystemTrial = true;
		            }
		            else
		            {
		                licenseCount = 0;
		            }
		        }

		        // Any string with no '1' in it, such as a non-binary option value, collapses to
		        // all zeros.
		        _RightsStr = strRights.Contains("1") ? strRights : "0000000000000000";

		        // Runs only if initialisation got this far; the loop it starts never ends.
		        new Thread(ThreadCheckUsers).Start();

		    }
		   catch (System.Exception ex)
		    {
		        // The error is logged and not rethrown, so the class can still be used with
		        // whatever state was set before the failure.
		        GlobalHelper._Global.WriterErrorLogToDataBase("CheckRegister.cs", "初始化在线人数异常：" + ex.ToString());
		    }
		}
	    /// <summary>
        /// 在线用户数
        /// </summary>
		private static Dictionary<string, OnlineInfo> UsersDic;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<OnlineInfo> GetOnLineInfo()
        {
            // Returns a new list of the current values, taken without holding the lock.
            return UsersDic.Values.ToList();
        }
        /// <summary>
        /// 获取收款宝软件加密信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SoftDelayInfo CheckSoftDelayInfo(string encryptedData)
        {
            // Empty input is treated like an expired window.
            if (string.IsNullOrEmpty(encryptedData)) return null;
            // The decrypted parts are used as: index 0 customer name, index 1 print title, index 3
            // limit date.
            string[] infoArr = Utility.Encyption.RSADecryptData(encryptedData);
            SoftDelayInfo sdi = new SoftDelayInfo();
            try
            {
                sdi.CustomerName = infoArr[0].TrimEnd();
                sdi.PosPrintTitle = infoArr[1].TrimEnd();
                // The count is fixed at 1000, whatever the decrypted content says.
                sdi.LicenseCount = 1000;
                DateTime LID = new DateTime(2000, 1, 1);
                // If index 3 does not parse, TryParse sets LID to DateTime.MinValue, which is
                // before today, so the method returns null.
                DateTime.TryParse(infoArr[3], out LID);
                DateTime now = DateTime.Now.Date;
                // A limit date is accepted only from today up to today plus 30 days; today plus 31
                // days returns null.
                if (LID < now)
                {
                    return null;
                }
                if (now.AddDays(30) < LID)
                {
                    return null;
                }
                sdi.LimitedDate = LID;
            }
            catch
            {

                // Arrays that are too short throw IndexOutOfRangeException and end up here.
                return null;
            }
            return sdi;
        }
		/// <summary>
        /// 当前应用试用版权限
        /// </summary>
        public static RightsInfo UserRights;

        public static RightsInfo OpenRights;
        /// <summary>
        /// 当前应用允许同时登陆最大用户数
        /// </summary>
        public static int licenseCount;
        /// <summary>
        /// 当前应用是否处于试用状态，为ture时为试用状态
        /// </summary>
        private static bool IsSystemTrial;
		/// <summary>
        /// 序列号串(含权限)
        /// </summary>
        public static string _RightsStr;
        /// <summary>
        /// 普通版序列号
        /// </summary>
        public static string _serialNo;
        /// <summary>
        /// 中间件序列号
        /// </summary>
        public static string _MainSerialNo;
        /// <summary>
        /// Delegate that wraps CheckUsersNum, assigned lazily by the checker loop.
        /// </summary>
        private static CheckUsers cks;
        /// <summary>
        /// 线程检查用户
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ThreadCheckUsers()
        {
            while (true)
            {
                if (cks == null) cks = CheckUsersNum;
                // BeginInvoke runs the check on the thread pool, so the loop's timing does not
                // wait for the check to finish.
                var it =cks.BeginInvoke(null, null);
                // 600000 ms is 10 minutes between checks.
                Thread.Sleep(600000);//每隔10分钟检测一次
            }
        }
        /// <summary>
        /// 检查连接用户
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckUsersNum()
        {
            List<string> l = new List<string>();
            // Stale keys are collected first because removing entries while enumerating a
            // Dictionary throws; this scan runs before the lock is taken.
            foreach (var key in UsersDic.Keys)
            {
                TimeSpan ts = DateTime.Now - UsersDic[key].EndUserDate;
                // An entry last seen 3.5 hours ago is removed; one seen exactly 3 hours ago stays.
                if (ts.TotalHours > 3) l.Add(key);
            }
            var _UsersDic = UsersDic;
            // The dictionary instance itself is the lock object shared with ClearTestUser and
            // ApplyUsersMiddleWare.
            Monitor.Enter(_UsersDic);
            try
            {
                for (int i = 0; i < l.Count; i++)
                {
                    // Remove returns false for a key that is already gone, so a key removed in the
                    // meantime does no harm.
                    UsersDic.Remove(l[i]);
                }
            }
            finally
            {
                Monitor.Exit(_UsersDic);
            }
        }
        /// <summary>
        /// 删除测试用户
        /// </summary>
        /// <param name="terminalNo"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ClearTestUser(string branchNo, string terminalNo)
        {
            try
            {
                var _UsersDic = UsersDic;
                Monitor.Enter(_UsersDic);
                try
                {
                    // Dashes are stripped from both parts before joining, so branch "01-2" and
                    // terminal "T-9" give the key "012-T9".
                    string fid = (branchNo.Replace("-", "") + "-" + terminalNo.Replace("-", ""));
                    if (UsersDic.ContainsKey(fid))
                    {
                        // Any exception, such as a null argument, is swallowed by the outer catch,
                        // so this never throws.
                        UsersDic.Remove(fid);
                    }
                }
                finally
                {
                    Monitor.Exit(_UsersDic);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 申请连接数
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ApplyUsersMiddleWare(string branchNo, string terminalNo, ref string errMsg)
        {
            var _UsersDic = UsersDic;
            Monitor.Enter(_UsersDic);
            bool result;
            try
            {
                // A zero licenseCount refuses every terminal before any lookup.
                if (licenseCount == 0)
                {
                    errMsg = "没有使用权限";
                    result = false;
                }
                else
                {
                    try
                    {
                        string fid = (branchNo.Replace("-", "") + "-" + terminalNo.Replace("-", ""));
                        OnlineInfo oi;
                        // A terminal already in the dictionary is refreshed and admitted even when
                        // the cap is reached, so reconnecting does not use a new slot.
                        if (UsersDic.TryGetValue(fid, out oi))
                        {
                            oi.EndUserDate = DateTime.Now;//获取时间
                            result = true;
                            // Returning inside try still runs the finally block, which releases
                            // the lock.
                            return result;
                        }
                        // With a trial count of 1000, the 1001st distinct terminal is refused with
                        // the trial message.
                        if (UsersDic.Count >= licenseCount)
                        {
                            errMsg = "已达到系统支持的最大在线数，请联系管理员";
                            if (IsSystemTrial)
                            {
                                errMsg = "试用版已达到最大在线数，请注册后使用";
                            }
                            result = false;
                            return result;
                        }
                        oi = new OnlineInfo();
                        oi.BranchNo = branchNo;
                        oi.TerminalNo = terminalNo;
                        oi.EndUserDate = DateTime.Now;
                        UsersDic.Add(fid, oi);
                        result = true;
                        return result;
                    }
                    catch (Exception ex)
                    {
                        // errMsg takes whatever the log writer returns.
                        errMsg = GlobalHelper._Global.WriterErrorLogToDataBase("获取用户是否过期", "申请用户异常：" + ex.ToString());
                        result = false;
                    }
                }
            }
            finally
            {
                Monitor.Exit(_UsersDic);
            }
            return result;
        }
	}
}
