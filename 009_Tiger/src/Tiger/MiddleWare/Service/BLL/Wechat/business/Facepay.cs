/*
 * Performs a WeChat face-recognition payment for one sale and fetches the authinfo a face-pay
 * device needs to start. Run builds a WxPayData request from the sale and the branch's merchant
 * settings, sends it through WxPayApi.Facepay and turns the reply into a W82OrderResult. Its State
 * is -1 for a failed request, 1 for success, 2 while the user is still paying, 4 when the outcome
 * is uncertain and 0 for a definite refusal. GetIP supplies the client IP and caches it in a
 * static field shared by all calls.
 */
namespace Tiger.MiddleWare.Service.BLL.Wechat.business
{
    using System;
    using Tiger;
    using Tiger.MiddleWare.Service.BLL;
    using Tiger.MiddleWare.Service.BLL.lib;
    using Tiger.MiddleWare.Business;
    using GlobalHelper = Tiger.MiddleWare.Service.GlobalHelper;
    using Tiger.Alipay.Trade;
    using System.Net;

public partial class FacePay
{
    private static string IP;

    private static string GetIP()
    {
        try
        {
            if (string.IsNullOrEmpty(IP))
            {
                IPAddress[] iPAddress = Dns.GetHostAddresses(Dns.GetHostName());
                // The loop does not stop at the first match, so with several IPv4 addresses the
                // last one listed is kept.
                for (int i = 0; i < iPAddress.Length; i++)
                {
                    IPAddress ip = iPAddress[i];
                    if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        IP = ip.ToString();
                    }
                }
            }

            if (string.IsNullOrEmpty(IP))
            {
                IP = "127.0.0.1";
            }
        }
        catch (Exception)
        {
            IP = "127.0.0.1";
        }

        return IP;
    }

    public static W82OrderResult Run(string branchNo, string terminalID, string sheetNO, string body, int total_fee, string face_code, string openid, string itemInfo)
    {

        W82OrderResult result = new W82OrderResult();
        try
        {
            WxPayData data = new WxPayData();
            data.SetValue("auth_code", face_code);
            // When the branch's merchant config has no app_id the buyer id goes in openid;
            // otherwise it goes in sub_openid.
            if (string.IsNullOrEmpty(WxPayConfig.GetWechatMch(branchNo).app_id))
            {
                data.SetValue("openid", openid);
            }
            else
            {
                data.SetValue("sub_openid", openid);
            }
            data.SetValue("body", body);

            // Item details are sent only when present and the NoUploadItem switch is off.
            if (!string.IsNullOrEmpty(itemInfo) && !WxPayConfig.NoUploadItem)
            {
                data.SetValue("detail", itemInfo);
            }
            data.SetValue("goods_detail", "[{}");
            // The device id is the branch number followed by the terminal id, e.g. branch "01" and
            // terminal "003" give "01003".
            data.SetValue("device_info", branchNo + terminalID);
            data.SetValue("total_fee", total_fee);
            // The sheet number doubles as the merchant order number.
            data.SetValue("out_trade_no", sheetNO);
            data.SetValue("spbill_create_ip", GetIP());

            WxPayData result_data = WxPayApi.Facepay(branchNo, data, 30);

            // A missing or FAIL return_code means the call itself failed, so the reply is written
            // to the error log and the text that call returns becomes Desc.
            if (!result_data.IsSet("return_code") || result_data.GetValue("return_code").ToString() == "FAIL")
            {
                result.State = -1;
                result.Code = result_data.GetValue("return_code").ToString();
                result.Desc = GlobalHelper._Global.WriterErrorLogToDataBase("PAY_ERROR", result_data.ToPrintStr());
            }
            else
            {
                // Runs before any business field is read. If it throws, the catch below returns
                // State -1.
                result_data.CheckSign();

                if (result_data.GetValue("return_code").ToString() == "SUCCESS" && result_data.GetValue("result_code").ToString() == "SUCCESS")//成功  
                {
                    result.State = 1;
                    result.Code = result_data.GetValue("return_code").ToString();
                    result.TradeNO = result_data.GetValue("transaction_id").ToString();
                    result.BuyerLogonID = result_data.GetValue("openid") == null ? "" : result_data.GetValue("openid").ToString();

                    // The amounts arrive in fen as strings. Missing or unparsable values count as
                    // 0.
                    decimal d1 = 0;
                    if (result_data.GetValue("total_fee") != null)
                    {
                        if (decimal.TryParse(result_data.GetValue("total_fee").ToString(), out d1))
                        {
                        }
                        else
                        {
                            d1 = 0;
                        }
                    }

                    decimal d2 = 0;
                    if (result_data.GetValue("cash_coupon_fee") != null)
                    {
                        if (decimal.TryParse(result_data.GetValue("cash_coupon_fee").ToString(), out d2))
                        {
                        }
                        else
                        {
                            d2 = 0;
                        }
                    }

                    // Amounts are divided by 100. For example, total_fee "1050" and
                    // cash_coupon_fee "200" give "Buyer_ID=10.5&Coupon_fee=2&Promotion_detail=[]".
                    result.ExtendParams = string.Format("{0}{1}{2}{3}{4}", "Buyer_ID=", (float)d1 / 100, "&Coupon_fee=", (float)d2 / 100, "&Promotion_detail=[]");
                }
                else if (result_data.GetValue("err_code") != null)
                {
                    string status = result_data.GetValue("err_code").ToString();

                    // SYSTEMERROR and unknown codes give State 4, so the outcome still has to be
                    // settled. USERPAYING gives 2, and the listed final refusals give 0.
                    switch (status)
                    {
                        case "SYSTEMERROR"://系统异常，通知收银员做后续处理
                            result.State = 4;
                            result.Desc = "支付处理中...";
                            break;

                        case "USERPAYING":
                            result.State = 2;
                            result.Desc = "等待用户操作";
                            break;

                        case "ORDERPAID":
                            result.State = 0;
                            result.Desc = "该订单已被支付过";
                            break;

                        case "NOTSUPAY":
                            result.State = 0;
                            result.Desc = "订单支付方式不支持";
                            break;

                        case "ORDER_CLOSED":
                            result.State = 0;
                            result.Desc = "订单已关闭";
                            break;

                        case "BIZERR":
                            result.State = 0;
                            result.Desc = "业务错误导致查询支付结果：";
                            break;

                        default:
                            result.State = 4;
                            result.Code = result_data.GetValue("err_code").ToString();
                            // Unknown error codes are logged with the full reply, and the logging
                            // call's return value becomes Desc.
                            result.Desc = GlobalHelper._Global.WriterErrorLogToDataBase("PAY_ERROR", result_data.ToPrintStr());
                            break;
                    }

                    // The gateway's error description is appended after every branch of the
                    // switch, including the logged default.
                    result.Desc = result.Desc + result_data.GetValue("err_code_des");
                }
                else
                {
                    // Reached when the reply is not a full success and carries no err_code.
                    string status = result_data.GetValue("return_code").ToString();

                    if (status == "FAIL")
                    {
                        result.State = 0;
                        result.Desc = result_data.GetValue("return_msg").ToString();
                    }
                    else
                    {
                        result.State = 4;
                        result.Desc = "charge error:" + (result_data.GetValue("return_msg") ?? "");
                    }
                }
            }

            // Every path prefixes TradeNO with NO_ORDER. With no transaction id, TradeNO is
            // NO_ORDER alone.
            if (string.IsNullOrEmpty(result.TradeNO))
            {
                result.TradeNO = NO_ORDER;
            }
            else
            {
                result.TradeNO = NO_ORDER + result.TradeNO;
            }
        }
        catch (Exception ex)
        {
            // Any exception, including one from the request or from signature checking, is logged
            // and reported as State -1.
            result.Desc = GlobalHelper._Global.WriterErrorLogToDataBase("PAY_ERROR", "请求出错" + ex.Message);
            result.State = -1;

            if (string.IsNullOrEmpty(result.TradeNO))
            {
                result.TradeNO = NO_ORDER;
            }
            else
            {
                result.TradeNO = NO_ORDER + result.TradeNO;
            }
        }

        return result;
    }

