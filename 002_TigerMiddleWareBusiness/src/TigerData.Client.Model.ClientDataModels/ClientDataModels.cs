using System;

namespace TigerData.Client.Model.ClientDataModels
{
    /// <summary>
    /// 软件类型
    /// </summary>
    [Serializable]
    public enum TigerSoftWareType
    {
        com
    }

    /// <summary>
    /// 软件版本信息（升级文件分块下载）
    /// </summary>
    [Serializable]
    public class TigerSoftWareInfo
    {
        public TigerSoftWareType SoftWareType { get; set; }
        public string VersionNo { get; set; }
        /// <summary>分块数</summary>
        public int DataNumber { get; set; }
        /// <summary>每块大小(K)</summary>
        public int DataUnitCount { get; set; }
        /// <summary>文件总字节数</summary>
        public long DataTotalCount { get; set; }
        public string FileMd5 { get; set; }
    }

    /// <summary>
    /// 升级文件的一块内容
    /// </summary>
    [Serializable]
    public class TigerSoftWareUpgradeContentInfo
    {
        public byte[] Content { get; set; }
    }

    /// <summary>
    /// 公告显示方式
    /// </summary>
    [Serializable]
    public enum TigerAnnounceShowType
    {
        normal
    }

    /// <summary>
    /// 公告
    /// </summary>
    [Serializable]
    public class TigerAnnounceInfo
    {
        public string title { get; set; }
        public string describe { get; set; }
        public bool auto_close { get; set; }
        public TigerAnnounceShowType _show_type { get; set; }
        public int show_keep_time { get; set; }
        public int show_number { get; set; }
        public int show_number_interval_minutes { get; set; }
    }

    /// <summary>
    /// 自动动作
    /// </summary>
    [Serializable]
    public class TigerAutoActionInfo
    {
    }

    /// <summary>
    /// 停用功能
    /// </summary>
    [Serializable]
    public class TigerStopFunctionInfo
    {
    }

    /// <summary>
    /// 线上授权的公司注册信息
    /// </summary>
    [Serializable]
    public class RegeditCompanyInfo
    {
        public string RegeditSerialNo { get; set; }
        public string RegeditNo { get; set; }
        public int RegeditNumber { get; set; }
        public DateTime ValidDate { get; set; }
        public string OffLineValidDate { get; set; }
    }
}
