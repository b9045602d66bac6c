/*
 * Wraps three groups of operations for the middleware host and reports each outcome as a W82RetMsg
 * instead of throwing. The first waits for the Windows services listed in _serviceDepends to reach
 * Running. The second reads and writes parameters whose keys start with FQ, in a table chosen by
 * the configured product type. The third lists, reads, adds and deletes package rows in t_package,
 * where the content blob is fetched separately by guid. Database access goes through
 * GetDBHelper(), and the static constructor prepares the lock object and pay log list shared by
 * all instances.
 */
using Tiger.Global;
using Tiger.MiddleWare.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;
using System.Text;
using System.Data.SqlClient;
using Tiger.Utility;
using Tiger.Utility.DbAccess;
namespace Tiger.MiddleWare.Business
{
    public partial class GlobalHelper
    {
        /// <summary>
        /// Assigning locker and pay_logs here shows they are static fields, so one lock object and
        /// one log list are created once per type and shared by every instance.
        /// </summary>
        static GlobalHelper()
        {
            locker = new object();
            pay_logs = new List<PayLog>();
        }


        /// <summary>
        /// Checks the services in _serviceDepends key order, where each key is a service name and
        /// its value is the text used in log messages. It returns false at the first service that
        /// is not installed or does not reach Running in time, and returns true if every key
        /// passes. Exceptions are logged and turned into false.
        /// </summary>
        public bool WaitingServiceDependsRun(long timeout)
        {
            IEnumerable<ServiceController> depServices = null;
            ServiceController depService = null;
            string msg;
            bool isSuccess = false;
            string notFindServiceMsg;
            try
            {
                Stopwatch sw = new Stopwatch();
                // One stopwatch covers all services, so timeout is a total budget. For example,
                // with timeout 5000, a first service that needs 3000 ms leaves about 2000 ms for
                // the next one.
                sw.Start();
                ServiceController[] services = ServiceController.GetServices();
                if (services != null)
                {
                    isSuccess = true;
                    foreach (var svcName in _serviceDepends.Keys)
                    {
                        // Where is lazy, so Count and First below each scan the service array
                        // again.
                        depServices = services.Where((x) => x.ServiceName == svcName);
                        if (depServices.Count() > 0)
                        {
                            depService = depServices.First();
                            if (depService.Status != ServiceControllerStatus.Running)
                            {
                                // Polls every 200 ms until Running or until the budget is used up.
                                // The elapsed time is only checked after a sleep and refresh, so
                                // the method can overrun timeout by up to one poll.
                                while (depService.Status != ServiceControllerStatus.Running)
                                {
                                    System.Threading.Thread.Sleep(200);
                                    // Status on a ServiceController is a cached value taken when
                                    // the controller was created, so without Refresh this loop
                                    // would never see the service start.
                                    depService.Refresh();
                                    if (sw.ElapsedMilliseconds > timeout)
                                    {
                                        msg = "超时(" + timeout + "ms)，" + _serviceDepends[svcName] + "服务启动失败,主机服务将中断自动启动";
                                        WriterErrorLogToDataBase("WaitingServiceDependsRun", msg);
                                        isSuccess = false;
                                        // This break leaves only the polling loop; the status
                                        // check below decides whether the foreach goes on.
                                        break;
                                    }
                                }
                                // Refresh runs before the timeout test, so a service that reached
                                // Running on the final poll still passes here, even though the
                                // timeout message was already logged.
                                if (depService.Status == ServiceControllerStatus.Running)
                                {
                                    isSuccess = true;
                                    continue;
                                }
                                else
                                {
                                    // Stops checking the remaining services and leaves isSuccess
                                    // false from the timeout branch.
                                    break;
                                }
                            }
                            // Reached when the service was already Running on the first look, with
                            // no polling.
                            isSuccess = true;
                        }
                        else
                        {
                            notFindServiceMsg = String.Format("服务{0}未安装，{1}启动失败,主机服务将中断自动启动", svcName, _serviceDepends[svcName]);
                            WriterErrorLogToDataBase("WaitingServiceDependsRun", notFindServiceMsg);
                            // Pauses one second after logging before reporting failure.
                            System.Threading.Thread.Sleep(1000);
                            isSuccess = false;
                            break;
                        }
                    }
                }
                else
                {
                    // A null service array is counted as success, so no dependency is checked.
                    isSuccess = true;
                }
            }
            catch (System.Exception ex)
            {
                WriterErrorLogToDataBase("WaitingServiceDependsRun", "依赖服务启动异常:" + ex.ToString());
                isSuccess = false;
            }
            return isSuccess;
        }


