/*
 * Two POST endpoints of the service that answer item queries from self-service clients. Each reads
 * the whole request body, parses it into a name-value collection with GParam.GetNVPostParams, and
 * adds a response header. It then maps a method-type field to a SelfPosType, decides whether to
 * call BLL.CheckSelfPosRegister.ApplyUsersMiddleWare, and asks GetItemFeelMsgHelper for the data.
 * Every answer, failures included, is JSON from JsonHelper.OutputJson, encoded to UTF-8 and
 * returned as a Base64 string, so callers must decode Base64 before parsing the JSON.
 */
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Management;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using Tiger.App;
using Tiger.MiddleWare.Service.BLL;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Service;
using Tiger.MiddleWare.Service.Common;
using TigerData.ClientModels;
using Tiger.NewHandler;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Activation;
using System.Web.UI.HtmlControls;
using System.Collections.Concurrent;
using System.ServiceModel.Web;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;
using System.Web.Configuration;
using System.Security.Cryptography;
using System.Text;


namespace Tiger.MiddleWare.Service
{
    public partial class  TigerAppService 
    {
        /// <summary>
        /// Looks up item data through GetItemFeelMsgHelper.CacheMsg after checking the method type
        /// and, in some cases, the client's registration. Rejections and exceptions come back as a
        /// ResultInfo with false, in the same Base64 JSON form as a success.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [WebInvoke(UriTemplate = "TigerAppGetItem", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        public string TigerAppGetItem(System.IO.Stream stream)
        {
            #region "GetItem"
            NameValueCollection requestParm = null;
            string methodType,itemCode,appId,extInfo,rspmsg,serialnumber;
            SelfPosType selfPosType;
            string retStr,errInfo;
            string ResStr = "";
            try
            {
                // The whole body is read into one string before parsing, because GetNVPostParams
                // takes the raw text rather than the stream.
                StreamReader read = new StreamReader(stream);
                string resData = read.ReadToEnd();
                read.Close();

                requestParm = GParam.GetNVPostParams(resData);
                methodType = requestParm[Str.set(18306)];
                itemCode = requestParm[Str.set(20790)];
                appId= requestParm[Str.set(18508)];
                string registerCode = requestParm[Str.set(18528)];
                // The NameValueCollection indexer returns null for an absent key, so the values
                // read above may be null. Only extInfo is given an empty-string default here.
                extInfo = "";
                if (requestParm.AllKeys.Contains(Str.set(20812)))
                {
                    extInfo = requestParm[Str.set(20812)].ToString();
                }
                // By default the serial is the app id and the response message is the register
                // code. When the override key is present, both take that one field's value.
                serialnumber = appId;
                rspmsg = registerCode;

                if (requestParm.AllKeys.Contains(Str.set(19034)))
                {
                    serialnumber = requestParm[Str.set(19034)];
                    rspmsg =requestParm[Str.set(19034)];
                }

                // The header is added before any branching, so every return after this point
                // carries it. An exception raised earlier reaches the catch without it.
                WebOperationContext.Current.OutgoingResponse.Headers.Add(Str.set(18160), Str.set(14872));

                // Four method-type values map to Sale, BD, KeDu and Net. Any other value,
                // including null when the field is missing, returns a failure at once, before any
                // registration check or lookup.
                if (methodType == Str.set(18318))
                {
                    selfPosType = SelfPosType.Sale;
                }
                else if (methodType == Str.set(18334))
                {
                    selfPosType = SelfPosType.BD;
                }
                else if (methodType == Str.set(19062))
                {
                    selfPosType = SelfPosType.KeDu;
                }
                else if (methodType == Str.set(19076))
                {
                    selfPosType = SelfPosType.Net;
                }
                else {
                    retStr= JsonHelper.OutputJson(new ResultInfo(false, Str.set(19104)));
                    ResStr = Convert.ToBase64String(Encoding.UTF8.GetBytes(retStr));
                    return ResStr;
                }

                // There are three cases. If this key is present with an empty value while
                // CheckSelfPosRegister.Serial is non-empty, the request is rejected. If the key is
                // present otherwise, no check runs. If the key is absent, ApplyUsersMiddleWare
                // decides.
                if (requestParm.AllKeys.Contains(Str.set(19420)))
                {
                    if (string.IsNullOrEmpty(requestParm[Str.set(19420)].ToString()) && !string.IsNullOrEmpty(BLL.CheckSelfPosRegister.Serial))
                    {
                        retStr = JsonHelper.OutputJson(new ResultInfo(false, Str.set(19460)));
                        ResStr = Convert.ToBase64String(Encoding.UTF8.GetBytes(retStr));
                        return ResStr;
                    }
                }
                else
                {
                    errInfo = "";
                    // ApplyUsersMiddleWare reports its reason through the ref errInfo, and that
                    // text becomes the message of the failure result.
                    if (BLL.CheckSelfPosRegister.ApplyUsersMiddleWare(selfPosType, serialnumber, rspmsg, ref errInfo)==false)
                    {
                        retStr = JsonHelper.OutputJson(new ResultInfo(false, errInfo));
                        ResStr = Convert.ToBase64String(Encoding.UTF8.GetBytes(retStr));
                        return ResStr;
                    }
                }


                // The third argument to CacheMsg is always passed as an empty string here.
                retStr =JsonHelper.OutputJson(GetItemFeelMsgHelper.CacheMsg(appId, itemCode, "", extInfo));

                // As an example of the encoding, a JSON result of {} becomes the bytes 7B 7D,
                // which encode to e30=.
                ResStr = Convert.ToBase64String(Encoding.UTF8.GetBytes(retStr));
                return ResStr;

            }
            catch (Exception ex)
            {
                // The full exception text goes only to the log. The caller gets a fixed failure
                // message, still Base64-encoded, so the response format never changes.
                GlobalHelper._Global.WriteLog(Str.set(19696), Str.set(20838) + ex.ToString());
                retStr =JsonHelper.OutputJson(new ResultInfo(false, Str.set(20878)));
                ResStr = Convert.ToBase64String(Encoding.UTF8.GetBytes(retStr));
                return ResStr;
            }
            #endregion
        }


