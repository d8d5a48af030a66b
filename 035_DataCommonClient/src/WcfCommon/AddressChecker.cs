using System;
using System.Collections.Generic;

namespace Data.Common.Client.WcfCommon
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="AddressChecker", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Net")]
    public class AddressChecker : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedField;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler prevHandler;
                do {
                    prevHandler = handler;
                    System.ComponentModel.PropertyChangedEventHandler newHandler = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(prevHandler, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedField, newHandler, prevHandler);
                }
                    while ((handler != prevHandler));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler prevHandler;
                do {
                    prevHandler = handler;
                    System.ComponentModel.PropertyChangedEventHandler newHandler = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(prevHandler, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedField, newHandler, prevHandler);
                }
                    while ((handler != prevHandler));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedField;
            if ((object.ReferenceEquals(propertyChanged, null) == false)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
