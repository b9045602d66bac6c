/*
 * Takes point-of-sale orders, either as one JSON order in sheetdata or as a JSON array in a file
 * under the serial's temp data folder, and inserts them as rows in sale_flow and pay_flow. Execute
 * picks the source, and DataOper gives each order a flow number and runs one SQL batch per order.
 * GetFlowNo supplies only the first flow number; later ones are counted up in memory. SetDbHelper
 * has to run first because every query goes through dbHelper. The JSON reply carries the flow
 * numbers joined by commas, and a file source is renamed from _LastData to _CachedData once every
 * order succeeds.
 */
namespace Tiger.App.Service.Request
{
    using Globals.Result;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Tiger.App.Service.InterFace;
    using Tiger.App.Service.Models;
    using Tiger.App.Service.Tool;
    using Tiger.App.Service.Utility;

    public class pos_sale_entry_request : base_request, IRequest
    {
        private string _filename;
        private string _sheetdata;

        public string filename
        {
            get { return _filename; }
            set { _filename = value; }
        }
        public string sheetdata { get { return _sheetdata; } set { _sheetdata = value; } }

        public string Execute()
        {
            SetDbHelper();
            // A non-empty sheetdata holds a single order object rather than a list, and it takes
            // priority, so filename is then ignored.
            if (!string.IsNullOrEmpty(sheetdata))  //直接将销售单数据包传过来
            {
                List<PosOrder> posOrders = new List<PosOrder>();

                posOrders.Add(JsonConvert.DeserializeObject<PosOrder>(sheetdata));
                return JsonConvert.SerializeObject(DataOper(posOrders));
            }

            // "data" is appended with no separator, so the folder name is the temp path followed
            // directly by "data".
            string path = Tiger.App.Service.Utility.Utility.getCurrentPath(serial_no, "temp") + "data";
            // filename acts as a search pattern inside that folder, and a name containing
            // directory or volume separators or ".." is treated as not found.
            string[] files = IsPlainFileName(filename) ? Directory.GetFiles(path, filename) : new string[0];

            if (files.Count<string>() <= 0)
            {
                TigerResult<string> res1 = new TigerResult<string>(false, "请检查数据包是否完整");
                res1.ErrKey = "package_not_found";
                return JsonConvert.SerializeObject(res1);
            }

            // Only the first matching file is read, even when the pattern matches several.
            List<PosOrder> orders = JsonConvert.DeserializeObject<List<PosOrder>>(File.ReadAllText(files[0]));
            TigerResult<string> res = DataOper(orders);
            // When DataOper reports failure, the file keeps its _LastData name.
            if (res.Result)
            {
                FileInfo finfo = new FileInfo(files[0]);
                finfo.MoveTo(path + @"\" + finfo.Name.Replace(@"_LastData", @"_CachedData"));
            }
            return JsonConvert.SerializeObject(res);
        }
        /// <summary>
        /// 销售单数据处理 
        /// 插入数据库
        /// </summary>
        /// <param name="objs"></param>
        /// <returns></returns>
        private TigerResult<string> DataOper(List<PosOrder> objs)
        {
            // bills collects the flow number of each order processed, separated by commas, and
            // becomes the result data.
            string bills = "";
            string flowno = "";
            foreach (PosOrder order in objs)
            {
                Logs.Error("销售请求参数", JsonTools.SerializeObject(order));

                // The payment insert reads order.vip.vip_no, so a missing vip is replaced with an
                // empty VipInfo.
                if(order.vip==null){

                    order.vip=new VipInfo();
                }
                // Only the first order queries the database. Later ones strip the current order's
                // branch, terminal and day prefix and add one; for example, prefix P with P0007
                // gives 8, which becomes P0008. Padding is to four digits, so the suffix grows
                // past 9999.
                if (flowno == "")
                {
                    flowno = GetFlowNo(order.branch_no, order.terminal);
                }
                else
                {
                    //获取饱满流水号
                    string billno = order.branch_no + order.terminal + DateTime.Now.ToString("yyyyMMdd");
                    string tempflowno = flowno.Replace(billno, "");
                    tempflowno = (Convert.ToInt64(tempflowno) + 1).ToString();
                    flowno = billno + tempflowno.PadLeft(4, '0');
                }
                if (bills != "")
                {
                    bills += ",";
                }
                bills += flowno;
                StringBuilder detailSql = new StringBuilder();
                // Detail lines are numbered from 1 within each order.
                int i = 1;
                foreach (PosDetails det in order.details)
                {
                    // The price is passed as both source and sale price, and the amount is price
                    // times quantity, for example 2.50 × 3 = 7.50. sale_no becomes sale_man.
                    detailSql.Append(GetsaleflowSql(i, flowno, order.branch_no, det.item_no, det.price, 
                        det.price, det.order_qty, det.price * det.order_qty, "", order.sale_no));
                    i++;
                }


                // An order without a payment writes only sale_flow rows.
                if (order.payment != null)
                {
                    string pay_way = "";
                    // WX is stored as VX and ZFB as ZFB, while CASH and any other value are stored
                    // as an empty pay_way.
                    if (order.payment.pay_way == "WX")
                    {
                        pay_way = "VX";
                    }
                    if (order.payment.pay_way == "ZFB")
                    {
                        pay_way = "ZFB";
                    }

                    if (order.payment.pay_way == "CASH")
                    {
                        pay_way = "";
                    }
                    // The payment row uses flow_id "0", the order total as the sale amount and RMB
                    // at rate 1, and it stores the buyer in other1 and trade_no in other2.
                    detailSql.Append(GetpayflowSql("0", flowno, order.total_amt, order.branch_no, pay_way, "",
                        "", order.vip.vip_no, "RMB", 1, order.payment.amount,
                        order.sale_no, order.payment.buyer, order.payment.trade_no));
                }
                TigerResult<int> res = DataService.ExecuteNonQuery(dbHelper,
                    detailSql.ToString());

                // The first failing order ends processing with its error, and later orders in the
                // list are not attempted.
                if (!res.Result)
                {
                    Logs.Error("销售SQL转换失败", detailSql.ToString());
                    Logs.Error("销售SQL执行失败", res.ErrMessage);
                    return new TigerResult<string>(false, res.ErrMessage)
                    {
                        ErrKey = res.ErrKey
                    };
                }
            }

            return new TigerResult<string>(bills);
        }

        /// <summary>
        /// Finds the highest flow_no that starts with branch, terminal and today's yyyyMMdd and
        /// adds one. With no match it returns the prefix plus 0001, and a maximum ending in 0042
        /// yields 0043. A failed query throws with the error key and message.
        /// </summary>
        private string GetFlowNo(string branch_no, string terminal)
        {

            string prefix = branch_no + terminal + DateTime.Now.ToString("yyyyMMdd");
            string sql = @"select  max(flow_no) flowno from sale_flow where flow_no like '{0}%' ";

            TigerResult<object> res = DataService.ExecuteScalar(dbHelper, string.Format(sql, SqlValue(prefix)));

            if (res.Result)
            {

                string flowno;
                if (res.Data == null || res.Data.ToString()=="")
                {
                    flowno = "1";  //返回1
                }
                else
                {
                    //获取饱满流水号
                    flowno = res.Data.ToString();

                    // Keeps only the digits after the prefix for the increment.
                    flowno = flowno.Substring(prefix.Length, flowno.Length - prefix.Length);

                    flowno = (Convert.ToInt64(flowno) + 1).ToString();


                }

                return prefix + flowno.PadLeft(4, '0');
            }
            else
            {

                throw new Exception(res.ErrKey + "---" + res.ErrMessage);
            }
        }



        /// <summary>
        /// 销售明细插入语句
        /// </summary>
        /// <param name="flow_id"></param>
        /// <param name="flow_no"></param>
        /// <param name="branch_no"></param>
        /// <param name="item_no"></param>
        /// <param name="source_price"></param>
        /// <param name="sale_price"></param>
        /// <param name="sale_qty"></param>
        /// <param name="sale_amt"></param>
        /// <param name="sale_way"></param>
        /// <param name="sale_man"></param>
        /// <returns></returns>
        private string GetsaleflowSql(int flow_id, string flow_no, string branch_no, string item_no,
    decimal source_price, decimal sale_price, decimal sale_qty, decimal sale_amt, string sale_way, string sale_man)
        {
            // An empty sale_man falls back to the request's oper_id. Placeholder {1} appears
            // twice, so sale_bill always equals flow_no, and status is fixed to N.
            if(string.IsNullOrEmpty(sale_man)){
                sale_man=oper_id;
            }
            string sql = @"insert into sale_flow(flow_id,flow_no,branch_no,item_no,source_price,sale_price,sale_qty,"
    +"sale_amt,sale_way,ret_amt,ret_qty,other1,sale_bill,sale_man,other2,status,crt_time,comments)"
    +"values('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','0','0',null,'{1}','{9}',null,'N','','') ";

            return string.Format(sql,flow_id, SqlValue(flow_no), SqlValue(branch_no), SqlValue(item_no),
    source_price, sale_price, sale_qty, sale_amt, SqlValue(sale_way), SqlValue(sale_man), "0");
        }

        /// <summary>
        /// 支付流水插入语句
        /// </summary>
        /// <returns></returns>
        private string GetpayflowSql(string flow_id, string flow_no, decimal sale_amt, string branch_no
            , string pay_way, string sale_way, string card_no, string vip_no, string coin_no, decimal coin_rate, decimal pay_amt,
                                    string sale_man, string other1, string other2)
        {
            // As with sale rows, an empty sale_man becomes oper_id. {11} fills both sale_man and
            // client_id, shr_flag is "0", and other3 is branch_no followed by flow_no.
            if(string.IsNullOrEmpty(sale_man)){
                sale_man=oper_id;
            }
            string sql = @"insert into pay_flow(flow_id,flow_no,sale_amt,branch_no,pay_way,sale_way,idcard_no,vip_no,"
+"coin_no,coin_rate,pay_amt,sale_man,shr_flag,other1,other2,other3,client_id) "
+" values('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}','{12}','{13}','{14}','{15}','{11}')";

            return string.Format(sql,
                SqlValue(flow_id), SqlValue(flow_no), sale_amt, SqlValue(branch_no)
               , SqlValue(pay_way), SqlValue(sale_way), SqlValue(card_no), SqlValue(vip_no), SqlValue(coin_no), coin_rate, pay_amt,
                                        SqlValue(sale_man), "0", SqlValue(other1), SqlValue(other2), SqlValue(branch_no + flow_no));

        }

        /// <summary>
        /// Doubles single quotes so a value cannot end the quoted SQL literal it is formatted into;
        /// null stays null and formats as empty text.
        /// </summary>
        private static string SqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns true for null, and false for names holding a directory or volume separator or
        /// "..", which keeps the file lookup inside the data folder.
        /// </summary>
        private static bool IsPlainFileName(string name)
        {
            if (name == null)
            {
                return true;
            }
            return name.IndexOfAny(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar, Path.VolumeSeparatorChar }) < 0
                && !name.Contains("..");
        }


        /// <summary>
        /// Returns the fixed identifier of this request type.
        /// </summary>
        public string RequestName()
        {
            return "pos_sale_entry_request";
        }
    }

}
