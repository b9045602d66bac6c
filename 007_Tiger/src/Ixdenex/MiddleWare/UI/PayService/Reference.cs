#pragma warning disable 1591

namespace Tiger.MiddleWare.UI.PayService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "TigerPayResult", Namespace = "http://schemas.datacontract.org/2004/07/TigerPayService.Console.model")]
    [System.SerializableAttribute()]
    public class TigerPayResult : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] ResultQrCodeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string buyerField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string codeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string extend_paramsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string messageField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string resultField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int stateField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string trade_noField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] ResultQrCode {
            get {
                return this.ResultQrCodeField;
            }
            set {
                if ((this.ResultQrCodeField != value)) {
                    this.ResultQrCodeField = value;
                    this.RaisePropertyChanged("ResultQrCode");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string buyer {
            get {
                return this.buyerField;
            }
            set {
                if ((object.ReferenceEquals(this.buyerField, value) != true)) {
                    this.buyerField = value;
                    this.RaisePropertyChanged("buyer");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string code {
            get {
                return this.codeField;
            }
            set {
                if ((object.ReferenceEquals(this.codeField, value) != true)) {
                    this.codeField = value;
                    this.RaisePropertyChanged("code");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string extend_params {
            get {
                return this.extend_paramsField;
            }
            set {
                if ((object.ReferenceEquals(this.extend_paramsField, value) != true)) {
                    this.extend_paramsField = value;
                    this.RaisePropertyChanged("extend_params");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string message {
            get {
                return this.messageField;
            }
            set {
                if ((object.ReferenceEquals(this.messageField, value) != true)) {
                    this.messageField = value;
                    this.RaisePropertyChanged("message");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string result {
            get {
                return this.resultField;
            }
            set {
                if ((object.ReferenceEquals(this.resultField, value) != true)) {
                    this.resultField = value;
                    this.RaisePropertyChanged("result");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int state {
            get {
                return this.stateField;
            }
            set {
                if ((this.stateField.Equals(value) != true)) {
                    this.stateField = value;
                    this.RaisePropertyChanged("state");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string trade_no {
            get {
                return this.trade_noField;
            }
            set {
                if ((object.ReferenceEquals(this.trade_noField, value) != true)) {
                    this.trade_noField = value;
                    this.RaisePropertyChanged("trade_no");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

namespace Tiger.MiddleWare.UI.PayService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class PayServiceClient : System.ServiceModel.ClientBase<Tiger.MiddleWare.UI.PayService.PayService>, Tiger.MiddleWare.UI.PayService.PayService {

    	public PayServiceClient() {
    	}

    	public PayServiceClient(string endpointConfigurationName) 
    			: base(endpointConfigurationName) {
    	}

    	public PayServiceClient(string endpointConfigurationName, string remoteAddress) 
    			: base(endpointConfigurationName, remoteAddress) {
    	}

    	public PayServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) 
    			: base(endpointConfigurationName, remoteAddress) {
    	}

    	public PayServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
    			base(binding, remoteAddress) {
    	}

        public string Test(string c) {
            return base.Channel.Test(c);
        }

        public Tiger.MiddleWare.UI.PayService.TigerPayResult Pay(string type, string branch_no, string terminal_id, string cashier_no, string subject, string item_str, string sheet_no, decimal amount, string user_barcode, string open_id, int fq_pay, string pay_time, string paramater) {
            return base.Channel.Pay(type, branch_no, terminal_id, cashier_no, subject, item_str, sheet_no, amount, user_barcode, open_id, fq_pay, pay_time, paramater);
        }
        
        public Tiger.MiddleWare.UI.PayService.TigerPayResult NativePay(string type, string branch_no, string terminal_id, string cashier_no, string subject, string item_str, string sheet_no, decimal amount, string open_id, int fq_pay, string pay_time, string paramater) {
            return base.Channel.NativePay(type, branch_no, terminal_id, cashier_no, subject, item_str, sheet_no, amount, open_id, fq_pay, pay_time, paramater);
        }
        
        public Tiger.MiddleWare.UI.PayService.TigerPayResult Query(string type, string branch_no, string terminal_id, string cashier_no, string sheet_no, string trade_no, string user_barcode, string pay_time, string paramater) {
            return base.Channel.Query(type, branch_no, terminal_id, cashier_no, sheet_no, trade_no, user_barcode, pay_time, paramater);
        }
        
        public Tiger.MiddleWare.UI.PayService.TigerPayResult Refund(string type, string branch_no, string terminal_id, string cashier_no, string sheet_no, string trade_no, string refund_sheet_no, decimal amount, decimal refund_amount, string pay_time, string paramater) {
            return base.Channel.Refund(type, branch_no, terminal_id, cashier_no, sheet_no, trade_no, refund_sheet_no, amount, refund_amount, pay_time, paramater);
        }
        
        public Tiger.MiddleWare.UI.PayService.TigerPayResult RefundQuery(string type, string branch_no, string terminal_id, string cashier_no, string sheet_no, string trade_no, string refund_sheet_no, string refund_trade_no, string pay_time, string paramater) {
            return base.Channel.RefundQuery(type, branch_no, terminal_id, cashier_no, sheet_no, trade_no, refund_sheet_no, refund_trade_no, pay_time, paramater);
        }
    }
}
#pragma warning restore 1591
