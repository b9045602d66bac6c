using System;
using Tiger.MiddleWare.Models.OpenToolInfo;

namespace Tiger.MiddleWare.UI.Action.IntegralPay
{
    /// <summary>
    /// 积分支付设置：存于系统选项
    /// </summary>
    public class IntegralPayHelper
    {
        public static readonly IntegralPayHelper _IntegralPayHelper = new IntegralPayHelper();

        public bool GetDatabaseIntegralPayInfo(out IntegralPaySettingInfo info, ref string message)
        {
            info = new IntegralPaySettingInfo();
            try
            {
                var g = GlobalHelper._Global;
                info.MiddleWareUrl = g.GetSysOptionValue("InterfaceAddress", "");
                info.BranchMiddleWareUrl = g.GetSysOptionValue("InterfaceAddressBranch", "");
                info.IsOpenBranch = g.GetSysOptionValue("IntegralPayOpenBranch", "0") == "1";
                info.Integral = ToDecimal(g.GetSysOptionValue("IntegralPayIntegral", "0"));
                info.OrderAmountRate = ToDecimal(g.GetSysOptionValue("IntegralPayOrderAmountRate", "0"));
                info.AllowUseMinAmount = ToDecimal(g.GetSysOptionValue("IntegralPayAllowUseMinAmount", "0"));
                info.IntegralAllowUse = ToDecimal(g.GetSysOptionValue("IntegralPayIntegralAllowUse", "0"));
                return true;
            }
            catch (Exception ex)
            {
                message = "获取积分支付设置出错：" + ex.Message;
                return false;
            }
        }

        public bool SaveIntegralPaySetting(IntegralPaySettingInfo info, ref string message)
        {
            try
            {
                var g = GlobalHelper._Global;
                bool ok = g.SetSysOptionValue("InterfaceAddress", info.MiddleWareUrl ?? "")
                    && g.SetSysOptionValue("InterfaceAddressBranch", info.BranchMiddleWareUrl ?? "")
                    && g.SetSysOptionValue("IntegralPayOpenBranch", info.IsOpenBranch ? "1" : "0")
                    && g.SetSysOptionValue("IntegralPayIntegral", info.Integral.ToString())
                    && g.SetSysOptionValue("IntegralPayOrderAmountRate", info.OrderAmountRate.ToString())
                    && g.SetSysOptionValue("IntegralPayAllowUseMinAmount", info.AllowUseMinAmount.ToString())
                    && g.SetSysOptionValue("IntegralPayIntegralAllowUse", info.IntegralAllowUse.ToString());
                message = ok ? "保存积分支付设置成功" : "保存积分支付设置失败";
                return ok;
            }
            catch (Exception ex)
            {
                message = GlobalHelper._Global.WriterErrorLogToDataBase("保存积分支付设置出错", ex.ToString());
                return false;
            }
        }

        public bool Close(ref string message)
        {
            try
            {
                bool ok = GlobalHelper._Global.SetSysOptionValue("InterfaceAddress", "") && GlobalHelper._Global.SetSysOptionValue("InterfaceAddressBranch", "");
                message = ok ? "关闭积分支付成功" : "关闭积分支付失败";
                return ok;
            }
            catch (Exception ex)
            {
                message = GlobalHelper._Global.WriterErrorLogToDataBase("关闭积分支付出错", ex.ToString());
                return false;
            }
        }

        static decimal ToDecimal(string value)
        {
            decimal d;
            return decimal.TryParse(value, out d) ? d : 0;
        }
    }
}
