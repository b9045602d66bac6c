using System;
using System.Collections.Generic;
using Tiger.Global;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.Utility.Product;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 服务端的自动业务：全局对象建好后加载服务业务，主机打开后在各自线程里执行的后台任务。
    /// 每个任务自己记录错误，不抛出。
    /// </summary>
    public class AutoBusinessHelper
    {
        /// <summary>
        /// 加载服务业务：数据库可用才算就绪，否则控制器等待数据库后再部署主机。
        /// </summary>
        public bool LoadServiceBusiness(ref Message msg)
        {
            try
            {
                if (!GlobalHelper._Global.TestConnection())
                {
                    msg.Append("数据库连接失败，等待数据库就绪");
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                msg.Append(GlobalHelper._Global.WriterErrorLogToDataBase("Tiger.MiddleWare.Service.AutoBusinessHelper.LoadServiceBusiness_010", ex.ToString()));
                return false;
            }
        }

        /// <summary>
        /// 同步工作网址：主网址连不上时轮换到备用网址。
        /// </summary>
        public void SyncTigerDomain()
        {
            try
            {
                GlobalHelper._Global.TigerDataHelper.DoMainTest("SyncTigerDomain");
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("Tiger.MiddleWare.Service.AutoBusinessHelper.SyncTigerDomain_010", ex.ToString());
            }
        }

        /// <summary>
        /// 以本产品序列号和本机标识登录云狗。
        /// </summary>
        public void LoginYunDog()
        {
            try
            {
                string serialNo = ProductUtility.GetProductSerialNo(GlobalHelper._Global.GetDBHelper(), GlobalHelper._Global._MiddleWareArgs.Product.ProductType);
                W82RetMsg ret = GlobalHelper._Global.TigerYunDogHelper.Login(serialNo, OtherHelper.GetGuid().Replace(",", "").Replace(" ", ""));
                if (!ret.State)
                {
                    GlobalHelper._Global.WriterErrorLogToDataBase("Tiger.MiddleWare.Service.AutoBusinessHelper.LoginYunDog_010", ret.Msg);
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("Tiger.MiddleWare.Service.AutoBusinessHelper.LoginYunDog_020", ex.ToString());
            }
        }

        /// <summary>
        /// 读取支付宝花呗分期（FQ）设置，读取失败时记录。
        /// </summary>
        public void OpenAlipayFQSeller()
        {
            try
            {
                Dictionary<string, string> paras = new Dictionary<string, string>();
                W82RetMsg ret = GlobalHelper._Global.GetAlipayFQSetting(ref paras);
                if (!ret.State)
                {
                    GlobalHelper._Global.WriterErrorLogToDataBase("Tiger.MiddleWare.Service.AutoBusinessHelper.OpenAlipayFQSeller_010", ret.Msg);
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("Tiger.MiddleWare.Service.AutoBusinessHelper.OpenAlipayFQSeller_020", ex.ToString());
            }
        }

        /// <summary>
        /// 向云端查询本软件的新版本，有新版本时下载其内容。
        /// </summary>
        public void DownLoadUpgrade()
        {
            try
            {
                bool httpsTls = GlobalHelper._Global._MiddleWareArgs.HttpsTls;
                TigerData.Client.Model.ClientDataModels.TigerSoftWareInfo newSoftInfo = GlobalHelper._Global.TigerDataHelper.GetTigerSoftUpgradeInfo(new TigerData.Client.Model.ClientDataModels.TigerSoftWareInfo(), httpsTls);
                if (newSoftInfo != null)
                {
                    GlobalHelper._Global.TigerDataHelper.GetTigerSoftUpgradeContentInfo(newSoftInfo, "Upgrades\\" + MiddleWareController.AppName + ".zip", httpsTls);
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("Tiger.MiddleWare.Service.AutoBusinessHelper.DownLoadUpgrade_010", ex.ToString());
            }
        }
    }
}
