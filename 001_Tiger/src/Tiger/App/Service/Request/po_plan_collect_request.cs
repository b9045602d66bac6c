/*
 * Serves a paged request for purchase-plan summaries. Execute first resets the date window to the
 * last three days through today. On the first page it runs a stored procedure that builds the
 * summary data for that window and operator. It then builds a command string from the dates, the
 * optional search text and two privilege filters read from sys_human_object_privilege, and passes
 * it to DataService.GetDataForSql for paging. Each returned plan gets the item rows fetched by
 * GetItms, matched on trimmed class_no, and both results and errors are returned as serialized
 * TigerResult JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tiger.App.Service.InterFace;
using Globals.Result;
using Tiger.App.Service.Utility;
using Tiger.App.Service.Models;
using Tiger.App.Service.Tool;
using System.Data.Common;
using System.Data;

using Newtonsoft.Json;
using Tiger.DataAccessEx;

namespace Tiger.App.Service.Request
{
    public class po_plan_collect_request : base_achieve_request, IRequest
    {

        /// <summary>
        /// Overwritten by getTimeInterval at the start of Execute, so any value set before the call
        /// is replaced.
        /// </summary>
        public String start_date { get; set; }

        public String end_date { get; set; }

        public String search { get; set; }

        public String Execute()
        {
            // Must run first, because createPoPlan, the command text and GetItms all read
            // start_date and end_date.
            getTimeInterval();

            // The summary is rebuilt only for page 1, and later pages read the data as it stands
            // without rebuilding it.
            if (page == 1)
            {
                createPoPlan();
            }

            String procName = "usp_create_result_table";
            // The dates are inserted as quoted literals after the procedure name, giving
            // [get_po_plan_collect_data] '<start>','<end>'.
            String command = String.Format("[get_po_plan_collect_data] '{0}','{1}'", start_date, end_date);
            if (!string.IsNullOrEmpty(search))
            {
                command += String.Format("[get_po_plan_collect_data_by_search] '{0}'", search.Replace("'", "''"));
            }

            // Both filters run the same privilege query and return an empty string when the query
            // fails or matches nothing, which leaves the command unfiltered. The class filter uses
            // the A. alias and can add class_id; the branch filter uses unaliased columns.
            command += getClassWhere();
            command += getBranchWhere();

            // Splitting on '&' yields the single-element array {"or"}.
            String point = "or";

            String selector = "py_credit_rate,class_no,start_date,end_date,class_id,save_quantity,edit_user_num,plan_money,edit_flag,class_plan_inv_unit,operator_id,exec_orgm_id,class_comments,wh_trans_mode,sign_date,sign_id,audit_date,audit_id,doc_date,creator,creator_name,edit_date,update_date,update_user_num,flag,company_id,alter_flag,audit_state,branch_id";

            String tableId = "";
            String orderBy = string.Empty;
            try
            {
                // Paging uses pageSize and page inherited from base_achieve_request.
                TigerResult<List<PoPlanCollect>> ret = DataService.GetDataForSql<List<PoPlanCollect>>(dbHelper, procName, command, tableId, orderBy, selector, point.Split(new char[] { '&' }), pageSize, page);

                List<PoPlanCollect> ppcItm = ret.Data;


                String pid = string.Empty;
                List<String> pidList = new List<string>();
                foreach (PoPlanCollect c in ppcItm)
                {
                    // Trimming here keeps padded class_no values out of the list. For example,
                    // plans "A1 " and "B2" give "A1,B2".
                    pidList.Add(String.Format("{0}", c.class_no.Trim()));
                }
                pid = string.Join(",", pidList.ToArray()).TrimEnd(',');



                // The whole list is wrapped in one pair of quotes, for example 'A1,B2', and sent
                // as a single @cls_where parameter.
                List<PoPlanCollectItem> poItms = GetItms(String.Format("'{0}'", pid));
                // When no items come back, each plan's Items is left as it was deserialized.
                if (poItms.Count> 0)
                {
                    foreach (PoPlanCollect ret1 in ppcItm)
                    {
                        // Both sides are trimmed, so a plan only receives items whose class_no
                        // equals its own after padding is removed.
                        ret1.Items = poItms.Where(p => p.class_no.Trim() == ret1.class_no.Trim()).ToArray();
                    }
                }
                


                return JsonConvert.SerializeObject(ret);
            }
            catch (Exception error)
            {
                // The failure is logged under a fixed key, then returned as a TigerResult built
                // from false and the exception message, with ErrKey "ExecuteErr".
                Logs.Error("PoPlanCollectExecuteErr",error.Message);
                TigerResult<String> ret = new TigerResult<String>(false, error.Message);
                ret.ErrKey = "ExecuteErr";

                return JsonConvert.SerializeObject(ret);
            };
        }

        /// <summary>
        /// Runs po_plan_collect and reads two tables: table 0 links class_no to item_no/proposer_id
        /// pairs, and table 1 holds the item rows. For each item row, every matching class_no from
        /// table 0 is joined into a new class_no column. For example, two link rows A1 and B2 give
        /// "A1,B2", and no match gives "". If the procedure fails, an empty list is returned.
        /// </summary>
        private List<PoPlanCollectItem> GetItms(String cls_where) {
            List<DbParameter> parms = new List<DbParameter>();
            parms.Add(Utility.Utility.CreateDbParameter("@start_date", start_date));
            parms.Add(Utility.Utility.CreateDbParameter("@end_date", end_date));
            parms.Add(Utility.Utility.CreateDbParameter("@operator_id", oper_id));
            parms.Add(Utility.Utility.CreateDbParameter("@cls_where", cls_where));
            parms.Add(Utility.Utility.CreateDbParameter("@search", search));

            TigerResult<DataSet> ret;
            ret = DataService.ExecuteProcedureDataSet(dbHelper, "po_plan_collect", parms.ToArray());


          
            if (ret.Result)
            {
                DataSet itmsDs = ret.Data;
                DataTable mDt = itmsDs.Tables[0];
                DataTable propDt = itmsDs.Tables[1];
                // The added column is filled below and carried into PoPlanCollectItem through the
                // JSON round trip.
                propDt.Columns.Add("class_no", typeof(String));
                foreach (DataRow propRow in propDt.Rows) { 
                    string class_no = "";
                    String item_no = propRow["item_no"].ToString();
                    String proposer_id = propRow["proposer_id"].ToString();
                    // Quotes are doubled so values containing apostrophes stay inside the
                    // DataTable.Select string literals.
                    foreach (DataRow itmRow in mDt.Select("[item_no] ='" + item_no.Replace("'", "''") + "' and [proposer_id] = '" + proposer_id.Replace("'", "''") + "'"))
                    {
                        if (class_no != "")
                        {
                            class_no += ",";
                        }
                        class_no += itmRow["class_no"].ToString();
             
                    }
                    propRow["class_no"] = class_no;
                }
                // Serializing the table and deserializing it maps columns to PoPlanCollectItem
                // properties by name.
                return JsonConvert.DeserializeObject<List<PoPlanCollectItem>>(JsonConvert.SerializeObject(propDt));
            }
            return new List<PoPlanCollectItem>() ;
        }

        /// <summary>
        /// Reads the operator's M0008 privileges. Two-character codes go into an exec_orgm_id list,
        /// four-character codes into a branch_id list, and other lengths are ignored. For example,
        /// codes 01, 0101 and 0102 give " and (exec_orgm_id in ('01') or branch_id in
        /// ('0101','0102'))".
        /// </summary>
        private String getBranchWhere() {
            string sql = String.Format("select * from sys_human_object_privilege where human_id = '{0}' and human_object_privilege_cls_id = 'M0008'", Convert.ToString(oper_id).Replace("'", "''"));
            TigerResult<DataTable> dt = DataService.GetDataForSql<DataTable>(dbHelper, sql);
            String type = "";
            String branchs = "";
            String cmpns = "";
            if (dt.Result) {
                foreach (DataRow r in dt.Data.Rows) {
                    String st = r[NamesCollection.human_object_privilege_cls_no].ToString();
                    if (st.Length == 2) {
                        if (cmpns != "") { 
                            cmpns = cmpns + ",'" + st + "'";
                        }
                        else
                        {
                            cmpns = "exec_orgm_id in ('" + st + "'";
                        }
                    }
                    else if (st.Length == 4)
                    {
                        if (branchs != "")
                        {
                            branchs = branchs + ",'" + st + "'";
                        }
                        else
                        {
                            branchs = "branch_id in ('" + st + "'";
                        }
                    }
                }
                if (cmpns != "")
                {
                    type = cmpns + ")";
                }
                if (branchs != "")
                {
                    if (type != "")
                    {
                        type = type + " or ";
                    }
                    type = type + branchs + ")";
                }
            }else{
                return "";
            }
            if (type != "")
            {
                return " and (" + type + ")";
            }
            return "";
        }


        /// <summary>
        /// Works like getBranchWhere but prefixes columns with A. and puts codes of any other
        /// length into an A.class_id list. For example, codes 01 and C001 give "and (A.exec_orgm_id
        /// in ('01') or A.class_id in ('C001'))" with no leading space.
        /// </summary>
        private String getClassWhere() {
            string sql = String.Format("select * from sys_human_object_privilege where human_id = '{0}' and human_object_privilege_cls_id = 'M0008'", Convert.ToString(oper_id).Replace("'", "''"));
            TigerResult<DataTable> dt = DataService.GetDataForSql<DataTable>(dbHelper, sql);
            String type = "";
            String branchs = "";
            String cmpns = "";
            String classes = "";
            if (dt.Result) {
                foreach (DataRow r in dt.Data.Rows) {
                    String st = r[NamesCollection.human_object_privilege_cls_no].ToString();
                    if (st.Length == 2) {
                        if (cmpns != "") { 
                            cmpns = cmpns + ",'" + st + "'";
                        }
                        else
                        {
                            cmpns = "A.exec_orgm_id in ('" + st + "'";
                        }
                    }
                    else if (st.Length == 4)
                    {
                        if (branchs != "")
                        {
                            branchs = branchs + ",'" + st + "'";
                        }
                        else
                        {
                            branchs = "A.branch_id in ('" + st + "'";
                        }
                    }
                    else
                    {
                        if (classes != "")
                        {
                            classes = classes + ",'" + st + "'";
                        }
                        else
                        {
                            classes = "A.class_id in ('" + st + "'";
                        }
                    }
                }
                if (cmpns != "")
                {
                    type = cmpns + ")";
                }
                // " or " is inserted only between non-empty parts, so any subset of the three
                // lists joins correctly.
                if (type != "" && branchs != "")
                {
                    type = type + " or ";
                }
                if (branchs != "")
                {
                    type = type + branchs + ")";
                }
                if (type != "" && classes != "")
                {
                    type = type + " or ";
                }
                if (classes != "")
                {
                    type = type + classes + ")";
                }
            }else{
                return "";
            }
            if (type != "")
            {
                return "and (" + type + ")";
            }
            return "";
        }


        /// <summary>
        /// Runs exec_po_plan_collect for the window and operator. Its result and success flag are
        /// discarded, so a failed build does not stop Execute.
        /// </summary>
        private void createPoPlan() {
            string sql = "[exec_po_plan_collect]";
            List<DbParameter> parms = new List<DbParameter>();

            parms.Add(Utility.Utility.CreateDbParameter("@start_date", start_date));
            parms.Add(Utility.Utility.CreateDbParameter("@end_date", end_date));
            parms.Add(Utility.Utility.CreateDbParameter("@operator_id", oper_id));

            DataService.ExecuteProcedureDataSet(dbHelper, sql, parms.ToArray());
        }

        //刷新时间
        private void getTimeInterval(){
            // Uses local time. The window starts three days before today at 00:00:00 and ends
            // today at 23:59:59; the '/' in the format is replaced by the current culture's date
            // separator.
            DateTime dt = DateTime.Now;
            dt = dt.AddDays(-3);
            this.start_date = dt.ToString("yyyy/MM/dd") + " 00:00:00";
            dt = DateTime.Now;
            this.end_date = dt.ToString("yyyy/MM/dd") + " 23:59:59";
        }


        #region IRequest 成员

        /// <summary>
        /// This name is what identifies the request through IRequest.
        /// </summary>
        public string RequestName()
        {
            return "po.plan.collect";
        }

        #endregion
    }
}
