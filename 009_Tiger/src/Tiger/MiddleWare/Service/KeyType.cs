namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// App 请求的参数名
    /// </summary>
    public static class KeyType
    {
        public const string method = "method";
        public const string getRefreshPayQr = "getRefreshPayQr";
        public const string getPayQr = "getPayQr";
        public const string customerID = "customerID";
    }
}
