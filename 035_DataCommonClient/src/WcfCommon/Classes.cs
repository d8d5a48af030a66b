using Torsalin.Statistic;


namespace Data.Common.Client.WcfCommon {
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfStatClienteTs54kY1", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Statistic", ItemName="StatClient")]
	public class TrackableCollectionOfStatClienteTs54kY1 : System.Collections.Generic.List<Torsalin.Statistic.StatClient> {
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ServiceModel.MessageContractAttribute(WrapperName="GetObjects", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
	public class GetObjectsRequest {
		
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
		public Torsalin.Common.Environment.UserInfo user;
		
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
		public System.String objectTypeString;
		
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
		public System.Object query;
		
		public GetObjectsRequest() {
		}
		
		public GetObjectsRequest(Torsalin.Common.Environment.UserInfo user, string objectTypeString, object query) {
			this.user = user;
			this.objectTypeString = objectTypeString;
			this.query = query;
		}
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ServiceModel.MessageContractAttribute(WrapperName="GetObjectsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
	public class GetObjectsResponse {
		
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
		public System.Collections.Generic.List<object> GetObjectsResult;
		
		public GetObjectsResponse() {
		}
		
		public GetObjectsResponse(System.Collections.Generic.List<object> GetObjectsResult) {
			this.GetObjectsResult = GetObjectsResult;
		}
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ServiceModel.MessageContractAttribute(WrapperName="SaveObjects", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
	public class SaveObjectsRequest {
		
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
		public Torsalin.Common.Environment.UserInfo user;
		
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
		public System.Object obj;
		
		public SaveObjectsRequest() {
		}
		
		public SaveObjectsRequest(Torsalin.Common.Environment.UserInfo user, object obj) {
			this.user = user;
			this.obj = obj;
		}
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ServiceModel.MessageContractAttribute(WrapperName="SaveObjectsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
	public class SaveObjectsResponse {
		
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
		public System.Object SaveObjectsResult;
		
		public SaveObjectsResponse() {
		}
		
		public SaveObjectsResponse(object SaveObjectsResult) {
			this.SaveObjectsResult = SaveObjectsResult;
		}
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ServiceModel.MessageContractAttribute(WrapperName="Ping", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
	public class PingRequest {
		
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
		public Torsalin.Common.Environment.UserInfo user;
		
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
		public int val;
		
		public PingRequest() {
		}
		
		public PingRequest(Torsalin.Common.Environment.UserInfo user, int val) {
			this.user = user;
			this.val = val;
		}
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ServiceModel.MessageContractAttribute(WrapperName="PingResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
	public class PingResponse {
		
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
		public int PingResult;
		
		public PingResponse() {
		}
		
		public PingResponse(int PingResult) {
			this.PingResult = PingResult;
		}
	}

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "Subscribe", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class SubscribeRequest
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public Torsalin.Common.Environment.UserInfo user;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 1)]
        public Torsalin.Common.Querying.ClientSubscription clientSubscribtion;

        public SubscribeRequest()
        {
        }

        public SubscribeRequest(Torsalin.Common.Environment.UserInfo user, Torsalin.Common.Querying.ClientSubscription clientSubscribtion)
        {
            this.user = user;
            this.clientSubscribtion = clientSubscribtion;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "Unsubscribe", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class UnsubscribeRequest
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public Torsalin.Common.Environment.UserInfo user;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 1)]
        public Torsalin.Common.Querying.ClientSubscription clientSubscribtion;

        public UnsubscribeRequest()
        {
        }

        public UnsubscribeRequest(Torsalin.Common.Environment.UserInfo user, Torsalin.Common.Querying.ClientSubscription clientSubscribtion)
        {
            this.user = user;
            this.clientSubscribtion = clientSubscribtion;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "UnsubscribeAll", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class UnsubscribeAllRequest
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public Torsalin.Common.Environment.UserInfo user;

        public UnsubscribeAllRequest()
        {
        }

        public UnsubscribeAllRequest(Torsalin.Common.Environment.UserInfo user)
        {
            this.user = user;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "ValidateObjects", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class ValidateObjectsRequest
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public Torsalin.Common.Environment.UserInfo user;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 1)]
        public System.Object obj;

        public ValidateObjectsRequest()
        {
        }

        public ValidateObjectsRequest(Torsalin.Common.Environment.UserInfo user, object obj)
        {
            this.user = user;
            this.obj = obj;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "ValidateObjectsResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class ValidateObjectsResponse
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public System.Object ValidateObjectsResult;

        public ValidateObjectsResponse()
        {
        }

        public ValidateObjectsResponse(object ValidateObjectsResult)
        {
            this.ValidateObjectsResult = ValidateObjectsResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "ProcessObjects", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class ProcessObjectsRequest
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public Torsalin.Common.Environment.UserInfo user;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 1)]
        public System.Object obj;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 2)]
        public string methodName;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 3)]
        public System.Collections.Generic.Dictionary<object, object> parameters;

        public ProcessObjectsRequest()
        {
        }

        public ProcessObjectsRequest(Torsalin.Common.Environment.UserInfo user, object obj, string methodName, System.Collections.Generic.Dictionary<object,object> parameters)
        {
            this.user = user;
            this.obj = obj;
            this.methodName = methodName;
            this.parameters = parameters;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "ProcessObjectsResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class ProcessObjectsResponse
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public System.Object ProcessObjectsResult;

        public ProcessObjectsResponse()
        {
        }

        public ProcessObjectsResponse(object ProcessObjectsResult)
        {
            this.ProcessObjectsResult = ProcessObjectsResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetDOD", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GetDODRequest
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public Torsalin.Common.Environment.UserInfo user;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 1)]
        public string name;

        public GetDODRequest()
        {
        }

        public GetDODRequest(Torsalin.Common.Environment.UserInfo user, string name)
        {
            this.user = user;
            this.name = name;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetDODResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GetDODResponse
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public Torsalin.MetaData.Configuration.DOD.ObjectDefinition GetDODResult;

        public GetDODResponse()
        {
        }

        public GetDODResponse(Torsalin.MetaData.Configuration.DOD.ObjectDefinition GetDODResult)
        {
            this.GetDODResult = GetDODResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetDODView", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GetDODViewRequest
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public Torsalin.Common.Environment.UserInfo user;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 1)]
        public string name;

        public GetDODViewRequest()
        {
        }

        public GetDODViewRequest(Torsalin.Common.Environment.UserInfo user, string name)
        {
            this.user = user;
            this.name = name;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetDODViewResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GetDODViewResponse
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public Torsalin.MetaData.Configuration.UI.ViewDefinition GetDODViewResult;

        public GetDODViewResponse()
        {
        }

        public GetDODViewResponse(Torsalin.MetaData.Configuration.UI.ViewDefinition GetDODViewResult)
        {
            this.GetDODViewResult = GetDODViewResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "Get", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GetRequest
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public Torsalin.Common.Environment.UserInfo user;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 1)]
        public Torsalin.MetaData.Configuration.ConfigurationConsumerType consumer;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 2)]
        public string dodName;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 3)]
        public string configurationName;

        public GetRequest()
        {
        }

        public GetRequest(Torsalin.Common.Environment.UserInfo user, Torsalin.MetaData.Configuration.ConfigurationConsumerType consumer, string dodName, string configurationName)
        {
            this.user = user;
            this.consumer = consumer;
            this.dodName = dodName;
            this.configurationName = configurationName;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GetResponse
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public System.Object GetResult;

        public GetResponse()
        {
        }

        public GetResponse(object GetResult)
        {
            this.GetResult = GetResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetDODs", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GetDODsRequest
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public Torsalin.Common.Environment.UserInfo user;

        public GetDODsRequest()
        {
        }

        public GetDODsRequest(Torsalin.Common.Environment.UserInfo user)
        {
            this.user = user;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetDODsResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GetDODsResponse
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public System.Collections.Generic.List<string> GetDODsResult;

        public GetDODsResponse()
        {
        }

        public GetDODsResponse(System.Collections.Generic.List<string> GetDODsResult)
        {
            this.GetDODsResult = GetDODsResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "Notify", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class NotifyRequest
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public Torsalin.Common.Environment.UserInfo userInfo;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 1)]
        public Torsalin.Common.Querying.EntityStateEntry entry;

        public NotifyRequest()
        {
        }

        public NotifyRequest(Torsalin.Common.Environment.UserInfo userInfo, Torsalin.Common.Querying.EntityStateEntry entry)
        {
            this.userInfo = userInfo;
            this.entry = entry;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetStatisticSources", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GetStatisticSourcesRequest
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public Torsalin.Common.Environment.UserInfo user;

        public GetStatisticSourcesRequest()
        {
        }

        public GetStatisticSourcesRequest(Torsalin.Common.Environment.UserInfo user)
        {
            this.user = user;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetStatisticSourcesResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GetStatisticSourcesResponse
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public System.Collections.Generic.List<string> GetStatisticSourcesResult;

        public GetStatisticSourcesResponse()
        {
        }

        public GetStatisticSourcesResponse(System.Collections.Generic.List<string> GetStatisticSourcesResult)
        {
            this.GetStatisticSourcesResult = GetStatisticSourcesResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetStatistics", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GetStatisticsRequest
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public Torsalin.Common.Environment.UserInfo user;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 1)]
        public string eventSourceName;

        public GetStatisticsRequest()
        {
        }

        public GetStatisticsRequest(Torsalin.Common.Environment.UserInfo user, string eventSourceName)
        {
            this.user = user;
            this.eventSourceName = eventSourceName;
        }
    }

}
