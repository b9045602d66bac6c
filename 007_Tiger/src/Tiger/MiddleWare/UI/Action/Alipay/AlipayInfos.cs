using System;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    /// <summary>
    /// 支付宝总店信息
    /// </summary>
    public class AlipayInfos
    {
        /// <summary>
        /// The setters do no validation; null, empty or duplicate values are stored as given.
        /// </summary>
        private string serialNo;

        /// <summary>
        /// KHBH  -- 客户序列号
        /// </summary>
        public string SerialNo
        {
            get { return serialNo; }
            set { serialNo = value; }
        }

        private string pid;

        /// <summary>
        /// PID -- 支付宝商业合作者身份ID, 蚂蚁微服务开通后自动生成, 在IBOSS系统中展示
        /// </summary>
        public string PID
        {
            get { return pid; }
            set { pid = value; }
        }

        /// <summary>
        /// Defaults to null, so callers must check ShopInfo before reading branch fields.
        /// </summary>
        private AlipayShopInfo shopInfo = null;

        /// <summary>
        /// 门店信息对象
        /// </summary>
        public AlipayShopInfo ShopInfo
        {
            get { return shopInfo; }
            set { shopInfo = value; }
        }
    }
}
