using System;
using System.Collections.Generic;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Service.BLL.lib;
using Tiger.Alipay.Trade;

namespace Tiger.MiddleWare.Service.BLL.business
{
    public class NativePay
    {
        /**
        *获取预支付路径
        */
        public string GetPrePayUrl(string productId)
        {
            WxPayData data = new WxPayData();
            data.SetValue("appid", WxPayConfig.APPID);//公众帐号id
            data.SetValue("mch_id", WxPayConfig.MCHID);//商户号
            data.SetValue("nonce_str", WxPayApi.GenerateNonceStr());//随机字符串
            data.SetValue("time_stamp", WxPayApi.GenerateTimeStamp());//时间戳
            data.SetValue("product_id", productId);//商品ID
            // Set after the other fields so the signature is made from them; any field added after
            // this line would not be covered by it.
            data.SetValue("sign", data.MakeSign());//签名
            // GetValues yields a SortedDictionary, so the parameters come out in key order. Values
            // are concatenated as they are, without URL encoding.
            string str = ToUrlParams(data.GetValues());//转换为URL串
            string url = "weixin://wxpay/bizpayurl?" + str;
            return url;
        }

        /**
        * 生成直接支付url，支付url有效期为2小时,模式二
        */

        #region NEW ADD
        public static Tiger.Alipay.Trade.W82PartialOrderResult Run(string branchNo, string terminalID, string sheetNO,
          string body, int total_fee, string itemInfo)
        {
            // Created before the try so the catch block can still fill in and return it. State
            // values used below are -1 when return_code is FAIL, 1 for success, 2 for one specific
            // err_code and 0 for every other failure.
            W82PartialOrderResult w82partialOrderResult = new W82PartialOrderResult();
            try
            {
                WxPayData data = new WxPayData();
                data.SetValue("body", body);//商品描述
                data.SetValue("out_trade_no", sheetNO);//商户订单号
                data.SetValue("fee_type", "CNY");//货币类型
                data.SetValue("total_fee", total_fee);//总金额
                // The tag is the two IDs joined with no separator. For example, branch "01" and
                // terminal "T3" give "01T3".
                data.SetValue("goods_tag", branchNo + terminalID);//商品标记
                data.SetValue("trade_type", "NATIVE");//交易类型
                // Item details are sent only when uploading is enabled in config and itemInfo is
                // non-empty; otherwise the detail field is left out.
                if (!WxPayConfig.NoUploadItem && !string.IsNullOrEmpty(itemInfo))
                    data.SetValue("detail", itemInfo);  //商品详情
                data.SetValue("product_id", "PRODUCT_ID");//商品ID

                WxPayData result = WxPayApi.UnifiedOrder(branchNo, data, 30);//调用统一下单接口,超时间单设为30s
                // This is the communication-level failure path. The whole response is logged, and
                // the string returned by the logger becomes Desc.
                if (!result.IsSet("return_code") || result.GetValue("return_code").ToString() == "FAIL")
                {
                    w82partialOrderResult.State = -1;
                    w82partialOrderResult.Code = result.GetValue("return_code").ToString();
                    w82partialOrderResult.Desc = GlobalHelper._Global.WriterErrorLogToDataBase(BaseCardBLL.ProcedureName_Deposit, "Wxzf.Run UnifiedOrder Error:" + result.ToPrintStr());
                    return w82partialOrderResult;
                }

                result.CheckSign();
                // Only when both return_code and result_code are SUCCESS is the order treated as
                // created and the returned code_url used as the QR content.
                if (result.GetValue("return_code").ToString() == "SUCCESS" && result.GetValue("result_code").ToString() == "SUCCESS")
                {
                    w82partialOrderResult.State = 1;
                    // This preset text is passed by ref to the barcode call on the next lines, so
                    // that call may replace it.
                    w82partialOrderResult.Desc = "微信支付出现交易问题!" + "!" + (result.GetValue("return_msg") == null ? "" : "(" + result.GetValue("return_msg").ToString());
                    w82partialOrderResult.Code = result.GetValue("return_code").ToString();
                    w82partialOrderResult.Qrcode = result.GetValue("code_url").ToString();

                    // Desc and PictureStream are passed by ref, which C# allows only for fields,
                    // not properties. If image generation fails, State drops to 0 but Qrcode keeps
                    // the URL.
                    if (!Tiger.Global.BarCodeHelper.Create2BarCode(w82partialOrderResult.Qrcode, ref w82partialOrderResult.Desc, ref w82partialOrderResult.PictureStream))
                    {
                        w82partialOrderResult.State = 0;
                    }
                    return w82partialOrderResult;
                }

                // A business failure with no err_code yields State 0, with err_code_des appended
                // to the message when present.
                if (result.GetValue("err_code") == null)
                {
                    w82partialOrderResult.State = 0;
                    w82partialOrderResult.Desc = "微信支付出现交易失败问题!" + (result.GetValue("err_code_des") == null ? "" : result.GetValue("err_code_des").ToString());
                    return w82partialOrderResult;
                }

                string err_code = result.GetValue("err_code").ToString();
                // Each listed code sets State 0 and a fixed description, except ERR_CODE_11, which
                // sets State 2. Code stays unset for every listed case and is filled only in the
                // default branch.
                switch (err_code)
                {
                    case "ERR_CODE_01":
                        w82partialOrderResult.State = 0;
                        w82partialOrderResult.Desc = "ERR_DESC_01";
                        break;
                    case "ERR_CODE_02":
                        w82partialOrderResult.State = 0;
                        w82partialOrderResult.Desc = "ERR_DESC_02";
                        break;
                    case "ERR_CODE_03":
                        w82partialOrderResult.State = 0;
                        w82partialOrderResult.Desc = "ERR_DESC_03";
                        break;
                    case "ERR_CODE_04":
                        w82partialOrderResult.State = 0;
                        w82partialOrderResult.Desc = "ERR_DESC_04";
                        break;
                    case "ERR_CODE_05":
                        w82partialOrderResult.State = 0;
                        w82partialOrderResult.Desc = "ERR_DESC_05";
                        break;
                    case "ERR_CODE_06":
                        w82partialOrderResult.State = 0;
                        w82partialOrderResult.Desc = "ERR_DESC_06";
                        break;
                    case "ERR_CODE_07":
                        w82partialOrderResult.State = 0;
                        w82partialOrderResult.Desc = "ERR_DESC_07";
                        break;
                    case "ERR_CODE_08":
                        w82partialOrderResult.State = 0;
                        w82partialOrderResult.Desc = "ERR_DESC_08";
                        break;
                    case "ERR_CODE_09":
                        w82partialOrderResult.State = 0;
                        w82partialOrderResult.Desc = "ERR_DESC_09";
                        break;
                    case "ERR_CODE_10":
                        w82partialOrderResult.State = 0;
                        w82partialOrderResult.Desc = "ERR_DESC_10";
                        break;
                    case "ERR_CODE_11":
                        w82partialOrderResult.State = 2;
                        w82partialOrderResult.Desc = "ERR_DESC_11";
                        break;
                    case "ERR_CODE_12":
                        w82partialOrderResult.State = 0;
                        w82partialOrderResult.Desc = "ERR_DESC_12";
                        break;
                    case "ERR_CODE_13":
                        w82partialOrderResult.State = 0;
                        w82partialOrderResult.Desc = "ERR_DESC_13";
                        break;
                    case "ERR_CODE_14":
                        w82partialOrderResult.State = 0;
                        w82partialOrderResult.Desc = "ERR_DESC_14";
                        break;
                    case "ERR_CODE_15":
                        w82partialOrderResult.State = 0;
                        w82partialOrderResult.Desc = "ERR_DESC_15";
                        break;
                    case "ERR_CODE_16":
                        w82partialOrderResult.State = 0;
                        w82partialOrderResult.Desc = "ERR_DESC_16";
                        break;
                    case "ERR_CODE_17":
                        w82partialOrderResult.State = 0;
                        w82partialOrderResult.Desc = "ERR_DESC_17";
                        break;
                    case "ERR_CODE_18":
                        w82partialOrderResult.State = 0;
                        w82partialOrderResult.Desc = "ERR_DESC_18";
                        break;
                    case "ERR_CODE_19":
                        w82partialOrderResult.State = 0;
                        w82partialOrderResult.Desc = "ERR_DESC_19";
                        break;
                    case "ERR_CODE_20":
                        w82partialOrderResult.State = 0;
                        w82partialOrderResult.Desc = "ERR_DESC_20";
                        break;
                    case "ERR_CODE_21":
                        w82partialOrderResult.State = 0;
                        w82partialOrderResult.Desc = "ERR_DESC_21";
                        break;
                    case "ERR_CODE_22":
                        w82partialOrderResult.State = 0;
                        w82partialOrderResult.Desc = "ERR_DESC_22";
                        break;
                    case "ERR_CODE_23":
                        w82partialOrderResult.State = 0;
                        w82partialOrderResult.Desc = "ERR_DESC_23";
                        break;
                    default:
                        w82partialOrderResult.State = 0;
                        w82partialOrderResult.Code = result.GetValue("err_code").ToString();
                        // Codes not listed above are logged together with the full response, so
                        // unexpected replies can be traced from the error log.
                        w82partialOrderResult.Desc = GlobalHelper._Global.WriterErrorLogToDataBase(BaseCardBLL.ProcedureName_Deposit, "Wxzf.Run ErrCode Error:" + result.ToPrintStr());
                        break;
                }
                return w82partialOrderResult;
            }
            catch (Exception ex)
            {
                // Any exception thrown in the try block, from building the request through image
                // generation, ends here with State 0 and its message logged.
                w82partialOrderResult.Desc = GlobalHelper._Global.WriterErrorLogToDataBase(BaseCardBLL.ProcedureName_Deposit, "Wxzf.Run O2O Error TSM-MSG:" + ex.Message);
                w82partialOrderResult.State = 0;
                return w82partialOrderResult;
            }
        }
        #endregion

        /*
         * 转换Dictionary成URL参数串
         */
        private string ToUrlParams(SortedDictionary<string, object> map)
        {
            // Each pair is written as key=value followed by '&', and the trailing '&' is trimmed
            // at the end. For example, {a:1, b:2} becomes "a=1&b=2&" and then "a=1&b=2". An empty
            // map gives an empty string.
            String buff = "";
            foreach (KeyValuePair<string, object> pair in map)
            {
                buff += pair.Key + "=" + pair.Value + "&";
            }
            // Trim removes every '&' at either end, so a value ending in '&' in the last pair
            // loses it as well.
            buff = buff.Trim('&');
            return buff;
        }
    }
}
