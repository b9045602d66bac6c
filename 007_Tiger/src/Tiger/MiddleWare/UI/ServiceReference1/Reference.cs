namespace Tiger.MiddleWare.UI.ServiceReference1 {
    // 服务端支付结果的数据契约在客户端的副本（服务引用生成的类型），只含界面读取的成员

    [System.Runtime.Serialization.DataContractAttribute(Name="W82OrderResult", Namespace="http://schemas.datacontract.org/2004/07/Tiger.Alipay.Trade")]
    public partial class W82OrderResult {

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int State { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TradeNO { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="W82QueryResult", Namespace="http://schemas.datacontract.org/2004/07/Tiger.Alipay.Trade")]
    public partial class W82QueryResult {

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int State { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TradeNO { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="W82RefundResult", Namespace="http://schemas.datacontract.org/2004/07/Tiger.Alipay.Trade")]
    public partial class W82RefundResult {

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int State { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="W82CancelResult", Namespace="http://schemas.datacontract.org/2004/07/Tiger.Alipay.Trade")]
    public partial class W82CancelResult {

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int State { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="W82PartialOrderResult", Namespace="http://schemas.datacontract.org/2004/07/Tiger.Alipay.Trade")]
    public partial class W82PartialOrderResult {

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int State { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="W82Cardinfo", Namespace="http://schemas.datacontract.org/2004/07/Tiger.Alipay.Trade")]
    public partial class W82Cardinfo {
    }
}
