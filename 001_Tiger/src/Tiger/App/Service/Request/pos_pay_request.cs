/*
 * Handles a POS payment request. It reads per-branch wallet account ids from KeyValueTable, builds
 * a signed trade parameter, posts it Base64-encoded to the pay service, and turns the reply into a
 * PayResult that is saved to PayFlow and returned as JSON. When the service reports a pending
 * state (2 or 3), a background thread polls the WCF query endpoint every four seconds and saves
 * each reply as another PayFlow row, while Execute returns the pending result at once. The request
 * thread and that poller share the ContinueQueryPayState flag and the cached binding on this
 * instance. Failures while reading config or calling the service come back as a result with
 * pay_state 0 instead of an exception.
 */
using Globals.Result;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using Tiger.App.Service.Models;
using TigerPay.Models;
using TigerPay.Models.Service;

namespace Tiger.App.Service.Request
{

    /// <summary>
    /// 支付请求
    /// </summary>
    public class pos_pay_request : base_request, Tiger.App.Service.InterFace.IRequest
    {
        /// <summary>
        /// POS流水号
        /// </summary>
        public string flow_no { get; set; }

        /// <summary>
        /// 支付授权码
        /// </summary>
        public string pay_code { get; set; }
        /// <summary>
        /// 门店编码
        /// </summary>
        public string branch_no { get; set; }
        /// <summary>
        ///付款金额
        /// </summary>
        public Decimal amount { get; set; }
        /// <summary>
        /// 订单描述
        /// </summary>
        public string orderdesc { get; set; }

        /// <summary>
        /// Loop flag for PayTradeQuery on the background thread: it is set true when polling starts
        /// and cleared only by a state 1 reply.
        /// </summary>
        bool ContinueQueryPayState;

        /// <summary>
        /// Runs the payment once and returns straight away, even when a background query has been
        /// started, so the caller may receive pending state 2 or 3.
        /// </summary>
        public string Execute()
        {
            PayResult res;
            // Logged at error level, so it acts as a marker that is always written.
            Tool.Logs.Error("支付请求", "开始支付");

            //发送请求
            res = Pay();

            #region 记录日志
            // Saves the first result, pending or not; each poll in PayTradeQuery adds its own row
            // for the same flow_no.
            this.SavePaySult(res);

            #endregion

            // Any pay_state, including 0 for failure, is wrapped and serialized the same way.
            return JsonConvert.SerializeObject(new Globals.Result.TigerResult<PayResult>(res));
        }

        #region 支付请求
        /// <summary>
        /// 支付请求
        /// </summary>
        /// <returns></returns>
        PayResult Pay()
        {

            PayConfig payConfig;
            string OperTime;
            TigerPay.Models.Service.PayTradeParameterInfo Parameter;
            try
            {
                Tool.Logs.Error("支付请求", "内部流水号：" + this.flow_no);

                #region 1获取配置信息
                // A database error here is caught below and reported as pay_state 0 with the
                // exception message.
                payConfig = this.DoGetPayConfig();

                #endregion

                #region 2参数赋值
                //3.1当前时间
               var DateTimeNow = DateTime.Now;
                // Local clock time, for example "yyyy-MM-dd HH:mm:ss" filled in. The same string
                // is sent as OperTime, returned as pay_time and signed together with the amount
                // and pay code.
                OperTime = DateTimeNow.ToString("yyyy-MM-dd HH:mm:ss");
                //3.2参数
                Parameter = new TigerPay.Models.Service.PayTradeParameterInfo();
                Parameter.FlowNo = this.flow_no;
                Parameter.OperTime = OperTime;
                Parameter.PayAmount = this.amount;
                Parameter.PayCode = this.pay_code;
                // uuid and oper_id are not declared in this class and come from base_request.
                Parameter.PosID = this.uuid;
                Parameter.BranchNo = this.branch_no;
                Parameter.CashierNo = this.oper_id;
                Parameter.AlipayPID = payConfig.alipay_p_id;
                Parameter.KouBeiID = payConfig.alipay_shopid;//支付宝口碑服务商ID
                Parameter.WechatSubMchID = payConfig.wechat_submchid;
                // CCBID reuses the same uuid as PosID.
                Parameter.CCBID = this.uuid;

                //3.3签名
                Parameter.Sign = Utility.MD5Helper.EncryptDES(OperTime + "|" + this.amount.ToString() + "|" + this.pay_code, "YOUR_SIGN_KEY");

                #endregion

                //4.调用统一支付接口
                return Pay(Parameter);

            }
            catch (Exception ex)
            {
                // Unlike the inner Pay, which stores ex.ToString(), this path returns only
                // ex.Message to the caller.
                Tool.Logs.Error("Pay", "支付出错：" + ex.ToString());
                PayResult result = new PayResult();
                result.pay_state = 0;
                result.msg = ex.Message;
                return result;
            }
        }
        
