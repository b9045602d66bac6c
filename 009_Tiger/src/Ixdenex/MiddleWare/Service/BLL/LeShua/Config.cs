/*
 * Loads a map from branch number to merchant id out of the database for the current company and
 * terminal when the type is initialized, and serves lookups from it through GetMchID, with a
 * fallback entry keyed "API". LoadData can be called again to rebuild the map, and it also sets
 * ConfigState and NoUploadItem. DoMainTest gathers host test results in pairs and flips NetWork
 * between two encoded values when a pair holds a failure. All state is static and shared by every
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tiger.MiddleWare.Business;
using System.Runtime.Serialization.Json;
using Tiger.MiddleWare.Models;
using System.Data;

namespace Tiger.MiddleWare.Service.BLL.LeShua
{
    /// <summary>
    /// 配置文件逻辑类
    /// </summary>
    public class Config
    {
        #region 静态变量
        /// <summary>
        /// 网络环境
        /// </summary>
        public static string NetWork;

        /// <summary>
        /// 字符集
        /// </summary>
        public static string Charset;

        /// <summary>
        /// 配置状态
        /// </summary>
        public static bool ConfigState;

        /// <summary>
        /// 不上传商品
        /// </summary>
        public static bool NoUploadItem;

        /// <summary>JSAPI 付款的子商户公众号 appid 与结果通知地址；程序中没有它们的设置，为空</summary>
        public static string APPID = "";
        public static string NotifyUrl = "";

        /// <summary>
        /// 分店号对应乐刷商户号
        /// </summary>
        private static Dictionary<string, string> BranchMchids;

        /// <summary>
        /// 测试日志
        /// </summary>
        private static List<bool> TestLogs;

        /// <summary>
        /// 上次主机状态
        /// </summary>
        private static string lastNetWork;

        #endregion    

        /// <summary>
        /// 加载数据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool LoadData(ref string msg)
        {
            // Any failure, whether in the query, a missing column or a duplicate branch, lands in
            // the catch, so callers only see the returned flag and msg.
            try
            {              
                string select = "";
                // The CBBTheming product reads the fixed company 'bb' for all terminals, while
                // every other product reads the configured company plus 'hzhx', limited to this
                // terminal.
                if (GlobalHelper._Global._MiddleWareArgs.Product.ProductType == Utility.Product.ProductType.CBBTheming)
                {
                    select = "select a.branch,b.last_info as mch_id from b_branch_leshua_cfg a inner join b_branch_ext b on a.company = b.company and a.branch = b.branch where a.company = 'bb' and a.used_state = '1' and b.ext_key = 'leshua_mch_id'";
                }
                else
                {
                    // A null company or terminal becomes an empty string, and single quotes are
                    // doubled so the value stays inside the SQL string literal.
                    string company = (GlobalHelper._Global._MiddleWareArgs.Company ?? "").Replace("'", "''");
                    string terminalId = (GlobalHelper._Global._MiddleWareArgs.TerminalID ?? "").Replace("'", "''");
                    select = "select a.branch,b.last_info as mch_id from b_branch_leshua_cfg a inner join b_branch_ext b on a.company = b.company and a.branch = b.branch where a.company in ('" + company + "','hzhx') and a.terminal_id = '" + terminalId + "' and a.used_state = '1' and b.ext_key = 'leshua_mch_id'";
                }

                //清空
                BranchMchids.Clear();

                // The option counts as set only when its value is exactly "Y", with "N" as the
                // default.
                NoUploadItem = GlobalHelper._Global.GetSysOptionValue("abc_csc_001", "N") == "Y";
                foreach (System.Data.DataRow dr in GlobalHelper._Global.GetDBHelper().ExecuteDataSet(select, null).Tables[0].Rows)
                {
                    // Keys drop dots and surrounding spaces, so " 01.02 " is stored as "0102", and
                    // a second row for the same key makes Add throw and ends the load in the
                    // catch.
                    BranchMchids.Add(dr["branch"].ToString().Trim().Replace(".", ""), dr["mch_id"].ToString().Trim());
                }
                // Only a full load sets this flag, and a failed load leaves it at its earlier
                // value.
                ConfigState = true;
                return true;
            }
            catch(Exception ex)
            {
                // The message returned from the error log call becomes msg for the caller.
                msg = GlobalHelper._Global.WriterErrorLogToDataBase("BLE_2_INIT_001", "加载数据出错：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 静态构造函数
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static Config()
        {
            // NetWork starts as one of the two encoded values that DoMainTest switches between.
            NetWork = Security.Base64Helper.Decode("dGVzdF9hcGk=");
            Charset = "GBK";
            NoUploadItem = false;
            BranchMchids = new Dictionary<string, string>();
            TestLogs = new List<bool>();
            lastNetWork = Security.Base64Helper.Decode("bG9n");
            string msg = "";
            // The result and message are dropped here, so a failed first load shows up later as
            // GetMchID throwing on an empty map.
            LoadData(ref msg);
        }

        /// <summary> 
        /// 获取分店对应的乐刷商户号 
        /// </summary> 
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetMchID(string branch)
        {
            try
            {
                if (BranchMchids == null)
                {
                    throw new Exception("配置文件未正确加载");
                }

                string ip = "";
                //返回指定递
                if (BranchMchids.Count == 0)
                {
                    // An empty map counts as not loaded, even if the query simply returned no
                    // rows.
                    throw new Exception("配置文件未正确加载");
                }
                else if (BranchMchids.ContainsKey(branch))
                {
                    // The branch must be passed without dots, matching how LoadData stored the
                    // keys, and a null branch makes ContainsKey throw.
                    ip = BranchMchids[branch];
                }
                else if (BranchMchids.ContainsKey("API"))
                {
                    // With no exact match the "API" row serves as the default, so if branch "0205"
                    // is absent but "API" is present, the "API" merchant id is returned.
                    ip = BranchMchids["API"];
                }
                else
                {
                    throw new Exception("分店号[" + branch + "]对应的乐刷商户号未配置");
                }

                return ip;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 测试主机
        /// </summary>
        /// <param name="state">状态</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void DoMainTest(bool state)
        {
            try
            {
                // Results are judged two at a time: the first call only stores its result, and the
                // second evaluates both and clears the list.
                TestLogs.Add(state);
                if (TestLogs.Count > 1)
                {
                    // If either result of the pair is false, NetWork flips to the other encoded
                    // value, while two trues leave it unchanged.
                    if (TestLogs.FindAll(new Predicate<bool>((bool tsate) =>
                    {
                        return tsate == false;
                    })).Count > 0)
                    {
                        if (NetWork == Security.Base64Helper.Decode("dGVzdF9hcGk="))
                            NetWork = Security.Base64Helper.Decode("bG9n");
                        else
                            NetWork = Security.Base64Helper.Decode("dGVzdF9hcGk=");
                    }
                    TestLogs.Clear();
                }
            }

            catch (Exception ex)
            {
                // Errors are only logged, and the caller gets no signal.
                GlobalHelper._Global.WriterErrorLogToDataBase("BLE_2_INIT_004", "测试主机出错：" + ex.ToString());
            }

        }

    }
}
