/*
 * Clears the four UPDATE_WMS_FLG columns of the TA_PICK row for a sheet and item, optionally after
 * updating the picked TA_PICK_DTL rows of a flow id, and returns ExecuteNonQuery's result as JSON.
 * is_frist_pick and is_reset both default to "1" and choose the path. When is_frist_pick is "0",
 * only the flag reset runs. Otherwise is_reset "1" writes the pick quantities and any other value
 * clears IS_FRIST_PICK, and the flag reset is appended in both cases.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;

namespace Tiger.App.Service.Request
{
    public class ta_pick_update_request : base_request, Tiger.App.Service.InterFace.IRequest
    {
        public string sheet_no { get; set; }

        public string item_no { get; set; }

        public string branch_no { get; set; }

        public string flow_id { get; set; }

        public string is_frist_pick { get; set; }

        public string pick_qty { get; set; }

        public string pick_pack { get; set; }

        public string is_reset { set; get; }

        public string Execute()
        {
            // Empty flags default to "1", which leads to the path that writes the pick quantities.
            if (string.IsNullOrEmpty(is_frist_pick))
            {
                is_frist_pick = "1";
            }

            if (string.IsNullOrEmpty(is_reset))
            {
                is_reset = "1";
            }

            String sql = "";

            // Only the exact text "0" skips TA_PICK_DTL; any other value, such as "2", falls into
            // the else branch.
            if (is_frist_pick == "0")
            {
                sql = sql + String.Format("update TA_PICK set UPDATE_WMS_FLG_1 = 0, UPDATE_WMS_FLG_2 = 0, UPDATE_WMS_FLG_3 = 0, UPDATE_WMS_FLG_4 = 0 where SHEET_NO = '{0}'AND ITEM_NO = '{1}' ", SqlText(sheet_no), SqlText(item_no), (is_reset == "1" ? 1 : 0));
            }
            else
            {
                if (is_reset == "1")
                {
                    // SqlNumber writes NULL for a blank or non-numeric amount; for example,
                    // pick_qty "" sets PICK_QTY to NULL.
                    sql = sql + String.Format("update TA_PICK_DTL set PICK_QTY = {1},PICK_PACK = {2} where FLOW_ID = '{0}' and IS_PICK = 1 ", SqlText(flow_id), SqlNumber(pick_qty), SqlNumber(pick_pack));
                }
                else
                {
                    if (string.IsNullOrEmpty(pick_pack))
                    {
                        pick_pack = "0";
                    }

                    sql = sql + String.Format("update TA_PICK_DTL set IS_FRIST_PICK = 0 where FLOW_ID = '{0}' and IS_PICK = 1 ", SqlText(flow_id));
                }

                // This text is appended to the detail update, so both statements are sent in one
                // ExecuteNonQuery call; item_no is trimmed here, so " A01 " matches 'A01'.
                sql = sql + String.Format("update TA_PICK set UPDATE_WMS_FLG_1 = 0, UPDATE_WMS_FLG_2 = 0, UPDATE_WMS_FLG_3 = 0, UPDATE_WMS_FLG_4 = 0 where SHEET_NO = '{0}'AND ITEM_NO = '{1}' ", SqlText(sheet_no), SqlText(item_no.Trim()));
            }

            return JsonConvert.SerializeObject(Tiger.App.Service.Utility.DataService.ExecuteNonQuery(dbHelper, sql));
        }

        public string RequestName()
        {
            return "ta_pick_update";
        }

        /// <summary>
        /// Doubles each single quote so the value cannot end its '...' literal early; null is
        /// passed through unchanged.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private static string SqlNumber(string value)
        {
            decimal number;
            // Parsing and printing with the invariant culture keeps the decimal point a dot, so
            // "12.5" stays 12.5 on any server.
            if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
            {
                return number.ToString(CultureInfo.InvariantCulture);
            }
            return "NULL";
        }

    }
}
