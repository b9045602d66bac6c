using System;
using System.Collections.Generic;
using System.Data;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.MiddleWare.UI.Action.Wechat;

namespace Tiger.MiddleWare.UI.Action
{
    /// <summary>
    /// 各功能是否向分店下发配置（表 OpenToolBranchDownData：ToolType, BranchNo, IsDown）
    /// </summary>
    public static class BranchDownDataHelper
    {
        /// <summary>
        /// 分店列表及各分店的下发标识（列 BranchNo, BranchName, Type, IsDown）
        /// </summary>
        public static DataTable GetBranchDownDataSetting(OpenToolType type, ref string message)
        {
            DataTable table = new DataTable();
            table.Columns.Add("BranchNo");
            table.Columns.Add("BranchName");
            table.Columns.Add("Type");
            table.Columns.Add("IsDown", typeof(bool));
            try
            {
                List<ListSource> branchs = new List<ListSource>();
                if (!WechatHelper._WechatHelper.GetBranchList(ref branchs, ref message))
                {
                    return table;
                }
                var db = GlobalHelper._Global.GetDBHelper();
                DataSet ds = db.ExecuteDataSet("select BranchNo from OpenToolBranchDownData where ToolType=@ToolType and IsDown=1", new IDbDataParameter[] { db.CreateParameter("@ToolType", (int)type) });
                HashSet<string> downs = new HashSet<string>();
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    downs.Add(dr["BranchNo"].ToString().Trim());
                }
                foreach (ListSource branch in branchs)
                {
                    table.Rows.Add(branch.Value, branch.Name, type.ToString(), downs.Contains(branch.Value));
                }
            }
            catch (Exception ex)
            {
                message = GlobalHelper._Global.WriterErrorLogToDataBase("获取分店下发设置出错", ex.ToString());
            }
            return table;
        }

        /// <summary>
        /// 保存各分店的下发标识
        /// </summary>
        public static bool SetBranchDownDataSetting(OpenToolType type, List<OpenToolBranchDownDataInfo> settings, ref string message)
        {
            IDbTransaction trans = null;
            try
            {
                var db = GlobalHelper._Global.GetDBHelper();
                trans = db.GetTransaction();
                db.ExecuteNonQuery(trans, "delete from OpenToolBranchDownData where ToolType=@ToolType", new IDbDataParameter[] { db.CreateParameter("@ToolType", (int)type) });
                foreach (OpenToolBranchDownDataInfo info in settings)
                {
                    db.ExecuteNonQuery(trans, "insert into OpenToolBranchDownData(ToolType,BranchNo,IsDown) values(@ToolType,@BranchNo,@IsDown)",
                        new IDbDataParameter[] { db.CreateParameter("@ToolType", (int)type), db.CreateParameter("@BranchNo", info.BranchNo), db.CreateParameter("@IsDown", info.IsDown ? 1 : 0) });
                }
                trans.Commit();
                return true;
            }
            catch (Exception ex)
            {
                if (trans != null)
                {
                    trans.Rollback();
                }
                message = GlobalHelper._Global.WriterErrorLogToDataBase("保存分店下发设置出错", ex.ToString());
                return false;
            }
        }
    }
}
