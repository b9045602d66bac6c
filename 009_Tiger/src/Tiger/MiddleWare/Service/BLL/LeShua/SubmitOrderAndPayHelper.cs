/*
 * Sends signed requests to a payment gateway reached at Config.NetWork for barcode payment, JSAPI
 * ordering, order query, refund and refund query, and turns each reply into a W82 order, query or
 * refund result. Each method that talks to the gateway follows one path: fill a parameter
 * dictionary, join it in sorted key order, append an uppercase MD5 signature made with leshua_key
 * from GlobalHandler.GetPayConfig(), post that string, URL-decode the reply, parse it with
 * JsonTools.FromXml, check the reply's own signature, then map its status fields to a numeric
 * State. Overloads that take only a sheet number derive a merchant lookup key from its leading
 * characters before calling Config.GetMchID. The outcome of the HTTP post is reported through
 * Config.DoMainTest, and most methods write replies and exceptions to the database logs through
 * GlobalHelper._Global. The class keeps no state of its own, so every setting comes from the
 * static Config, GlobalHandler and GlobalHelper members.
 */
using Tiger.Global;
using Tiger.NewHandler;
using Tiger.MiddleWare.Business;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

namespace Tiger.MiddleWare.Service.BLL.LeShua
{
    using Alipay = Tiger.Alipay;
    /// <summary>
    /// Static helper with no fields, so its methods can be called from any thread without shared
    /// instance state. State values it produces: -1 for local, transport, parsing or signature
    /// failures; 0 for errors the gateway reports; 1, 2 or 4 from the gateway's result code.
    /// </summary>
    public class SubmitOrderAndPayHelper
    {
        #region  welink 统一下单（返回支付结果）
        /// <summary>
        /// 支付
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <param name="subject"></param>
        /// <param name="amount"></param>
        /// <param name="userBarcode"></param>
        /// <param name="cashierNo"></param>
        /// <param name="branchNo"></param>
        /// <param name="terminalID"></param>
        /// <returns></returns>
        public static Alipay.Trade.W82OrderResult Pay(string sheetNo, string subject, decimal amount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString, int requestNumber = 1)
        {
            // Pay checks the cut-off dates in GlobalHandler.Func_date, then builds and signs a
            // barcode payment request. It posts the request, verifies the signed reply and maps
            // result_code to State. Any exception in these steps ends in the outer catch as State
            // -1.
            DateTime now = System.DateTime.Now;
            now.ToString("yyyy-MM-dd HH:mm:ss");
            try
            {
                // If Func_date holds either key, its value is read as an end time and payment is
                // refused once the current time passes it. A value that DateTime.Parse cannot read
                // throws, and the outer catch turns that into State -1 with no request sent.
                if (GlobalHandler.Func_date.ContainsKey("澳门航空") || GlobalHandler.Func_date.ContainsKey("航空"))
                {
                    // Where/First walks the dictionary in enumeration order, so when both keys are
                    // present the end time comes from whichever entry is enumerated first.
                    KeyValuePair<string, string> pair = GlobalHandler.Func_date.Where(v => v.Key == "澳门航空" || v.Key == "航空").First();
                    string endTime = pair.Value;
                    if (DateTime.Now > DateTime.Parse(endTime))
                    {
                        return new Alipay.Trade.W82OrderResult
                        {
                            State = -1,
                            Desc = "亲，今天命令券已抢完"
                        };
                    }
                }
                // This second cut-off applies only to barcodes longer than three characters that
                // start with "560". For example "5601234" is checked, but "560" is skipped because
                // the length test must be strictly greater than three.
                if (GlobalHandler.Func_date.ContainsKey("数字优惠券") && !string.IsNullOrEmpty(userBarcode) && userBarcode.Length > 3 && userBarcode.Substring(0, 3) == "560")
                {
                    // The end time comes from the first entry, in enumeration order, whose key
                    // matches either name in the predicate.
                    KeyValuePair<string, string> pair = GlobalHandler.Func_date.Where(v => v.Key == "澳门航空" || v.Key == "数字优惠券").First();
                    string endTime = pair.Value;
                    if (DateTime.Now > DateTime.Parse(endTime))
                    {
                        return new Alipay.Trade.W82OrderResult
                        {
                            State = -1,
                            Desc = "亲，今天命令券已抢完"
                        };
                    }
                }
                // Dictionary.Add throws on a repeated key, so the configured JkType name must not
                // match any literal key added below, such as "auth_code" or "trade_no". A clash
                // would end in the outer catch as State -1.
                Dictionary<string, string> sParaTemp = new Dictionary<string, string>();
                // The interface-type parameter takes both its name and its value from
                // configuration, so one signing routine serves pay, query and refund by changing
                // only this pair.
                sParaTemp.Add(GlobalHelper._Global._MiddleWareArgs.BankArgs.JkType, GlobalHelper._Global._MiddleWareArgs.BankArgs.Pay);
                sParaTemp.Add("auth_code", userBarcode);
                // The merchant number is looked up per branch through Config.GetMchID, so
                // different stores can sign under different merchants.
                sParaTemp.Add("merchant_no", Config.GetMchID(branchNo));
                sParaTemp.Add("trade_no", sheetNo.Trim());
                // The amount is sent in integer cents, and the cast truncates instead of rounding:
                // 12.345 becomes 1234.5 and then 1234, and 0.005 becomes 0.
                sParaTemp.Add("total_fee", ((int)(amount * 100)).ToString());
                // Values go into the body raw as key=value pairs joined by '&'. A '&' or '=' left
                // in the subject would split or corrupt the pair, so these characters and some
                // brackets are stripped first.
                sParaTemp.Add("body", subject.Replace(" ", "").Replace("&", "").Replace("（", "").Replace("）", "").Replace("(", "").Replace(" ", "").Replace("】", "").Replace("【", "").Replace("、", "").Replace("=", ""));
                // Trim is called on branchNo and terminalID, so a null value throws here and the
                // outer catch returns State -1.
                sParaTemp.Add("store_id", branchNo.Trim());
                sParaTemp.Add("device_id", terminalID.Trim());
                sParaTemp.Add("format", branchNo);
                // Line items are uploaded unless Config.NoUploadItem is set. An empty itemString
                // adds no item parameter at all.
                if (!Config.NoUploadItem)
                {
                    if (!string.IsNullOrEmpty(itemString))
                    {
                        // The same characters are stripped from the item JSON, because it also
                        // goes unencoded into the '&'-joined body. Stripping '=' and '&' inside
                        // names changes the item text the gateway receives.
                        itemString = itemString.Replace("&", "").Replace("（", "").Replace("）", "").Replace("(", "").Replace(" ", "").Replace("】", "").Replace("【", "").Replace("、", "").Replace("=", "");
                        // The first two barcode digits choose the item format. A barcode shorter
                        // than two characters makes Substring throw, which ends as State -1, but
                        // only when items are being uploaded.
                        switch (userBarcode.Substring(0, 2))
                        {
                            case "10"://微信
                            case "11":
                            case "12":
                            case "13":
                            case "14":
                            case "15":
                                {
                                    // Item prices and quantities arrive as strings, so the item
                                    // class keeps them as strings until they are converted below.
                                    List<item> list = JsonTools.JavaJsonToObject<List<item>>(itemString);
                                    List<object> new_itemList = new List<object>();
                                    foreach (item goods in list)
                                    {
                                        // For this group the price is passed on as the original
                                        // string. The quantity is rounded with Math.Round, which
                                        // rounds halves to even: "2.5" becomes 2 and "3.5" becomes
                                        // 4, and a non-numeric quantity throws.
                                        new_itemList.Add(new
                                        {
                                            goods_id = goods.goods_id,
                                            goods_name = goods.goods_name,
                                            price = goods.price,//单价
                                            quantity = (int)Math.Round(double.Parse(goods.quantity), 0),//数量
                                        });
                                    }
                                    // The goods_detail parameter holds a JSON object whose
                                    // goods_detail property is the item array, for example
                                    // {"goods_detail":[{...}]}.
                                    sParaTemp.Add("goods_detail", JsonTools.JavaObjectToJson(new { goods_detail = new_itemList }));
                                    break;
                                }
                            case "25"://支付宝
                            case "26":
                            case "27":
                            case "28":
                            case "29":
                            case "30":
                                {
                                    // This group sends prices as integer cents through the
                                    // new_item class instead of the anonymous type used by the
                                    // other group.
                                    List<item> list = JsonTools.JavaJsonToObject<List<item>>(itemString);
                                    List<new_item> new_itemList = new List<new_item>();
                                    foreach (item goods in list)
                                    {
                                        // Price is multiplied by 100 and rounded half-to-even:
                                        // "12.34" gives 1234, and "0.125" gives 12.5, which rounds
                                        // to 12.
                                        new_itemList.Add(new new_item
                                        {
                                            goods_id = goods.goods_id,
                                            goods_name = goods.goods_name,
                                            price = (int)Math.Round(double.Parse(goods.price) * 100, 0),//单价
                                            quantity = (int)Math.Round(double.Parse(goods.quantity), 0),//数量
                                        });
                                    }
                                    // The serialized list is wrapped by string concatenation into
                                    // {"goods_detail":[...]} and sent as attach, not as
                                    // goods_detail.
                                    sParaTemp.Add("attach", "{\"goods_detail\":" + JsonTools.JavaObjectToJson(new_itemList) + "}");
                                    break;
                                }
                            default:
                                // Other barcode prefixes skip parsing. The raw item string has
                                // every '[' removed and is wrapped under a goods_detail key as
                                // attach.
                                sParaTemp.Add("attach", "{\"goods_detail\":" + itemString.Replace("[", "") + "}");
                                break;
                        }
                    }
                }
                // A GUID without hyphens gives a 32-hex-character nonce, so no two requests
                // produce the same signed string.
                sParaTemp.Add("nonce_str", Guid.NewGuid().ToString().Replace("-", ""));

                // The string to sign joins the parameters as key=value in ascending key order,
                // with '&' between them and no URL encoding. For example, keys merchant_no=M,
                // nonce_str=N and trade_no=T give "merchant_no=M&nonce_str=N&trade_no=T".
                string Sign = "";
                foreach (string key in sParaTemp.Keys.OrderBy(v => v))
                {
                    if (!string.IsNullOrEmpty(Sign))
                    {
                        Sign += "&";
                    }
                    // A null value is joined as an empty string, so the pair becomes "key=".
                    Sign += key + "=" + sParaTemp[key];
                }
                // The MD5 is taken over the joined string plus "&key=" and the shared secret,
                // encoded as UTF-8 and uppercased. It is then appended as "&sign=", and the whole
                // string is the POST body.
                Sign += "&sign=" + MD5Helper.GetMD5HashFromByte(Encoding.UTF8.GetBytes(Sign + "&key=" + GlobalHandler.GetPayConfig().leshua_key)).ToUpper();

                #region 模拟提交
                string sHtmlText = "";

                // The time before the post is kept so the pay log key can carry both the request
                // time and the reply time.
                DateTime dt = DateTime.Now;

                try
                {
                    // The reply body is written into sHtmlText through the ref parameter. The
                    // request uses Config.Charset and the configured TLS setting.
                    HttpHelper.PostWebRequest("https://" + Config.NetWork + "/EsafeInterface/interface_utf8/middle_wap_pay.aspx", Sign, Encoding.GetEncoding(Config.Charset), ref sHtmlText, GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                    // A successful post is reported to Config.DoMainTest. This line runs only if
                    // PostWebRequest did not throw.
                    Config.DoMainTest(true);
                }
                catch (Exception ex)
                {
                    // A failed post is reported before the exception is rethrown. The outer catch
                    // then logs it and returns State -1.
                    Config.DoMainTest(false);
                    throw ex;
                }

                #endregion

                // An empty reply is treated as a failure before any parsing, with State -1 and a
                // message asking the user to pay again.
                if (string.IsNullOrEmpty(sHtmlText))
                {
                    return new Alipay.Trade.W82OrderResult
                    {
                        State = -1,
                        Desc = "亲，服务器返回为空了，请重新支付"
                    };
                }

                // The reply is URL-decoded with the same charset as the request before it is
                // parsed as XML, so escaped characters in field values are restored before the
                // signature check.
                sHtmlText = HttpUtility.UrlDecode(sHtmlText, Encoding.GetEncoding(Config.Charset));

                // The raw reply is stored under a key that joins the request time, the reply time,
                // the sheet number and the full signed request string.
                GlobalHelper._Global.WriterPayLogToDataBase("leshua_" + dt.ToString("yyyy-MM-dd_HH_mm_ss_") + "_" + DateTime.Now.ToString("yyyy-MM-dd_HH_mm_ss_") + "_" + sheetNo + "_" + Sign + "_leshua_微Link主扫返回", sHtmlText);

                // Each reply field becomes a sorted dictionary entry keyed by its element name,
                // and that key order drives the verification string below.
                SortedDictionary<string, object> content_dic = JsonTools.FromXml(sHtmlText);

                // Sign is reused to rebuild the string the gateway signed, from the reply fields
                // instead of the request fields.
                Sign = "";

                foreach (string key in content_dic.Keys.OrderBy(v => v))
                {
                    // The check leaves out code, sign_type and status. code is the value compared
                    // against the recomputed hash below.
                    if (key == "code" || key == "sign_type" || key == "status")
                    {
                        continue;
                    }
                    if (!string.IsNullOrEmpty(Sign))
                    {
                        Sign += "&";
                    }
                    Sign += key + "=" +
                    content_dic[key];
                }

                // A reply without code cannot be verified, so it returns State -1 with every
                // parsed field serialized into Desc.
                if (!content_dic.ContainsKey("code"))
                {
                    return new Alipay.Trade.W82OrderResult { State = -1, Desc = JsonTools.JavaObjectToJson(content_dic) };
                }

                // The MD5 is recomputed over the remaining fields plus the secret and compared,
                // case-sensitively, with code. On a mismatch the result is State -1, and any
                // message and message_detail text is added to Desc.
                if (content_dic["code"].ToString() != MD5Helper.GetMD5HashFromByte(Encoding.UTF8.GetBytes(Sign + "&key=" + GlobalHandler.GetPayConfig().leshua_key)).ToUpper())
                {
                    return new Alipay.Trade.W82OrderResult
                    {
                        State = -1,
                        Desc = "验证返回数据安全性失败！" + (content_dic.ContainsKey("message") ? content_dic["message"].ToString() : "") + (content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : "")
                    };
                }
                else
                {
                    //处理从微信/支付宝返回的数据
                    if (content_dic.ContainsKey("status"))
                    {
                        // A non-"0" status means the gateway rejected the call. The result is
                        // State 0, with the status as Code and message_detail or the whole reply
                        // as Desc.
                        if (content_dic["status"].ToString() != "0")
                        {
                            return new Alipay.Trade.W82OrderResult
                            {
                                State = 0,
                                Code = content_dic["status"].ToString(),
                                Desc = content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : JsonTools.JavaObjectToJson(content_dic)
                            };
                        }
                        else if (content_dic.ContainsKey("error_code") && content_dic["error_code"].ToString() != "0")
                        {
                            // With status "0", a non-"0" error_code is still a failure: State 0,
                            // Code = error_code, and Desc joining err_code_des, message_detail and
                            // the reply JSON.
                            return new Alipay.Trade.W82OrderResult
                            {
                                State = 0,
                                Code = content_dic["error_code"].ToString(),
                                Desc = (content_dic.ContainsKey("err_code_des") ? content_dic["err_code_des"].ToString() : "") + (content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : "") + JsonTools.JavaObjectToJson(content_dic)
                            };
                        }
                        else
                        {
                            // This block is reached when status is "0" and error_code is absent or
                            // "0". error_code is read here without a key check, so a reply missing
                            // it throws and ends as State -1.
                            var result = new Alipay.Trade.W82OrderResult
                            {
                                TradeNO = content_dic.ContainsKey("transaction_id") ? content_dic["transaction_id"].ToString() : "",
                                Code = content_dic.ContainsKey("result_code") ? content_dic["result_code"].ToString() : "",
                                Desc = content_dic["error_code"].ToString() + (content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : "") + (content_dic.ContainsKey("err_code_des") ? content_dic["err_code_des"].ToString() : "") + (content_dic.ContainsKey("message") ? content_dic["message"].ToString() : "") + JsonTools.JavaObjectToJson(content_dic),
                                BuyerLogonID = content_dic.ContainsKey("openid") ? content_dic["openid"].ToString() : ""
                            };

                            // The transaction id is prefixed with a three-digit channel code taken
                            // from bank_type. For example, bank_type "zfb_a2" with transaction_id
                            // "T9" gives "002T9", and an unlisted bank_type gives "000T9". Without
                            // bank_type the id is left unprefixed.
                            if (content_dic.ContainsKey("bank_type"))
                            {
                                var type = content_dic["bank_type"].ToString();
                                switch (type)
                                {
                                    case "wx_a2":
                                        result.TradeNO = "001" + result.TradeNO;
                                        break;
                                    case "zfb_a2":
                                        result.TradeNO = "002" + result.TradeNO;
                                        break;
                                    case "qq_wap":
                                        result.TradeNO = "003" + result.TradeNO;
                                        break;
                                    case "yl_a2":
                                        result.TradeNO = "004" + result.TradeNO;
                                        break;
                                    default:
                                        result.TradeNO = "000" + result.TradeNO;
                                        break;
                                }
                            }

                            // result_code is read without a key check, so a reply lacking it
                            // throws and ends as State -1 even though the signature was valid.
                            var status = content_dic["result_code"].ToString();
                            // Result code "0" maps to State 2, and the code appends "-支付取消" to
                            // Desc.
                            if (status == "0")
                            {
                                result.State = 2;
                                result.Desc += "-支付取消";
                            }
                            else if (status == "50002")
                            {
                                // When bank_type is present the prefix makes TradeNO non-empty,
                                // even with no transaction_id. So this error log fires only when
                                // both bank_type and transaction_id are missing, and the result
                                // still reports State 1.
                                if (string.IsNullOrEmpty(result.TradeNO))
                                {
                                    GlobalHelper._Global.WriterErrorLogToDataBase("_leshua交易号为空", "返回：" + sHtmlText);
                                }
                                result.State = 1;
                                result.Desc += "-支付成功";
                            }
                            else if (status == "60039" || status == "5004")
                            {
                                // These two result codes map to State 0, the same value the
                                // gateway-error branches above use.
                                result.State = 0;
                            }
                            else
                            {
                                // Any other result code maps to State 4, leaving the caller to
                                // decide how to treat it.
                                result.State = 4;
                            }

                            return result;
                        }
                    }
                    else
                    {
                        return new Alipay.Trade.W82OrderResult
                        {
                            State = -1,
                            Desc = "返回信息：" + sHtmlText
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                // The full exception text is logged, and only its Message reaches the caller. This
                // catch does not call DoMainTest; only the inner catch around the post does.
                GlobalHelper._Global.WriterErrorLogToDataBase("_leshua支付报错信息", "异常信息" + ex.ToString().Trim());
                return new Alipay.Trade.W82OrderResult
                {
                    State = -1,
                    Desc = ex.Message
                };
            }
        }

        /// <summary>
        /// leshua统一下单(JSAPI)
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <param name="subject"></param>
        /// <param name="amount"></param>
        /// <param name="cashierNo"></param>
        /// <returns></returns>
        public static Alipay.Trade.W82OrderResult JsapiPay(string sheetNo, string subject, decimal amount, string cashierNo, string branchNo, string terminalID, string itemString)
        {

            // JsapiPay signs and posts an order request whose bank_type is fixed to "wx_a2". The
            // signing, posting and reply checks match Pay, except that it skips the cut-off checks
            // and item conversion and takes State from error_code instead of result_code.
            DateTime now = System.DateTime.Now;
            now.ToString("yyyy-MM-dd HH:mm:ss");
            try
            {
                Dictionary<string, string> sParaTemp = new Dictionary<string, string>();
                // Only the full-width '（' is removed from the items here, and the remaining text
                // goes into attach unchanged.
                if (!string.IsNullOrEmpty(itemString))
                {
                    itemString = itemString.Replace("（", "");
                }
                // JSAPI is the interface value for this request. The interface-type key name comes
                // from the same configured pair as in Pay.
                sParaTemp.Add(GlobalHelper._Global._MiddleWareArgs.BankArgs.JkType, GlobalHelper._Global._MiddleWareArgs.BankArgs.JSAPI);
                sParaTemp.Add("bank_type", "wx_a2");
                sParaTemp.Add("merchant_no", Config.GetMchID(branchNo));
                sParaTemp.Add("trade_no", sheetNo);
                // The amount goes to integer cents by truncation, the same as in Pay: 9.999
                // becomes 999.
                sParaTemp.Add("total_fee", ((int)(amount * 100)).ToString());
                // The sub-application id and notify URL come from Config, so every JSAPI order
                // from this process uses the same pair.
                sParaTemp.Add("sub_appid", Config.APPID);
                sParaTemp.Add("notify_url", Config.NotifyUrl);
                // A null itemString is joined as an empty value, so the signed string contains
                // "attach=" with nothing after it.
                sParaTemp.Add("attach", itemString);
                sParaTemp.Add("body", subject);
                sParaTemp.Add("store_id", branchNo);
                sParaTemp.Add("device_id", terminalID);
                // Unlike Pay, format is sent as the literal "JSON", and branchNo and terminalID
                // are not trimmed.
                sParaTemp.Add("format", "JSON");
                sParaTemp.Add("nonce_str", Guid.NewGuid().ToString().Replace("-", ""));
                string Sign = "";
                foreach (string key in sParaTemp.Keys.OrderBy(v => v))
                {
                    if (!string.IsNullOrEmpty(Sign))
                    {
                        Sign += "&";
                    }
                    Sign += key + "=" + sParaTemp[key];
                }
                // The signature is built the same way as in Pay: sorted pairs, "&key=" plus the
                // secret, uppercase MD5, appended as sign.
                Sign += "&sign=" + MD5Helper.GetMD5HashFromByte(Encoding.UTF8.GetBytes(Sign + "&key=" + GlobalHandler.GetPayConfig().leshua_key)).ToUpper();

                #region 模拟提交
                string sHtmlText = "";

                // There is no inner catch here, so a failed post goes straight to the outer catch.
                // That catch reports DoMainTest(false) and returns State -1.
                HttpHelper.PostWebRequest("https://" + Config.NetWork + "/EsafeInterface/interface_utf8/middle_wap_pay.aspx", Sign, Encoding.GetEncoding(Config.Charset), ref sHtmlText, GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                Config.DoMainTest(true);

                #endregion

                if (string.IsNullOrEmpty(sHtmlText))
                {
                    return new Alipay.Trade.W82OrderResult
                    {
                        State = -1,
                        Desc = "亲，服务器返回为空了，请重新支付"
                    };
                }

                // The reply is URL-decoded and parsed without being written to the pay log, unlike
                // Pay.
                sHtmlText = HttpUtility.UrlDecode(sHtmlText, Encoding.GetEncoding(Config.Charset));
                SortedDictionary<string, object> content_dic = JsonTools.FromXml(sHtmlText);


                Sign = "";

                // The same three fields are left out of the reply's verification string as in Pay.
                foreach (string key in content_dic.Keys.OrderBy(v => v))
                {
                    if (key == "code" || key == "sign_type" || key == "status")
                    {
                        continue;
                    }
                    if (!string.IsNullOrEmpty(Sign))
                    {
                        Sign += "&";
                    }
                    Sign += key + "=" +
                    content_dic[key];
                }

                if (!content_dic.ContainsKey("code"))
                {
                    return new Alipay.Trade.W82OrderResult { State = -1, Desc = JsonTools.JavaObjectToJson(content_dic) };
                }

                // On a signature mismatch this method returns only the fixed message, without the
                // gateway's message fields.
                if (content_dic["code"].ToString() != MD5Helper.GetMD5HashFromByte(Encoding.UTF8.GetBytes(Sign + "&key=" + GlobalHandler.GetPayConfig().leshua_key)).ToUpper())
                {
                    return new Alipay.Trade.W82OrderResult
                    {
                        State = -1,
                        Desc = "验证返回数据安全性失败！"
                    };
                }
                else
                {
                    //处理从微信/支付宝返回的数据
                    if (content_dic.ContainsKey("status"))
                    {
                        // A non-"0" status gives State 0, with the status as Code.
                        if (content_dic["status"].ToString() != "0")
                        {
                            return new Alipay.Trade.W82OrderResult
                            {
                                State = 0,
                                Code = content_dic["status"].ToString(),
                                Desc = content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : JsonTools.JavaObjectToJson(content_dic)
                            };
                        }
                        else if (content_dic.ContainsKey("error_code") && content_dic["error_code"].ToString() != "0")
                        {
                            // A non-"0" error_code gives State 0, with error_code as Code and the
                            // joined descriptions.
                            return new Alipay.Trade.W82OrderResult
                            {
                                State = 0,
                                Code = content_dic["error_code"].ToString(),
                                Desc = (content_dic.ContainsKey("err_code_des") ? content_dic["err_code_des"].ToString() : "") + (content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : "") + JsonTools.JavaObjectToJson(content_dic)
                            };
                        }
                        else
                        {
                            // Here Desc leaves out the serialized reply that Pay adds, and
                            // error_code is read without a key check.
                            var result = new Alipay.Trade.W82OrderResult
                            {
                                TradeNO = content_dic.ContainsKey("transaction_id") ? content_dic["transaction_id"].ToString() : "",
                                Code = content_dic.ContainsKey("result_code") ? content_dic["result_code"].ToString() : "",
                                Desc = content_dic["error_code"].ToString() + (content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : "") + (content_dic.ContainsKey("err_code_des") ? content_dic["err_code_des"].ToString() : "") + (content_dic.ContainsKey("message") ? content_dic["message"].ToString() : ""),
                                BuyerLogonID = content_dic.ContainsKey("openid") ? content_dic["openid"].ToString() : ""
                            };
                            #region 不同的返回编码表示不同的状态，在此给用户友好的返回信息,
                            // This switch has no default, so an unlisted bank_type leaves TradeNO
                            // without any prefix, where Pay would add "000".
                            if (content_dic.ContainsKey("bank_type"))
                            {
                                var type = content_dic["bank_type"].ToString();

                                switch (type)
                                {
                                    case "wx_a2":
                                        result.TradeNO = "001" + result.TradeNO;
                                        break;
                                    case "zfb_a2":
                                        result.TradeNO = "002" + result.TradeNO;
                                        break;
                                    case "qq_wap":
                                        result.TradeNO = "003" + result.TradeNO;
                                        break;
                                    case "yl_a2":
                                        result.TradeNO = "004" + result.TradeNO;
                                        break;
                                }
                            }

                            // State comes from error_code, not from result_code as in the other
                            // methods.
                            var status = content_dic["error_code"].ToString();
                            if (status == "0")
                            {     //支付成功
                                result.State = 1;
                                // On success Desc is replaced, not appended, with pay_info plus
                                // "-支付成功". pay_info is read without a key check, so a reply
                                // lacking it ends as State -1.
                                result.Desc = content_dic["pay_info"].ToString() + "-支付成功";

                            }
                            else
                            {
                                result.State = 0;

                            }
                            #endregion

                            return result;
                        }
                    }
                    else
                    {
                        return new Alipay.Trade.W82OrderResult
                        {
                            State = -1,
                            Desc = "返回信息：" + sHtmlText
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in this method is reported to DoMainTest as a failure, including
                // parsing or key errors that happen after a successful post.
                Config.DoMainTest(false);
                GlobalHelper._Global.WriterErrorLogToDataBase("_leshua支付报错信息", "异常信息" + ex.ToString().Trim());
                return new Alipay.Trade.W82OrderResult
                {
                    State = -1,
                    Desc = ex.Message
                };
            }

        }

        #endregion


        #region leshua查询
        /// <summary>
        /// 支付宝统一下单查询接口
        /// </summary>
        /// <param name="trade_no"></param>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public static Alipay.Trade.W82QueryResult Query(string trade_no, string sheetNo, int requestNumber = 1)
        {
            // Derives a merchant lookup key from the sheet number. "5021AB1234" (longer than six
            // and starting "5021") gives "AB", "AB1234" gives "AB", and a null, empty or
            // two-character sheet number gives "".
            string cashierNo = "";
            if (string.IsNullOrEmpty(sheetNo))
            {
                cashierNo = "";
            }
            else if (sheetNo.Length <= 2)
            {
                cashierNo = "";
            }
            else if (sheetNo.Length > 6 && sheetNo.Substring(0, 4) == "5021")
            {
                // The "5021" prefix is skipped so the two characters after it are used. The length
                // test above guarantees those characters exist.
                cashierNo = sheetNo.Substring(4, 2);
            }
            else
            {
                cashierNo = sheetNo.Substring(0, 2);
            }
            // The derived key goes in as branchNo, and both identifiers are passed on. The
            // four-argument overload sends each one only if it is non-empty.
            return Query(cashierNo, trade_no, sheetNo, 1);
        }

        /// <summary>
        /// 乐刷服务商转微信的查询（App 查询接口的形式：子商户门店、单号、金额）：按门店查单号，金额不参与查询
        /// </summary>
        public static Alipay.Trade.W82QueryResult Query(string branchNo, string sheetNo, decimal amount, int requestNumber = 1)
        {
            // An empty tradeNo makes the four-argument overload leave out transaction_id, so the
            // gateway is asked only by trade_no under this branch's merchant.
            return Query(branchNo, "", sheetNo, requestNumber);
        }


        /// <summary>
        /// 支付宝统一下单查询接口
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public static Alipay.Trade.W82QueryResult Query1(string branchNo, string sheetNo, int requestNumber = 1)
        {
            // Query1 sends either trade_no or transaction_id, never both, chosen by the shape of
            // sheetNo. It then verifies and maps the reply the same way as Pay.
            try
            {
                Dictionary<string, string> sParaTemp = new Dictionary<string, string>();
                sParaTemp.Add(GlobalHelper._Global._MiddleWareArgs.BankArgs.JkType, GlobalHelper._Global._MiddleWareArgs.BankArgs.Query);
                sParaTemp.Add("merchant_no", Config.GetMchID(branchNo));
                // trade_no is sent only when the first four characters differ from Platform_code
                // and the length is not 16. A 16-character value, or one starting with
                // Platform_code, is sent as transaction_id. A sheetNo shorter than four characters
                // throws here and ends as State -1.
                if (sheetNo.Substring(0, 4) != GlobalHelper._Global._MiddleWareArgs.BankArgs.Platform_code && sheetNo.Length != 16)
                {
                    sParaTemp.Add("trade_no", sheetNo);
                }
                else
                {
                    sParaTemp.Add("transaction_id", sheetNo);
                }
                // A fresh nonce is added so repeated queries for the same order still produce
                // different signed strings.
                sParaTemp.Add("nonce_str", Guid.NewGuid().ToString().Replace("-", ""));
                string Sign = "";
                // The query parameters are joined in sorted key order the same way as for payment,
                // so the gateway can rebuild the same string.
                foreach (string key in sParaTemp.Keys.OrderBy(v => v))
                {
                    if (!string.IsNullOrEmpty(Sign))
                    {
                        Sign += "&";
                    }
                    Sign += key + "=" + sParaTemp[key];
                }
                Sign += "&sign=" + MD5Helper.GetMD5HashFromByte(Encoding.UTF8.GetBytes(Sign + "&key=" + GlobalHandler.GetPayConfig().leshua_key)).ToUpper();
                #region 模拟提交
                string sHtmlText = "";
                // The time before the post is kept for the log key, as in Pay.
                DateTime dt = DateTime.Now;
                try
                {
                    HttpHelper.PostWebRequest("https://" + Config.NetWork + "/EsafeInterface/interface_utf8/middle_wap_pay.aspx", Sign, Encoding.GetEncoding(Config.Charset), ref sHtmlText, GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                    // Success is reported to DoMainTest only after the post returns without
                    // throwing.
                    Config.DoMainTest(true);
                }
                catch (Exception ex)
                {
                    // The failure is reported and the exception rethrown, so the outer catch logs
                    // a query error and returns State -1.
                    Config.DoMainTest(false);
                    throw ex;
                }
                #endregion

                // An empty query reply returns State -1 with the same message Pay uses.
                if (string.IsNullOrEmpty(sHtmlText))
                {
                    return new Alipay.Trade.W82QueryResult
                    {
                        State = -1,
                        Desc = "亲，服务器返回为空了，请重新支付"
                    };
                }

                sHtmlText = HttpUtility.UrlDecode(sHtmlText, Encoding.GetEncoding(Config.Charset));
                // The query reply is logged under a key holding both timestamps, the sheet number
                // and the signed request.
                GlobalHelper._Global.WriterPayLogToDataBase("leshua_" + dt.ToString("yyyy-MM-dd_HH_mm_ss_") + "_" + DateTime.Now.ToString("yyyy-MM-dd_HH_mm_ss_") + "_" + sheetNo + "_" + Sign + "_leshua_微Link主扫查询返回", sHtmlText);
                SortedDictionary<string, object> content_dic = JsonTools.FromXml(sHtmlText);
                Sign = "";
                // The reply's verification string leaves out code, sign_type and status.
                foreach (string key in content_dic.Keys.OrderBy(v => v))
                {
                    if (key == "code" || key == "sign_type" || key == "status")
                    {
                        continue;
                    }
                    if (!string.IsNullOrEmpty(Sign))
                    {
                        Sign += "&";
                    }
                    Sign += key + "=" +
                    content_dic[key];
                }

                // Without code the reply cannot be verified, so it returns State -1 with the reply
                // fields as Desc.
                if (!content_dic.ContainsKey("code"))
                {
                    return new Alipay.Trade.W82QueryResult { State = -1, Desc = JsonTools.JavaObjectToJson(content_dic) };
                }

                // A code that differs from the recomputed uppercase MD5 rejects the reply with
                // State -1.
                if (content_dic["code"].ToString() != MD5Helper.GetMD5HashFromByte(Encoding.UTF8.GetBytes(Sign + "&key=" + GlobalHandler.GetPayConfig().leshua_key)).ToUpper())
                {
                    return new Alipay.Trade.W82QueryResult
                    {
                        State = -1,
                        Desc = "验证返回数据安全性失败！"
                    };
                }
                else
                {
                    //处理从微信/支付宝返回的数据
                    if (content_dic.ContainsKey("status"))
                    {
                        // A non-"0" status gives State 0, with the status as Code.
                        if (content_dic["status"].ToString() != "0")
                        {
                            return new Alipay.Trade.W82QueryResult
                            {
                                State = 0,
                                Code = content_dic["status"].ToString(),
                                Desc = content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : JsonTools.JavaObjectToJson(content_dic)
                            };
                        }
                        else if (content_dic.ContainsKey("error_code") && content_dic["error_code"].ToString() != "0")
                        {
                            // A non-"0" error_code gives State 0 even when status is "0".
                            return new Alipay.Trade.W82QueryResult
                            {
                                State = 0,
                                Code = content_dic["error_code"].ToString(),
                                Desc = (content_dic.ContainsKey("err_code_des") ? content_dic["err_code_des"].ToString() : "") + (content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : "") + JsonTools.JavaObjectToJson(content_dic)
                            };
                        }
                        else
                        {


                            // error_code is read without a key check, and Desc ends with the
                            // serialized reply.
                            var result = new Alipay.Trade.W82QueryResult
                            {
                                TradeNO = content_dic.ContainsKey("transaction_id") ? content_dic["transaction_id"].ToString() : "",
                                Code = content_dic.ContainsKey("result_code") ? content_dic["result_code"].ToString() : "",
                                Desc = content_dic["error_code"].ToString() + (content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : "") + (content_dic.ContainsKey("err_code_des") ? content_dic["err_code_des"].ToString() : "") + (content_dic.ContainsKey("message") ? content_dic["message"].ToString() : "") + JsonTools.JavaObjectToJson(content_dic),
                                BuyerLogonID = content_dic.ContainsKey("openid") ? content_dic["openid"].ToString() : ""
                            };
                            #region 不同的返回编码表示不同的状态，在此给用户友好的返回信息,
                            // The three-digit channel prefix follows the same table as in Pay,
                            // including "000" for unlisted bank_type values.
                            if (content_dic.ContainsKey("bank_type"))
                            {
                                var type = content_dic["bank_type"].ToString();

                                switch (type)
                                {
                                    case "wx_a2":
                                        result.TradeNO = "001" + result.TradeNO;
                                        break;
                                    case "zfb_a2":
                                        result.TradeNO = "002" + result.TradeNO;
                                        break;
                                    case "qq_wap":
                                        result.TradeNO = "003" + result.TradeNO;
                                        break;
                                    case "yl_a2":
                                        result.TradeNO = "004" + result.TradeNO;
                                        break;
                                    default:
                                        result.TradeNO = "000" + result.TradeNO;
                                        break;
                                }
                            }

                            // The result-code mapping matches Pay: "0" gives 2, "50002" gives 1,
                            // "60039" and "5004" give 0, and anything else gives 4.
                            var status = content_dic["result_code"].ToString();
                            if (status == "0")
                            {
                                result.State = 2;
                                result.Desc += "-支付取消";

                            }

                            else if (status == "50002")
                            {     //支付成功
                                // The empty-TradeNO log can fire only when bank_type is missing,
                                // because any prefix makes TradeNO non-empty.
                                if (string.IsNullOrEmpty(result.TradeNO))
                                {
                                    GlobalHelper._Global.WriterErrorLogToDataBase("_leshua交易号为空", "返回：" + sHtmlText);
                                }
                                // Unlike Pay, no "-支付成功" suffix is added to Desc on success here.
                                result.State = 1;
                            }

                            else if (status == "60039" || status == "5004")
                            {
                                result.State = 0;
                            }

                            else
                            {
                                // Unlisted result codes give State 4.
                                result.State = 4;
                            }
                            #endregion


                            return result;
                        }
                    }
                    else
                    {
                        return new Alipay.Trade.W82QueryResult
                        {
                            State = -1,
                            Desc = "返回信息：" + sHtmlText
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is reported to DoMainTest, logged as a query exception, and returned
                // as State -1 with the exception message.
                Config.DoMainTest(false);
                GlobalHelper._Global.WriterErrorLogToDataBase("_leshua支付报错信息", "查询异常信息" + ex.ToString().Trim());
                return new Alipay.Trade.W82QueryResult
                {
                    State = -1,
                    Desc = ex.Message
                };
            }

        }

        /// <summary>
        /// 支付宝统一下单查询接口
        /// </summary>
        /// <param name="tradeNo"></param>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public static Alipay.Trade.W82QueryResult Query(string branchNo, string tradeNo, string sheetNo, int requestNumber = 1)
        {
            // This overload sends trade_no and transaction_id only when each is non-empty, so
            // both, either or neither may be sent. Verification and State mapping match Query1.
            try
            {
                Dictionary<string, string> sParaTemp = new Dictionary<string, string>();
                sParaTemp.Add(GlobalHelper._Global._MiddleWareArgs.BankArgs.JkType, GlobalHelper._Global._MiddleWareArgs.BankArgs.Query);
                sParaTemp.Add("merchant_no", Config.GetMchID(branchNo));
                // With both identifiers empty, the request carries only the interface type,
                // merchant and nonce.
                if (!string.IsNullOrEmpty(sheetNo))
                {
                    sParaTemp.Add("trade_no", sheetNo);
                }
                if (!string.IsNullOrEmpty(tradeNo))
                {
                    sParaTemp.Add("transaction_id", tradeNo);
                }

                sParaTemp.Add("nonce_str", Guid.NewGuid().ToString().Replace("-", ""));
                string Sign = "";
                foreach (string key in sParaTemp.Keys.OrderBy(v => v))
                {
                    if (!string.IsNullOrEmpty(Sign))
                    {
                        Sign += "&";
                    }
                    Sign += key + "=" + sParaTemp[key];
                }
                // The sign is appended last, so it never becomes part of the string it is computed
                // over.
                Sign += "&sign=" + MD5Helper.GetMD5HashFromByte(Encoding.UTF8.GetBytes(Sign + "&key=" + GlobalHandler.GetPayConfig().leshua_key)).ToUpper();

                #region 模拟提交
                string sHtmlText = "";
                try
                {
                    HttpHelper.PostWebRequest("https://" + Config.NetWork + "/EsafeInterface/interface_utf8/middle_wap_pay.aspx", Sign, Encoding.GetEncoding(Config.Charset), ref sHtmlText, GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                    // Success is reported only after the post completes.
                    Config.DoMainTest(true);
                }
                catch (Exception ex)
                {
                    // The failure is reported, then rethrown to the outer catch.
                    Config.DoMainTest(false);
                    throw ex;
                }

                #endregion

                // An empty reply returns State -1.
                if (string.IsNullOrEmpty(sHtmlText))
                {
                    return new Alipay.Trade.W82QueryResult
                    {
                        State = -1,
                        Desc = "亲，服务器返回为空了，请重新支付"
                    };
                }

                sHtmlText = HttpUtility.UrlDecode(sHtmlText, Encoding.GetEncoding(Config.Charset));
                // Unlike Query1, the log key is only the sheet number with a suffix, so repeated
                // queries for one sheet share a key.
                GlobalHelper._Global.WriterPayLogToDataBase($"{sheetNo}_leshua_微Link主扫查询返回", sHtmlText);

                SortedDictionary<string, object> content_dic = JsonTools.FromXml(sHtmlText);

                Sign = "";

                // code, sign_type and status are skipped when the verification string is rebuilt.
                foreach (string key in content_dic.Keys.OrderBy(v => v))
                {
                    if (key == "code" || key == "sign_type" || key == "status")
                    {
                        continue;
                    }
                    if (!string.IsNullOrEmpty(Sign))
                    {
                        Sign += "&";
                    }
                    Sign += key + "=" +
                    content_dic[key];
                }

                // A missing code gives State -1 with the parsed fields in Desc.
                if (!content_dic.ContainsKey("code"))
                {
                    return new Alipay.Trade.W82QueryResult { State = -1, Desc = JsonTools.JavaObjectToJson(content_dic) };
                }

                // The reply's code must equal the uppercase MD5 of its other sorted fields plus
                // the secret.
                if (content_dic["code"].ToString() != MD5Helper.GetMD5HashFromByte(Encoding.UTF8.GetBytes(Sign + "&key=" + GlobalHandler.GetPayConfig().leshua_key)).ToUpper())
                {
                    return new Alipay.Trade.W82QueryResult
                    {
                        State = -1,
                        Desc = "验证返回数据安全性失败！"
                    };
                }
                else
                {
                    //处理从微信/支付宝返回的数据
                    if (content_dic.ContainsKey("status"))
                    {
                        // A non-"0" status gives State 0, with the status as Code.
                        if (content_dic["status"].ToString() != "0")
                        {
                            return new Alipay.Trade.W82QueryResult
                            {
                                State = 0,
                                Code = content_dic["status"].ToString(),
                                Desc = content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : JsonTools.JavaObjectToJson(content_dic)
                            };
                        }
                        else if (content_dic.ContainsKey("error_code") && content_dic["error_code"].ToString() != "0")
                        {
                            // A non-"0" error_code gives State 0, with the code and its
                            // descriptions.
                            return new Alipay.Trade.W82QueryResult
                            {
                                State = 0,
                                Code = content_dic["error_code"].ToString(),
                                Desc = (content_dic.ContainsKey("err_code_des") ? content_dic["err_code_des"].ToString() : "") + (content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : "") + JsonTools.JavaObjectToJson(content_dic)
                            };
                        }
                        else
                        {
                            // error_code is read without a key check, so a reply missing it ends
                            // as State -1 through the catch.
                            var result = new Alipay.Trade.W82QueryResult
                            {
                                TradeNO = content_dic.ContainsKey("transaction_id") ? content_dic["transaction_id"].ToString() : "",
                                Code = content_dic.ContainsKey("result_code") ? content_dic["result_code"].ToString() : "",
                                Desc = content_dic["error_code"].ToString() + (content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : "") + (content_dic.ContainsKey("err_code_des") ? content_dic["err_code_des"].ToString() : "") + (content_dic.ContainsKey("message") ? content_dic["message"].ToString() : "") + JsonTools.JavaObjectToJson(content_dic),
                                BuyerLogonID = content_dic.ContainsKey("openid") ? content_dic["openid"].ToString() : ""
                            };
                            #region 不同的返回编码表示不同的状态，在此给用户友好的返回信息,
                            // The channel prefix is added here too: for example "yl_a2" turns "T1"
                            // into "004T1".
                            if (content_dic.ContainsKey("bank_type"))
                            {
                                var type = content_dic["bank_type"].ToString();

                                switch (type)
                                {
                                    case "wx_a2":
                                        result.TradeNO = "001" + result.TradeNO;
                                        break;
                                    case "zfb_a2":
                                        result.TradeNO = "002" + result.TradeNO;
                                        break;
                                    case "qq_wap":
                                        result.TradeNO = "003" + result.TradeNO;
                                        break;
                                    case "yl_a2":
                                        result.TradeNO = "004" + result.TradeNO;
                                        break;
                                    default:
                                        result.TradeNO = "000" + result.TradeNO;
                                        break;
                                }
                            }

                            // result_code is read without a key check, then mapped the same way as
                            // in Query1.
                            var status = content_dic["result_code"].ToString();
                            if (status == "0")
                            {
                                result.State = 2;
                                result.Desc += "-支付取消";

                            }

                            else if (status == "50002")
                            {     //支付成功
                                // The error is logged only when TradeNO is still empty, which
                                // needs both bank_type and transaction_id to be missing.
                                if (string.IsNullOrEmpty(result.TradeNO))
                                {
                                    GlobalHelper._Global.WriterErrorLogToDataBase("_leshua交易号为空", "返回：" + sHtmlText);
                                }
                                result.State = 1;
                            }

                            else if (status == "60039" || status == "5004")
                            {
                                result.State = 0;
                            }

                            else
                            {
                                // Unlisted result codes give State 4.
                                result.State = 4;
                            }
                            #endregion
                            return result;

                        }
                    }
                    else
                    {
                        return new Alipay.Trade.W82QueryResult
                        {
                            State = -1,
                            Desc = "返回信息：" + sHtmlText
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are reported to DoMainTest and logged as query exceptions before State
                // -1 is returned.
                Config.DoMainTest(false);
                GlobalHelper._Global.WriterErrorLogToDataBase("_leshua支付报错信息", "查询异常信息" + ex.ToString().Trim());
                return new Alipay.Trade.W82QueryResult
                {
                    State = -1,
                    Desc = ex.Message
                };
            }

        }

        #endregion

        #region  退款（老方法）
        /// <summary>
        /// Refunds the order sheet_no under refund number re_sheet_no for the given amount, using
        /// the branch's merchant. Four-way result-code mapping as in the refund switch below; an
        /// empty reply gives State 0 instead of -1.
        /// </summary>
        public static Alipay.Trade.W82RefundResult RefundOrder(string branchNo, string sheet_no, string re_sheet_no, decimal amount)
        {
            try
            {
                Dictionary<string, string> sParaTemp = new Dictionary<string, string>();
                // The configured Refund value selects the refund interface through the shared
                // interface-type key.
                sParaTemp.Add(GlobalHelper._Global._MiddleWareArgs.BankArgs.JkType, GlobalHelper._Global._MiddleWareArgs.BankArgs.Refund);
                sParaTemp.Add("merchant_no", Config.GetMchID(branchNo));
                sParaTemp.Add("trade_no", sheet_no);
                // The caller supplies the refund number, so repeating a call with the same
                // re_sheet_no sends the same refund number again.
                sParaTemp.Add("refund_no", re_sheet_no);
                // The refund amount goes as truncated cents: 5.678 becomes 567.
                sParaTemp.Add("total_fee", ((int)(amount * 100)).ToString());
                sParaTemp.Add("nonce_str", Guid.NewGuid().ToString().Replace("-", ""));
                string Sign = "";
                foreach (string key in sParaTemp.Keys.OrderBy(v => v))
                {
                    if (!string.IsNullOrEmpty(Sign))
                    {
                        Sign += "&";
                    }
                    Sign += key + "=" + sParaTemp[key];
                }
                // The request is signed the same way as payment: sorted pairs, the secret,
                // uppercase MD5.
                Sign += "&sign=" + MD5Helper.GetMD5HashFromByte(Encoding.UTF8.GetBytes(Sign + "&key=" + GlobalHandler.GetPayConfig().leshua_key)).ToUpper();

                #region 模拟提交
                string sHtmlText = "";
                HttpHelper.PostWebRequest("https://" + Config.NetWork + "/EsafeInterface/interface_utf8/middle_wap_pay.aspx", Sign, Encoding.GetEncoding(Config.Charset), ref sHtmlText, GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                // There is no inner catch, so a failed post reaches the outer catch, which reports
                // DoMainTest(false).
                Config.DoMainTest(true);

                #endregion

                // An empty refund reply returns State 0, not the -1 the pay and query methods use.
                if (string.IsNullOrEmpty(sHtmlText))
                {
                    return new Alipay.Trade.W82RefundResult
                    {
                        State = 0,
                        Desc = "亲，服务器返回为空了，请重新支付"
                    };
                }

                sHtmlText = HttpUtility.UrlDecode(sHtmlText, Encoding.GetEncoding(Config.Charset));
                // The refund reply is logged under the sheet number with a fixed suffix.
                GlobalHelper._Global.WriterPayLogToDataBase(sheet_no + "_leshua_微Link撤销返回", sHtmlText);

                SortedDictionary<string, object> content_dic = JsonTools.FromXml(sHtmlText);

                Sign = "";

                // The reply verification string skips code, sign_type and status, as for payment.
                foreach (string key in content_dic.Keys.OrderBy(v => v))
                {
                    if (key == "code" || key == "sign_type" || key == "status")
                    {
                        continue;
                    }
                    if (!string.IsNullOrEmpty(Sign))
                    {
                        Sign += "&";
                    }
                    Sign += key + "=" +
                    content_dic[key];
                }

                // A reply without code gives State -1 with the parsed fields.
                if (!content_dic.ContainsKey("code"))
                {
                    return new Alipay.Trade.W82RefundResult { State = -1, Desc = JsonTools.JavaObjectToJson(content_dic) };

                }


                // A signature mismatch gives State -1.
                if (content_dic["code"].ToString() != MD5Helper.GetMD5HashFromByte(Encoding.UTF8.GetBytes(Sign + "&key=" + GlobalHandler.GetPayConfig().leshua_key)).ToUpper())
                {
                    return new Alipay.Trade.W82RefundResult
                    {
                        State = -1,
                        Desc = "验证返回数据安全性失败！"
                    };
                }
                else
                {
                    //处理从微信/支付宝返回的数据
                    if (content_dic.ContainsKey("status"))
                    {
                        // A non-"0" status gives State 0, with the status as Code.
                        if (content_dic["status"].ToString() != "0")
                        {
                            return new Alipay.Trade.W82RefundResult
                            {
                                State = 0,
                                Code = content_dic["status"].ToString(),
                                Desc = content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : JsonTools.JavaObjectToJson(content_dic)
                            };
                        }
                        else if (content_dic.ContainsKey("error_code") && content_dic["error_code"].ToString() != "0")
                        {
                            // A non-"0" error_code gives State 0, with error_code and its
                            // descriptions.
                            return new Alipay.Trade.W82RefundResult
                            {
                                State = 0,
                                Code = content_dic["error_code"].ToString(),
                                Desc = (content_dic.ContainsKey("err_code_des") ? content_dic["err_code_des"].ToString() : "") + (content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : "") + JsonTools.JavaObjectToJson(content_dic)
                            };
                        }
                        else
                        {
                            // BuyerLogonID stays empty for refunds, and Desc leaves out the
                            // serialized reply.
                            var result = new Alipay.Trade.W82RefundResult
                            {
                                TradeNO = content_dic.ContainsKey("transaction_id") ? content_dic["transaction_id"].ToString() : "",
                                Code = content_dic.ContainsKey("result_code") ? content_dic["result_code"].ToString() : "",
                                Desc = content_dic["error_code"].ToString() + (content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : "") + (content_dic.ContainsKey("err_code_des") ? content_dic["err_code_des"].ToString() : "") + (content_dic.ContainsKey("message") ? content_dic["message"].ToString() : ""),
                                BuyerLogonID = ""
                            };

                            #region 不同的返回编码表示不同的状态，在此给用户友好的返回信息,
                            // The mapping has more codes than for payment: "0" and "25" give 2,
                            // "50002" and "26" give 1, "60039", "5004" and "27" give 0, and
                            // anything else gives 4.
                            var status = content_dic["result_code"].ToString();
                            switch (status)
                            {
                                case "0":
                                case "25":
                                    result.State = 2;
                                    break;
                                case "50002":
                                case "26":
                                    result.State = 1;
                                    break;
                                case "60039":
                                case "5004":
                                case "27":
                                    result.State = 0;
                                    break;
                                default:
                                    result.State = 4;
                                    break;
                            }
                            #endregion

                            return result;
                        }
                    }
                    else
                    {
                        return new Alipay.Trade.W82RefundResult
                        {
                            State = -1,
                            Desc = "返回信息：" + sHtmlText
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is reported to DoMainTest and returned as State -1 without being
                // written to the error log.
                Config.DoMainTest(false);
                return new Alipay.Trade.W82RefundResult
                {
                    State = -1,
                    Desc = ex.Message
                };
            }
        }

        /// <summary>
        /// 申请退款（扫码支付）
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public static Alipay.Trade.W82RefundResult RefundOrder(string sheetNo, decimal amount)
        {
            // RefundOrder refunds a sheet using a merchant key derived from the sheet number, with
            // a fixed refund number of "t" plus the sheet number.
            try
            {
                string cashierNo = "";

                // Key derivation: "5021XY99" gives "XY", "XY99" gives "XY", and two characters or
                // fewer gives "". A null sheetNo throws here and ends as State -1.
                if (sheetNo.Length > 2)
                {
                    if (sheetNo.Length > 6 && sheetNo.Substring(0, 4) == "5021")
                    {
                        cashierNo = sheetNo.Substring(4, 2);
                    }
                    else
                    {
                        cashierNo = sheetNo.Substring(0, 2);
                    }
                }

                Dictionary<string, string> sParaTemp = new Dictionary<string, string>();
                sParaTemp.Add(GlobalHelper._Global._MiddleWareArgs.BankArgs.JkType, GlobalHelper._Global._MiddleWareArgs.BankArgs.Refund);
                // The derived two-character key, not a branch number, is passed to
                // Config.GetMchID.
                sParaTemp.Add("merchant_no", Config.GetMchID(cashierNo));
                sParaTemp.Add("trade_no", sheetNo);
                // The refund number is fixed per sheet, so every refund of the same sheet sends
                // the same refund_no. QueryRefundOrder(sheetNo) builds the same value to find it.
                sParaTemp.Add("refund_no", "t" + sheetNo);
                // The amount is converted to truncated cents: 20.009 becomes 2000.
                sParaTemp.Add("total_fee", ((int)(amount * 100)).ToString());
                sParaTemp.Add("nonce_str", Guid.NewGuid().ToString().Replace("-", ""));
                string Sign = "";
                foreach (string key in sParaTemp.Keys.OrderBy(v => v))
                {
                    if (!string.IsNullOrEmpty(Sign))
                    {
                        Sign += "&";
                    }
                    Sign += key + "=" + sParaTemp[key];
                }
                // The refund request is signed with the same secret and sorted-pair rule.
                Sign += "&sign=" + MD5Helper.GetMD5HashFromByte(Encoding.UTF8.GetBytes(Sign + "&key=" + GlobalHandler.GetPayConfig().leshua_key)).ToUpper();
                #region 模拟提交
                string sHtmlText = "";
                HttpHelper.PostWebRequest("https://" + Config.NetWork + "/EsafeInterface/interface_utf8/middle_wap_pay.aspx", Sign, Encoding.GetEncoding(Config.Charset), ref sHtmlText, GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                // Success is reported after the post. A thrown post skips this line and goes to
                // the outer catch.
                Config.DoMainTest(true);

                #endregion

                // An empty reply gives State 0, the same as the branch-based refund.
                if (string.IsNullOrEmpty(sHtmlText))
                {
                    return new Alipay.Trade.W82RefundResult
                    {
                        State = 0,
                        Desc = "亲，服务器返回为空了，请重新支付"
                    };
                }

                sHtmlText = HttpUtility.UrlDecode(sHtmlText, Encoding.GetEncoding(Config.Charset));
                // The refund reply is logged under the sheet number.
                GlobalHelper._Global.WriterPayLogToDataBase(sheetNo + "_leshua_微Link撤销返回", sHtmlText);

                SortedDictionary<string, object> content_dic = JsonTools.FromXml(sHtmlText);

                Sign = "";

                // code, sign_type and status are left out of the verification string.
                foreach (string key in content_dic.Keys.OrderBy(v => v))
                {
                    if (key == "code" || key == "sign_type" || key == "status")
                    {
                        continue;
                    }
                    if (!string.IsNullOrEmpty(Sign))
                    {
                        Sign += "&";
                    }
                    Sign += key + "=" +
                    content_dic[key];
                }

                // A missing code gives State -1 with the reply fields.
                if (!content_dic.ContainsKey("code"))
                {
                    return new Alipay.Trade.W82RefundResult { State = -1, Desc = JsonTools.JavaObjectToJson(content_dic) };

                }


                // The recomputed uppercase MD5 must equal code, or the result is State -1.
                if (content_dic["code"].ToString() != MD5Helper.GetMD5HashFromByte(Encoding.UTF8.GetBytes(Sign + "&key=" + GlobalHandler.GetPayConfig().leshua_key)).ToUpper())
                {
                    return new Alipay.Trade.W82RefundResult
                    {
                        State = -1,
                        Desc = "验证返回数据安全性失败！"
                    };
                }
                else
                {
                    //处理从微信/支付宝返回的数据
                    if (content_dic.ContainsKey("status"))
                    {
                        // A non-"0" status gives State 0.
                        if (content_dic["status"].ToString() != "0")
                        {
                            return new Alipay.Trade.W82RefundResult
                            {
                                State = 0,
                                Code = content_dic["status"].ToString(),
                                Desc = content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : JsonTools.JavaObjectToJson(content_dic)
                            };
                        }
                        else if (content_dic.ContainsKey("error_code") && content_dic["error_code"].ToString() != "0")
                        {
                            // A non-"0" error_code gives State 0, with error_code as Code.
                            return new Alipay.Trade.W82RefundResult
                            {
                                State = 0,
                                Code = content_dic["error_code"].ToString(),
                                Desc = (content_dic.ContainsKey("err_code_des") ? content_dic["err_code_des"].ToString() : "") + (content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : "") + JsonTools.JavaObjectToJson(content_dic)
                            };
                        }
                        else
                        {
                            // error_code is read without a key check, and BuyerLogonID stays empty
                            // for refunds.
                            var result = new Alipay.Trade.W82RefundResult
                            {
                                TradeNO = content_dic.ContainsKey("transaction_id") ? content_dic["transaction_id"].ToString() : "",
                                Code = content_dic.ContainsKey("result_code") ? content_dic["result_code"].ToString() : "",
                                Desc = content_dic["error_code"].ToString() + (content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : "") + (content_dic.ContainsKey("err_code_des") ? content_dic["err_code_des"].ToString() : "") + (content_dic.ContainsKey("message") ? content_dic["message"].ToString() : ""),
                                BuyerLogonID = ""
                            };

                            #region 不同的返回编码表示不同的状态，在此给用户友好的返回信息,
                            var status = content_dic["result_code"].ToString();
                            switch (status)
                            {
                                // As in the branch-based refund, "0" and "25" map to 2.
                                case "0":
                                case "25":
                                    result.State = 2;
                                    break;
                                // "50002" and "26" give State 1, and "60039", "5004" and "27" give
                                // State 0.
                                case "50002":
                                case "26":
                                    result.State = 1;
                                    break;
                                case "60039":
                                case "5004":
                                case "27":
                                    result.State = 0;
                                    break;
                                // Any other refund result code gives State 4.
                                default:
                                    result.State = 4;
                                    break;
                            }
                            #endregion

                            return result;
                        }
                    }
                    else
                    {
                        return new Alipay.Trade.W82RefundResult
                        {
                            State = -1,
                            Desc = "返回信息：" + sHtmlText
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is reported to DoMainTest and returned as State -1, without an
                // error log entry.
                Config.DoMainTest(false);
                return new Alipay.Trade.W82RefundResult
                {
                    State = -1,
                    Desc = ex.Message
                };
            }
        }


        #endregion

        #region   查询（老方法）
        /// <summary>
        /// 退款查询
        /// </summary>
        public static Alipay.Trade.W82QueryResult QueryRefundOrder(string branchNo, string sheet_no, string re_sheet_no)
        {
            // QueryRefundOrder asks for the status of refund re_sheet_no on order sheet_no under
            // the branch's merchant, and maps result codes the same way as the refund methods.
            try
            {
                Dictionary<string, string> sParaTemp = new Dictionary<string, string>();
                // The configured Refund_Query value selects the refund-query interface.
                sParaTemp.Add(GlobalHelper._Global._MiddleWareArgs.BankArgs.JkType, GlobalHelper._Global._MiddleWareArgs.BankArgs.Refund_Query);
                sParaTemp.Add("merchant_no", Config.GetMchID(branchNo));
                sParaTemp.Add("trade_no", sheet_no);
                // The refund number must match the one used when the refund was made for the
                // gateway to find it.
                sParaTemp.Add("refund_no", re_sheet_no);
                sParaTemp.Add("nonce_str", Guid.NewGuid().ToString().Replace("-", ""));
                string Sign = "";
                foreach (string key in sParaTemp.Keys.OrderBy(v => v))
                {
                    if (!string.IsNullOrEmpty(Sign))
                    {
                        Sign += "&";
                    }
                    Sign += key + "=" + sParaTemp[key];
                }
                // The query is signed the same way as every other request in this class.
                Sign += "&sign=" + MD5Helper.GetMD5HashFromByte(Encoding.UTF8.GetBytes(Sign + "&key=" + GlobalHandler.GetPayConfig().leshua_key)).ToUpper();

                #region 模拟提交
                string sHtmlText = "";
                HttpHelper.PostWebRequest("https://" + Config.NetWork + "/EsafeInterface/interface_utf8/middle_wap_pay.aspx", Sign, Encoding.GetEncoding(Config.Charset), ref sHtmlText, GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                // There is no inner catch, so post failures are reported by the outer catch.
                Config.DoMainTest(true);

                #endregion

                // An empty reply gives State -1 here, unlike the refund calls, which give 0.
                if (string.IsNullOrEmpty(sHtmlText))
                {
                    return new Alipay.Trade.W82QueryResult
                    {
                        State = -1,
                        Desc = "亲，服务器返回为空了，请重新支付"
                    };
                }

                sHtmlText = HttpUtility.UrlDecode(sHtmlText, Encoding.GetEncoding(Config.Charset));
                // The log key joins the sheet number, a refund-query label and the refund number.
                GlobalHelper._Global.WriterPayLogToDataBase(sheet_no + "退款查询返回" + "_" + re_sheet_no + "_leshua_微Link撤销查询返回", sHtmlText);

                SortedDictionary<string, object> content_dic = JsonTools.FromXml(sHtmlText);

                Sign = "";

                // code, sign_type and status are left out when the reply string is rebuilt for
                // verification.
                foreach (string key in content_dic.Keys.OrderBy(v => v))
                {
                    if (key == "code" || key == "sign_type" || key == "status")
                    {
                        continue;
                    }
                    if (!string.IsNullOrEmpty(Sign))
                    {
                        Sign += "&";
                    }
                    Sign += key + "=" +
                    content_dic[key];
                }

                // A missing code gives State -1 with the reply fields.
                if (!content_dic.ContainsKey("code"))
                {
                    return new Alipay.Trade.W82QueryResult { State = -1, Desc = JsonTools.JavaObjectToJson(content_dic) };

                }

                // A signature mismatch gives State -1.
                if (content_dic["code"].ToString() != MD5Helper.GetMD5HashFromByte(Encoding.UTF8.GetBytes(Sign + "&key=" + GlobalHandler.GetPayConfig().leshua_key)).ToUpper())
                {
                    return new Alipay.Trade.W82QueryResult
                    {
                        State = -1,
                        Desc = "验证返回数据安全性失败！"
                    };
                }
                else
                {
                    //处理从微信/支付宝返回的数据
                    if (content_dic.ContainsKey("status"))
                    {
                        // A non-"0" status gives State 0.
                        if (content_dic["status"].ToString() != "0")
                        {
                            return new Alipay.Trade.W82QueryResult
                            {
                                State = 0,
                                Code = content_dic["status"].ToString(),
                                Desc = content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : JsonTools.JavaObjectToJson(content_dic)
                            };
                        }
                        else if (content_dic.ContainsKey("error_code") && content_dic["error_code"].ToString() != "0")
                        {
                            // A non-"0" error_code gives State 0.
                            return new Alipay.Trade.W82QueryResult
                            {
                                State = 0,
                                Code = content_dic["error_code"].ToString(),
                                Desc = (content_dic.ContainsKey("err_code_des") ? content_dic["err_code_des"].ToString() : "") + (content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : "") + JsonTools.JavaObjectToJson(content_dic)
                            };
                        }
                        else
                        {


                            // Unlike the refund calls, openid is copied into BuyerLogonID when
                            // present. error_code is read without a key check.
                            var result = new Alipay.Trade.W82QueryResult
                            {
                                TradeNO = content_dic.ContainsKey("transaction_id") ? content_dic["transaction_id"].ToString() : "",
                                Code = content_dic.ContainsKey("result_code") ? content_dic["result_code"].ToString() : "",
                                Desc = content_dic["error_code"].ToString() + (content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : "") + (content_dic.ContainsKey("err_code_des") ? content_dic["err_code_des"].ToString() : "") + (content_dic.ContainsKey("message") ? content_dic["message"].ToString() : ""),
                                BuyerLogonID = content_dic.ContainsKey("openid") ? content_dic["openid"].ToString() : ""
                            };
                            #region 不同的返回编码表示不同的状态，在此给用户友好的返回信息,
                            // The same seven-code mapping as the refund switch, with unlisted
                            // codes giving 4.
                            var status = content_dic["result_code"].ToString();
                            switch (status)
                            {
                                case "0":
                                case "25":
                                    result.State = 2;
                                    break;
                                case "50002":
                                case "26":
                                    result.State = 1;
                                    break;
                                case "60039":
                                case "5004":
                                case "27":
                                    result.State = 0;
                                    break;
                                default:
                                    result.State = 4;
                                    break;
                            }
                            #endregion


                            return result;
                        }
                    }
                    else
                    {
                        return new Alipay.Trade.W82QueryResult
                        {
                            State = -1,
                            Desc = "返回信息：" + sHtmlText
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is reported to DoMainTest and logged as a refund-query exception
                // before State -1 is returned.
                Config.DoMainTest(false);
                GlobalHelper._Global.WriterErrorLogToDataBase("_leshua支付报错信息", "撤销查询异常信息" + ex.ToString().Trim());
                return new Alipay.Trade.W82QueryResult
                {
                    State = -1,
                    Desc = ex.Message
                };
            }
        }


        /// <summary>
        /// Queries the refund made by RefundOrder(sheetNo, amount), rebuilding the same merchant
        /// key and the "t"-prefixed refund number from the sheet number alone.
        /// </summary>
        public static Alipay.Trade.W82QueryResult QueryRefundOrder(string sheetNo)
        {
            try
            {
                string cashierNo = "";

                // Key derivation: "5021AB777" gives "AB", "AB777" gives "AB", and a sheet number
                // of two characters or fewer gives "". A null sheetNo throws and ends as State -1.
                if (sheetNo.Length > 2)
                {
                    if (sheetNo.Length > 6 && sheetNo.Substring(0, 4) == "5021")
                    {
                        cashierNo = sheetNo.Substring(4, 2);
                    }
                    else
                    {
                        cashierNo = sheetNo.Substring(0, 2);
                    }
                }

                Dictionary<string, string> sParaTemp = new Dictionary<string, string>();
                sParaTemp.Add(GlobalHelper._Global._MiddleWareArgs.BankArgs.JkType, GlobalHelper._Global._MiddleWareArgs.BankArgs.Refund_Query);
                sParaTemp.Add("merchant_no", Config.GetMchID(cashierNo));
                sParaTemp.Add("trade_no", sheetNo);
                // "t" plus the sheet number matches the refund number RefundOrder(sheetNo, amount)
                // sends, so the two calls refer to the same refund.
                sParaTemp.Add("refund_no", "t" + sheetNo);
                sParaTemp.Add("nonce_str", Guid.NewGuid().ToString().Replace("-", ""));
                string Sign = "";
                foreach (string key in sParaTemp.Keys.OrderBy(v => v))
                {
                    if (!string.IsNullOrEmpty(Sign))
                    {
                        Sign += "&";
                    }
                    Sign += key + "=" + sParaTemp[key];
                }
                // The request is signed with sorted pairs, the secret and an uppercase MD5.
                Sign += "&sign=" + MD5Helper.GetMD5HashFromByte(Encoding.UTF8.GetBytes(Sign + "&key=" + GlobalHandler.GetPayConfig().leshua_key)).ToUpper();

                #region 模拟提交
                string sHtmlText = "";
                HttpHelper.PostWebRequest("https://" + Config.NetWork + "/EsafeInterface/interface_utf8/middle_wap_pay.aspx", Sign, Encoding.GetEncoding(Config.Charset), ref sHtmlText, GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                // Success is reported only if the post returns normally.
                Config.DoMainTest(true);

                #endregion

                // An empty reply gives State -1.
                if (string.IsNullOrEmpty(sHtmlText))
                {
                    return new Alipay.Trade.W82QueryResult
                    {
                        State = -1,
                        Desc = "亲，服务器返回为空了，请重新支付"
                    };
                }

                sHtmlText = HttpUtility.UrlDecode(sHtmlText, Encoding.GetEncoding(Config.Charset));
                // The reply is logged under the sheet number with a refund-query suffix.
                GlobalHelper._Global.WriterPayLogToDataBase(sheetNo + "_leshua_微Link撤销查询返回", sHtmlText);

                SortedDictionary<string, object> content_dic = JsonTools.FromXml(sHtmlText);

                Sign = "";

                // The verification string is rebuilt from the reply fields, leaving out code,
                // sign_type and status.
                foreach (string key in content_dic.Keys.OrderBy(v => v))
                {
                    if (key == "code" || key == "sign_type" || key == "status")
                    {
                        continue;
                    }
                    if (!string.IsNullOrEmpty(Sign))
                    {
                        Sign += "&";
                    }
                    Sign += key + "=" +
                    content_dic[key];
                }

                // A missing code gives State -1.
                if (!content_dic.ContainsKey("code"))
                {
                    return new Alipay.Trade.W82QueryResult { State = -1, Desc = JsonTools.JavaObjectToJson(content_dic) };

                }

                // code must match the recomputed uppercase MD5, or the result is State -1.
                if (content_dic["code"].ToString() != MD5Helper.GetMD5HashFromByte(Encoding.UTF8.GetBytes(Sign + "&key=" + GlobalHandler.GetPayConfig().leshua_key)).ToUpper())
                {
                    return new Alipay.Trade.W82QueryResult
                    {
                        State = -1,
                        Desc = "验证返回数据安全性失败！"
                    };
                }
                else
                {
                    //处理从微信/支付宝返回的数据
                    if (content_dic.ContainsKey("status"))
                    {
                        // A non-"0" status gives State 0.
                        if (content_dic["status"].ToString() != "0")
                        {
                            return new Alipay.Trade.W82QueryResult
                            {
                                State = 0,
                                Code = content_dic["status"].ToString(),
                                Desc = content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : JsonTools.JavaObjectToJson(content_dic)
                            };
                        }
                        else if (content_dic.ContainsKey("error_code") && content_dic["error_code"].ToString() != "0")
                        {
                            // A non-"0" error_code gives State 0.
                            return new Alipay.Trade.W82QueryResult
                            {
                                State = 0,
                                Code = content_dic["error_code"].ToString(),
                                Desc = (content_dic.ContainsKey("err_code_des") ? content_dic["err_code_des"].ToString() : "") + (content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : "") + JsonTools.JavaObjectToJson(content_dic)
                            };
                        }
                        else
                        {


                            // openid, when present, goes into BuyerLogonID. error_code is read
                            // without a key check.
                            var result = new Alipay.Trade.W82QueryResult
                            {
                                TradeNO = content_dic.ContainsKey("transaction_id") ? content_dic["transaction_id"].ToString() : "",
                                Code = content_dic.ContainsKey("result_code") ? content_dic["result_code"].ToString() : "",
                                Desc = content_dic["error_code"].ToString() + (content_dic.ContainsKey("message_detail") ? content_dic["message_detail"].ToString() : "") + (content_dic.ContainsKey("err_code_des") ? content_dic["err_code_des"].ToString() : "") + (content_dic.ContainsKey("message") ? content_dic["message"].ToString() : ""),
                                BuyerLogonID = content_dic.ContainsKey("openid") ? content_dic["openid"].ToString() : ""
                            };
                            #region 不同的返回编码表示不同的状态，在此给用户友好的返回信息,
                            // "0" and "25" give 2, "50002" and "26" give 1, "60039", "5004" and
                            // "27" give 0, and anything else gives 4.
                            var status = content_dic["result_code"].ToString();
                            switch (status)
                            {
                                case "0":
                                case "25":
                                    result.State = 2;
                                    break;
                                case "50002":
                                case "26":
                                    result.State = 1;
                                    break;
                                case "60039":
                                case "5004":
                                case "27":
                                    result.State = 0;
                                    break;
                                default:
                                    result.State = 4;

                                    break;
                            }
                            #endregion
                            return result;
                        }
                    }
                    else
                    {
                        return new Alipay.Trade.W82QueryResult
                        {
                            State = -1,
                            Desc = "返回信息：" + sHtmlText
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is reported to DoMainTest, logged, and returned as State -1.
                Config.DoMainTest(false);
                GlobalHelper._Global.WriterErrorLogToDataBase("_leshua支付报错信息", "撤销查询异常信息" + ex.ToString().Trim());
                return new Alipay.Trade.W82QueryResult
                {
                    State = -1,
                    Desc = ex.Message
                };
            }
        }



        #endregion

        #region 类


        /// <summary>
        /// Shape of one entry in itemString as parsed by JsonTools.JavaJsonToObject. Every field is
        /// a string, so numbers are converted only when a barcode group needs them.
        /// </summary>
        class item
        {
            public string goods_id { get; set; }
            public string goods_name { get; set; }
            /// <summary>
            /// Quantity is read as a string and parsed with double.Parse before rounding, so a
            /// non-numeric value throws.
            /// </summary>
            public string quantity { get; set; }
            /// <summary>
            /// Price is a decimal string in currency units. The first barcode group passes it on
            /// unchanged, and the second converts it to cents.
            /// </summary>
            public string price { get; set; }
        }
        /// <summary>
        /// Serialized item shape for the second barcode group, with integer price and quantity in
        /// place of the strings in item.
        /// </summary>
        class new_item
        {
            public string goods_id { get; set; }
            public string goods_name { get; set; }
            /// <summary>
            /// Quantity is the rounded whole count: "1.5" rounds half-to-even to 2.
            /// </summary>
            public int quantity { get; set; }
            /// <summary>
            /// Price is in integer cents: "3.20" becomes 320.
            /// </summary>
            public int price { get; set; }
        }
        #endregion
    }
}
