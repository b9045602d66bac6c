/*
 * Marks warehouse in/out records with status 3 and an approver, then reports whether any of them
 * carry serial numbers. Execute builds its SQL from the comma-separated flow_ids and checkup
 * strings through SqlInList and SqlEscape, runs a select-and-update batch, then returns JSON: the
 * failed result, a table of serial numbers, or the list of ids, each success tagged with checkup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Data;
using Globals;
using Globals.Result;
using Tiger.App.Service.Utility;
using Tiger.App.Service.Tool;

namespace Tiger.App.Service.Request
{
    public class wh_inout_checkup_request : base_request, InterFace.IRequest
    {
        public string flow_ids { get; set; }
        public string checkup { get; set; }
        public string approve_id { get; set; }
        public string Execute()
        {
            string result = "";
            TigerResult<int> queryResult;
            TigerResult<DataTable> tbsTR;

            try
            {
                string checkupList = SqlInList(checkup);
                string flowIdList = SqlInList(flow_ids);
                string sql = string.Format(@"
select i.INOUTID,i.SERIALNO,i.CARGOID
from WH_INOUT i 
inner join CG_PURSETTLEMENT r on r.BILLNO=i.BILLNO  
where r.BILLNO in ({0}) and i.INOUTID in ({1})", checkupList, flowIdList);
                // The update is appended to the select as one batch sent through ExecuteNonQuery,
                // whose success flag alone decides whether to continue.
                sql = sql + ";update WH_INOUT set STATUS = 3, APPROVEID = '" + SqlEscape(approve_id) + "' Where INOUTID in (" + flowIdList + ");";

                queryResult = DataService.ExecuteNonQuery(dbHelper, sql);
                if (!queryResult.Result)
                {
                    result = JsonConvert.SerializeObject(queryResult);
                    return result;
                }

                // At most 100 non-empty serial numbers are read; any row found makes the table,
                // not the id list, the response.
                sql = $"select serialno from WH_INOUT where INOUTID in({flowIdList}) and serialno Is NOT NULL and serialno <> '' limit 100";
                tbsTR = DataService.GetDataForSql<DataTable>(dbHelper, sql);
                if (tbsTR.Result && tbsTR.Data.Rows.Count > 0)
                {
                    tbsTR.Tag = checkup;
                    result = JsonConvert.SerializeObject(tbsTR);
                    return result;
                }

                // With no serials found, the raw ids are split on commas without trimming, so "1,
                // 2" yields "1" and " 2".
                TigerResult<List<string>> idsTR = new TigerResult<List<string>>(flow_ids.Split(new char[] { ',' }).ToList());
                idsTR.Tag = checkup;
                result = JsonConvert.SerializeObject(idsTR);
            }
            catch (Exception ex)
            {
                Logs.Error("入库明细是否存在序列号信息", ex.Message);
                result = "{\"Result\":false,\"Message\":\"" + string.Format("执行出错：{0}", ex.Message) + "\"}";
            }
            return result;
        }


        public string RequestName()
        {
            return @"request/wh_inout_checkup_request.aspx";
        }

        private static string SqlEscape(string value)
        {
            // Doubles backslashes and single quotes; a null value stays null.
            return value?.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Each item is trimmed, one pair of surrounding quotes is removed and inner doubled quotes
        /// collapsed, then it is re-escaped and quoted: " 'b''c'" becomes "b'c" and then "'b''c'".
        /// Null or whitespace input is returned unchanged.
        /// </summary>
        private static string SqlInList(string values)
        {
            if (string.IsNullOrWhiteSpace(values))
                return values;
            return string.Join(",", values.Split(',').Select(v =>
            {
                string s = v.Trim();
                if (s.Length >= 2 && s[0] == '\'' && s[s.Length - 1] == '\'')
                    s = s.Substring(1, s.Length - 2).Replace("''", "'");
                return "'" + SqlEscape(s) + "'";
            }));
        }
    }

}