        #endregion

        /// <summary>
        /// Sends an already built parameter and maps the service reply onto PayResult. Transport
        /// errors, an empty payload and exceptions each give pay_state 0 with a message.
        /// </summary>
        PayResult Pay(TigerPay.Models.Service.PayTradeParameterInfo Parameter)
        { 

            // Filled in before the call so that even failure results keep the amount, flow number
            // and time for SavePaySult.
            PayResult result = new PayResult();
            result.amount = Parameter.PayAmount;
            result.flow_no = Parameter.FlowNo;
            result.pay_time = Parameter.OperTime;
            try
            {
                // The parameter is turned into bytes, Base64-encoded and sent as the form field
                // data to the Pay action.
                TigerPayResult<string> res = PostWebRequest("Pay", "data=" + Convert.ToBase64String(Tiger.App.Service.Tool.JsonTools.ObjectToByte(Parameter)));
                // State is false only when PostWebRequest caught an exception; the service's own
                // verdict is in PayState below.
                if (res.State)
                {
                    if (res.Result != null)
                    {
                        // The reply body is Base64 text that decodes to the serialized
                        // PayTradeResultInfo.
                        PayTradeResultInfo PayResult = Tiger.App.Service.Tool.JsonTools.ByteToObject<PayTradeResultInfo>(Convert.FromBase64String(res.Result));

                        Tool.Logs.Debug("支付响应", Tiger.App.Service.Tool.JsonTools.SerializeObject(PayResult));
                        Tool.Logs.Debug("poslogs", PayResult.Msg + Environment.NewLine + string.Format("POS流水号：{0}，支付金额：{1}，PosID：{2}，BranchNo：{3}，支付授权码：{4}，CashierNo：{5}，支付状态：{6}，WechatSubMchID：{7}", Parameter.FlowNo, Parameter.PayAmount, Parameter.PosID, Parameter.BranchNo, Parameter.PayCode, Parameter.CashierNo, PayResult.PayState, Parameter.WechatSubMchID));
                        result.pay_state = PayResult.PayState;
                        // The PayType enum is stored as its number, for example "2". The poller is
                        // given PayType.ToString(), the enum name, so rows saved while polling
                        // hold the name in PayWay.
                        result.pay_way = ((int)PayResult.PayType).ToString();
                        result.trade_no = PayResult.TradeNo;
                        result.extend_params = PayResult.ExtendParams;
                        result.msg = PayResult.Msg;
                        result.buyer = PayResult.Buyer;

                        // States other than 1, 2 and 3 return the mapped result with no further
                        // action.
                        switch (PayResult.PayState)
                        {
                            case 1://成功
                                Tool.Logs.Debug("支付请求", PayResult.Msg + Environment.NewLine + string.Format("POS流水号：{0}，支付金额：{1}，PosID：{2}，BranchNo：{3}，支付授权码：{4}，CashierNo：{5}", Parameter.FlowNo, Parameter.PayAmount, Parameter.PosID, Parameter.BranchNo, Parameter.PayCode, Parameter.CashierNo));
                                break;
                            case 2://等待支付
                            case 3://等待用户支付
                                // One unmanaged thread per pending payment. Nothing waits on it,
                                // and it outlives this call.
                                System.Threading.Thread thr = new System.Threading.Thread(() =>
                                {
                                    try
                                    {
                                        PayTradeQuery(Parameter, PayResult.TradeNo, PayResult.PayType.ToString());
                                    }
                                    catch (Exception ex)
                                    {
                                        // An exception ends the polling loop; it is only logged,
                                        // and no further PayFlow row is written.
                                        Tool.Logs.Error("PayTradeQuery", ex.ToString());
                                    }
                                });
                                thr.Start();
                                break;
                        }
                        return result;
                    }
                    else
                    {
                        Tool.Logs.Error("Pay", res.Message);
                        result.pay_state = 0;
                        result.msg = res.Message;
                        return result;
                    }
                }
                else
                {
                    // The log line includes the pay code along with the POS and branch ids.
                    Tool.Logs.Error("Pay", res.Message + string.Format("POS流水号：{0}，支付金额：{1}，PosID：{2}，BranchNo：{3}，支付授权码：{4}，CashierNo：{5}", Parameter.FlowNo, Parameter.PayAmount, Parameter.PosID, Parameter.BranchNo, Parameter.PayCode, Parameter.CashierNo));
                    result.pay_state = 0;
                    result.msg = res.Message;
                }

            }
            catch (Exception ex)
            {
                Tool.Logs.Error("Pay", ex.ToString());
                result.pay_state = 0;
                result.msg = ex.ToString();
            }

            return result;
        }

