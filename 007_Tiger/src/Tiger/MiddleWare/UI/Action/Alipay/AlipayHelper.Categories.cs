using Aop.Api;
using Tiger.MiddleWare.Models.OpenToolInfo;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    internal partial class AlipayHelper
    {
        /// <summary>
        /// 读入支付宝设置与缓存，建立开放平台客户端
        /// </summary>
        private AlipayHelper()
        {
            AlipaySettingInfo info;
            string message = "";
            Alipay2Helper._AlipayHelper.GetDatabaseAlipayInfo(out info, ref message);
            _AlipayInfo = info;
            AlipayClient = new DefaultAopClient(Config.URL, Config.APPID, Config.RSA_RRIVATE_KEY, Config.FORMAT, "1.0", "RSA2", Config.ALIPAY_PUBLIC_KEY, Config.CHARSET);
            GetAlipayCacheData();
        }

        /// <summary>
        /// 门店入驻用到的全局对象：日志与本店参数
        /// </summary>
        static AlipayGlobal _Global
        {
            get { return new AlipayGlobal(); }
        }

        internal sealed class AlipayGlobal
        {
            public AlipayArgs _MiddleWareArgs
            {
                get { return new AlipayArgs(); }
            }

            public string WriteMessage(string title, string msg)
            {
                return GlobalHelper._Global.WriteMessage(title, msg);
            }
        }

        internal sealed class AlipayArgs
        {
            /// <summary>
            /// 本店号（分店授权表中的总店）
            /// </summary>
            public string BranchNo
            {
                get
                {
                    object no = GlobalHelper._Global.GetDBHelper().ExecuteScalar("SELECT BranchNO FROM BranchAuthorizationInfo WHERE BranchID=1", new System.Data.IDbDataParameter[0]);
                    return no == null ? "" : no.ToString();
                }
            }
        }

        internal static AlipayHelper Instance()
        {
            return _AlipayHelper;
        }

        /// <summary>
        /// 门店类目（按级别、上级类目）
        /// </summary>
        internal object query_child_types(int level, string parent)
        {
            return GetBranchItemType(level, parent);
        }

        internal object GetCategories(int level, string parent)
        {
            return GetBranchItemType(level, parent);
        }

        internal AlipayBranchItemTypeInfo GetCategoryItem(string itemTypeID)
        {
            return GetBranchItemType(itemTypeID);
        }

        /// <summary>
        /// 保存门店缓存
        /// </summary>
        internal void SaveAlipayBranchs()
        {
            SetAlipayCacheData();
        }

        /// <summary>
        /// 保存支付宝设置（与 Alipay2Helper 同一张设置表）
        /// </summary>
        public bool SaveAlipaySetting(ref string message)
        {
            return Alipay2Helper._AlipayHelper.SaveAlipaySetting(_AlipayInfo, ref message);
        }
    }
}