    public FacePay()
    {
    }

    /// <summary>
    /// Requests face-pay authinfo for a store and device. It returns an anonymous object whose flag
    /// tells callers which other fields exist.
    /// </summary>
    public static object get_wxpayface_authinfo(string store_id, string store_name, string device_id, string rawdata)
    {
        object result;
        try
        {
            WxPayData wxPayData = new WxPayData();
            wxPayData.SetValue("store_id", store_id);   
            wxPayData.SetValue("store_name", store_name);
            wxPayData.SetValue("device_id", device_id);
            wxPayData.SetValue("rawdata", rawdata);

            // store_id also serves as the key for choosing the merchant configuration.
            WxPayData res = Tiger.MiddleWare.Service.BLL.lib.WxPayApi.get_wxpayface_authinfo(store_id, wxPayData, 30);

            if (res.GetValue("return_code").ToString() == "SUCCESS" && res.IsSet("authinfo"))
            {              
                // subdev_id uses face_mch_id when configured and falls back to mch_id. app_id
                // comes from the same store's merchant config.
                return new { flag = true, authinfo = res.GetValue("authinfo").ToString(), app_id = WxPayConfig.GetWechatMch(store_id).app_id, subdev_id = (!string.IsNullOrEmpty(WxPayConfig.GetWechatMch(store_id).face_mch_id) ? WxPayConfig.GetWechatMch(store_id).face_mch_id : WxPayConfig.GetWechatMch(store_id).mch_id) };
            }
            else
            {
                // On failure, msg carries the printed reply so callers can see the gateway's
                // fields.
                result = new { flag = false, msg = res.ToPrintStr() };
            }
        }
        catch (Exception ex2)
        {
            result = new { flag = false, msg = ex2.ToString() };
        }
        return result;
    }
}

}
