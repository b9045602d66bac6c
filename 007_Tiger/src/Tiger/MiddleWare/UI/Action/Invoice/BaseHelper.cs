using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.UI.Action.Wechat;

namespace Tiger.MiddleWare.UI.Action.Invoice
{
    /// <summary>
    /// 电子发票设置：商户与证书列表、商品税码，以 JSON 存于中间件系统选项（服务端 InvoiceController 读 invoice_config_datas）
    /// </summary>
    public class BaseHelper
    {
        public static readonly BaseHelper _BaseHelper = new BaseHelper();

        public const string ConfigOption = "invoice_config_datas";

        const string TaxOption = "invoice_tax_datas";

        public bool GetBranchList(ref List<ListSource> list, ref string message)
        {
            return WechatHelper._WechatHelper.GetBranchList(ref list, ref message);
        }

        public bool GetDatabaseSettingInfo(ref string database, ref string message)
        {
            try
            {
                database = GlobalHelper._Global.GetMiddleSysOptionValue(ConfigOption, "");
                return true;
            }
            catch (Exception ex)
            {
                message = "获取发票设置出错：" + ex.Message;
                return false;
            }
        }

        public bool SaveSetting(string json, ref string message)
        {
            try
            {
                bool ok = GlobalHelper._Global.SetMiddleSysOptionValue("Invoice", ConfigOption, ConfigOption, json);
                message = ok ? "保存发票设置成功" : "保存发票设置失败";
                return ok;
            }
            catch (Exception ex)
            {
                message = GlobalHelper._Global.WriterErrorLogToDataBase("保存发票设置出错", ex.ToString());
                return false;
            }
        }

        public bool Close(ref string message)
        {
            return SaveSetting("", ref message);
        }

        public List<Dictionary<int, string>> GetTaxData()
        {
            return JsonConvert.DeserializeObject<List<Dictionary<int, string>>>(GlobalHelper._Global.GetMiddleSysOptionValue(TaxOption, "")) ?? new List<Dictionary<int, string>>();
        }

        public void SaveTaxData(List<Dictionary<int, string>> taxData)
        {
            GlobalHelper._Global.SetMiddleSysOptionValue("Invoice", TaxOption, TaxOption, JsonConvert.SerializeObject(taxData));
        }
    }
}
