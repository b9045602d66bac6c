/*
 * Two static helpers for sale sheets, both using the "default" connection, database and log from
 * GlobalHelper._Global. The first reads a sheet's master and detail rows by sheet number, maps
 * each row to an object and returns the sheet as JSON through an out parameter. The second parses
 * a JSON sheet and, in one transaction, takes a new sheet number from a counter table. It then
 * inserts the master and detail rows, updates sales plan quantities and writes approval records.
 * Both report their outcome in a W82RetMsg and log any exception before returning a short message.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using Tiger.Global;
using System.Net.Sockets;
using System.Drawing.Imaging;
using Tiger.Utility;
using Tiger.MiddleWare.Models;


namespace Tiger.MiddleWare.Service.BLL
{
    partial class ElementaryHelper
    {
        /// <summary>
        /// 查询基本销货单据根据单据编号
        /// </summary>
        /// <param name="data">返回传入数据</param>
        /// <param name="sheetNo">单据编号</param>
        /// <returns>执行返回结果</returns>
        public static W82RetMsg TYGetBaseSaleSheetBySheetNo(out string data, object sheetNo)
        {
            W82RetMsg retMsg = new W82RetMsg();

            // Starts empty and is serialized as-is at the end, so a sheet number with no matching
            // rows still produces JSON, just without Master or Details.
            W82CoSaleSheet baseSaleSheet = new W82CoSaleSheet();
            try
            {
                // GetAttributeSql fills this list for both master and detail, but the two queries
                // below pass their own @sheet_no parameter instead of this list.
                List<SqlParameter> param = new List<SqlParameter>();

                //检测主表对象特性标签  
                string sql = CreateSqlHelper.GetAttributeSql(new W82CoSaleSheetMaster(), SqlType.Select, ref param);

                // Returns before any connection is opened when the master type yields no SELECT
                // text.
                if (EmptyHelper.isEmpty(sql))
                {
                    data = null;

                    retMsg.State = false;
                    retMsg.Msg = "SQL语句不能为空";

                    return retMsg;
                }

                string strWhere = "";

                // The number is checked only after the master SQL is built, so an empty SQL result
                // is reported ahead of an empty sheet number.
                if (EmptyHelper.isEmpty(sheetNo))
                {
                    retMsg.Msg = "单据编号为空";
                    retMsg.State = false;

                    data = null;

                    return retMsg;
                }

                // Master and detail queries filter on the same parameter name; each call below
                // gets its own SqlParameter built from the trimmed number.
                strWhere = " where sheet_no = @sheet_no ";

                sql += strWhere;

                string sqlDetail = CreateSqlHelper.GetAttributeSql(new W82CoSaleSheetDetail(), SqlType.Select, ref param);

                sqlDetail = sqlDetail + " where sheet_no = @sheet_no ";

                // One connection serves both queries and is disposed by the using block on every
                // path, including exceptions.
                using (IDbConnection connection = GlobalHelper._Global.ConnCollection["default"].GetConnection())
                {
                    connection.TryOpen();

                    DataSet ds = GlobalHelper._Global.DatabaseCollection["default"].ExecuteDataSet(connection, sql, new IDbDataParameter[] { new SqlParameter("@sheet_no", sheetNo.TrimStr()) });

                    DataSet dsDetail = GlobalHelper._Global.DatabaseCollection["default"].ExecuteDataSet(connection, sqlDetail, new IDbDataParameter[] { new SqlParameter("@sheet_no", sheetNo.TrimStr()) });

                    if ((ds != null && ds.Tables.Count != 0) || ds.Tables[0].Rows.Count > 0)
                    {
                        if ((dsDetail != null && dsDetail.Tables.Count != 0) || dsDetail.Tables[0].Rows.Count > 0)
                        {
                            // Each master row overwrites baseSaleSheet.Master and Details, so if
                            // several rows came back, only the last one would remain in the
                            // result.
                            foreach (DataRow dr in ds.Tables[0].Rows)
                            {
                                // A fresh list per master row keeps details of one master from
                                // mixing with another's.
                                List<W82CoSaleSheetDetail> sheetDetails = new List<W82CoSaleSheetDetail>();

                                //赋值主表对象
                                W82CoSaleSheetMaster baseSaleSheetMaster = new W82CoSaleSheetMaster();

                                //赋值明细对象
                                W82CoSaleSheetDetail baseSaleSheetDetail = new W82CoSaleSheetDetail();

                                //数据绑定
                                baseSaleSheetMaster = dr.DrToClass<W82CoSaleSheetMaster>();


                                // A mapped master with no sheet_no is treated as not found and
                                // stops the loop before Master is assigned.
                                if (EmptyHelper.isEmpty(baseSaleSheetMaster.sheet_no))
                                {
                                    retMsg.State = false;
                                    retMsg.Msg = "未找到对应单据";

                                    break;
                                }

                                //赋值主表
                                baseSaleSheet.Master = baseSaleSheetMaster;

                                // Filters the already loaded detail table in memory; for a master
                                // numbered A0001 the filter string is " sheet_no = 'A0001' ".
                                foreach (DataRow drDetail in dsDetail.Tables[0].Select(string.Format(" {0} = '{1}' ", "sheet_no", baseSaleSheetMaster.sheet_no)))
                                {
                                    //赋值明细
                                    baseSaleSheetDetail = drDetail.DrToClass<W82CoSaleSheetDetail>();

                                    // A detail without sheet_no sets the failure message, yet the
                                    // row is still added and the loop goes on.
                                    if (EmptyHelper.isEmpty(baseSaleSheetDetail.sheet_no))
                                    {
                                        retMsg.State = false;
                                        retMsg.Msg = "未找到对应单据";
                                    }

                                    sheetDetails.Add(baseSaleSheetDetail);

                                    continue;
                                }

                                //赋值明细
                                baseSaleSheet.Details = sheetDetails.ToArray();
                            }
                        }
                    }

                    // The JSON is built from whatever was assigned, which may be an empty sheet.
                    data = ConverterHelper.ObjectToJson(baseSaleSheet);

                    retMsg.State = true;
                    return retMsg;
                }
            }
            catch (Exception ex)
            {
                // The full exception text goes to the log, while the caller receives only the
                // generic message and null data.
                GlobalHelper._Global.LogCollection["default"].Error("ElementaryHelper", "TYGetBaseSaleSheetBySheetNo  错误原因：" + ex.ToString());
                data = null;

                retMsg.Msg = "单据解析出现错误";
                retMsg.State = false;

                return retMsg;
            }
        }

        /// <summary>
        /// 执行自定义添加基本销货单
        /// </summary>
        /// <param name="sheet">单据数据</param>
        /// <param name="sheetNo">返回生成的单据编号</param>
        /// <returns>执行返回结果</returns>
        public static W82RetMsg InsertBaseSaleSheetInfo(object sheet, ref string sheetNo)
        {
            // Cleared first so every early return leaves the caller with an empty number; the real
            // number is set only after commit.
            sheetNo = "";

            W82RetMsg retMsg = new W82RetMsg();

            // Returns before parsing, so a null or empty input never reaches the JSON parser.
            if (EmptyHelper.isEmpty(sheet))
            {
                retMsg.Msg = "传入对象不能为空";

                return retMsg;
            }

            // The input must be a JSON string; the cast and parse run outside the try block, so
            // their exceptions reach the caller unlogged.
            W82CoSaleSheet baseSaleSheet = JsonTools.JavaJsonToObject<W82CoSaleSheet>((string)sheet);

            // The branch and user code come from the current login; the user code later becomes
            // the master's cust_no.
            string branchNo = TelvevioHelper.GetBranchNo();

            string userCode = TelvevioHelper.GetAccessUserInfo().user_code;

            List<SqlParameter> param = new List<SqlParameter>();

            CreateSqlHelper.GetAttributeSql(baseSaleSheet.Master, SqlType.Insert, ref param);

            // Declared outside the try so the catch block can roll back whatever transaction was
            // started.
            IDbTransaction transaction = null;

            if (EmptyHelper.isEmpty(branchNo) || EmptyHelper.isEmpty(userCode))
            {
                retMsg.State = false;
                retMsg.Msg = "未获取到登录用户信息";

                return retMsg;
            }

            using (IDbConnection connection = GlobalHelper._Global.ConnCollection["default"].GetConnection())
            {
                try
                {
                    connection.TryOpen();

                    // -1 marks "no counter row found" and drives the branch below.
                    int sheetCount = -1;

                    // The counter read, counter update and all inserts share this transaction, so
                    // a rollback also undoes the number allocation.
                    transaction = connection.BeginTransaction();  //查询单别档，返回编号  
                    // def_sheet_type selects the numbering mode: "1" keeps one running counter
                    // keyed by type_no, any other value keeps one counter row per calendar day.
                    object defSheetType = GlobalHelper._Global.DatabaseCollection["default"].ExecuteScalar(transaction, "select def_sheet_type from w82_sys_param where key_code = 'CO_SALE_SHEET'", null);


                    if (defSheetType != null)
                    {
                        object countValue;

                        if (defSheetType.ToString().TrimStr() == "1")
                        {
                            // UPDLOCK with HOLDLOCK keeps the counter row locked until commit or
                            // rollback, so concurrent inserts wait here instead of reading the
                            // same count and building the same sheet number.
                            countValue = GlobalHelper._Global.DatabaseCollection["default"].ExecuteScalar(transaction, "select count from co_sale_sheet_sheet_count with (updlock, holdlock) where type_no = 'CO_SALE_SHEET'", null);
                        }
                        else
                        {
                            // The yyyy-MM-dd date string matches the style-120 date that the
                            // insert below writes into sheet_date.
                            countValue = GlobalHelper._Global.DatabaseCollection["default"].ExecuteScalar(transaction, "select count from co_sale_sheet_sheet_count with (updlock, holdlock) where sheet_date = '" + DateTime.Now.ToString("yyyy-MM-dd") + "'", null);
                        }

                        if (countValue != null)
                        {
                            sheetCount = countValue.ToString().ToInt();
                        }
                    }
                    else
                    {
                        retMsg.State = false;
                        retMsg.Msg = "未找到配置档单别配置";

                        transaction.Rollback();

                        return retMsg;
                    }

                    // A missing counter is an error in running-counter mode, but in daily mode it
                    // only means this is the day's first sheet, so a row is created.
                    if (sheetCount == -1)
                    {
                        if (defSheetType.ToString().TrimStr() == "1")
                        {
                            retMsg.State = false;
                            retMsg.Msg = "未找到单别计数配置";

                            transaction.Rollback();

                            return retMsg;
                        }

                        GlobalHelper._Global.DatabaseCollection["default"].ExecuteNonQuery(transaction, "insert into co_sale_sheet_sheet_count(count,sheet_date) values(1,CONVERT(varchar(10),getdate(),120))", null);
                    }
                    // Trace for a day's first sheet: -1 becomes 0, the update sets the newly
                    // inserted row to 0 and the number ends in 0000; the next call reads 0 and
                    // produces 0001.
                    sheetCount = sheetCount + 1;

                    if (defSheetType.ToString().TrimStr() == "1")
                    {
                        // The table always holds the last number handed out, so the next call adds
                        // one to it.
                        GlobalHelper._Global.DatabaseCollection["default"].ExecuteNonQuery(transaction, "update co_sale_sheet_sheet_count set count = " + sheetCount + " where type_no = 'CO_SALE_SHEET'", null);
                    }
                    else
                    {
                        GlobalHelper._Global.DatabaseCollection["default"].ExecuteNonQuery(transaction, "update co_sale_sheet_sheet_count set count = " + sheetCount + " where sheet_date = '" + DateTime.Now.ToString("yyyy-MM-dd") + "'", null);
                    }

                    object sheet_type = GlobalHelper._Global.DatabaseCollection["default"].ExecuteScalar(transaction, "select prefix_no from co_sheet_type where sheet_type = 'CO_SALE_SHEET'", null);

                    string retSheetType = "";

                    // A missing or empty prefix rolls back, so the counter increment is undone as
                    // well.
                    if (sheet_type != null && EmptyHelper.isNotEmpty(sheet_type.ToString()))
                    {
                        retSheetType = sheet_type.ToString().TrimStr();
                    }
                    else
                    {
                        retMsg.State = false;
                        retMsg.Msg = "未找到配置档单别信息";
                        transaction.Rollback();

                        return retMsg;
                    }



                    // With prefix AB and count 7 the number is AB, then today's yyyyMMdd, then
                    // 0007; counts above 9999 give five digits because PadLeft never truncates.
                    string sign = retSheetType + DateTime.Now.ToString("yyyyMMdd") + sheetCount.ToString().PadLeft(4, '0');


                    W82CoSaleSheetMaster master = baseSaleSheet.Master;

                    // CheckSheetMaster writes its reason straight into retMsg.Msg through the ref
                    // argument.
                    retMsg.State = CheckSheetMaster(master, ref retMsg.Msg);

                    if (!retMsg.State)
                    {
                        return retMsg;
                    }

                    // The generated number, the login user and the branch replace any values sent
                    // in the JSON.
                    master.sheet_no = sign.TrimStr();
                    master.cust_no = userCode.TrimStr();
                    master.branch_no = branchNo.TrimStr();
                    // Details must not be null; the master totals come from the sum of detail
                    // ext_total, not from the client.
                    decimal extTotal = baseSaleSheet.Details.Sum(t => t.ext_total);

                    // The requested approval is remembered and the master is first inserted
                    // unapproved; approval is applied later by an update that also writes an
                    // approval record.
                    bool approveFlag = master.approve_flag;

                    if (approveFlag)
                    {
                        master.approve_flag = false;
                    }



                    // Clears the parameters from the earlier GetAttributeSql call before the
                    // master statement rebuilds them.
                    param.Clear();

                    string masterSql = CreateSqlHelper.GetAttributeSql(master, SqlType.Insert, ref param);

                    // First throws if the generated parameters lack tot_amt or before_tax_amt;
                    // that exception is caught below and the transaction is rolled back.
                    param.Where(item => item.ParameterName == "@" + "tot_amt").First().Value = extTotal;
                    param.Where(item => item.ParameterName == "@" + "before_tax_amt").First().Value = extTotal;

                    GlobalHelper._Global.DatabaseCollection["default"].ExecuteNonQuery(transaction, masterSql, param.ToArray());

                    param.Clear();

                    // Line numbers are assigned by array position, starting at 1, and each detail
                    // is checked before it is written.
                    for (int i = 0; i < baseSaleSheet.Details.Count(); i++)
                    {
                        retMsg.State = CheckSheetDetail(baseSaleSheet.Details[i], ref retMsg.Msg);

                        if (!retMsg.State)
                        {
                            return retMsg;
                        }

                        baseSaleSheet.Details[i].sheet_no = sign.TrimStr();
                        baseSaleSheet.Details[i].line_no = i + 1;

                        string detailSql = CreateSqlHelper.GetAttributeSql(baseSaleSheet.Details[i], SqlType.Insert, ref param);

                        GlobalHelper._Global.DatabaseCollection["default"].ExecuteNonQuery(transaction, detailSql, param.ToArray());

                        // Cleared after each detail so the next statement's parameters do not pile
                        // onto this one's.
                        param.Clear();
                    }

                    //更新销售计划已下单数量
                    GlobalHelper._Global.DatabaseCollection["default"].ExecuteNonQuery(transaction, "update p set p.sales_header_qty = p.sales_header_qty + d.quantity from mobile_sales_plan_detail p inner join co_sale_sheet m on p.cust_no = m.cust_no and p.emp_no = m.sales_emp_no inner join co_sale_sheet_detail d on d.sheet_no = m.sheet_no and p.item_no = d.item_no where m.sheet_no = @sheet_no and DATEDIFF(month, m.sheet_date, p.update_date) = 0", new IDbDataParameter[] { new SqlParameter("@sheet_no", sign) });

                    //插入新增记录
                    GlobalHelper._Global.DatabaseCollection["default"].ExecuteNonQuery(transaction, "insert into co_sale_sheet_approve_record(type_no,sheet_no,action,user_name) select '',sheet_no,0,'Android' from co_sale_sheet where sheet_no = '" + sign + "'", null);

                    //审核状态

                    if (approveFlag)
                    {
                        //插入审核记录档sql
                        GlobalHelper._Global.DatabaseCollection["default"].ExecuteNonQuery(transaction, "update co_sale_sheet set approve_flag = 'Y' output '', inserted.sheet_no, 1, 'Android' into co_sale_sheet_approve_record(type_no,sheet_no,action,user_name) where sheet_no = '" + sign + "'", null);
                    }

                    retMsg.State = true;
                    retMsg.Msg = "执行成功";

                    // The commit releases the counter lock and makes the sheet, plan update and
                    // approval records visible together.
                    transaction.Commit();

                    // The number is handed back only after a successful commit.
                    sheetNo = sign;

                    return retMsg;
                }
                catch (Exception ex)
                {
                    GlobalHelper._Global.LogCollection["default"].Error("ElementaryHelper", "InsertBaseSaleSheetInfo  错误原因：" + ex.ToString());

                    retMsg.State = false;
                    // The full exception text goes only to the log entry.
                    retMsg.Msg = "执行时出现问题";
                    // The transaction is still null when the failure happens before
                    // BeginTransaction, for example while opening the connection.
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                }
            }

            // Reached only after an exception, with State false and the generic message.
            return retMsg;
        }
    }
}
