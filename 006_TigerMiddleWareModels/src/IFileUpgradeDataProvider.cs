using System;
using System.Collections.Generic;

namespace Tiger.MiddleWare.Models
{
    /// <summary>
    /// 提供文件升级所需数据
    /// </summary>
    public interface IFileUpgradeDataProvider
    {
        IEnumerable<PublishedFile> GetAllPublishedFiles();

        byte[] GetFile(string fName, DateTime publishTime);
    }
}
