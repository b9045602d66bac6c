/*
 * Wraps an external member and payment service reached over HTTP. A static constructor fetches a
 * key once, and every public method reuses it to post JSON requests that look up or save a member,
 * upload a finished sale, start a payment or query a payment's status. Each request method first
 * retries the key fetch when the last attempt failed, then serializes its payload, posts it,
 * deserializes the reply into a class deriving from result_info and maps the reply's code field to
 * a result object. Codes 200, 201, 401, 403 and 404 get fixed handling, any other code returns the
 * raw reply text, and exceptions are caught and turned into failure results instead of
 * propagating. SaveOrder is the only method that reads the database; it builds the sale from two
 * result tables of one query.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ServiceModel.Web;
using System.ServiceModel;
using Tiger.MiddleWare.Business;
using Tiger.Utility;
using Tiger.Global;
using Tiger.MiddleWare.Models;
using System.Data;


namespace Tiger.MiddleWare.Service.BLL
{
    /// <summary>
    /// All members are static, so the only state is the two static fields that every caller shares.
    /// </summary>
    public class ZBLHelper
    {
       /// <summary>
       /// Holds the value returned by the key request and is passed as the second argument of every
       /// ZBLPostWebRequest call; it stays null until SendKey completes without throwing at least
       /// once.
       /// </summary>
       static  string key;
       /// <summary>
       /// True once the key request returned without throwing; each public request method checks it
       /// and calls SendKey again when it is false.
       /// </summary>
       static bool isSendKey = false;
       /// <summary>
       /// Runs once before the class is first used, so the first key fetch happens on first access.
       /// SendKey catches every exception, so a failed fetch does not break type initialization; it
       /// only leaves isSendKey false.
       /// </summary>
       static ZBLHelper()
       {
           SendKey();
       }
      public static void SendKey()
       {
           try
           {
                // A new GUID, formatted with the given format argument, is sent as the second
                // parameter; the TLS option from the middleware args is passed along here, as in
                // every request.
                key = HttpHelper.ZBLGetHttp("715348", Guid.NewGuid().ToString("28948"), GlobalHelper._Global._MiddleWareArgs.HttpsTls);
               // The log entry records only whether a key came back: a mask when the key is
               // non-empty and empty text otherwise, so the key itself is never written.
               GlobalHelper._Global.WriterPayLogToDataBase("715442", string.IsNullOrEmpty(key) ? "" : "******");
               // Set even when the returned key is empty, because only an exception counts as
               // failure here.
               isSendKey = true;
           }
           catch (Exception ex)
           {
               // The full exception text, including the stack trace, is logged; the flag is then
               // cleared so the next request method tries again.
               GlobalHelper._Global.WriterErrorLogToDataBase("715470", "715484" + ex.ToString());
               isSendKey = false;
           }
       }
      /// <summary>
        /// 获取会员信息
        /// </summary>
        /// <param name="shopId">门店编号</param>
        /// <param name="mobile_no">会员号</param>
        /// <returns></returns>
        public static W82ZBLVipInfo GetVipInfo(string shopId, string mobile_no)
        {
            try
            {
                // A second chance: if the static constructor's fetch or a later one failed, the
                // key is fetched once more before giving up.
                if (!isSendKey) SendKey();
                // With still no key, a failed result is returned without contacting the service.
                if (!isSendKey) return new W82ZBLVipInfo() { state = false, message = "715510" };
                // shopId must parse as a long; a non-numeric value throws FormatException, which
                // the catch block turns into a failure carrying the exception message.
                string resp = HttpHelper.ZBLPostWebRequest("715550", key, JsonTools.JavaObjectToJson(new
                {
                    mobile_no = mobile_no,
                    shop_id = long.Parse(shopId)
                }), System.Text.Encoding.UTF8, GlobalHelper._Global._MiddleWareArgs.HttpsTls);

                // If deserialization yields null, reading code below throws and control ends in
                // the catch block.
                var resultInf = JsonTools.JavaJsonToObject<getvip_result>(resp);
                
                int httpcode = resultInf.code;
                // The code compared here is the one inside the JSON body, not the transport
                // status.
                switch (httpcode)
                {
                    case 200:
                        // A 200 with data returns the deserialized member object itself, with
                        // state and message filled in; a 200 without data is still a failure.
                        if (resultInf.data != null)
                        {
                            resultInf.data.state = true;
                            resultInf.data.message = "715644";
                            return resultInf.data;
                        }
                        W82ZBLVipInfo info1 = new W82ZBLVipInfo();
                        info1.state = false;
                        info1.message = "646436";
                        return info1;
                    case 201:
                        W82ZBLVipInfo info2 = new W82ZBLVipInfo();
                        info2.state = false;
                        info2.message = "715668";
                        return info2;
                    case 401:
                        W82ZBLVipInfo info3 = new W82ZBLVipInfo();
                        info3.state = false;
                        info3.message = "715686";
                        return info3;
                    case 403:
                        W82ZBLVipInfo info5 = new W82ZBLVipInfo();
                        info5.state = false;
                        info5.message = "715714";
                        return info5;
                    case 404:
                        W82ZBLVipInfo info6 = new W82ZBLVipInfo();
                        info6.state = false;
                        info6.message = "715736";
                        return info6;
                    // Unknown codes pass the raw reply back as the message, so the caller sees
                    // what the service said.
                    default:
                        W82ZBLVipInfo info0 = new W82ZBLVipInfo();
                        info0.state = false;
                        info0.message = resp;
                        return info0;
                }


            }
            catch (Exception ex)
            {
                // The failure message is a fixed prefix followed by the exception message.
                W82ZBLVipInfo info = new W82ZBLVipInfo();
                info.state = false;
                info.message = "715758"+ex.Message;
                return info;
            }

        }
        /// <summary>
        /// 新增/编辑会员信息
        /// </summary>
        /// <param name="vipInfo"></param>
        /// <returns></returns>
        public static W82RetMsg SaveVipInfo(object vipInfo)
        {
            try
            {
                // The same key retry as in GetVipInfo.
                if (!isSendKey) SendKey();
           
                if (!isSendKey) return new W82RetMsg() { State = false, Msg = "715510" };
             
                // vipInfo is serialized as it is, so its property names become the JSON field
                // names the service receives.
                string resp = HttpHelper.ZBLPostWebRequest("715776", key, JsonTools.JavaObjectToJson(vipInfo),
                    System.Text.Encoding.UTF8, GlobalHelper._Global._MiddleWareArgs.HttpsTls);

                // The raw reply is logged before parsing, so it is kept even when deserialization
                // or the mapping below fails.
                GlobalHelper._Global.WriterPayLogToDataBase("715872", resp);

                var resultInf = JsonTools.JavaJsonToObject<edittvip_result>(resp);
               
                int httpcode = resultInf.code;
                switch (httpcode)
                {
                    case 200:
                        // Success needs a non-null data field; a 200 with empty data reports
                        // failure with the raw reply appended.
                        if (resultInf.data == null)
                        {
                            return new W82RetMsg() { State = false, Msg = "715906" + resp };
                        }
                        return new W82RetMsg() { State = true, Msg = "715894" };
                    case 201:
                        return new W82RetMsg() { State = false, Msg = "715668" };
                    case 401:
                        return new W82RetMsg() { State = false, Msg = "715686" };
                    case 403:
                        return new W82RetMsg() { State = false, Msg = "715714" };
                    case 404:
                        return new W82RetMsg() { State = false, Msg = "715736" };
                    default:
                        return new W82RetMsg() { State = false, Msg =resp};
                }


            }
            catch (Exception ex)
            {
                // Unlike GetVipInfo, only the exception message is returned, with no prefix and no
                // log entry.
                return new W82RetMsg { State = false, Msg = ex.Message };
            }
        }

        /// <summary>
        /// 新增销售信息
        /// </summary>
        /// <param name="branch_no">帐套</param>
        /// <param name="flow_no">流水号</param>
        /// <returns></returns>
        public static W82ZBLSavOrderInfo SaveOrder(string branch_no, string flow_no)
        {
            try
            {
                // The flow number is logged before anything else, so every attempt leaves a trace
                // even when the key is missing.
                GlobalHelper._Global.WriterPayLogToDataBase("715918", flow_no);
                if (!isSendKey) SendKey();
                if (!isSendKey) return new W82ZBLSavOrderInfo() { state = false, message = "715510" };
                // Read from a system option with a fallback value. It becomes both shopId, through
                // int.Parse, and shopName of the upload, so a non-numeric value throws and ends in
                // the catch block.
                string counter_no = GlobalHelper._Global.GetSysOptionValue("715934", "10260");

                string SQL = "715974";
                // The query must return at least two tables: table 0 holds the flow's payment rows
                // and table 1 its item rows; branch_no and flow_no are bound as parameters.
                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet(SQL, new System.Data.SqlClient.SqlParameter[] { 
                  new System.Data.SqlClient.SqlParameter("branch_no",branch_no),
                    new System.Data.SqlClient.SqlParameter("flow_no", flow_no)
                });

                // Built from the first payment row; each later row either sets its change part or
                // adds to its sale amount.
                W82ZBLPayFlow pay = null;

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Row order matters, because whichever row comes first becomes the main
                    // payment record.
                    if (pay == null)
                    {
                        // The balance column is passed through Encyption.EncyptPass with false
                        // before it is parsed as a decimal. vipName falls back to card_number when
                        // vip_no is blank, a DBNull v_integral is replaced by a fixed literal
                        // before parsing, and both dates are parsed and reformatted with the same
                        // format string.
                        pay = new W82ZBLPayFlow()
                        {
                            branchNo = branch_no,
                            residualAmt = decimal.Parse(Encyption.EncyptPass(dr["last_balance"].ToString(), false)),
                            vipTotalIntegral = decimal.Parse(dr["all_integral"].ToString()),


                            cardNo = dr["card_no"].ToString().Trim(),
                            cardNumber = dr["card_number"].ToString().Trim(),
                            vipName = dr["vip_no"].ToString().Trim() == "" ? dr["card_number"].ToString().Trim() : dr["vip_no"].ToString().Trim(),


                            coinNo = dr["pay_coin_code"].ToString().Trim(),
                            coinRate = decimal.Parse(dr["pay_coin_rate"].ToString().Trim()),

                            comNo = int.Parse(dr["com_no"].ToString().Trim()),
                            counterNo = dr["counter_no"].ToString().Trim(),
                            counterName = dr["counter_name"].ToString().Trim(),
                            flowId = int.Parse(dr["flow_id"].ToString().Trim()),

                            flowNo = flow_no,
                            integral = decimal.Parse(dr["v_integral"] is DBNull ? "8150" : dr["v_integral"].ToString()),
                            operId = dr["oper_id"].ToString().Trim(),
                            operDate = DateTime.Parse(dr["oper_date"].ToString().Trim()).ToString("13766"),
                            memo = dr["memo"].ToString().Trim(),
                            operName = dr["oper_name"].ToString().Trim(),
                            other1 = dr["other1"].ToString().Trim(),
                            other2 = dr["other2"].ToString().Trim(),
                            other3 = dr["other3"].ToString().Trim(),

                            payAmt = decimal.Parse(dr["pay_amt"].ToString()),
                            payWay = dr["pay_way"].ToString(),
                            saleAmt = decimal.Parse(dr["sale_amt"].ToString()),
                            saleMan = dr["sale_man"].ToString().Trim(),
                            saleManName = dr["sale_man_name"].ToString().Trim(),
                            saleWay = dr["sale_way"].ToString().Trim(),
                            shiftDate = DateTime.Parse(dr["v_date"].ToString().Trim()).ToString("13766"),
                            shopId = int.Parse(counter_no),
                            shopName = counter_no,
                            voucherNo = dr["722006"].ToString().Trim(),
                            miniProgramPay = 0
                        };
                    }
                    else if (dr["sale_way"].ToString() != "722030")
                    {
                        // A later row whose sale_way differs from the compared literal becomes
                        // giveChange. When several such rows exist, each one overwrites the
                        // previous, so only the last is sent. It carries the same fields as the
                        // main record except the balance, the integral total and miniProgramPay.
                        pay.giveChange = new W82ZBLPayBase()
                        {
                            branchNo = branch_no,

                            cardNo = dr["card_no"].ToString().Trim(),
                            cardNumber = dr["card_number"].ToString().Trim(),
                            vipName = dr["vip_no"].ToString().Trim() == "" ? dr["card_number"].ToString().Trim() : dr["vip_no"].ToString().Trim(),


                            coinNo = dr["pay_coin_code"].ToString().Trim(),
                            coinRate = decimal.Parse(dr["pay_coin_rate"].ToString().Trim()),

                            comNo = int.Parse(dr["com_no"].ToString().Trim()),
                            counterNo = dr["counter_no"].ToString().Trim(),
                            counterName = dr["counter_name"].ToString().Trim(),
                            flowId = int.Parse(dr["flow_id"].ToString().Trim()),

                            flowNo = flow_no,
                            integral = decimal.Parse(dr["v_integral"] is DBNull ? "8150" : dr["v_integral"].ToString()),
                            operId = dr["oper_id"].ToString().Trim(),
                            operDate = DateTime.Parse(dr["oper_date"].ToString().Trim()).ToString("13766"),
                            memo = dr["memo"].ToString().Trim(),
                            operName = dr["oper_name"].ToString().Trim(),
                            other1 = dr["other1"].ToString().Trim(),
                            other2 = dr["other2"].ToString().Trim(),
                            other3 = dr["other3"].ToString().Trim(),

                            payAmt = decimal.Parse(dr["pay_amt"].ToString()),
                            payWay = dr["pay_way"].ToString().Trim(),
                            saleAmt = decimal.Parse(dr["sale_amt"].ToString()),
                            saleMan = dr["sale_man"].ToString().Trim(),
                            saleManName = dr["sale_man_name"].ToString().Trim(),
                            saleWay = dr["sale_way"].ToString().Trim(),
                            shiftDate = DateTime.Parse(dr["v_date"].ToString().Trim()).ToString("13766"),
                            shopId = int.Parse(counter_no),
                            shopName = counter_no,
                            voucherNo = dr["722006"].ToString().Trim()
                        };
                    }
                    else
                    {
                        // Rows matching the literal are folded into the main record: a first row
                        // with sale_amt 50 and a matching row with 20 give saleAmt 70.
                        pay.saleAmt = pay.saleAmt + decimal.Parse(dr["sale_amt"].ToString());
                    }

                }
                // No payment rows at all means nothing to upload, so the method fails before it
                // reads the item table.
                if (pay== null)
                {
                    return new W82ZBLSavOrderInfo() { state = false, message = "722036" };
                }


                //准备商品数据
                pay.details = new List<W82ZBLSaleFlow>();
                // Each item row becomes one detail entry; an empty table sends an empty list, not
                // null.
                foreach (DataRow dr in ds.Tables[1].Rows)
                {
                    // vipPrice falls back to sale_price when vip_price is 0, so a sale price of 25
                    // with a vip price of 0 gives a vipPrice of 25. A blank item_size is sent as
                    // the fixed size text. Every numeric column is parsed, so a non-numeric or
                    // null value throws and aborts the upload.
                    pay.details.Add(new W82ZBLSaleFlow
                    {
                        branchNo = branch_no,
                        brandName = dr["brand_name"].ToString().Trim(),
                        brandNo = dr["brand_no"].ToString().Trim(),
                        className = dr["class_name"].ToString().Trim(),
                        classNameLv1 = dr["class_name_lv1"].ToString().Trim(),
                        classNameLv2 = dr["class_name_lv2"].ToString().Trim(),
                        classNameLv3 = dr["class_name_lv3"].ToString().Trim(),
                        classNo = dr["class_no"].ToString().Trim(),
                        comNo = int.Parse(dr["com_no"].ToString().Trim()),
                        counterName = dr["counter_name"].ToString().Trim(),
                        counterNo = dr["counter_no"].ToString().Trim(),
                        currSalePrice = decimal.Parse(dr["sale_price"].ToString().Trim()),
                        flowId = int.Parse(dr["flow_id"].ToString().Trim()),
                        inPrice = decimal.Parse(dr["in_price"].ToString().Trim()),
                        vipPrice = decimal.Parse(dr["vip_price"].ToString().Trim()) == 0 ? decimal.Parse(dr["sale_price"].ToString().Trim()) : decimal.Parse(dr["vip_price"].ToString().Trim()), //会员价
                        basePrice = decimal.Parse(dr["trade_price"].ToString().Trim()),
                        salePrice = decimal.Parse(dr["sale_price"].ToString().Trim()),
                        flowNo = flow_no,
                        itemName = dr["item_name"].ToString().Trim(),
                        itemNo = dr["item_no"].ToString().Trim(),
                        itemSubno = dr["item_subno"].ToString().Trim(),
                        itemSubname = dr["item_subname"].ToString().Trim(),
                        itemRemark = dr["item_remark"].ToString().Trim(),
                        itemSize = dr["item_size"].ToString().Trim() == "" ? "均码" : dr["item_size"].ToString().Trim(),
                        operId = dr["oper_id"].ToString().Trim(),
                        operDate = DateTime.Parse(dr["oper_date"].ToString().Trim()).ToString("13766"),
                        operName = dr["oper_name"].ToString().Trim(),
                        productArea = dr["product_area"].ToString().Trim(),
                        saleMan = dr["sale_man"].ToString().Trim(),
                        saleManName = dr["sale_man_name"].ToString().Trim(),
                        saleQty = decimal.Parse(dr["sale_qty"].ToString().Trim()),
                        saleAmt = decimal.Parse(dr["sale_amt"].ToString().Trim()),
                        saleWay = dr["sale_way"].ToString().Trim(),
                        supNo = dr["sup_no"].ToString().Trim(),
                        supName = dr["sup_name"].ToString().Trim(),
                        unitNo = dr["unit_no"].ToString().Trim(),
                        unitName = dr["unit_name"].ToString().Trim(),
                        specFlag = dr["special_flag"].ToString().Trim(),
                        sourcePrice = decimal.Parse(dr["source_price"].ToString().Trim()),
                        reasonNo = dr["reason_no"].ToString().Trim(),
                        reasonInfo = dr["reason_info"].ToString().Trim(),
                    });
                }

                // The whole pay object, with its main record, change part and details, is sent as
                // one JSON body.
                string resp = HttpHelper.ZBLPostWebRequest("722382", key, JsonTools.JavaObjectToJson(pay),
                    System.Text.Encoding.UTF8, GlobalHelper._Global._MiddleWareArgs.HttpsTls);


                // The reply is logged before parsing, as in SaveVipInfo.
                GlobalHelper._Global.WriterPayLogToDataBase("722480", resp);
              
                var resultInf = JsonTools.JavaJsonToObject<saveflow_result>(resp);
               
                int httpcode = resultInf.code;
                switch (httpcode)
                {
                    case 200:

                        // The same 200 rule as in SaveVipInfo applies: data must be present. Both
                        // outcomes append the raw reply to the message.
                        if (resultInf.data == null)
                        {
                            return new W82ZBLSavOrderInfo() { state = false, message = "722500" + resp };
                        }
                        else
                        {
                            return new W82ZBLSavOrderInfo() { state = true, message = "722520" + resp };
                        }

                    case 201:

                         return new W82ZBLSavOrderInfo() { state = false, message = "715668" };
                    case 401:

                        return new W82ZBLSavOrderInfo() { state = false, message = "715686" };
                    case 403:

                        return new W82ZBLSavOrderInfo() { state = false, message = "715714" };
                    case 404:
                        return new W82ZBLSavOrderInfo() { state = false, message = "715736" };


                    default:
                        return new W82ZBLSavOrderInfo() { state = false, message = resp };
                }



            }
            catch (Exception ex)
            {
                // Only the exception message is logged here, and the same text is returned.
                GlobalHelper._Global.WriterErrorLogToDataBase("722540", ex.Message);
                return new W82ZBLSavOrderInfo() { state = false, message = ex.Message };
            }

        }

        /// <summary>
        /// 生成支付
        /// </summary>
        /// <param name="branch_no">帐套</param>
        /// <param name="flow_no">流水号</param>
        /// <param name="shop_id">门店编号</param>
        /// <param name="mobile_no">手机号</param>
        /// <param name="sale_amt">金额，元</param>
        /// <param name="details">商品数据</param>
        /// <param name="other1">保留字1</param>
        /// <param name="other2">保留字2</param>
        /// <param name="other3">保留字3</param>
        /// <returns></returns>
        public static W82RetMsg ZBLPay(string branch_no, string flow_no, string shop_id, string mobile_no,
            decimal sale_amt, string details, string other1, string other2, string other3)
        {
            try
            {
                // Removes every occurrence of that text from the incoming JSON before it is
                // deserialized into goods_details.
                details = details.Replace("comm.goods", "");
                var goods_detail = JsonTools.JavaJsonToObject<goods_details>(details);


                List<new_goods> newDetails = null;
                // A null parse result or a missing detail list leaves newDetails null, so the
                // request is sent with goods set to null rather than an empty list.
                if (goods_detail != null && goods_detail.detail != null)
                {
                    newDetails = new List<new_goods>();
                    foreach (var good in goods_detail.detail)
                    {
                        // price and quantity arrive as strings and are parsed to decimal; a
                        // non-numeric value throws before any key check or request is made.
                        newDetails.Add(new new_goods
                        {
                            id = good.id,
                            name = good.name,
                            price = decimal.Parse(good.price),
                            quantity = decimal.Parse(good.quantity)
                        });
                    }
                }
                // The key check comes after the goods parsing, so bad goods data fails even when
                // no key is available.
                if (!isSendKey) SendKey();
                if (!isSendKey) return new W82RetMsg() { State = false, Msg = "715510" };
                // amount is the yuan amount times 100 converted to int, so 12.34 becomes 1234.
                // Convert.ToInt32 rounds a half to the nearest even number, so 0.125 yuan (12.5)
                // becomes 12. shop_id is parsed as an int here, not as a long as in GetVipInfo.
                string resp = HttpHelper.ZBLPostWebRequest("722576", key, JsonTools.JavaObjectToJson(new
                {
                    order_no = flow_no,
                    shop_id = int.Parse(shop_id),
                    mobile_no = mobile_no,
                    goods = newDetails,
                    amount = Convert.ToInt32(sale_amt * 100),
                }),
                    System.Text.Encoding.UTF8, GlobalHelper._Global._MiddleWareArgs.HttpsTls);


                // Unlike SaveVipInfo and SaveOrder, this method does not log the reply before
                // parsing.
                var resultInf = JsonTools.JavaJsonToObject<saveflow_result>(resp);
                int httpcode = resultInf.code;
                switch (httpcode)
                {
                    case 200:

                        // A 200 also fails when data, read as text, equals the fixed Chinese text
                        // compared here; only other non-null data counts as success.
                        if (resultInf.data == null || resultInf.data.ToString() == "判断为用券商品B")
                        {
                            return new W82RetMsg() { State = false, Msg = "722682"+ resp };
                            
                        }
                        else
                        {
                            return new W82RetMsg() { State = true, Msg = "722700" + resp };
                        }

                    case 201:

                        return new W82RetMsg() { State = false, Msg = "715668" };
                    case 401:

                        return new W82RetMsg() { State = false, Msg = "715686"};
                    case 403:

                        return new W82RetMsg() { State = false, Msg = "715714" };
                    case 404:
                        return new W82RetMsg() { State = false, Msg = "715736" };


                    default:
                        return new W82RetMsg() { State = false, Msg = resp };
                }



            }
            catch (Exception ex)
            {
                // The full exception text is logged, while the caller gets a prefix plus the short
                // message.
                GlobalHelper._Global.WriterErrorLogToDataBase("722720", ex.ToString());
                return new W82RetMsg() { State = false, Msg = "722738"+ ex.Message };
            }

        }

        /// <summary>
        /// 支付查询
        /// </summary>
        /// <param name="branch_no"></param>
        /// <param name="flow_no"></param>
        /// <param name="shop_id"></param>
        /// <param name="other1"></param>
        /// <param name="other2"></param>
        /// <param name="other3"></param>
        /// <returns></returns>
        public static Tiger.Alipay.Trade.W82QueryResult ZBLPayQuery(string branch_no, string flow_no, string shop_id, string other1, string other2, string other3)
        {
            try
            {
                // The same key retry as the other methods; a missing key maps to State -1.
                if (!isSendKey) SendKey();
                if (!isSendKey) return new Tiger.Alipay.Trade.W82QueryResult { State = -1, Desc = "715510" };
                // Only the order number and the shop id, parsed as an int, are sent.
                string resp = HttpHelper.ZBLPostWebRequest("722776", key, JsonTools.JavaObjectToJson(new
                {
                    order_no = flow_no,
                    shop_id = int.Parse(shop_id)
                }),
                    System.Text.Encoding.UTF8, GlobalHelper._Global._MiddleWareArgs.HttpsTls);


                var resultInf = JsonTools.JavaJsonToObject<saveflow_result>(resp);
            
                int httpcode = resultInf.code;
                switch (httpcode)
                {
                    case 200:
                        // A 200 without data is reported as State -1.
                        if (resultInf.data == null)
                        {
                            return new Tiger.Alipay.Trade.W82QueryResult { State = -1, Desc = "722886" + resp };
                        }
                        // data is turned into text and matched against fixed values: two of them
                        // give State 2, two give State 1, three give State -1, and any other value
                        // falls back to State 2.
                        string payState = resultInf.data.ToString();
                        switch (payState)
                        {
                            case "14526":
                            case "8150":
                                return new Tiger.Alipay.Trade.W82QueryResult { State = 2, Desc = "722922" + resp };
                            case "14534":
                            case "12292":
                                return new Tiger.Alipay.Trade.W82QueryResult { State = 1, Desc = "722936" + resp };
                            case "14542":
                            case "722910":
                            case "722916":
                                return new Tiger.Alipay.Trade.W82QueryResult { State = -1, Desc = "722952" + resp };
                            default:
                                return new Tiger.Alipay.Trade.W82QueryResult { State = 2, Desc = "722978" + resp };
                        }
                    // Service-level failures and unknown codes all give State -1, unlike the catch
                    // block.
                    case 201:
                        return new Tiger.Alipay.Trade.W82QueryResult { State = -1, Desc = "715668" };
                    case 401:


                        return new Tiger.Alipay.Trade.W82QueryResult { State = -1, Desc = "715686" };
                    case 403:
                        return new Tiger.Alipay.Trade.W82QueryResult { State = -1, Desc = "715714" };
                    case 404:
                        return new Tiger.Alipay.Trade.W82QueryResult { State = -1, Desc = "715736" };


                    default:

                        return new Tiger.Alipay.Trade.W82QueryResult { State = -1, Desc = resp };
                }



            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("723024", ex.ToString());
                // An exception gives State 2 with a fixed description, the same State as an
                // unrecognized payment state, rather than the -1 used for the other failures.
                return new Tiger.Alipay.Trade.W82QueryResult { State = 2, Desc = "723046" };
            }

        }

       
        /// <summary>
        /// The common shape of every reply: the code read by each switch and a message; each reply
        /// class adds its own data field.
        /// </summary>
        private class result_info
        {
            public int code { get; set; }
            public string message { get; set; }
        }
        /// <summary>
        /// Matches the goods JSON that ZBLPay receives once the text removal has been applied.
        /// </summary>
        public class goods_details
        {
            public List<goods> detail { get; set; }
        }
        /// <summary>
        /// An incoming item, with price and quantity as strings that ZBLPay parses.
        /// </summary>
        public class goods
        {
            public string id { get; set; }
            public string name { get; set; }
            public string quantity { get; set; }//数量
            public string price { get; set; }//单价（分）
        }
        /// <summary>
        /// An outgoing item sent with the payment request; it has the same fields as goods, but
        /// with decimal numbers.
        /// </summary>
        public class new_goods
        {
            public string id { get; set; }
            public string name { get; set; }
            public decimal quantity { get; set; }//数量
            public decimal price { get; set; }//单价（分）
        }

        /// <summary>
        /// The member lookup reply: data deserializes directly into W82ZBLVipInfo, which GetVipInfo
        /// returns.
        /// </summary>
        private class getvip_result : result_info
        {
            public W82ZBLVipInfo data { get; set; }
        }

        /// <summary>
        /// The member save reply; data is kept untyped because only its presence is checked.
        /// </summary>
        private class edittvip_result : result_info
        {
            public object data { get; set; }
        }
        /// <summary>
        /// Shared by the sale upload, the payment and the payment query; the query reads data as
        /// text to decide the state.
        /// </summary>
        private class saveflow_result : result_info
        {
            public object data { get; set; }
        }
    }
}
