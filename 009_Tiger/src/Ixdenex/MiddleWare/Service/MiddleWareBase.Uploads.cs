/*
 * Part of the abstract middleware service base that exposes order sync, data upload, HMAC signing,
 * version lookup, an HTTP payment relay, unattended-store (no-cashier) operations and barcode
 * payment. Most methods pass their arguments straight to a static helper and return its result.
 * NaHuaSuanSyncOrder first checks three global licence and upgrade gates before calling its
 * helper. NoCashierStoreGetItemOrPay chains a helper lookup, an optional WeChat or Alipay
 * partial-order submission and background logging. TigerPaySubmitOrderAndPay validates its inputs,
 * then routes the payment to one of four channel helpers chosen by a configuration value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Runtime.Serialization.Json;
using System.Reflection;

using System.Threading;


using Newtonsoft.Json.Linq;
using LitJson;

using Tiger.Global;
using Tiger.Utility;
using Tiger.MiddleWare.Service.BLL;
using Tiger.MiddleWare.Models;
using Tiger.Alipay.Trade;


namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 中台基础类
    /// </summary>
    public abstract partial class MiddleWareBase : IMiddleWare
    {
        /// <summary>
        /// 同步囤货订单
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <param name="vipMobile"></param>
        /// <param name="createTime"></param>
        /// <param name="payTime"></param>
        /// <param name="otherAmount"></param>
        /// <param name="nahuasuanAmount"></param>
        /// <param name="totalAmount"></param>
        /// <param name="payAmount"></param>
        /// <param name="itemString"></param>
        /// <returns></returns>
        public virtual W82OrderResult NaHuaSuanSyncOrder(string sheetNo, string vipMobile, string createTime, string payTime, decimal otherAmount,
            decimal nahuasuanAmount, decimal totalAmount, decimal payAmount, string itemString)
        {
            var result = new W82OrderResult();
            // The gates are checked in this order and the first one that matches returns State 99
            // with its own message, so the helper is reached only when no upgrade is pending, the
            // registration still grants rights, and rights have not been stopped.
            if (GlobalHelper.MustUpGrade)
            {
                result = new W82OrderResult();
                result.State = 99;
                result.Desc = "中台服务器有新版本可用，本次交易需要更新中台服务才能完成！";
                return result;
            }
            else if (!CheckRegister.UserRights.HasRights())
            {
                result = new W82OrderResult();
                result.State = 99;
                result.Desc = @"试用期已经到期，请开始购买产品正式使用中台。详情请打开中台升级登记页面查看或拨打电话(010-55550100)咨询。";
                return result;
            }
            else if (GlobalHelper.StopRights)
            {
                result = new W82OrderResult(); result.State = 99;
                result.Desc = @"您的权限已到期，请咨询管理员进行中台升级登记。否则不授权中台服务的所有功能。详情请拨打公司电话(010-55550100)或是内部人员，联系信息技术督导";
                return result;
            }
            // Any exception thrown by the helper becomes State -1 with the full exception text in
            // Desc, so callers always get a result object instead of a service fault.
            try
            {
                result = BLL.NaHuaSuan.NaHuaSuanPayHelper.NaHuaSuanSyncOrder( sheetNo, vipMobile, createTime, payTime, otherAmount, nahuasuanAmount, totalAmount, payAmount, itemString);                
            }
            catch (Exception ex)
            {
                result = new W82OrderResult();
                result.State = -1;
                result.Desc = ex.ToString();
                return result;
            }
            return result;
        }

        #region 上载类接口

        /// <summary>
        /// 上载类到中台
        /// </summary>
        /// <param name="request"></param>
        /// <returns>返回null为成功，如果返回不为null，返回就是错误信息</returns>
        public virtual DCResult UploadClasses(ClassRequest request)
        {
            // Unlike NaHuaSuanSyncOrder, none of the upload methods apply the upgrade or licence
            // gates or catch exceptions; the helper's result or exception reaches the caller
            // unchanged.
            return JMDUploadDataHelper.UploadClasses(request);
        }

        /// <summary>
        /// 上传供应商到中台
        /// </summary>
        /// <param name="request"></param>
        /// <returns>返回null为成功，如果返回不为null，返回就是错误信息</returns>
        public virtual DCResult UploadSuppliers(SupplierRequest request)
        {
            return JMDUploadDataHelper.UploadSuppliers(request);
        }

        /// <summary>
        /// 上载商品到中台
        /// </summary>
        /// <param name="request"></param>
        /// <returns>返回null为成功，如果返回不为null，返回就是错误信息</returns>
        public virtual DCResult UploadItems(ItemRequest request)
        {
            return JMDUploadDataHelper.UploadItems(request);
        }

        /// <summary>
        /// 上载已审核的流水到中台
        /// </summary>
        /// <param name="request"></param>
        /// <returns>返回null为成功，如果返回不为null，返回就是错误信息</returns>
        public virtual DCResult UploadJxcflows(JxcflowRequest request)
        {
            return JMDUploadDataHelper.UploadJxcflows(request);
        }

        /// <summary>
        /// 上载未审核的流水到中台
        /// </summary>
        /// <param name="request"></param>
        /// <returns>返回null为成功，如果返回不为null，返回就是错误信息</returns>
        public virtual DCResult UploadUnapprovedJxcflows(JxcflowUnapproveRequest request)
        {
            return JMDUploadDataHelper.UploadUnapprovedJxcflows(request);
        }

        /// <summary>
        /// 上载库存到中台
        /// </summary>
        /// <param name="request"></param>
        /// <returns>返回null为成功，如果返回不为null，返回就是错误信息</returns>
        public virtual DCResult UploadStock(StockRequest request)
        {
            return JMDUploadDataHelper.UploadStock(request);
        }
        #endregion

        /// <summary>
        /// HMACMD5加密串
        /// </summary>
        /// <param name="key"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public virtual W82NewRetMsg GetHMACMD5(string key, string content)
        {
            W82NewRetMsg retMsg = new W82NewRetMsg();
            try
            {
                // HmacSign takes the content first and the key second, the reverse of this
                // method's parameter order. On success RetValue holds the signature; on an
                // exception State is false and Message carries the exception text.
                var value = BLL.UMPay.NormalSignUtil.HmacSign(content, key);
                retMsg = new W82NewRetMsg();
                retMsg.State = true;
                retMsg.RetValue = value;
            }
            catch (Exception ex)
            {
                retMsg = new W82NewRetMsg();
                retMsg.State = false;
                retMsg.Message = ex.ToString();
            }
            return retMsg;
        }

        /// <summary>
        /// 获取中台版本号
        /// </summary>
        /// <returns></returns>
        public virtual string GetMiddleWareVersionNo()
        {
            Assembly referAssembly = Assembly.GetExecutingAssembly();
            object[] references = referAssembly.GetCustomAttributes(typeof(System.Reflection.AssemblyFileVersionAttribute), false);
            if (references.Length > 0)
                return (references[0] as System.Reflection.AssemblyFileVersionAttribute).Version;
            return "1.0.0.0";
        }

        /// <summary>
        /// 鹤文高照支付 服务
        /// </summary>
        /// <param name="url"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public virtual W82NewRetMsg HwgzfPay(string url, string parameters)
        {
            W82NewRetMsg retMsg;
            try
            {
                // Both url and parameters must be non-empty; each check returns State false
                // without making any request.
                if (string.IsNullOrEmpty(url))
                {
                    retMsg = new W82NewRetMsg();
                    retMsg.State = false;
                    retMsg.Message = "鹤文高照支付 服务url不能为空！";
                    return retMsg;
                }
                if (string.IsNullOrEmpty(parameters))
                {
                    retMsg = new W82NewRetMsg();
                    retMsg.State = false;
                    retMsg.Message = "鹤文高照支付 服务url不能为空！";
                    return retMsg;
                }

                string html = "";
                string jsonResult = "";
                W82NewRetMsg hwgzfRetMsg = new W82NewRetMsg();
                // The post helper's boolean becomes State, and it fills html and jsonResult
                // through ref. The TLS setting is taken from the global middleware arguments.
                hwgzfRetMsg.State = Tiger.App.Service.Utility.HttpHelper.HwjzfPostHttp(url, parameters, ref html, ref jsonResult, GlobalHelper._Global._MiddleWareArgs.HttpsTls);

                // A null or empty response body is stored as an empty string, so Message and
                // RetValue are never null here.
                hwgzfRetMsg.Message = string.IsNullOrEmpty(html) ? "" : html;
                hwgzfRetMsg.RetValue = ((string.IsNullOrEmpty(jsonResult) ? "" : jsonResult.Replace("[unreadable]", "")));

                // The result is returned whether or not the post succeeded, so callers must
                // inspect State.
                return hwgzfRetMsg;
            }
            catch (Exception ex)
            {
                retMsg = new W82NewRetMsg();
                retMsg.State = false;
                retMsg.Message = ex.ToString();
                return retMsg;
            }
        }

        /// <summary>
        /// 海鼎小票机 绑定商品 Epc做为参数
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="epc"></param>
        /// <param name="itemNo"></param>
        /// <param name="itemType">0:返回不带条码和图片的Do结果信息;1:结果信息集带条码;2:返回结果信息集带图片</param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public NoCashierStoreBindItemNoResultInfo NoCashierStoreEpcBindItemNo(string guid, string epc, string itemNo, int itemType, string[] parameters)
        {
            // Delegates to the Sub variant of the helper with no exception handling, so any helper
            // exception reaches the caller.
            return NoCashierStoreHelper.NoCashierStoreEpcBindItemSubNo(guid, epc, itemNo, itemType, parameters);
        }

        /// <summary>
        /// 海鼎小票机 获取商品信息或支付 guid 唯一标识，epcs， payType支付方式、 parameters 自定义参数
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="epcs"></param>
        /// <param name="payType"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public NoCashierStoreResultInfo NoCashierStoreGetItemOrPay(string guid, string epcs, int payType, string[] parameters)
        {
            NoCashierStoreResultInfo result;

            try
            {
                string branchNo = "";
                string posID = "";
                NoCashierStorePayFlowInfo payInfo = null;

                // The helper returns the item or pay information and, through ref, fills payInfo,
                // branchNo and posID, which the payment branches below depend on.
                result = NoCashierStoreHelper.NoCashierStoreGetItemOrPay(guid, epcs, parameters, payType, ref payInfo, ref branchNo, ref posID);
                W82PartialOrderResult payResult = new W82PartialOrderResult();
                // With payType 0 or negative, only item information is wanted, and the helper's
                // result is returned untouched without payment or logging.
                if (payType <= 0)
                {
                    return result;
                }

                // payType 1 submits through WeChat and payType 2 through Alipay. Any other
                // positive value skips both branches and goes on to the State check with the
                // freshly constructed payResult. Both branches dereference payInfo, so if the
                // helper leaves it null, a NullReferenceException is raised and handled by the
                // catch below.
                if (payType == 1)
                {
                    payResult = Wechat1SubmitPartialOrdery(payInfo.PayFlowNo, payInfo.Subject, payInfo.Amount, branchNo, posID, new string[] { payInfo.ItemInfo });
                    payInfo.PayWay = "[unreadable-1]";
                }
                else if (payType == 2)
                {
                    payResult = Alipay2SubmitPartialOrder(payInfo.PayFlowNo, payInfo.Subject, payInfo.Amount, payInfo.CashierNo, branchNo, posID, payInfo.ItemInfo);
                    payInfo.PayWay = "[unreadable-2]";
                }

                // State 1 is the only success value. Otherwise the submission's Desc becomes the
                // message, and no log is written.
                if (payResult.State != 1)
                {
                    result.State = false;
                    result.Message = payResult.Desc;
                    return result;
                }

                // On success, the trade number from payInfo and the picture stream and QR code
                // from the submission are copied into the result returned to the device.
                result.State = true;
                result.TradeNo = payInfo.TradeNo;
                result.PictureStream = payResult.PictureStream;
                result.Qrcode = payResult.Qrcode;
                // Logging runs on a separate thread so that the response is not held up by file or
                // log writes. The surrounding try/catch does not cover code inside this thread.
                new Thread(() =>
               {
                   //加入流水文件
                   string contentText = "请求海鼎小票机 获取商品信息或支付：【guid=" + guid + "】，【epc=" + epcs + "】, 【payType=" + payType + "】, 【parameters=ArrayToS(" + payInfo + ")】\r\n" +
                                      "返回海鼎小票机 获取商品信息或支付：【state=" + result.State + "】，【msg=" + result.Message + "】\r\n" +
                                      "返回海鼎小票机 获取商品信息或支付：【Msg=Base64Str(" + (result.Msg ?? "") + ")】\r\n" +
                                      "返回海鼎小票机 获取商品信息或支付：【Title=Base64Str(" + (result.Title ?? "") + ")】  【TextLst=ArrayToS(" + (result.TextLst == null ? "" : string.Join(",", (from p in result.TextLst select Base64Encrypt(p)).Distinct().ToArray())) + ")】\r\n";
                   int transId = 0; // 无人值守的付款信息不带通信编号
                   // Saved under transaction id 0 as a communication-transaction record.
                   LogHelper.Instance.SaveRelationInfo(transId, contentText, (int)LogHelper.jxcObjtype.Communication_Tran);

                   //生成通信日志
                   List<int> transIdLst = new List<int>();
                   transIdLst.Add(transId);
                   // The drawer log receives the branch and POS id filled by the helper and a
                   // one-element id list containing 0.
                   LogHelper.GenerateDrawerLog(0, branchNo, posID, LogHelper.MustUpDrawerLogRes, transIdLst, contentText);
               }).Start();
                return result;
            }
            catch (Exception ex)
            {
                // Errors are written to the global log and returned as a fresh failed result, with
                // the exception text prefixed by "错误：" in Message.
                GlobalHelper.WriteLog(GlobalHelper._Global, "海鼎小票机 获取商品信息或支付【API=NoCashierStoreGetItemOrPay】", "错误：" + ex.ToString());
                NoCashierStoreResultInfo failResult = new NoCashierStoreResultInfo();
                failResult.State = false;
                failResult.Message = "错误：" + ex.ToString();
                return failResult;
            }
        }

        /// <summary>
        /// 海鼎小票机查询支付结果 guid 唯一标识, outTradeNo 支付单号， parameters 自定义参数
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="tradeNo"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public NoCashierStorePayResultInfo NoCashierStoreGetPayState(string guid, string tradeNo, string[] parameters)
        {
            // Passes straight through to the helper's ChectPayState with no added handling.
            return NoCashierStoreHelper.ChectPayState(guid, tradeNo, parameters);
        }

        /// <summary>
        /// 海鼎小票机 退出登陆
        /// </summary>
        /// <param name="branchNo"></param>
        /// <param name="posID"></param>
        /// <param name="isLogin"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public NoCashierStoreLoginOutResultInfo NoCashierStoreLoginOut(string branchNo, string posID, bool isLogin, string[] parameters)
        {
            // Passes straight through; whether this is a login or logout is decided by isLogin in
            // the helper.
            return NoCashierStoreHelper.NoCashierStoreLoginOut(branchNo, posID, isLogin, parameters);
        }

        /// <summary>
        /// 检查商品重量
        /// </summary>
        /// <param name="itemNo">商品编码</param>
        /// <param name="weight">重量</param>
        /// <param name="parameters">自定义参数</param>
        /// <returns></returns>
        public virtual W82RetMsg CheckItemWeight(string itemNo, decimal weight, string[] parameters)
        {
            // Pass-through to the item in/out helper, with no licence gates and no exception
            // handling.
            return ItemInOutHelper.CheckItemWeight(itemNo, weight, parameters);
        }

        /// <summary>
        /// 公共接口：电子发票开具类    
        /// </summary>
        /// <param name="parameters">自定义参数(流水单号，操作员号);</param>
        /// <param name="content">流水信息</param>
        /// <returns></returns>
        public W82RetMsg CreateCertImage(string parameters, byte[] content)
{         
// Pass-through: the parameter string and the raw flow bytes go to the helper unchanged.
return CreateCertImageHelper.CreateCertImage(parameters, content);
 }

        /// <summary>
        /// 提交支付订单 Item1：状态（1成功，0失败，-1出错）；Item2结果描述
        /// </summary>
        /// <param name="sheetNo">流水编号</param>
        /// <param name="subject">交易订单</param>
        /// <param name="amount">扣款总金额</param>
        /// <param name="userBarcode">支付用户条码</param>
        /// <param name="branchNo">门店号</param>
        /// <param name="cashierNo">收银员号</param>
        /// <param name="terminalID">收银机号</param>
        /// <param name="itemString">交易商品数据</param>
        /// <param name="otherParameters">自定义参数0，1，2，……</param>
        /// <returns></returns>
        public virtual W82OrderResult TigerPaySubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string branchNo, string cashierNo, string terminalID, string itemString, string[] otherParameters)
        {
            string msg = string.Empty;
            W82OrderResult result = new W82OrderResult();
            // The sheet number is checked with the flag true and may be rewritten through ref. On
            // failure the check fills msg, which is returned with State 0.
            if (!CheckAlipayWechatSheetNo(true, sheetNo, ref sheetNo, ref msg))
            {
                result = new W82OrderResult();
                result.State = 0;
                result.Desc = msg;
                return result;
            }
            // The user barcode is checked the same way with the flag false and may also be
            // rewritten before it is used for payment.
            if (!CheckAlipayWechatSheetNo(false, userBarcode, ref userBarcode, ref msg))
            {
                result = new W82OrderResult();
                result.State = 0;
                result.Desc = msg;
                return result;
            }

            // msg is reused to hold the configured channel, read with the keys "pagesetup" and
            // "jxcmoney". For example, "channel3" routes to ThirdChannelPay. Each helper receives
            // cashierNo before branchNo, the reverse of this method's parameter order.
            msg = GlobalHelper._Global.GetParameterValue("pagesetup", "jxcmoney");
            if (msg == "jxcmoney")
            {
                return TigerPayHelper.DefaultChannelPay(sheetNo, subject, amount, userBarcode, cashierNo, branchNo, terminalID, itemString);
            }
            if (msg == "channel2")
            {
                return TigerPayHelper.SecondChannelPay(sheetNo, subject, amount, userBarcode, cashierNo, branchNo, terminalID, itemString);
            }
            if (msg == "channel3")
            {
                return TigerPayHelper.ThirdChannelPay(sheetNo, subject, amount, userBarcode, cashierNo, branchNo, terminalID, itemString);
            }
            if (msg == "channel4")
            {
                // The fourth channel calls a separate pay helper with the same order data plus a
                // trailing argument of 1.
                return Tiger.MiddleWare.Service.BLL.LeShua.SubmitOrderAndPayHelper.Pay(sheetNo, subject, amount, userBarcode, cashierNo, branchNo, terminalID, itemString, 1);
            }

            // Any other configured value, including an empty one, falls through to State -1
            // without attempting payment.
            result = new W82OrderResult();
            result.State = -1;
            result.Desc = "请求乐刷支付出错1";
            return result;
        }
        /// <summary>
        /// 日志中的文本按 UTF-8 转 Base64
        /// </summary>
        private static string Base64Encrypt(string text)
        {
            // A null input is treated as empty, so null returns "". For example, "ab" becomes the
            // UTF-8 bytes 0x61 0x62, which encode to "YWI=". In the log, each TextLst entry is
            // encoded this way before Distinct removes duplicate encodings.
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text ?? ""));
        }
    }
}
