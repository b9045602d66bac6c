/*
 * Saves a primary distribution (sale) sheet received as JSON and looks up sale-flow records for a
 * branch, both against the co_* tables through the shared DB helper. TYInsertBaseSaleSheetByOne
 * deserializes the sheet and reserves the next number from the co_sequence counter inside one
 * transaction. It then inserts the master row and each detail row, and commits only after every
 * statement has run. CheckSheetMaster and CheckSheetDetail guard the insert by returning false
 * with a message on the first empty required field. TYGetSaleflowsByOneFlow runs a parameterized
 * select and returns a JSON envelope whose RetValue holds the rows, themselves JSON-encoded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;

using System.Resources;
using System.CodeDom;
using System.CodeDom.Compiler;


using Tiger.Global;
using Tiger.Utility;
using Tiger.Utility.DbAccess;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;


namespace Tiger.MiddleWare.Service.BLL
{
    internal partial class ElementaryHelper 
    {
        #region 初级配送单写入*按一个完整数据的JSON格式写入
        /// <summary>
        /// 初级配送单写入
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public static W82RetMsg TYInsertBaseSaleSheetByOne(object sheet, ref string sheetNo)
        {
            // Cleared first so callers see an empty number on every path except a successful
            // commit, where it is set to the generated sheet number.
            sheetNo = "";
            W82RetMsg retMsg = new W82RetMsg();

            // The argument must be a JSON string; null or empty returns this message without
            // touching the database.
            if (string.IsNullOrEmpty((string)sheet))
            {
                retMsg.Msg = "参数为空";
                return retMsg;
            }

            W82CoSaleSheet saleSheet = JsonTools.JavaJsonToObject<W82CoSaleSheet>((string)sheet);

            List<SqlParameter> masterParams = new List<SqlParameter>();
            CreateSqlHelper.GetAttributeSql(saleSheet.Master, SqlType.Insert, ref masterParams);

            // 事务句柄
            IDbTransaction trans = null;

            W82CoSaleSheetMaster master = saleSheet.Master;
            // Branch and customer numbers are trimmed once here and written back to the master
            // later; either being blank stops the save before any connection is opened.
            var crossBranchNo = master.branch_no.Trim();
            var custNo = master.cust_no.Trim();
            if (string.IsNullOrEmpty(crossBranchNo) || string.IsNullOrEmpty(custNo))
            {
                retMsg.State = false;
                retMsg.Msg = "配送门店为空";
                return retMsg;
            }

            // 参数集合
            List<SqlParameter> lstParams = new List<SqlParameter>();
            IDbConnection conn = GlobalHelper._Global.GetDBHelper().GetConnection();

            try
            {
                conn.Open();
                // Stays -1 unless a current counter value is found; the -1 case is handled after
                // the lookup.
                int sequenceNo = -1;
                trans = conn.BeginTransaction(); // 开启事务

                #region 获取电子档号
                // The counter row is read with an exclusive row lock inside the transaction, so
                // concurrent saves wait on it until commit or rollback and cannot be given the
                // same number.
                object oSheetId = null;
                // 获取流水号
                object oSequence = GlobalHelper._Global.GetDBHelper().ExecuteScalar(trans, "SELECT sheet_sequence FROM co_sequence WITH (XLOCK, ROWLOCK)", null);
                if (oSequence != null)
                {
                    // When sheet_sequence equals '19700101', the counter is read with no date
                    // filter and keeps running. Otherwise only a sheet_id stamped with today's
                    // sequence_date counts, so the number restarts on a new day.
                    if (oSequence.ToString().Trim() == "19700101")
                    {
                        oSheetId = GlobalHelper._Global.GetDBHelper().ExecuteScalar(trans, "SELECT sheet_id FROM co_sequence", null);
                    }
                    else
                    {
                        oSheetId = GlobalHelper._Global.GetDBHelper().ExecuteScalar(trans, "SELECT sheet_id FROM co_sequence WHERE sequence_date = '" + DateTime.Now.ToString("yyyy-MM-dd") + "'", null);
                    }
                    if (oSheetId != null)
                    {
                        sequenceNo = Convert.ToInt32(oSheetId.ToString());
                    }
                }
                else
                {
                    retMsg.State = false;
                    retMsg.Msg = "电子档号序列表id有误";
                    GlobalHelper.RollBack(trans);
                    return retMsg;
                }

                // No usable value: in the '19700101' mode this is an error; otherwise it means the
                // stored date is not today, so sheet_id is reset to 0.
                if (sequenceNo == -1)
                {
                    if (oSequence.ToString().Trim() == "19700101")
                    {
                        retMsg.State = false;
                        retMsg.Msg = "电子档号序列号有误";
                        GlobalHelper.RollBack(trans);
                        return retMsg;
                    }
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, "UPDATE co_sequence SET sheet_id = 0", null);
                }
                // Example: the first save of a day has sequenceNo -1, which becomes 0 and is
                // stored with today's date; the next save reads 0 and gets 1.
                sequenceNo++;

                if (oSequence.ToString().Trim() == "19700101")
                {
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, "UPDATE co_sequence SET sheet_id = " + sequenceNo + " WHERE sheet_sequence = '19700101'", null);
                }
                else
                {
                    // Stamps today's date alongside the new value, which is what the date-filtered
                    // read above matches on the next call.
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, "UPDATE co_sequence SET sheet_id = " + sequenceNo + ", sequence_date = '" + DateTime.Now.ToString("yyyy-MM-dd") + "'", null);
                }

                string prefix = null;
                object oPrefix = GlobalHelper._Global.GetDBHelper().ExecuteScalar(trans, "SELECT sheet_prefix FROM co_sequence", null);
                if (oPrefix != null && !string.IsNullOrEmpty(oPrefix.ToString()))
                {
                    prefix = oPrefix.ToString().Trim();
                }
                else
                {
                    retMsg.State = false;
                    retMsg.Msg = "电子档号前缀为空";
                    GlobalHelper.RollBack(trans);
                    return retMsg;
                }

                // The number is "PS", the trimmed prefix, today's yyyyMMdd and the counter
                // left-padded to four digits, e.g. counter 7 gives "0007". Counters above 9999
                // keep all their digits, so the number grows longer.
                string sequence = "PS" + prefix + DateTime.Now.ToString("yyyyMMdd") + sequenceNo.ToString().PadLeft(4, '0');
                #endregion

                #region 写入主表
                W82CoSaleSheetMaster masterTemp = saleSheet.Master;

                // Validation runs after the counter has been advanced within the transaction; on
                // failure the message from CheckSheetMaster is returned as is.
                retMsg.State = CheckSheetMaster(masterTemp, ref retMsg.Msg);
                if (!retMsg.State)
                {
                    return retMsg;
                }

                masterTemp.sheet_no = sequence.Trim();
                masterTemp.cust_no = custNo.Trim();
                masterTemp.branch_no = crossBranchNo.Trim();

                // Both amount fields of the master are overwritten with this sum of detail line
                // totals, so whatever the JSON carried for them is ignored; a sheet with no
                // details gives 0.
                decimal total = saleSheet.Details.Sum(x => x.line_total);

                // An incoming approve_flag of true is inserted as false, and the flag is
                // remembered so approve_date can be stamped after the insert.
                bool onlySave = masterTemp.approve_flag;
                if (onlySave)
                {
                    masterTemp.approve_flag = false;
                }

                // 拼接SQL
                string sql = CreateSqlHelper.GetAttributeSql(masterTemp, SqlType.Insert, ref lstParams);
                // First throws if the generated parameter list lacks these names; the exception is
                // caught below and the transaction is rolled back.
                lstParams.First(x => x.ParameterName == "@done_total_amt").Value = total;
                lstParams.First(x => x.ParameterName == "@tax_total_amt").Value = total;

                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, sql, lstParams.ToArray());
                // Cleared because GetAttributeSql appends to the same list by reference, and the
                // detail inserts reuse it.
                lstParams.Clear();
                #endregion

                #region 写入明细
                // Each detail is validated, then given the new sheet number and a 1-based line
                // number in list order, overwriting any values from the JSON.
                for (int i = 0; i < saleSheet.Details.Count(); i++)
                {
                    retMsg.State = CheckSheetDetail(saleSheet.Details[i], ref retMsg.Msg);
                    if (!retMsg.State)
                    {
                        return retMsg;
                    }

                    saleSheet.Details[i].sheet_no = sequence.Trim();
                    saleSheet.Details[i].line_no = i + 1;

                    sql = CreateSqlHelper.GetAttributeSql(saleSheet.Details[i], SqlType.Insert, ref lstParams);

                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, sql, lstParams.ToArray());

                    lstParams.Clear();
                }
                #endregion

                // 更新序列表
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans,
                    "UPDATE co_sequence SET last_sheet_no = @sheetid",
                    new SqlParameter("@sheetid", sequence));

                // 更新主表
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, "UPDATE co_sale_sheet_master SET created = GETDATE() WHERE sheet_no = '" + sequence + "'", null);
                // Uses the flag captured before the insert, since the master's approve_flag has
                // already been set to false.
                if (onlySave)
                {
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, "UPDATE co_sale_sheet_master SET approve_date = GETDATE() WHERE sheet_no = '" + sequence + "'", null);
                }

                retMsg.State = true;
                retMsg.Msg = "保存成功";
                // sheetNo is assigned only after the commit call, so a commit exception leaves it
                // empty and falls through to the catch.
                GlobalHelper.Commit(trans);
                sheetNo = sequence;
                return retMsg;
            }
            catch (Exception ex)
            {
                // The message returned to the caller includes the full exception text; trans is
                // null only if the failure happened before BeginTransaction.
                GlobalHelper.WriteLog(GlobalHelper._Global, "TYInsertBaseSaleSheetByOne", "插入时异常 -> " + ex.ToString());
                retMsg.State = false;
                retMsg.Msg = "保存失败" + ex.ToString();
                if (trans != null)
                {
                    GlobalHelper.RollBack(trans);
                }
            }
            finally
            {
                // Disposal happens on every exit, including the early returns inside the try.
                if (conn != null)
                    conn.Dispose();
            }

            return retMsg;
        }

        /// <summary>
        /// 检查销售单主表
        /// </summary>
        /// <param name="master"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        static bool CheckSheetMaster(W82CoSaleSheetMaster master, ref string msg)
        {
            // Checks run in order and stop at the first empty field, so msg names only one missing
            // field.
            if (string.IsNullOrEmpty(master.work_date))
            {
                msg = "业务日期为空";
                return false;
            }
            if (string.IsNullOrEmpty(master.oper_date))
            {
                msg = "经营日期为空";
                return false;
            }
            if (string.IsNullOrEmpty(master.pay_date))
            {
                msg = "回款日期为空";
                return false;
            }
            if (string.IsNullOrEmpty(master.oper_id))
            {
                msg = "经营员为空";
                return false;
            }

            return true;
        }

        /// <summary>
        /// 检查销售单明细
        /// </summary>
        /// <param name="detail"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        static bool CheckSheetDetail(W82CoSaleSheetDetail detail, ref string msg)
        {
            if (string.IsNullOrEmpty(detail.item_no))
            {
                msg = "商品编号为空";
                return false;
            }

            return true;
        }

        /// <summary>
        /// 检查商品资料
        /// </summary>
        /// <param name="item"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        static bool CheckItem(object item, ref string msg)
        {
            // The argument is cast to W82ItemInfo at each check, so any other type throws
            // InvalidCastException; a missing date or one equal to 1900-01-01 counts as empty.
            var modiDate = ((W82ItemInfo)item).create_date;
            if (!modiDate.HasValue || modiDate.Value.ToString("yyyy-MM-dd") == "1900-01-01")
            {
                msg = "日期为空";
                return false;
            }

            modiDate = ((W82ItemInfo)item).oper_date;
            if (!modiDate.HasValue || modiDate.Value.ToString("yyyy-MM-dd") == "1900-01-01")
            {
                msg = "经营日期为空";
                return false;
            }

            if (string.IsNullOrEmpty(((W82ItemInfo)item).item_no))
            {
                msg = "商品编码为空";
                return false;
            }
            if (string.IsNullOrEmpty(((W82ItemInfo)item).item_name))
            {
                msg = "商品名称为空";
                return false;
            }
            if (string.IsNullOrEmpty(((W82ItemInfo)item).item_clsno))
            {
                msg = "类别为空";
                return false;
            }
            if (string.IsNullOrEmpty(((W82ItemInfo)item).unit_no))
            {
                msg = "单位为空";
                return false;
            }

            return true;
        }

        #endregion

        #region 订单流向跟踪查询
        /// <summary>
        /// 订单流向跟踪查询
        /// </summary>
        /// <param name="branchNO"></param>
        /// <param name="flowNO"></param>
        /// <returns></returns>
        public static string TYGetSaleflowsByOneFlow(object branchNO, object flowNO)
        {
            W82NewRetMsg retMsg = new W82NewRetMsg();
            List<W82SaleFlow> lst = new List<W82SaleFlow>();
            W82SaleFlow model = new W82SaleFlow();

            try
            {
                // The column list comes from W82SaleFlow's mapped properties; if it is empty, the
                // method returns null rather than a JSON envelope.
                string sql = "SELECT " + CreateSqlHelper.GetAttributeNamesForSql(typeof(W82SaleFlow));

                if (string.IsNullOrEmpty(sql))
                {
                    return null;
                }

                sql = sql + " FROM co_sale_flow WHERE flow_no = @flow_no AND branch_no = @branch_no";

                using (IDbConnection conn = GlobalHelper._Global.GetDBHelper().GetConnection())
                {
                    conn.Open();
                    // Values are passed as parameters, and null arguments are sent as empty
                    // strings.
                    IDbDataParameter[] parameters = new IDbDataParameter[]
                    {
                        new SqlParameter("@flow_no", flowNO ?? string.Empty),
                        new SqlParameter("@branch_no", branchNO ?? string.Empty)
                    };
                    // The helper's result is cast to DataSet, and only the first table is read.
                    DataSet ds = (DataSet)GlobalHelper._Global.GetDBHelper().ExecuteReader(conn, sql, parameters);
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            // Each row is mapped to a new W82SaleFlow. The list is serialized to
                            // JSON first and that string becomes RetValue inside the serialized
                            // envelope, so callers decode twice.
                            model = dr.ToNewObject<W82SaleFlow>();
                            lst.Add(model);
                        }
                        retMsg.State = true;
                        retMsg.RetValue = JsonTools.JavaObjectToJson(lst);
                        return JsonTools.JavaObjectToJson(retMsg);
                    }
                    else
                    {
                        retMsg.State = false;
                        retMsg.Message = "没有找到记录";
                        return JsonTools.JavaObjectToJson(retMsg);
                    }
                }
            }
            catch (Exception ce)
            {
                // Failures are logged with the full exception, but the caller only gets State
                // false and a fixed message.
                GlobalHelper.WriteLog(GlobalHelper._Global, "TYGetSaleflowsByOneFlow", "异常 -> " + ce.ToString());
                retMsg.State = false;
                retMsg.Message = "取数失败";
            }

            return JsonTools.JavaObjectToJson(retMsg);
        }
        #endregion
    }
}
