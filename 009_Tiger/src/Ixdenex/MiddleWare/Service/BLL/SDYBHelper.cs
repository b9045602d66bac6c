/*
 * Builds JSON request envelopes for a medical-insurance platform, posts them over HTTP, and reads
 * results out of the nested resp_code object in each reply. The static constructor fills pub_pars
 * once with the envelope's fixed keys and defaults. Each method that sends a request copies that
 * template, sets api_code, a per-call msg_id and a msg_body, serialises the envelope and posts it
 * through HttpHelper.SDYBPostWebRequest. Sign returns a sign_no, which a caller later passes to
 * SignOut. Remind3161 and Remind3162 wrap their fields under msg_body.data rather than
 * msg_body.input, and they pass the raw reply to GetRemindResult.
 */
using System;
using System.Collections.Generic;
#region 引用
using System.Linq;
using System.Text;
using System.Web;
using Tiger.Global;
using Tiger.MiddleWare.Models;
#endregion

namespace Tiger.MiddleWare.Service.BLL
{
    /// <summary>
    /// 国家医保平台帮助类
    /// </summary>
    public class SDYBHelper
    {
        /// <summary>
        /// Holds the envelope template shared by every request method. It is written only in the
        /// static constructor. Callers copy it with the Dictionary copy constructor, so assigning
        /// through an existing key on the copy replaces that value and never reaches the template.
        /// Its values are strings, so the shallow copy does not share anything mutable.
        /// </summary>
        private static Dictionary<string, object> pub_pars;

        /// <summary>
        /// The static constructor runs once, on first use of the type, so msg_id is stamped once
        /// from the local clock to the second. For example, first use at 14:05:09 gives "SDYB"
        /// followed by the 14 digits yyyyMMddHHmmss, and each request overwrites it on its own copy
        /// with the time that request is sent.
        /// </summary>
        static SDYBHelper()
        {
            //- 公参 --------------------------------------
            pub_pars = new Dictionary<string, object>
            {
                //接口编码
                { "api_code","" },
                //唯一流水号
                { "msg_id","SDYB" + DateTime.Now.ToString("yyyyMMddHHmmss") + ""},
                //系统版本
                { "msg_ver","V1.0" },
                { "send_msg_ver","V1.0" },
                //响应时间
                { "rec_sys_dt","1950-01-01 00:00:00" },
                //响应流水号
                { "rec_sys_msg_id","" },
                //回传结果
                { "resp_code","" },
                //响应说明
                { "ret_msg","" },
                //响应的对应平台ID
                { "rec_sys_id","" },
                { "send_sys_id","HIS" },
                //接口报文
                { "msg_body","" }
            };
        }

        #region 获取医保卡余额
        /// <summary>
        /// 获取医保卡余额
        /// </summary>
        /// <param name="idn_no"></param>
        /// <param name="card_no"></param>
        /// <returns></returns>
        public static string GetCardAmount(string idn_no,string card_no)
        {
            // The raw reply is kept in json so that both error messages below can include it in
            // full.
            string json = "";
            // Starts from a copy of the template, so every envelope key is present before the
            // per-call keys are overwritten.
            var body = new Dictionary<string, object>(pub_pars);
            try
            {
                // api_code tells the platform which operation the envelope is for. Each method
                // sets its own code, and the codes are used here exactly as written.
                body["api_code"] = "6180J";
                // msg_id has one-second resolution. Two requests sent within the same second carry
                // the same msg_id.
                body["msg_id"] = "SDYB" + DateTime.Now.ToString("yyyyMMddHHmmss");

                // The keys are fixed literals, so Add cannot hit a duplicate key. A null argument
                // is stored as a null value and is serialised as such.
                var pars = new Dictionary<string, string>();
                pars.Add("idn_no", idn_no);
                pars.Add("card_no", card_no);
                // msg_body is written on the copy body, so the shared pub_pars stays untouched.
                body["msg_body"] = new { input = pars };

                // The request body is the serialised envelope, carrying idn_no and card_no inside
                // msg_body.
                json = HttpHelper.SDYBPostWebRequest("/api.htm?m=drawing", JsonTools.JavaObjectToJson(body), Encoding.UTF8, GlobalHelper._Global._MiddleWareArgs.HttpsTls);

                // The reply is read as a loose dictionary first. resp_code is expected to hold a
                // nested JSON object, not a plain code.
                var hashtable = JsonTools.JavaJsonToObject<Dictionary<string, object>>(json);
                if (hashtable != null && hashtable.ContainsKey("resp_code"))
                {
                    // Serialising resp_code back to JSON and parsing it again turns the nested
                    // object into a string dictionary. For example, a reply of
                    // {"resp_code":{"status_value":"x"}} ends up returning "x".
                    var resp_code = JsonTools.JavaJsonToObject<Dictionary<string, string>>(JsonTools.JavaObjectToJson(hashtable["resp_code"]));
                    if (resp_code != null && resp_code.ContainsKey("status_value"))
                    {
                        // Only status_value is returned. All other fields in resp_code are
                        // dropped.
                        return resp_code["status_value"];
                    }
                    else
                        throw new Exception("BMIC,参数缺少status_value," + json);
                }
                else
                    throw new Exception("BMIC," + json);

            }
            catch (Exception ex)
            {
                // Every failure in this method ends here and is rethrown to the caller. That
                // includes the two BMIC exceptions above as well as any parse or HTTP error.
                throw ex;
            }
        }
        #endregion

