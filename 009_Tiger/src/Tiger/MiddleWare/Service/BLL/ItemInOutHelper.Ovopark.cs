/*
 * Receives one item record as a JSON string, reads its fields, turns the flag and status codes
 * into letters, and adds one row to t_ovopark_item through the shared database helper. Control
 * runs straight through one static method: parse, choose a document number, convert the codes,
 * then insert. Two status codes return early without writing anything. Every outcome, failures
 * included, comes back as an anonymous object with Successful and Message.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Tiger.MiddleWare.Models;
using Tiger.Utility;
using Newtonsoft.Json.Linq;
using Tiger.NewHandler.json;
using Tiger.MiddleWare.Business;
using ICSharpCode.SharpZipLib.Zip;


namespace Tiger.MiddleWare.Service.BLL
{
    public partial class ItemInOutHelper
    {
        //同步海鼎PARK商品资料(新增,修改)
        public static object SendovoparkData(string statStr, string resultStr, string dataStr)
        {
            string item_no = "";//商品编号
            string item_name = "";//商品名称
            string docno = "";//档号
            string item_size = "";//规格
            string item_flag = "";
            string item_code = "";
            string item_son_name = "";//款号
            string base_price = "";//零售价
            string isrowno = "0";//状态
            List<string> strArray = new List<string>();

            try
            {
                JSONObject json = new JSONObject(dataStr);
                // The key list is read once so each field below is fetched only when its key is
                // present; a missing key leaves that field at its default.
                strArray = json.GetKeys();

                //解析JSON
                if (strArray.Contains("docno"))
                {
                    docno = json.getString("docno");
                }
                // The document number falls back from docno to id, and then to a new GUID in N
                // format (32 hex digits, no hyphens), so the inserted row never has an empty
                // docno.
                if (string.IsNullOrEmpty(docno) && strArray.Contains("id"))
                {
                    docno = json.getString("id");
                }
                if (string.IsNullOrEmpty(docno))
                {
                    docno = Guid.NewGuid().ToString("N");
                }
                if (strArray.Contains("item_name"))
                {
                    item_name = json.getString("item_name");
                }
                if (strArray.Contains("item_no"))
                {
                    item_no = json.getString("item_no");
                }
                if (strArray.Contains("item_size"))
                {
                    item_size = json.getString("item_size");
                }
                if (strArray.Contains("item_flag"))
                {
                    item_flag = json.getString("item_flag");
                }
                // item_code is read from the same item_no key, so it always holds the same value
                // as item_no.
                if (strArray.Contains("item_no"))
                {
                    item_code = json.getString("item_no");
                }
                if (strArray.Contains("item_son_name"))
                {
                    item_son_name = json.getString("item_son_name");
                }
                if (strArray.Contains("base_price"))
                {
                    base_price = json.getString("base_price");
                }
                if (strArray.Contains("isrowno"))
                {
                    isrowno = json.getString("isrowno");
                }

                // Flag codes 0 and 1 become N and Y; any other value, including empty, is stored
                // unchanged.
                if (item_flag == "0")
                {
                    item_flag = "N";
                }
                else if (item_flag == "1")
                {
                    item_flag = "Y";
                }

                // Status 0 (also the default when isrowno is absent) becomes A, 1 becomes U and 3
                // becomes D. Statuses 2 and 4 return success without writing, and any other value
                // is stored as read.
                if (isrowno == "0")
                {
                    isrowno = "A";
                }
                else if (isrowno == "1")
                {
                    isrowno = "U";
                }
                else if (isrowno == "2")
                {
                    return new { Successful = true, Message = "状态无需同步" };
                }
                else if (isrowno == "3")
                {
                    isrowno = "D";
                }
                else if (isrowno == "4")
                {
                    return new { Successful = true, Message = "状态已忽略" };
                }

                // Every accepted record is inserted as a new row, even for updates and deletions;
                // only the letter in isrowno tells them apart.
                string sql = "insert into t_ovopark_item(sync_time,item_no,item_name,docno,item_size,item_flag,item_code,item_son_name,base_price,isrowno) values(@sync_time,@item_no,@item_name,@docno,@item_size,@item_flag,@item_code,@item_son_name,@base_price,@isrowno)";
                // sync_time is sent as a local-time string in yyyy-MM-dd HH:mm:ss form, so five
                // past two in the afternoon is stored as 14:05:00.
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sql, new SqlParameter[]
                {
                    new SqlParameter("@sync_time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                    new SqlParameter("@item_no", item_no),
                    new SqlParameter("@item_name", item_name),
                    new SqlParameter("@docno", docno),
                    new SqlParameter("@item_size", string.IsNullOrEmpty(item_size) ? "" : item_size),
                    new SqlParameter("@item_flag", string.IsNullOrEmpty(item_flag) ? "" : item_flag),
                    new SqlParameter("@item_code", item_code),
                    new SqlParameter("@item_son_name", item_son_name),
                    new SqlParameter("@base_price", base_price),
                    new SqlParameter("@isrowno", isrowno)
                });

                return new { Successful = true, Message = "同步成功" };
            }
            catch (Exception ex)
            {
                // Any exception, from JSON parsing or from the insert, is logged with its full
                // text and returned as a failed result instead of being thrown to the caller.
                GlobalHelper._Global.WriterErrorLogToDataBase("SendovoparkData", "错误：" + ex.ToString());
                return new { Successful = false, Message = "error" };
            }
        }
    }
}
