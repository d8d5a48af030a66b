#pragma warning disable 1591

namespace Torsalin.Gps.Grabber.GpsVirtualWcf {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="GpsVirtualWcf.IGpsEmulatorService")]
    public interface IGpsEmulatorService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IGpsEmulatorService/Ping", ReplyAction="http://tempuri.org/IGpsEmulatorService/PingResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.ServerContextFault), Action="http://tempuri.org/IGpsEmulatorService/PingServerContextFaultFault", Name="ServerContextFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        PingResponse Ping(PingRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IGpsEmulatorService/Ping", ReplyAction="http://tempuri.org/IGpsEmulatorService/PingResponse")]
        System.IAsyncResult BeginPing(PingRequest request, System.AsyncCallback callback, object asyncState);
        
        PingResponse EndPing(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IGpsEmulatorService/GetData", ReplyAction="http://tempuri.org/IGpsEmulatorService/GetDataResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.ServerContextFault), Action="http://tempuri.org/IGpsEmulatorService/GetDataServerContextFaultFault", Name="ServerContextFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        GetDataResponse GetData(GetDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IGpsEmulatorService/GetData", ReplyAction="http://tempuri.org/IGpsEmulatorService/GetDataResponse")]
        System.IAsyncResult BeginGetData(GetDataRequest request, System.AsyncCallback callback, object asyncState);
        
        GetDataResponse EndGetData(System.IAsyncResult result);
    }
}

#pragma warning restore 1591
