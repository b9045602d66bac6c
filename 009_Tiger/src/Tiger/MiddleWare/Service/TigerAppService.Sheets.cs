/*
 * Exposes HTTP endpoints that mobile clients call for sheet editing, approval and queries, package
 * download, error logging and offline-device licensing. Most endpoints read the whole request body
 * as JSON and pull named fields out with find. They pass those fields to AppMessage or tigerErp,
 * serialize the answer with Global.JsonSerialization, and wrap it through tigerErp.DataContract
 * with the log service host. Exceptions are caught inside each method and turned into a false
 * result, a null stream or nothing, rather than a service fault. Apart from the global helpers and
 * the registration state read by the device endpoints, nothing is shared between calls.
 */
using System;
using System.ServiceModel;
using Tiger.NewHandler.json;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.Services;
using Tiger.MiddleWare.Service.BLL;
using System.ServiceModel.Activation;
using Tiger.MiddleWare.Models;
using System.ServiceModel.Web;
using Tiger.App.Service;
using TigerData.ClientModels;

namespace Tiger.MiddleWare.Service
{
    public partial class TigerAppService
    {
        #region 获取新的安装包
        /// <summary>
        /// 获取新的安装包
        /// </summary>
        [OperationContract, WebInvoke(BodyStyle = WebMessageBodyStyle.Bare,
            ResponseFormat = WebMessageFormat.Json, Method = "GET", UriTemplate = "GetNewPackageContent?packageGuid={packageGuid}"), MethodImpl(MethodImplOptions.NoInlining)]
        public Stream GetNewPackageContent(string packageGuid)
        {
            // Any failure, such as an unknown package guid making the data lookup throw, is logged
            // and answered with a null stream.
            try
            {
                // Overrides the content type that the JSON response format would otherwise set,
                // because the body here is raw package bytes rather than JSON.
                WebOperationContext.Current.OutgoingResponse.ContentType = "";
                // The byte array returned for the package guid is wrapped in a MemoryStream, and
                // WCF writes that stream out as the response body.
                return new MemoryStream(GlobalHelper._Global.GetServerPackageData(packageGuid));
            }
            catch (Exception e)
            {
                GlobalHelper._Global.WriteLog("系统日志", "GetNewPackageContent:" + e.ToString());
                // The client gets no error detail; the full exception text goes only to the system
                // log.
                return null;
            }
        }
        #endregion

        #region 记录日志
        /// <summary>
        /// 记录日志
        /// </summary>
        [OperationContract, WebInvoke(UriTemplate = "TigerAppWriteErrLog", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json), MethodImpl(MethodImplOptions.NoInlining)]
        public void TigerAppWriteErrLog(Stream stream)
        {
            try
            {
                // The whole body is read into memory before parsing; closing the reader also
                // closes the request stream, so it cannot be read again.
                StreamReader br = new StreamReader(stream);
                string jsonstring = br.ReadToEnd();
                br.Close();
                // The parsed JSON is passed to find with an empty key, and whatever string that
                // yields is written to the log as the client's error report.
                string reccontent = find(JsonSerialization.ReadObject(jsonstring), "");
                GlobalHelper._Global.WriteLog("GetNewPackageContent", reccontent);
            }
            catch (Exception e)
            {
                // The method returns void, so the client sees success whether or not parsing and
                // logging worked.
                GlobalHelper._Global.WriteLog("系统日志", "TigerAppWriteErrLog:" + e.ToString());
            }
        }
        #endregion

