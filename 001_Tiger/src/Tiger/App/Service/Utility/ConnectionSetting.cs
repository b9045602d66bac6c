/*
 * Hands out database access helpers for service requests. When IsMiddleWare is set,
 * GetClientChannel returns one shared helper, built on first read from OnlineConnctionString.
 * Otherwise it keeps one DBChannelContainer per serial number in a static dictionary guarded by
 * sync_obj, building an online or agent helper on first use. Each time a container is found in the
 * cache or newly made, DoCheckAndUpdateDB walks its check flags and runs the matching
 * CheckAndUpdateDB routine for each flag still false. OnlineConnctionString should be set before
 * OnlineSourceDB is first read, because the helper built then is reused afterwards.
 */
using System;
using System.Collections.Generic;
using Tiger.App.Service.Models;
using Tiger.DataAccessEx;

namespace Tiger.App.Service.Utility
{
    /// <summary>
    /// 连接设置
    /// </summary>
    public static class ConnectionSetting
    {
        #region Field
        /// <summary>
        /// Null until OnlineSourceDB is first read, then kept, so later changes to
        /// OnlineConnctionString do not reach it.
        /// </summary>
        static DbHelper mainDbHelper;

        /// <summary>
        /// Keyed by connection.serial_no; this class only adds entries, so a client's helper stays
        /// cached for later requests.
        /// </summary>
        static Dictionary<string, DBChannelContainer> dbChannelContainer; 
        /// <summary>
        /// Guards the reads and writes of dbChannelContainer made in GetClientChannel.
        /// </summary>
        static object sync_obj;
        #endregion

        #region Prop

        /// <summary>
        /// DB通道容器
        /// </summary>
        public static Dictionary<string, DBChannelContainer> DbChannelContainer { get { return dbChannelContainer; } }

        /// <summary>
        /// 操控正式数据库的DbHelper实现
        /// </summary>
        public static DbHelper OnlineSourceDB
        { 
            get 
            {
                if ( null == mainDbHelper)
                    mainDbHelper = DbHelper.GetHelper( OnlineConnctionString );
                return mainDbHelper;
            } 
        }

        /// <summary>
        /// Picks the helper by conAgrs.serial_no alone: a second call with the same serial number
        /// gets the first helper even if its connection_type or connection_source differ. A null
        /// conAgrs throws NullReferenceException unless IsMiddleWare is set.
        /// </summary>
        public static DbHelper GetClientChannel(connection conAgrs)
        {
            // In middleware mode every client shares the main helper and no per-client checks run.
            if (IsMiddleWare)
            {
                return OnlineSourceDB;
            }

            string serial_no_psd = conAgrs.serial_no;

            // The lookup is taken under the lock so it cannot race a concurrent Add on the same
            // Dictionary; the checks below run outside it.
            DBChannelContainer cachedContainer = null;
            lock (sync_obj)
            {
                dbChannelContainer.TryGetValue(serial_no_psd, out cachedContainer);
            }
            // A cached channel is checked again on every request, so any check flag still false is
            // tried once more.
            if (cachedContainer != null)
            {
                DoCheckAndUpdateDB(cachedContainer);
                return cachedContainer.Channel;
            }

            lock (sync_obj)
            {
                #region new db
                // Another thread may have added the same serial number between the two locks; its
                // channel is returned as it is, without running the checks here.
                if (dbChannelContainer.ContainsKey(serial_no_psd))
                    return dbChannelContainer[serial_no_psd].Channel;

                DbHelper dbHelper = null;
                String connection_type = conAgrs.connection_type;
                String connection_source = conAgrs.connection_source;

                // Any connection_type other than the exact string "online", null included, takes
                // the agent path.
                if ( "online".Equals(connection_type) )//linq链接
                {
                    dbHelper = DbHelper.GetHelper(connection_source);
                }
                else //Agent webservice链接
                {
                    dbHelper = DbHelper.GetAgentHelper(conAgrs.agent_webaddress, conAgrs.agent_user, conAgrs.serial_no);
                }

                DBChannelContainer channelContainer = new DBChannelContainer(dbHelper, conAgrs.serial_no, connection_type);
                // The checks run before the container is cached, so if one throws nothing is
                // stored and the next call builds a new helper.
                DoCheckAndUpdateDB(channelContainer);
                dbChannelContainer.Add(serial_no_psd, channelContainer);
                return channelContainer.Channel;
                #endregion 
            }
        }




