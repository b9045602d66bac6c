using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Tiger.MiddleWare.Models
{
    /// <summary>
    /// 带宽控制：限速状态下单个连接每秒可下载的大小(KB)
    /// </summary>
    public interface IBandWidthController
    {
        int GetSizeForNewConnection();

        bool UnLimitBandWidth { get; set; }
    }

    /// <summary>查询/下载升级文件的错误</summary>
    public enum VersionQueryError
    {
        None = 0,
        SoftNotFound = 1,
        VersionNotFound = 2,
        ServerError = 3
    }

    /// <summary>一个已发布文件的描述(名称、类别、特性、发布时间 Ticks)</summary>
    public class FileDescription
    {
        public string Name { get; set; }
        public int Category { get; set; }
        public string Feature { get; set; }
        public long Time { get; set; }
    }

    /// <summary>开始下载前的文件信息：MD5 与大小</summary>
    public class FileMd5QueryResult
    {
        public bool Success { get; set; }
        public VersionQueryError Error { get; set; }
        public string Md5 { get; set; }
        public int Size { get; set; }
    }

    /// <summary>文件升级服务(UpgradeService 的数据来源)</summary>
    public interface IFileUpgradeService
    {
        FileDescription[] GetFileDescriptions(int category);

        FileMd5QueryResult StartGetFile(string fName, long ver);

        Tiger.MiddleWare.Service.OtherUtility.PackageResult GetFile(string fName, long ver, int startPos);
    }
}

namespace Tiger.MiddleWare.Service.OtherUtility
{
    /// <summary>一段下载内容(带 6 字节长度前缀)或错误</summary>
    public struct PackageResult
    {
        public bool Success { get; set; }
        public Tiger.MiddleWare.Models.VersionQueryError Error { get; set; }
        public byte[] Content { get; set; }
    }

    public static class PackageServiceExtention
    {
        /// <summary>从流的当前位置读到末尾，返回小写十六进制 MD5</summary>
        public static string GetMD5(this Stream stream)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(stream);
                StringBuilder sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}

namespace Tiger.MiddleWare.Models
{
    /// <summary>软件最新版本查询结果</summary>
    public class VersionQueryResult
    {
        public bool Success { get; set; }
        public string Version { get; set; }
        public int Size { get; set; }
        public string Md5 { get; set; }
    }

    /// <summary>一个可升级的软件：编号、最新版本、可用版本</summary>
    public class UpgradeItem
    {
        public string SoftwareId { get; set; }
        public string LatestVersion { get; set; }
        public string[] AvailableVersions { get; set; }
    }

    /// <summary>软件包升级的数据来源</summary>
    public interface ISoftUpgradeDataProvider
    {
        event EventHandler<VersionChangedEventArgs> Changed;

        IEnumerable<UpgradeItem> GetUpgradeItems();

        UpgradeItem GetUpgradeItem(string softwareId);

        byte[] GetFile(string softwareId, string version);
    }

    /// <summary>软件包升级服务</summary>
    public interface ISoftUpgradeService
    {
        VersionQueryResult GetLatestVersion(string softId);

        Tiger.MiddleWare.Service.OtherUtility.PackageResult GetPackage(string softId, string ver, int startPos);
    }
}
