using System;

namespace Tiger.MiddleWare.Models
{
    /// <summary>
    /// 一个可下载的文件
    /// </summary>
    public class PublishedFile
    {
        /// <summary>
        /// 文件名称
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// 文件类型
        /// </summary>
        public int Category { get; set; }
        /// <summary>
        /// 发布时间
        /// </summary>
        public DateTime PublishTime { get; set; }
        /// <summary>
        /// 特性
        /// </summary>
        public string Feature { get; set; }
    }

    /// <summary>
    /// Event data for a version change. It carries only the id of the software package; file
    /// details are fetched separately.
    /// </summary>
    public class VersionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// 软件包Id
        /// </summary>
        public string SoftWareId { get; set; }
    }
}
