/*
 * Exposes a static order-detail lookup for the app that takes the request's query string and
 * answers every call by throwing NotSupportedException.
 */
using System;
using System.Collections.Specialized;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// App 订单业务。订单明细所在的表与查询不在源码中，也无法从调用处推出：
    /// GetOrderDetails 以异常失败，调用处（TigerAppGetOrderDetails）记日志并答复“获取订单明细出错”。
    /// </summary>
    public static class TigerApp
    {
        public static object GetOrderDetails(NameValueCollection queryString)
        {
            throw new NotSupportedException("TigerApp.GetOrderDetails: order detail query not in the source");
        }
    }
}
