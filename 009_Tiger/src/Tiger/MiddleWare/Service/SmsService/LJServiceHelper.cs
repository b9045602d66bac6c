/*
 * Wraps a remote membership and payment web API. The static constructor runs one database query to
 * load the base URL and each endpoint path. Each public method then builds a percent-encoded form
 * string, posts it to the base URL plus one configured path, and turns the JSON reply into a
 * W82RetMsg. CashierLogin is the only method that yields the token, and every other call sends
 * that token. All replies are handled the same way: an empty reply means failure, the text
 * "权限验证失败" is stripped before parsing, and only code "0000" counts as success. Exceptions are
 * caught and logged to the database, and none reaches the caller.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Data;
using Tiger.Global;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.Service.SmsService
{
    /// <summary>
    /// 朗金短信助手
    /// </summary>
    public class LJServiceHelper
    {
        /// <summary>
        /// Holds the base URL and endpoint paths for every call. The static constructor fills it
        /// once and the methods below only read it, so changes to the database rows take effect
        /// only after the process restarts.
        /// </summary>
        private static LJService _Service;

        /// <summary>
        /// Runs once, before the first use of any member, so every public method can assume the
        /// lookup has already been attempted.
        /// </summary>
        static LJServiceHelper()
        {
            // If loading fails, the error is logged and _Service keeps whatever paths were read
            // before the failure. Later calls build their URLs from those values.
            GetLJServier();
        }

        /// <summary>
        /// 取得朗金相关服务和URL
        /// </summary>
        private static void GetLJServier()
        {
            System.Data.IDbConnection con = null;
            string sqlTxt = "";
            try
            {
                // Created before the query, so _Service is non-null even when the connection or
                // the reader throws.
                _Service = new LJService();
                sqlTxt = "MW_Api_SMS_Ljapi_query";
                con = GlobalHelper._Global.GetDBHelper().GetConnection();
                con.Open();
                // The query takes no parameters. Each row is read as a key in column 0 and a value
                // in column 1.
                System.Data.IDataReader dr = GlobalHelper._Global.GetDBHelper().ExecuteReader(con, sqlTxt, null);

                while (dr.Read())
                {
                    // Keys are lowercased before matching, so "ManUrl" and "MANURL" both set
                    // ManUrl. Unknown keys are skipped, and if a key appears twice the later row
                    // wins.
                    switch (dr.GetString(0).ToLower())
                    {
                        case "manurl":
                            _Service.ManUrl = dr.GetString(1);
                            break;
                        case "loginurl":
                            _Service.LoginUrl = dr.GetString(1);
                            break;
                        case "registerurl":
                            _Service.RegisterUrl = dr.GetString(1);
                            break;
                        case "getuserurl":
                            _Service.GetUserUrl = dr.GetString(1);
                            break;
                        case "getcheckidurl":
                            _Service.GetCheckIDUrl = dr.GetString(1);
                            break;
                        case "checkidurl":
                            _Service.CheckIDUrl = dr.GetString(1);
                            break;
                        case "checkdkey":
                            _Service.CheckDKey = dr.GetString(1);
                            break;
                        case "submitorderurl":
                            _Service.SubmitOrderUrl = dr.GetString(1);
                            break;
                        default:
                            break;
                    }
                }

                dr.Close();

            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("服务器错误", ex.ToString());
            }
            finally
            {
                // Runs whether or not reading succeeded, so the connection is released on every
                // path.
                if (con != null)
                    con.Dispose();
            }
        }

        #region  朗金智能支付相关接口代码

        /// <summary>
        /// 收银员登录接口
        /// </summary>
        /// <param name="casherNo">操作员编号(第一收银机进行前台新增，也可在后台手机版收银软件操作员信息进行设置)</param>
        /// <param name="cashierPWD">操作员密码(第一收银机进行前台新增，也可在后台手机版收银软件操作员信息进行设置)</param>
        /// <param name="token">接口调用的token令牌值</param>
        /// <returns>登录成功或失败的描述</returns>
        public static W82RetMsg CashierLogin(string casherNo, string cashierPWD, ref string token)
        {
            // Every path below sets both State and Msg before returning.
            string retStatus = "";
            LJRetMessage retMsg = null;
            W82RetMsg retApi = new W82RetMsg();

            try
            {
                // Values pass through EncodeValue, so an & or = inside a password cannot split the
                // form into extra fields.
                object str_api = "casherno=" + EncodeValue(casherNo) + "&cashierpwd=" + EncodeValue(cashierPWD);

                // ManUrl and LoginUrl are joined with no separator, so the stored values must
                // supply any slash between them.
                retStatus = PostWebRequest(_Service.ManUrl + _Service.LoginUrl, str_api, Encoding.UTF8);

                // PostWebRequest returns an empty string after any network or HTTP error, which it
                // has already logged. This branch therefore covers both a missing reply and a
                // failed request.
                if (string.IsNullOrEmpty(retStatus))
                {
                    retApi.State = false;
                    retApi.Msg = "收银员登陆失败，未获取到返回信息！";
                    GlobalHelper._Global.WriterErrorLogToDataBase("服务器错误", "权限验证失败");
                    return retApi;
                }

                // The reply may carry this text alongside the JSON. Replace removes every
                // occurrence so that only the JSON is parsed.
                if (retStatus.Contains("权限验证失败"))
                {
                    retStatus = retStatus.Replace("权限验证失败", "");
                }

                // Any exception from parsing, or from reading an entry of data, is caught below
                // and reported as a network problem.
                retMsg = JsonTools.JavaJsonToObject<LJRetMessage>(retStatus);

                // "0000" is the only code treated as success. For any other code, the server's msg
                // is passed back.
                if (retMsg.code == "0000")
                {
                    retApi.State = true;
                    // token is written only on success. On failure the caller's variable keeps its
                    // previous value.
                    token = retMsg.data["token"].Trim();
                }
                else
                {
                    retApi.State = false;
                }

                // Msg carries the server's text in both outcomes; the token itself goes out only
                // through the ref parameter.
                retApi.Msg = retMsg.msg;

            }
            catch (Exception ex)
            {
                retApi.Msg = "收银员登陆出现异常，请检查网络状况！";
                GlobalHelper._Global.WriterErrorLogToDataBase("服务器错误", ex.ToString());
                retApi.State = false;
            }

            return retApi;

        }

        /// <summary>
        /// 顾客注册接口(顾客无需重复注册)
        /// </summary>
        /// <param name="token">接口调用的token令牌值</param>
        /// <param name="mobile">顾客手机号</param>
        /// <returns>注册成功或失败的描述</returns>
        public static W82RetMsg UserRegister(string token, string mobile)
        {
            string retStatus = "";
            LJRetMessage retMsg = null;
            W82RetMsg retApi = new W82RetMsg();
            try
            {
                object str_api = "token=" + EncodeValue(token) + "&mobile=" + EncodeValue(mobile);

                // Follows the same post-and-parse sequence as CashierLogin, with the token from
                // CashierLogin sent first in the form.
                retStatus = PostWebRequest(_Service.ManUrl + _Service.RegisterUrl, str_api, Encoding.UTF8);

                if (string.IsNullOrEmpty(retStatus))
                {
                    retApi.State = false;
                    retApi.Msg = "注册失败，未获取到返回信息！";
                    GlobalHelper._Global.WriterErrorLogToDataBase("服务器错误", "获取用户信息:令牌不正确或令牌超时，请重新登录获得新的令牌后继续使用！");
                    return retApi;
                }

                if (retStatus.Contains("权限验证失败"))
                {
                    retStatus = retStatus.Replace("权限验证失败", "");
                }

                retMsg = JsonTools.JavaJsonToObject<LJRetMessage>(retStatus);

                if (retMsg.code == "0000")
                {
                    retApi.State = true;
                    // On success Msg holds the returned checkid rather than a message, so callers
                    // must check State before treating Msg as text.
                    retApi.Msg = retMsg.data["checkid"].Trim();
                }
                else
                {
                    retApi.State = false;
                    retApi.Msg = retMsg.msg;
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("服务器错误", ex.ToString());
                retApi.Msg = "注册异常：出现异常，请检查网络状况！";
                retApi.State = false;
            }
            return retApi;


        }

        /// <summary>
        /// 查询顾客信息(该接口同时向顾客进行授权)
        /// </summary>
        /// <param name="token">接口调用的token令牌值</param>
        /// <param name="mobile">顾客手机号</param>
        /// <returns>获取成功或失败的描述</returns>
        public static W82RetMsg GerUserInfo(string token, string mobile)
        {
            string retStatus = "";
            LJRetMessage retMsg = null;
            W82RetMsg retApi = new W82RetMsg();

            try
            {
                object str_api = "token=" + EncodeValue(token) + "&mobile=" + EncodeValue(mobile);

                retStatus = PostWebRequest(_Service.ManUrl + _Service.GetUserUrl, str_api, Encoding.UTF8);

                // An empty reply is reported to the caller as a permission failure, although any
                // network error in PostWebRequest also produces it.
                if (string.IsNullOrEmpty(retStatus))
                {
                    retApi.State = false;
                    retApi.Msg = "权限验证失败";
                    GlobalHelper._Global.WriterErrorLogToDataBase("服务器错误", "获取顾客信息失败 权限验证失败");
                    return retApi;
                }

                if (retStatus.Contains("权限验证失败"))
                {
                    retStatus = retStatus.Replace("权限验证失败", "");
                }

                retMsg = JsonTools.JavaJsonToObject<LJRetMessage>(retStatus);

                if (retMsg.code == "0000")
                {
                    retApi.State = true;
                    // Five data entries are joined into one display string. For example, checkid
                    // "A", mobilephone "138", integral "10", lvlname "VIP" and sex "M" give
                    // "客名称：A,手机号码：138,积分：10,等级：VIP,性别：M". A missing entry throws and ends in the
                    // catch block.
                    retApi.Msg = "客名称：" + retMsg.data["checkid"].Trim() + ",手机号码：" + retMsg.data["mobilephone"].Trim() + ",积分：" + retMsg.data["integral"].Trim() + ",等级：" + retMsg.data["lvlname"].Trim() + ",性别：" + retMsg.data["sex"].Trim();
                }
                else
                {
                    retApi.State = false;
                    retApi.Msg = retMsg.msg;
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("服务器错误", ex.ToString());
                retApi.Msg = "注册异常：出现异常，请检查网络状况！";
                retApi.State = false;
            }
            return retApi;


        }

        /// <summary>
        /// q取会员密码
        /// </summary>
        /// <param name="token">接口调用的token令牌值</param>
        /// <param name="mobile">会员手机号</param>
        /// <returns>获取成功或失败的描述以及正确的会员密码</returns>
        public static W82RetMsg GetCheckID(string token, string mobile)
        {
            string retStatus = "";
            LJRetMessage retMsg = null;
            W82RetMsg retApi = new W82RetMsg();

            try
            {
                // hexmac is always sent as the literal text "null", not as an empty value.
                string str_api = "token=" + EncodeValue(token) + "&mobile=" + EncodeValue(mobile) + "&hexmac=null";
                retStatus = PostWebRequest(_Service.ManUrl + _Service.GetCheckIDUrl, str_api, Encoding.UTF8);

                if (string.IsNullOrEmpty(retStatus))
                {
                    retApi.State = false;
                    retApi.Msg = "获取会员异常";
                    GlobalHelper._Global.WriterErrorLogToDataBase("服务器错误", "权限验证失败");
                    return retApi;
                }

                if (retStatus.Contains("权限验证失败"))
                {
                    retStatus = retStatus.Replace("权限验证失败", "");
                }

                retMsg = JsonTools.JavaJsonToObject<LJRetMessage>(retStatus);

                if (retMsg.code == "0000")
                {
                    retApi.State = true;
                    // The checkid returned here is the value a caller can later pass as checkID to
                    // CheckID or SubmitOrder.
                    retApi.Msg = retMsg.data["checkid"].Trim();
                }
                else
                {
                    retApi.State = false;
                    retApi.Msg = retMsg.msg;
                }

                return retApi;

            }
            catch (Exception ex)
            {
                retApi.Msg = "获取会员密码出现异常，请检查网络状况！";
                GlobalHelper._Global.WriterErrorLogToDataBase("服务器错误", ex.ToString());
                retApi.State = false;
            }

            // Reached only through the catch block, because every path inside try returns earlier.
            return retApi;

        }

        /// <summary>
        /// 核对会员密码
        /// </summary>
        /// <param name="token">接口调用的token令牌值</param>
        /// <param name="mobile">会员手机号</param>
        /// <param name="checkID">会员手机号对应的会员密码</param>
        /// <param name="userWriteID">用户需要输入的会员密码</param>
        /// <returns>与会员密码是否匹配</returns>
        public static W82RetMsg CheckID(string token, string mobile, string checkID, string userWriteID)
        {
            string retStatus = "";
            LJRetMessage retMsg = null;
            W82RetMsg retApi = new W82RetMsg();

            try
            {
                // For example, token "t", checkID "12" and userWriteID "a b" give
                // "token=t&checkid=12&checkout=a%20b".
                object obj_PWD = string.Concat("token=", EncodeValue(token),
                    "&checkid=", EncodeValue(checkID),
                    "&checkout=", EncodeValue(userWriteID));

                // The parameters travel in the URL query of a POST with no body. PostHttp returns
                // exception text instead of an empty string on failure, so a failed request passes
                // the empty check below and its text goes on to the JSON parser.
                retStatus = PostHttp(_Service.ManUrl + _Service.CheckIDUrl + "?" + obj_PWD);

                if (string.IsNullOrEmpty(retStatus))
                {
                    retApi.State = false;
                    retApi.Msg = "验证会员密码失败，未获取到返回信息！";
                    GlobalHelper._Global.WriterErrorLogToDataBase("服务器错误", "checkdkey权限验证失败");
                    return retApi;
                }

                if (retStatus.Contains("权限验证失败"))
                {
                    retStatus = retStatus.Replace("权限验证失败", "");
                }

                retMsg = JsonTools.JavaJsonToObject<LJRetMessage>(retStatus);

                if (retMsg.code == "0000")
                {
                    retApi.State = true;
                }
                else
                {
                    retApi.State = false;
                }

                retApi.Msg = retMsg.msg;
                return retApi;


            }
            catch (Exception ex)
            {
                retApi.Msg = "验证会员密码出现异常，请检查网络状况！";
                GlobalHelper._Global.WriterErrorLogToDataBase("服务器错误", ex.ToString());
                retApi.State = false;
            }

            return retApi;

        }

        /// <summary>
        /// 核对会员密钥(推荐使用该密码验证方式)
        /// </summary>
        /// <param name="token">接口调用的token令牌值</param>
        /// <param name="userID">客户手机号</param>
        /// <param name="userWriteID">用户输入的密钥</param>
        /// <returns>密钥是否匹配</returns>
        public static W82RetMsg CheckDKey(string token, string userID, string userWriteID)
        {
            string retStatus = "";
            LJRetMessage retMsg = null;
            W82RetMsg retApi = new W82RetMsg();

            try
            {
                object obj_PWD = string.Concat("userid=", EncodeValue(userID), "&userpart=", EncodeValue(userWriteID));

                // The token is sent in the '?' query together with the other parameters, after
                // the configured CheckDKey path.
                string str_api = _Service.ManUrl + _Service.CheckDKey;

                // For example, userID "138", userWriteID "k1" and token "t" produce
                // "…?userid=138&userpart=k1&token=t" after the configured path.
                retStatus = PostHttp(str_api + "?" + obj_PWD + "&token=" + EncodeValue(token));

                if (string.IsNullOrEmpty(retStatus))
                {
                    retApi.State = false;
                    retApi.Msg = "验证会员密码失败，未获取到返回信息！";
                    GlobalHelper._Global.WriterErrorLogToDataBase("服务器错误", "checkdkey权限验证失败");
                    return retApi;
                }

                if (retStatus.Contains("权限验证失败"))
                {
                    retStatus = retStatus.Replace("权限验证失败", "");
                }

                retMsg = JsonTools.JavaJsonToObject<LJRetMessage>(retStatus);

                if (retMsg.code == "0000")
                {
                    retApi.State = true;
                }
                else
                {
                    retApi.State = false;
                }

                retApi.Msg = retMsg.msg;
                return retApi;

            }
            catch (Exception ex)
            {
                retApi.Msg = "验证会员密码出现异常，请检查网络状况！";
                GlobalHelper._Global.WriterErrorLogToDataBase("服务器错误", ex.ToString());
                retApi.State = false;
            }

            return retApi;
        }

        /// <summary>
        /// 提交订单接口(建议采用先调用排号接口，第二步再调用该提交订单接口)
        /// </summary>
        /// <param name="token">接口调用的token令牌值</param>
        /// <param name="mobile">客户手机号</param>
        /// <param name="checkID">客户对应会员密码(一般获取方式:先调用朗金相关接口获取会员密码，随后匹配进行提取)</param>
        /// <param name="key">会员密钥</param>
        /// <param name="summery">客户对应的商品项</param>
        /// <param name="items">客户对应的小票信息</param>
        /// <returns></returns>
        public static W82RetMsg SubmitOrder(string token, string mobile, string checkID,string key, string summery, string items)
        {
            string retStatus = "";
            LJRetMessage retMsg = null;
            W82RetMsg retApi = new W82RetMsg();
            try
            {
                string Orderstr = "";

                // summery must have at least four comma-separated parts. Fewer throws
                // IndexOutOfRangeException, which is caught below and reported as a payment
                // exception. Parts beyond the fourth are ignored.
                string[] summarys = summery.Split(',');

                // Parts are trimmed and appended as summary0, summary1, summary3, summary2. For
                // example, "a,b,c,d" becomes "&summary0=a&summary1=b&summary3=d&summary2=c", so
                // each field keeps its own index and only its position in the string differs.
                Orderstr = Orderstr + "&summary0=" + EncodeValue(summarys[0].Trim());
                Orderstr = Orderstr + "&summary1=" + EncodeValue(summarys[1].Trim());
                Orderstr = Orderstr + "&summary3=" + EncodeValue(summarys[3].Trim());
                Orderstr = Orderstr + "&summary2=" + EncodeValue(summarys[2].Trim());

                // items holds rows separated by ';' and fields separated by ','. Every row needs
                // at least four fields, so an empty row, such as the one after a trailing ';', has
                // only one field and throws.
                string[] itemRows = items.Split(';');
                int rowNo = 0;
                for (int ii = 0; ii < itemRows.Length; ii = ii + 1)
                {
                    string[] itemFields = itemRows[ii].Split(',');
                    // Unlike the summary parts, item fields are not trimmed, and rowNo always
                    // equals ii. For example, "x,1,2,3;y,4,5,6" yields
                    // "&item0_0=x&item0_1=1&item0_2=2&item0_3=3&item1_0=y&item1_1=4…".
                    Orderstr = Orderstr + string.Concat("&item", rowNo, "_0=", EncodeValue(itemFields[0]));
                    Orderstr = Orderstr + string.Concat("&item", rowNo, "_1=", EncodeValue(itemFields[1]));
                    Orderstr = Orderstr + string.Concat("&item", rowNo, "_2=", EncodeValue(itemFields[2]));
                    Orderstr = Orderstr + string.Concat("&item", rowNo, "_3=", EncodeValue(itemFields[3]));
                    rowNo++;
                }

                // Orderstr already starts with '&', so it follows userpart directly. userpart is
                // key when key is non-empty, and checkID otherwise.
                string str_api = string.Concat("token=", EncodeValue(token), "&userpart=", EncodeValue(string.IsNullOrEmpty(key) ? checkID : key), Orderstr);

                retStatus = PostWebRequest(_Service.ManUrl + _Service.SubmitOrderUrl, str_api, Encoding.UTF8);

                if (string.IsNullOrEmpty(retStatus))
                {
                    retApi.State = false;
                    retApi.Msg = "提交订单失败，未获取到返回信息！";
                    GlobalHelper._Global.WriterErrorLogToDataBase("服务器错误", "提交订单失败 权限验证失败");
                    return retApi;
                }

                if (retStatus.Contains("权限验证失败"))
                {
                    retStatus = retStatus.Replace("权限验证失败", "");
                }

                retMsg = JsonTools.JavaJsonToObject<LJRetMessage>(retStatus);

                if (retMsg.code == "0000")
                {
                    retApi.State = true;
                }
                else
                {
                    retApi.State = false;
                }

                retApi.Msg = retMsg.msg;

                return retApi;

            }
            catch (Exception ex)
            {
                // Also reached when summery or items is malformed, not only on network failures.
                retApi.Msg = "会员扣款出现异常，请检查网络状况！";
                GlobalHelper._Global.WriterErrorLogToDataBase("服务器错误", ex.ToString());
                retApi.State = false;
            }

            return retApi;

        }

        #endregion

        #region 通用方式，用于调用相关接口

        /// <summary>
        /// 对参数值进行URL编码。
        /// </summary>
        private static string EncodeValue(string value)
        {
            // null becomes empty, so a missing value is sent as "name=" instead of failing.
            // Otherwise Uri.EscapeDataString percent-encodes reserved characters; for example,
            // "a&b c" becomes "a%26b%20c".
            return value == null ? string.Empty : Uri.EscapeDataString(value);
        }

        /// <summary>
        /// 传入URL地址，POST方式访问，得到返回字符串。
        /// </summary>
        /// <param name="formUrl"></param>
        /// <returns></returns>
        private static string PostHttp(object formUrl)
        {
            string htmlStr;
            try
            {
                // A new container is made on each call, so no cookies carry over between requests.
                System.Net.CookieContainer cookieContainer = new System.Net.CookieContainer();
                // The argument is cast to string, so it must be the full URL, including its query
                // string.
                System.Net.HttpWebRequest httpWebRequest = System.Net.WebRequest.Create((string)formUrl) as System.Net.HttpWebRequest;
                httpWebRequest.Method = "POST";
                httpWebRequest.KeepAlive = false;
                httpWebRequest.AllowAutoRedirect = true;
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.00; Windows NT 5.1; Maxthon 2.0)";
                httpWebRequest.CookieContainer = cookieContainer;
                // HttpWebRequest throws WebException for error status codes, so such replies land
                // in the catch block rather than being read as text.
                System.Net.HttpWebResponse httpWebResponse = (System.Net.HttpWebResponse)httpWebRequest.GetResponse();

                // A StreamReader with no encoding reads UTF-8 and honours a byte order mark.
                // PostWebRequest instead decodes with Encoding.Default.
                System.IO.StreamReader streamReader = new System.IO.StreamReader(httpWebResponse.GetResponseStream());

                htmlStr = streamReader.ReadToEnd();
                httpWebResponse.Close();
                streamReader.Close();
                return htmlStr;
            }
            catch (System.Exception exception)
            {
                // On any failure the exception text itself is returned, so callers see a non-empty
                // string, and nothing is logged here.
                return exception.ToString();
            }
        }

        /// <summary>
        /// 以POST方式提交数据并返回响应字符串。
        /// </summary>
        /// <param name="postUrl"></param>
        /// <param name="paramData"></param>
        /// <param name="dataEncode"></param>
        /// <returns></returns>
        private static string PostWebRequest(object postUrl, object paramData, Encoding dataEncode)
        {
            System.IO.Stream st = null;
            string ret = string.Empty;
            try
            {
                // For a non-string argument, paramData as string is null and GetBytes throws. The
                // catch below logs this and the method returns an empty string.
                byte[] byteArray = dataEncode.GetBytes(paramData as string);
                System.Net.HttpWebRequest webReq = System.Net.WebRequest.Create(new System.Uri(postUrl as string)) as System.Net.HttpWebRequest;
                webReq.Method = "POST";
                webReq.ContentType = "application/x-www-form-urlencoded";
                // ContentLength counts bytes after encoding, not characters. In UTF-8 a non-ASCII
                // character takes two to four bytes.
                webReq.ContentLength = byteArray.Length;
                st = webReq.GetRequestStream();
                st.Write(byteArray, 0, byteArray.Length);
                // The request stream is closed before GetResponse so that the whole body has been
                // written when the response is requested.
                st.Close();
                System.Net.HttpWebResponse httpWebResponse = (System.Net.HttpWebResponse)webReq.GetResponse();
                System.IO.Stream responseStream = httpWebResponse.GetResponseStream();
                // Encoding.Default is the platform default encoding; on .NET Framework that is the
                // system ANSI code page, not UTF-8.
                System.IO.StreamReader streamReader = new System.IO.StreamReader(responseStream, System.Text.Encoding.Default);

                ret = streamReader.ReadToEnd();
                streamReader.Close();
                httpWebResponse.Close();
                st.Close();
            }
            catch (System.Exception ex)
            {
               // After logging, ret stays empty, which is the failure signal that every caller
               // checks.
               GlobalHelper._Global.WriterErrorLogToDataBase("服务器错误", ex.ToString());
            }
            return ret;
        }

        #endregion
    }
}
