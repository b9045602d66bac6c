/*
 * Holds one response record exchanged with a remote service through DataContractSerializer: a
 * check flag, two text fields and several nested record objects, among them a purchased product, a
 * purchased-product history, edition info and customer info. Each data member is a property over a
 * private field, and its setter raises PropertyChanged only when the stored value differs from the
 * incoming one. Data the serializer reads but does not recognise is kept in ExtensionData and
 * written back when the object is serialized again.
 */
namespace Tiger.App.Service.ocsService
{
    using System.Runtime.Serialization;
    using global::System;
    
    
    /// <summary>
    /// Makes the debugger step over these accessors instead of stopping inside them.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="CustomerRegisterDelayQueryRes", Namespace="http://schemas.datacontract.org/2004/07/Tiger.OCS.Models")]
    [global::System.SerializableAttribute()]
    public class CustomerRegisterDelayQueryRes : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Excluded from [Serializable] runtime serialization; the extension data only travels
        /// through the data contract path.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// OptionalField lets runtime deserialization succeed when a stream lacks this field,
        /// leaving it at its default (false here, null for the reference fields below).
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool CheckField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private Tiger.App.Service.ocsService.product_edtion_info CurrEdtionField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private Tiger.App.Service.ocsService.current_purchased_product_history CustomerRegisterDelayField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DelayCheckUserField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OperatorField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private Tiger.App.Service.ocsService.ba_dls_info ba_dls_infoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private Tiger.App.Service.ocsService.current_purchased_product current_purchased_productField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private Tiger.App.Service.ocsService.customer_info customer_infoField;
        
        /// <summary>
        /// Filled by the serializer through IExtensibleDataObject with elements this type does not
        /// declare, so a read-then-write round trip keeps them; hidden from property grids.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// Without an explicit Name, the wire element name is the property name, so renaming a
        /// property changes the contract.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Check {
            get {
                return this.CheckField;
            }
            set {
                // Value comparison for the bool: setting Check to true when it is already true
                // raises no event.
                if ((this.CheckField.Equals(value) != true)) {
                    this.CheckField = value;
                    this.RaisePropertyChanged("Check");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Tiger.App.Service.ocsService.product_edtion_info CurrEdtion {
            get {
                return this.CurrEdtionField;
            }
            set {
                // Reference comparison only: assigning a different object with identical contents
                // still stores it and raises the event, while assigning the same instance again
                // does nothing.
                if ((object.ReferenceEquals(this.CurrEdtionField, value) != true)) {
                    this.CurrEdtionField = value;
                    this.RaisePropertyChanged("CurrEdtion");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Tiger.App.Service.ocsService.current_purchased_product_history CustomerRegisterDelay {
            get {
                return this.CustomerRegisterDelayField;
            }
            set {
                if ((object.ReferenceEquals(this.CustomerRegisterDelayField, value) != true)) {
                    this.CustomerRegisterDelayField = value;
                    this.RaisePropertyChanged("CustomerRegisterDelay");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DelayCheckUser {
            get {
                return this.DelayCheckUserField;
            }
            set {
                // For strings this is also reference comparison, so a separately built string
                // equal to the current text, such as "abc" produced by concatenation, still counts
                // as a change and raises the event.
                if ((object.ReferenceEquals(this.DelayCheckUserField, value) != true)) {
                    this.DelayCheckUserField = value;
                    this.RaisePropertyChanged("DelayCheckUser");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Operator {
            get {
                return this.OperatorField;
            }
            set {
                if ((object.ReferenceEquals(this.OperatorField, value) != true)) {
                    this.OperatorField = value;
                    this.RaisePropertyChanged("Operator");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Tiger.App.Service.ocsService.ba_dls_info ba_dls_info {
            get {
                return this.ba_dls_infoField;
            }
            set {
                if ((object.ReferenceEquals(this.ba_dls_infoField, value) != true)) {
                    this.ba_dls_infoField = value;
                    this.RaisePropertyChanged("ba_dls_info");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Tiger.App.Service.ocsService.current_purchased_product current_purchased_product {
            get {
                return this.current_purchased_productField;
            }
            set {
                if ((object.ReferenceEquals(this.current_purchased_productField, value) != true)) {
                    this.current_purchased_productField = value;
                    // The event argument is the literal property name, which must stay in step
                    // with the property if it is ever renamed.
                    this.RaisePropertyChanged("current_purchased_product");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Tiger.App.Service.ocsService.customer_info customer_info {
            get {
                return this.customer_infoField;
            }
            set {
                if ((object.ReferenceEquals(this.customer_infoField, value) != true)) {
                    this.customer_infoField = value;
                    this.RaisePropertyChanged("customer_info");
                }
            }
        }
        
        /// <summary>
        /// Raised after the field has been updated, so handlers that read the property see the new
        /// value.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