        #region 签到
        /// <summary>
        /// 签到
        /// </summary>
        /// <param name="cashier_no">收费员</param> 
        /// <returns></returns>
        public static string Sign(string cashier_no)
        {
            string json = "";
            var body = new Dictionary<string, object>(pub_pars);
            try
            {
                // Sign-in uses its own api_code and, unlike the other methods, posts to the sign
                // endpoint.
                body["api_code"] = "6120J";
                body["msg_id"] = "SDYB" + DateTime.Now.ToString("yyyyMMddHHmmss");

                var pars = new Dictionary<string, string>();
                // pos_no and ipaddr describe the local machine. Their values come from
                // OtherHelper, not from the caller.
                pars.Add("pos_no", OtherHelper.GetMAC());
                pars.Add("ipaddr", OtherHelper.getip());
                pars.Add("cashier_no", cashier_no);

                body["msg_body"] = new { input = pars };

                // Sign-in posts the whole envelope, including the msg_body written just above.
                json = HttpHelper.SDYBPostWebRequest("/api.htm?m=sign", JsonTools.JavaObjectToJson(body), Encoding.UTF8, GlobalHelper._Global._MiddleWareArgs.HttpsTls);

                // The reply is parsed the same way as in GetCardAmount. The difference is that
                // this method looks for sign_no inside resp_code.
                var hashtable = JsonTools.JavaJsonToObject<Dictionary<string, object>>(json);
                if (hashtable != null && hashtable.ContainsKey("resp_code"))
                {
                    var resp_code = JsonTools.JavaJsonToObject<Dictionary<string, string>>(JsonTools.JavaObjectToJson(hashtable["resp_code"]));
                    // A reply that has resp_code but no sign_no is an error, and the BMIC message
                    // carries the whole reply.
                    if (resp_code != null && resp_code.ContainsKey("sign_no"))
                    {
                        return resp_code["sign_no"];     //签到日志序列号
                    }
                    else
                        throw new Exception("BMIC,参数缺少sign_no," + json);
                }
                else
                    throw new Exception("BMIC," + json);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 签退
        /// <summary>
        /// 签退
        /// </summary>
        /// <param name="cashier_no">收费员</param> 
        /// <param name="sign_no">签到记录流水号</param> 
        /// <returns></returns>
        public static string SignOut(string cashier_no, string sign_no)
        {
            string json = "";
            var body = new Dictionary<string, object>(pub_pars);
            try
            {
                // Sign-out has its own api_code but posts to the same endpoint that GetCardAmount
                // uses.
                body["api_code"] = "6130J";
                body["msg_id"] = "SDYB" + DateTime.Now.ToString("yyyyMMddHHmmss");

                var pars = new Dictionary<string, string>();
                // sign_no here should be the value returned by an earlier Sign call for the same
                // cashier_no.
                pars.Add("sign_no", sign_no);
                pars.Add("cashier_no", cashier_no);

                body["msg_body"] = new { input = pars };

                // Sign-out sends the envelope with sign_no and cashier_no, taken from the arguments.
                json = HttpHelper.SDYBPostWebRequest("/api.htm?m=drawing", JsonTools.JavaObjectToJson(body), Encoding.UTF8, GlobalHelper._Global._MiddleWareArgs.HttpsTls);

                var hashtable = JsonTools.JavaJsonToObject<Dictionary<string, object>>(json);
                if (hashtable != null && hashtable.ContainsKey("resp_code"))
                {
                    var resp_code = JsonTools.JavaJsonToObject<Dictionary<string, string>>(JsonTools.JavaObjectToJson(hashtable["resp_code"]));
                    // The success check looks for seqno, not sign_no, in resp_code. The seqno
                    // value is what the caller receives.
                    if (resp_code != null && resp_code.ContainsKey("seqno"))
                    {
                        return resp_code["seqno"];     //签到-退日志序列号
                    }
                    else
                        throw new Exception("BMIC,参数缺少sign_no," + json);
                }
                else
                    throw new Exception("BMIC," + json);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 取消
        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="flow_no"></param>
        /// <param name="cert_type"></param>
        /// <param name="cert_no"></param>
        /// <param name="code_type"></param>
        /// <param name="med_type"></param>
        /// <param name="psn_no"></param>
        /// <param name="patn_name"></param>
        /// <param name="gend"></param>
        /// <param name="brdy"></param>
        /// <param name="insutype"></param>
        /// <param name="phar_certno"></param>
        /// <param name="phar_name"></param>
        /// <returns></returns>
        public static string Remind3161(string flow_no,
            string cert_type,
            string cert_no,
            string code_type,
            string med_type,
            string psn_no,
            string patn_name,
            string gend,
            string brdy,
            string insutype,
            string phar_certno,
            string phar_name)
        {
            try
            {
                // The twelve arguments are copied one-to-one into keys of the same names.
                var pars = new Dictionary<string, string>();
                pars.Add("cert_type", cert_type);//证件类型
                pars.Add("cert_no", cert_no);//证件编号
                pars.Add("code_type", code_type);//代码类别
                pars.Add("flow_no", flow_no);//冲正流水号
                pars.Add("med_type", med_type);//医疗类别
                pars.Add("psn_no", psn_no);//数据交换唯一号
                pars.Add("patn_name", patn_name);//姓名
                pars.Add("gend", gend);//性别
                pars.Add("brdy", brdy);//出生日期
                pars.Add("insutype", insutype);//险种
                pars.Add("phar_certno", phar_certno);//药店经办人证件号
                pars.Add("phar_name", phar_name);//药店经办人姓名

                // The envelope is only copied after pars is complete. This order has no effect,
                // since neither step reads the other.
                var body = new Dictionary<string, object>(pub_pars);
                body["api_code"] = "3161";
                body["msg_id"] = "SDYB" + DateTime.Now.ToString("yyyyMMddHHmmss");

                // Here the fields go under msg_body.data, where the card, sign-in and sign-out
                // calls use msg_body.input.
                body["msg_body"] = new
                {
                    data=pars
                };

                // The raw reply string goes straight to GetRemindResult, and its value is what
                // this method returns.
                return GetRemindResult(HttpHelper.SDYBPostWebRequest("/api.htm?m=drawing", JsonTools.JavaObjectToJson(body), Encoding.UTF8, GlobalHelper._Global._MiddleWareArgs.HttpsTls));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 撤销
        /// <summary>
        /// 撤销
        /// </summary>
        /// <param name="flow_no"></param>
        /// <param name="cert_type"></param>
        /// <param name="cert_no"></param>
        /// <param name="code_type"></param>
        /// <param name="med_type"></param>
        /// <param name="psn_no"></param>
        /// <param name="patn_name"></param>
        /// <param name="gend"></param>
        /// <param name="brdy"></param>
        /// <param name="insutype"></param>
        /// <param name="phar_certno"></param>
        /// <param name="phar_name"></param>
        /// <param name="detail_str">明细信息 每条明细以^分隔,字段以\t分隔</param>
        /// <returns></returns>
        public static string Remind3162(string flow_no,
           string cert_type,
           string cert_no,
           string code_type,
           string med_type,
           string psn_no,
           string patn_name,
           string gend,
           string brdy,
           string insutype,
           string phar_certno,
           string phar_name,
           string detail_str)
        {
            try
            {

                // The values are object, not string, because a list of detail records is added
                // under the details key below.
                var pars = new Dictionary<string, object>();
                pars.Add("cert_type", cert_type);//证件类型
                pars.Add("cert_no", cert_no);//证件编号
                pars.Add("code_type", code_type);//代码类别
                pars.Add("flow_no", flow_no);//冲正流水号
                pars.Add("med_type", med_type);//医疗类别
                pars.Add("psn_no", psn_no);//数据交换唯一号
                pars.Add("patn_name", patn_name);//姓名
                pars.Add("gend", gend);//性别
                pars.Add("brdy", brdy);//出生日期
                pars.Add("insutype", insutype);//险种
                pars.Add("phar_certno", phar_certno);//药店经办人证件号
                pars.Add("phar_name", phar_name);//药店经办人姓名

                var details = new List<object>();
                // detail_str holds records separated by '^', and each record holds fields
                // separated by tabs. A null detail_str throws on Split.
                var ssa = detail_str.Split('^');
                foreach (var ssb_str in ssa)
                {
                    // Empty records are skipped. For example, a trailing '^' in "r1^r2^" gives
                    // three pieces, and only the two non-empty ones are used.
                    if (string.IsNullOrEmpty(ssb_str))
                        continue;
                    var ssb = ssb_str.Split('\t');
                    // A record needs at least 15 tab-separated fields, which means 14 tabs. A
                    // record with 13 tabs has 14 fields and throws. Fields beyond the fifteenth
                    // are ignored.
                    if(ssb.Length<15)
                        throw new Exception(string.Concat("BMIC,取消结算费用明细有误:",ssb_str,"应有\t15个参数"));
                    // Each field is mapped by position alone, so the order of fields inside a
                    // record must match this order exactly.
                    details.Add(new
                    {
                        ision_name = ssb[0],//科室
                        doctor_name = ssb[1],//医师
                        recipe_no = ssb[2],//处方号
                        psn_type = ssb[3],//处方类型
                        rx_circ_flag = ssb[4],//医保单据流水号
                        reg_chrgitem_id = ssb[5],//费用流水号
                        patient_no = ssb[6],//患者编码
                        item_code = ssb[7],//医保目录编码
                        item_name = ssb[8],//医保目录名称
                        item_per_proportion = ssb[9],//自付比例
                        qty = ssb[10],//数量
                        unit_prc = ssb[11],//单价
                        chrgbchno = ssb[12],//医裴申请编号
                        mdtrt_id = ssb[13],//医裴申请（前置已有业务数据）事后专用 医疗业务唯一号
                        is_manual_recipe = ssb[14],//是否拆分
                    });
                }

                // The list is added even when it is empty, for example when detail_str has no
                // non-empty records.
                pars.Add("details", details);

                var body = new Dictionary<string, object>(pub_pars);
                body["api_code"] = "3162";
                body["msg_id"] = "SDYB" + DateTime.Now.ToString("yyyyMMddHHmmss");

                body["msg_body"] = new
                {
                    data = pars
                };

                // As in Remind3161, the raw reply is handed to GetRemindResult, and its result is
                // returned.
                return GetRemindResult(HttpHelper.SDYBPostWebRequest("/api.htm?m=drawing", JsonTools.JavaObjectToJson(body), Encoding.UTF8, GlobalHelper._Global._MiddleWareArgs.HttpsTls));

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 取消/撤销 返回结果
        /// <summary>
        /// 取消/撤销 返回结果
        /// </summary>
        /// <param name="result_str">报文</param>
        private static string GetRemindResult(object result_str)
        {
            try
            {
                var hash1 = new Dictionary<string, string>();
                //4001	正常结算
                //5001	结算交易异常需冲正
                //6001	交易信息未知
                //8001	非法调用交易
                hash1.Add("8001", "非法调用交易");
                hash1.Add("6001", "交易信息未知");
                hash1.Add("5001", "结算交易异常需冲正");
                hash1.Add("4001", "正常结算");

                // Maps the status codes 4001, 5001, 6001 and 8001 to their descriptions. data_flag
                // and etip_clear_flag are looked up with the indexer, so a code outside these four
                // throws KeyNotFoundException. A missing flag falls back to 8001.
                var resp_code = new Dictionary<string, string> 
                {
                    { "8001", "非法调用交易" },
                    { "6001", "交易信息未知" },
                    { "5001", "结算交易异常需冲正" },
                    { "4001", "正常结算" }
                };

                var result = new Dictionary<string, object>();

                // The reply is cast to string, so an argument that is not a string throws
                // InvalidCastException, which is rethrown below.
                var hashTable = JsonTools.JavaJsonToObject<Dictionary<string, object>>((string)result_str);
                if (hashTable != null && hashTable.ContainsKey("resp_code"))
                {
                    // resp_code is parsed again as a nested object, in the same way as in the
                    // request methods above.
                    var msg = JsonTools.JavaJsonToObject<Dictionary<string, object>>(JsonTools.JavaObjectToJson(hashTable["resp_code"]));
                    // Each field falls back to "" when its key is absent. setl_optins is read from
                    // the manoscnt key, not from a key of its own name. For example,
                    // {"data_flag":"4001"} gives data_flag "4001" and data_flag_name "正常结算".
                    result.Add("st_data", new
                    {
                        mdtrt_id = msg.ContainsKey("mdtrt_id") ? msg["mdtrt_id"].ToString() : "",
                        setl_id = msg.ContainsKey("setl_id") ? msg["setl_id"].ToString() : "",
                        setl_optins = msg.ContainsKey("manoscnt") ? msg["manoscnt"].ToString() : "",
                        biz_date = msg.ContainsKey("biz_date") ? msg["biz_date"].ToString() : "",
                        reg_chrgitem_id = msg.ContainsKey("reg_chrgitem_id") ? msg["reg_chrgitem_id"].ToString() : "",
                        flow_no = msg.ContainsKey("flow_no") ? msg["flow_no"].ToString() : "",
                        spec_pt_item_code = msg.ContainsKey("spec_pt_item_code") ? msg["spec_pt_item_code"].ToString() : "",
                        psn_no = msg.ContainsKey("psn_no") ? msg["psn_no"].ToString() : "",
                        data_flag = msg.ContainsKey("data_flag") ? msg["data_flag"].ToString() : "",
                        data_flag_name = resp_code[(msg.ContainsKey("data_flag") ? msg["data_flag"].ToString() : "8001")],
                        insutype = msg.ContainsKey("insutype") ? msg["insutype"].ToString() : "",
                        etip_clear_flag = msg.ContainsKey("etip_clear_flag") ? msg["etip_clear_flag"].ToString() : "",
                        etip_clear_flag_name = resp_code[(msg.ContainsKey("etip_clear_flag") ? msg["etip_clear_flag"].ToString() : "8001")],
                        etip_clear_endtime = msg.ContainsKey("etip_clear_endtime") ? msg["etip_clear_endtime"].ToString() : "",
                    });

                    // Details are added only when resp_code contains a details key. Otherwise
                    // result holds only st_data.
                    if (msg != null && msg.ContainsKey("details"))
                    {
                        // details must serialise to a JSON array of objects so that it parses as a
                        // list of dictionaries.
                        var list = JsonTools.JavaJsonToObject<List<Dictionary<string, object>>>(JsonTools.JavaObjectToJson(msg["details"]));
                        var details = new List<object>();
                        foreach (var hash2 in list)
                        {

                            // Each detail keeps seven fields, each defaulting to "". recipe_no is
                            // filled from the flow_no key of the detail.
                            details.Add(new
                            {
                                fee_type = hash2.ContainsKey("fee_type") ? hash2["fee_type"].ToString() : "",
                                reg_chrgitem_id = hash2.ContainsKey("reg_chrgitem_id") ? hash2["reg_chrgitem_id"].ToString() : "",
                                recipe_no = hash2.ContainsKey("flow_no") ? hash2["flow_no"].ToString() : "",
                                psn_cash_pay = hash2.ContainsKey("psn_cash_pay") ? hash2["psn_cash_pay"].ToString() : "",
                                acct_mulaid_pay = hash2.ContainsKey("acct_mulaid_pay") ? hash2["acct_mulaid_pay"].ToString() : "",
                                fund_pay_sumamt = hash2.ContainsKey("fund_pay_sumamt") ? hash2["fund_pay_sumamt"].ToString() : "",
                                spec_pt_item_code = hash2.ContainsKey("spec_pt_item_code") ? hash2["spec_pt_item_code"].ToString() : "",
                            });
                        }
                        result.Add("details", details);
                    }
                }

                return "";
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion


        #region 上传销售清单
        /// <summary>
        /// 上传销售清单
        /// </summary>
        /// <returns></returns>
        public static string UploadSale()
        {
            try
            {
                return "";
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
