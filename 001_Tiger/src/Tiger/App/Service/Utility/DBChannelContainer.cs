/*
 * Bundles one client's DbHelper with its serial number, its connection type and a table of check
 * flags. ConnectionSetting caches one instance per serial number and consults the flags in
 * DoCheckAndUpdateDB to decide which database checks still need to run.
 */
using System.Collections.Generic;
using Tiger.DataAccessEx;

namespace Tiger.App.Service.Utility
{
    /// <summary>
    /// 组织Key-Channel的Model类
    /// </summary>
    public class DBChannelContainer
    {
        #region Prop\Field
        /// <summary>
        /// key 
        /// </summary>
        public string SerialNo { get; private set; }

        /// <summary>
        /// connection type
        /// </summary>
        public string Connection_type { get; private set; }


        /// <summary>
        /// database access path
        /// </summary>
        public DbHelper Channel{get;private set;}


        /// <summary>
        /// db.check execute dictionary
        /// </summary>
        public Dictionary<CheckDBType, bool> CheckDic { get; private set; }
        #endregion

        #region Ctor
        /// <summary>
        /// All properties have private setters, so only this constructor assigns them; the CheckDic
        /// dictionary itself can still be changed through its reference.
        /// </summary>
        public DBChannelContainer(DbHelper dbHelper, string serial_no, string connection_type)
        {
            this.SerialNo = serial_no;
            this.Channel = dbHelper;
            
            this.Connection_type = connection_type; 


            // Every flag starts false, so DoCheckAndUpdateDB runs each of its checks on the first
            // call for this channel. Each CheckDBType it reads must be seeded here, because
            // reading a missing key with the Dictionary indexer throws KeyNotFoundException.
            this.CheckDic = new Dictionary<CheckDBType, bool>();
            CheckDic[CheckDBType.uf_auto_gen_item_no] = false;
            CheckDic[CheckDBType.Pr_Serv_po_plan_create] = false;
            CheckDic[CheckDBType.Pr_Serv_po_plan_collect] = false;
            CheckDic[CheckDBType.uf_realtime_stock] = false;
            CheckDic[CheckDBType.uf_get_paydate] = false;
            CheckDic[CheckDBType.app_menu] = false;
            CheckDic[CheckDBType.pr_app_get_sheet_list] = false;
            CheckDic[CheckDBType.pr_app_get_sheet_info] = false;
            CheckDic[CheckDBType.pr_app_sheet_approve] = false;
            CheckDic[CheckDBType.pr_app_sheet_delete] = false;
            CheckDic[CheckDBType.pr_app_mrp_import_data] = false;

            CheckDic[CheckDBType.checkDBInit] = false;

            CheckDic[CheckDBType.Pr_Serv_ta_allot_end] = false;
        }
        #endregion
    }
}