        #region 采购申请单
        /// <summary>
        /// 单据编辑模块
        /// </summary>
        /// <param name="stream">参数</param>
        /// <returns>查询结果</returns>
        [OperationContract, WebInvoke(BodyStyle = WebMessageBodyStyle.Bare,
            ResponseFormat = WebMessageFormat.Json, Method = "POST", UriTemplate = "TigerAppSheetEdit", RequestFormat = WebMessageFormat.Json), MethodImpl(MethodImplOptions.NoInlining)]
        public string TigerAppSheetEdit(Stream stream)
        {
            // Stays empty only until one of the two branches assigns it; both the success and
            // failure paths produce serialized JSON.
            string result = "";
            try
            {
                StreamReader br = new StreamReader(stream);
                string tdsql = br.ReadToEnd();
                br.Close();
                // Invalid JSON throws here, which skips every field lookup and yields the generic
                // failure result.
                object tobj = JsonSerialization.ReadObject(tdsql);
                string sessionid = find(tobj, "sessionid");
                string strsql = find(tobj, "strsql");
                string sheetguid = find(tobj, "sheetguid");
                string packageguid = find(tobj, "packageguid");
                string dcpguid = find(tobj, "dcpguid");
                string userpassword = find(tobj, "userpassword");
                string userid = find(tobj, "userid");
                string sheetstatus = find(tobj, "sheetstatus");
                // Convert.ToBoolean accepts only "true" or "false" text, in any case; a value such
                // as "1" or "yes" throws and ends in the catch block.
                bool placnnocheck = Convert.ToBoolean(find(tobj, "placnnocheck"));
                new JSONArray(strsql);
                // The argument order passed here differs from the order the fields were read in;
                // user id comes first and strsql last.
                result = Global.JsonSerialization(AppMessage.TigerAppSheetEdit(userid, sessionid, sheetguid, sheetstatus, packageguid, dcpguid, userpassword, placnnocheck, strsql));
            }
            catch (Exception e)
            {
                GlobalHelper._Global.WriteLog("系统日志", "TigerAppGuestSheetEdit:" + e.ToString());
                // The exception text is logged but not returned; the client only receives a false
                // ResultPair with a fixed message.
                result = Global.JsonSerialization(new ResultPair<bool, string>(false, "服务器处理失败，具体:"));
            }
            // Both success and failure results go through the same DataContract wrapping, so
            // clients always receive the same envelope shape.
            return tigerErp.DataContract(RalriTix.Global.Instance.LogServiceHost, result);
        }
        #endregion

        #region 单据审批
        /// <summary>
        /// 单据审批模块
        /// <param name="stream">参数</param>
        /// <returns>审批结果</returns>
        [OperationContract, WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, Method = "POST", UriTemplate = "TigerAppSheetApprove", RequestFormat = WebMessageFormat.Json), MethodImpl(MethodImplOptions.NoInlining)]
        public string TigerAppSheetApprove(Stream stream)
        {
            // Same read, parse and wrap pattern as the edit endpoint, with only four fields
            // forwarded.
            string result = "";
            try
            {
                StreamReader br = new StreamReader(stream);
                string tdsql = br.ReadToEnd();
                br.Close();
                object tobj = JsonSerialization.ReadObject(tdsql);
                string sessionid = find(tobj, "sessionid");
                string sheetguid = find(tobj, "sheetguid");
                // As in the edit endpoint, text other than "true" or "false" makes this conversion
                // throw and the request fail.
                bool placnnocheck = Convert.ToBoolean(find(tobj, "placnnocheck"));
                string approvecomment = find(tobj, "approvecomment");
                // The approval result from AppMessage is serialized unchanged; success or failure
                // is decided there, not in this method.
                result = Global.JsonSerialization(AppMessage.TigerAppSheetApprove(sessionid, sheetguid, placnnocheck, approvecomment));
            }
            catch (Exception e)
            {
                GlobalHelper._Global.WriteLog("系统日志", "TigerAppSheetApprove:" + e.ToString());
                result = Global.JsonSerialization(new ResultPair<bool, string>(false, "服务器处理失败，具体:"));
            }
            return tigerErp.DataContract(RalriTix.Global.Instance.LogServiceHost, result);
        }
        #endregion