        /// <summary>
        /// Builds one batch of if-exists update / else insert statements, one per dictionary entry,
        /// and runs it in a single transaction so all entries are saved together or none. The table
        /// and value column depend on the product type. WebCtrlTigerPC writes extvalue in
        /// t_Public_Parameter with an empty defaultvalue. CommPayAppUI writes t_Parameters, and
        /// every other type writes server_parameters, both inserting type 1.
        /// </summary>
        public W82RetMsg SaveAlipayFQSetting(Dictionary<string, string> paras)
        {
            StringBuilder sb = null;
            IDbTransaction tran = null;
            IDbConnection conn = null;
            W82RetMsg msg = default(W82RetMsg);
            List<IDbDataParameter> parameters = null;
            int index = 0;
            try
            {
                sb = new StringBuilder();
                parameters = new List<IDbDataParameter>();
                foreach (var key in paras.Keys)
                {
                    // Parameter names are numbered per entry. For two entries, the names are
                    // @key0, @value0, @key1 and @value1, and each appears in its own statement
                    // block.
                    string keyName = "@key" + index;
                    string valueName = "@value" + index;
                    index++;
                    parameters.Add(new SqlParameter(keyName, key));
                    // A null value is stored as an empty string.
                    parameters.Add(new SqlParameter(valueName, paras[key] ?? ""));
                    switch (_MiddleWareArgs.Product.ProductType)
                    {
                        case Tiger.Utility.Product.ProductType.WebCtrlTigerPC:
                            {
                                sb.Append(String.Format(@"
if exists(select parameterkey from  t_Public_Parameter where parameterkey={0})
   update t_Public_Parameter set extvalue={1} where parameterkey={0}
else
   insert into t_Public_Parameter(parameterkey,extvalue,defaultvalue) values({0},{1},'')
", keyName, valueName));
                            }
                            break;
                        case Tiger.Utility.Product.ProductType.CommPayAppUI:
                            {
                                sb.Append(String.Format(@"
if exists(select parameterkey from t_Parameters where parameterkey={0})
   update t_Parameters set value={1} where parameterkey={0} 
else
  insert into t_Parameters(parameterkey,type,value) values({0},1,{1})
", keyName, valueName));
                            }
                            break;
                        default:
                            {
                                sb.Append(String.Format(@"
if exists(select parameterkey from server_parameters where parameterkey={0})
   update server_parameters set value={1} where parameterkey={0} 
else
  insert into server_parameters(parameterkey,type,value) values({0},1,{1})
", keyName, valueName));
                            }
                            break;
                    }
                }
                // The connection is taken from the transaction so the finally block can dispose it
                // together with the transaction.
                tran = GetDBHelper().GetTransaction();
                conn = tran.Connection;
                GetDBHelper().ExecuteNonQuery(tran, sb.ToString(), parameters.ToArray());
                tran.Commit();
                msg = new W82RetMsg()
                {
                    State = true,
                    Msg = "保存成功"
                };
            }
            catch (System.Exception ex)
            {
                msg = new W82RetMsg()
                {
                    State = false,
                    Msg = "保存失败：" + ex.ToString(),
                };
                if (tran != null)
                {
                    // Rollback errors are swallowed, so the returned message keeps the original
                    // exception text.
                    try { tran.Rollback(); } catch { }
                }
            }
            finally
            {
                if (tran != null)
                    tran.Dispose();
                if (conn != null)
                    conn.Dispose();
            }
            return msg;
        }


        /// <summary>
        /// Replaces the contents of the caller's dictionary with every key starting with FQ and its
        /// value, read from the same product-specific table and column that SaveAlipayFQSetting
        /// writes. The dictionary must already exist, because it is cleared rather than created.
        /// </summary>
        public W82RetMsg GetAlipayFQSetting(ref Dictionary<string, string> paras)
        {
            IDataReader reader = null;
            W82RetMsg msg = default(W82RetMsg);
            try
            {
                string sql = "";
                Tiger.Utility.Product.ProductType type = _MiddleWareArgs.Product.ProductType;
                if (type == Tiger.Utility.Product.ProductType.WebCtrlTigerPC)
                {
                    sql = @"select parameterkey,extvalue from  t_Public_Parameter where parameterkey like 'FQ%' ";
                }
                else
                {
                    if (type == Tiger.Utility.Product.ProductType.CommPayAppUI)
                    {
                        sql = @"select parameterkey,value from  t_Parameters where parameterkey like 'FQ%' ";
                    }
                    else
                    {
                        sql = @"select parameterkey,value from  server_parameters where parameterkey like 'FQ%' ";
                    }
                }

                reader = GetDBHelper().ExecuteReader(sql.ToString());
                // Clearing happens only after the query has run, so a failed query leaves the
                // caller's old entries in place.
                paras.Clear();
                while (reader.Read())
                {
                    // A NULL value becomes an empty string. A repeated key makes Add throw, which
                    // ends in the failure message with the dictionary only partly filled.
                    paras.Add(reader[0].ToString(), reader[1].ToString());
                }
                msg = new W82RetMsg()
                {
                    State = true,
                    Msg = "读取成功"
                };

            }
            catch (System.Exception ex)
            {
                msg = new W82RetMsg()
                {
                    State = false,
                    Msg = "读取失败:" + ex.ToString(),
                };
            }
            finally
            {
                // The reader is closed on both the success and the failure path.
                if (reader != null)
                    reader.Close();
            }
            return msg;
        }


        public W82RetMsg GetPackageList(int type, string time, ref List<PackageInfo> packages)
        {
            W82RetMsg msg = default(W82RetMsg);
            try
            {
                // The list is replaced at the start, so the caller gets a new list even on
                // failure, possibly partly filled if a row fails to convert.
                packages = new List<PackageInfo>();
                string sql = "SELECT guid,type,author,versioncode,zsdate,description,downdate,contentlen from t_package";
                if (type > 0)
                    sql += " where type=@type";
                if (!String.IsNullOrEmpty(time))
                    sql += type > 0 ? " and zsdate>@zsdate" : " where zsdate>@zsdate";
                DataSet ds = GetDBHelper().GetDataSet(sql, new IDbDataParameter[] { 
                        new SqlParameter("@type",type), 
                        new SqlParameter("@zsdate",String.IsNullOrEmpty(time)?"":time)
                });
                if (ds == null || ds.Tables[0] == null)
                {
                    msg = new W82RetMsg()
                    {
                        Msg = "无数据"
                    };
                    return msg;
                }
                foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                {
                    // The type column is parsed by name or number into PackageType. A NULL or
                    // empty contentlen becomes 0, and any parse error goes to the catch block.
                    packages.Add(new PackageInfo()
                    {
                        Guid = row["guid"].ToString(),
                        Type = (PackageType)Enum.Parse(typeof(PackageType), row["type"].ToString()),
                        Author = row["author"].ToString(),
                        VersionCode = row["versioncode"].ToString(),
                        ZsDate = row["zsdate"].ToString(),
                        Description = row["description"].ToString(),
                        DownDate = row["downdate"].ToString(),
                        ContentLen = row["contentlen"] is DBNull || row["contentlen"].ToString() == "" ? 0 : Convert.ToInt64(row["contentlen"].ToString())
                    });
                }
                msg = new W82RetMsg()
                {
                    State = true,
                    Msg = "获取成功"
                };
            }
            catch (System.Exception ex)
            {
                // Only Msg is set here, so State keeps its default, as in the no-data branch.
                msg = new W82RetMsg()
                {
                    Msg = "获取失败：" + ex.Message
                };
            }
            return msg;
        }


        /// <summary>
        /// Unlike GetPackageList, this always filters on type, here passed as a string. It sorts by
        /// zsdate descending and returns only the first row, so the caller gets the newest matching
        /// package.
        /// </summary>
        public W82RetMsg GetPackageInfo(string type, string time, ref PackageInfo package)
        {
            W82RetMsg msg = default(W82RetMsg);
            try
            {
                string sql = "SELECT guid,type,author,versioncode,zsdate,description,downdate,contentlen from t_package";
                sql += " where type=@type";
                if (!String.IsNullOrEmpty(time))
                    sql += " and zsdate>@zsdate";
                sql += " order by zsdate desc";
                DataSet ds = GetDBHelper().GetDataSet(sql, new IDbDataParameter[] { 
                    new SqlParameter("@type",type), 
                    new SqlParameter("@zsdate",String.IsNullOrEmpty(time)?"":time)
                });
                if (ds == null || ds.Tables[0] == null)
                {
                    msg = new W82RetMsg()
                    {
                        Msg = "无数据"
                    };
                    return msg;
                }
                // The loop body returns on its first pass; it only acts as a way to take row 0
                // when at least one row exists.
                foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                {
                    msg = new W82RetMsg();
                    msg.State = true;
                    msg.Msg = "获取成功";
                    package = new PackageInfo()
                    {
                        Guid = row["guid"].ToString(),
                        Type = (PackageType)Enum.Parse(typeof(PackageType), row["type"].ToString()),
                        Author = row["author"].ToString(),
                        VersionCode = row["versioncode"].ToString(),
                        ZsDate = row["zsdate"].ToString(),
                        Description = row["description"].ToString(),
                        DownDate = row["downdate"].ToString(),
                        ContentLen = row["contentlen"] is DBNull || row["contentlen"].ToString() == "" ? 0 : Convert.ToInt64(row["contentlen"].ToString())
                    };
                    return msg;
                }
                // An empty result is reported with State false and a not-found message, and
                // package is left unchanged.
                msg = new W82RetMsg();
                msg.State = false;
                msg.Msg = "未找到数据包";
                return msg;
            }
            catch (System.Exception ex)
            {
                msg = new W82RetMsg();
                msg.Msg = "获取失败：" + ex.Message;
            }
            return msg;
        }


        /// <summary>
        /// Returns the content blob of the package with this guid. The result is null when no row
        /// matches, when the column does not hold a byte array (the as cast turns DBNull into
        /// null), or when any exception occurs. Callers cannot tell these cases apart.
        /// </summary>
        public byte[] GetPackageContent(string guid)
        {
            DataSet ds = null;
            byte[] content = null;
            try
            {
                String sql = "select content from t_package where guid=@guid";
                ds = GetDBHelper().GetDataSet(sql, new IDbDataParameter[] { 
                    new SqlParameter("@guid",guid) 
                });
                if (ds.Tables[0].Rows.Count != 0)
                {
                    content = ds.Tables[0].Rows[0][0] as byte[];
                }
                else
                {
                    content = null;
                }
            }
            catch (System.Exception)
            {
                content = null;
            }
            return content;
        }


        /// <summary>
        /// Inserts metadata and content in one statement. Type is stored as its integer value,
        /// which Enum.Parse in the read methods accepts. ContentLen is taken from the PackageInfo
        /// as given, not computed from content.length.
        /// </summary>
        public W82RetMsg AddPackageInfo(PackageInfo package, byte[] content)
        {
            W82RetMsg msg = default(W82RetMsg);
            try
            {
                String sql = "insert into t_package(guid,type,author,versioncode,zsdate,description,downdate,contentlen,content) values(@guid,@type,@author,@versioncode,@zsdate,@description,@downdate,@contentlen,@content)";
                GetDBHelper().ExecuteNonQuery(sql, new IDbDataParameter[] { 
                    new SqlParameter("@guid",package.Guid), 
                    new SqlParameter("@type",(int)package.Type), 
                    new SqlParameter("@author",package.Author),
                    new SqlParameter("@versioncode",package.VersionCode),
                    new SqlParameter("@zsdate",package.ZsDate),
                    new SqlParameter("@description",package.Description),
                    new SqlParameter("@downdate",package.DownDate),
                    new SqlParameter("@content",content),
                    new SqlParameter("@contentlen",package.ContentLen),
                });
                msg = new W82RetMsg()
                {
                    State = true,
                    Msg = "添加成功"
                };
            }
            catch (System.Exception ex)
            {
                msg = new W82RetMsg()
                {
                    Msg = "添加失败:" + ex.Message
                };
            }
            return msg;
        }


        /// <summary>
        /// Deletes every row with this guid. It reports success even when no row matched, because
        /// the affected row count is not checked.
        /// </summary>
        public W82RetMsg DelPackageInfo(string packageGuid)
        {
            W82RetMsg msg = default(W82RetMsg);
            try
            {
                GetDBHelper().ExecuteNonQuery("delete from t_package where guid=@guid", new IDbDataParameter[]{
                    new SqlParameter("@guid",packageGuid)
                });
                msg = new W82RetMsg()
                {
                    State = true,
                    Msg = "删除成功"
                };
            }
            catch (System.Exception ex)
            {
                msg = new W82RetMsg()
                {
                    Msg = "删除失败:" + ex.Message
                };
            }
            return msg;
        }
    }
}