        //post 调用服务
        static TigerPayResult<string> PostWebRequest(Object action, Object paramData)
        {
            try
            {

                // ASCII is enough because the body is "data=" plus Base64 characters only.
                byte[] data = System.Text.Encoding.ASCII.GetBytes(paramData.ToString());

                // Builds the URL from the configured host in PayServiceAddressUrility plus "/" and
                // the action, for example "/Pay".
                HttpWebRequest request = WebRequest.Create(new Uri("http://" + Tiger.App.Service.Utility.PayServiceAddressUrility.TigerPayServices + "/" + action))
                                    as HttpWebRequest;
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = data.Length;
                Stream requestStream = request.GetRequestStream();
                requestStream.Write(data, 0, data.Length);
                requestStream.Close();

                HttpWebResponse response = request.GetResponse() as HttpWebResponse;

                StreamReader reader = new StreamReader(
                    response.GetResponseStream(),
                    System.Text.Encoding.ASCII);
                var back = reader.ReadToEnd();
                // Removes the XML string wrapper from the reply so that only the Base64 payload is
                // left for the caller to decode.
                back = back.Replace("<string xmlns=\"http://tempuri.org/\">", "");
                back = back.Replace("</string>", "");
                reader.Close();

                request.Abort();
                response.Close();
                requestStream.Close();
                return new TigerPayResult<string>(back, true, "");
            }
            catch (Exception e)
            {
                // An empty Result with State false; the caller logs and returns the message.
                return new TigerPayResult<string>("", false, e.Message);
            }

        }