        #region 采购申请单查询
        /// <summary>
        /// 查询模块
        /// <param name="stream">参数</param>
        /// <returns>查询结果</returns>
        [OperationContract, WebInvoke(BodyStyle = WebMessageBodyStyle.Bare,
            ResponseFormat = WebMessageFormat.Json, Method = "POST", UriTemplate = "TigerAppSheetQuery", RequestFormat = WebMessageFormat.Json), MethodImpl(MethodImplOptions.NoInlining)]
        public string TigerAppSheetQuery(System.IO.Stream stream)
        {
            string result = "";
            try
            {
                StreamReader br = new StreamReader(stream);
                string tdsql = br.ReadToEnd();
                br.Close();
                object tobj = JsonSerialization.ReadObject(tdsql);
                string sessionid = find(tobj, "sessionid");
                string userid = find(tobj, "userid");
                // The page size must be numeric text; for example "abc" throws FormatException,
                // and a value above Int32.MaxValue throws OverflowException, both ending in the
                // failure result.
                int placnpagesize = Convert.ToInt32(find(tobj, "placnpagesize"));
                string dcpguid = find(tobj, "dcpguid");
                find(tobj, "sheetstatus");
                string viewguid = find(tobj, "viewguid");
                string viewid = find(tobj, "viewid");
                // User id is passed after dcpguid, not in the order the fields appear in the
                // request.
                result = Global.JsonSerialization(AppMessage.TigerAppSheetQuery(sessionid, placnpagesize, dcpguid, userid,
                    viewguid, viewid));
            }
            catch (Exception e)
            {
                GlobalHelper._Global.WriteLog("系统日志", "TigerAppSheetQuery:" + e.ToString());
                result = Global.JsonSerialization(new ResultPair<bool, string>(false, "服务器处理失败，具体:"));
            }
            return tigerErp.DataContract(RalriTix.Global.Instance.LogServiceHost, result);
        }
        #endregion

        #region 采购申请单明细查询
        /// <summary>
        /// 查询模块
        /// <param name="stream">参数</param>
        /// <returns>查询结果</returns>
        [OperationContract, WebInvoke(BodyStyle = WebMessageBodyStyle.Bare,
            ResponseFormat = WebMessageFormat.Json, Method = "POST", UriTemplate = "TigerAppSheetDetailQuery", RequestFormat = WebMessageFormat.Json), MethodImpl(MethodImplOptions.NoInlining)]
        public string TigerAppSheetDetailQuery(Stream stream)
        {
            string result = "";
            try
            {
                StreamReader br = new StreamReader(stream);
                string tdsql = br.ReadToEnd();
                br.Close();
                object tobj = JsonSerialization.ReadObject(tdsql);
                string sessionid = find(tobj, "sessionid");
                string sheetguid = find(tobj, "sheetguid");
                // Only the session and sheet guid are needed to fetch one sheet's detail lines.
                result = Global.JsonSerialization(AppMessage.TigerAppSheetDetailQuery(sessionid, sheetguid));
            }
            catch (Exception e)
            {
                GlobalHelper._Global.WriteLog("系统日志", "TigerAppSheetDetailQuery:" + e.ToString());
                result = Global.JsonSerialization(new ResultPair<bool, string>(false, "服务器处理失败，具体:"));
            }
            return tigerErp.DataContract(RalriTix.Global.Instance.LogServiceHost, result);
        }
        #endregion

        #region 采购申请单商品查询
        /// <summary>
        /// 查询模块
        /// <param name="stream">参数</param>
        /// <returns>查询结果</returns>
        [OperationContract, WebInvoke(BodyStyle = WebMessageBodyStyle.Bare,
            ResponseFormat = WebMessageFormat.Json, Method = "POST", UriTemplate = "TigerAppSheetItemQuery", RequestFormat = WebMessageFormat.Json), MethodImpl(MethodImplOptions.NoInlining)]
        public string TigerAppSheetItemQuery(Stream stream)
        {
            string result = "";
            try
            {
                StreamReader br = new StreamReader(stream);
                string tdsql = br.ReadToEnd();
                br.Close();
                object tobj = JsonSerialization.ReadObject(tdsql);
                string sessionid = find(tobj, "sessionid");
                string keyword = find(tobj, "keyword");
                string dcpguid = find(tobj, "dcpguid");
                string viewguid = find(tobj, "viewguid").ToFreeString();
                string viewid = find(tobj, "viewid").ToFreeString();
                // The keyword is forwarded last; filtering by it happens inside AppMessage.
                result = Global.JsonSerialization(AppMessage.TigerAppSheetItemQuery(sessionid, dcpguid, viewguid, viewid, keyword));
            }
            catch (Exception e)
            {
                GlobalHelper._Global.WriteLog("系统日志", "TigerAppGuestSheetEdit:" + e.ToString());
                result = Global.JsonSerialization(new ResultPair<bool, string>(false, "服务器处理失败，具体:"));
            }
            return tigerErp.DataContract(RalriTix.Global.Instance.LogServiceHost, result);
        }
        #endregion

