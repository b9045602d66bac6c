using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using Communication.Core.Compress;
using Communication.Core.Socket.Client;
using Communication.Core.Socket.Enums;
using Communication.Core.Socket.HandlerEvent;
using Communication.Core.Socket.Message;
using Tiger.Global;
using Tiger.MiddleWare.Business;
using Tiger.Utility;

namespace Tiger.MiddleWare.Service.BLL.Communication
{
    public class AgenHelper
    {
        private static string _agent_url = string.Empty;
        private static string _notice_url = string.Empty;

        private static app_address _app_address_info = null;

        private static AgenHelper _instance;

        private int _taskcount = 0;
        private string _connection_request_url = string.Empty;
        private bool _connection_status = false;
        private string _task_request_url = string.Empty;
        private string _reply_task_request_url = string.Empty;
        private static string _serial_no;

        public static AgenHelper Instance
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _instance; }
        }

        private string _user_id
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return "mw001user"; }
        }
        private System.Threading.Timer _task;
        private static DateTime _last_refresh_datetime;
        private static CommunicationClient _communication_client;
        private DateTime _sync_lastupdate_datetime = DateTime.Now.AddYears(-10);
        private string _sync_verify_sign_path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory + "Sync", "verifySign");
        private SendState CurrentSendState;
        private string session = Guid.NewGuid().ToString();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool PingConnectInternet(string hostNameOrAddress)
        {
            try
            {
                System.Net.NetworkInformation.Ping ping = new Ping();
                if (ping.Send(hostNameOrAddress).Status == IPStatus.Success) return true;
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AgenHelper Initialize(app_address app_address_info, string serial_no)
        {
            _agent_url = new LinkAddrss(app_address_info.agent_host, app_address_info.agent_port).ToString();
            _notice_url = new LinkAddrss(app_address_info.notice_host, app_address_info.notice_port).ToString();
            _app_address_info = app_address_info;
            _serial_no = serial_no;
            if (!File.Exists(_sync_verify_sign_path))
            {
                File.Create(_sync_verify_sign_path).Close();
            }
            string lastupdate = GlobalHelper._Global.GetSysOptionValue("sync_lastupdate_datetime", "");
            if (!string.IsNullOrEmpty(lastupdate) && DateTime.TryParse(lastupdate, out _sync_lastupdate_datetime))
            {
                string json = File.ReadAllText(_sync_verify_sign_path);
                if (!string.IsNullOrEmpty(json))
                {
                    TempVerifysignEntity entity = JsonTools.JavaJsonToObject<TempVerifysignEntity>(json);
                    if (entity != null)
                    {
                        SetVerifysign(entity);
                    }
                }
            }
            try
            {
                LogUtility.WriteErrorLog("Connect Agent Socket Start ...");
                HttpHelper.GetHttp(_agent_url, GlobalHelper._Global._MiddleWareArgs.HttpsTls);

                var hostName = Dns.GetHostEntry(new Uri(_notice_url).Host);

                IPAddress ipAddress = hostName.AddressList[0];

                _connection_request_url = System.IO.Path.Combine(_agent_url, "3rdsoft/bms/socket/client/sendIdentify");
                _task_request_url = System.IO.Path.Combine(_agent_url, "3rdsoft/bms/socket/client/task/greet");
                _reply_task_request_url = System.IO.Path.Combine(_agent_url, "3rdsoft/bms/socket/client/task/reply");

                _communication_client = new CommunicationClient(ipAddress, app_address_info.notice_port);

                _communication_client.AutomaticReconnect = true;
                _communication_client.Disconnected += new EventHandler<DisconnectedEventArgs>(Client_Disconnected);
                _communication_client.Sended += new EventHandler<SendDatadEventArgs>(Client_SendData);
                _communication_client.Received += new EventHandler<ReceiveDatadEventArgs>(Client_ReceiveData);
                _communication_client.Reconnected += new EventHandler<ReConnectedEventArgs>(Client_Reconnected);
                _communication_client.ConnectionStateChanged += new EventHandler<ConnectionStateChangedEventArgs>(Client_ConnectionStateChanged);
                _communication_client.Connected += new EventHandler<ConnectedEventArgs>(Client_Connected);

                _task = new System.Threading.Timer(new TimerCallback(ProcessTask), null, _interval, _interval);
                _check_timer = new System.Threading.Timer(new TimerCallback(CheckCommunication), null, _check_interval, _check_interval);
            }
            catch (Exception e)
            {
                LogUtility.WriteErrorLog(e.ToString());
            }

            return this;
        }
        private static int _interval = 300000;
        private static int _check_interval = 60000;

        private static System.Threading.Timer _check_timer = null;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static AgenHelper()
        {
            _last_refresh_datetime = DateTime.Now;
            _instance = new AgenHelper();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void CheckCommunication(object state)
        {

            try
            {
                if (HttpHelper.GetHttp(System.IO.Path.Combine(_agent_url, "3rdsoft/bms/socket/client/state/" + _serial_no), GlobalHelper._Global._MiddleWareArgs.HttpsTls).Trim() == "offline")
                {
                    Instance.Stop();
                    Instance.Start();
                }
            }
            catch (Exception)
            {

            }
        }
        private static int _sync_count = 0;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ProcessTask(object state)
        {
            TimeSpan span = DateTime.Now - _last_refresh_datetime;
            if (span.TotalMilliseconds > _interval)
            {
                _last_refresh_datetime = DateTime.Now;
                _communication_client.ReStart();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Client_SendData(object sender, SendDatadEventArgs e)
        {
            LogUtility.WriteErrorLog(string.Format("Agent Collection SocketSendState:{0}", e.State.ToString()));
            CurrentSendState = e.State;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Client_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            if (e.State == SocketState.Logouted)
            {
                _connection_status = false;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Client_Reconnected(object sender, ReConnectedEventArgs e)
        {
            try
            {
                if (e.SocketState == SocketState.LoginSuccess) return;
                if (_connection_status) return;

                _communication_client.ReStart();
            }
            catch (Exception ex)
            {
                LogUtility.WriteErrorLog(ex.ToString());
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Client_ReceiveData(object sender, ReceiveDatadEventArgs e)
        {
            try
            {
                if (e.Data.Length == 0)
                {
                    return;
                }
                var data = CompressByte.Decompress(e.Data);

                var str = Encoding.UTF8.GetString(data);
                MessageContent content = JsonTools.JavaJsonToObject<MessageContent>(str);

                if (content == null) return;

                var type = content.SocketMassageType;

                switch (type)
                {
                    case SocketMassageType.Identify:
                        {
                            DoSendIdentify(content.Content);
                            break;
                        }
                    case SocketMassageType.TaskRequest:
                        {
                            DoTaskRequest(content.Content);
                            break;
                        }
                    default:
                        break;
                }
                _communication_client.RefreshSession();
                _last_refresh_datetime = DateTime.Now;
            }
            catch (Exception ex)
            {
                LogUtility.WriteErrorLog(string.Format("Get Some Data Fail. Error:{0}", ex.ToString()));
            }


        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Client_Disconnected(object sender, DisconnectedEventArgs e)
        {
            _connection_status = false;
            LogUtility.WriteErrorLog(string.Format("Disconnected Mode:{0} - Error：{1}", e.DisconnectedMode, e.Error));
        }
        private string endPoint = string.Empty;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DoSendIdentify(string endPoint)
        {
            if (string.IsNullOrEmpty(endPoint)) return;
            this.endPoint = endPoint;
            DoConnectionRemote(endPoint);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Client_Connected(object sender, ConnectedEventArgs e)
        {
            _connection_status = true;
            LogUtility.WriteErrorLog("Agent Socket Connected.");
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Start()
        {
            ServicePointManager.DefaultConnectionLimit = 512;
            ServicePointManager.UseNagleAlgorithm = false;
            ServicePointManager.MaxServicePointIdleTime = 3600000;
            try
            {
                if (!PingConnectInternet("agent-check.example"))
                {
                    LogUtility.WriteErrorLog("Network Unavailable, Agent Client Not Started.");
                    return;
                }
                if (_communication_client != null)
                {
                    _communication_client.Start();
                    LogUtility.WriteErrorLog("Agent Client Started.");
                }
            }
            catch (Exception ex)
            {
                LogUtility.WriteErrorLog("Start Agent Client Fail." + ex.ToString());
            }

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Stop()
        {
            if (_communication_client != null) _communication_client.Stop();
            LogUtility.WriteErrorLog("Service Exit.");
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void TaskProcess(object state)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DoConnectionRemote(string endPoint)
        {
            var response = string.Format("{1}|{0}", _serial_no, endPoint);
            ThreadPool.QueueUserWorkItem(new WaitCallback(TaskConnection), response);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void TaskConnection(object state)
        {
            try
            {
                string result = string.Empty;
                string response = string.Empty;
                if (!HttpHelper.HttpWebRequestPost(_connection_request_url, state.ToString(), ref response, ref result, null, null))
                {
                    GlobalHelper._Global.WriterErrorLogToDataBase("", "Agent Server Connect Fail." + response);
                }
            }
            catch (Exception e)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("", "Agent Server Connect Fail." + e.ToString());
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DoTaskRequest(string taskIdentify)
        {
            if (_connection_status == false) return;
            System.GC.Collect();
            string response = string.Format("{0}|{1}", _serial_no, taskIdentify);
            ThreadPool.QueueUserWorkItem(new WaitCallback(StartPostThread), response);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void StartPostThread(object state)
        {
            string result = string.Empty;
            string response = string.Empty;
            TaskTarget target = null;
            try
            {
                if (_serial_no == "DEMO-SERIAL-001" || _serial_no == "DEMO-SERIAL-002")
                {
                    LogUtility.WriteErrorLog("Agent Task Request State:" + state);
                }

                result = string.Empty;
                response = string.Empty;
                if (!HttpHelper.HttpWebRequestPost(_task_request_url, state.ToString(), ref response, ref result, null, null))
                {
                    GlobalHelper._Global.WriterErrorLogToDataBase("", "Agent Task Request Fail." + response);
                    return;
                }
                if (string.IsNullOrEmpty(result)) return;
                if (response.Contains("NO_TASK")) return;
                if (response.Contains("TASK_ERROR")) return;
                target = JsonTools.JavaJsonToObject<TaskTarget>(result);

                if (target != null)
                {
                    DoTaskHandle(target);

                }
            }
            catch (Exception e)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("", "Agent Server Task Deal Fail." + e.ToString());
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DoTaskHandle(TaskTarget taskTarget)
        {
            var taskInfo = taskTarget.Info.Replace("GZIP", "");

            Tiger.MobileReport.ClientModels.ActionBase name = null;
            List<byte> returnValue = null;

            try
            {
                name = JsonTools.JavaJsonToObject<Tiger.MobileReport.ClientModels.ActionBase>(JsonTools.Base64StringToString(taskInfo));
            }
            catch (Exception taskDeserializeEx)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("", string.Format("任务不能被反序列化。{0}", taskDeserializeEx));
                return;
            }

            if (name == null) return;

            IDbTransaction transaction = null;
            IDbConnection connection = null;
            try
            {
                var sqlParameterList = new List<System.Data.SqlClient.SqlParameter>();

                if (name.Request.SqlParameters != null)
                    foreach (var parameter in name.Request.SqlParameters)
                        sqlParameterList.Add(parameter.ToSqlParameter());

                var sParameters = sqlParameterList.ToArray();

                var sql_param_count = sqlParameterList.Count;
                var sql_parameters = new Tiger.MobileReport.ClientModels.SqlParameterBase[sql_param_count];


                if (name.Request.DisableTransaction != null && !name.Request.DisableTransaction.Value)
                {
                    transaction = GlobalHelper._Global.GetDBHelper().GetTransaction();
                    connection = transaction.Connection;
                }
                if (name.Request.ExecutionType != null && name.Request.ExecutionType == MobileReport.ClientModels.ExecutionType.DataSet)
                {
                    returnValue = Tiger.Global.JsonTools.ObjectToByte(GlobalHelper._Global.GetDBHelper().ExecuteDataSet(transaction, name.Request.Command, sParameters)).ToList();
                }
                else if (name.Request.ExecutionType != null && name.Request.ExecutionType == MobileReport.ClientModels.ExecutionType.Reader)
                {
                    var reader = GlobalHelper._Global.GetDBHelper().ExecuteReader(transaction, name.Request.Command, sParameters);
                    returnValue = Tiger.Global.JsonTools.ObjectToByte(reader).ToList();
                    reader.Close();
                }
                else if (name.Request.ExecutionType != null && name.Request.ExecutionType == MobileReport.ClientModels.ExecutionType.DataTable)
                {
                    returnValue = Tiger.Global.JsonTools.ObjectToByte(ReaderToTable(GlobalHelper._Global.GetDBHelper().ExecuteReader(transaction, name.Request.Command, sParameters))).ToList();
                }
                else if (name.Request.ExecutionType != null && name.Request.ExecutionType == MobileReport.ClientModels.ExecutionType.NonQuery)
                {
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(transaction, name.Request.Command, sParameters);

                    var qs_list = new List<byte>(Tiger.Global.JsonTools.ObjectToByte(1));

                    returnValue = qs_list;
                }
                else if (name.Request.ExecutionType != null && name.Request.ExecutionType == MobileReport.ClientModels.ExecutionType.Scalar)
                {

                    var obj = GlobalHelper._Global.GetDBHelper().ExecuteScalar(transaction, name.Request.Command, sParameters);
                    returnValue = Tiger.Global.JsonTools.ObjectToByte(obj).ToList();
                }
                else if (name.Request.ExecutionType != null && name.Request.ExecutionType == MobileReport.ClientModels.ExecutionType.NonQueryScalar)
                {
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(transaction, name.Request.Command, sParameters);
                    var qs_list = new List<byte>(Tiger.Global.JsonTools.ObjectToByte(1));
                    returnValue = qs_list;
                }
                else if (name.Request.ExecutionType != null && name.Request.ExecutionType == MobileReport.ClientModels.ExecutionType.DataAdapter)
                {
                    returnValue = Tiger.Global.JsonTools.ObjectToByte(GlobalHelper._Global.GetDBHelper().ExecuteDataSet(transaction, name.Request.Command, sParameters)).ToList();
                }

                if (transaction != null)
                {
                    transaction.Commit();
                    transaction.Dispose();
                }

                for (int i = 0; i < sql_param_count; i++)
                {
                    sql_parameters[i] = Tiger.MobileReport.ClientModels.SqlParameterBase.FromSqlParameter(sqlParameterList[i]);
                }

                Tiger.MobileReport.ClientModels.ActionResultBase ret = new MobileReport.ClientModels.ActionResultBase() { Result = returnValue };
                ret.ResultState = true;
                ret.ResultSqlParameters = sql_parameters;

                name.Response = ret;
                name.Response.ResultTotalLength = name.Response.Result.Count;
            }
            catch (Exception e)
            {
                name.Response = new MobileReport.ClientModels.ActionResultBase();
                name.Response.ResultState = false;
                name.Response.Message = e.Message;
            }
            finally
            {
                if (transaction != null) transaction.Dispose();
                if (connection != null) connection.Dispose();
            }

            PutTaskResult(name, "", 1);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PutTaskResult(Tiger.MobileReport.ClientModels.ActionBase action, string target_user, int count)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(TaskRequstReply), action);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void TaskRequstReply(object obj)
        {
            try
            {
                var info = obj as Tiger.MobileReport.ClientModels.ActionBase;
                var result = JsonTools.ObjectToByte(info);

                if (info.Request == null || info.Request.IsCompression)
                {
                    result = JsonTools.Compression(result, System.IO.Compression.CompressionMode.Compress);
                }

                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("result_serialno", info.SerialNo);
                headers.Add("result_guid", info.Guid);

                var rep = string.Empty;
                string msg = string.Empty;
                if (!HttpHelper.HttpWebRequestPost(_reply_task_request_url, result, ref rep, ref msg, null, headers))
                {
                    GlobalHelper._Global.WriterErrorLogToDataBase("", "Agent Task Request Result Request Fail." + rep);
                }
            }
            catch (Exception e)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("", "Agent Task Request Result Fail." + e.ToString());
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void TaskRusult(object state)
        {
            System.Net.HttpWebRequest request = null;
            System.Net.HttpWebResponse response = null;
            System.IO.StreamReader streamReader = null;
            try
            {
                Tiger.MobileReport.ClientModels.ActionBase info = state as Tiger.MobileReport.ClientModels.ActionBase;
                var result = JsonTools.ObjectToByte(info);

                if (info.Request == null || info.Request.IsCompression)
                {
                    result = JsonTools.Compression(result, System.IO.Compression.CompressionMode.Compress);
                }

                request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(_reply_task_request_url);
                request.ContentType = "application/x-binary";
                request.ServicePoint.Expect100Continue = false;
                request.Method = "POST";
                request.Headers.Add("result_serialno:" + info.SerialNo);
                request.Headers.Add("result_guid:" + info.Guid);
                request.KeepAlive = false;
                request.Proxy = null;
                request.ContentLength = result.Length;
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(result, 0, result.Length);
                }

                response = (System.Net.HttpWebResponse)request.GetResponse();

                System.Text.Encoding dataEncode = string.IsNullOrEmpty(response.CharacterSet) ? System.Text.Encoding.UTF8 : System.Text.Encoding.GetEncoding(response.CharacterSet);
                using (Stream responseStream = response.GetResponseStream())
                {
                    streamReader = new System.IO.StreamReader(responseStream, dataEncode);
                    streamReader.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("", "Agent Server Task Request Fail." + e.ToString());
            }
            finally
            {
                if (streamReader != null) streamReader.Close();
                if (response != null) response.Close();
                if (request != null) request.Abort();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static System.Data.DataTable ReaderToTable(System.Data.IDataReader reader)
        {
            var table = new DataTable();

            try
            {
                for (int i = 0; i <= reader.FieldCount - 1; i++)
                {
                    DataColumn myDataColumn = new DataColumn();
                    myDataColumn.ColumnName = reader.GetName(i);
                    myDataColumn.DataType = reader.GetFieldType(i);
                    if (!table.Columns.Contains(myDataColumn.ColumnName))
                    {
                        table.Columns.Add(myDataColumn);
                    }
                }

                while (reader.Read())
                {
                    DataRow myDataRow = table.NewRow();
                    for (int i = 0; i <= table.Columns.Count - 1; i++)
                    {
                        myDataRow[i] = reader[table.Columns[i].ColumnName];
                    }
                    table.Rows.Add(myDataRow);
                }

                table.TableName = "ResultSet";
                table.AcceptChanges();
            }
            catch
            {
                throw;
            }
            finally
            {
                reader.Close();
            }

            return table;
        }
        /// <summary>
        /// 验证文件
        /// </summary>
        private VerifysignEntity verifysignEntity { get; set; } = new VerifysignEntity();
        /// <summary>
        /// 验证session
        /// </summary>
        private List<VerifySession> verifySession { get; set; } = new List<VerifySession>();
        private static object lockSync = new object();
        /// <summary>
        /// 设置验证签名文件
        /// </summary>
        public TigerResult SetVerifysign(TempVerifysignEntity entity)
        {
            lock (lockSync)
            {
                TigerResult result = new TigerResult();
                try
                {
                    if (string.IsNullOrEmpty(entity.SerialNo))
                    {
                        result.ErrKey = -1;
                        result.ErrMessage = "序列号设置为空";
                        result.Result = false;
                        return result;
                    }
                    if (entity.SerialNo.Remove(0, 3) != _serial_no.Remove(0, 3))
                    {
                        bool flg = false;
                        if (!string.IsNullOrEmpty(entity.extend_serialnos))
                        {
                            var idArr = entity.extend_serialnos.Split(',');
                            if (idArr.Length > 0)
                            {
                                foreach (var item in idArr)
                                {
                                    if (item.Remove(0, 3) == _serial_no.Remove(0, 3))
                                    {
                                        flg = true;
                                        break;
                                    }
                                }
                            }

                        }
                        if (!flg)
                        {
                            result.ErrKey = -1;
                            result.ErrMessage = "序列号不匹配";
                            result.Result = false;
                            return result;
                        }
                    }

                    string date = MD5Helper.DecryptDES(entity.LastUpdateDateTime, "YOUR_KEY");

                    DateTime dateTime;
                    if (!DateTime.TryParse(date, out dateTime))
                    {
                        result.ErrKey = -1;
                        result.ErrMessage = "更新时间不匹配";
                        result.Result = false;
                        return result;
                    }
                    var verifysignEntityTemp = new VerifysignEntity() { Machinerys = new List<string>() };
                    verifysignEntityTemp.LastUpdateDateTime = dateTime;
                    if (entity.Machinerys.Count > 0)
                    {
                        foreach (var item in entity.Machinerys)
                        {
                            verifysignEntityTemp.Machinerys.Add(MD5Helper.DecryptDES(item, "YOUR_KEY"));
                        }
                    }

                    verifysignEntityTemp.OcsInfos = entity.OcsInfos;
                    if (dateTime == _sync_lastupdate_datetime)
                    {
                        //相同时间点则覆盖
                        verifysignEntity = verifysignEntityTemp;

                    }
                    else if (dateTime > _sync_lastupdate_datetime)
                    {
                        GlobalHelper._Global.SetSysOptionValue("sync_lastupdate_datetime", date);
                        File.WriteAllText(_sync_verify_sign_path, JsonTools.ObjectToJson(entity));
                    }
                    result.ErrKey = 1;
                    result.ErrMessage = "";
                    result.Result = true;
                    return result;
                }
                catch (Exception ex)
                {
                    result.ErrKey = 1;
                    result.ErrMessage = ex.Message;
                    result.Result = false;
                    return result;
                }
            }
        }

        public TigerResult VerifySession(VerifySession session)
        {
            TigerResult result = new TigerResult();
            bool flg = false;
            if (string.IsNullOrEmpty(session.serial_no))
            {
                result.ErrKey = 99999;
                result.ErrMessage = "序列号设置为空";
                result.Result = false;
                return result;
            }
            if (session.serial_no.Remove(0, 3) != _serial_no.Remove(0, 3))
            {
                if (!string.IsNullOrEmpty(session.extend_serialnos))
                {
                    var idArr = session.extend_serialnos.Split(',');
                    if (idArr.Length > 0)
                    {
                        foreach (var item in idArr)
                        {
                            if (item.Remove(0, 3) == _serial_no.Remove(0, 3))
                            {
                                flg = true;
                                break;
                            }
                        }
                    }
                }
                if (!flg)
                {
                    result.ErrKey = -1;
                    result.ErrMessage = "序列号不匹配";
                    result.Result = false;
                    return result;
                }
            }
            if (session.serial_no.Remove(0, 3) != _serial_no.Remove(0, 3) || verifysignEntity == null || verifysignEntity.OcsInfos == null || verifysignEntity.OcsInfos.Count == 0)
            {
                result.ErrKey = 99999;
                result.ErrMessage = "未获取验证文件";
                result.Result = false;
                return result;
            }
            verifySession.RemoveAll(t => t.refresh_datetime.HasValue && t.refresh_datetime < DateTime.Now.AddMinutes(-5));
            if (verifySession.Any(t => t.uuid == session.uuid))
            {
                verifySession.FirstOrDefault(t => t.uuid == session.uuid).refresh_datetime = DateTime.Now;
                result.ErrKey = 1;
                result.ErrMessage = "";
                result.Result = true;
                return result;
            }
            OcsInfo ocsInfo = verifysignEntity.OcsInfos.FirstOrDefault(t => t.Version == session.edition);
            if (ocsInfo == null)
            {
                result.ErrKey = 99999;
                result.ErrMessage = "未获取验证文件";
                result.Result = false;
                return result;
            }
            string edition = string.Empty;
            if (session.edition == "edition_1")
            {
                edition = "版本一";
            }
            else if (session.edition == "edition_2")
            {
                edition = "版本二";
            }
            else if (session.edition == "edition_3")
            {
                edition = "版本三";
            }
            DateTime time;
            if (!DateTime.TryParse(ocsInfo.ValidateDateTime, out time) || time <= DateTime.Now)
            {
                result.ErrKey = 99999;
                result.ErrMessage = string.Format("到期日期至{0}", edition);
                result.Result = false;
                return result;
            }
            if (verifySession.Where(t => t.edition == session.edition).Count() >= ocsInfo.Points)
            {
                result.ErrKey = 99999;
                result.ErrMessage = string.Format("{0}点数已满", edition);
                result.Result = false;
                return result;
            }

            session.refresh_datetime = DateTime.Now;
            verifySession.Add(session);
            result.ErrKey = 1;
            result.ErrMessage = "";
            result.Result = true;
            return result;

        }
    }
}
