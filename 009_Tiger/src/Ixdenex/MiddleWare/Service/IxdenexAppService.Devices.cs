/*
 * Exposes WCF REST endpoints that take a raw JSON request body or no body and always answer with a
 * JSON string, except the log upload, which returns nothing. AddOfflineDevice and DelOfflineDevice
 * check the self-POS registration state kept in BLL.CheckSelfPosRegister, then pass the request's
 * Data and Sign on through sendMsg. TigerAppUploadLog writes decompressed log text to a file under
 * the application base directory, naming it from request fields. AppExecute routes by OpeType:
 * blocked types and two verification types are answered here, and every other type goes to
 * appService. OMCGetRegisterInfo lists the AppIDs held in MiddleWareController.OMCRegisterInfos.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web.Services.Protocols;
using LitJson;
using Tiger.App.Service;
using Tiger.Global;
using Tiger.MiddleWare.Models;
using TigerData.ClientModels;
using MonitoerInfo = Tiger.MiddleWare.Models.MonitoerInfo;

namespace Tiger.MiddleWare.Service
{
    public partial class TigerAppService
    {
        /// <summary>
        /// 添加离线设备
        /// </summary>
        [OperationContract]
        [MethodImpl(MethodImplOptions.NoInlining)]
        [WebInvoke(UriTemplate = "AddOfflineDevice", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        public string AddOfflineDevice(Stream stream)
        {
            var jsonstr = string.Empty;
            var MsgType = string.Empty;
            string Data = string.Empty;
            var Sign = string.Empty;
            string VerifyMac = string.Empty;
            ResultInfo ri = null;
            string result = null;
            // Reading and parsing sit inside the try, so a malformed body or a missing MsgType,
            // Data or Sign key still yields a failed ResultInfo carrying the exception message
            // rather than a fault.
            try
            {
                using (StreamReader sr = new StreamReader(stream))
                {
                    jsonstr = sr.ReadToEnd();
                    sr.Close();
                }
                var bodyJsonObject = JsonMapper.ToObject(jsonstr);
                MsgType = bodyJsonObject["MsgType"].ToString();
                Data = bodyJsonObject["Data"].ToString();
                Sign = bodyJsonObject["Sign"].ToString();
                // The serial check runs first, so a missing front end is reported before a missing
                // connection.
                if (string.IsNullOrEmpty(BLL.CheckSelfPosRegister.Serial))
                {
                    result = JsonMapper.ToJson(new ResultInfo(false, "前台端不存在"));
                    return result;
                }
                // RegisterInfos is tested for null before ContainsKey to avoid a
                // NullReferenceException, and the request goes on only if an Android client entry
                // is registered.
                if (BLL.CheckSelfPosRegister.RegisterInfos == null || !BLL.CheckSelfPosRegister.RegisterInfos.ContainsKey(SelfPosType.Client_Android))
                {
                    result = JsonMapper.ToJson(new ResultInfo(false, "前台端没有连接"));
                    return result;
                }
                // For example, a main serial number "S1" gives "mainmach=S1&appOpeId=3".
                VerifyMac = "mainmach=" + BLL.CheckRegister._MainSerialNo + string.Format("&appOpeId={0}", 3);
                // Data and Sign are forwarded exactly as they were received, and the ResultInfo
                // from sendMsg is serialized to the caller without changes.
                ri = BLL.CheckSelfPosRegister.sendMsg(VerifyMac, Data, Sign, 1);
                result = JsonMapper.ToJson(ri);
                return result;
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged and returned, not the stack trace.
                Tiger.Utility.LogUtility.WriteErrorLog("AddOfflineDevice Controller中有一个远程接口被请求invoke发生异常AddOfflineDevice：" + ex.Message);
                result = JsonMapper.ToJson(new ResultInfo(false, ex.Message));
                return result;
            }
        }

        /// <summary>
        /// 删除离线设备
        /// </summary>
        [OperationContract]
        [MethodImpl(MethodImplOptions.NoInlining)]
        [WebInvoke(UriTemplate = "DelOfflineDevice", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        public string DelOfflineDevice(Stream stream)
        {
            // The body matches AddOfflineDevice step for step, differing only in the log text, so
            // any change to one should be made in the other as well.
            var jsonstr = string.Empty;
            var MsgType = string.Empty;
            string Data = string.Empty;
            var Sign = string.Empty;
            string VerifyMac = string.Empty;
            ResultInfo ri = null;
            string result = null;
            try
            {
                using (StreamReader sr = new StreamReader(stream))
                {
                    jsonstr = sr.ReadToEnd();
                    sr.Close();
                }
                var bodyJsonObject = JsonMapper.ToObject(jsonstr);
                MsgType = bodyJsonObject["MsgType"].ToString();
                Data = bodyJsonObject["Data"].ToString();
                Sign = bodyJsonObject["Sign"].ToString();

                if (string.IsNullOrEmpty(BLL.CheckSelfPosRegister.Serial))
                {
                    result = JsonMapper.ToJson(new ResultInfo(false, "前台端不存在"));
                    return result;
                }

                if (BLL.CheckSelfPosRegister.RegisterInfos == null || !BLL.CheckSelfPosRegister.RegisterInfos.ContainsKey(SelfPosType.Client_Android))
                {
                    result = JsonMapper.ToJson(new ResultInfo(false, "前台端没有连接"));
                    return result;
                }
                // The VerifyMac string and the final argument to sendMsg are the same as in
                // AddOfflineDevice, so the two operations are not told apart by these values.
                VerifyMac = "mainmach=" + BLL.CheckRegister._MainSerialNo + string.Format("&appOpeId={0}", 3);
                ri = BLL.CheckSelfPosRegister.sendMsg(VerifyMac, Data, Sign, 1);
                result = JsonMapper.ToJson(ri);
                return result;
            }
            catch (Exception ex)
            {
                Tiger.Utility.LogUtility.WriteErrorLog("DelOfflineDevice Controller中有一个远程接口被请求invoke发生异常：" + ex.Message);
                result = JsonMapper.ToJson(new ResultInfo(false, ex.Message));
                return result;
            }
        }

        #region （废弃）采集tigerapp日志

        /// <summary>
        /// （废弃）采集tigerapp日志
        /// </summary>
        [OperationContract]
        [MethodImpl(MethodImplOptions.NoInlining)]
        [WebInvoke(UriTemplate = "TigerAppUploadLog", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        public void TigerAppUploadLog(Stream stream)
        {
            string jsonstr = string.Empty;
            try
            {
                using (StreamReader sr = new StreamReader(stream))
                {
                    jsonstr = sr.ReadToEnd();
                    sr.Close();
                }
                var bodyJsonObject = JsonMapper.ToObject(jsonstr);
                // These keys are lower camel case, unlike the MsgType, Data and Sign keys read by
                // the device endpoints.
                string servicemac = bodyJsonObject["deviceId"].ToString();
                string AppID = bodyJsonObject["appID"].ToString();
                string LoginName = bodyJsonObject["loginName"].ToString();
                string Data = bodyJsonObject["data"].ToString();
                // All three values become parts of a file name, so any value containing an invalid
                // file name character, such as a directory separator, is refused and logged, and
                // nothing is written.
                if (!IsPlainFileName(servicemac) || !IsPlainFileName(AppID) || !IsPlainFileName(LoginName))
                {
                    Tiger.Utility.LogUtility.WriteErrorLog("TigerAppUploadLog 日志文件名无效");
                    return;
                }
                // For example, deviceId "d1" and appID "a2" give the directory BaseDirectory +
                // "TigerAppLog_d1a2".
                string logDir = AppDomain.CurrentDomain.BaseDirectory + "TigerAppLog_" + servicemac + AppID;
                if (!Directory.Exists(logDir))
                    Directory.CreateDirectory(logDir);
                // With loginName "u" this gives "TigerAppLog_d1a2_u", directly under
                // BaseDirectory next to the directory above, not inside it.
                string logFile = AppDomain.CurrentDomain.BaseDirectory + "TigerAppLog_" + servicemac + AppID + "_" + LoginName;
                // An existing file is never overwritten, so a second upload with the same
                // deviceId, appID and loginName is silently ignored, and Data must be Base64 text
                // that DeflateLib can decompress.
                if (!File.Exists(logFile))
                    File.WriteAllText(logFile, DeflateLib.Inflate.Base64DecodeDecompress(Data));
            }
            catch (Exception ex)
            {
                // The method returns void, so the caller receives no error either here or on the
                // early return; failures are visible only in the log.
                Tiger.Utility.LogUtility.WriteErrorLog("TigerAppUploadLog Controller中有一个远程接口被请求invoke发生异常：" + ex.ToString());
            }
        }

        /// <summary>
        /// This returns false for null, while an empty string passes because IndexOfAny then
        /// returns -1.
        /// </summary>
        private static bool IsPlainFileName(string name)
        {
            return name != null && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        #endregion

        /// <summary>
        /// (废弃）TigerApp发起运行
        /// </summary>
        [OperationContract]
        [MethodImpl(MethodImplOptions.NoInlining)]
        [WebInvoke(UriTemplate = "AppExecute", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        public string AppExecute(Stream stream)
        {
            //TigerApp 发起请求
            var jsonstr = string.Empty;
            var OpeType = string.Empty;
            var OtherData = string.Empty;
            TigerResult ixdenexResult = null;
            string result = string.Empty;
            TempVerifysignEntity tvs1 = null;
            VerifySession verifysession = null;
            // Reading and parsing are outside any try block, so a malformed body or a missing
            // OpeType or OtherData key raises to the WCF host instead of producing a
            // TigerResult.
            using (StreamReader sr = new StreamReader(stream))
            {
                jsonstr = sr.ReadToEnd();
                sr.Close();
            }
            var bodyJsonObject = JsonMapper.ToObject(jsonstr);
            OpeType = bodyJsonObject["OpeType"].ToString();
            OtherData = bodyJsonObject["OtherData"].ToString();
            // Every failure answered in this method sets SerialNo to -1 and IsSuccess to false;
            // Code "-10010" is added only when a required value is empty.
            ixdenexResult = new TigerResult();
            if (string.IsNullOrEmpty(OpeType))
            {
                ixdenexResult.SerialNo = -1;
                ixdenexResult.Code = "-10010";
                ixdenexResult.IsSuccess = false;
                return JsonMapper.ToJson(ixdenexResult);
            }
            // Any OpeType found in notPermitRequest is refused before the two verification types
            // are checked.
            if (notPermitRequest.Contains(OpeType))
            {
                ixdenexResult.SerialNo = -1;
                ixdenexResult.IsSuccess = false;
                return JsonMapper.ToJson(ixdenexResult);
            }
            // The comparisons are exact and case-sensitive, so "verifysign" would fall through to
            // appService instead.
            if (OpeType == "verifySign")
            {
                if (string.IsNullOrEmpty(OtherData))
                {
                    ixdenexResult.SerialNo = -1;
                    ixdenexResult.Code = "-10010";
                    ixdenexResult.IsSuccess = false;
                    return JsonMapper.ToJson(ixdenexResult);
                }
                // If OtherData cannot be converted into a TempVerifysignEntity, the result is the
                // generic failure without a Code.
                tvs1 = JsonTools.JavaJsonToObject<TempVerifysignEntity>(OtherData);
                if (tvs1 != null)
                    return JsonMapper.ToJson(BLL.Communication.AgenHelper.Instance.SetVerifysign(tvs1));
                ixdenexResult.SerialNo = -1;
                ixdenexResult.IsSuccess = false;
                return JsonMapper.ToJson(ixdenexResult);
            }
            else if (OpeType == "VerifySession")
            {
                if (string.IsNullOrEmpty(OtherData))
                {
                    ixdenexResult.SerialNo = -1;
                    ixdenexResult.Code = "-10010";
                    ixdenexResult.IsSuccess = false;
                    return JsonMapper.ToJson(ixdenexResult);
                }
                // This works the same way as the verifySign branch, but it converts OtherData into
                // a VerifySession and calls AgenHelper.VerifySession.
                verifysession = JsonTools.JavaJsonToObject<VerifySession>(OtherData);
                if (verifysession != null)
                    return JsonMapper.ToJson(BLL.Communication.AgenHelper.Instance.VerifySession(verifysession));
                ixdenexResult.SerialNo = -1;
                ixdenexResult.IsSuccess = false;
                return JsonMapper.ToJson(ixdenexResult);
            }
            result = string.Empty;
            // Only this final call is guarded; if it throws, the exception is logged and the
            // caller gets an empty string instead of a JSON TigerResult.
            try
            {
                result = appService.AppExecute(OpeType, OtherData);
            }
            catch (Exception ex)
            {
                Tiger.Utility.LogUtility.WriteErrorLog(ex.ToString());
            }
            return result;
        }
        #region 健康监控

        [OperationContract]
        [MethodImpl(MethodImplOptions.NoInlining)]
        [WebGet(UriTemplate = "/OMCGetRegisterInfo", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        public string OMCGetRegisterInfo()
        {
            string result = "";
            try
            {
                // An empty registration list counts as a failure, not as a successful empty
                // AppIDList.
                if (MiddleWareController.OMCRegisterInfos.Count == 0)
                {
                    MonitoerInfo.MonitoerResult data_ = new MonitoerInfo.MonitoerResult();
                    data_.IsSuccess = false;
                    data_.Message = "未检测到小程序配置数据！";
                    result = data_.ToJson();
                    return result;
                }
                MonitoerInfo.MonitoerResult data = new MonitoerInfo.MonitoerResult();
                data.IsSuccess = true;
                // The list holds one AppID for each registration entry, in list order, with
                // duplicates kept.
                data.AppIDList = MiddleWareController.OMCRegisterInfos.Select(x => x.AppID);
                data.Message = "成功！";
                result = data.ToJson();
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, is returned to the caller in
                // Message.
                MonitoerInfo.MonitoerResult data = new MonitoerInfo.MonitoerResult();
                data.IsSuccess = false;
                data.Message = ex.ToString();
                result = data.ToJson();
            }
            return result;
        }
        #endregion
    }
}
