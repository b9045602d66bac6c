/*
 * Holds Alipay-related state on one shared helper instance and moves it between memory and the
 * database. Reload puts a new instance into a static slot, which is read through _AlipayHelper.
 * The cache methods read and write the image list and the shop dictionary as JSON rows keyed by
 * the MAppID value of _AlipayInfo, so that object must be set before either is called. The other
 * methods switch Alipay on for a branch inside one transaction, list authorized branches, and
 * maintain the g_alipaybranch rows that link an AlipayID to a branch. Failures are caught: the
 * cache methods log them, and the rest return false with the exception text in message.
 */
using System;
using System.Collections.Generic;
using Tiger.Global;
using System.Data;
using System.Text;
using Tiger.MiddleWare.Models;
using Tiger.Utility.Product;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    /// <summary>
    /// 支付宝助手类
    /// </summary>
    internal partial class AlipayHelper
    {
        /// <summary>
        /// Typed as object and cast by the _AlipayHelper property, so it reads null until Reload
        /// has been called at least once.
        /// </summary>
        private static object _alipayHelper;

        #region "属性"
        /// <summary>
        /// 是否编辑状态
        /// </summary>
        public bool IsEdit = false;
        /// <summary>
        /// 支持支付宝图片列表
        /// </summary>
        public List<AlipayBranchImageInfo> Images = null;
        /// <summary>
        /// 支持支付宝店铺信息列表
        /// </summary>
        public Dictionary<string, AlipayShopInfo> AlipayBranchs = null;
        /// <summary>
        /// 支付宝对象
        /// </summary>
        public Tiger.MiddleWare.Models.OpenToolInfo.AlipaySettingInfo _AlipayInfo = null;

        /// <summary>
        /// 省市区列表
        /// </summary>
        private List<AreaInfo> Areas;
        private List<AlipayBranchItemTypeInfo> BranchType;
        private Dictionary<string, string> Translation;
        private Aop.Api.IAopClient AlipayClient = null;
        #endregion//属性
        #region "构造函数"
        /// <summary>
        /// 重新加载实例
        /// </summary>
        public static void Reload()
        {
            // Each call swaps in a new instance, so in-memory state on the previous instance is
            // not carried over to code that reads _AlipayHelper afterwards.
            _alipayHelper = new AlipayHelper();
        }
        public static AlipayHelper _AlipayHelper => (AlipayHelper)_alipayHelper;
        #endregion//构造函数
        #region "Alipay缓存处理"
        /// <summary>
        /// 获取支付宝缓存数据
        /// </summary>
        private void GetAlipayCacheData()
        {
            try
            {
                // Returns one row per stored DataType for this PID; each row's data column holds
                // JSON for either the image list or the shop dictionary.
                string _sql = "SELECT data,DataType FROM g_alipayinterfacedata WHERE AlipayPID=@AlipayPID";
                using (IDbConnection conn = GlobalHelper._Global._SqlDBHepler.GetConnection())
                {
                    conn.Open();
                    // If _AlipayInfo is still null, this throws; the exception is caught below and
                    // only logged, leaving Images and AlipayBranchs unchanged.
                    IDataReader _read = GlobalHelper._Global._SqlDBHepler.ExecuteReader(conn, _sql, new IDbDataParameter[] { GlobalHelper._Global._SqlDBHepler.MakeInParam("AlipayPID", _AlipayInfo.GetPropertyValue<string>("MAppID")) });
                    while (_read.Read())
                    {
                        // Values are written as integers by SetAlipayCacheData, and Enum.Parse
                        // accepts numeric strings. An undefined number parses without error but
                        // matches neither branch below, so that row is skipped.
                        AlipayDataType _dataType = (AlipayDataType)Enum.Parse(typeof(AlipayDataType), _read["DataType"].ToString());
                        if (_dataType == AlipayDataType.图片)
                        {
                            List<AlipayBranchImageInfo> _images = JsonTools.JavaJsonToObject<List<AlipayBranchImageInfo>>(_read["data"].ToString());
                            // If the JSON yields null, the current Images value is kept. Control
                            // then falls to the shop check, which cannot match this type.
                            if (_images != null)
                            {
                                this.Images = _images;
                                // Skips the shop-info check, because this row is already handled.
                                continue;
                            }
                        }
                        if (_dataType == AlipayDataType.店铺信息)
                        {
                            Dictionary<string, AlipayShopInfo> _branchs = JsonTools.JavaJsonToObject<Dictionary<string, AlipayShopInfo>>(_read["data"].ToString());
                            if (_branchs != null)
                            {
                                this.AlipayBranchs = _branchs;
                                continue;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GlobalHelper._Global.WriteErr("Tiger.MiddleWare", "获取支持支付宝相关缓存" + e.ToString());
            }
        }
        /// <summary>
        /// 将信息插入到缓存
        /// </summary>
        public void SetAlipayCacheData()
        {
            try
            {
                string _sql;
                // REPLACE overwrites a row that collides on the table's unique key instead of
                // adding a duplicate, so repeated saves keep the cache current.
                _sql = "REPLACE INTO g_alipayinterfacedata(AlipayPID,data,DataType) VALUES(@AlipayPID,@data,@DataType)";
                // The two writes run as separate statements with no transaction, so if the second
                // one throws, the image row has already been stored.
                GlobalHelper._Global._SqlDBHepler.ExecuteNonQuery(_sql, new IDbDataParameter[] { GlobalHelper._Global._SqlDBHepler.MakeInParam("AlipayPID", _AlipayInfo.GetPropertyValue<string>("MAppID")), GlobalHelper._Global._SqlDBHepler.MakeInParam("data", Images.ToJSON()), GlobalHelper._Global._SqlDBHepler.MakeInParam("DataType", (int)AlipayDataType.图片) });
                GlobalHelper._Global._SqlDBHepler.ExecuteNonQuery(_sql, new IDbDataParameter[] { GlobalHelper._Global._SqlDBHepler.MakeInParam("AlipayPID", _AlipayInfo.GetPropertyValue<string>("MAppID")), GlobalHelper._Global._SqlDBHepler.MakeInParam("data", AlipayBranchs.ToJSON()), GlobalHelper._Global._SqlDBHepler.MakeInParam("DataType", (int)AlipayDataType.店铺信息) });
            }
            catch (Exception e)
            {
                GlobalHelper._Global.WriteErr("Tiger.MiddleWare", "处理支持支付宝相关缓存" + e.ToString());
            }
        }
        /// <summary>
        /// 开通支付宝
        /// </summary>
        /// <param name="url"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool BranchOpenAlipay(string url, ref string message)
        {
            // Declared outside try so the catch can roll back and the finally can dispose whatever
            // was created.
            IDbTransaction trans = null;
            IDbConnection conn = null;
            try
            {
                StringBuilder _sql = new StringBuilder();
                ProductType productType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                object _branchNo = null;
                string branchNo;
                switch (productType)
                {
                    case ProductType.会计:
                        // With no WHERE clause, ExecuteScalar yields the BranchNO of the first row
                        // returned; an empty table gives null, which becomes "".
                        _branchNo = GlobalHelper._Global._SqlDBHepler.ExecuteScalar("SELECT BranchNO FROM BranchAuthorizationInfo", new IDbDataParameter[0]);
                        branchNo = _branchNo != null ? _branchNo.ToString() : "";
                        // REPLACE creates the support row if it is missing, whereas the default
                        // branch only UPDATEs BranchID=1 and changes nothing when that row does
                        // not exist.
                        _sql.Append("REPLACE INTO BranchSupportAlipay(BranchNO,IsAlipay) VALUES(@BranchNO,1);");
                        _sql.Append("UPDATE BranchUpdateInfo SET LastDataUpdateTime=@LastDataUpdateTime WHERE BranchNO=@BranchNO;");
                        // Queues a message with code 1 for the branch, using the caller's url as
                        // its copywriting text and leaving the button fields empty.
                        _sql.Append("INSERT INTO MSG_MessagePool" +
                         "( MsgCode,RecveUserCode,PrixMsg ,AlexaCopywriting,AlexaButton1,ActionPage1,AlexaButton2,ActionPage2)VALUES" +
                         "(1,@BranchNO,'支持支付宝',@Url,'','','','');");
                        break;
                    case ProductType.商标注册:
                        // For this product type, the method reports success without touching the
                        // database or message.
                        return true;
                    default:
                        _branchNo = GlobalHelper._Global._SqlDBHepler.ExecuteScalar("SELECT BranchNO FROM BranchAuthorizationInfo WHERE BranchID=1", new IDbDataParameter[0]);
                        branchNo = _branchNo != null ? _branchNo.ToString() : "";
                        _sql.Append("UPDATE BranchSupportAlipay SET IsAlipay=1 WHERE BranchID=1;");
                        _sql.Append("UPDATE BranchUpdateInfo SET LastDataUpdateTime=@LastDataUpdateTime WHERE BranchNO=@BranchNO;");
                        _sql.Append("INSERT INTO MSG_MessagePool" +
                         "( MsgCode,RecveUserCode, PrixMsg,AlexaCopywriting,AlexaButton1,ActionPage1,AlexaButton2,ActionPage2)VALUES" +
                         "(1,@BranchNO,'支持支付宝',@Url,'','','','');");
                        break;
                }
                // One parameter set serves the whole batch, so each statement that uses @BranchNO
                // sees the same value.
                IDbDataParameter[] _params = new IDbDataParameter[] { GlobalHelper._Global._SqlDBHepler.MakeInParam("BranchNO", branchNo), GlobalHelper._Global._SqlDBHepler.MakeInParam("Url", url ?? ""), GlobalHelper._Global._SqlDBHepler.MakeInParam("LastDataUpdateTime", DateTime.Now) };
                // The statements are sent as one batch on the transaction, and Commit runs only if
                // the batch did not throw, so the flag, timestamp and message are stored together
                // or not at all.
                trans = GlobalHelper._Global._SqlDBHepler.BeginTransaction();
                // The connection is taken from the transaction so the finally block can dispose it
                // after the transaction.
                conn = trans.Connection;
                GlobalHelper._Global._SqlDBHepler.ExecuteNonQuery(trans, _sql.ToString(), _params);
                trans.Commit();
                return true;
            }
            catch (Exception e)
            {
                if (trans != null)
                {
                    // A failed rollback is swallowed so that the message reports the original
                    // exception.
                    try { trans.Rollback(); } catch { }
                }
                message = "开通支付宝操作数据库异常:" + e.ToString();
                return false;
            }
            finally
            {
                trans?.Dispose();
                conn?.Dispose();
            }
        }
        /// <summary>
        /// Each product type runs the same query, so the result is always every authorized branch
        /// as trimmed number/name pairs. The list is replaced up front, so on failure the caller
        /// gets an empty or partly filled list.
        /// </summary>
        public bool GetBranchList(ref List<ListSource> branchs, ref string message)
        {
            branchs = new List<ListSource>();
            try
            {
                string sql = "";
                switch (GlobalHelper._Global._MiddleWareArgs.Product.ProductType)
                {
                    case ProductType.会计:
                        sql = "SELECT BranchNO,BranchName FROM BranchAuthorizationInfo";
                        break;
                    case ProductType.商标注册:
                        sql = "SELECT BranchNO,BranchName FROM BranchAuthorizationInfo";
                        break;
                    default:
                        sql = "SELECT BranchNO,BranchName FROM BranchAuthorizationInfo";
                        break;
                }
                // Passes null parameters and reads only the first table of the returned DataSet.
                var _read = GlobalHelper._Global._SqlDBHepler.ExecuteDataSet(sql, null).Tables[0].Rows.GetEnumerator();
                while (_read.MoveNext())
                {
                    DataRow dr = (DataRow)_read.Current;
                    branchs.Add(new ListSource(dr["BranchNO"].ToString().Trim(), dr["BranchName"].ToString().Trim()));
                }
                return true;
            }
            catch (Exception e)
            {
                message = "获取授权列表数据库异常:" + e.ToString();
                return false;
            }
        }
        /// <summary>
        /// Same query as the public overload, but keeps only the trimmed branch numbers; the
        /// overloads differ only by the list's element type.
        /// </summary>
        private bool GetBranchList(ref List<string> branchs, ref string message)
        {
            branchs = new List<string>();
            try
            {
                string sql = "";
                switch (GlobalHelper._Global._MiddleWareArgs.Product.ProductType)
                {
                    case ProductType.会计:
                        sql = "SELECT BranchNO,BranchName FROM BranchAuthorizationInfo";
                        break;
                    case ProductType.商标注册:
                        sql = "SELECT BranchNO,BranchName FROM BranchAuthorizationInfo";
                        break;
                    default:
                        sql = "SELECT BranchNO,BranchName FROM BranchAuthorizationInfo";
                        break;
                }
                var _read = GlobalHelper._Global._SqlDBHepler.ExecuteDataSet(sql, null).Tables[0].Rows.GetEnumerator();
                while (_read.MoveNext())
                {
                    DataRow dr = (DataRow)_read.Current;
                    branchs.Add(dr["BranchNO"].ToString().Trim());
                }
                return true;
            }
            catch (Exception e)
            {
                message = "获取授权列表数据库异常:" + e.ToString();
                return false;
            }
        }
        /// <summary>
        /// Builds a map from AlipayID to the Identity column. A repeated AlipayID makes
        /// Dictionary.Add throw, so the method returns false with flows holding the entries added
        /// before it.
        /// </summary>
        public bool GetAlipayFlowID(ref Dictionary<string, string> flows, ref string message)
        {
            flows = new Dictionary<string, string>();
            try
            {
                string sql = "SELECT AlipayID,Identity FROM g_alipaybranch";
                var _read = GlobalHelper._Global._SqlDBHepler.ExecuteDataSet(sql, null).Tables[0].Rows.GetEnumerator();
                while (_read.MoveNext())
                {
                    DataRow dr = (DataRow)_read.Current;
                    flows.Add(dr["AlipayID"].ToString(), dr["Identity"].ToString());
                }
                return true;
            }
            catch (Exception e)
            {
                message = "加载操作选项数据库异常:" + e.ToString();
                return false;
            }
        }
        /// <summary>
        /// The INSERT has no column list, so the values bind in table column order: AlipayID first,
        /// then the branch number. Null arguments are stored as "".
        /// </summary>
        private bool InsertAlipayFlowID(string branchNo, string alipayID, ref string message)
        {
            try
            {
                string _sqlIns = "INSERT INTO g_alipaybranch VALUES(@AlipayID,@BranchNO)";
                GlobalHelper._Global._SqlDBHepler.ExecuteNonQuery(_sqlIns, new IDbDataParameter[] { GlobalHelper._Global._SqlDBHepler.MakeInParam("AlipayID", alipayID ?? ""), GlobalHelper._Global._SqlDBHepler.MakeInParam("BranchNO", branchNo ?? "") });
                return true;
            }
            catch (Exception e)
            {
                message = "AlipayID与BranchNo关联数据库异常:" + e.ToString();
                return false;
            }
        }
        /// <summary>
        /// Deletes every row for the given AlipayID and still returns true when no row matched.
        /// </summary>
        public bool DeleteAlipayFlowID(string alipayID, ref string message)
        {
            try
            {
                string _sql = "DELETE FROM g_alipaybranch WHERE AlipayID=@AlipayID";
                GlobalHelper._Global._SqlDBHepler.ExecuteNonQuery(_sql, new IDbDataParameter[] { GlobalHelper._Global._SqlDBHepler.MakeInParam("AlipayID", alipayID ?? "") });
                return true;
            }
            catch (Exception e)
            {
                message = "删除AlipayID与BranchNo关联数据库异常:" + e.ToString();
                return false;
            }
        }
        #endregion
    }
}
