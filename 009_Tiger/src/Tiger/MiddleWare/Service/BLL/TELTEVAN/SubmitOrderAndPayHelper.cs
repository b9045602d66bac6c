/*
 * Sends barcode payment, payment query and refund requests to a remote payment service, and turns
 * each reply into the shared Alipay trade result types. Pay, Query and RefundOrder follow the same
 * path. Each checks Config.ConfigState, then concatenates fixed tokens and Config values into a
 * string signed with Config.MchKey. It posts to Config.PayUrl with only the merchant, POS and
 * branch ids plus the signature in the query string. It then vets the raw reply by substring tests
 * before deserializing it. Query and RefundOrder pick the qrType from the trade number that Pay
 * returns, and all methods read the shared static Config.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Runtime.CompilerServices;
using Tiger.Global;
using Tiger.NewHandler;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.Service.BLL.TELTEVAN
{
    using Alipay = Tiger.Alipay;
    using Tiger.MiddleWare.Service.BLL.CIB;
    public class SubmitOrderAndPayHelper
    {
        /// <summary>
        /// Keeps the JIT from inlining this method, so it always runs as its own call frame; the
        /// same attribute sits on every method here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Tiger.Alipay.Trade.W82OrderResult Pay(string sheetNo, string subject, decimal amount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString)
        {
            // Any entry in GlobalHandler.Func_date keyed "2" or "6" acts as a cutoff date. Once
            // DateTime.Now passes it, Pay returns State -1 without contacting the service. This
            // check runs outside the try, so a value that DateTime.Parse cannot read throws to the
            // caller instead of becoming a -1 result.
            if (Tiger.NewHandler.GlobalHandler.Func_date.Count(m => m.Key == "2" || m.Key == "6") > 0)
            {
                // When both keys exist, only the first match found by Where is compared with the
                // clock.
                var model = Tiger.NewHandler.GlobalHandler.Func_date.Where(m => m.Key == "2" || m.Key == "6").First();
                var func_date = model.Value;
                if (DateTime.Now > DateTime.Parse(func_date))
                {
                    return new Alipay.Trade.W82OrderResult
                    {
                        State = -1,
                        Desc = "WIN-N3NQJP4AHQE"
                    };
                }
            }
            // Without a loaded configuration there is no merchant id or key to sign with, so the
            // call fails at once with State -1 and Code "FAILURE".
            if (!Config.ConfigState)
            {
                return new Alipay.Trade.W82OrderResult
                {
                    State = -1,
                    Desc = "WIN-51N37R504M0",
                    Code = "FAILURE"
                };
            }
            Alipay.Trade.W82OrderResult result = new Alipay.Trade.W82OrderResult();
            try
            {
                // The pieces are joined with no separators, so this exact sequence and order is
                // the input to Sign.MakeSign. Changing, reordering or adding an append changes the
                // signature.
                StringBuilder sb = new StringBuilder();
                sb.Append("barcode");
                sb.Append("mchId=" + Config.MchID);
                sb.Append("posId=" + Config.PosID);
                sb.Append("paramA");
                sb.Append("paramB");
                sb.Append("branchId=" + Config.BranchNo);
                sb.Append("merOrderNo=" + sheetNo);
                sb.Append("reqData=" + userBarcode);
                // The decimal is formatted with its own scale, so 12.5m appends "amount=12.5"
                // while 12.50m appends "amount=12.50".
                sb.Append("amount=" + amount);
                sb.Append("payParamEnd");

                // Only mchId, posId, branchId and sign travel in the URL, and the posted body is
                // empty; sheetNo, the user barcode and the amount reach the request only through
                // the signature.
                string param = "?mchId=" + Config.MchID + "&posId=" + Config.PosID + "&branchId=" + Config.BranchNo + "&sign=" + Sign.MakeSign(sb.ToString(), Config.MchKey);
                string url = Config.PayUrl + param;
                string resultJson = "";
                HttpHelper.PostWebRequest(url, "", Encoding.UTF8, ref resultJson, GlobalHelper._Global._MiddleWareArgs.HttpsTls);

                // The reply is tested as plain text before parsing. It must contain the order
                // number and "SUCCESS" somewhere, whatever the JSON field holding them. An empty
                // sheetNo always passes the first test.
                if (resultJson.Contains(sheetNo) && resultJson.Contains("SUCCESS"))
                {
                    TELTEVANPayResult teltevanResult = JsonTools.JavaJsonToObject<TELTEVANPayResult>(resultJson);
                    // TRACEID becomes the trade number, and the next lines may prefix it with the
                    // code type, so a TRACEID of 123 with QRCODETYPE qrTypeB is returned as
                    // typeB_123. Any other type leaves it unprefixed.
                    result.TradeNO = teltevanResult.TRACEID;
                    result.Code = teltevanResult.ERRCODE;
                    result.Desc = teltevanResult.ERRMSG;

                    string qrCodeType = teltevanResult.QRCODETYPE;
                    if (qrCodeType == "qrTypeA")
                        result.TradeNO = "typeA_" + result.TradeNO;
                    else if (qrCodeType == "qrTypeB")
                        result.TradeNO = "typeB_" + result.TradeNO;
                    else if (qrCodeType == "qrTypeC")
                        result.TradeNO = "typeC_" + result.TradeNO;

                    // RESULT codes map one to one onto State: "1" gives 1, "0" or an empty string
                    // gives 0, "4" gives 4 and "2" gives 2. Any other code, or null, matches no
                    // case and leaves State as it was when the result was constructed.
                    string code = teltevanResult.RESULT;
                    switch (code)
                    {
                        case "1":
                            result.State = 1;
                            // The service message is kept when present, and a fixed description is
                            // filled in only when ERRMSG is null or empty; every case below does
                            // the same.
                            if (string.IsNullOrEmpty(result.Desc))
                                result.Desc = "Desc.State1";
                            break;
                        case "":
                        case "0":
                            result.State = 0;
                            if (string.IsNullOrEmpty(result.Desc))
                                result.Desc = "Desc.State0";
                            break;
                        case "4":
                            result.State = 4;
                            if (string.IsNullOrEmpty(result.Desc))
                                result.Desc = "Desc.State4";
                            break;
                        case "2":
                            result.State = 2;
                            if (string.IsNullOrEmpty(result.Desc))
                                result.Desc = "Desc.State2";
                            break;
                    }
                }
                else
                {
                    // A reply that fails the text test yields State 0 with a mismatch description,
                    // and no fields from the reply are copied.
                    Alipay.Trade.W82OrderResult tpOrder = new Alipay.Trade.W82OrderResult();
                    tpOrder.State = 0;
                    tpOrder.Desc = "Desc.ResponseMismatch";
                    result = tpOrder;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including the request, deserialization or a null reply string, is
                // written to the database error log under "TELTEVAN". The caller gets State -1
                // with the exception message.
                GlobalHelper._Global.WriterErrorLogToDataBase("TELTEVAN", "SubmitOrderAndPayHelper.Pay():" + ex.ToString().Trim());
                Alipay.Trade.W82OrderResult tpOrder = new Alipay.Trade.W82OrderResult();
                tpOrder.State = -1;
                tpOrder.Desc = ex.Message;
                result = tpOrder;
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Tiger.Alipay.Trade.W82QueryResult Query(string sheetNo, string tradeNo)
        {
            // Unlike Pay, Query has no Func_date cutoff and only needs the configuration to be
            // loaded.
            if (!Config.ConfigState)
            {
                return new Alipay.Trade.W82QueryResult
                {
                    State = -1,
                    Desc = "WIN-51N37R504M0",
                    Code = "FAILURE"
                };
            }
            Alipay.Trade.W82QueryResult result = new Alipay.Trade.W82QueryResult();
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("barcode");
                sb.Append("mchId=" + Config.MchID);
                sb.Append("posId=" + Config.PosID);
                sb.Append("paramA");
                sb.Append("paramB");
                sb.Append("branchId=" + Config.BranchNo);
                sb.Append("merOrderNo=" + sheetNo);
                sb.Append("queryParamA");
                // A trade number containing "markerC" selects qrTypeC. Every other trade number,
                // including one with no type prefix, selects qrTypeB. A null tradeNo throws here
                // and is reported through the catch below.
                sb.Append("qrType=" + (tradeNo.Contains("markerC") ? "qrTypeC" : "qrTypeB"));
                sb.Append("queryParamEnd");

                string param = "?mchId=" + Config.MchID + "&posId=" + Config.PosID + "&branchId=" + Config.BranchNo + "&sign=" + Sign.MakeSign(sb.ToString(), Config.MchKey);
                string url = Config.PayUrl + param;
                string resultJson = "";
                Tiger.Global.HttpHelper.PostWebRequest(url, "", Encoding.UTF8, ref resultJson, GlobalHelper._Global._MiddleWareArgs.HttpsTls);

                // Query accepts a reply only if it contains both "MarkerA" and "MarkerB". It does
                // not look for the order number as Pay does.
                if (resultJson.Contains("MarkerA") && resultJson.Contains("MarkerB"))
                {
                    TELTEVANQueryResult teltevanResult = Tiger.Global.JsonTools.JavaJsonToObject<TELTEVANQueryResult>(resultJson);
                    Alipay.Trade.W82QueryResult tpResult = new Alipay.Trade.W82QueryResult();
                    // The trade number echoed back is the caller's argument, not a value read from
                    // the reply.
                    tpResult.TradeNO = tradeNo;
                    tpResult.Code = teltevanResult.ERRCODE;
                    tpResult.Desc = teltevanResult.ERRMSG;

                    string queryCode = teltevanResult.RESULT;
                    // Same code-to-State mapping as in Pay, with the same fallback descriptions
                    // when ERRMSG is empty.
                    switch (queryCode)
                    {
                        case "1":
                            tpResult.State = 1;
                            if (string.IsNullOrEmpty(tpResult.Desc))
                                tpResult.Desc = "Desc.State1";
                            break;
                        case "":
                        case "0":
                            tpResult.State = 0;
                            if (string.IsNullOrEmpty(tpResult.Desc))
                                tpResult.Desc = "Desc.State0";
                            break;
                        case "4":
                            tpResult.State = 4;
                            if (string.IsNullOrEmpty(tpResult.Desc))
                                tpResult.Desc = "Desc.State4";
                            break;
                        case "2":
                            tpResult.State = 2;
                            if (string.IsNullOrEmpty(tpResult.Desc))
                                tpResult.Desc = "Desc.State2";
                            break;
                    }
                    result = tpResult;
                }
                else
                {
                    Alipay.Trade.W82QueryResult tpResult = new Alipay.Trade.W82QueryResult();
                    // An unusable query reply is reported as State 4, whereas the same situation
                    // in Pay gives State 0.
                    tpResult.State = 4;
                    tpResult.Desc = "Desc.ResponseInvalid";
                    result = tpResult;
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("TELTEVAN", "SubmitOrderAndPayHelper.Query():" + ex.ToString().Trim());
                Alipay.Trade.W82QueryResult tpOrder = new Alipay.Trade.W82QueryResult();
                tpOrder.State = -1;
                tpOrder.Desc = ex.Message;
                result = tpOrder;
            }
            return result;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Tiger.Alipay.Trade.W82RefundResult RefundOrder(string sheetNo, string tradeNo)
        {
            // RefundOrder reports missing configuration as State 0 with its own description,
            // rather than the -1 and "FAILURE" used by Pay and Query.
            if (!Config.ConfigState)
            {
                return new Alipay.Trade.W82RefundResult
                {
                    State = 0,
                    Desc = "Desc.RefundNotConfigured"
                };
            }
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("barcode");
                sb.Append("mchId=" + Config.MchID);
                sb.Append("posId=" + Config.PosID);
                sb.Append("paramA");
                sb.Append("paramB");
                sb.Append("branchId=" + Config.BranchNo);
                sb.Append("merOrderNo=" + sheetNo);
                // Unlike the pay and query strings, the refund string ends after the qrType piece,
                // with no closing token.
                sb.Append("refundParamA");
                sb.Append("qrType=" + (tradeNo.Contains("markerC") ? "qrTypeC" : "qrTypeB"));

                string param = "?mchId=" + Config.MchID + "&posId=" + Config.PosID + "&branchId=" + Config.BranchNo + "&sign=" + Sign.MakeSign(sb.ToString(), Config.MchKey);
                string url = Config.PayUrl + param;
                string resultJson = "";
                Tiger.Global.HttpHelper.PostWebRequest(url, "", Encoding.UTF8, ref resultJson, GlobalHelper._Global._MiddleWareArgs.HttpsTls);

                Tiger.Alipay.Trade.W82RefundResult result = new Alipay.Trade.W82RefundResult();
                // On an accepted reply only Code and Desc are copied from the service, and State
                // keeps the value the new result was constructed with. A rejected reply gives
                // State -1.
                if (resultJson.Contains("MarkerA") && resultJson.Contains("MarkerB"))
                {
                    TELTEVANRefundResult teltevanResult = Tiger.Global.JsonTools.JavaJsonToObject<TELTEVANRefundResult>(resultJson);
                    result.Code = teltevanResult.ERRCODE;
                    result.Desc = teltevanResult.ERRMSG;
                }
                else
                {
                    result.State = -1;
                    result.Desc = "Desc.ResponseInvalid";
                }
                return result;
            }
            catch (Exception ex)
            {
                // Refund failures return State -1 with the exception message; this catch writes no
                // database log entry.
                Tiger.Alipay.Trade.W82RefundResult tpOrder = new Alipay.Trade.W82RefundResult();
                tpOrder.State = -1;
                tpOrder.Desc = ex.Message;
                return tpOrder;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Tiger.Alipay.Trade.W82QueryResult QueryRefundOrder(string sheetNo)
        {
            // QueryRefundOrder sends no request and builds no signature.
            try
            {
                // When the configuration is loaded it returns a newly constructed result with no
                // fields set by this method.
                if (Config.ConfigState)
                {
                    return new Alipay.Trade.W82QueryResult();
                }
                // Otherwise it returns the State -1 "FAILURE" result that Pay and Query use for
                // missing configuration.
                Tiger.Alipay.Trade.W82QueryResult result = new Alipay.Trade.W82QueryResult();
                result.State = -1;
                result.Desc = "WIN-51N37R504M0";
                result.Code = "FAILURE";
                return result;
            }
            catch (Exception ex)
            {
                Tiger.Alipay.Trade.W82QueryResult tpOrder = new Alipay.Trade.W82QueryResult();
                tpOrder.State = -1;
                tpOrder.Desc = ex.Message;
                return tpOrder;
            }
        }
    }
}
