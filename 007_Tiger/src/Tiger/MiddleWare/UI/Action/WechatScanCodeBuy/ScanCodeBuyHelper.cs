using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.MiddleWare.UI.Action.Wechat;

namespace Tiger.MiddleWare.UI.Action.WechatScanCodeBuy
{
    /// <summary>
    /// 扫码购设置：小程序 appid、异业网点链接、各分店的位置与可视范围，存于系统选项
    /// </summary>
    public class ScanCodeBuyHelper
    {
        public static readonly ScanCodeBuyHelper _scbHelper = new ScanCodeBuyHelper();

        public bool GetDatabaseScanCodeBuyInfo(out ScanCodeBuySettingInfo info, ref string message)
        {
            info = new ScanCodeBuySettingInfo { OpenBranchs = new List<ScanCodeBuyBranchInfo>() };
            try
            {
                info.ScbUrl = GlobalHelper._Global.GetSysOptionValue("UseScanCodeBuy", "");
                info.AppID = GlobalHelper._Global.GetSysOptionValue("ScanCodeBuyAppID", "");
                List<ScanCodeBuyBranchInfo> saved = JsonConvert.DeserializeObject<List<ScanCodeBuyBranchInfo>>(GlobalHelper._Global.GetSysOptionValue("ScanCodeBuyBranchs", "")) ?? new List<ScanCodeBuyBranchInfo>();
                List<ListSource> branchs = new List<ListSource>();
                if (!WechatHelper._WechatHelper.GetBranchList(ref branchs, ref message))
                {
                    return false;
                }
                foreach (ListSource branch in branchs)
                {
                    ScanCodeBuyBranchInfo b = saved.FirstOrDefault(s => s.BranchNo == branch.Value) ?? new ScanCodeBuyBranchInfo { BranchNo = branch.Value, PositionLon = "", PositionLat = "", ViewArea = "" };
                    b.BranchName = branch.Name;
                    info.OpenBranchs.Add(b);
                }
                return true;
            }
            catch (Exception ex)
            {
                message = GlobalHelper._Global.WriterErrorLogToDataBase("获取扫码购设置出错", ex.ToString());
                return false;
            }
        }

        public bool SaveScanCodeBuySetting(ScanCodeBuySettingInfo info, ref string message)
        {
            try
            {
                bool ok = GlobalHelper._Global.SetSysOptionValue("UseScanCodeBuy", info.ScbUrl)
                    && GlobalHelper._Global.SetSysOptionValue("ScanCodeBuyAppID", info.AppID)
                    && GlobalHelper._Global.SetSysOptionValue("ScanCodeBuyBranchs", JsonConvert.SerializeObject(info.OpenBranchs));
                message = ok ? "保存扫码购设置成功" : "保存扫码购设置失败";
                return ok;
            }
            catch (Exception ex)
            {
                message = GlobalHelper._Global.WriterErrorLogToDataBase("保存扫码购设置出错", ex.ToString());
                return false;
            }
        }

        public bool CloseScanCodeBuy(ref string message)
        {
            try
            {
                bool ok = GlobalHelper._Global.SetSysOptionValue("UseScanCodeBuy", "");
                message = ok ? "已关闭扫码购" : "关闭扫码购失败";
                return ok;
            }
            catch (Exception ex)
            {
                message = GlobalHelper._Global.WriterErrorLogToDataBase("关闭扫码购出错", ex.ToString());
                return false;
            }
        }
    }
}
