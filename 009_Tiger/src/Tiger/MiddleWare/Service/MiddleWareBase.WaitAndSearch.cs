using System;
using System.Threading;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Service.BLL;

namespace Tiger.MiddleWare.Service
{
    public abstract partial class MiddleWareBase : IMiddleWare
    {
        /// <summary>
        /// 自有支付支付宝刷卡支付结果查询
        /// </summary>
        private void WaitAndSearch(string branchNo, string posID, NoCashierStorePayFlowInfo payInfo)
        {
            // Polling runs on its own thread, so the caller returns at once and never sees the
            // outcome.
            new Thread(() =>
            {
                bool keepPolling = true;
                // At most six queries, each after a five-second wait, as the trade query loop of
                // the Alipay pay helper does; an outcome still open after that is left unresolved.
                const int Max_Query_Number = 6;
                int queries = 0;
                while (keepPolling && queries++ < Max_Query_Number)
                {
                    Thread.Sleep(5000);
                    // The ?? applies to the whole concatenation, which is never null.
                    var qr = Wechat1QueryOrder(branchNo + "_" + posID ?? "", payInfo.FlowNo);

                    // This description is treated as not final, so the query repeats whatever
                    // State holds.
                    if (qr.Desc.Contains("交易支付失败,未知错误"))
                    {
                        keepPolling = true;
                        continue;
                    }

                    switch (qr.State)
                    {
                        // Only states 1 and 5 record the sale, and then the loop ends.
                        case 1:
                        case 5:
                            keepPolling = false;
                            NoCashierStoreHelper.WritePaySaleFlow(payInfo);
                            break;
                        case -1:
                        case 0:
                        case 3:
                        case 99:
                            keepPolling = false;
                            break;
                        case 2:
                        case 4:
                            keepPolling = true;
                            break;
                        // Unlisted states leave keepPolling true, so polling continues.
                        default:
                            break;
                    }
                }
            }).Start();

        }
    }
}
