namespace Torsalin.Updater.Loader.UpdateSystem {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class UpdaterClient : System.ServiceModel.ClientBase<IUpdater>, IUpdater {
        
        private BeginOperationDelegate onBeginCheckNeedUpdateDelegate;
        
        private EndOperationDelegate onEndCheckNeedUpdateDelegate;
        
        private System.Threading.SendOrPostCallback onCheckNeedUpdateCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetUpdatesDelegate;
        
        private EndOperationDelegate onEndGetUpdatesDelegate;
        
        private System.Threading.SendOrPostCallback onGetUpdatesCompletedDelegate;
        
        private BeginOperationDelegate onBeginCheckNeedUpdateArchiveDelegate;
        
        private EndOperationDelegate onEndCheckNeedUpdateArchiveDelegate;
        
        private System.Threading.SendOrPostCallback onCheckNeedUpdateArchiveCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetUpdatesArchiveDelegate;
        
        private EndOperationDelegate onEndGetUpdatesArchiveDelegate;
        
        private System.Threading.SendOrPostCallback onGetUpdatesArchiveCompletedDelegate;
        
        private BeginOperationDelegate onBeginCheckNeedIASUpdateDelegate;
        
        private EndOperationDelegate onEndCheckNeedIASUpdateDelegate;
        
        private System.Threading.SendOrPostCallback onCheckNeedIASUpdateCompletedDelegate;
        
        private BeginOperationDelegate onBeginUpdateIASDelegate;
        
        private EndOperationDelegate onEndUpdateIASDelegate;
        
        private System.Threading.SendOrPostCallback onUpdateIASCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetIASUpdateResultDelegate;
        
        private EndOperationDelegate onEndGetIASUpdateResultDelegate;
        
        private System.Threading.SendOrPostCallback onGetIASUpdateResultCompletedDelegate;
        
        private BeginOperationDelegate onBeginCleanUpLastIASUpdateResultDelegate;
        
        private EndOperationDelegate onEndCleanUpLastIASUpdateResultDelegate;
        
        private System.Threading.SendOrPostCallback onCleanUpLastIASUpdateResultCompletedDelegate;
        
        public UpdaterClient() {
        }
        
        public UpdaterClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public UpdaterClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public UpdaterClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public UpdaterClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event System.EventHandler<CheckNeedUpdateCompletedEventArgs> CheckNeedUpdateCompleted;
        
        public event System.EventHandler<GetUpdatesCompletedEventArgs> GetUpdatesCompleted;
        
        public event System.EventHandler<CheckNeedUpdateArchiveCompletedEventArgs> CheckNeedUpdateArchiveCompleted;
        
        public event System.EventHandler<GetUpdatesArchiveCompletedEventArgs> GetUpdatesArchiveCompleted;
        
        public event System.EventHandler<CheckNeedIASUpdateCompletedEventArgs> CheckNeedIASUpdateCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateIASCompleted;
        
        public event System.EventHandler<GetIASUpdateResultCompletedEventArgs> GetIASUpdateResultCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CleanUpLastIASUpdateResultCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdaterCheckAnswer IUpdater.CheckNeedUpdate(UpdateProgramInfo request) {
            return base.Channel.CheckNeedUpdate(request);
        }
        
