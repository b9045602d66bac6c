using System;

namespace Tiger.MiddleWare.Models
{
    /// <summary>
    /// 升级文件下载进度
    /// </summary>
    public class UpgradeArgs : EventArgs
    {
        public bool IsDownSoftContentErrorState { get; set; }
        public string IsDownSoftContentErrorMessag { get; set; }
        public string DownLoadSoftContentpProgressMessage { get; set; }
        public int DownLoadSoftContentpProgress { get; set; }
    }
}
