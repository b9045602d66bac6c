namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 订单 RSA 签名的处理方式（MiddleWareBase 只读取 Action；树中无处设置，为 0）
    /// </summary>
    public static class OrderRsaHandler
    {
        public static int Action;
    }
}
