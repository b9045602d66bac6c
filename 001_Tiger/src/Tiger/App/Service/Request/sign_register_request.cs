/*
 * Handles the sign/register request. An empty or "register" direction checks the cached license
 * list in Connection.ocss, compares a count read from the online database against the summed
 * license points, and rejects the request when every license has expired. Otherwise it returns the
 * license list together with warnings for licenses that expire within a month. Any other direction
 * clears the serial number and sign UUID on the matching mm_license row. Every outcome is a
 * JSON-serialized TigerResult whose ErrKey tells the caller which case occurred.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using Tiger.App.Service.InterFace;
using Tiger.App.Service.Models;
using Tiger.App.Service.Utility;
using Globals.Result;
using System.Linq;
using TigerPay.Models;
using System;
using System.Data.SqlClient;
using System.Data;
using Tiger.DataAccessEx;

namespace Tiger.App.Service.Request
{
    public class sign_register_request : base_request, IRequest
    {
        public override bool VerifySession
        {
            get
            {
                return false;
            }
        }

        public override bool VerifyDatabase
        {
            get
            {
                return false;
            }
        }

        private string _model;

        public string model
        {
            get { return _model; }
            set { _model = value; }
        }

        private string _direction;

        public string direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        public string Execute()
        {
            // A missing direction defaults to registration, so only an explicit other value
            // unregisters.
            if (string.IsNullOrEmpty(direction))
                direction = "register";

            if (direction != "register")
            {
                // The row is cleared only when both serial number and UUID match; if nothing
                // matches, no rows change and the success result is still returned.
                string deleteTxt = "update mm_license set sign_uuid='',serial_no='' where serial_no=@serial_no and sign_uuid=@uuid";
                var deleteValues = new List<SqlParameter>();
                deleteValues.Add(Utility.Utility.CreateDbParameter("@serial_no", this.serial_no));
                deleteValues.Add(Utility.Utility.CreateDbParameter("@uuid", this.uuid));
                ConnectionSetting.OnlineSourceDB.ExecuteNonQuery(deleteTxt, deleteValues.ToArray());

                return JsonConvert.SerializeObject(new TigerResult<VerifysignEntity>(new VerifysignEntity()) { ErrKey = "sign.unregister_success" });
            }

            // With no cached license entries, registration fails before any database query.
            if (Connection.ocss == null || Connection.ocss.Count == 0)
                return JsonConvert.SerializeObject(new TigerResult<string>(false, "license.check.failed") { ErrKey = "sign.register_member_server_fail" });

            VerifysignEntity verList = new VerifysignEntity();
            // The current time is stored DES-encrypted rather than as plain text.
            verList.LastUpdateDateTime = MD5Helper.EncryptDES(DateTime.Now.ToString(), "<DES_KEY>");

            //找出是否有授權快過期
            var version = Connection.ocss.Select(x => new { Version = x.version, Points = x.points, ValidateDateTime = x.valid_date }).ToList();

            // If the highest point value is 0, every license has zero points, so no registration
            // slot exists.
            if (version.Max(x => x.Points) == 0)
                return JsonConvert.SerializeObject(new TigerResult<string>(false, "license.check.failed") { ErrKey = "sign.register_member_server_fail" });

            #region "查詢伺服器"

            string sqlTxt = "select version, points, valid_date from ocs where serial_no=@serial_no";
            var values = new List<SqlParameter>();
            values.Add(Utility.Utility.CreateDbParameter("@serial_no", this.serial_no));

            var result = DataService.ExecuteDataSet(ConnectionSetting.OnlineSourceDB, sqlTxt, values.ToArray());
            if (!result.Result)
            {
                return JsonConvert.SerializeObject(new TigerResult<VerifysignEntity>(false, result.ErrMessage) { ErrKey = result.ErrKey });
            }

            var ocsCount = (int)result.Data.Tables[0].Rows[0]["ocs_count"];
            var ocsInfos = version.Select(x => new OcsInfo { Version = x.Version, Points = x.Points, ValidateDateTime = x.ValidateDateTime.ToString("yyyy-MM-dd") }).ToList();
            // Registration is refused once the stored count reaches the total points of all
            // licenses; for example, points 5 and 3 allow counts up to 7, and a count of 8 fails.
            if (ocsCount >= ocsInfos.Sum(t => t.Points))
            {
                return JsonConvert.SerializeObject(new TigerResult<VerifysignEntity>(false, "license.check.failed") { ErrKey = "license.check.failed.maxmuch" });
            }

            #endregion

            #region "找出是否有授權過期"

            string msg = string.Empty;
            // All licenses count as expired only when the latest valid date has passed, so a
            // single still-valid license lets registration continue.
            if (version.Max(x => x.ValidateDateTime) <= DateTime.Now)
            {
                msg = msg + "All licenses have expired.";
                return JsonConvert.SerializeObject(new TigerResult<VerifysignEntity>(false, msg) { ErrKey = "sign.register_trydone_expired" });
            }

            var dayOffOneMonth = DateTime.Now.AddMonths(1);
 
            // Selects licenses that are valid now but expire before the same time next month; the
            // lower bound excludes licenses that have already expired.
            var lastDayEnd = version.Where(t => t.ValidateDateTime < dayOffOneMonth && t.ValidateDateTime >= DateTime.Now).ToList(); 

            if (lastDayEnd.Count > 0)
            {
                lastDayEnd.ForEach(t =>
                {
                    // Convert.ToInt32 rounds fractional days to the nearest whole number, so 9.6
                    // days left is shown as 10.
                    int remain = Convert.ToInt32((t.ValidateDateTime - DateTime.Now).TotalDays);
                    msg = msg + string.Format("{0} license expires in {1} day(s)", Connection.GetEditionName(t.Version), remain) + Environment.NewLine;
                });
            }

            #endregion

            verList.OcsInfos = ocsInfos;

            // The success result also carries msg, which stays empty when no license expires soon.
            var result2 = new TigerResult<VerifysignEntity>(verList); result2.ErrKey = "sign.register_save_success"; result2.ErrMessage = msg;

            return JsonConvert.SerializeObject(result2);
        }

        /// <summary>
        /// 获取当前请求的名称
        /// </summary>
        /// <returns></returns>
        public string RequestName()
        {
            // The route name this handler answers to.
            return "sign/register";
        }
    }
}