        /// <summary>
        /// Returns price and other small item data from GetItemFeelMsgHelper.GetItemLittleData for
        /// a store, barcode, query type and device. Unlike TigerAppGetItem, the method-type and
        /// registration checks here run only when the client sends a method type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [WebInvoke(UriTemplate = "TigerAppGetItemPrice", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        public string TigerAppGetItemPrice(System.IO.Stream stream)
        {
            #region "GetItemPrice"
            NameValueCollection requestParm = null;
            string appId,serialnumber,rspmsg,methodType,queryType,extInfo;
            // These start as empty strings because the catch block logs them. An exception before
            // they are read then logs empty values rather than null.
            string storeCode = "", barCode = "", deviceCode = "";
            SelfPosType selfPosType;
            string retStr, errInfo;
            string ResStr = "";
            try
            {
                StreamReader read = new StreamReader(stream);
                string resData = read.ReadToEnd();
                read.Close();
                
                requestParm = GParam.GetNVPostParams(resData);
                storeCode = requestParm[Str.set(20924)];
                barCode = requestParm[Str.set(20940)];
                queryType = requestParm[Str.set(20958)];
                deviceCode = requestParm[Str.set(20980)];
                // extInfo is read directly with no default, so it is null when the field is
                // absent. It also comes from a different key than in TigerAppGetItem.
                extInfo = requestParm[Str.set(21004)];
                appId = requestParm[Str.set(18508)];
                serialnumber = appId;
                rspmsg = requestParm[Str.set(18528)];

                if (requestParm.AllKeys.Contains(Str.set(19034)))
                {
                    serialnumber = requestParm[Str.set(19034)];
                    rspmsg = requestParm[Str.set(19034)];
                }

                WebOperationContext.Current.OutgoingResponse.Headers.Add(Str.set(18160), Str.set(14872));

                // When the method-type field is missing, the whole validation block is skipped and
                // the request goes straight to GetItemLittleData. selfPosType is used only inside
                // this block.
                if (requestParm.AllKeys.Contains(Str.set(18306)))
                {
                    methodType = requestParm[Str.set(18306)];
                    if (methodType == Str.set(18318))
                    {
                        selfPosType = SelfPosType.Sale;
                    }
                    else if (methodType == Str.set(18334))
                    {
                        selfPosType = SelfPosType.BD;
                    }
                    else if (methodType == Str.set(19062))
                    {
                        selfPosType = SelfPosType.KeDu;
                    }
                    else if (methodType == Str.set(19076))
                    {
                        selfPosType = SelfPosType.Net;
                    }
                    else {
                        retStr= JsonHelper.OutputJson(new ResultInfo(false, Str.set(19104)));
                        ResStr = Convert.ToBase64String(Encoding.UTF8.GetBytes(retStr));
                        return ResStr;
                    }

                    // This follows the same three-way rule as in TigerAppGetItem: present and
                    // empty with a non-empty Serial rejects, present otherwise passes, and absent
                    // defers to ApplyUsersMiddleWare.
                    if (requestParm.AllKeys.Contains(Str.set(19420)))
                    {
                        if (string.IsNullOrEmpty(requestParm[Str.set(19420)].ToString()) && !string.IsNullOrEmpty(BLL.CheckSelfPosRegister.Serial))
                        {
                            retStr = JsonHelper.OutputJson(new ResultInfo(false, Str.set(19460)));
                            ResStr = Convert.ToBase64String(Encoding.UTF8.GetBytes(retStr));
                            return ResStr;
                        }
                    }
                    else
                    {
                        errInfo = "";
                        if (BLL.CheckSelfPosRegister.ApplyUsersMiddleWare(selfPosType, serialnumber, rspmsg, ref errInfo) == false)
                        {
                            retStr= JsonHelper.OutputJson(new ResultInfo(false, errInfo));
                            ResStr = Convert.ToBase64String(Encoding.UTF8.GetBytes(retStr));
                            return ResStr;
                        }
                    }
                }


                // All five request values are passed through as read, so null is possible for any
                // absent field.
                retStr= JsonHelper.OutputJson(GetItemFeelMsgHelper.GetItemLittleData(storeCode, barCode, queryType, deviceCode, extInfo));




                ResStr = Convert.ToBase64String(Encoding.UTF8.GetBytes(retStr));
                return ResStr;

            }
            catch (Exception ex)
            {
                // The device, store and barcode are logged first so a failure can be traced to its
                // request, and the full exception follows in a second log entry.
                GlobalHelper._Global.WriteLog(Str.set(21022) + deviceCode + Str.set(21048) + storeCode, Str.set(21066) + barCode);
                GlobalHelper._Global.WriteLog(Str.set(19696), Str.set(21086) + ex.ToString());
                retStr = JsonHelper.OutputJson(new ResultInfo(false, Str.set(21124)));
                ResStr = Convert.ToBase64String(Encoding.UTF8.GetBytes(retStr));
                return ResStr;
            }
            #endregion
        }
    }
}
