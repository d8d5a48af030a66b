/*
 * WCF contract that also serves as its own callback contract. RecieveData and Ping are one-way,
 * while DataPosted waits for the reply.
 */
using System.ServiceModel;

namespace Priravo.Server.Linking.Channels.WcfTcpChannel
{
    [ServiceContract(CallbackContract =typeof(IWcfDataReciever))]
    interface IWcfDataReciever
    {
        [OperationContract(IsOneWay =true)]
        void RecieveData(Priravo.Server.Linking.Model.TorsalinRawMessage message);

        [OperationContract]
        void DataPosted(Priravo.Server.Linking.Model.TorsalinRawMessage message);

        [OperationContract(IsOneWay = true)]
        void Ping(int Source, int Dest);
    }
}