        #region 查询支付结果
        /// <summary>
        /// Polls the query service for a pending trade. It sleeps 4 s before each attempt and stops
        /// on state 1, on an exception, or when the counter reaches 5. That gives at most four
        /// queries over about 20 s, with a last sleep before returning.
        /// </summary>
        void PayTradeQuery(TigerPay.Models.Service.PayTradeParameterInfo Parameter, string TradeNo, string payType)
        {
            int queryNumber = 0;
            // Copies the account and terminal ids from the original payment so the query targets
            // the same merchant and trade.
            TigerPay.Models.Service.PayTradeQueryPrarmeterInfo QueryPrarmeter = new TigerPay.Models.Service.PayTradeQueryPrarmeterInfo();
            QueryPrarmeter.AlipayPID = Parameter.AlipayPID;
            QueryPrarmeter.BranchNo = Parameter.BranchNo;
            QueryPrarmeter.CashierNo = Parameter.CashierNo;
            QueryPrarmeter.CCBID = Parameter.CCBID;
            QueryPrarmeter.KouBeiID = Parameter.KouBeiID;
            QueryPrarmeter.PosID = Parameter.PosID;
            QueryPrarmeter.WechatSubMchID = Parameter.WechatSubMchID;
            QueryPrarmeter.TradeNo = TradeNo;
            string tigerpayurl = "";
            System.ServiceModel.ChannelFactory<Tiger.App.Service.TigerPayService.ITigerPayServiceChannel> factory = null;
            // Any state other than 1 leaves this true, so the loop keeps going until the count
            // limit.
            ContinueQueryPayState = true;
            while (ContinueQueryPayState)
            {
                System.Threading.Thread.Sleep(4000);
                queryNumber++;
                // Trace: passes 1 to 4 query the service, and pass 5 returns without querying.
                if (queryNumber == 5)
                {
                    return;
                }
                // Tells the service which attempt this is, counting from 1.
                QueryPrarmeter.QueryNumber = queryNumber;
                tigerpayurl = "http://" + Tiger.App.Service.Utility.PayServiceAddressUrility.TigerPayServices + "/TigerPayService.svc";
                // A new factory and channel are built for each attempt and disposed by the using
                // blocks. GetBinding reuses one binding object.
                factory = new System.ServiceModel.ChannelFactory<Tiger.App.Service.TigerPayService.ITigerPayServiceChannel>(GetBinding(), new System.ServiceModel.EndpointAddress(tigerpayurl));
                using (factory)
                {
                    using (Tiger.App.Service.TigerPayService.ITigerPayServiceChannel channel = factory.CreateChannel())
                    {
                        TigerPay.Models.Service.PayTradeQueryResult payResult = Tiger.App.Service.Tool.JsonTools.ByteToObject<TigerPay.Models.Service.PayTradeQueryResult>(channel.Query(Tiger.App.Service.Tool.JsonTools.ObjectToByte(QueryPrarmeter)).Result);

                        Tiger.App.Service.Models.PayResult res = new Service.Models.PayResult();
                        res.pay_state = payResult.PayState;
                        res.pay_way = payType;
                        res.trade_no = TradeNo;
                        res.amount = Parameter.PayAmount;
                        res.flow_no = Parameter.FlowNo;
                        res.pay_time = Parameter.OperTime;
                        res.msg = payResult.Msg;
                        // Every poll result is written to PayFlow, so a slow payment leaves
                        // several rows for one flow_no.
                        SavePaySult(res);

                        switch (payResult.PayState)
                        {
                            case 1://成功
                                Tool.Logs.Debug("Pay", payResult.Msg);
                                ContinueQueryPayState = false;
                                break;
                            case -2:
                            case -1:
                            case 2://等待支付
                            case 3://等待用户支付
                                ContinueQueryPayState = true;
                                break;
                        }
                    }
                }
            }
        }
        #endregion

