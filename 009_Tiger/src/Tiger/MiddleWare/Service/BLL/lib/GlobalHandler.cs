using System.Collections.Generic;
using Tiger.MiddleWare.Service;

namespace Tiger.NewHandler
{
    /// <summary>
    /// 支付渠道共用：功能截止时间表、支付密钥配置、错误日志分类与各渠道的系统参数名(翼支付中间件地址两项与控制台所读的系统参数同名，其余为名字去掉 SO_ 前缀)。
    /// </summary>
    public static class GlobalHandler
    {
        /// <summary>功能 → 截止时间(文本)。没有登记截止时间的功能不受限制。</summary>
        public static Dictionary<string, string> Func_date = new Dictionary<string, string>();

        public const string SO_MIDDLEWAREURL = "翼支付服务URL";
        public const string SO_BranchMIDDLEWAREURL = "远程调用门店翼支付中间件服务URL";
        public const string SO_REVERSEORDER = "REVERSEORDER";
        public const string SO_Qrcode_Overdue_Date = "Qrcode_Overdue_Date";
        public const string SO_BestPayMerchantId = "BestPayMerchantId";
        public const string SO_BestPayKey = "BestPayKey";
        public const string SO_BestPayDataKey = "BestPayDataKey";
        public const string SO_BestPaySubmitOrderUrl = "BestPaySubmitOrderUrl";
        public const string SO_BestPayQueryOrderUrl = "BestPayQueryOrderUrl";
        public const string SO_BestPayRefundUrl = "BestPayRefundUrl";
        public const string SO_BestPayReverseUrl = "BestPayReverseUrl";
        public const string SO_BestPayChannel = "BestPayChannel";
        public const string SO_BestPayBusiType = "BestPayBusiType";
        public const string SO_BestPaySubMerchantId = "BestPaySubMerchantId";
        public const string SO_BestPayEncoding = "BestPayEncoding";
        public const string SO_BestPayLedgerDetail = "BestPayLedgerDetail";

        public enum HandlerCodeEnum
        {
            常规,
            程序报错
        }

        /// <summary>
        /// 各渠道的密钥，存于同名系统参数；每次读取当前值。
        /// </summary>
        public static PayConfig GetPayConfig()
        {
            PayConfig config = new PayConfig();
            config.alipay_face_private_key = GlobalHelper._Global.GetSysOptionValue("alipay_face_private_key", "");
            config.alipay_face_public_key = GlobalHelper._Global.GetSysOptionValue("alipay_face_public_key", "");
            config.fuyou_key = GlobalHelper._Global.GetSysOptionValue("fuyou_key", "");
            config.leshua_key = GlobalHelper._Global.GetSysOptionValue("leshua_key", "");
            return config;
        }
    }

    public class PayConfig
    {
        public string alipay_face_private_key;
        public string alipay_face_public_key;
        public string fuyou_key;
        public string leshua_key;
    }
}
