/*
 * Copies report templates from the source named by ConnectionSetting.ReportSqlitebDB into the
 * ShipReport table of a SQL Server database given by dbServer and dbName. Execute first reads the
 * highest Rid already in ShipReport, then fetches only ReportTemplate rows with a larger Rid. Each
 * fetched template is updated in place if its Rid already exists, and inserted otherwise. Every
 * helper call shares the one DbHelper built at the start.
 */
using Globals.Result;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tiger.DataAccessEx;
using Tiger.Report.Design.Model;
using Tiger.App.Service.Utility;
using Tiger.App.Service.InterFace;
using System.ServiceModel.Web;
using Newtonsoft.Json;
using System.Data.SqlClient;


namespace Tiger.App.Service.Request
{
    public class print_asynch_request : base_request, IRequest
    {
         public string dbServer { get; set; }
         public string dbName { get; set; }
        public string Execute()
        {   
            // The connection uses Windows integrated security, so access depends on the account
            // the service runs under rather than on any stored credentials.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = dbServer;
            builder.InitialCatalog = dbName;
            builder.IntegratedSecurity = true;
            DbHelper helper = DbHelper.GetHelper(builder.ConnectionString);
            string time = MaxTime(helper);
            // The max Rid acts as a high-water mark. For example, if ShipReport holds Rid up to
            // 40, the query becomes "Rid > 40". A failed fetch skips the loop entirely.
            TigerResult<List<ReportTemplate>> _result = DataService.GetDataForSql<List<ReportTemplate>>(ConnectionSetting.ReportSqlitebDB, string.Format("select * from ReportTemplate where Rid > {0}", time));
            if (_result.Result)
            {
                foreach (ReportTemplate dt in _result.Data)
                {
                    if (ExistsServer(helper, dt.RId))
                    {
                        TemplateUpdate(helper, dt);

                    }
                    else
                    {
                        TemplateAdd(helper, dt);
                    }
                }
            }
            // The reply is an empty-string result whatever the outcome, because the booleans
            // returned by TemplateAdd and TemplateUpdate are not inspected.
            return JsonConvert.SerializeObject(new TigerResult<string>(""));
        }

        /// <summary>
        /// Returns "0" when the scalar call fails or yields null, so an empty ShipReport leads to
        /// every template being fetched.
        /// </summary>
        private string MaxTime(DbHelper _helper)
        {
            string sql = string.Format("select MAX(Rid) from ShipReport");
            TigerResult<object> _result = DataService.ExecuteScalar(_helper, sql);
            if (_result.Result && _result.Data != null)
            {
                return _result.Data.ToString();
            }
            return "0";
        }

        private bool ExistsServer(DbHelper _helper, int rid)
        {
            string sql = string.Format("select COUNT(*) from ShipReport where Rid ={0}", rid);
            TigerResult<object> _result = DataService.ExecuteScalar(_helper, sql);
          
            // Treats the template as present only when the count succeeds and is not "0"; a failed
            // count sends the row to TemplateAdd.
            if (_result.Result && _result.Data != null&&_result.Data.ToString()!="0")
            {
                return true;
            }
            return false;
        }

        private bool TemplateAdd(DbHelper _helper, ReportTemplate temp)
        {
            string sql = "replace into ShipReport (Rid, TemplateName, DataJson, SourceXML)";
            sql+=(string.Format(" values('{0}', '{1}', '{2}', '{3}')", temp.RId, SqlText(temp.TemplateName), SqlText(temp.DataJson), SqlText(temp.SourceXML)));

              return DataService.ExecuteNonQuery(_helper, sql).Result;
        }

        private bool TemplateUpdate(DbHelper _helper, ReportTemplate temp)
        {
            string sql = string.Format("update ShipReport set TemplateName='{1}',DataJson='{2}' ,SourceXML='{3}' where Rid = '{0}'; ", temp.RId, SqlText(temp.TemplateName), SqlText(temp.DataJson), SqlText(temp.SourceXML));

           return DataService.ExecuteNonQuery(_helper, sql).Result;
        }

        /// <summary>
        /// Converts the value to text and doubles its single quotes. A null value stays null and is
        /// formatted as an empty literal.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }


        public string RequestName()
        {
            return "print_asynch_request";
        }
    }
}
