/*
 * Exposes WCF web endpoints of TigerAppService that pass request data to Base and return its
 * results. Two GET endpoints check the identity parameter with CheckIdentify, run a Base query and
 * serialize the result to JSON. When the check fails or an exception occurs, they return a
 * MonitoerResult with State false instead. SendovoparkData reads a JSON body and passes it on as
 * text to Base.sendOvoparkData. The three TigerActionBack endpoints share one parsing sequence:
 * read the body, turn it into name/value pairs with ReadJsonParameters, copy known keys into
 * locals, then call Base.ActionExec or ActionExecStr. They differ only in how the result is
 * encoded.
 */
using System;
using System.Collections.Specialized;
using System.ServiceModel.Web;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using System.Web.SessionState;
using ICSharpCode.SharpZipLib;
using System.Linq;
using System.Web.Script.Serialization;
using System.IO;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.NewHandler;
using Tiger.MiddleWare.Models.MonitoerInfo;
using TigerData.Client;
using Tiger.Global;
using Tiger.Utility;
using TigerData.Client.Model;
using System.ServiceModel.Channels;


namespace Tiger.MiddleWare.Service
{
    public partial class TigerAppService
    {
        [OperationContract]
        [WebGet(UriTemplate = "/get_omc_sale_cls_total?type={type}&date_period={date_period}&branch_no={branch_no}&branch_list={branch_list}&identity={identity}",
                  BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        public string get_omc_sale_cls_total(string type, string date_period, string branch_no, string branch_list, string identity)
        {
            var result = "";
            // __InitMethod__ runs before the try block, so an exception it throws is not turned
            // into the JSON error reply below.
            this.__InitMethod__();
            try
            {
                if (TigerAppService.CheckIdentify(identity))
                {
                    // date_period is converted to a DateRange whose Start and End are read through
                    // Value, so a range missing either one throws InvalidOperationException and
                    // ends in the catch with the generic error message.
                    DateRange d = CalcDateRnage(date_period);
                    result = JsonConvert.SerializeObject(Base.GetOmcSaleClsTotal(type, d.Start.Value.ToString(), d.End.Value.ToString(), branch_no, branch_list));                    
                }
                else
                {
                    // A failed identity check still returns a normal reply: the caller gets State
                    // false, an empty Msg and the fixed Date value, not a transport-level error.
                    MonitoerResult ret = new MonitoerResult();
                    ret.State = false;
                    ret.Date = "1999/12/31";
                    ret.Msg = "";
                    result = JsonConvert.SerializeObject(ret);             
                }
            }
            catch (Exception ex)
            {
                // The full exception text goes only to the error log; the caller sees the fixed
                // message and, unlike the identity branch, no Date.
                GlobalHelper._Global.errlog_write("TigerAppService_get_omc_sale_cls_total", "TigerAppService_get_omc_sale_cls_total异常：" + ex.ToString());
                MonitoerResult ret = new MonitoerResult();
                ret.State = false;
                ret.Msg = "API内部出现异常";
                result = JsonConvert.SerializeObject(ret);                
            }
            return result;
        }

        /// <summary>
        /// template_no, page and pagesize are typed int, so WCF converts their query text before
        /// the method body runs, and a conversion failure there never reaches the catch below.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/get_omc_price_show?template_no={template_no}&page={page}&pagesize={pagesize}&branch_no={branch_no}&display_spec_price={display_spec_price}&identity={identity}",
                  BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        public string get_omc_price_show(int template_no,int page,int pagesize, string branch_no, string display_spec_price, string identity)
        {
            var result = "";
            this.__InitMethod__();
            try
            {
                if (TigerAppService.CheckIdentify(identity))
                {
                   // Paging values and display_spec_price go to Base.GetOmcPriceShow unchanged; no
                   // range check on page or pagesize happens at this level.
                   result = JsonConvert.SerializeObject(Base.GetOmcPriceShow(template_no,page,pagesize, branch_no,display_spec_price));
                }
                else
                {
                    MonitoerResult ret = new MonitoerResult();
                    ret.State = false;
                    ret.Date = "1999/12/31";
                    ret.Msg = "";
                    result = JsonConvert.SerializeObject(ret);
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.errlog_write("TigerAppService_get_omc_price_show", "TigerAppService_get_omc_price_show异常：" + ex.ToString());
                MonitoerResult ret = new MonitoerResult();
                ret.State = false;
                ret.Msg = "API内部出现异常";
                result = JsonConvert.SerializeObject(ret);
            }
            return result;
        }

        [OperationContract]
        [WebInvoke(
            Method = "POST",
            UriTemplate = "SendovoparkData",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public string SendovoparkData(Stream stream)
        {
            // Here __InitMethod__ sits inside the try, so its failures are logged and answered
            // like any other error.
            try
            {
                this.__InitMethod__();
                string receiveStr = "";
                string function = "";
                string args = "";

                StreamReader reader = new StreamReader(stream);
                receiveStr = reader.ReadToEnd();
                reader.Close();
                // Deserializing first makes invalid JSON throw into the catch; d.ToString() then
                // hands Base the parsed body re-serialized as JSON text rather than the raw text
                // received.
                dynamic d = JsonConvert.DeserializeObject(receiveStr);
                string ret_str = Base.sendOvoparkData(d.ToString());
                // The string from Base is serialized again, so the reply is a JSON string literal:
                // a result abc goes out as "abc" with surrounding quotes.
                return JsonConvert.SerializeObject(ret_str);
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.errlog_write("SendovoparkData", "SendovoparkData异常：" + ex.ToString());
                // Errors here use W82RetMsg rather than MonitoerResult, setting the same State and
                // Msg fields.
                W82RetMsg ret = new W82RetMsg();
                ret.State = false;
                ret.Msg = "API内部出现异常";
                return JsonConvert.SerializeObject(ret);
            }
        }

        [OperationContract]
        [WebInvoke(
            Method = "POST",
            UriTemplate = "TigerActionBackByte",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public byte[] TigerActionBackByte(Stream stream)
        {
            // None of the TigerActionBack endpoints catch exceptions, so read, parse and
            // conversion failures propagate to WCF as a fault instead of a JSON error body.
            string receiveStr=null;
            NameValueCollection _data = null;
            string app_id = "";
            string function = "";
            string timestamp = "";
            string nonce = "";
            string signature = "";
            string args = "";
            string sql = "";
            string tigerfile = "";
            string attach = "";

            StreamReader reader = new StreamReader(stream);
            receiveStr = reader.ReadToEnd();
            reader.Close();

            // ReadJsonParameters flattens the body into name/value pairs; only the keys checked
            // below are used and any others are ignored.
            _data = ReadJsonParameters(receiveStr);

            // Each absent key leaves its local as an empty string, which the strings keep but the
            // numeric conversions below do not accept.
            if (_data.AllKeys.Contains("app_id")) { app_id = _data["app_id"]; } else { app_id = ""; }
            if (_data.AllKeys.Contains("function")) { function = _data["function"]; } else { function = ""; }
            if (_data.AllKeys.Contains("timestamp")) { timestamp = _data["timestamp"]; } else { timestamp = ""; }
            if (_data.AllKeys.Contains("signature")) { signature = _data["signature"]; } else { signature = ""; }
            if (_data.AllKeys.Contains("args")) { args = _data["args"]; } else { args = ""; }
            if (_data.AllKeys.Contains("sql")) { sql = _data["sql"]; } else { sql = ""; }
            if (_data.AllKeys.Contains("tigerfile")) { tigerfile = _data["tigerfile"]; } else { tigerfile = ""; }
            if (_data.AllKeys.Contains("attach")) { attach = _data["attach"]; } else { attach = ""; }

           // app_id must be integer text and args decimal text: Convert.ToInt32 and
           // Convert.ToDecimal throw FormatException on an empty string, so a missing app_id or
           // args key fails the request, while args 12.5 becomes 12.5m under the current culture.
           // DataBuffer.ToBytes turns the ActionExec result into the returned bytes.
           return DataBuffer.ToBytes(Base.ActionExec(Convert.ToInt32(app_id), function, timestamp, nonce, signature, Convert.ToDecimal(args),sql,tigerfile,attach));
        }

        [OperationContract]
        [WebInvoke(
            Method = "POST",
            UriTemplate = "TigerActionBackJson",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public string TigerActionBackJson(Stream stream)
        {
            string receiveStr=null;
            NameValueCollection _data = null;
            string app_id = "";
            string function = "";
            string timestamp = "";
            string nonce = "";
            string signature = "";
            string args = "";
            string sql = "";
            string tigerfile = "";
            string attach = "";

            StreamReader reader = new StreamReader(stream);
            receiveStr = reader.ReadToEnd();
            reader.Close();

            // The read-and-copy steps are repeated verbatim in all three TigerActionBack
            // endpoints, so a new body key has to be added to each of them.
            _data = ReadJsonParameters(receiveStr);

            if (_data.AllKeys.Contains("app_id")) { app_id = _data["app_id"]; } else { app_id = ""; }
            if (_data.AllKeys.Contains("function")) { function = _data["function"]; } else { function = ""; }
            if (_data.AllKeys.Contains("timestamp")) { timestamp = _data["timestamp"]; } else { timestamp = ""; }
            if (_data.AllKeys.Contains("signature")) { signature = _data["signature"]; } else { signature = ""; }
            if (_data.AllKeys.Contains("args")) { args = _data["args"]; } else { args = ""; }
            if (_data.AllKeys.Contains("sql")) { sql = _data["sql"]; } else { sql = ""; }
            if (_data.AllKeys.Contains("tigerfile")) { tigerfile = _data["tigerfile"]; } else { tigerfile = ""; }
            if (_data.AllKeys.Contains("attach")) { attach = _data["attach"]; } else { attach = ""; }

            // Same parsing and conversions as TigerActionBackByte; only the encoding differs, with
            // the ActionExec result serialized by Json.NET.
            return JsonConvert.SerializeObject(Base.ActionExec(Convert.ToInt32(app_id), function, timestamp, nonce, signature, Convert.ToDecimal(args), sql, tigerfile, attach));
        }

        [OperationContract]
        [WebInvoke(
            Method = "POST",
            UriTemplate = "TigerActionBackStr",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public string TigerActionBackStr(Stream stream)
        {
            string receiveStr = null;
            NameValueCollection _data = null;
            string app_id = "";
            string function = "";
            string timestamp = "";
            string nonce = "";
            string signature = "";
            string args = "";
            string sql = "";
            string tigerfile = "";
            string attach = "";

            StreamReader reader = new StreamReader(stream);
            receiveStr = reader.ReadToEnd();
            reader.Close();

            // Parsing matches the two endpoints above, including the failure on a missing or
            // non-numeric app_id or args.
            _data = ReadJsonParameters(receiveStr);

            if (_data.AllKeys.Contains("app_id")) { app_id = _data["app_id"]; } else { app_id = ""; }
            if (_data.AllKeys.Contains("function")) { function = _data["function"]; } else { function = ""; }
            if (_data.AllKeys.Contains("timestamp")) { timestamp = _data["timestamp"]; } else { timestamp = ""; }
            if (_data.AllKeys.Contains("signature")) { signature = _data["signature"]; } else { signature = ""; }
            if (_data.AllKeys.Contains("args")) { args = _data["args"]; } else { args = ""; }
            if (_data.AllKeys.Contains("sql")) { sql = _data["sql"]; } else { sql = ""; }
            if (_data.AllKeys.Contains("tigerfile")) { tigerfile = _data["tigerfile"]; } else { tigerfile = ""; }
            if (_data.AllKeys.Contains("attach")) { attach = _data["attach"]; } else { attach = ""; }

            // ActionExecStr is called instead of ActionExec and its string is returned as is, with
            // no further JSON serialization, although the response format is declared as JSON.
            return Base.ActionExecStr(Convert.ToInt32(app_id), function, timestamp, nonce, signature, Convert.ToDecimal(args), sql, tigerfile, attach);
        }
    }
}
