using System.Configuration;
using Tiger.MiddleWare.Models.OpenToolInfo;

namespace Tiger.MiddleWare.Service.BLL.YunPay
{
    /// <summary>
    /// 银联全渠道(ACP)参数：商户号与接入类型取控制台(银联设置)存入的系统参数 YunPayMerId、YunPayAccessType；
    /// 其余按 ACP SDK 的习惯从程序配置(appSettings 的 acpsdk.*)读入，未配置的网关地址为空，交易时不发出。
    /// </summary>
    public class Config
    {
        public static YunPaySettingInfo _YunPaySettingInfo;

        static Config()
        {
            _YunPaySettingInfo = new YunPaySettingInfo();
            _YunPaySettingInfo.MerId = GlobalHelper._Global.GetSysOptionValue("YunPayMerId", "");
            _YunPaySettingInfo.Version = ConfigurationManager.AppSettings["acpsdk.version"] ?? "5.1.0";
            _YunPaySettingInfo.SignMethod = ConfigurationManager.AppSettings["acpsdk.signMethod"] ?? "01";
            _YunPaySettingInfo.Encoding = "UTF-8";
            _YunPaySettingInfo.AccessType = GlobalHelper._Global.GetSysOptionValue("YunPayAccessType", "0");
            _YunPaySettingInfo.BackTransUrl = ConfigurationManager.AppSettings["acpsdk.backTransUrl"] ?? "";
            _YunPaySettingInfo.SingleQueryUrl = ConfigurationManager.AppSettings["acpsdk.singleQueryUrl"] ?? "";
        }
    }
}
