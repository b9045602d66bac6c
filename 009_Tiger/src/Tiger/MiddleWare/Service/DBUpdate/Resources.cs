namespace Tiger.MiddleWare.Service.Properties
{
    /// <summary>
    /// 存储过程创建脚本的资源(Resources.resx)。资源文件不在源码中，各项取值为 null：
    /// 没有脚本的过程在升级时不被创建。
    /// </summary>
    internal static class Resources
    {
        internal static string T_A_GET_SHOUYIDLY_bybilltype_NEW { get { return null; } }
        internal static string T_A_GET_QICHEYD { get { return null; } }
        internal static string T_A_GET_QICHEYD_V2 { get { return null; } }
        internal static string T_A_GET_SHOUYIDLY_bybilltype_LS_NEW { get { return null; } }
        internal static string T_M_GET_WORKTYPEINFO { get { return null; } }
        internal static string SMS_PKG_V1 { get { return null; } }
        internal static string T_A_GET_SHOUYIDLY_bybilltype { get { return null; } }
        internal static string T_A_GET_SHOUYIDLY_COUNT { get { return null; } }
        internal static string T_M_GET_SYXMJB { get { return null; } }
        internal static string T_M_GET_SYXMJB_V2 { get { return null; } }
        internal static string T_A_GET_QICHEYD_new { get { return null; } }
        internal static string T_A_GET_QICHEYD_new_V2 { get { return null; } }
        internal static string T_M_UPDATE_GENERTEPRICES_BYDEFPRICE { get { return null; } }
        internal static string T_M_UPDATE_GENERTEPRICES_BYDEFPRICE_V2 { get { return null; } }
        internal static string T_M_GET_LICENEXS_7DaysNotUsed { get { return null; } }
        internal static string T_A_GET_GHLSUB_BYBIZHONG_LS { get { return null; } }
        internal static string T_A_GET_GHLSUB_BYBIZHONG_LS_V2 { get { return null; } }
        internal static string T_A_GET_RESERVATION_count { get { return null; } }
        internal static string T_A_GET_RESERVATION_find { get { return null; } }
        internal static string T_M_GET_6SYJIU { get { return null; } }
        internal static string T_A_GET_DIANMINGLB { get { return null; } }
        internal static string T_M_GET_VCDSTATUS { get { return null; } }
        internal static string T_M_GET_VCDSTATUS_LS { get { return null; } }
        internal static string T_B_CREATE_OWEPAYBC { get { return null; } }
        internal static string T_B_CANCEL_TRANSPAYBC { get { return null; } }
        internal static string T_P_GET_SHOUYIYJYC { get { return null; } }
        internal static string T_M_GET_DLGC { get { return null; } }
        internal static string T_M_GET_SYRYBK { get { return null; } }
        internal static string T_M_GET_CHECHANGXXJBINFO { get { return null; } }
        internal static string T_M_GET_DIANMINGXQ_BYBILLID { get { return null; } }
        internal static string T_B_CREATE_TRANSPAYBC { get { return null; } }
        internal static string T_A_GET_QICHEYD_newbyserialno { get { return null; } }
        internal static string T_A_GET_SHOUYIDLY_BYBILLNO_LS { get { return null; } }
        internal static string T_M_GET_CHECHANGXXJBINFO_LS { get { return null; } }
        internal static string T_M_GET_SYGZTJB_LS { get { return null; } }
        internal static string T_P_GET_SHOUYIYJYC_LS { get { return null; } }
        internal static string T_M_GET_DLGC_LS { get { return null; } }
        internal static string T_M_GET_DIANMINGXQ { get { return null; } }
        internal static string T_A_GET_SHOUYIDLY { get { return null; } }
        internal static string T_M_GET_SYGZTJB { get { return null; } }
        internal static string T_A_GET_DIANMINGLB_new { get { return null; } }
        internal static string T_A_GET_DIANMINGLB_new_byserial { get { return null; } }
        internal static string T_M_GET_SYRYBK_LS { get { return null; } }
    }
}
