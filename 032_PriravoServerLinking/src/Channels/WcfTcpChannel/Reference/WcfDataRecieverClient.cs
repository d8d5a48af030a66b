namespace Priravo.Server.Linking.Channels.WcfTcpChannel.Reference {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class WcfDataRecieverClient : System.ServiceModel.DuplexClientBase<IWcfDataReciever>, IWcfDataReciever {

        private System.ServiceModel.ClientBase<IWcfDataReciever>.BeginOperationDelegate onBeginRecieveDataDelegate;

        private System.ServiceModel.ClientBase<IWcfDataReciever>.EndOperationDelegate onEndRecieveDataDelegate;

        private System.Threading.SendOrPostCallback onRecieveDataCompletedDelegate;

        private System.ServiceModel.ClientBase<IWcfDataReciever>.BeginOperationDelegate onBeginDataPostedDelegate;

        private System.ServiceModel.ClientBase<IWcfDataReciever>.EndOperationDelegate onEndDataPostedDelegate;

        private System.Threading.SendOrPostCallback onDataPostedCompletedDelegate;

        private System.ServiceModel.ClientBase<IWcfDataReciever>.BeginOperationDelegate onBeginPingDelegate;

        private System.ServiceModel.ClientBase<IWcfDataReciever>.EndOperationDelegate onEndPingDelegate;

        private System.Threading.SendOrPostCallback onPingCompletedDelegate;

        public WcfDataRecieverClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance) {
        }

        public WcfDataRecieverClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName) {
        }

        public WcfDataRecieverClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }

        public WcfDataRecieverClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }

        public WcfDataRecieverClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
        }

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RecieveDataCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DataPostedCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> PingCompleted;

        public void RecieveData(Priravo.Server.Linking.Model.TorsalinRawMessage message) {
            base.Channel.RecieveData(message);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRecieveData(Priravo.Server.Linking.Model.TorsalinRawMessage message, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRecieveData(message, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndRecieveData(System.IAsyncResult result) {
            base.Channel.EndRecieveData(result);
        }

        private System.IAsyncResult OnBeginRecieveData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Priravo.Server.Linking.Model.TorsalinRawMessage message = ((Priravo.Server.Linking.Model.TorsalinRawMessage)(inValues[0]));
            return this.BeginRecieveData(message, callback, asyncState);
        }
        
        private object[] OnEndRecieveData(System.IAsyncResult result) {
            this.EndRecieveData(result);
            return null;
        }
        
        private void OnRecieveDataCompleted(object state) {
            if ((this.RecieveDataCompleted != null)) {
                System.ServiceModel.ClientBase<IWcfDataReciever>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IWcfDataReciever>.InvokeAsyncCompletedEventArgs)(state));
                this.RecieveDataCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RecieveDataAsync(Priravo.Server.Linking.Model.TorsalinRawMessage message) {
            this.RecieveDataAsync(message, null);
        }
        
        public void RecieveDataAsync(Priravo.Server.Linking.Model.TorsalinRawMessage message, object userState) {
            if ((this.onBeginRecieveDataDelegate == null)) {
                this.onBeginRecieveDataDelegate = new System.ServiceModel.ClientBase<IWcfDataReciever>.BeginOperationDelegate(this.OnBeginRecieveData);
            }
            if ((this.onEndRecieveDataDelegate == null)) {
                this.onEndRecieveDataDelegate = new System.ServiceModel.ClientBase<IWcfDataReciever>.EndOperationDelegate(this.OnEndRecieveData);
            }
            if ((this.onRecieveDataCompletedDelegate == null)) {
                this.onRecieveDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRecieveDataCompleted);
            }
            base.InvokeAsync(this.onBeginRecieveDataDelegate, new object[] {
                        message}, this.onEndRecieveDataDelegate, this.onRecieveDataCompletedDelegate, userState);
        }
        
        public void DataPosted(Priravo.Server.Linking.Model.TorsalinRawMessage message) {
            base.Channel.DataPosted(message);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDataPosted(Priravo.Server.Linking.Model.TorsalinRawMessage message, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDataPosted(message, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndDataPosted(System.IAsyncResult result) {
            base.Channel.EndDataPosted(result);
        }
        
        private System.IAsyncResult OnBeginDataPosted(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Priravo.Server.Linking.Model.TorsalinRawMessage message = ((Priravo.Server.Linking.Model.TorsalinRawMessage)(inValues[0]));
            return this.BeginDataPosted(message, callback, asyncState);
        }
        
        private object[] OnEndDataPosted(System.IAsyncResult result) {
            this.EndDataPosted(result);
            return null;
        }
        
        private void OnDataPostedCompleted(object state) {
            if ((this.DataPostedCompleted != null)) {
                System.ServiceModel.ClientBase<IWcfDataReciever>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IWcfDataReciever>.InvokeAsyncCompletedEventArgs)(state));
                this.DataPostedCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DataPostedAsync(Priravo.Server.Linking.Model.TorsalinRawMessage message) {
            this.DataPostedAsync(message, null);
        }
        
        public void DataPostedAsync(Priravo.Server.Linking.Model.TorsalinRawMessage message, object userState) {
            if ((this.onBeginDataPostedDelegate == null)) {
                this.onBeginDataPostedDelegate = new System.ServiceModel.ClientBase<IWcfDataReciever>.BeginOperationDelegate(this.OnBeginDataPosted);
            }
            if ((this.onEndDataPostedDelegate == null)) {
                this.onEndDataPostedDelegate = new System.ServiceModel.ClientBase<IWcfDataReciever>.EndOperationDelegate(this.OnEndDataPosted);
            }
            if ((this.onDataPostedCompletedDelegate == null)) {
                this.onDataPostedCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDataPostedCompleted);
            }
            base.InvokeAsync(this.onBeginDataPostedDelegate, new object[] {
                        message}, this.onEndDataPostedDelegate, this.onDataPostedCompletedDelegate, userState);
        }
        
        public void Ping(int Source, int Dest) {
            base.Channel.Ping(Source, Dest);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPing(int Source, int Dest, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPing(Source, Dest, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndPing(System.IAsyncResult result) {
            base.Channel.EndPing(result);
        }
        
        private System.IAsyncResult OnBeginPing(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int Source = ((int)(inValues[0]));
            int Dest = ((int)(inValues[1]));
            return this.BeginPing(Source, Dest, callback, asyncState);
        }
        
        private object[] OnEndPing(System.IAsyncResult result) {
            this.EndPing(result);
            return null;
        }
        
        private void OnPingCompleted(object state) {
            if ((this.PingCompleted != null)) {
                System.ServiceModel.ClientBase<IWcfDataReciever>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IWcfDataReciever>.InvokeAsyncCompletedEventArgs)(state));
                this.PingCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PingAsync(int Source, int Dest) {
            this.PingAsync(Source, Dest, null);
        }
        
        public void PingAsync(int Source, int Dest, object userState) {
            if ((this.onBeginPingDelegate == null)) {
                this.onBeginPingDelegate = new System.ServiceModel.ClientBase<IWcfDataReciever>.BeginOperationDelegate(this.OnBeginPing);
            }
            if ((this.onEndPingDelegate == null)) {
                this.onEndPingDelegate = new System.ServiceModel.ClientBase<IWcfDataReciever>.EndOperationDelegate(this.OnEndPing);
            }
            if ((this.onPingCompletedDelegate == null)) {
                this.onPingCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPingCompleted);
            }
            base.InvokeAsync(this.onBeginPingDelegate, new object[] {
                        Source,
                        Dest}, this.onEndPingDelegate, this.onPingCompletedDelegate, userState);
        }
    }
}
