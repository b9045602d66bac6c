using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Tiger.MiddleWare.UI.Action.TigerSelfPay
{
    /// <summary>
    /// 自助购（含移动自助购）设置：开关与购物袋存于系统选项，轮播图存于表 TigerSelfBanner
    /// </summary>
    public class TigerSelfPayHelper
    {
        public static readonly TigerSelfPayHelper _scbHelper = new TigerSelfPayHelper();

        /// <summary>
        /// 自助购开关的系统选项
        /// </summary>
        public const string SelfPayOption = "TigerSelfPayOpen";

        /// <summary>
        /// 移动自助购开关的系统选项
        /// </summary>
        public const string MobilePayOption = "TigerMobilePayOpen";

        const string BagsOption = "TigerSelfPayBags";

        public bool IsOpen(string option)
        {
            return GlobalHelper._Global.GetSysOptionValue(option, "0") == "1";
        }

        public bool Close(string option, ref string message)
        {
            return SetOption(option, "0", "已关闭", ref message);
        }

        public bool GetDatabaseTigerSelfPayInfo(ref string errCode, ref string errText)
        {
            try
            {
                errCode = GlobalHelper._Global.GetSysOptionValue(SelfPayOption, "0");
                return true;
            }
            catch (Exception ex)
            {
                errText = "获取自助购设置出错：" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 开启自助购（option 为空时即自助购本身）
        /// </summary>
        public bool SaveTigerSelfPaySetting(string option, ref string errText)
        {
            return SetOption(string.IsNullOrEmpty(option) ? SelfPayOption : option, "1", "保存成功", ref errText);
        }

        public bool GetDatabaseTigerSelfPayBagsInfo(out List<string> bags, out string errText)
        {
            bags = new List<string>();
            errText = "";
            try
            {
                bags = GlobalHelper._Global.GetSysOptionValue(BagsOption, "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                return true;
            }
            catch (Exception ex)
            {
                errText = "获取购物袋设置出错：" + ex.Message;
                return false;
            }
        }

        public bool SaveTigerSelfPayBags(List<string> bags, out string errText)
        {
            errText = "";
            return SetOption(BagsOption, string.Join(",", bags), "保存成功", ref errText);
        }

        public static List<TigerSelfBannerInfo> GetBanners()
        {
            List<TigerSelfBannerInfo> list = new List<TigerSelfBannerInfo>();
            DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet("select flow_id,img_guid,img_val,img_name,screen_type from TigerSelfBanner order by flow_id", null);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                list.Add(new TigerSelfBannerInfo
                {
                    flow_id = Convert.ToInt32(dr["flow_id"]),
                    img_guid = dr["img_guid"].ToString(),
                    img_val = dr["img_val"] as byte[],
                    img_name = dr["img_name"].ToString(),
                    screen_type = dr["screen_type"].ToString()
                });
            }
            return list;
        }

        public static bool SetBanners(List<TigerSelfBannerInfo> banners)
        {
            var db = GlobalHelper._Global.GetDBHelper();
            IDbTransaction trans = db.GetTransaction();
            try
            {
                db.ExecuteNonQuery(trans, "delete from TigerSelfBanner", null);
                int flow = 0;
                foreach (TigerSelfBannerInfo b in banners)
                {
                    db.ExecuteNonQuery(trans, "insert into TigerSelfBanner(flow_id,img_guid,img_val,img_name,screen_type) values(@flow_id,@img_guid,@img_val,@img_name,@screen_type)",
                        new IDbDataParameter[] { db.CreateParameter("@flow_id", ++flow), db.CreateParameter("@img_guid", b.img_guid), db.CreateParameter("@img_val", b.img_val),
                            db.CreateParameter("@img_name", b.img_name ?? ""), db.CreateParameter("@screen_type", b.screen_type ?? "") });
                }
                trans.Commit();
                return true;
            }
            catch (Exception ex)
            {
                trans.Rollback();
                GlobalHelper._Global.WriterErrorLogToDataBase("保存自助购轮播图出错", ex.ToString());
                return false;
            }
        }

        bool SetOption(string option, string value, string ok, ref string message)
        {
            try
            {
                if (!GlobalHelper._Global.SetSysOptionValue(option, value))
                {
                    message = "保存自助购设置失败";
                    return false;
                }
                message = ok;
                return true;
            }
            catch (Exception ex)
            {
                message = GlobalHelper._Global.WriterErrorLogToDataBase("保存自助购设置出错", ex.ToString());
                return false;
            }
        }
    }
}
