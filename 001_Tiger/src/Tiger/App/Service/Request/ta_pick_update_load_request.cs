/*
 * Builds one UPDATE on TA_PICK_DTL for the picked rows of a flow id, runs it through
 * DataService.ExecuteNonQuery and returns that result serialized as JSON. Execute picks the
 * statement from is_reset, and SqlText and SqlNumber prepare the values placed into the SQL.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;

namespace Tiger.App.Service.Request
{
    public class ta_pick_update_load_request : base_request, Tiger.App.Service.InterFace.IRequest
    {
        //输入参数的字段
        public string sheet_no { get; set; }    //TAS自编号

        public string branch_no { get; set; }   //机构代号

        public string flow_id { get; set; }     //流程单号

        public string load_qty { set; get; }

        public string load_pack { get; set; }

        public string is_reset { set; get; }


        public string Execute()
        {
            // A missing or empty is_reset counts as "1", so only an explicit other value such as
            // "0" reaches the zeroing branch.
            if (string.IsNullOrEmpty(is_reset))
            {
                is_reset = "1";
            }

            string sql = "";

            if (is_reset == "1")
            {
                // Quantities go in unquoted, so SqlNumber turns bad input into NULL; for example,
                // load_qty "abc" writes NULL into LOAD_QTY.
                sql = sql + String.Format("update TA_PICK_DTL set LOAD_QTY = {1},LOAD_PACK = {2} where FLOW_ID = '{0}' and IS_PICK = 1 ", SqlText(flow_id), SqlNumber(load_qty), SqlNumber(load_pack));
            }
            else
            {
                //查询当前记录的数量是否为空，为空则置为0
                if (string.IsNullOrEmpty(load_pack))
                {
                    load_pack = "0";
                }

                // This branch ignores the supplied quantities and also sets IS_LOAD back to 0.
                sql = sql + String.Format("update TA_PICK_DTL set LOAD_QTY = 0,LOAD_PACK = 0, IS_LOAD = 0 where FLOW_ID = '{0}' and IS_PICK = 1 ", SqlText(flow_id));
            }


            return JsonConvert.SerializeObject(Tiger.App.Service.Utility.DataService.ExecuteNonQuery(dbHelper, sql));
        }

        public string RequestName()
        {
            return "ta_pick_update_load";
        }

        /// <summary>
        /// Doubling each quote keeps the value inside its '...' literal, so O'Neil becomes O''Neil;
        /// null is returned as null, which String.Format renders as empty text.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private static string SqlNumber(string value)
        {
            decimal number;
            // Invariant culture makes "1,234.50" parse as 1234.5, written back as 1234.50 whatever
            // the server locale.
            if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
            {
                return number.ToString(CultureInfo.InvariantCulture);
            }
            // Null, empty or non-numeric input becomes the SQL keyword NULL rather than a number.
            return "NULL";
        }

    }
}
