/*
 * Handles a login call. It checks the credentials and device id, then loads the enabled user whose
 * id and encrypted password match. It can also verify the user against a branch and, unless
 * running as middleware, checks the licensed edition, point quota and expiry date. When verifying
 * is empty, it fills the user record with options, functions, function classes, review flags and a
 * terminal id taken from op_hist. It then marks the device's session and returns the user result
 * as JSON. Failures inside the main try, including exceptions, come back as serialised TigerResult
 * objects rather than thrown errors.
 */
using Globals;
using Globals.Enums;
using Globals.Result;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Models;
using Tiger.App.Service.Tool;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    /// <summary>
    /// Login request; oper_id, uuid, serial_no and dbHelper are not declared here and come from
    /// base_request.
    /// </summary>
    public class login_request : base_request, IRequest
    {
        /// <summary>
        /// Key passed to MD5Helper.EncryptDES for each value that GetVerifysign encrypts.
        /// </summary>
        private const string DesKey = "YOUR_KEY";

        /// <summary>
        /// Serial numbers for which GetVerifysign skips the licence query and returns an empty
        /// machine list.
        /// </summary>
        private List<string> NotVerifysign;

        /// <summary>
        /// When set, it replaces the inherited oper_id at the start of Execute.
        /// </summary>
        public string user { get; set; }

        /// <summary>
        /// Plain password; Execute encrypts it with EncyptPass and compares the result to
        /// oper_passwd.
        /// </summary>
        public string password { get; set; }

        /// <summary>
        /// Device model, passed through to ValidataPoints.
        /// </summary>
        public string model { get; set; }

        /// <summary>
        /// 与服务器断了验证没关系
        /// </summary>
        public override bool VerifySession
        {
            get { return false;}
        }

        /// <summary>
        /// Empty means a full login that loads functions, options and the terminal id. The value
        /// ios changes error keys and turns query failures and exceptions into results flagged as
        /// success.
        /// </summary>
        public string verifying { get; set; }

        /// <summary>
        /// Branch number to check the user against; it is passed as branch_no to
        /// ba_branch_verify_request.
        /// </summary>
        public string brand_no { get; set; }

        public string Execute()
        {
            string result_value;
            // user takes priority, so a request carrying both user and oper_id logs in as user.
            if (!string.IsNullOrEmpty(this.user))
            {
                oper_id = user;
            }
            if (string.IsNullOrEmpty(oper_id) || string.IsNullOrEmpty(password))
            {
                TigerResult<string> _result = new TigerResult<string>(false, Constance.STAND_USER_CAN_NOT_BE_EMPTY);
                _result.ErrKey = Constance.RESULT_USERROR;
                return JsonConvert.SerializeObject(_result);
            }
            // A device id is required because the session is keyed by uuid and the terminal lookup
            // uses it.
            if (string.IsNullOrEmpty(this.uuid))
            {
                TigerResult<string> _result = new TigerResult<string>(false, Constance.UNVAILD_DEVICE);
                _result.ErrKey = Constance.RESULT_USERROR;
                return JsonConvert.SerializeObject(_result);
            }
            // The stored password is kept in encrypted form, so the match is done on the encrypted
            // value, not the plain text.
            string password_value = Tiger.App.Service.Utility.Utility.EncyptPass(password, false);

            // Both values are escaped by doubling single quotes before being placed in the SQL
            // text. Only rows with enabled = '1' can match.
            string selectUserPassword = string.Format("select user.oper_id, user.oper_user, user.oper_passwd, user.oper_jur, user.brand_no, user.edition,dbo.f_get_boh_user_branch_no(user.oper_id) as branch_no   from user  where user.oper_id = '{0}' and user.oper_passwd ='{1}' and user.enabled = '1'", EscapeSql(oper_id), EscapeSql(password_value));

            try
            {
                TigerResult<Models.user> userRst = DataService.GetDataForSql<Models.user>(dbHelper, selectUserPassword);
                if (userRst.Result)
                {
                    // The returned oper_id must equal the requested one exactly, so a row the
                    // query returns under a different id is rejected as no user.
                    if (userRst.Data == null || userRst.Data.oper_id != oper_id)
                    {
                        TigerResult<string> _result = new TigerResult<string>(false, Constance.RIGHT_NO_USER);
                        _result.ErrKey = Constance.RESULT_USERROR;
                        return JsonConvert.SerializeObject(_result);
                    }
                    // A user without an edition falls back to the version of the first licensed
                    // entry in Connection.ocss.
                    if (string.IsNullOrEmpty(userRst.Data.edition))
                    {
                        userRst.Data.edition = Connection.ocss[0].version;
                    }
                    if (!string.IsNullOrEmpty(brand_no))
                    {
                        ba_branch_verify_request branch_verify = new ba_branch_verify_request();
                        branch_verify.branch_no = brand_no;
                        branch_verify.oper_id = oper_id;
                        branch_verify.serial_no = serial_no;
                        branch_verify.uuid = uuid;
                        branch_verify.SetDbHelper();
                        // The branch check reports -1 for a failed check and 0 for no right on
                        // that branch. Any other value lets the login continue.
                        TigerResult<int> verify_result = branch_verify.Realize();
                        if (verify_result.Data == -1)
                        {
                            TigerResult<string> _result = new TigerResult<string>(false, "门店校验失败");
                            _result.ErrKey = CreateErrorKey();
                            return JsonConvert.SerializeObject(_result);
                        }
                        if (verify_result.Data == 0)
                        {
                            TigerResult<string> _result = new TigerResult<string>(false, string.Format(Constance.RIGHT_NO, oper_id, brand_no));
                            _result.ErrKey = CreateErrorKey();
                            return JsonConvert.SerializeObject(_result);
                        }
                    }

                    // The stored edition is mapped through GetEdition, and the mapped value is
                    // what all later licence checks and the function filter use.
                    string edition = Connection.GetEdition(userRst.Data.edition);
                    userRst.Data.edition = edition;

                    // Licence checks run only when not in middleware mode; otherwise the flow goes
                    // straight to the function rights.
                    if (!ConnectionSetting.IsMiddleWare)
                    {
                        string version_name = "";
                        if (Connection.ocss == null || Connection.ocss.Count == 0)
                        {
                            TigerResult<string> rst = new TigerResult<string>(false, Constance.ERR_ENABLE_NO);
                            rst.ErrKey = CreateErrorKey();
                            return JsonConvert.SerializeObject(rst);
                        }
                        // The mapped edition must appear among the licensed versions, or the user
                        // is told that version is not enabled.
                        if (!Connection.ocss.Exists(t => t.version == edition))
                        {
                            TigerResult<string> rst = new TigerResult<string>(false, string.Format("用户{0}未开通版本{1}", oper_id, userRst.Data.edition));
                            rst.ErrKey = CreateErrorKey();
                            return JsonConvert.SerializeObject(rst);
                        }
                        // Looks up the point quota for the edition and hands it, with serial
                        // number, uuid, model and a "name(id)" label, to ValidataPoints.
                        int Points = Connection.GetPoints(edition);

                        TigerResult<string> version_result = Utility.Utility.ValidataPoints(serial_no, edition, this.uuid, model, Points, string.Format("{0}({1})", userRst.Data.oper_user, userRst.Data.oper_id));
                        if (!version_result.Result)
                        {
                            TigerResult<string> _result = new TigerResult<string>(false, version_result.ErrMessage);
                            _result.ErrKey = CreateErrorKey();
                            return JsonConvert.SerializeObject(_result);
                        }
                        // A branch number of "0" is replaced by "#". getpower treats a branch
                        // containing "#" differently from a specific branch.
                        if (userRst.Data.branch_no.Trim() == "0")
                        {
                            userRst.Data.branch_no = "#";
                        }
                        // Expiry is taken from the first licensed entry whose version matches the
                        // edition.
                        userRst.Data.valid_date = Connection.ocss.FirstOrDefault(t => t.version == edition).valid_date.ToString();
                        Connection.ocss.ForEach(x =>
                        {
                            version_name = version_name + "," + x.version_name;
                        });
                        // Each version name was appended with a leading comma, so the first
                        // character is dropped; for example ",A,B" becomes "A,B".
                        userRst.Data.version_name = version_name != "" ? version_name.Substring(1, version_name.Length - 1) : "";

                        // Days left count from today's date. For example, an expiry 10 days ahead
                        // gives d = 10, and 45 days gives no tag.
                        var DateValid_Version = Convert.ToDateTime(userRst.Data.valid_date);
                        TimeSpan ts = DateValid_Version - DateTime.Now.Date;
                        double d = ts.TotalDays;
                        // Within 30 days the remaining days go into Tag. A negative count also
                        // sets Tag, but the check below then returns a separate error result
                        // instead.
                        if (d <= 30)
                        {
                            string distanceDay = Convert.ToInt32(d).ToString();

                            //设置授权期限
                            userRst.Tag = distanceDay;
                        }
                        // An expired licence ends the login even though credentials and points
                        // were valid.
                        if (d < 0)
                        {
                            TigerResult<string> _result = new TigerResult<string>(false, Constance.VERSION_NOT_VALID);
                            _result.ErrKey = CreateErrorKey();
                            return JsonConvert.SerializeObject(_result);
                        }
                    }

                    // The user must have at least one function right; an empty or null map stops
                    // the login.
                    Dictionary<string, string> funcMap = Utility.Utility.GetUserFuncs(dbHelper, oper_id);
                    if (funcMap == null || funcMap.Count == 0)
                    {
                        TigerResult<string> _result = new TigerResult<string>(false, string.Format(Constance.RIGHT_NO_AUTH, oper_id));
                        _result.ErrKey = CreateErrorKey();
                        return JsonConvert.SerializeObject(_result);
                    }

                    // Options, functions and terminal are loaded only for a normal login. A
                    // non-empty verifying value skips straight to the session update.
                    if (string.IsNullOrEmpty(verifying))
                    {
                        // Each option overwrites the user's field only when a value comes back.
                        string itemRepeat = Utility.Utility.GetSystemOptionValue(dbHelper, Constance.SYSTEM_ITEM_REPEAT, Constance.DEFAULT_VALUE);
                        if (!string.IsNullOrEmpty(itemRepeat))
                        {
                            userRst.Data.itemRepeat = itemRepeat;
                        }
                        string tpPath = Utility.Utility.GetSystemOptionValue(dbHelper, Constance.TIGERPOS_LOADING_ASS_2UNIT, Constance.DEFAULT_VALUE);
                        if (!string.IsNullOrEmpty(tpPath))
                        {
                            userRst.Data.use_2unit_flag = tpPath;
                        }

                        //获取功能列表权限
                        List<app_func_list> funcs = system.SystemFuncService.GenarateFunc().Where(t => funcMap.Keys.Contains(t.func_id)).OrderBy(t => t.sort_no).ToList();
                        // The edition part after the first underscore selects functions by
                        // func_version. For example, "abc_def" keeps only functions whose
                        // func_version contains "def".
                        string[] _temp_edition = edition.Split('_');
                        if (_temp_edition.Length >= 0)
                        {
                            funcs = funcs.Where(t => t.func_version.Contains(_temp_edition[1])).ToList();
                        }
                        Logs.Error("login_request", string.Format("{0}:{1}", serial_no, _temp_edition[1]));

                        // A failed review flag lookup returns that lookup's own result as the
                        // response.
                        TigerResult<List<ReviewFlagEntity>> review_flags = Utility.Utility.GetReviewFlags(dbHelper, oper_id);
                        if (!review_flags.Result)
                        {
                            return JsonConvert.SerializeObject(review_flags);
                        }
                        userRst.Data.review_flags = review_flags.Data.ToArray();
                        // Only classes that at least one kept function refers to are returned,
                        // sorted by sort_no.
                        userRst.Data.func_clss = system.SystemFuncService.GenarateFuncCls()
                            .Where(t => funcs.Select(f => f.func_cls).Contains(t.func_cls_id))
                            .OrderBy(t => t.sort_no).ToArray();
                        userRst.Data.funcs = funcs.ToArray();
                        // The terminal id is read from op_hist or newly allocated there; see
                        // getTerminal.
                        userRst.Data.terminal = getTerminal();
                        Utility.Utility.GetClsforUser(dbHelper, serial_no, oper_id, true);
                    }

                    // The session is recorded only after every check has passed, keyed by the
                    // device uuid.
                    SessionManager.Instance.AddOrUpdateSession(uuid, true);
                    Logs.Error("登录", "登录成功");
                    result_value = JsonConvert.SerializeObject(userRst);
                }
                else
                {
                    // For ios verification, a failed user query is reported as an empty success.
                    if (!string.IsNullOrEmpty(verifying) && verifying == "ios")
                    {
                        TigerResult<string> _result = new TigerResult<string>(true, "");
                        _result.ErrKey = Constance.RESULT_SUCCEED;
                        result_value = JsonConvert.SerializeObject(_result);
                    }
                    else if (string.IsNullOrEmpty(userRst.ErrKey))
                    {
                        // Built with the success flag true, but it carries the wrong-credentials
                        // message and the RESULT_USERROR key.
                        TigerResult<string> _result = new TigerResult<string>(true, "用户名或密码错误");
                        _result.ErrKey = Constance.RESULT_USERROR;
                        result_value = JsonConvert.SerializeObject(_result);
                    }
                    else if (userRst.ErrKey == Constance.DEFAULT_VALUE || userRst.ErrKey == "NoData")
                    {
                        // Results keyed DEFAULT_VALUE or NoData are passed back unchanged.
                        result_value = JsonConvert.SerializeObject(userRst);
                    }
                    else
                    {
                        // An ErrKey of ios has its message replaced by the no-user text before
                        // being wrapped as a user error.
                        if (userRst.ErrKey == "ios")
                        {
                            userRst.ErrMessage = Constance.RIGHT_NO_USER;
                        }
                        TigerResult<string> _result = new TigerResult<string>(false, userRst.ErrMessage);
                        _result.ErrKey = Constance.RESULT_USERROR;
                        result_value = JsonConvert.SerializeObject(_result);
                    }
                }
            }
            catch (Exception ex)
            {
                Logs.Error("登录失败: ", ex.ToString());
                // The condition reduces to verifying not being "ios". An empty verifying takes
                // this branch with the exception message as a user error.
                if ((string.IsNullOrEmpty(verifying)) || ((!string.IsNullOrEmpty(verifying)) && !"ios".Equals(verifying)))
                {
                    TigerResult<string> _result = new TigerResult<string>(false, ex.Message);
                    _result.ErrKey = Constance.RESULT_USERROR;
                    result_value = JsonConvert.SerializeObject(_result);
                }
                else
                {
                    // For ios the exception message is returned with the success flag and
                    // RESULT_SUCCEED.
                    TigerResult<string> _result = new TigerResult<string>(true, ex.Message);
                    _result.ErrKey = Constance.RESULT_SUCCEED;
                    result_value = JsonConvert.SerializeObject(_result);
                }
            }
            return result_value;
        }

        /// <summary>
        /// Collects DES-encrypted store names licensed for this serial number and edition, plus an
        /// encrypted timestamp. In middleware mode, or when the licence query fails, it returns
        /// null.
        /// </summary>
        private VerifysignEntity GetVerifysign(string edition)
        {
            if (ConnectionSetting.IsMiddleWare)
            {
                return null;
            }
            Tiger.DataAccessEx.DbHelper dbHelper_managent = ConnectionSetting.OnlineSourceDB;
            //通用验证
            var _verifysignEntity = new VerifysignEntity();
            List<string> _machinerys = new List<string>();
            // Listed serial numbers skip the query, so only the timestamp is filled and the
            // machine list stays empty.
            if (!NotVerifysign.Contains(serial_no))
            {
                TigerResult<System.Data.DataTable> vsResult = DataService.GetDataForSql<System.Data.DataTable>(dbHelper_managent, string.Format("select storename,console from licensemains where storename='{0}' and version='{1}' ", EscapeSql(serial_no), EscapeSql(edition)));
                if (!vsResult.Result)
                {
                    return null;
                }
                foreach (DataRow row in vsResult.Data.Rows)
                {
                    string machinery = row["storename"].ToString();
                    if (!string.IsNullOrEmpty(machinery))
                    {
                        _machinerys.Add(MD5Helper.EncryptDES(machinery, DesKey));
                    }
                }
            }
            // The timestamp uses DateTime.Now.ToString, so its text follows the current culture's
            // date format.
            _verifysignEntity.LastUpdateDateTime = MD5Helper.EncryptDES(DateTime.Now.ToString(), DesKey);

            _verifysignEntity.Machinerys = _machinerys;
            return _verifysignEntity;
        }

        /// <summary>
        /// Picks the error key for branch, licence and rights failures: RESULT_NOORING for ios
        /// verification, RESULT_SELLERROR otherwise.
        /// </summary>
        private string CreateErrorKey()
        {
            string error_key = Constance.RESULT_SELLERROR;
            if ((!string.IsNullOrEmpty(verifying)) && "ios".Equals(verifying))
            {
                error_key = Constance.RESULT_NOORING;
            }
            return error_key;
        }

        /// <summary>
        /// Returns the terminal id for this uuid and serial number in op_hist, inserting a new row
        /// when needed. Ids are one letter followed by one digit.
        /// </summary>
        private string getTerminal()
        {
            // Reads from ConnectionSetting.OnlineSourceDB, not the request's dbHelper.
            string sql = string.Format("select id,oper_id from op_hist where stand_user ='{0}' and serial_no ='{1}'", EscapeSql(uuid), EscapeSql(serial_no));
            TigerResult<System.Data.DataTable> rst = DataService.GetDataForSql<System.Data.DataTable>(ConnectionSetting.OnlineSourceDB, sql);
            string last_id = "";
            string id = "";
            if (rst.Result)
            {
                // With exactly two rows the first id is reused and nothing is inserted. With one
                // row, that id becomes the base for the next one.
                if (rst.Data.Rows.Count == 2)
                {
                    return rst.Data.Rows[0]["id"].ToString();
                }
                if (rst.Data.Rows.Count == 1)
                {
                    last_id = rst.Data.Rows[0]["id"].ToString();
                }
            }
            // With no base id the sequence starts at A1; this also happens on a failed query or a
            // row count other than one or two.
            if (string.IsNullOrEmpty(last_id))
            {
                id = "A1";
            }
            else if (Convert.ToInt32(last_id.Substring(1, 1)) < 9)
            {
                // A digit below 9 is incremented within the same letter, so A3 becomes A4.
                id = last_id.Substring(0, 1) + (Convert.ToInt32(last_id.Substring(1, 1)) + 1).ToString();
            }
            else
            {
                ASCIIEncoding encoding = new ASCIIEncoding();
                // After digit 9 the letter moves to the next ASCII code and the digit restarts at
                // 1, so A9 becomes B1.
                int next = encoding.GetBytes(last_id.Substring(0, 1))[0] + 1;
                id = encoding.GetString(new byte[] { (byte)next }) + "1";
            }
            // The new id is stored, so a device that had one row now has two, and the next call
            // returns the first row's id.
            sql = string.Format("insert into op_hist(id,serial_no,stand_user) values('{2}','{1}','{0}')", EscapeSql(uuid), EscapeSql(serial_no), id);
            DataService.ExecuteNonQuery(ConnectionSetting.OnlineSourceDB, sql);
            return id;
        }

        /// <summary>
        /// Builds the permission list for the user's rights and adjusts values by pick group,
        /// branch and licence.
        /// </summary>
        private List<power> getpower(string branch_no)
        {
            var PickGroup = Utility.Utility.GetPickGroupforUser(dbHelper, serial_no, oper_id);
            List<power> _power = new List<power>();
            var user_rights = Utility.Utility.GetUserRights(dbHelper, oper_id);
            foreach (var item in user_rights)
            {
                // Rights whose function is not covered by any licensed version come back as
                // func.note, which powerConvert drops.
                power pw = getpower(item.func, item.value);
                // Picking is allowed ("y") only when the user has no pick group, and set to "n"
                // otherwise.
                if (pw.func == func.picking)
                {
                    if (PickGroup == "") { pw.value = "y"; }
                    if (PickGroup != "") { pw.value = "n"; }
                }
                // For a specific branch, that is one without "#", the listed functions set to "n"
                // become "y", and purchase becomes "z".
                if (!branch_no.Contains("#"))
                {
                    if (pw.value == "n")
                    {
                        if (pw.func == func.purchase) { pw.value = "z"; }
                        if (pw.func == func.demand) { pw.value = "y"; }
                        if (pw.func == func.distri_task) { pw.value = "y"; }
                        if (pw.func == func.dtbt_pick_sep) { pw.value = "y"; }
                        if (pw.func == func.dtbt_load_car) { pw.value = "y"; }
                    }
                }
                // Without a Distribution_W58 licence, purchase is always "z", overriding the
                // branch adjustment above.
                if (pw.func == func.purchase)
                {
                    if (Connection.ocss.Where(e => e.version == Tiger.App.Service.Models.version.Distribution_W58.ToString()).Count() == 0)
                    {
                        pw.value = "z";
                    }
                }
                _power.Add(pw);
            }
            return _power;
        }

        /// <summary>
        /// Keeps the function only if a licensed version includes it. Distribution_W58, Sale_W57
        /// and WarehouseOperator_W56 are checked in that order, and the first match returns.
        /// </summary>
        private power getpower(func point, string value)
        {
            if (Connection.ocss.Where(e => e.version == Tiger.App.Service.Models.version.Distribution_W58.ToString()).Count() > 0)
            {
                if (point == func.distri_plan || point == func.demand || point == func.purchase || point == func.purchase_rpt
                    || point == func.purchase_in || point == func.purchase_validata_in || point == func.distri_task
                    || point == func.picking || point == func.dtbt_pick_sep || point == func.dtbt_load_car
                    || point == func.invty_make || point == func.branch_recpt || point == func.item_add
                    || point == func.item_edit || point == func.item_edit_price || point == func.item_rpt
                    || point == func.collect)
                {
                    return new power(point, value);
                }
            }
            if (Connection.ocss.Where(e => e.version == Tiger.App.Service.Models.version.Sale_W57.ToString()).Count() > 0)
            {
                if (point == func.item_add || point == func.item_rpt || point == func.purchase || point == func.purchase_rpt
                    || point == func.invty_make || point == func.item_edit || point == func.item_edit_price
                    || point == func.posSaleBatch || point == func.posSale || point == func.clock
                    || point == func.in_common || point == func.collect || point == func.allocate)
                {
                    return new power(point, value);
                }
            }
            if (Connection.ocss.Where(e => e.version == Tiger.App.Service.Models.version.WarehouseOperator_W56.ToString()).Count() > 0)
            {
                if (point == func.item_add || point == func.item_rpt || point == func.purchase || point == func.purchase_rpt
                    || point == func.invty_make || point == func.item_edit || point == func.item_edit_price
                    || point == func.in_common || point == func.collect || point == func.allocate)
                {
                    return new power(point, value);
                }
            }
            // Functions outside every licensed set are returned as func.note with the original
            // value.
            return new power(func.note, value);
        }

        /// <summary>
        /// 返回请求名称
        /// </summary>
        /// <returns></returns>
        public string RequestName()
        {
            return "login_request";
        }

        /// <summary>
        /// powers 转换返回
        /// </summary>
        /// <param name="powers"></param>
        /// <returns></returns>
        private m_power[] powerConvert(List<power> powers)
        {
            // Converts each power to the function's enum name and its value. Entries marked
            // func.note are left out, so the array can be shorter than the input.
            List<m_power> m_powers = new List<m_power>();
            foreach (power p in powers)
            {
                if (p.func != func.note)
                {
                    m_powers.Add(new m_power() { m = p.func.ToString(), power = p.value });
                }
            }
            return m_powers.ToArray();
        }

        private void UpdateDataBase()
        {
        }

        /// <summary>
        /// Doubles each single quote, for example O'Brien becomes O''Brien, and passes null through
        /// unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
