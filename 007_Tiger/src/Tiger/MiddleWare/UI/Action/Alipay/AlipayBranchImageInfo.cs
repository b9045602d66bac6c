/*
 * Holds one photo's ID, name, two path strings and content string as plain settable properties,
 * with no logic or checks.
 */
using System;
using System.Web;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    /// <summary>
    /// 支付宝门店授权用的照片类
    /// </summary>
    public class AlipayBranchImageInfo
    {
        public string ImageID { get; set; }
        public string ImageName { get; set; }
        public string ImagePath { get; set; }
        public string FilePath { get; set; }
        public string ImgContent { get; set; }
    }
}
