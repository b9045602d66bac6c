using System;
using System.Collections.Generic;

namespace Tiger.MobileReport.ClientModels
{
    /// <summary>
    /// Agent(TigerWeb/AS) 协议的一次调用：请求与应答
    /// </summary>
    public class ActionBase
    {
        /// <summary>
        /// Agent 上接收调用的路径（相对 Agent 地址）
        /// </summary>
        public static string Route = "action";

        public ActionRequestBase Request { get; set; }
        public ActionResponseBase Response { get; set; }
        public string Guid { get; set; }
        public string SerialNo { get; set; }
        public DateTime CreateTime { get; set; }
    }

    /// <summary>
    /// 请求：要执行的命令及其参数
    /// </summary>
    public class ActionRequestBase
    {
        public string Command { get; set; }
        public bool? DisableTransaction { get; set; }
        public ExecutionType? ExecutionType { get; set; }
        public SqlParameterBase[] SqlParameters { get; set; }
        /// <summary>
        /// 应答是否 GZip 压缩
        /// </summary>
        public bool IsCompression { get; set; }
        public DateTime CreateTime { get; set; }
    }

    /// <summary>
    /// 应答：执行结果（JSON 字节）与输出参数
    /// </summary>
    public class ActionResponseBase
    {
        public bool ResultState { get; set; }
        public string Message { get; set; }
        public List<byte> Result { get; set; }
        /// <summary>
        /// 结果字节数
        /// </summary>
        public int ResultTotalLength { get; set; }
        public SqlParameterBase[] ResultSqlParameters { get; set; }
    }

    /// <summary>
    /// 执行结果（Agent 任务的应答）
    /// </summary>
    public class ActionResultBase : ActionResponseBase
    {
    }

    /// <summary>
    /// 执行方式
    /// </summary>
    public enum ExecutionType
    {
        DataTable,
        DataSet,
        NonQuery,
        Reader,
        Scalar,
        NonQueryScalar,
        DataAdapter,
        ExecuteDataTable = DataTable,
        ExecuteDataSet = DataSet,
        ExecuteNonQuery = NonQuery,
        ExecuteReader = Reader,
        ExecuteScalar = Scalar
    }

    /// <summary>
    /// 调用方平台
    /// </summary>
    public enum Platform
    {
        tigerDB
    }
}