        #region 接口通信Bind配置
        /// <summary>
        /// Lazily built binding, shared by all polls on this instance.
        /// </summary>
        System.ServiceModel.BasicHttpBinding _ClientBindIng = null;
        /// <summary>
        /// 获取BasicHttpBinding
        /// </summary>
        /// <returns></returns>
        System.ServiceModel.BasicHttpBinding GetBinding()
        {
            try
            {
                if (_ClientBindIng == null)
                {
                    _ClientBindIng = new System.ServiceModel.BasicHttpBinding();
                    //流形式请求--提高数据请求效率
                    _ClientBindIng.TransferMode = System.ServiceModel.TransferMode.Streamed;
                    // All three timeouts are 20 minutes, so a stalled query can hold the poller
                    // well beyond its 4 s spacing.
                    _ClientBindIng.OpenTimeout = TimeSpan.FromMinutes(20);
                    _ClientBindIng.ReceiveTimeout = TimeSpan.FromMinutes(20);
                    _ClientBindIng.SendTimeout = TimeSpan.FromMinutes(20);
                    // Size and reader quotas are raised to their maximums so large replies are not
                    // rejected by the binding.
                    _ClientBindIng.MaxBufferPoolSize = long.MaxValue;
                    _ClientBindIng.MaxReceivedMessageSize = long.MaxValue;
                    _ClientBindIng.MaxBufferSize = int.MaxValue;
                    _ClientBindIng.ReaderQuotas.MaxArrayLength = int.MaxValue;
                    _ClientBindIng.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
                    _ClientBindIng.ReaderQuotas.MaxDepth = int.MaxValue;
                    _ClientBindIng.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;
                    _ClientBindIng.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                }
                return _ClientBindIng;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 获取支付信息配置
        /// <summary>
        /// 获取支付信息配置
        /// 支付宝：指定支付宝门店ID
        /// 微信：指定微信门店ID
        /// </summary>
        /// <returns></returns>
        Models.PayConfig DoGetPayConfig()
        {
            Models.PayConfig config;
            string sql;
            config = new Models.PayConfig();//默认门店
            // A null branch becomes an empty string, and single quotes are doubled so the value
            // stays inside the SQL literals.
            string branchNo = (branch_no ?? "").Replace("'", "''");
            sql = "select k.PayString, k.ServerIpAddress from KeyValueTable k where k.KeyString='PayBaseInfo' and (k.BranchNo='" + branchNo + "' or k.ParentBranchNo='" + branchNo + "')";
            var dt = Tiger.App.Service.Utility.DataService.GetDataForSql<DataTable>(dbHelper, sql);
            if (dt.Result)
            {
                for (int i = 0; i < dt.Data.Rows.Count; i++)
                {
                    // Lowercased before the prefix checks; this does not change the Chinese
                    // prefixes.
                    string value = dt.Data.Rows[i]["PayString"].ToString().ToLower();
                    string svr = dt.Data.Rows[i]["ServerIpAddress"].ToString();

                    // Rows missing either column are skipped.
                    if (string.IsNullOrEmpty(value))
                        continue;
                    if (string.IsNullOrEmpty(svr))
                        continue;

                    // ServerIpAddress holds a comma-separated list; which position is used depends
                    // on the wallet kind.
                    string[] list_setting = svr.Split(',');
                    if (value.StartsWith("微信"))
                    {
                        // Example: "a,b,c" gives wechat_submchid "b". With fewer than three parts,
                        // for example "a,b", it gives "".
                        config.wechat_submchid = list_setting.Length >= 3 ? list_setting[1] : "";
                        continue;
                    }
                    if (value.StartsWith("支付宝"))
                    {
                        // Example: "a,b" gives alipay_p_id "a". A single value with no comma gives
                        // "".
                        config.alipay_p_id = list_setting.Length >= 2 ? list_setting[0] : "";
                        continue;
                    }
                }
            }
            return config;
        }
        #endregion

        /// <summary>
        /// 保存支付结果
        /// </summary>
        /// <param name="res"></param>
        void SavePaySult(Tiger.App.Service.Models.PayResult res)
        {
            try
            {
                string sql = "INSERT INTO PayFlow(serial_no, FlowNo, PayWay, amount, TradeNo, PayState, payTime, msg, clear ) VALUES (@serial_no,@flow_no,@pay_way,@amount,@trade_no,@pay_state,@pay_time,@msg,0)";
                List<SqlParameter> parameters = new List<SqlParameter>();
                // This changes the caller's object as well. The pay_way and trade_no columns get
                // "" instead of null, while msg and the other fields are passed through unchanged.
                if (string.IsNullOrEmpty(res.pay_way))
                {
                    res.pay_way = "";
                }
                if (string.IsNullOrEmpty(res.trade_no))
                {
                    res.trade_no = "";
                }
                parameters.Add(Utility.Utility.CreateDbParameter("@serial_no", serial_no));
                parameters.Add(Utility.Utility.CreateDbParameter("@pay_way", res.pay_way));
                parameters.Add(Utility.Utility.CreateDbParameter("@flow_no", res.flow_no));
                parameters.Add(Utility.Utility.CreateDbParameter("@pay_state", res.pay_state));
                parameters.Add(Utility.Utility.CreateDbParameter("@pay_time", res.pay_time));
                parameters.Add(Utility.Utility.CreateDbParameter("@amount", res.amount));
                parameters.Add(Utility.Utility.CreateDbParameter("@trade_no", res.trade_no));
                parameters.Add(Utility.Utility.CreateDbParameter("@msg", res.msg));
                // Writes to OnlineSourceDB, not to the dbHelper connection used by DoGetPayConfig.
                Utility.DataService.ExecuteNonQuery(Utility.ConnectionSetting.OnlineSourceDB, sql, parameters.ToArray());

            }
            catch { }
        }

        /// <summary>
        /// 请求名称
        /// </summary>
        /// <returns></returns>
        public string RequestName()
        {
            // Display name of this request type.
            return "支付";
        }
    }

}
