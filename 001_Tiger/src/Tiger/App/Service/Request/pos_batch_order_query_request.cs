namespace Tiger.App.Service.Request
{
    /// <summary>
    /// 批发订单查询（主表与明细）：同批发销售单查询，表为 pos_batch_order_m/d
    /// </summary>
    public class pos_batch_order_query_request : pos_batch_sale_query_request
    {
        protected override string Table
        {
            get { return "pos_batch_order"; }
        }

        public override string RequestName()
        {
            return "pos_batch_order_query_request";
        }
    }
}
