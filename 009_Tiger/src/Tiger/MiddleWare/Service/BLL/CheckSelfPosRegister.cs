/*
 * Keeps a licensed seat count for each self-service terminal type and limits how many
 * branch/terminal pairs may use each type at once. The static constructor starts a delayed thread
 * that reads the product serial and registration, asks the online register for licences, checks
 * each licence code with CheckUserRegedit and refills SelfPosRegiditNumber, then sleeps and calls
 * itself again. A second thread runs CheckUsersNum every ten minutes to drop terminals idle for
 * more than three hours. ApplyUsersMiddleWare admits a pair, under a lock on UsersDic, only while
 * its type still has a free seat. OMCChanged, set through Init, is raised when certain types are
 * licensed and a system option is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using Tiger.MiddleWare.Models;
using Tiger.NewHandler.Tools;
using Tiger.Global;
using Tiger.Utility.Product;
using Tiger.Utility.DbAccess;
using Tiger.Utility;

namespace Tiger.MiddleWare.Service.BLL
{
    public partial class CheckSelfPosRegister
    {
        /// <summary>
        /// Both dictionaries are created before either thread starts, so the threads never see them
        /// null. The first licence check waits 10000 ms (10 s), and until it finishes RegisterInfos
        /// is empty, so ApplyUsersMiddleWare refuses every request and starts its own check.
        /// </summary>
        static CheckSelfPosRegister()
        {
            Serial = "";
            UsersDic = new Dictionary<SelfPosType, List<OnlineInfo>>();
            ReGetRegedit = false;
            SelfPosRegiditNumber = new Dictionary<SelfPosType, int>();
            try
            {
                new Thread(() =>
                {
                    System.Threading.Thread.Sleep(10000);
                    CheckRegedit();
                }).Start();
                new Thread(ThreadCheckUsers).Start();
            }
            catch (Exception ex)
            {
                // Only a failure to start the threads is caught here; exceptions raised inside the
                // threads are handled by their own code.
                GlobalHelper._Global.WriterErrorLogToDataBase("服务自助注册线程启动失败", "错误信息:" + ex.ToString());
            }
        }

        /// <summary>
        /// Active terminals per type, where EndUserDate is the last time the pair applied;
        /// ApplyUsersMiddleWare and the removal step of CheckUsersNum change it while holding its
        /// lock.
        /// </summary>
        private static Dictionary<SelfPosType, List<OnlineInfo>> UsersDic;

        /// <summary>
        /// Licensed seat count per type, cleared and refilled on each CheckRegedit pass; a type
        /// that is missing or mapped to 0 makes ApplyUsersMiddleWare refuse.
        /// </summary>
        private static Dictionary<SelfPosType, int> SelfPosRegiditNumber;

        /// <summary>
        /// Returns the live dictionary itself, so callers see each refill as it happens.
        /// </summary>
        public static Dictionary<SelfPosType, int> RegisterInfos { get { return SelfPosRegiditNumber; } }

        /// <summary>
        /// Raised with a null sender and EventArgs.Empty; Init replaces any earlier handler rather
        /// than adding another.
        /// </summary>
        private static event EventHandler OMCChanged;

        /// <summary>
        /// Set only on the online path, when both serial and registration are present and the
        /// serial is not the fixed value tested in CheckRegedit.
        /// </summary>
        public static string Serial;

        private static bool ReGetRegedit;

        public static void Init(EventHandler omcCChanged)
        {
            // Assigns rather than subscribes, so only the last handler passed in is kept.
            OMCChanged = omcCChanged;
        }

        private static string SqlValue(object value)
        {
            // Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. O'Neil
            // becomes O''Neil.
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Every branch ends by sleeping and calling itself again, so one call keeps checking for
        /// as long as the thread lives: 30 minutes after a fallback or a successful online answer,
        /// 10 minutes after a failed answer or an exception. Only the first call made by
        /// ApplyUsersMiddleWare writes the online result to the log, because the repeat calls pass
        /// false.
        /// </summary>
        private static void CheckRegedit(bool isWriteLog = false)
        {
            try
            {
                string serial = ProductUtility.GetProductSerialNo(GlobalHelper._Global.GetDBHelper(), GlobalHelper._Global._MiddleWareArgs.Product.ProductType);
                string regedit = ProductUtility.GetProductRegisterNo(GlobalHelper._Global.GetDBHelper(), GlobalHelper._Global._MiddleWareArgs.Product.ProductType);
                // With no serial, no registration or the fixed serial value, every type gets 999
                // seats and the online register is not contacted.
                if (string.IsNullOrEmpty(serial) || string.IsNullOrEmpty(regedit) || serial == "60d704b4483aaad5ba50f61cf151a19b")
                {
                    SelfPosRegiditNumber.Clear();
                    SelfPosRegiditNumber.Add(SelfPosType.自助客户资料查询, 999);
                    SelfPosRegiditNumber.Add(SelfPosType.自助委托下单, 999);
                    SelfPosRegiditNumber.Add(SelfPosType.自助流水查询, 999);
                    SelfPosRegiditNumber.Add(SelfPosType.自助银期转账, 999);
                    SelfPosRegiditNumber.Add(SelfPosType.业管, 999);
                    SelfPosRegiditNumber.Add(SelfPosType.自助延迟委托下单, 999);
                    SelfPosRegiditNumber.Add(SelfPosType.自助WEB委托撤单, 999);
                    SelfPosRegiditNumber.Add(SelfPosType.自助WEB委托下单, 999);
                    // The handler is raised only when the system option "服务使用线程数授权检测" has a
                    // non-empty value; the same test guards each later raise.
                    if (!string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("服务使用线程数授权检测", "")))
                    {
                        if (OMCChanged != null)
                            OMCChanged(null, EventArgs.Empty);
                    }
                    // 1800000 ms is 30 minutes.
                    System.Threading.Thread.Sleep(1800000);
                    CheckRegedit(false);
                }
                else
                {
                    Serial = serial;
                    // result.State decides between reading licences and retrying sooner;
                    // result.Message then selects the source of the counts.
                    var result = TigerDataHelper.GetTigerOnLineRegister(serial, 1);
                    if (isWriteLog)
                        GlobalHelper._Global.WriterErrorLogToDataBase("检查服务线上授权结果", "序列号:" + serial + " 结果:" + JsonTools.JavaObjectToJson(result));
                    if (result.State)
                    {
                        // "AgencyCount" means the counts come from agency rows in the local table
                        // TA_TigerOnlineRegistion that have State 0 and IsEffective 1.
                        if (result.Message == "AgencyCount")
                        {
                            IDataReader agencyData = GlobalHelper._Global.GetDBHelper().ExecuteReader("SELECT * FROM TA_TigerOnlineRegistion Where AgencySerialNo = @AgencySerialNo and State = 0 and IsEffective = 1", null);
                            SelfPosRegiditNumber.Clear();
                            while (agencyData.Read())
                            {
                                // Hyphens are removed before the first three characters of this
                                // code choose the terminal type.
                                string businessType = agencyData["BusinessType"].ToString().Trim().Replace("-", "");
                                // The decrypted text is a comma-separated list of key=value items
                                // that is scanned below.
                                string BusinessTypeList = MD5Helper.DecryptRSA(agencyData["BusinessTypeList"].ToString().Trim(), "RSA_PRIVATE_KEY_PLACEHOLDER");
                                var BusinessTypeListS = BusinessTypeList.Split(new char[] { ',' });
                                bool IsSelfPos = false;
                                string BType = "";
                                foreach (var Btype in BusinessTypeListS)
                                {
                                    // A row counts only if an IsSelfPos= item holds a date later
                                    // than now; a date that cannot be parsed throws and ends this
                                    // pass in the catch block.
                                    if (Btype.Contains("IsSelfPos=") && DateTime.Parse(Btype.Replace("IsSelfPos=", "")) > DateTime.Now)
                                    {
                                        IsSelfPos = true;
                                    }
                                    if (Btype.Contains("BusinessType="))
                                    {
                                        // If several BusinessType= items appear, the last one
                                        // wins.
                                        BType = Btype.Replace("BusinessType=", "");
                                    }
                                }
                                if (IsSelfPos)
                                {
                                    // Only LicenseCount is used here; CheckResult is not examined,
                                    // so a code that fails to decode contributes whatever count
                                    // the default result holds.
                                    var checkRegedit = CheckUserRegedit(businessType, BType);
                                    // The first three characters, upper-cased, choose the terminal
                                    // type; a code shorter than three characters throws and ends
                                    // the pass in the catch block.
                                    var type = businessType.Substring(0, 3).ToUpper();
                                    // Prefixes not listed leave the dictionary unchanged; the MG,
                                    // YSP, WSC and WXD cases also raise OMCChanged when the option
                                    // is set.
                                    switch (type)
                                    {
                                        case TigerTypeConst.OnlineBusinessDG:
                                            SelfPosRegiditNumber.Add(SelfPosType.自助流水查询, checkRegedit.LicenseCount);
                                            break;
                                        case TigerTypeConst.OnlineBusinessCG:
                                            SelfPosRegiditNumber.Add(SelfPosType.自助委托下单, checkRegedit.LicenseCount);
                                            break;
                                        case TigerTypeConst.OnlineBusinessBG:
                                            SelfPosRegiditNumber.Add(SelfPosType.自助客户资料查询, checkRegedit.LicenseCount);
                                            break;
                                        case TigerTypeConst.OnlineBusinessMG:
                                            SelfPosRegiditNumber.Add(SelfPosType.业管, checkRegedit.LicenseCount);
                                            if (!string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("服务使用线程数授权检测", "")))
                                                if (OMCChanged != null)
                                                    OMCChanged(null, EventArgs.Empty);
                                            break;
                                        case TigerTypeConst.OnlineBusinessYQZZ:
                                            SelfPosRegiditNumber.Add(SelfPosType.自助银期转账, checkRegedit.LicenseCount);
                                            break;
                                        case "YSP":
                                            SelfPosRegiditNumber.Add(SelfPosType.自助延迟委托下单, checkRegedit.LicenseCount);
                                            if (!string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("服务使用线程数授权检测", "")))
                                                if (OMCChanged != null)
                                                    OMCChanged(null, EventArgs.Empty);
                                            break;
                                        case "WSC":
                                            SelfPosRegiditNumber.Add(SelfPosType.自助WEB委托撤单, checkRegedit.LicenseCount);
                                            if (!string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("服务使用线程数授权检测", "")))
                                                if (OMCChanged != null)
                                                    OMCChanged(null, EventArgs.Empty);
                                            break;
                                        case "WXD":
                                            SelfPosRegiditNumber.Add(SelfPosType.自助WEB委托下单, checkRegedit.LicenseCount);
                                            if (!string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("服务使用线程数授权检测", "")))
                                                if (OMCChanged != null)
                                                    OMCChanged(null, EventArgs.Empty);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Any other message expects a list of company registrations; if Value
                            // is not such a list, the counts from the previous pass stay as they
                            // are.
                            var companyCount = result.Value as List<TigerData.Client.Model.ClientDataModels.RegeditCompanyInfo>;
                            if (companyCount != null)
                            {
                                SelfPosRegiditNumber.Clear();
                                var Counts = new StringBuilder();
                                foreach (var a in companyCount)
                                {
                                    // A registration is logged and skipped when its decoded seat
                                    // count differs from RegeditNumber or its ValidDate is not in
                                    // the future.
                                    if (CheckUserRegedit(a.RegeditSerialNo, a.RegeditNo).LicenseCount != a.RegeditNumber || !(a.ValidDate > DateTime.Now))
                                    {
                                        GlobalHelper._Global.WriterErrorLogToDataBase("服务自助软件授权", a.RegeditSerialNo);
                                        continue;
                                    }
                                    // Each accepted registration adds a DELETE and INSERT pair
                                    // that replaces its offline valid date, and all pairs run as
                                    // one batch after the loop.
                                    Counts.Append("DELETE FROM TA_OffLineValidDate WHERE RegeditSerialNo = '" + SqlValue(a.RegeditSerialNo) + "';");
                                    Counts.Append(string.Format("INSERT INTO TA_OffLineValidDate (RegeditSerialNo, OffLineValidDate) VALUES ('{0}', '{1}');", SqlValue(a.RegeditSerialNo), SqlValue(a.OffLineValidDate)));
                                    var type = a.RegeditSerialNo.Substring(0, 3).ToUpper();
                                    switch (type)
                                    {
                                        case TigerTypeConst.OnlineBusinessDG:
                                            SelfPosRegiditNumber.Add(SelfPosType.自助流水查询, a.RegeditNumber);
                                            break;
                                        case TigerTypeConst.OnlineBusinessCG:
                                            SelfPosRegiditNumber.Add(SelfPosType.自助委托下单, a.RegeditNumber);
                                            break;
                                        case TigerTypeConst.OnlineBusinessBG:
                                            SelfPosRegiditNumber.Add(SelfPosType.自助客户资料查询, a.RegeditNumber);
                                            break;
                                        case TigerTypeConst.OnlineBusinessMG:
                                            SelfPosRegiditNumber.Add(SelfPosType.业管, a.RegeditNumber);
                                            if (!string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("服务使用线程数授权检测", "")))
                                                if (OMCChanged != null)
                                                    OMCChanged(null, EventArgs.Empty);
                                            break;
                                        case TigerTypeConst.OnlineBusinessYQZZ:
                                            SelfPosRegiditNumber.Add(SelfPosType.自助银期转账, a.RegeditNumber);
                                            break;
                                        case "YSP":
                                            SelfPosRegiditNumber.Add(SelfPosType.自助延迟委托下单, a.RegeditNumber);
                                            if (!string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("服务使用线程数授权检测", "")))
                                                if (OMCChanged != null)
                                                    OMCChanged(null, EventArgs.Empty);
                                            break;
                                        case "WXD":
                                            SelfPosRegiditNumber.Add(SelfPosType.自助WEB委托下单, a.RegeditNumber);
                                            if (!string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("服务使用线程数授权检测", "")))
                                                if (OMCChanged != null)
                                                    OMCChanged(null, EventArgs.Empty);
                                            break;
                                        case "WSC":
                                            SelfPosRegiditNumber.Add(SelfPosType.自助WEB委托撤单, a.RegeditNumber);
                                            if (!string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("服务使用线程数授权检测", "")))
                                                if (OMCChanged != null)
                                                    OMCChanged(null, EventArgs.Empty);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                // The batch runs only if at least one registration was accepted.
                                if (Counts.Length > 0)
                                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(Counts.ToString(), null);
                            }
                        }
                        System.Threading.Thread.Sleep(1800000);
                        CheckRegedit(false);
                    }
                    else
                    {
                        // A failed online answer keeps the current counts and tries again after 10
                        // minutes.
                        System.Threading.Thread.Sleep(600000);
                        CheckRegedit(false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and retried after 10 minutes; the dictionary may be
                // partly refilled, because Clear runs before the rows are read.
                GlobalHelper._Global.WriterErrorLogToDataBase("服务自助授权异常", "错误信息:" + ex.ToString());
                System.Threading.Thread.Sleep(600000);
                CheckRegedit(false);
            }
        }

        /// <summary>
        /// Delegate wrapping CheckUsersNum, created on the first loop pass and reused after that.
        /// </summary>
        private static CheckUsers cks;

        /// <summary>
        /// Every 10 minutes CheckUsersNum is started through the delegate's BeginInvoke, so the
        /// loop does not wait for it to finish.
        /// </summary>
        private static void ThreadCheckUsers()
        {
            while (true)
            {
                if (cks == null)
                    cks = new CheckUsers(CheckUsersNum);
                cks.BeginInvoke(null, null);
                System.Threading.Thread.Sleep(600000);
            }
        }

        /// <summary>
        /// Takes a registration code apart. Characters 2–5 are the seat count, 8–9 the year, 12–13
        /// the month and 16–17 the day; the chained Remove calls strip exactly those, because each
        /// index is counted after the earlier removals, leaving characters 0–1, 6–7, 10–11, 14–15
        /// and 18 onward as one number. The code is valid when that number, minus the constants and
        /// products below, equals the serial without its first character. For example, "0012" at
        /// positions 2–5 yields 12 seats.
        /// </summary>
        public static CheckOnlineRegistionResult CheckUserRegedit(string serial, string regedit)
        {
            try
            {
                int businessRegeditNo = 0;
                string year = regedit.Substring(8, 2);
                string month = regedit.Substring(12, 2), day = regedit.Substring(16, 2);
                businessRegeditNo = int.Parse(regedit.Substring(2, 4));
                regedit = regedit.Remove(2, 4).Remove(4, 2).Remove(6, 2).Remove(8, 2);
                // serialNo = N − 123456789 − last5(serial)·ddmmyy − count·1000000 − count·S −
                // yymmdd, where S is the serial without its first character.
                long serialNo = long.Parse(regedit) - 123456789 - long.Parse(serial.Substring(serial.Length - 5, 5)) * long.Parse(day + month + year) - businessRegeditNo * 1000000 - businessRegeditNo * long.Parse(serial.Substring(1, serial.Length - 1)) - long.Parse(year + month + day);
                // The result is unused; parsing only rejects an impossible date by throwing.
                DateTime.Parse(int.Parse(year) + "-" + int.Parse(month) + "-" + int.Parse(day));
                CheckOnlineRegistionResult businessChecker = new CheckOnlineRegistionResult();
                if (serialNo == long.Parse(serial.Substring(1, serial.Length - 1)))
                {
                    businessChecker.LicenseCount = businessRegeditNo;
                    businessChecker.CheckResult = true;
                }
                else
                {
                    businessChecker.CheckResult = false;
                }

                return businessChecker;
            }
            catch (Exception ex)
            {
                // Any exception, such as a code that is too short, has non-digits or overflows
                // long, returns a new default result.
                return new CheckOnlineRegistionResult();
            }
        }

        /// <summary>
        /// Works in two steps: it collects branch_terminal keys whose last apply was more than 3
        /// hours ago, then removes the matching entries under the lock. Exceptions are swallowed,
        /// so a failed run is simply repeated ten minutes later.
        /// </summary>
        public static void CheckUsersNum()
        {
            try
            {
                var newDic = new Dictionary<SelfPosType, List<string>>();
                foreach (var type in UsersDic.Keys)
                {
                    if (!newDic.ContainsKey(type))
                    {
                        newDic.Add(type, new List<string>());
                    }
                    foreach (OnlineInfo user in UsersDic[type])
                    {
                        TimeSpan ts = DateTime.Now - user.EndUserDate;
                        if (ts.TotalHours > 3)
                        {
                            newDic[type].Add(user.BranchNo + "_" + user.TerminalNo);
                        }
                    }
                }
                lock (UsersDic)
                {
                    foreach (var type in newDic.Keys)
                    {
                        foreach (var value in newDic[type])
                        {
                            UsersDic[type].RemoveAll(p => p.BranchNo == value.Split('_')[0] && p.TerminalNo == value.Split('_')[1]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// 申请流程中间线程数
        /// </summary>
        /// <param name="type"></param>
        /// <param name="branchNo"></param>
        /// <param name="terminalNo"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public static bool ApplyUsersMiddleWare(SelfPosType type, string branchNo, string terminalNo, ref string errMsg)
        {
            // Returns true when the pair is already known, after refreshing its time, or when a
            // seat is free. It returns false with errMsg set when no seats are licensed, when the
            // type is full or when an exception occurs.
            var dic = UsersDic;
            lock (dic)
            {
                int rnum = 0;
                // With no count for the type, or a count of 0, a background CheckRegedit with
                // logging is started and this request is refused, so the caller must try again
                // later.
                if (!SelfPosRegiditNumber.TryGetValue(type, out rnum) || rnum == 0)
                {
                    new Thread(() =>
                    {
                        ReGetRegedit = true;
                        CheckRegedit(true);
                    }).Start();
                    errMsg = "线上授权错误，请稍微再试";
                    return false;
                }
                try
                {
                    string no = branchNo.Replace("_", "") + "_" + terminalNo.Replace("_", "");
                    if (!UsersDic.ContainsKey(type))
                    {
                        UsersDic.Add(type, new List<OnlineInfo>());
                    }
                    // A pair that is already registered only gets its time refreshed and never
                    // counts against the limit a second time.
                    if (UsersDic[type].Exists(p => p.BranchNo == branchNo && p.TerminalNo == terminalNo))
                    {
                        var userInfo = UsersDic[type].FirstOrDefault(p => p.BranchNo == branchNo && p.TerminalNo == terminalNo);
                        userInfo.EndUserDate = DateTime.Now;
                    }
                    else
                    {
                        // For example, with rnum 3 and three active pairs, a fourth pair is
                        // refused until CheckUsersNum removes one that has been idle for more than
                        // 3 hours.
                        if (UsersDic[type].Count >= rnum)
                        {
                            errMsg = "当前服务线程数已达到授权线程数，请与合作伙伴联系";
                            return false;
                        }
                        var userInfo = new OnlineInfo();
                        userInfo.BranchNo = branchNo;
                        userInfo.TerminalNo = terminalNo;
                        userInfo.EndUserDate = DateTime.Now;
                        UsersDic[type].Add(userInfo);
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    // errMsg receives whatever WriterErrorLogToDataBase returns.
                    errMsg = GlobalHelper._Global.WriterErrorLogToDataBase("程序内部错误", "错误信息:" + ex.ToString());
                    return false;
                }
            }
        }


    }
}