        #region 检测授权
        /// <summary>
        /// 检测授权
        /// <param name="stream">参数</param>
        /// <returns>查询结果</returns>
        [OperationContract, WebInvoke(UriTemplate = "CheckOfflineDevice", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json), MethodImpl(MethodImplOptions.NoInlining)]
        public string CheckOfflineDevice(System.IO.Stream stream)
        {
            // Assigned on every path, in the try branches and in the catch, so the serialization
            // at the end always has a value.
            ResultInfo ri;

            try
            {
                StreamReader br = new StreamReader(stream);
                var tdsql = br.ReadToEnd();
                br.Close();
                var obj = JsonSerialization.ReadObject(tdsql);
                // The field names here are capitalized, unlike the lowercase keys read by the
                // sheet endpoints.
                var sessionId = find(obj, "SessionId").ToFreeString();
                var packageGuid = find(obj, "PackageGuid").ToFreeString();

                // Only a request with an empty session id is checked against tigerErp, using the
                // package guid and a fixed mode of 1. A non-empty session id gets a false result
                // with an empty message and no check.
                if (sessionId == "")
                    ri = (ResultInfo)tigerErp.CheckOfflineDevice(packageGuid, 1);
                else
                    ri = new ResultInfo(false, "");
            }
            catch (Exception e)
            {
                GlobalHelper._Global.WriteLog("系统日志", string.Format("chenkOfflineDevice异常{0}", e.Message));
                // Unlike the sheet endpoints, this returns the exception message itself to the
                // client, and logs only the message without the stack trace.
                ri = new ResultInfo(false, e.Message);
            }
            return tigerErp.DataContract(RalriTix.Global.Instance.LogServiceHost, Global.JsonSerialization(ri));
        }

        #endregion

        #region 盘点机获取授权
        /// <summary>
        /// 盘点机获取授权
        /// <param name="stream">参数</param>
        /// <returns>查询结果</returns>
        [OperationContract, WebInvoke(UriTemplate = "GetOfflineDevice", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json), MethodImpl(MethodImplOptions.NoInlining)]
        public string GetOfflineDevice(Stream stream)
        {
            try
            {
                StreamReader br = new StreamReader(stream);
                var tdsql = br.ReadToEnd();
                br.Close();
                var obj = JsonSerialization.ReadObject(tdsql);
                var sessionId = find(obj, "SessionId").ToFreeString();
                // Mirrors the check above: a request that carries a session id is refused with an
                // empty false result before any registration lookup.
                if (sessionId != "")
                    return tigerErp.DataContract(RalriTix.Global.Instance.LogServiceHost, Global.JsonSerialization(new ResultInfo(false, "")));
                // The request proceeds only if a serial is set, the registration table exists and
                // it has an entry for the 盘点机 device type; otherwise a false result names the
                // missing registration.
                if (string.IsNullOrEmpty(CheckSelfPosRegister.Serial) || CheckSelfPosRegister.RegisterInfos == null || !CheckSelfPosRegister.RegisterInfos.ContainsKey(SelfPosType.盘点机))
                    return tigerErp.DataContract(RalriTix.Global.Instance.LogServiceHost, Global.JsonSerialization(new ResultInfo(false, "服务器没有配置注册商")));
                // Drops the first three characters of the main serial before generating the code;
                // for example "ABC12345" becomes "12345". A serial shorter than three characters
                // throws and ends in the catch.
                var ri = "注册临时串:" + TestRegisterCode(CheckRegister._MainSerialNo.Substring(3));
                return tigerErp.DataContract(RalriTix.Global.Instance.LogServiceHost, Global.JsonSerialization(new ResultInfo(true, ri)));
            }
            catch (Exception e)
            {
                // Failures here are not logged; the exception message is returned to the client
                // inside a false ResultInfo.
                return tigerErp.DataContract(RalriTix.Global.Instance.LogServiceHost, Global.JsonSerialization(new ResultInfo(false, e.Message)));
            }
        }
        #endregion
    }
}
