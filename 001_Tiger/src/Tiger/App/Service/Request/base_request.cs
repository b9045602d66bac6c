using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Globals.Result;
using Newtonsoft.Json;
using Tiger.App.Service.Models;
using Tiger.App.Service.Utility;
using Tiger.DataAccessEx;

namespace Tiger.App.Service.Request
{
    /// <summary>
    /// 请求基类：公共参数、会话校验、本序列号的连接与数据库
    /// </summary>
    public class base_request
    {
        /// <summary>
        /// 客户序列号
        /// </summary>
        public string serial_no { get; set; }

        /// <summary>
        /// 设备标识（会话）
        /// </summary>
        public string uuid { get; set; }

        /// <summary>
        /// 签名
        /// </summary>
        public string sign { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public string oper_id { get; set; }

        /// <summary>
        /// 客户数据库
        /// </summary>
        [JsonIgnore]
        public DbHelper dbHelper { get; set; }

        /// <summary>
        /// 本序列号的连接（授权版本ocss）
        /// </summary>
        [JsonIgnore]
        public connection Connection { get; set; }

        /// <summary>
        /// 是否校验会话（登录后才可访问）
        /// </summary>
        [JsonIgnore]
        public virtual bool VerifySession
        {
            get { return true; }
        }

        /// <summary>
        /// 是否需要客户数据库
        /// </summary>
        [JsonIgnore]
        public virtual bool VerifyDatabase
        {
            get { return true; }
        }

        /// <summary>
        /// 校验会话，读取本序列号的连接，设置数据库
        /// </summary>
        public virtual TigerResult<string> SetDbHelper()
        {
            if (VerifySession)
            {
                VerifyType verify = SessionManager.Instance.VerifySession(uuid ?? "");
                if (verify != VerifyType.Success)
                {
                    return new TigerResult<string>(false, "session." + verify.ToString()) { ErrKey = "Err_Session" };
                }
            }

            connection conn = GetConnection(serial_no);
            if (conn == null)
            {
                if (!ConnectionSetting.IsMiddleWare)
                {
                    return new TigerResult<string>(false, "serial_no not registered:" + serial_no) { ErrKey = "Err_SerialNo" };
                }
                conn = new connection { serial_no = serial_no, ocss = new List<ocs>() };
            }
            Connection = conn;

            if (VerifyDatabase)
            {
                dbHelper = ConnectionSetting.GetClientChannel(Connection);
                if (dbHelper == null)
                {
                    return new TigerResult<string>(false, "database not found:" + serial_no) { ErrKey = "Err_Database" };
                }
            }
            return new TigerResult<string>(true, "");
        }

        /// <summary>
        /// 从管理库读取序列号的连接与授权版本
        /// </summary>
        private static connection GetConnection(string serial_no)
        {
            var conResult = DataService.GetDataForSql<connection>(ConnectionSetting.OnlineSourceDB,
                "select serial_no,connection_type,connection_source,agent_user,agent_webaddress,create_date from connection where serial_no=@serial_no",
                Utility.Utility.CreateDbParameter("@serial_no", serial_no ?? ""));
            if (!conResult.Result || conResult.Data == null)
            {
                return null;
            }
            var ocsResult = DataService.GetDataForSql<List<ocs>>(ConnectionSetting.OnlineSourceDB,
                "select serial_no,version,points,valid_date,create_date from ocs where serial_no=@serial_no",
                Utility.Utility.CreateDbParameter("@serial_no", serial_no ?? ""));
            conResult.Data.ocss = ocsResult.Result && ocsResult.Data != null ? ocsResult.Data : new List<ocs>();
            return conResult.Data;
        }
    }

    /// <summary>
    /// 带分页的查询请求基类
    /// </summary>
    public class base_achieve_request : base_request
    {
        public base_achieve_request()
        {
            page = 1;
            pageSize = 20;
            needLimitColumns = "";
        }

        /// <summary>
        /// 页码
        /// </summary>
        public int page { get; set; }

        /// <summary>
        /// 每页条数
        /// </summary>
        public int pageSize { get; set; }

        /// <summary>
        /// 总条数
        /// </summary>
        [JsonIgnore]
        public int totalCount { get; set; }

        /// <summary>
        /// 需限定的列（以&amp;分隔）
        /// </summary>
        public string needLimitColumns { get; set; }

        /// <summary>
        /// 查询出错信息格式
        /// </summary>
        [JsonIgnore]
        public string DBQueryErrorMsg
        {
            get { return "数据库查询出错:{0}"; }
        }
    }
}
