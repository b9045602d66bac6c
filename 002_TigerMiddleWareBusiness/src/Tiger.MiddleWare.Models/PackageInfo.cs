using System;
using System.Runtime.Serialization;

namespace Tiger.MiddleWare.Models
{
    /// <summary>
    /// 数据包类型（t_package.type 存其整数值）
    /// </summary>
    public enum PackageType
    {
        Client = 1,
        Link = 2,
        Online = 3,
        Tiger = 4,
        USoft = 5,
        Test = 6
    }

    /// <summary>
    /// 数据包（表 t_package）
    /// </summary>
    [DataContract]
    public class PackageInfo
    {
        [DataMember] public string Guid { get; set; }
        [DataMember] public PackageType Type { get; set; }
        [DataMember] public string Author { get; set; }
        [DataMember] public string VersionCode { get; set; }
        /// <summary>
        /// VersionCode 的别名
        /// </summary>
        public string Version { get { return VersionCode; } set { VersionCode = value; } }
        [DataMember] public string ZsDate { get; set; }
        [DataMember] public string Description { get; set; }
        [DataMember] public string DownDate { get; set; }
        [DataMember] public long ContentLen { get; set; }
    }
}
