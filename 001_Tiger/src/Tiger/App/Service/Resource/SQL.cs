namespace Tiger.App.Service.Resource
{
    /// <summary>
    /// SQL资源（.resx数据不在源码中）：每项返回null
    /// </summary>
    public static class SQL
    {
        public static string Exception { get { return null; } }

        public static string NotValid { get { return null; } }

        public static string NotValidJson { get { return null; } }

        public static string SaveFail { get { return null; } }

        public static string SaveFailEnd { get { return null; } }

        public static string WarnOnSave { get { return null; } }

        public static string custom_exception { get { return null; } }

        public static string delete_approve { get { return null; } }

        public static string delete_detail { get { return null; } }

        public static string real_qty_exception { get { return null; } }

        public static string req_wh_apply_delete { get { return null; } }

        public static string req_wh_in_approve { get { return null; } }

        public static string req_wh_in_bulk_storage { get { return null; } }

        public static string req_wh_in_delete { get { return null; } }

        public static string update_approve { get { return null; } }
    }
}
