namespace Tiger.App.Service.Utility
{
    /// <summary>
    /// 返回码与提示
    /// </summary>
    public static class Constance
    {
        public const string RESULT_SUCCEED = "Succeed";
        public const string RESULT_USERROR = "UserError";
        public const string RESULT_SELLERROR = "SellError";
        public const string RESULT_NOORING = "NoOring";
        public const string DEFAULT_VALUE = "Default";

        public const string STAND_USER_CAN_NOT_BE_EMPTY = "用户名或密码不能为空";
        public const string UNVAILD_DEVICE = "无效的设备";
        public const string RIGHT_NO_USER = "用户名或密码错误";
        public const string RIGHT_NO = "用户{0}无门店{1}的权限";
        public const string RIGHT_NO_AUTH = "用户{0}没有任何功能权限";
        public const string ERR_ENABLE_NO = "未开通授权";
        public const string VERSION_NOT_VALID = "授权已过期";

        public const string SYSTEM_ITEM_REPEAT = "item_repeat";
        public const string TIGERPOS_LOADING_ASS_2UNIT = "tigerpos_loading_ass_2unit";
    }

    public static class ConstVariable
    {
        public const string WRONG_MSG = "参数错误";
    }

    public static class ConstDefine
    {
        public const string READ_DB_KEY = "read_db";
    }

    /// <summary>
    /// 读库提示（数据不在源码中，返回null）
    /// </summary>
    public static class rb
    {
        public static string getDb(string key)
        {
            return null;
        }
    }

    /// <summary>
    /// 会话校验结果
    /// </summary>
    public enum VerifyType
    {
        Success,
        LoseeFficacy,
        Failed
    }

    /// <summary>
    /// 数据库检查项
    /// </summary>
    public enum CheckDBType
    {
        checkDBInit,
        uf_auto_gen_item_no,
        app_menu,
        Pr_Serv_po_plan_create,
        Pr_Serv_po_plan_collect,
        pr_app_mrp_import_data,
        pr_app_get_sheet_list,
        pr_app_get_sheet_info,
        pr_app_sheet_approve,
        pr_app_sheet_delete,
        uf_realtime_stock,
        uf_get_paydate,
        Pr_Serv_ta_allot_end
    }

    /// <summary>
    /// 字符串扩展
    /// </summary>
    public static class StringExtension
    {
        public static string str(this string value)
        {
            return value;
        }
    }
}

namespace Tiger.App.Service.Utility
{
    /// <summary>
    /// 列名
    /// </summary>
    public static class NamesCollection
    {
        public const string human_object_privilege_cls_no = "human_object_privilege_cls_no";
    }

    /// <summary>
    /// 对象转json
    /// </summary>
    public static class JsonExtension
    {
        public static string JsonString(this object obj)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(obj);
        }
    }
}
