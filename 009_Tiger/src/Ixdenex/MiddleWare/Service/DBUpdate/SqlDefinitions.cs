/*
 * Holds a fixed, ordered catalogue of SQL update statements, each tagged with an ExecuteIndex and
 * the ProductType values it applies to. The catalogue is built once and shared through a single
 * instance. The private constructor fills the list in source order, and the static constructor
 * creates that instance before Instance is first read, so every caller sees the same list. Every
 * statement with text resets Status, StatusSetting and Descriptions on T_M_AccountSystemSetting
 * rows picked by a Code number plus one or more Name literals. Choosing which entries to run for a
 * product, and in what order, is left to whoever reads SqlList.
 */
using System.Collections.Generic;
using Tiger.Utility.DBUpdate;
using Tiger.Utility.Product;

namespace Tiger.MiddleWare.Service.DBUpdate
{
    /// <summary>
    /// Singleton: the constructor is private, so the only instance is the one the static
    /// constructor builds.
    /// </summary>
    public class SqlDefinitions
    {
        #region Instance
        /// <summary>
        /// The runtime runs a static constructor once per application domain, before any static
        /// member is first accessed. So Instance can't be read while _instance is still null, and
        /// concurrent first callers don't build two lists.
        /// </summary>
        static SqlDefinitions()
        {
            _instance = new SqlDefinitions();
        }
        #endregion

        /// <summary>
        /// Each read returns the same object, and with it the same list.
        /// </summary>
        public static SqlDefinitions Instance
        {
            get { return _instance; }
        }

