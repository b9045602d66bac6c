namespace Tiger.MiddleWare.UI.PayService {
    /// <summary>
    /// 支付服务（PayService）的服务契约，PayServiceClient 经它调用远端服务
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="PayService.PayService")]
    public interface PayService {

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PayService/Test", ReplyAction="http://tempuri.org/PayService/TestResponse")]
        string Test(string c);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PayService/Pay", ReplyAction="http://tempuri.org/PayService/PayResponse")]
        Tiger.MiddleWare.UI.PayService.TigerPayResult Pay(string type, string branch_no, string terminal_id, string cashier_no, string subject, string item_str, string sheet_no, decimal amount, string user_barcode, string open_id, int fq_pay, string pay_time, string paramater);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PayService/NativePay", ReplyAction="http://tempuri.org/PayService/NativePayResponse")]
        Tiger.MiddleWare.UI.PayService.TigerPayResult NativePay(string type, string branch_no, string terminal_id, string cashier_no, string subject, string item_str, string sheet_no, decimal amount, string open_id, int fq_pay, string pay_time, string paramater);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PayService/Query", ReplyAction="http://tempuri.org/PayService/QueryResponse")]
        Tiger.MiddleWare.UI.PayService.TigerPayResult Query(string type, string branch_no, string terminal_id, string cashier_no, string sheet_no, string trade_no, string user_barcode, string pay_time, string paramater);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PayService/Refund", ReplyAction="http://tempuri.org/PayService/RefundResponse")]
        Tiger.MiddleWare.UI.PayService.TigerPayResult Refund(string type, string branch_no, string terminal_id, string cashier_no, string sheet_no, string trade_no, string refund_sheet_no, decimal amount, decimal refund_amount, string pay_time, string paramater);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PayService/RefundQuery", ReplyAction="http://tempuri.org/PayService/RefundQueryResponse")]
        Tiger.MiddleWare.UI.PayService.TigerPayResult RefundQuery(string type, string branch_no, string terminal_id, string cashier_no, string sheet_no, string trade_no, string refund_sheet_no, string refund_trade_no, string pay_time, string paramater);
    }
}
