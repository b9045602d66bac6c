using System;
using Tiger.Utility.Product;

namespace Tiger.MiddleWare.Models
{
    /// <summary>
    /// 中间件参数（注册表中保存，由 GlobalHelper.ReLoadServiceArgs 读取、SaveServiceArgs / SaveServiceOtherArgs 保存）。
    /// 放在 002：它引用 Tiger.Utility.Product.ProductInfo（002），006 不能引用 002。
    /// 默认值与 ReLoadServiceArgs 中注册表值为空时的取值一致。
    /// </summary>
    [Serializable]
    public class MiddleWareArgs
    {
        /// <summary>数据库服务器</summary>
        public string DatabaseServer { get; set; }
        /// <summary>数据库用户</summary>
        public string DatabaseUid { get; set; } = "";
        /// <summary>数据库密码</summary>
        public string DatabasePassword { get; set; } = "";
        /// <summary>中间件端口</summary>
        public int Port { get; set; }
        /// <summary>支撑系统</summary>
        public ProductInfo Product { get; set; }
        /// <summary>循环性能监测</summary>
        public bool CheckServiceState { get; set; } = true;
        /// <summary>性能监测间隔(秒)</summary>
        public int CheckServiceTime { get; set; } = 180;
        /// <summary>性能监测次数</summary>
        public int CheckServiceNumber { get; set; } = 3;
        /// <summary>运行状态监测</summary>
        public bool CheckServiceRunState { get; set; }
        /// <summary>运行状态监测间隔(分)</summary>
        public int CheckServiceRunTime { get; set; } = 3;
        /// <summary>同步时间</summary>
        public bool SyncDateTime { get; set; } = true;
        /// <summary>自动同步域名</summary>
        public bool SyncTigerDomain { get; set; }
        /// <summary>网络访问密码(加密)</summary>
        public string LockCode { get; set; } = "";
        /// <summary>最小化运行</summary>
        public bool MinRun { get; set; }
        /// <summary>自动重启系统</summary>
        public bool AutoReStartSystem { get; set; }
        /// <summary>自动重启等待(秒)</summary>
        public int AutoReStartSystemTime { get; set; } = 30;
        /// <summary>写支付日志</summary>
        public bool WritePayLog { get; set; } = true;
        /// <summary>启用 TLS</summary>
        public bool HttpsTls { get; set; }
        /// <summary>网络速度</summary>
        public int NetworkSpeed { get; set; } = 3;
        /// <summary>本地地址(系统参数)</summary>
        public string LocalAddress { get; set; }
        /// <summary>外网地址(系统参数)</summary>
        public string InternetAddress { get; set; }
        /// <summary>日志目录</summary>
        public string LogPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>公司（乐刷配置按公司与终端取分店商户号；程序中没有它们的设置）</summary>
        public string Company { get; set; }
        /// <summary>终端号</summary>
        public string TerminalID { get; set; }
        /// <summary>银行接口参数（乐刷接口类型字段名与各业务的取值；程序中没有它们的设置）</summary>
        public BankArgs BankArgs { get; set; } = new BankArgs();

        #region 同一字段的其它名称（设置界面与服务端使用）
        public string DatabaseUID { get { return DatabaseUid; } set { DatabaseUid = value; } }
        public string DatabasePWD { get { return DatabasePassword; } set { DatabasePassword = value; } }
        public string Uid { get { return DatabaseUid; } set { DatabaseUid = value; } }
        public string Pwd { get { return DatabasePassword; } set { DatabasePassword = value; } }
        public string DbHosting { get { return DatabaseServer; } set { DatabaseServer = value; } }
        public int SvrPort { get { return Port; } set { Port = value; } }
        public bool ServiceCheckStatus { get { return CheckServiceRunState; } set { CheckServiceRunState = value; } }
        public int ServiceCheckTime { get { return CheckServiceRunTime; } set { CheckServiceRunTime = value; } }
        public bool AutoSyncTigerDomain { get { return SyncTigerDomain; } set { SyncTigerDomain = value; } }
        public bool AutoRestart { get { return AutoReStartSystem; } set { AutoReStartSystem = value; } }
        public int RestartTime { get { return AutoReStartSystemTime; } set { AutoReStartSystemTime = value; } }
        public bool Enblepaylog { get { return WritePayLog; } set { WritePayLog = value; } }
        public bool EnableTLS { get { return HttpsTls; } set { HttpsTls = value; } }
        public string lockPass { get { return LockCode; } set { LockCode = value; } }
        public bool check_service_state { get { return CheckServiceState; } set { CheckServiceState = value; } }
        public int check_service_number { get { return CheckServiceNumber; } set { CheckServiceNumber = value; } }
        public int check_service_time { get { return CheckServiceTime; } set { CheckServiceTime = value; } }
        public bool checkrunState { get { return CheckServiceRunState; } set { CheckServiceRunState = value; } }
        public int checkrunState_time { get { return CheckServiceRunTime; } set { CheckServiceRunTime = value; } }
        public bool syncdatetime { get { return SyncDateTime; } set { SyncDateTime = value; } }
        public bool minrun { get { return MinRun; } set { MinRun = value; } }
        public bool autoSyncTigerDomain { get { return SyncTigerDomain; } set { SyncTigerDomain = value; } }
        public bool auto_restart_system { get { return AutoReStartSystem; } set { AutoReStartSystem = value; } }
        public int auto_restart_system_time { get { return AutoReStartSystemTime; } set { AutoReStartSystemTime = value; } }
        public bool paylog { get { return WritePayLog; } set { WritePayLog = value; } }
        public bool https_tls { get { return HttpsTls; } set { HttpsTls = value; } }
        public int netwok_speed { get { return NetworkSpeed; } set { NetworkSpeed = value; } }

        /// <summary>支撑系统类型</summary>
        public ProductType ProductType { get { return Product == null ? default(ProductType) : Product.ProductType; } }
        /// <summary>支撑系统类型名</summary>
        public string ProductName { get { return Product == null ? null : Product.ProductType.ToString(); } }
        /// <summary>支撑系统类型名</summary>
        public string FloatingApp { get { return ProductName; } }
        /// <summary>支撑系统类型名</summary>
        public string PosCode { get { return ProductName; } }
        /// <summary>本对象（CommonArgs.ProductType）</summary>
        public MiddleWareArgs CommonArgs { get { return this; } }
        public ProductType GetProduct() { return ProductType; }
        public ProductType GetProductType() { return ProductType; }
        public ProductType Get_Product_Type() { return ProductType; }
        #endregion
    }

    /// <summary>
    /// 银行接口参数
    /// </summary>
    [Serializable]
    public class BankArgs
    {
        public string JkType { get; set; }
        public string Platform_code { get; set; }
        public string Pay { get; set; }
        public string JSAPI { get; set; }
        public string Query { get; set; }
        public string Refund { get; set; }
        public string Refund_Query { get; set; }
    }
}
