/*
 * Handles a payment-result callback posted to an ASP.NET page. It reads the notification, checks
 * that it carries a transaction_id, and confirms that order with an order query. It then writes an
 * XML reply with return_code SUCCESS or FAIL and ends the response. The page and the parsed
 * notification come from the base Notify class.
 */
using System;
using System.Web.UI;
using System.Drawing.Imaging;
using System.Web;
using Tiger.MiddleWare.Service.BLL.lib;
namespace Tiger.MiddleWare.Service.BLL.business
{
    /// <summary>
    /// 支付结果通用通知回调处理类
    /// 负责接收微信支付后台发送的支付结果并对订单有效性进行验证，将验证结果反馈给微信支付后台
    /// </summary>
    public class ResultNotify : Notify
    {
        public ResultNotify(Page page)
            : base(page)
        {
        }

        public override void ProcessNotify()
        {
            // The parsed callback data comes from the base class and is read only for
            // transaction_id.
            WxPayData notifyData = GetNotifyData();

            //检查支付结果中transaction_id是否存在
            if (!notifyData.IsSet("transaction_id"))
            {
                //若transaction_id不存在，则立即返回结果给微信支付后台
                WxPayData res = new WxPayData();
                res.SetValue("return_code", "FAIL");
                res.SetValue("return_msg", "支付结果中微信订单号不存在");
                page.Response.Write(res.ToXml());
                // Response.End stops the request here, so the order lookup below runs only when
                // transaction_id is present.
                page.Response.End();
            }

            String transaction_id = notifyData.GetValue("transaction_id").ToString();

            //查询订单，判断订单真实性
            if (QueryOrder("", transaction_id) == true)
            {
                //若订单查询匹配，则立即返回结果给微信支付后台
                WxPayData res = new WxPayData();
                // The reply confirms receipt only after the order query matches. Every outcome
                // writes exactly one XML reply.
                res.SetValue("return_code", "SUCCESS");
                res.SetValue("return_msg", "OK");
                page.Response.Write(res.ToXml());
                page.Response.End();
            }
            else
            {
                //若订单查询失败，则立即返回结果给微信支付后台
                WxPayData res = new WxPayData();
                res.SetValue("return_code", "FAIL");
                res.SetValue("return_msg", "订单查询失败");
                page.Response.Write(res.ToXml());
                page.Response.End();
            }
        }

        //查询订单
        private Boolean QueryOrder(String branchCode, String transaction_id)
        {
            WxPayData req = new WxPayData();
            req.SetValue("transaction_id", transaction_id);
            // The order is looked up by transaction_id alone. The branch code is the empty string
            // passed in by ProcessNotify.
            WxPayData res = lib.WxPayApi.OrderQuery(branchCode, req, 6, false);
            // The order counts as genuine only when both the communication and the business result
            // report SUCCESS.
            if (res.GetValue("return_code").ToString() == "SUCCESS" &&
                res.GetValue("result_code").ToString() == "SUCCESS")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
