namespace Torsalin.Updater.Loader.UpdateSystem {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="IASUpdateResult", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Server.Updater")]
    public partial class IASUpdateResult : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ErrorMessageField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsErrorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LastLogRecordsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StackTraceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> UpdateFinishedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime UpdateStartedField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ErrorMessage {
            get {
                return this.ErrorMessageField;
            }
            set {
                if ((object.ReferenceEquals(this.ErrorMessageField, value) != true)) {
                    this.ErrorMessageField = value;
                    this.RaisePropertyChanged("ErrorMessage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsError {
            get {
                return this.IsErrorField;
            }
            set {
                if ((this.IsErrorField.Equals(value) != true)) {
                    this.IsErrorField = value;
                    this.RaisePropertyChanged("IsError");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LastLogRecords {
            get {
                return this.LastLogRecordsField;
            }
            set {
                if ((object.ReferenceEquals(this.LastLogRecordsField, value) != true)) {
                    this.LastLogRecordsField = value;
                    this.RaisePropertyChanged("LastLogRecords");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StackTrace {
            get {
                return this.StackTraceField;
            }
            set {
                if ((object.ReferenceEquals(this.StackTraceField, value) != true)) {
                    this.StackTraceField = value;
                    this.RaisePropertyChanged("StackTrace");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> UpdateFinished {
            get {
                return this.UpdateFinishedField;
            }
            set {
                if ((this.UpdateFinishedField.Equals(value) != true)) {
                    this.UpdateFinishedField = value;
                    this.RaisePropertyChanged("UpdateFinished");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime UpdateStarted {
            get {
                return this.UpdateStartedField;
            }
            set {
                if ((this.UpdateStartedField.Equals(value) != true)) {
                    this.UpdateStartedField = value;
                    this.RaisePropertyChanged("UpdateStarted");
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

namespace Torsalin.Updater.Loader.UpdateSystem {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateProgramInfo", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UpdateProgramInfo {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.Collections.Generic.Dictionary<string, byte[]> FilesHash;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public System.Guid Guid;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public bool IsServer;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string ProgramName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string Version;
        
        public UpdateProgramInfo() {
        }
        
        public UpdateProgramInfo(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, string Version) {
            this.FilesHash = FilesHash;
            this.Guid = Guid;
            this.IsServer = IsServer;
            this.ProgramName = ProgramName;
            this.Version = Version;
        }
    }
}

namespace Torsalin.Updater.Loader.UpdateSystem {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdaterCheckAnswer", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UpdaterCheckAnswer {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public bool IsUpdateRestricted;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public int MinimumUserRole;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public long UpdateSize;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public System.Version UpdateVersion;
        
        public UpdaterCheckAnswer() {
        }
        
        public UpdaterCheckAnswer(bool IsUpdateRestricted, int MinimumUserRole, long UpdateSize, System.Version UpdateVersion) {
            this.IsUpdateRestricted = IsUpdateRestricted;
            this.MinimumUserRole = MinimumUserRole;
            this.UpdateSize = UpdateSize;
            this.UpdateVersion = UpdateVersion;
        }
    }
}

namespace Torsalin.Updater.Loader.UpdateSystem {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetUpdatesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetUpdatesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public long Length {
            get {
                this.RaiseExceptionIfNecessary();
                return ((long)(this.results[0]));
            }
        }
        
        public System.Collections.Generic.Dictionary<string, ObjectTypes> NotReplaceFiles {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Collections.Generic.Dictionary<string, ObjectTypes>)(this.results[1]));
            }
        }
        
        public string Version {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[2]));
            }
        }
        
        public System.IO.Stream FileByteStream {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.IO.Stream)(this.results[3]));
            }
        }
        
        public System.Collections.Generic.Dictionary<string, ObjectTypes> Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Collections.Generic.Dictionary<string, ObjectTypes>)(this.results[4]));
            }
        }
    }
}

namespace Torsalin.Updater.Loader.UpdateSystem {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetUpdatesArchiveCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetUpdatesArchiveCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public long Length {
            get {
                this.RaiseExceptionIfNecessary();
                return ((long)(this.results[0]));
            }
        }
        
        public System.Collections.Generic.Dictionary<string, ObjectTypes> NotReplaceFiles {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Collections.Generic.Dictionary<string, ObjectTypes>)(this.results[1]));
            }
        }
        
        public string Version {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[2]));
            }
        }
        
        public System.IO.Stream FileByteStream {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.IO.Stream)(this.results[3]));
            }
        }
        
        public System.Collections.Generic.Dictionary<string, ObjectTypes> Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Collections.Generic.Dictionary<string, ObjectTypes>)(this.results[4]));
            }
        }
    }
}
