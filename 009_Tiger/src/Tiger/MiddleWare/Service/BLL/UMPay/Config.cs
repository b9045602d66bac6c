using System;
using System.Data;
using System.Text;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models.OpenToolInfo;

namespace Tiger.MiddleWare.Service.BLL.UMPay
{
    /// <summary>
    /// 联动优势(UMPay)参数：控制台保存在 alipay_settings 表(键 INNERID，值 BUILDID)，首次使用时读入一次。
    /// 读失败只记日志，未读到的参数保持默认值。
    /// </summary>
    public class Config
    {
        public static UMPaySettingInfo _UMPaySettingInfo;

        static Config()
        {
            _UMPaySettingInfo = new UMPaySettingInfo { Encoding = Encoding.UTF8 };
            try
            {
                foreach (DataRow dataRow in GlobalHelper._Global.GetDBHelper().ExecuteDataSet("select * from alipay_settings;", null).Tables[0].Rows)
                {
                    string value = dataRow["BUILDID"].ToString().Trim();
                    switch (dataRow["INNERID"].ToString().Trim())
                    {
                        case "IS_OPEN_BRANCH": _UMPaySettingInfo.IsOpenBranch = value == "1"; break;
                        case "BRANCHURL": _UMPaySettingInfo.BranchMiddleWareUrl = value; break;
                        case "MIDDLEWAREURL": _UMPaySettingInfo.MiddleWareUrl = value; break;
                        case "USER_ID": _UMPaySettingInfo.MerchantId = value; break;
                        case "TEMPID": _UMPaySettingInfo.DataKey = value; break;
                        case "ALIPAYTYPE": _UMPaySettingInfo.Type = value; break;
                        case "REFUNDWAIT": _UMPaySettingInfo.PrivateKeyPath = value; break;
                        case "PRIVATEKEY": _UMPaySettingInfo.PublicKeyPath = value; break;
                        case "PAYURL": _UMPaySettingInfo.SubmitOrderPayCode = value; break;
                        case "NOTPAYWAIT": _UMPaySettingInfo.QueryOrderCode = value; break;
                        case "REFUNDURL": _UMPaySettingInfo.RefundOrderCode = value; break;
                        case "NOTPAYURL": _UMPaySettingInfo.ReverseOrderCode = value; break;
                        case "PIDKEY": _UMPaySettingInfo.Channel = value; break;
                        case "PRODUCTID": _UMPaySettingInfo.MainUrl = value; break;
                        case "URLADDRESS": _UMPaySettingInfo.GetDetailUrl = value; break;
                        case "TIMEOUT": _UMPaySettingInfo.WaitTime = int.Parse(value); break;
                        case "CHARSET": _UMPaySettingInfo.Encoding = Encoding.GetEncoding(value); break;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("UMPay", "联动优势参数读取异常:" + ex.ToString());
            }
        }
    }
}