        public bool CheckNeedUpdate(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, string Version, out int MinimumUserRole, out long UpdateSize, out System.Version UpdateVersion) {
            UpdateProgramInfo inValue = new UpdateProgramInfo();
            inValue.FilesHash = FilesHash;
            inValue.Guid = Guid;
            inValue.IsServer = IsServer;
            inValue.ProgramName = ProgramName;
            inValue.Version = Version;
            UpdaterCheckAnswer retVal = ((IUpdater)(this)).CheckNeedUpdate(inValue);
            MinimumUserRole = retVal.MinimumUserRole;
            UpdateSize = retVal.UpdateSize;
            UpdateVersion = retVal.UpdateVersion;
            return retVal.IsUpdateRestricted;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUpdater.BeginCheckNeedUpdate(UpdateProgramInfo request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCheckNeedUpdate(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCheckNeedUpdate(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, string Version, System.AsyncCallback callback, object asyncState) {
            UpdateProgramInfo inValue = new UpdateProgramInfo();
            inValue.FilesHash = FilesHash;
            inValue.Guid = Guid;
            inValue.IsServer = IsServer;
            inValue.ProgramName = ProgramName;
            inValue.Version = Version;
            return ((IUpdater)(this)).BeginCheckNeedUpdate(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdaterCheckAnswer IUpdater.EndCheckNeedUpdate(System.IAsyncResult result) {
            return base.Channel.EndCheckNeedUpdate(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndCheckNeedUpdate(System.IAsyncResult result, out int MinimumUserRole, out long UpdateSize, out System.Version UpdateVersion) {
            UpdaterCheckAnswer retVal = ((IUpdater)(this)).EndCheckNeedUpdate(result);
            MinimumUserRole = retVal.MinimumUserRole;
            UpdateSize = retVal.UpdateSize;
            UpdateVersion = retVal.UpdateVersion;
            return retVal.IsUpdateRestricted;
        }
        
        private System.IAsyncResult OnBeginCheckNeedUpdate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Collections.Generic.Dictionary<string, byte[]> FilesHash = ((System.Collections.Generic.Dictionary<string, byte[]>)(inValues[0]));
            System.Guid Guid = ((System.Guid)(inValues[1]));
            bool IsServer = ((bool)(inValues[2]));
            string ProgramName = ((string)(inValues[3]));
            string Version = ((string)(inValues[4]));
            return this.BeginCheckNeedUpdate(FilesHash, Guid, IsServer, ProgramName, Version, callback, asyncState);
        }
        
        private object[] OnEndCheckNeedUpdate(System.IAsyncResult result) {
            int MinimumUserRole = this.GetDefaultValueForInitialization<int>();
            long UpdateSize = this.GetDefaultValueForInitialization<long>();
            System.Version UpdateVersion = this.GetDefaultValueForInitialization<System.Version>();
            bool retVal = this.EndCheckNeedUpdate(result, out MinimumUserRole, out UpdateSize, out UpdateVersion);
            return new object[] {
                    MinimumUserRole,
                    UpdateSize,
                    UpdateVersion,
                    retVal};
        }
        
        private void OnCheckNeedUpdateCompleted(object state) {
            if ((this.CheckNeedUpdateCompleted != null)) {
                System.ServiceModel.ClientBase<IUpdater>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUpdater>.InvokeAsyncCompletedEventArgs)(state));
                this.CheckNeedUpdateCompleted(this, new CheckNeedUpdateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CheckNeedUpdateAsync(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, string Version) {
            this.CheckNeedUpdateAsync(FilesHash, Guid, IsServer, ProgramName, Version, null);
        }
        
        public void CheckNeedUpdateAsync(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, string Version, object userState) {
            if ((this.onBeginCheckNeedUpdateDelegate == null)) {
                this.onBeginCheckNeedUpdateDelegate = new BeginOperationDelegate(this.OnBeginCheckNeedUpdate);
            }
            if ((this.onEndCheckNeedUpdateDelegate == null)) {
                this.onEndCheckNeedUpdateDelegate = new EndOperationDelegate(this.OnEndCheckNeedUpdate);
            }
            if ((this.onCheckNeedUpdateCompletedDelegate == null)) {
                this.onCheckNeedUpdateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCheckNeedUpdateCompleted);
            }
            base.InvokeAsync(this.onBeginCheckNeedUpdateDelegate, new object[] {
                        FilesHash,
                        Guid,
                        IsServer,
                        ProgramName,
                        Version}, this.onEndCheckNeedUpdateDelegate, this.onCheckNeedUpdateCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdaterAnswer IUpdater.GetUpdates(UpdateProgramInfo request) {
            return base.Channel.GetUpdates(request);
        }
        
        public System.Collections.Generic.Dictionary<string, ObjectTypes> GetUpdates(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, ref string Version, out long Length, out System.Collections.Generic.Dictionary<string, ObjectTypes> NotReplaceFiles, out System.IO.Stream FileByteStream) {
            UpdateProgramInfo inValue = new UpdateProgramInfo();
            inValue.FilesHash = FilesHash;
            inValue.Guid = Guid;
            inValue.IsServer = IsServer;
            inValue.ProgramName = ProgramName;
            inValue.Version = Version;
            UpdaterAnswer retVal = ((IUpdater)(this)).GetUpdates(inValue);
            Length = retVal.Length;
            NotReplaceFiles = retVal.NotReplaceFiles;
            Version = retVal.Version;
            FileByteStream = retVal.FileByteStream;
            return retVal.FilesToDelete;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUpdater.BeginGetUpdates(UpdateProgramInfo request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUpdates(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetUpdates(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, string Version, System.AsyncCallback callback, object asyncState) {
            UpdateProgramInfo inValue = new UpdateProgramInfo();
            inValue.FilesHash = FilesHash;
            inValue.Guid = Guid;
            inValue.IsServer = IsServer;
            inValue.ProgramName = ProgramName;
            inValue.Version = Version;
            return ((IUpdater)(this)).BeginGetUpdates(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdaterAnswer IUpdater.EndGetUpdates(System.IAsyncResult result) {
            return base.Channel.EndGetUpdates(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.Dictionary<string, ObjectTypes> EndGetUpdates(System.IAsyncResult result, out long Length, out System.Collections.Generic.Dictionary<string, ObjectTypes> NotReplaceFiles, out string Version, out System.IO.Stream FileByteStream) {
            UpdaterAnswer retVal = ((IUpdater)(this)).EndGetUpdates(result);
            Length = retVal.Length;
            NotReplaceFiles = retVal.NotReplaceFiles;
            Version = retVal.Version;
            FileByteStream = retVal.FileByteStream;
            return retVal.FilesToDelete;
        }
        
        private System.IAsyncResult OnBeginGetUpdates(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Collections.Generic.Dictionary<string, byte[]> FilesHash = ((System.Collections.Generic.Dictionary<string, byte[]>)(inValues[0]));
            System.Guid Guid = ((System.Guid)(inValues[1]));
            bool IsServer = ((bool)(inValues[2]));
            string ProgramName = ((string)(inValues[3]));
            string Version = ((string)(inValues[4]));
            return this.BeginGetUpdates(FilesHash, Guid, IsServer, ProgramName, Version, callback, asyncState);
        }
        
        private object[] OnEndGetUpdates(System.IAsyncResult result) {
            long Length = this.GetDefaultValueForInitialization<long>();
            System.Collections.Generic.Dictionary<string, ObjectTypes> NotReplaceFiles = this.GetDefaultValueForInitialization<System.Collections.Generic.Dictionary<string, ObjectTypes>>();
            string Version = this.GetDefaultValueForInitialization<string>();
            System.IO.Stream FileByteStream = this.GetDefaultValueForInitialization<System.IO.Stream>();
            System.Collections.Generic.Dictionary<string, ObjectTypes> retVal = this.EndGetUpdates(result, out Length, out NotReplaceFiles, out Version, out FileByteStream);
            return new object[] {
                    Length,
                    NotReplaceFiles,
                    Version,
                    FileByteStream,
                    retVal};
        }
        
        private void OnGetUpdatesCompleted(object state) {
            if ((this.GetUpdatesCompleted != null)) {
                System.ServiceModel.ClientBase<IUpdater>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUpdater>.InvokeAsyncCompletedEventArgs)(state));
                this.GetUpdatesCompleted(this, new GetUpdatesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetUpdatesAsync(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, string Version) {
            this.GetUpdatesAsync(FilesHash, Guid, IsServer, ProgramName, Version, null);
        }
        
        public void GetUpdatesAsync(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, string Version, object userState) {
            if ((this.onBeginGetUpdatesDelegate == null)) {
                this.onBeginGetUpdatesDelegate = new BeginOperationDelegate(this.OnBeginGetUpdates);
            }
            if ((this.onEndGetUpdatesDelegate == null)) {
                this.onEndGetUpdatesDelegate = new EndOperationDelegate(this.OnEndGetUpdates);
            }
            if ((this.onGetUpdatesCompletedDelegate == null)) {
                this.onGetUpdatesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUpdatesCompleted);
            }
            base.InvokeAsync(this.onBeginGetUpdatesDelegate, new object[] {
                        FilesHash,
                        Guid,
                        IsServer,
                        ProgramName,
                        Version}, this.onEndGetUpdatesDelegate, this.onGetUpdatesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdaterCheckAnswer IUpdater.CheckNeedUpdateArchive(UpdateProgramInfo request) {
            return base.Channel.CheckNeedUpdateArchive(request);
        }
        
        public bool CheckNeedUpdateArchive(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, string Version, out int MinimumUserRole, out long UpdateSize, out System.Version UpdateVersion) {
            UpdateProgramInfo inValue = new UpdateProgramInfo();
            inValue.FilesHash = FilesHash;
            inValue.Guid = Guid;
            inValue.IsServer = IsServer;
            inValue.ProgramName = ProgramName;
            inValue.Version = Version;
            UpdaterCheckAnswer retVal = ((IUpdater)(this)).CheckNeedUpdateArchive(inValue);
            MinimumUserRole = retVal.MinimumUserRole;
            UpdateSize = retVal.UpdateSize;
            UpdateVersion = retVal.UpdateVersion;
            return retVal.IsUpdateRestricted;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUpdater.BeginCheckNeedUpdateArchive(UpdateProgramInfo request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCheckNeedUpdateArchive(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCheckNeedUpdateArchive(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, string Version, System.AsyncCallback callback, object asyncState) {
            UpdateProgramInfo inValue = new UpdateProgramInfo();
            inValue.FilesHash = FilesHash;
            inValue.Guid = Guid;
            inValue.IsServer = IsServer;
            inValue.ProgramName = ProgramName;
            inValue.Version = Version;
            return ((IUpdater)(this)).BeginCheckNeedUpdateArchive(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdaterCheckAnswer IUpdater.EndCheckNeedUpdateArchive(System.IAsyncResult result) {
            return base.Channel.EndCheckNeedUpdateArchive(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndCheckNeedUpdateArchive(System.IAsyncResult result, out int MinimumUserRole, out long UpdateSize, out System.Version UpdateVersion) {
            UpdaterCheckAnswer retVal = ((IUpdater)(this)).EndCheckNeedUpdateArchive(result);
            MinimumUserRole = retVal.MinimumUserRole;
            UpdateSize = retVal.UpdateSize;
            UpdateVersion = retVal.UpdateVersion;
            return retVal.IsUpdateRestricted;
        }
        
        private System.IAsyncResult OnBeginCheckNeedUpdateArchive(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Collections.Generic.Dictionary<string, byte[]> FilesHash = ((System.Collections.Generic.Dictionary<string, byte[]>)(inValues[0]));
            System.Guid Guid = ((System.Guid)(inValues[1]));
            bool IsServer = ((bool)(inValues[2]));
            string ProgramName = ((string)(inValues[3]));
            string Version = ((string)(inValues[4]));
            return this.BeginCheckNeedUpdateArchive(FilesHash, Guid, IsServer, ProgramName, Version, callback, asyncState);
        }
        
        private object[] OnEndCheckNeedUpdateArchive(System.IAsyncResult result) {
            int MinimumUserRole = this.GetDefaultValueForInitialization<int>();
            long UpdateSize = this.GetDefaultValueForInitialization<long>();
            System.Version UpdateVersion = this.GetDefaultValueForInitialization<System.Version>();
            bool retVal = this.EndCheckNeedUpdateArchive(result, out MinimumUserRole, out UpdateSize, out UpdateVersion);
            return new object[] {
                    MinimumUserRole,
                    UpdateSize,
                    UpdateVersion,
                    retVal};
        }
        
        private void OnCheckNeedUpdateArchiveCompleted(object state) {
            if ((this.CheckNeedUpdateArchiveCompleted != null)) {
                System.ServiceModel.ClientBase<IUpdater>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUpdater>.InvokeAsyncCompletedEventArgs)(state));
                this.CheckNeedUpdateArchiveCompleted(this, new CheckNeedUpdateArchiveCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CheckNeedUpdateArchiveAsync(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, string Version) {
            this.CheckNeedUpdateArchiveAsync(FilesHash, Guid, IsServer, ProgramName, Version, null);
        }
        
        public void CheckNeedUpdateArchiveAsync(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, string Version, object userState) {
            if ((this.onBeginCheckNeedUpdateArchiveDelegate == null)) {
                this.onBeginCheckNeedUpdateArchiveDelegate = new BeginOperationDelegate(this.OnBeginCheckNeedUpdateArchive);
            }
            if ((this.onEndCheckNeedUpdateArchiveDelegate == null)) {
                this.onEndCheckNeedUpdateArchiveDelegate = new EndOperationDelegate(this.OnEndCheckNeedUpdateArchive);
            }
            if ((this.onCheckNeedUpdateArchiveCompletedDelegate == null)) {
                this.onCheckNeedUpdateArchiveCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCheckNeedUpdateArchiveCompleted);
            }
            base.InvokeAsync(this.onBeginCheckNeedUpdateArchiveDelegate, new object[] {
                        FilesHash,
                        Guid,
                        IsServer,
                        ProgramName,
                        Version}, this.onEndCheckNeedUpdateArchiveDelegate, this.onCheckNeedUpdateArchiveCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdaterAnswer IUpdater.GetUpdatesArchive(UpdateProgramInfo request) {
            return base.Channel.GetUpdatesArchive(request);
        }
        
        public System.Collections.Generic.Dictionary<string, ObjectTypes> GetUpdatesArchive(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, ref string Version, out long Length, out System.Collections.Generic.Dictionary<string, ObjectTypes> NotReplaceFiles, out System.IO.Stream FileByteStream) {
            UpdateProgramInfo inValue = new UpdateProgramInfo();
            inValue.FilesHash = FilesHash;
            inValue.Guid = Guid;
            inValue.IsServer = IsServer;
            inValue.ProgramName = ProgramName;
            inValue.Version = Version;
            UpdaterAnswer retVal = ((IUpdater)(this)).GetUpdatesArchive(inValue);
            Length = retVal.Length;
            NotReplaceFiles = retVal.NotReplaceFiles;
            Version = retVal.Version;
            FileByteStream = retVal.FileByteStream;
            return retVal.FilesToDelete;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUpdater.BeginGetUpdatesArchive(UpdateProgramInfo request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUpdatesArchive(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetUpdatesArchive(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, string Version, System.AsyncCallback callback, object asyncState) {
            UpdateProgramInfo inValue = new UpdateProgramInfo();
            inValue.FilesHash = FilesHash;
            inValue.Guid = Guid;
            inValue.IsServer = IsServer;
            inValue.ProgramName = ProgramName;
            inValue.Version = Version;
            return ((IUpdater)(this)).BeginGetUpdatesArchive(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdaterAnswer IUpdater.EndGetUpdatesArchive(System.IAsyncResult result) {
            return base.Channel.EndGetUpdatesArchive(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.Dictionary<string, ObjectTypes> EndGetUpdatesArchive(System.IAsyncResult result, out long Length, out System.Collections.Generic.Dictionary<string, ObjectTypes> NotReplaceFiles, out string Version, out System.IO.Stream FileByteStream) {
            UpdaterAnswer retVal = ((IUpdater)(this)).EndGetUpdatesArchive(result);
            Length = retVal.Length;
            NotReplaceFiles = retVal.NotReplaceFiles;
            Version = retVal.Version;
            FileByteStream = retVal.FileByteStream;
            return retVal.FilesToDelete;
        }
        
        private System.IAsyncResult OnBeginGetUpdatesArchive(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Collections.Generic.Dictionary<string, byte[]> FilesHash = ((System.Collections.Generic.Dictionary<string, byte[]>)(inValues[0]));
            System.Guid Guid = ((System.Guid)(inValues[1]));
            bool IsServer = ((bool)(inValues[2]));
            string ProgramName = ((string)(inValues[3]));
            string Version = ((string)(inValues[4]));
            return this.BeginGetUpdatesArchive(FilesHash, Guid, IsServer, ProgramName, Version, callback, asyncState);
        }
        
        private object[] OnEndGetUpdatesArchive(System.IAsyncResult result) {
            long Length = this.GetDefaultValueForInitialization<long>();
            System.Collections.Generic.Dictionary<string, ObjectTypes> NotReplaceFiles = this.GetDefaultValueForInitialization<System.Collections.Generic.Dictionary<string, ObjectTypes>>();
            string Version = this.GetDefaultValueForInitialization<string>();
            System.IO.Stream FileByteStream = this.GetDefaultValueForInitialization<System.IO.Stream>();
            System.Collections.Generic.Dictionary<string, ObjectTypes> retVal = this.EndGetUpdatesArchive(result, out Length, out NotReplaceFiles, out Version, out FileByteStream);
            return new object[] {
                    Length,
                    NotReplaceFiles,
                    Version,
                    FileByteStream,
                    retVal};
        }
        
        private void OnGetUpdatesArchiveCompleted(object state) {
            if ((this.GetUpdatesArchiveCompleted != null)) {
                System.ServiceModel.ClientBase<IUpdater>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUpdater>.InvokeAsyncCompletedEventArgs)(state));
                this.GetUpdatesArchiveCompleted(this, new GetUpdatesArchiveCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetUpdatesArchiveAsync(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, string Version) {
            this.GetUpdatesArchiveAsync(FilesHash, Guid, IsServer, ProgramName, Version, null);
        }
        
        public void GetUpdatesArchiveAsync(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, string Version, object userState) {
            if ((this.onBeginGetUpdatesArchiveDelegate == null)) {
                this.onBeginGetUpdatesArchiveDelegate = new BeginOperationDelegate(this.OnBeginGetUpdatesArchive);
            }
            if ((this.onEndGetUpdatesArchiveDelegate == null)) {
                this.onEndGetUpdatesArchiveDelegate = new EndOperationDelegate(this.OnEndGetUpdatesArchive);
            }
            if ((this.onGetUpdatesArchiveCompletedDelegate == null)) {
                this.onGetUpdatesArchiveCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUpdatesArchiveCompleted);
            }
            base.InvokeAsync(this.onBeginGetUpdatesArchiveDelegate, new object[] {
                        FilesHash,
                        Guid,
                        IsServer,
                        ProgramName,
                        Version}, this.onEndGetUpdatesArchiveDelegate, this.onGetUpdatesArchiveCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdaterCheckAnswer IUpdater.CheckNeedIASUpdate(UpdateProgramInfo request) {
            return base.Channel.CheckNeedIASUpdate(request);
        }
        
        public bool CheckNeedIASUpdate(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, string Version, out int MinimumUserRole, out long UpdateSize, out System.Version UpdateVersion) {
            UpdateProgramInfo inValue = new UpdateProgramInfo();
            inValue.FilesHash = FilesHash;
            inValue.Guid = Guid;
            inValue.IsServer = IsServer;
            inValue.ProgramName = ProgramName;
            inValue.Version = Version;
            UpdaterCheckAnswer retVal = ((IUpdater)(this)).CheckNeedIASUpdate(inValue);
            MinimumUserRole = retVal.MinimumUserRole;
            UpdateSize = retVal.UpdateSize;
            UpdateVersion = retVal.UpdateVersion;
            return retVal.IsUpdateRestricted;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUpdater.BeginCheckNeedIASUpdate(UpdateProgramInfo request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCheckNeedIASUpdate(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCheckNeedIASUpdate(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, string Version, System.AsyncCallback callback, object asyncState) {
            UpdateProgramInfo inValue = new UpdateProgramInfo();
            inValue.FilesHash = FilesHash;
            inValue.Guid = Guid;
            inValue.IsServer = IsServer;
            inValue.ProgramName = ProgramName;
            inValue.Version = Version;
            return ((IUpdater)(this)).BeginCheckNeedIASUpdate(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdaterCheckAnswer IUpdater.EndCheckNeedIASUpdate(System.IAsyncResult result) {
            return base.Channel.EndCheckNeedIASUpdate(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndCheckNeedIASUpdate(System.IAsyncResult result, out int MinimumUserRole, out long UpdateSize, out System.Version UpdateVersion) {
            UpdaterCheckAnswer retVal = ((IUpdater)(this)).EndCheckNeedIASUpdate(result);
            MinimumUserRole = retVal.MinimumUserRole;
            UpdateSize = retVal.UpdateSize;
            UpdateVersion = retVal.UpdateVersion;
            return retVal.IsUpdateRestricted;
        }
        
        private System.IAsyncResult OnBeginCheckNeedIASUpdate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Collections.Generic.Dictionary<string, byte[]> FilesHash = ((System.Collections.Generic.Dictionary<string, byte[]>)(inValues[0]));
            System.Guid Guid = ((System.Guid)(inValues[1]));
            bool IsServer = ((bool)(inValues[2]));
            string ProgramName = ((string)(inValues[3]));
            string Version = ((string)(inValues[4]));
            return this.BeginCheckNeedIASUpdate(FilesHash, Guid, IsServer, ProgramName, Version, callback, asyncState);
        }
        
        private object[] OnEndCheckNeedIASUpdate(System.IAsyncResult result) {
            int MinimumUserRole = this.GetDefaultValueForInitialization<int>();
            long UpdateSize = this.GetDefaultValueForInitialization<long>();
            System.Version UpdateVersion = this.GetDefaultValueForInitialization<System.Version>();
            bool retVal = this.EndCheckNeedIASUpdate(result, out MinimumUserRole, out UpdateSize, out UpdateVersion);
            return new object[] {
                    MinimumUserRole,
                    UpdateSize,
                    UpdateVersion,
                    retVal};
        }
        
        private void OnCheckNeedIASUpdateCompleted(object state) {
            if ((this.CheckNeedIASUpdateCompleted != null)) {
                System.ServiceModel.ClientBase<IUpdater>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUpdater>.InvokeAsyncCompletedEventArgs)(state));
                this.CheckNeedIASUpdateCompleted(this, new CheckNeedIASUpdateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CheckNeedIASUpdateAsync(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, string Version) {
            this.CheckNeedIASUpdateAsync(FilesHash, Guid, IsServer, ProgramName, Version, null);
        }
        
        public void CheckNeedIASUpdateAsync(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, string Version, object userState) {
            if ((this.onBeginCheckNeedIASUpdateDelegate == null)) {
                this.onBeginCheckNeedIASUpdateDelegate = new BeginOperationDelegate(this.OnBeginCheckNeedIASUpdate);
            }
            if ((this.onEndCheckNeedIASUpdateDelegate == null)) {
                this.onEndCheckNeedIASUpdateDelegate = new EndOperationDelegate(this.OnEndCheckNeedIASUpdate);
            }
            if ((this.onCheckNeedIASUpdateCompletedDelegate == null)) {
                this.onCheckNeedIASUpdateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCheckNeedIASUpdateCompleted);
            }
            base.InvokeAsync(this.onBeginCheckNeedIASUpdateDelegate, new object[] {
                        FilesHash,
                        Guid,
                        IsServer,
                        ProgramName,
                        Version}, this.onEndCheckNeedIASUpdateDelegate, this.onCheckNeedIASUpdateCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdateIASResponse IUpdater.UpdateIAS(UpdateProgramInfo request) {
            return base.Channel.UpdateIAS(request);
        }
        
        public void UpdateIAS(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, string Version) {
            UpdateProgramInfo inValue = new UpdateProgramInfo();
            inValue.FilesHash = FilesHash;
            inValue.Guid = Guid;
            inValue.IsServer = IsServer;
            inValue.ProgramName = ProgramName;
            inValue.Version = Version;
            ((IUpdater)(this)).UpdateIAS(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUpdater.BeginUpdateIAS(UpdateProgramInfo request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateIAS(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUpdateIAS(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, string Version, System.AsyncCallback callback, object asyncState) {
            UpdateProgramInfo inValue = new UpdateProgramInfo();
            inValue.FilesHash = FilesHash;
            inValue.Guid = Guid;
            inValue.IsServer = IsServer;
            inValue.ProgramName = ProgramName;
            inValue.Version = Version;
            return ((IUpdater)(this)).BeginUpdateIAS(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdateIASResponse IUpdater.EndUpdateIAS(System.IAsyncResult result) {
            return base.Channel.EndUpdateIAS(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndUpdateIAS(System.IAsyncResult result) {
            ((IUpdater)(this)).EndUpdateIAS(result);
        }
        
        private System.IAsyncResult OnBeginUpdateIAS(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Collections.Generic.Dictionary<string, byte[]> FilesHash = ((System.Collections.Generic.Dictionary<string, byte[]>)(inValues[0]));
            System.Guid Guid = ((System.Guid)(inValues[1]));
            bool IsServer = ((bool)(inValues[2]));
            string ProgramName = ((string)(inValues[3]));
            string Version = ((string)(inValues[4]));
            return this.BeginUpdateIAS(FilesHash, Guid, IsServer, ProgramName, Version, callback, asyncState);
        }
        
        private object[] OnEndUpdateIAS(System.IAsyncResult result) {
            this.EndUpdateIAS(result);
            return null;
        }
        
        private void OnUpdateIASCompleted(object state) {
            if ((this.UpdateIASCompleted != null)) {
                System.ServiceModel.ClientBase<IUpdater>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUpdater>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateIASCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UpdateIASAsync(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, string Version) {
            this.UpdateIASAsync(FilesHash, Guid, IsServer, ProgramName, Version, null);
        }
        
        public void UpdateIASAsync(System.Collections.Generic.Dictionary<string, byte[]> FilesHash, System.Guid Guid, bool IsServer, string ProgramName, string Version, object userState) {
            if ((this.onBeginUpdateIASDelegate == null)) {
                this.onBeginUpdateIASDelegate = new BeginOperationDelegate(this.OnBeginUpdateIAS);
            }
            if ((this.onEndUpdateIASDelegate == null)) {
                this.onEndUpdateIASDelegate = new EndOperationDelegate(this.OnEndUpdateIAS);
            }
            if ((this.onUpdateIASCompletedDelegate == null)) {
                this.onUpdateIASCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateIASCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateIASDelegate, new object[] {
                        FilesHash,
                        Guid,
                        IsServer,
                        ProgramName,
                        Version}, this.onEndUpdateIASDelegate, this.onUpdateIASCompletedDelegate, userState);
        }
        
        public IASUpdateResult GetIASUpdateResult() {
            return base.Channel.GetIASUpdateResult();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetIASUpdateResult(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetIASUpdateResult(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public IASUpdateResult EndGetIASUpdateResult(System.IAsyncResult result) {
            return base.Channel.EndGetIASUpdateResult(result);
        }
        
        private System.IAsyncResult OnBeginGetIASUpdateResult(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetIASUpdateResult(callback, asyncState);
        }
        
        private object[] OnEndGetIASUpdateResult(System.IAsyncResult result) {
            IASUpdateResult retVal = this.EndGetIASUpdateResult(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetIASUpdateResultCompleted(object state) {
            if ((this.GetIASUpdateResultCompleted != null)) {
                System.ServiceModel.ClientBase<IUpdater>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUpdater>.InvokeAsyncCompletedEventArgs)(state));
                this.GetIASUpdateResultCompleted(this, new GetIASUpdateResultCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetIASUpdateResultAsync() {
            this.GetIASUpdateResultAsync(null);
        }
        
        public void GetIASUpdateResultAsync(object userState) {
            if ((this.onBeginGetIASUpdateResultDelegate == null)) {
                this.onBeginGetIASUpdateResultDelegate = new BeginOperationDelegate(this.OnBeginGetIASUpdateResult);
            }
            if ((this.onEndGetIASUpdateResultDelegate == null)) {
                this.onEndGetIASUpdateResultDelegate = new EndOperationDelegate(this.OnEndGetIASUpdateResult);
            }
            if ((this.onGetIASUpdateResultCompletedDelegate == null)) {
                this.onGetIASUpdateResultCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetIASUpdateResultCompleted);
            }
            base.InvokeAsync(this.onBeginGetIASUpdateResultDelegate, null, this.onEndGetIASUpdateResultDelegate, this.onGetIASUpdateResultCompletedDelegate, userState);
        }
        
        public void CleanUpLastIASUpdateResult() {
            base.Channel.CleanUpLastIASUpdateResult();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCleanUpLastIASUpdateResult(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCleanUpLastIASUpdateResult(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndCleanUpLastIASUpdateResult(System.IAsyncResult result) {
            base.Channel.EndCleanUpLastIASUpdateResult(result);
        }
        
        private System.IAsyncResult OnBeginCleanUpLastIASUpdateResult(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginCleanUpLastIASUpdateResult(callback, asyncState);
        }
        
        private object[] OnEndCleanUpLastIASUpdateResult(System.IAsyncResult result) {
            this.EndCleanUpLastIASUpdateResult(result);
            return null;
        }
        
        private void OnCleanUpLastIASUpdateResultCompleted(object state) {
            if ((this.CleanUpLastIASUpdateResultCompleted != null)) {
                System.ServiceModel.ClientBase<IUpdater>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUpdater>.InvokeAsyncCompletedEventArgs)(state));
                this.CleanUpLastIASUpdateResultCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CleanUpLastIASUpdateResultAsync() {
            this.CleanUpLastIASUpdateResultAsync(null);
        }
        
        public void CleanUpLastIASUpdateResultAsync(object userState) {
            if ((this.onBeginCleanUpLastIASUpdateResultDelegate == null)) {
                this.onBeginCleanUpLastIASUpdateResultDelegate = new BeginOperationDelegate(this.OnBeginCleanUpLastIASUpdateResult);
            }
            if ((this.onEndCleanUpLastIASUpdateResultDelegate == null)) {
                this.onEndCleanUpLastIASUpdateResultDelegate = new EndOperationDelegate(this.OnEndCleanUpLastIASUpdateResult);
            }
            if ((this.onCleanUpLastIASUpdateResultCompletedDelegate == null)) {
                this.onCleanUpLastIASUpdateResultCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCleanUpLastIASUpdateResultCompleted);
            }
            base.InvokeAsync(this.onBeginCleanUpLastIASUpdateResultDelegate, null, this.onEndCleanUpLastIASUpdateResultDelegate, this.onCleanUpLastIASUpdateResultCompletedDelegate, userState);
        }
    }
}