        #region Variables
        /// <summary>
        /// Assigned only by the static constructor and never reassigned afterwards.
        /// </summary>
        private static SqlDefinitions _instance;
        /// <summary>
        /// Filled once in the constructor; entries keep the order of the Add calls, since List
        /// keeps insertion order.
        /// </summary>
        private List<UpdateSqlInfo> _sqllist;
        /// <summary>
        /// Returns the field itself rather than a copy, so an Add or Remove by one caller changes
        /// the list that every later caller sees.
        /// </summary>
        public List<UpdateSqlInfo> SqlList
        {
            get
            {
                return _sqllist;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Runs once, from the static constructor. Each ExecuteIndex is set by hand and many
        /// entries share one value; for example, thirteen entries carry ExecuteIndex 8. The index
        /// therefore groups statements rather than naming a single one.
        /// </summary>
        private SqlDefinitions()
        {
            _sqllist = new List<UpdateSqlInfo>();

            // The verbatim string keeps the line breaks and tabs in the SQL text, and SQL ignores
            // them. The parentheses around the two Name tests matter: AND binds tighter than OR,
            // so without them the statement would also update every row with the second Name,
            // whatever its Code. Running it twice leaves the same values, since it only assigns
            // constants.
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 0, SupportSystems = new ProductType[] { ProductType.All }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 489844
                             and ([Name] = '已回执'
                             or [Name] = '已签收')" });
            // Four entries share ExecuteIndex 1 and differ in SupportSystems. Of those four lists,
            // this is the only one that includes JXCPORTAL.
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 1, SupportSystems = new ProductType[] { ProductType.JX, ProductType.JX_Mobile, ProductType.JXCPORTAL, ProductType.Food, ProductType.Wholesale, ProductType.JDE, ProductType.EAS, ProductType.EAS_JXC, ProductType.Guanyi, ProductType.Guanyi_TX, ProductType.Guanyi_QAS, ProductType.Tiandi, ProductType.Platform, ProductType.Tohant, ProductType.Hzqas }, UpdateSQL = "" });
            // Same products as the entry above except JXCPORTAL. A JXCPORTAL lookup would
            // therefore match that entry but not this one.
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 1, SupportSystems = new ProductType[] { ProductType.JX, ProductType.JX_Mobile, ProductType.Food, ProductType.Wholesale, ProductType.JDE, ProductType.EAS, ProductType.EAS_JXC, ProductType.Guanyi, ProductType.Guanyi_TX, ProductType.Guanyi_QAS, ProductType.Tiandi, ProductType.Platform, ProductType.Tohant, ProductType.Hzqas }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 540134
	                         and [Name] = '编辑发送邮箱密码'" });
            // Only Sisong is listed here. Its Name literal reappears with Code 600488, but the
            // Code test keeps the two statements on separate rows.
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 1, SupportSystems = new ProductType[] { ProductType.Sisong }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 541464
	                         and [Name] = '恢复已提交单据'" });
            // Limited to Reconciliation, like the ExecuteIndex 3 entry for Code 572498.
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 1, SupportSystems = new ProductType[] { ProductType.Reconciliation }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 543568
                             and [Name] = '转责任区'" });
            // Same product list as the Code 540134 entry; the parenthesised OR covers both Name
            // values, but only for Code 546298.
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 2, SupportSystems = new ProductType[] { ProductType.JX, ProductType.JX_Mobile, ProductType.Food, ProductType.Wholesale, ProductType.JDE, ProductType.EAS, ProductType.EAS_JXC, ProductType.Guanyi, ProductType.Guanyi_TX, ProductType.Guanyi_QAS, ProductType.Tiandi, ProductType.Platform, ProductType.Tohant, ProductType.Hzqas }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 546298
                             and ([Name] = '修改切换前的登录密码' or [Name] = '查看密码')" });
            // The product list is the first ExecuteIndex 1 list with Sisong added, sixteen values
            // in all.
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 3, SupportSystems = new ProductType[] { ProductType.JX, ProductType.JX_Mobile, ProductType.JXCPORTAL, ProductType.Food, ProductType.Wholesale, ProductType.JDE, ProductType.EAS, ProductType.EAS_JXC, ProductType.Guanyi, ProductType.Guanyi_TX, ProductType.Guanyi_QAS, ProductType.Tiandi, ProductType.Platform, ProductType.Tohant, ProductType.Hzqas, ProductType.Sisong }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 569616
	                         and ([Name] = '客户' 
                             or [Name] = '供应商')" });
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 3, SupportSystems = new ProductType[] { ProductType.Reconciliation }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 572498
	                         and [Name] = '核对结汇'" });
            // This Name literal also appears with Codes 569616, 579934 and 586188. The Code
            // condition alone decides which rows each of those statements changes.
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 3, SupportSystems = new ProductType[] { ProductType.All }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 575376
	                         and [Name] = '客户'" });
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 4, SupportSystems = new ProductType[] { ProductType.All }, UpdateSQL = "" });
            // Like the next entry, it tests a single Name with =, so only exact matches under the
            // column's collation change. A row with the same Code but any other Name stays as it
            // is.
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 5, SupportSystems = new ProductType[] { ProductType.All }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 579268
	                         and [Name] = '供应商'" });
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 5, SupportSystems = new ProductType[] { ProductType.All }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 579934
	                         and [Name] = '客户'" });
            // This list brings in SMQAS and Sisong, and unlike the ExecuteIndex 3 list it leaves
            // out JDE and Hzqas, fifteen values in all.
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 5, SupportSystems = new ProductType[] { ProductType.EAS, ProductType.JX_Mobile, ProductType.Food, ProductType.Wholesale, ProductType.JXCPORTAL, ProductType.Sisong, ProductType.Tiandi, ProductType.Tohant, ProductType.SMQAS, ProductType.JX, ProductType.Guanyi, ProductType.EAS_JXC, ProductType.Guanyi_TX, ProductType.Guanyi_QAS, ProductType.Platform }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 580528
	                         and [Name] = '提货单'" });
            // This list and the next one are the previous entry's fifteen products minus JXCPORTAL
            // and Sisong, thirteen in all.
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 6, SupportSystems = new ProductType[] { ProductType.EAS, ProductType.JX_Mobile, ProductType.Food, ProductType.Wholesale, ProductType.Tiandi, ProductType.Tohant, ProductType.SMQAS, ProductType.JX, ProductType.Guanyi, ProductType.EAS_JXC, ProductType.Guanyi_TX, ProductType.Guanyi_QAS, ProductType.Platform }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 581212
                             and [Name] = '访问超市的密码MD5'" });
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 6, SupportSystems = new ProductType[] { ProductType.EAS, ProductType.JX_Mobile, ProductType.Food, ProductType.Wholesale, ProductType.Tiandi, ProductType.Tohant, ProductType.SMQAS, ProductType.JX, ProductType.Guanyi, ProductType.EAS_JXC, ProductType.Guanyi_TX, ProductType.Guanyi_QAS, ProductType.Platform }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 583662
	                         and [Name] = '工作日记本'" });
            // Three Name alternatives are grouped in parentheses, for the same AND-over-OR reason
            // as the first entry.
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 7, SupportSystems = new ProductType[] { ProductType.All }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 585014
                             and ([Name] = '选单' or [Name] = '不选单' or [Name] = '指定订货人')" });
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 7, SupportSystems = new ProductType[] { ProductType.All }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 586188
	                         and [Name] = '客户'" });
            // Thirteen entries share ExecuteIndex 8: the first five apply to ProductType.All and
            // the remaining eight to one fixed eight-product list.
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 8, SupportSystems = new ProductType[] { ProductType.All }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 586948
	                         and [Name] = '核算'" });
            // The Name alternatives sit on separate lines inside one pair of parentheses; the line
            // breaks don't change the condition.
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 8, SupportSystems = new ProductType[] { ProductType.All }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 588020
	                         and ([Name] = '车辆' 
                             or [Name] = '驾驶员')" });
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 8, SupportSystems = new ProductType[] { ProductType.All }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 589492
	                         and [Name] = '信用卡管理'" });
            // Seven Name alternatives for one Code. Without the parentheses, the last six could
            // match rows of any Code.
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 8, SupportSystems = new ProductType[] { ProductType.All }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 590328
                             and ([Name] = '导入' or [Name] = '上传档案' or [Name] = '下载档案' or [Name] = '导出' or [Name] = '全部上传' or [Name] = '全部下载' or [Name] = '公司EAS参照账套关系修改')" });
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 8, SupportSystems = new ProductType[] { ProductType.All }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 591202
	                         and [Name] = '消险代理设置'" });
            // This eight-value product list (JX, JX_Mobile, Food, Wholesale, JDE, EAS, Tiandi,
            // Tohant) is repeated unchanged on every remaining ExecuteIndex 8 entry. Its five OR
            // alternatives are again wrapped so the Code test applies to all of them.
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 8, SupportSystems = new ProductType[] { ProductType.JX, ProductType.JX_Mobile, ProductType.Food, ProductType.Wholesale, ProductType.JDE, ProductType.EAS, ProductType.Tiandi, ProductType.Tohant }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 592038
                             and ([Name] = '车辆类别' 
                             or [Name] = '车辆管理' 
                             or [Name] = '驾驶员管理' 
                             or [Name] = '结算项目设置' 
                             or [Name] = '管理分类')" });
            // A single Name test with a single Code, so at most the rows carrying exactly that
            // pair are changed.
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 8, SupportSystems = new ProductType[] { ProductType.JX, ProductType.JX_Mobile, ProductType.Food, ProductType.Wholesale, ProductType.JDE, ProductType.EAS, ProductType.Tiandi, ProductType.Tohant }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 593594
	                         and [Name] = '管理工作量统计表'" });
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 8, SupportSystems = new ProductType[] { ProductType.JX, ProductType.JX_Mobile, ProductType.Food, ProductType.Wholesale, ProductType.JDE, ProductType.EAS, ProductType.Tiandi, ProductType.Tohant }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 595356
	                         and [Name] = '销售单日对账汇总表'" });
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 8, SupportSystems = new ProductType[] { ProductType.JX, ProductType.JX_Mobile, ProductType.Food, ProductType.Wholesale, ProductType.JDE, ProductType.EAS, ProductType.Tiandi, ProductType.Tohant }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 596750
	                         and [Name] = '添加'" });
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 8, SupportSystems = new ProductType[] { ProductType.JX, ProductType.JX_Mobile, ProductType.Food, ProductType.Wholesale, ProductType.JDE, ProductType.EAS, ProductType.Tiandi, ProductType.Tohant }, UpdateSQL = "" });
            // Same Name as the Sisong entry with Code 541464, but a different Code and product
            // list, so the two statements never touch the same row.
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 8, SupportSystems = new ProductType[] { ProductType.JX, ProductType.JX_Mobile, ProductType.Food, ProductType.Wholesale, ProductType.JDE, ProductType.EAS, ProductType.Tiandi, ProductType.Tohant }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 600488
	                         and [Name] = '恢复已提交单据'" });
            // The Name must match exactly. It is one character shorter than a Name tested with
            // Code 546298, and the Codes differ as well, so neither statement updates the other's
            // rows.
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 8, SupportSystems = new ProductType[] { ProductType.JX, ProductType.JX_Mobile, ProductType.Food, ProductType.Wholesale, ProductType.JDE, ProductType.EAS, ProductType.Tiandi, ProductType.Tohant }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 602782
	                         and [Name] = '修改切换前登录密码'" });
            // The slash sits inside the quoted literal, so SQL reads it as part of the Name text,
            // not as division.
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 8, SupportSystems = new ProductType[] { ProductType.JX, ProductType.JX_Mobile, ProductType.Food, ProductType.Wholesale, ProductType.JDE, ProductType.EAS, ProductType.Tiandi, ProductType.Tohant }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 604172
	                         and [Name] = '查看/发送邮箱密码'" });
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 9, SupportSystems = new ProductType[] { ProductType.All }, UpdateSQL = "" });
            // Every ExecuteIndex 9 entry lists only ProductType.All, so their product filter is
            // the same. Only Code and Name separate the rows they update.
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 9, SupportSystems = new ProductType[] { ProductType.All }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 607158
	                         and [Name] = '待审核的进货单'" });
            // Same column assignments as every other statement; only the Code number and Name
            // literal change from entry to entry.
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 9, SupportSystems = new ProductType[] { ProductType.All }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 607966
	                         and [Name] = '批修改'" });
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 9, SupportSystems = new ProductType[] { ProductType.All }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 608778
	                         and [Name] = '合并生成发票'" });
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 9, SupportSystems = new ProductType[] { ProductType.All }, UpdateSQL = "" });
            // The only entry with ExecuteIndex 10, the highest value in the list. Its parentheses
            // hold a single comparison, so the filter is the same as without them.
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 10, SupportSystems = new ProductType[] { ProductType.All }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 611446
	                         and ([Name] = '复制该配方成其他客户')" });
            // Appears after the ExecuteIndex 10 entry but carries ExecuteIndex 9, so an entry's
            // position in the list doesn't by itself give its ExecuteIndex.
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 9, SupportSystems = new ProductType[] { ProductType.All }, UpdateSQL = @"update [T_M_AccountSystemSetting]
                             set [Status] = 2,
                             [StatusSetting] = 0,
                             [Descriptions] = ''
                             where [Code] = 625596
	                         and [Name] = '销售报表'" });
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 9, SupportSystems = new ProductType[] { ProductType.All }, UpdateSQL = "" });
            _sqllist.Add(new UpdateSqlInfo() { ExecuteIndex = 9, SupportSystems = new ProductType[] { ProductType.All }, UpdateSQL = "" });
        }
        #endregion
    }
}
