/*
 * Exposes POST web endpoints for a client app: face-payment setup and settlement, order details,
 * store login, banner images, a feature flag, the middleware version and the latest package info.
 * Each endpoint reads the raw request body into a string and parses it as URL-encoded key/value
 * pairs. It then does its work through GlobalHelper._Global, AppConfig or TigerApp and serializes
 * the result to JSON. Every response is the Base64 of the UTF-8 bytes of that result, so clients
 * must decode Base64 before reading the JSON or plain text. Exceptions are caught inside each
 * endpoint, logged with WriteLog2, and returned as a JSON object with State false and a fixed
 * message instead of a service fault.
 */
using System;
using System.Web.Services.Protocols;
using System.Web.Services;
using System.ServiceModel.Web;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net.Mail;
using System.Reflection;
using Newtonsoft.Json;
using LitJson;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Collections.Specialized;
using System.Web;

using Tiger.NewHandler;
using Tiger.Utility;
using Tiger.Global;
using Tiger.MiddleWare.Models;


namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 服务的实现
    /// </summary>
    public partial class TigerAppService
    {
        #region Tiger-App微信脸相关

        /// <summary>
        /// Passes the client's questController, nonceStr, appId and sign fields unchanged to
        /// AppConfig.WechatfapigetInit and returns whatever that call yields, serialized to JSON
        /// and Base64-encoded.
        /// </summary>
        [OperationContractAttribute]
        [WebInvoke(UriTemplate = "TigerAppWechatfaceInit", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string TigerAppWechatfaceInit(Stream stream)
        {
            string postData;

            //返回值
            string resultValue = "";

            #region 业务处理
            try
            {
                //初始化参数
                GlobalHelper._Global.WriteLogs("Tiger-App 微信脸初始化", GlobalHelper._Global.GetDateTime().ToString());
                // Although RequestFormat declares JSON, the body is read as raw text and parsed as
                // a query string, so clients must send "key=value&key=value" pairs here and in
                // every endpoint below.
                StreamReader sr = new StreamReader(stream);
                postData = sr.ReadToEnd();
                sr.Close();

                //获取参数
                NameValueCollection queryString = HttpUtility.ParseQueryString(postData);
                // A key absent from the body comes back as null from NameValueCollection and is
                // forwarded as null.
                string questController = queryString["questController"];
                string appId = queryString["appId"];
                string nonceStr = queryString["nonceStr"];
                string sign = queryString["sign"];

                resultValue = JsonConvert.SerializeObject(AppConfig.WechatfapigetInit(questController, nonceStr, appId, sign));
                //绑定返回值
            }
            catch (Exception ex)
            {
                // The full exception text goes only to the log; the client receives just State
                // false and the fixed message.
                GlobalHelper._Global.WriteLog2("Tiger-App 微信脸初始化日志", "错误详情：" + ex.ToString());
                resultValue = JsonConvert.SerializeObject(new { State = false, Message = "Tiger-App 微信脸初始化出错！" });
            }
            // Success and error results share this encoding; for example, a bare result of "true"
            // would be sent as "dHJ1ZQ==".
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(resultValue));
            #endregion
        }

        /// <summary>
        /// 获取最新版本号
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        [OperationContractAttribute]
        [WebInvoke(UriTemplate = "TigerAppGetMiddleWareVersion", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string TigerAppGetMiddleWareVersion(Stream stream)
        {
            // Reads the executing assembly's AssemblyFileVersionAttribute and returns its version
            // string as Base64-encoded plain text, not JSON, unlike the other endpoints.
            if (Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false).Length > 0)
            {
                AssemblyFileVersionAttribute fileVersion = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false)[0] as AssemblyFileVersionAttribute;
                return Convert.ToBase64String(Encoding.UTF8.GetBytes(fileVersion.Version));
            }
            // When the assembly carries no file-version attribute, the fixed string "3000" is
            // returned instead.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes("3000"));
        }

        /// <summary>
        /// 微信脸结算
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "TigerAppWechatfaceReport", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string TigerAppWechatfaceReport(Stream stream)
        {
            string postData;

            //返回值
            string resultValue = "";

            #region 业务处理
            try
            {
                //初始化参数
                GlobalHelper._Global.WriteLogs("Tiger-App 微信脸结算", GlobalHelper._Global.GetDateTime().ToString());
                StreamReader sr = new StreamReader(stream);
                postData = sr.ReadToEnd();
                sr.Close();
                //获取参数
                NameValueCollection queryString = HttpUtility.ParseQueryString(postData);

                // The method field selects which AppConfig call runs, and each branch reads its
                // own key (KeyType.getRefreshPayQr or KeyType.getPayQr) and returns immediately.
                string method = queryString[KeyType.method];

                // Both comparisons are exact, case-sensitive string matches, so any other spelling
                // falls through to the final return.
                if (method == "华夏银通微信支付(刷新)")
                {
                    //绑定返回值
                    resultValue = JsonConvert.SerializeObject(AppConfig.WechatfapigetRefreshPayQr(queryString[KeyType.getRefreshPayQr]));
                    return Convert.ToBase64String(Encoding.UTF8.GetBytes(resultValue));
                }
                if (method == "华夏银通微信支付")
                {
                    //绑定返回值
                    resultValue = JsonConvert.SerializeObject(AppConfig.WechatfapigetPayQr(queryString[KeyType.getPayQr]));
                    return Convert.ToBase64String(Encoding.UTF8.GetBytes(resultValue));
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriteLog2("Tiger-App 微信脸结算日志", $"错误详情：{ex}");
                resultValue = JsonConvert.SerializeObject(new { State = false, Message = "Tiger-App微信脸结算出错！" });
            }
            // If method matches neither value, resultValue is still empty, and the Base64 of zero
            // bytes is the empty string, so the client gets an empty body with no State flag.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(resultValue));
            #endregion
        }

        #endregion

        /// <summary>
        /// 获取订单明细
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "TigerAppGetOrderDetails", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string TigerAppGetOrderDetails(Stream stream)
        {
            string postData;

            //返回值
            string resultValue = "";

            #region 业务处理
            try
            {
                //初始化参数
                GlobalHelper._Global.WriteLogs("Tiger-App 微信脸结算", GlobalHelper._Global.GetDateTime().ToString());
                StreamReader sr = new StreamReader(stream);
                postData = sr.ReadToEnd();
                sr.Close();

                //获取参数
                NameValueCollection queryString = HttpUtility.ParseQueryString(postData);

                // The whole parsed collection goes to TigerApp.GetOrderDetails, which reads
                // whichever keys it needs; its result is serialized as is.
                resultValue = JsonConvert.SerializeObject(TigerApp.GetOrderDetails(queryString));
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriteLog2("Tiger-App 获取订单明细日志", $"错误详情：{ex}");
                resultValue = JsonConvert.SerializeObject(new { State = false, Message = "Tiger-App 获取订单明细出错！" });
            }
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(resultValue));
            #endregion
        }

        /// <summary>
        /// 获取登录会员
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "TigerAppGetLoginUser", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string TigerAppGetLoginUser(Stream stream)
        {
            //返回值
            string resultValue = "";

            #region 业务处理
            string postData;
            try
            {
                //初始化参数
                GlobalHelper._Global.WriteLogs("Tiger-App 获取登录会员", GlobalHelper._Global.GetDateTime().ToString());
                StreamReader sr = new StreamReader(stream);
                postData = sr.ReadToEnd();
                sr.Close();
                //获取参数
                NameValueCollection queryString = HttpUtility.ParseQueryString(postData);
                string loginNumber = queryString["loginNumber"];
                string password = queryString["password"];

                // By default the login number is matched against 店名 in 基本配置表 and the password
                // against the stored 密码 value.
                string sqlText = "select 店号, 店名 from dbo.基本配置表 where 店名 = @loginNumber and 密码 = @password";
                // With an empty or missing password, only rows whose password is null or empty
                // match, because isnull maps a null column to '' before the comparison.
                if (string.IsNullOrEmpty(password))
                {
                    sqlText = "select 店号, 店名 from dbo.基本配置表 where 店名 = @loginNumber and isnull(密码, '') = ''";
                }
                // For the Java product type, the credentials are checked against
                // tiger_java.dbo.java_用户 joined on 登录号码 = 店名, while the shop number and name still
                // come from 基本配置表; the empty-password rule is the same.
                if (GlobalHelper._Global._MiddleWareArgs.Product.Type == Tiger.Utility.Product.ProductType.Java)
                {
                    sqlText = "select a.店号, a.店名 from dbo.基本配置表 a inner join tiger_java.dbo.java_用户 j on j.登录号码 = a.店名 where j.登录号码 = @loginNumber and j.密码 = @password";
                    if (string.IsNullOrEmpty(password))
                    {
                        sqlText = "select a.店号, a.店名 from dbo.基本配置表 a inner join tiger_java.dbo.java_用户 j on j.登录号码 = a.店名 where j.登录号码 = @loginNumber and isnull(j.密码, '') = ''";
                    }
                }

                // Null fields are bound as empty strings, so a missing key still supplies a
                // parameter value; both parameters are always added even when the chosen query
                // uses only one.
                IDbDataParameter[] parameters = new IDbDataParameter[]
                {
                    new SqlParameter("@loginNumber", (object)loginNumber ?? string.Empty),
                    new SqlParameter("@password", (object)password ?? string.Empty)
                };
                using (IDataReader reader = GlobalHelper._Global.DbHelper.ExecuteReader(sqlText, parameters))
                {
                    // Each matching row overwrites resultValue, so with several matches the last
                    // row read is the one returned.
                    while (reader.Read())
                    {
                        resultValue = JsonConvert.SerializeObject(new { State = true, Message = "", Data = new { ShopNo = reader["店号"].ToString().Trim(), ShopName = reader["店名"].ToString().Trim() } });
                    }
                }
                // An empty result here means no row matched; the client then gets State false with
                // the same busy message whatever the reason.
                if (string.IsNullOrEmpty(resultValue))
                {
                    resultValue = JsonConvert.SerializeObject(new { State = false, Message = "系统繁忙，请稍后再试！" });
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriteLog2("Tiger-App 获取登录会员日志", $"错误详情：{ex}");
                resultValue = JsonConvert.SerializeObject(new { State = false, Message = "获取登录会员出错！" });
            }
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(resultValue));
            #endregion
        }

        /// <summary>
        /// 获取轮播图
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "TigerAppGetBanner", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string TigerAppGetBanner(Stream stream)
        {

            //返回值
            string resultValue = "";

            #region 业务处理

            try
            {
                //初始化参数
                string postData;
                GlobalHelper._Global.WriteLogs("Tiger-App 获取轮播图", GlobalHelper._Global.GetDateTime().ToString());
                StreamReader sr = new StreamReader(stream);
                postData = sr.ReadToEnd();
                sr.Close();
                //获取参数
                NameValueCollection queryString = HttpUtility.ParseQueryString(postData);
                string customerID = queryString[KeyType.customerID];
                // The table to read defaults to "BannerFilePath" and is replaced only when the
                // body contains a "phase" key.
                string htmlValue = "BannerFilePath";
                // AllKeys.Contains is an exact, case-sensitive match; if the key is present but
                // its value is null, the ?? below turns it into an empty name.
                if (queryString.AllKeys.Contains("phase"))
                {
                    htmlValue = queryString["phase"];
                }
                List<string> images = new List<string>();
                // The chosen name becomes a bracketed table identifier with every "]" doubled, so
                // "a]b" becomes [a]]b]; select * then returns every row of that table.
                DataSet dataSet = GlobalHelper._Global.DbHelper.ExecuteDataSet($"select * from [{(htmlValue ?? string.Empty).Replace("]", "]]")}]", new IDbDataParameter[0]);
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    // Each row's 图片内容 bytes become a JPEG data URI; a null or non-byte cell makes
                    // Convert.ToBase64String throw, which the catch below turns into the error
                    // response.
                    images.Add("data:image/jpeg;base64," + Convert.ToBase64String(row["图片内容"] as byte[]));
                }
                // The interval is read in seconds from config and sent in milliseconds: the
                // default "15" gives 15000; a non-numeric value throws and yields the error
                // response.
                resultValue = JsonConvert.SerializeObject(new { Interval = Convert.ToInt32(GlobalHelper._Global.GetConfigValue("轮播图间隔时间", "15")) * 1000, Images = images });
                // Returns early with the same encoding as the final return; the catch path falls
                // through to that final return.
                return Convert.ToBase64String(Encoding.UTF8.GetBytes(resultValue));
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriteLog2("Tiger-App 获取轮播图日志", $"错误详情：{ex}");
                resultValue = JsonConvert.SerializeObject(new { State = false, Message = "获取轮播图出错！" });
            }
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(resultValue));
            #endregion
        }

        /// <summary>
        /// 获取配置是否启用获取指定号码功能
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "TigerAppGetIsCheckItem", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string TigerAppGetIsCheckItem(Stream stream)
        {
            //返回值
            string resultValue = "";

            #region 业务处理
            try
            {
                //初始化参数
                string postData;
                GlobalHelper._Global.WriteLogs("Tiger-App 获取配置是否启用获取指定号码功能", GlobalHelper._Global.GetDateTime().ToString());
                StreamReader sr = new StreamReader(stream);
                postData = sr.ReadToEnd();
                sr.Close();
                //获取参数
                NameValueCollection queryString = HttpUtility.ParseQueryString(postData);
                string isCheckItem = queryString["isCheckItem"];
                // Only presence is checked: any non-empty config value, including "0" or "false",
                // turns the flag on.
                resultValue = GlobalHelper._Global.GetConfigValue("启用获取指定号码功能", "");
                if (string.IsNullOrEmpty(resultValue))
                {
                    // Success replies are plain "true" or "false" text, Base64-encoded ("true"
                    // becomes "dHJ1ZQ=="), while the error reply is JSON, so clients must handle
                    // both shapes.
                    resultValue = "false";
                }
                else
                {
                    resultValue = "true";
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriteLog2("Tiger-App 获取配置是否启用获取指定号码功能日志", $"错误详情：{ex}");
                resultValue = JsonConvert.SerializeObject(new { State = false, Message = "获取配置是否启用获取指定号码功能出错！" });
            }
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(resultValue));
            #endregion
        }

        /// <summary>
        /// 获取最新安装包信息
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetNewPackageInfo", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetNewPackageInfo(Stream stream)
        {
            //返回值
            string resultValue = "";

            #region 业务处理
            try
            {
                //初始化参数
                string postData;
                GlobalHelper._Global.WriteLogs("Tiger-App 获取最新安装包信息", GlobalHelper._Global.GetDateTime().ToString());
                StreamReader sr = new StreamReader(stream);
                postData = sr.ReadToEnd();
                sr.Close();
                //获取参数
                NameValueCollection queryString = HttpUtility.ParseQueryString(postData);
                string appKey = queryString["appKey"];

                PackageInfo packageInfo = new PackageInfo();

                // The second argument is the current UTC tick count formatted as uppercase
                // hexadecimal. Version data is returned only when the call reports State true and
                // fills packageInfo, passed by ref, with a non-empty Version.
                if (GlobalHelper._Global.GetPackageInfo(appKey, DateTime.UtcNow.Ticks.ToString("X"), ref packageInfo).State && !string.IsNullOrEmpty(packageInfo.Version))
                {
                    // The package's Guid is sent under the name TaskID, with an empty Message.
                    resultValue = JsonConvert.SerializeObject(new { Version = packageInfo.Version, TaskID = packageInfo.Guid, Message = "" });
                }
                else
                {
                    // Otherwise an empty JSON object is returned, which encodes to "e30="; clients
                    // detect "no package" by the missing Version rather than by a State flag.
                    resultValue = JsonConvert.SerializeObject(new { });
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriteLog2("Tiger-App 获取最新安装包信息日志", $"错误详情：{ex}");
                // Only this failure path carries a State field, so State false marks an exception,
                // not the absence of a package.
                resultValue = JsonConvert.SerializeObject(new { State = false, Message = "Tiger-App 获取最新安装包信息出错！" });
            }
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(resultValue));
            #endregion
        }
    }
}
