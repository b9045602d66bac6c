/*
 * Runs SQL commands and stored procedures against a remote HTTP service instead of a local
 * database connection, implementing the DbHelper operations by sending each one inside an
 * ActionBase envelope. Each execute method converts its parameters to SqlParameterBase and builds
 * an ActionRequestBase with its execution type and compression flag. It then hands the envelope to
 * publish, which posts it to Domain and returns the raw result bytes, and decodes those bytes into
 * its own return type. The transaction flag, SerialNo and UserId are instance state copied into
 * every request, so they need to be set before a command is sent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Net;
using System.Text;
using Globals;
using Tiger.DataAccessEx.Common;
using Tiger.MobileReport.ClientModels;
using Tiger.DataAccessEx.Tools;
using Tiger.DataAccessEx.Params;

namespace Tiger.DataAccessEx
{
    /*****
     * 
     * DataAccessEx access
     * 
     * ****/

    class AgentSqlHelper : DbHelper, IDisposable
    {
        /// <summary>
        /// Base address of the remote service. publish casts it to string and appends "/" plus
        /// ActionBase.Route, so it must hold a string before any command runs.
        /// </summary>
        public object Domain;
        /// <summary>
        /// Set by BeginTransaction and cleared by CommitTransaction. Every request sends the
        /// negation as DisableTransaction, so commands issued between those two calls go out with
        /// transactions enabled and all others with them disabled.
        /// </summary>
        private bool m_Trans;
        /// <summary>
        /// Copied into every ActionBase envelope, and publish also sends it again as a separate
        /// SerialNo form field.
        /// </summary>
        public string SerialNo { get; set; }
        /// <summary>
        /// Sent only as a form field by publish; it is not part of the serialized envelope.
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// Only the local flag changes and nothing is sent to the server, so the effect shows up in
        /// the DisableTransaction value of the next command.
        /// </summary>
        public override void BeginTransaction()
        {
            m_Trans = true;
        }

        public override void CommitTransaction()
        {
            // Clearing the flag makes later requests carry DisableTransaction = true again.
            m_Trans = false;
        }

        public override void Dispose()
        {

        }

        public override DataTable ExecuteDataTable(string sqlText)
        {
            // A null parameter array passes through SqlParameterConverBase as null, so the request
            // carries no SqlParameters.
            return ExecuteDataTable(sqlText, null);
        }

        /// <summary>
        /// 执行查询，返回DataTable结果集
        /// </summary>
        /// <param name="sqlText">命令文本</param>
        /// <param name="sqlParams">参数列表</param>
        /// <returns></returns>
        public override DataTable ExecuteDataTable(string sqlText, params IDbDataParameter[] sqlParams)
        {
            string requestGuid = "";
            try
            {
                // Every supplied parameter must be a SqlParameter, because the converter casts
                // each element and an InvalidCastException is thrown otherwise.
                var queryParams = SqlParameterConverBase(sqlParams);

                // The request id is a fresh GUID with its hyphens removed, giving 32 hex
                // characters. The same id goes into the envelope and into the Guid form field.
                requestGuid = Guid.NewGuid().ToString();
                requestGuid = requestGuid.Replace("-", "");

                // Compression is requested for table results; publish passes this flag on when it
                // decodes the response envelope.
                var request = new ActionRequestBase()
                {
                    Command = sqlText,
                    DisableTransaction = !m_Trans,
                    ExecutionType = ExecutionType.ExecuteDataTable,
                    SqlParameters = queryParams,
                    IsCompression = true,//默认使用压缩
                    CreateTime = DateTime.Now
                };
                var action = new ActionBase()
                {
                    Request = request,
                    Guid = requestGuid,
                    SerialNo = SerialNo,
                    CreateTime = DateTime.Now
                };
                // publish returns only the Result bytes and writes the server's returned
                // parameters into the out argument, which here overwrites the local sqlParams
                // array and is not handed back to the caller. The inner bytes are decoded with
                // compression off regardless of the request flag.
                return publish(action, out sqlParams).ToArray().MidBytesToData<DataTable>(false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        /// <summary>
        /// 执行查询，返回DataSet结果集
        /// </summary>
        /// <param name="sqlText">命令文本</param>
        /// <param name="sqlParams">参数列表</param>
        /// <returns></returns>
        public override DataSet ExecuteDataSet(string sqlText, params IDbDataParameter[] sqlParams)
        {
            string requestGuid = "";
            try
            {
                // Same path as ExecuteDataTable; only the execution type and the decoded result
                // type differ.
                var queryParams = SqlParameterConverBase(sqlParams);

                requestGuid = Guid.NewGuid().ToString();
                requestGuid = requestGuid.Replace("-", "");

                var request = new ActionRequestBase()
                {
                    Command = sqlText,
                    DisableTransaction = !m_Trans,
                    ExecutionType = ExecutionType.ExecuteDataSet,
                    SqlParameters = queryParams,
                    IsCompression = true,//默认使用压缩
                    CreateTime = DateTime.Now
                };

                var action = new ActionBase()
                {
                    Request = request,
                    Guid = requestGuid,
                    SerialNo = SerialNo,
                    CreateTime = DateTime.Now
                };
                // The result bytes are decoded as a DataSet, so several result sets come back in
                // one object.
                return publish(action, out sqlParams).ToArray().MidBytesToData<DataSet>(false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public override int ExecuteNonQuery(string sqlText)
        {
            // Forwards with a null parameter array, so the request carries no parameters.
            return ExecuteNonQuery(sqlText, null);
        }

        public override int ExecuteNonQuery(string sqlText, params IDbDataParameter[] sqlParams)
        {
            string requestGuid = "";
            try
            {
                var queryParams = SqlParameterConverBase(sqlParams);

                // This id keeps the hyphens, giving a 36-character GUID string, unlike the
                // DataTable and DataSet paths.
                requestGuid = Guid.NewGuid().ToString();

                var request = new ActionRequestBase()
                {
                    Command = sqlText,
                    DisableTransaction = !m_Trans,
                    ExecutionType = ExecutionType.ExecuteNonQuery,
                    SqlParameters = queryParams,
                    IsCompression = false,//默认不使用压缩
                    CreateTime = DateTime.Now
                };

                var action = new ActionBase()
                {
                    Request = request,
                    Guid = requestGuid,
                    SerialNo = SerialNo,
                    CreateTime = DateTime.Now
                };
                // The server's result bytes are decoded as an int, the count reported by the
                // remote execution.
                return publish(action, out sqlParams).ToArray().MidBytesToData<int>(false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 执行存储过程
        /// </summary>
        /// <param name="storedProcedureName"></param>
        /// <param name="parameterValues"></param>
        /// <returns></returns>
        public override int ExecuteProcedureNonQuery(string storedProcedureName, params object[] parameterValues)
        {
            try
            {
                // Positional values become parameters here; existing SqlParameter objects pass
                // through unchanged, and any other value becomes a generated parameter named by
                // its position.
                var dbParameters = objectConverSqlParamete(parameterValues);

                SqlParameterBase[] queryParams = SqlParameterConverBase(dbParameters);
                string storedProcedure = "";
                ActionBase aciton;
                List<byte> result;
                // The names of the converted parameters are gathered into the text that follows
                // the procedure name in the exec command.
                if (dbParameters != null)
                {
                    storedProcedure = "";
                    foreach (var item in dbParameters)
                    {
                        storedProcedure = storedProcedure + (storedProcedure.Equals("") ? "" : "") + item.ParameterName;
                    }
                }

                // The GUID keeps its hyphens here.
                var guid = Guid.NewGuid().ToString();
                aciton = new ActionBase()
                {
                    Request = new ActionRequestBase()
                    {
                        Command = $"exec {storedProcedureName} {storedProcedure}",
                        DisableTransaction = !m_Trans,
                        ExecutionType = ExecutionType.ExecuteNonQuery,
                        SqlParameters = queryParams,
                        IsCompression = false,//默认不使用压缩
                        CreateTime = DateTime.Now
                    },
                    Guid = guid,
                    SerialNo = SerialNo,
                    CreateTime = DateTime.Now
                };

                // After this call dbParameters holds the parameters the server returned, converted
                // to SqlParameter, or null when the server returned none.
                result = publish(aciton, out dbParameters);

                //回写SqlParameter参数的值
                if (parameterValues != null)
                {
                    // Only elements whose exact runtime type is SqlParameter receive values back.
                    // Matching is by ParameterName, so a caller's output parameter named @total
                    // gets the Value the server returned for @total, and plain values are left as
                    // they were.
                    foreach (var item in parameterValues)
                    {
                        if (item.GetType() != typeof(SqlParameter)) continue;

                        foreach (var returnParam in dbParameters)
                        {
                            if (((SqlParameter)returnParam).ParameterName == ((SqlParameter)item).ParameterName)
                            {
                                ((SqlParameter)item).Value = ((SqlParameter)returnParam).Value;
                            }
                        }
                    }
                }

                // The result bytes are decoded as an int with compression off.
                return result.ToArray().MidBytesToData<int>(false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// 执行SqlDataReader对像结果
        /// </summary>
        /// <param name="sqlText"></param>
        /// <returns></returns>
        public override DbDataReader ExecuteReader(string sqlText)
        {
            // Forwards with a null parameter array.
            return ExecuteReader(sqlText, null);
        }

        /// <summary>
        /// 执行SqlDataReader对像结果
        /// </summary>
        /// <param name="sqlText"></param>
        /// <param name="sqlParams"></param>
        /// <returns></returns>
        public override DbDataReader ExecuteReader(string sqlText, params IDbDataParameter[] sqlParams)
        {
            string requestGuid = "";
            try
            {
                var queryParams = SqlParameterConverBase(sqlParams);

                // Hyphenated GUID, 36 characters.
                requestGuid = Guid.NewGuid().ToString();

                var request = new ActionRequestBase()
                {
                    Command = sqlText,
                    DisableTransaction = !m_Trans,
                    ExecutionType = ExecutionType.ExecuteReader,
                    SqlParameters = queryParams,
                    IsCompression = false,//默认不使用压缩
                    CreateTime = DateTime.Now
                };

                var action = new ActionBase()
                {
                    Request = request,
                    Guid = requestGuid,
                    SerialNo = SerialNo,
                    CreateTime = DateTime.Now
                };
                // The reader is rebuilt from the result bytes through the same MidBytesToData
                // decoding as the other result types.
                return publish(action, out sqlParams).ToArray().MidBytesToData<DbDataReader>(false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 执行SqlDataReader对像结果
        /// </summary>
        /// <param name="storedProcedureName"></param>
        /// <param name="sqlParams"></param>
        /// <returns></returns>
        public override DbDataReader ExecuteReader(string storedProcedureName, ref IDbDataParameter[] sqlParams)
        {
            // This by-ref overload always throws and never contacts the server.
            throw new Exception("AgentSqlHelper:DbDataReader无法以字节显式表达，因此无法发送到客户端");
        }

        /// <summary>
        /// 执行查询，并返回查询所返回的结果集中第一行第一列；忽略额外的列或行
        /// </summary>
        /// <param name="sqlText"></param>
        /// <returns></returns>
        public override object ExecuteScalar(string sqlText)
        {
            // Forwards with a null parameter array.
            return ExecuteScalar(sqlText, null);
        }

        /// <summary>
        /// 执行查询，并返回查询所返回的结果集中第一行第一列；忽略额外的列或行
        /// </summary>
        /// <param name="sqlText"></param>
        /// <param name="sqlParams"></param>
        /// <returns></returns>
        public override object ExecuteScalar(string sqlText, params IDbDataParameter[] sqlParams)
        {
            string requestGuid = "";
            try
            {
                var queryParams = SqlParameterConverBase(sqlParams);

                requestGuid = Guid.NewGuid().ToString();

                var request = new ActionRequestBase()
                {
                    Command = sqlText,
                    DisableTransaction = !m_Trans,
                    ExecutionType = ExecutionType.ExecuteScalar,
                    SqlParameters = queryParams,
                    IsCompression = false,//默认不使用压缩
                    CreateTime = DateTime.Now
                };

                var action = new ActionBase()
                {
                    Request = request,
                    Guid = requestGuid,
                    SerialNo = SerialNo,
                    CreateTime = DateTime.Now
                };
                // The scalar is decoded as object, so the caller must cast it to the expected
                // type.
                return publish(action, out sqlParams).ToArray().MidBytesToData<object>(false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        /// <summary>
        /// 执行存储过程
        /// </summary>
        /// <param name="storedProcedureName"></param>
        /// <param name="parameterValues"></param>
        /// <returns></returns>
        public override DataSet ExecuteStoredProcedure(string storedProcedureName, params object[] parameterValues)
        {
            try
            {
                // Parameter conversion and exec text are built exactly as in
                // ExecuteProcedureNonQuery.
                var dbParameters = objectConverSqlParamete(parameterValues);

                SqlParameterBase[] queryParams = SqlParameterConverBase(dbParameters);
                string storedProcedure = "";
                ActionBase aciton;
                List<byte> result;
                if (dbParameters != null)
                {
                    storedProcedure = "";
                    foreach (var item in dbParameters)
                    {
                        storedProcedure = storedProcedure + (storedProcedure.Equals("") ? "" : "") + item.ParameterName;
                    }
                }

                var guid = Guid.NewGuid().ToString();
                aciton = new ActionBase()
                {
                    Request = new ActionRequestBase()
                    {
                        Command = $"exec {storedProcedureName} {storedProcedure}",
                        DisableTransaction = !m_Trans,
                        ExecutionType = ExecutionType.ExecuteDataSet,
                        SqlParameters = queryParams,
                        IsCompression = true,//默认使用压缩
                        CreateTime = DateTime.Now
                    },
                    Guid = guid,
                    SerialNo = SerialNo,
                    CreateTime = DateTime.Now
                };

                // dbParameters is replaced by the server's returned parameters, or null if none
                // came back.
                result = publish(aciton, out dbParameters);

                //回写SqlParameter参数的值
                if (parameterValues != null)
                {
                    // Write-back rule as in ExecuteProcedureNonQuery: values are copied onto exact
                    // SqlParameter arguments matched by name.
                    foreach (var item in parameterValues)
                    {
                        if (item.GetType() != typeof(SqlParameter)) continue;

                        foreach (var returnParam in dbParameters)
                        {
                            if (((SqlParameter)returnParam).ParameterName == ((SqlParameter)item).ParameterName)
                            {
                                ((SqlParameter)item).Value = ((SqlParameter)returnParam).Value;
                            }
                        }
                    }
                }

                // The result bytes are decoded as a DataSet with compression off.
                return result.ToArray().MidBytesToData<DataSet>(false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public override void RollbackTransaction()
        {
        }

        /// <summary>
        /// Performs the single HTTP round trip for every command. It posts a form body, decodes the
        /// reply into an ActionBase, and either returns Response.Result with the returned
        /// parameters in sqlParams, or throws. The out parameter is assigned only on success,
        /// because every other path throws.
        /// </summary>
        List<byte> publish(ActionBase aciton, out IDbDataParameter[] sqlParams)
        {
            // The envelope is turned into JSON, then Base64, and the '=' padding characters are
            // stripped before the text goes into the dat field.
            string sendMsg = aciton.JavaObjectToJson().stringToBase64String().Replace("=", "");

            string uri = (string)Domain + "/" + ActionBase.Route;

            // The form body holds five fields in this order: dat, SerialNo, UserId, Platform and
            // Guid.
            string sendContent = string.Format("dat={0}", sendMsg);
            sendContent += string.Format("&SerialNo={0}", aciton.SerialNo);
            sendContent += string.Format("&UserId={0}", UserId);
            sendContent += string.Format("&Platform={0}", Platform.tigerDB);
            sendContent += string.Format("&Guid={0}", aciton.Guid);
            // The body is encoded as ASCII, and ContentLength is set from the resulting byte count
            // before the request stream is opened.
            byte[] buf = Encoding.ASCII.GetBytes(sendContent);

            HttpWebRequest webRequest = HttpWebRequestHelper.GetWebRequest(uri, "POST");

            // The timeout is 1000 * 30 milliseconds, which is 30 seconds.
            webRequest.Timeout = 1000 * 30;

            webRequest.ContentLength = buf.Length;
            try
            {

                using (System.IO.Stream myStream = webRequest.GetRequestStream())
                {
                    myStream.Write(buf, 0, buf.Length);
                }

                var response = webRequest.GetResponse();

                // The whole reply is decoded as an ActionBase envelope, using the compression flag
                // of the original request.
                var result = ((HttpWebResponse)response).GetResponseAsByte().MidBytesToData<ActionBase>(aciton.Request.IsCompression);

                // A reply whose envelope has no Response object raises an exception asking for the
                // server component to be upgraded.
                if (result.Response == null) throw new Exception("AS版本过低，请升级后使用");

                if (result.Response.ResultState)
                {

                    if (result.Response.ResultSqlParameters != null)
                    {
                        var agentParams = result.Response.ResultSqlParameters;

                        // Each returned SqlParameterBase is converted back into a SqlParameter so
                        // callers can read output values by name.
                        sqlParams = new SqlParameter[agentParams.Length];//进行类型转换

                        for (int i = 0; i < agentParams.Length; i++)
                        {
                            //进行类型转换
                            sqlParams[i] = SqlParameterBase.ToSqlParameter(agentParams[i]);
                        }

                    }
                    else
                    {
                        // When no parameters come back, the caller receives null rather than an
                        // empty array.
                        sqlParams = null;
                    }

                    return result.Response.Result;
                }
                else
                {
                    // A failed execution surfaces the server's Message as the exception text.
                    throw new Exception(result.Response.Message);
                }

            }
            catch (Exception ex)
            {
                // Any exception whose message contains "404" is replaced by a checklist covering
                // network, configured URI and server version. This also applies to exceptions
                // raised inside the try block above; all others are rethrown.
                if (ex.Message.Contains("404"))
                {
                    throw new Exception("请检查：\n1、本机网络是否正常\n2、是否设置了正确的TigerWeb URI,或者是否在配置文件中注释掉了它\n3、当前的TigerWeb版本是否较低");
                }
                else
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// SqlParameter转换成DataAccess.Framework可用的数据类型
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        SqlParameterBase[] SqlParameterConverBase(IDbDataParameter[] parameters)
        {
            // Null and zero-length input both return null, so the server sees no parameters either
            // way.
            if (parameters == null) return null;
            SqlParameterBase[] sqlParams;
            if (parameters.Length > 0)
            {
                sqlParams = new SqlParameterBase[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                {
                    // The explicit cast to SqlParameter makes this method accept only SqlClient
                    // parameters.
                    sqlParams[i] = SqlParameterBase.FromSqlParameter((SqlParameter)parameters[i]);
                }
                return sqlParams;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// object转换成为SqlParameter，如果object
        /// </summary>
        /// <param name="parameterValues"></param>
        /// <returns></returns>
        IDbDataParameter[] objectConverSqlParamete(object[] parameterValues)
        {
            // Null input yields null; otherwise the output array has the same length and order as
            // the input.
            if (parameterValues == null) return null;
            IDbDataParameter[] dbDataParameters;
            dbDataParameters = new IDbDataParameter[parameterValues.Length];

            int i = 0;
            foreach (var item in parameterValues)
            {
                // SqlParameter objects are reused as they are, keeping their caller-set names and
                // directions so the later write-back can match them by name.
                if (item.GetType() == typeof(System.Data.SqlClient.SqlParameter))
                {
                    dbDataParameters[i] = (System.Data.SqlClient.SqlParameter)item;
                    i++;
                    continue;
                }

                // Any other value becomes an MSSQL parameter named "P" plus its index in the whole
                // array; for example, the values (5, a SqlParameter @id, "x") produce P0, @id and
                // P2.
                dbDataParameters[i] = DbTools.CreateDbParameter(DatabaseType.MSSQL, "P" + i.ToString(), "", item);
                i++;
            }

            return dbDataParameters;
        }


        public override DbConnection GetConnection()
        {
            // No connection object exists because every command travels over HTTP, so callers get
            // null.
            return null;
        }


        public override void UpdateTable(DataTable dt, string tableName)
        {

        }
    }
}