        /// <summary>
        /// 检测并更新数据库
        /// </summary>
        /// <param name="channelContainer"></param>
        static void DoCheckAndUpdateDB(Object channelContainer)
        {
            // Takes Object but casts to DBChannelContainer on each read, so any other type throws
            // InvalidCastException. The init check runs first. Every flag read here must exist in
            // CheckDic, or the indexer throws KeyNotFoundException.
            if (!((DBChannelContainer)channelContainer).CheckDic[CheckDBType.checkDBInit])
                CheckAndUpdateDB.CheckAndUpdateDBInit((DBChannelContainer)channelContainer);

            if(!((DBChannelContainer)channelContainer).CheckDic[CheckDBType.uf_auto_gen_item_no])
                CheckAndUpdateDB.CheckAndUpdateFuncAutoGenItemNo(((DBChannelContainer)channelContainer));

            if (!((DBChannelContainer)channelContainer).CheckDic[CheckDBType.app_menu])
                CheckAndUpdateDB.CheckAndUpdateMenu((DBChannelContainer)channelContainer);

            if (!((DBChannelContainer)channelContainer).CheckDic[CheckDBType.Pr_Serv_po_plan_create])
                CheckAndUpdateDB.CheckAndUpdatePr_Serv_po_plan_create((DBChannelContainer)channelContainer);

            if (!((DBChannelContainer)channelContainer).CheckDic[CheckDBType.Pr_Serv_po_plan_collect])
                CheckAndUpdateDB.CheckAndUpdatePr_Serv_po_plan_collect((DBChannelContainer)channelContainer);

            if (!((DBChannelContainer)channelContainer).CheckDic[CheckDBType.pr_app_mrp_import_data])
                CheckAndUpdateDB.Check_pr_app_mrp_import_data((DBChannelContainer)channelContainer);

            if (!((DBChannelContainer)channelContainer).CheckDic[CheckDBType.pr_app_get_sheet_list])
                CheckAndUpdateDB.Check_pr_app_get_sheet_list((DBChannelContainer)channelContainer);

            if (!((DBChannelContainer)channelContainer).CheckDic[CheckDBType.pr_app_get_sheet_info])
                CheckAndUpdateDB.Check_pr_app_get_sheet_info((DBChannelContainer)channelContainer);

            if (!((DBChannelContainer)channelContainer).CheckDic[CheckDBType.pr_app_sheet_approve])
                CheckAndUpdateDB.Check_pr_app_sheet_approve((DBChannelContainer)channelContainer);

            if (!((DBChannelContainer)channelContainer).CheckDic[CheckDBType.pr_app_sheet_delete])
                CheckAndUpdateDB.Check_pr_app_sheet_delete((DBChannelContainer)channelContainer);

            if (!((DBChannelContainer)channelContainer).CheckDic[CheckDBType.uf_realtime_stock])
                CheckAndUpdateDB.Check_uf_realtime_stock((DBChannelContainer)channelContainer);

            if (!((DBChannelContainer)channelContainer).CheckDic[CheckDBType.uf_get_paydate])
                CheckAndUpdateDB.Check_uf_get_paydate((DBChannelContainer)channelContainer);


        }

        /// <summary>
        /// 本地Sqlite报表数据库
        /// </summary>
        public static DbHelper ReportSqlitebDB
        {
            get 
            {
                // A new helper is requested on every read, and CreateModelDynamic is switched off
                // on it before it is returned.
                DbHelper dbHelper = DbHelper.GetSqliteHelper("<report-sqlite-connection-string>");
                dbHelper.CreateModelDynamic = false;
                return dbHelper; 
            }
        }




        /// <summary>
        /// 是否是中间件方式提供服务
        /// </summary>
        static bool isMiddleWare;
        /// <summary>
        /// Read by GetClientChannel on each call; changing it later changes routing for later calls
        /// but leaves cached channels in the dictionary.
        /// </summary>
        public static bool IsMiddleWare 
        { 
            get { return isMiddleWare; } 
            set { isMiddleWare = value; } 
        }


        /// <summary>
        /// 正式数据库连接字符串
        /// </summary>
        static string onlineConnctionString;
        public static string OnlineConnctionString { get { return onlineConnctionString; } set { onlineConnctionString = value; } }

        #endregion



        /// <summary>
        /// Runs before any static member is used, so sync_obj and the dictionary exist when
        /// GetClientChannel first locks.
        /// </summary>
        static ConnectionSetting()
        {
            mainDbHelper = null;

            sync_obj = new object();
            dbChannelContainer = new Dictionary<string, DBChannelContainer>();
        }
    }
}
