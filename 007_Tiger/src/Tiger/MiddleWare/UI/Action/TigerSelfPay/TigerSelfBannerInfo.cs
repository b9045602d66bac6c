using System;

namespace Tiger.MiddleWare.UI.Action.TigerSelfPay
{
    /// <summary>
    /// 自助终端 顶部条幅设置
    /// 顶部设置 实体类
    /// </summary>
    public class TigerSelfBannerInfo
    {
        /// <summary>
        /// 按钮对应的flow_id  唯一标识。
        /// </summary>
        public int flow_id { get; set; }

        /// <summary>
        /// Identifier of the banner image, kept as a string; nothing in this class checks its
        /// format or ties it to img_val.
        /// </summary>
        public string img_guid { get; set; }

        /// <summary>
        /// 图片数据
        /// </summary>
        public byte[] img_val { get; set; }

        public string img_name { get; set; }

        /// <summary>
        /// 全屏页面的标识。
        /// NULL-表示 半屏幕设置  
        /// 有值-表示全屏幕设置。全屏虚拟键盘。1属于姓名 2 属于 身份证。
        /// </summary>
        public string screen_type { get; set; }
        /// <summary>
        /// Parameterless constructor leaves every property at its default: flow_id 0, strings and
        /// img_val null.
        /// </summary>
        public TigerSelfBannerInfo()
        {

        }
    }
}
