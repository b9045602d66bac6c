/*
 * Loads per-store credentials for the _168 payment adapter from the database and keeps an
 * authorization code current for each store, then uses those codes for member lookups and member
 * balance payments over HTTP. _168Init must run first: it fills the shared static auths list and
 * may replace the adapter base URL, and it starts a background thread that refreshes codes on a
 * timer. GetVipInfo and VipPay read the same list and refresh an entry inline when its code is
 * over 24 hours old. All requests build query strings through QueryValue.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Tiger.Global;
using Tiger.Utility.DbAccess;
using System.Data;
using Tiger.MiddleWare.Business;

namespace Tiger.MiddleWare.Service.BLL
{
    /// <summary>
    /// Static helper; the auths list and _168url are shared by the refresh thread and every caller,
    /// so entries are edited in place rather than replaced.
    /// </summary>
    public class _168shlPayHelper
    {
        #region  全局变量声明
        /// <summary>
        /// 授权信息列表
        /// </summary>
        private static List<_168_auth_info> auths = new List<_168_auth_info>();
        //_168适配器URL地址
        private static string _168url = "http://168-adapter.example";

        #endregion

        /// <summary>
        /// 初始化门店授权信息并启动授权码刷新线程
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void _168Init()
        {
            try
            {
                // Each row from the GetGuestPaymentInfo procedure is either the adapter URL row or
                // one store's credential row.
                var _168_payment = GlobalHelper._Global.GetDBHelper().ExecuteDataSet("GetGuestPaymentInfo", new IDbDataParameter[0]).Tables[0].Rows;
                foreach (DataRow dr in _168_payment)
                {
                    // The row with this fixed PaymentGuid supplies the adapter base URL; every
                    // other row is treated as a store.
                    if (dr["PaymentGuid"].ToString().Trim() == "f5814c11-da22-4e01-8ecf-83d54f5db7cc")
                    {
                        _168url = dr["PaymentArgs"].ToString();
                    }
                    else
                    {
                        // PaymentArgs is expected as store_no_secret. A value with no underscore
                        // makes arr[1] throw, and the outer catch then logs the error and stops
                        // loading any later rows.
                        string[] arr = dr["PaymentArgs"].ToString().Trim().Split('_');
                        // The branch key is PaymentGuid with the literal prefix removed. Setting
                        // sync_time two days back makes the first refresh pass treat every store
                        // as stale.
                        auths.Add(new _168_auth_info() { branch_no = dr["PaymentGuid"].ToString().Trim().Replace("<branch-prefix>", ""), store_no = arr[0], scret = arr[1], auth = "", sync_time = DateTime.Now.AddDays(-2) });
                    }
                }
                // The refresh thread starts only when at least one store row was loaded.
                if (auths.Count > 0)
                {
                    // The thread loops forever and is not marked as a background thread.
                    System.Threading.Thread thread = new System.Threading.Thread(() =>
                    {
                        while (true)
                        {
                            try
                            {
                                // Checks every store once per pass, so a pass costs one Auth call
                                // per stale store.
                                for (int i = 0; i < auths.Count; i++)
                                {
                                    var ts = DateTime.Now - auths[i].sync_time;
                                    // Refreshes before the 24-hour limit that GetVipInfo and
                                    // VipPay apply. For example, a code synced 23 hours ago is
                                    // refreshed here, so callers seldom have to refresh it inline.
                                    if (ts.TotalHours > 22)
                                    {
                                        var auth = Auth(auths[i].store_no, auths[i].scret);
                                        // On failure sync_time is left unchanged, so the same
                                        // store is retried on the next hourly pass.
                                        if (auth.state == 1 && !string.IsNullOrEmpty(auth.data))
                                        {
                                            auths[i].sync_time = DateTime.Now;
                                            auths[i].auth = auth.data;
                                        }
                                        else
                                        {
                                            GlobalHelper._Global.WriterErrorLogToDataBase("【系统错误】", "【_168支付通道】刷新授权码异常:" + Tiger.Global.JsonTools.JavaObjectToJson(auth));
                                        }
                                    }
                                }
                                // The one-hour sleep means a code is at most about 23 hours old
                                // when the loop renews it.
                                System.Threading.Thread.Sleep(TimeSpan.FromHours(1));
                            }
                            catch (Exception exc)
                            {
                                // An exception ends the current pass early, and the loop waits 30
                                // minutes instead of an hour before trying again.
                                GlobalHelper._Global.WriterErrorLogToDataBase("【系统错误】", "【_168支付通道】_168auth刷新异常：" + exc.ToString());
                                //异常则30分钟后重试
                                System.Threading.Thread.Sleep(TimeSpan.FromMinutes(30));
                            }
                        }
                    });
                    thread.Start();
                }
            }
            catch (Exception ex)
            {
                // Errors during loading are logged and swallowed, so stores read before the
                // failure stay in auths.
                GlobalHelper._Global.WriterErrorLogToDataBase("【系统错误】", "【_168支付通道】_168auth初始化异常：" + ex.ToString());
            }
        }
        /// <summary>
        /// 获取_168授权
        /// </summary>
        /// <param name="store_no">门店编号</param>
        /// <param name="sercet">商户秘钥</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static _168Result_auth_info Auth(string store_no, string sercet)
        {
            try
            {
                // Sends the store number as store_no and the secret as store_code, both escaped,
                // over a plain GET.
                string _168result = Tiger.Global.HttpHelper.GetHttp(_168url + "/v3/pay/authInfo?store_no=" + QueryValue(store_no) + "&store_code=" + QueryValue(sercet), GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                // An empty response is mapped to state -1 so callers see a failure rather than a
                // null result.
                if (!string.IsNullOrEmpty(_168result))
                {
                    return Tiger.Global.JsonTools.JavaJsonToObject<_168Result_auth_info>(_168result);
                }
                else
                {
                    return new _168Result_auth_info() { state = -1, msg = "授权接口不可用" };
                }
            }
            catch (Exception exc)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("【170FP授权异常】", exc.ToString());
                // On an exception only msg is set and state is not assigned here; callers check
                // state == 1, so this counts as a failure.
                return new _168Result_auth_info() { msg = "授权异常-" + exc.Message };
            }

        }
        /// <summary>
        /// 获取会员信息
        /// </summary>
        /// <param name="branch_no">门店</param>
        /// <param name="authCode">用户授权码</param>
        /// <param name="barcode">会员条码/手机号</param>
        /// <param name="number"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static _168Result_getvip_info GetVipInfo(string branch_no, string authCode, string barcode, int number = 1)
        {
            try
            {
                string _result = "";
                _168_auth_info auth;
                TimeSpan ts;
                _168Result_auth_info auth_result;
                _168Result_getvip_info result;
                // A non-empty authCode from the caller skips the store lookup and is sent to the
                // adapter as given.
                if (string.IsNullOrEmpty(authCode))
                {
                    // Branch numbers are matched exactly against the prefix-stripped keys built in
                    // _168Init.
                    if (auths.Exists(_ => _.branch_no == branch_no))
                    {
                        auth = auths.Find(_ => _.branch_no == branch_no);
                    }
                    else
                    {
                        result = new _168Result_getvip_info { msg = "_168适配器未找到该门店【" + branch_no + "】配置授权" };
                        return result;
                    }
                    ts = DateTime.Now - auth.sync_time;
                    // Inline refresh for a code older than 24 hours. For example, a sync_time 25
                    // hours ago triggers Auth here, and the caller waits for that call to finish.
                    if (ts.TotalHours > 24)
                    {
                        auth_result = Auth(auth.store_no, auth.scret);
                        if (auth_result.state == 1 && !string.IsNullOrEmpty(auth_result.data))
                        {
                            auth.auth = auth_result.data;
                        }
                        else
                        {
                            result = new _168Result_getvip_info { msg = auth_result.msg };
                            return result;
                        }
                        // sync_time is set only after a successful refresh; the failure path
                        // returns before reaching this line.
                        auth.sync_time = DateTime.Now;
                    }
                    authCode = auth.auth;
                    // An empty code, for example before the first refresh has finished, gets one
                    // retry after 3 seconds so the refresh thread can fill it. On the second call,
                    // number is 2, so an empty code is sent as it is.
                    if (string.IsNullOrEmpty(authCode) && number == 1)
                    {
                        System.Threading.Thread.Sleep(3000);
                        // The retry passes an empty authCode, so it repeats the store lookup and
                        // re-reads the possibly updated auth field.
                        result = GetVipInfo(branch_no, authCode, barcode, number: 2); //重试一次
                        return result;
                    }
                }
                // The auth code travels through _168GetHttp separately from the URL, and only the
                // barcode is in the query string.
                _result = Tiger.Global.HttpHelper._168GetHttp(_168url + "/v3/pay/getVipInfo?barcode=" + QueryValue(barcode), authCode, GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                if (!string.IsNullOrEmpty(_result))
                {
                    result = Tiger.Global.JsonTools.JavaJsonToObject<_168Result_getvip_info>(_result);
                }
                else
                {
                    // An empty reply from the adapter gives state -1 with a message saying the
                    // member info is empty.
                    result = new _168Result_getvip_info { state = -1, msg = "会员信息为空" };
                }

                return result;
            }
            catch (Exception exc)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("【170FP授权异常】", exc.ToString());
                // Any exception is logged and returned as a message-only result instead of being
                // rethrown.
                return new _168Result_getvip_info { msg = "会员查询错误-" + exc.Message };
            }

        }
        /// <summary>
        /// 会员支付
        /// </summary>
        /// <param name="branch_no">门店号</param>
        /// <param name="authCode">授权码</param>
        /// <param name="barcode">条码</param>
        /// <param name="amt">金额</param>
        /// <param name="order_no">账单号</param>
        /// <param name="number"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static _168Result_vippay_info VipPay(string branch_no, string authCode, string barcode, decimal amt, string order_no, int number = 1)
        {
            try
            {
                string _result = "";
                _168_auth_info auth;
                TimeSpan ts;
                _168Result_auth_info auth_result;
                _168Result_vippay_info result;
                // Same lookup and refresh path as GetVipInfo, so the same rules apply to branch_no
                // and sync_time.
                if (string.IsNullOrEmpty(authCode))
                {
                    if (auths.Exists(_ => _.branch_no == branch_no))
                    {
                        auth = auths.Find(_ => _.branch_no == branch_no);
                    }
                    else
                    {
                        result = new _168Result_vippay_info { msg = "_168适配器未找到该门店【" + branch_no + "】配置授权" };
                        return result;
                    }
                    ts = DateTime.Now - auth.sync_time;
                    // A code older than 24 hours is renewed synchronously before the payment
                    // request is sent.
                    if (ts.TotalHours > 24)
                    {
                        auth_result = Auth(auth.store_no, auth.scret);
                        if (auth_result.state == 1 && !string.IsNullOrEmpty(auth_result.data))
                        {
                            auth.auth = auth_result.data;
                        }
                        else
                        {
                            result = new _168Result_vippay_info { msg = auth_result.msg };
                            return result;
                        }
                        auth.sync_time = DateTime.Now;
                    }
                    authCode = auth.auth;
                    // The retry happens at once, without the 3-second wait GetVipInfo uses, so it
                    // only helps if another thread filled the code in the meantime.
                    if (string.IsNullOrEmpty(authCode) && number == 1)
                    {
                        result = VipPay(branch_no, authCode, barcode, amt, order_no, number: 2); //重试一次
                        return result;
                    }
                }
                // amt is appended with invariant-culture decimal formatting. order_no and
                // barcode are escaped.
                _result = Tiger.Global.HttpHelper._168GetHttp(_168url + "/v3/pay/boss?mode=3&barcode=" + QueryValue(barcode) + "&pay_money=" + amt.ToString(System.Globalization.CultureInfo.InvariantCulture) + "&order_no=" + QueryValue(order_no), authCode, GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                // mode=3 is fixed for this payment call. With invariant formatting, an amt of 12.5
                // is sent as pay_money=12.5 whatever the server culture.
                if (!string.IsNullOrEmpty(_result))
                {
                    result = Tiger.Global.JsonTools.JavaJsonToObject<_168Result_vippay_info>(_result);
                }
                else
                {
                    // An empty reply is reported as state -1, so the caller cannot tell whether
                    // the payment went through.
                    result = new _168Result_vippay_info { state = -1, msg = "请求_168模块错误！" };
                }
                return result;
            }
            catch (System.Exception exc)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("【170FP授权异常】", exc.ToString());
                return new _168Result_vippay_info { msg = "会员支付错误-" + exc.Message };
            }

        }
        /// <summary>
        /// Turns null into an empty string and percent-escapes everything else. For example, "a
        /// b&amp;c" becomes "a%20b%26c", so a value cannot add extra query parameters.
        /// </summary>
        private static string QueryValue(string value)
        {
            return value == null ? "" : Uri.EscapeDataString(value);
        }
        #region  _168提供的相关信息数据结构
        /// <summary>
        /// 授权Model
        /// </summary>
        public class _168_auth_info
        {
            /// <summary>
            /// 门店编号 
            /// </summary>
            public string branch_no { get; set; }
            /// <summary>
            /// _168余额店铺编号
            /// </summary>
            public string store_no { get; set; }
            /// <summary>
            /// _168余额商户秘钥
            /// </summary>
            public string scret { get; set; }
            /// <summary>
            /// _168生成的授权码
            /// </summary>
            public string auth { get; set; }
            /// <summary>
            /// 授权时间
            /// </summary>
            public DateTime sync_time { get; set; }
        }
        #endregion
    }
}
