using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Priravo.Common.Interfaces;
using Priravo.Common.Linking.Model;
using Torsalin.ReferenceCollector;

namespace Priravo.Client.Linking
{
    /// <summary>
    /// Клиент сервиса связи по WCF (net.tcp): вход пользователя за абонента ассоциации, каналы
    /// входа, отправка очереди. Каждый вызов открывает свой канал и закрывает его.
    /// </summary>
    /// <typeparam name="TService">контракт сервиса связи</typeparam>
    /// <typeparam name="TClient">клиент WCF контракта (LinkingServiceClient)</typeparam>
    public class WcfLinkingClient<TService, TClient> : ILinkingClient
        where TService : class, ILinkingService
        where TClient : ClientBase<TService>, TService
    {
        private readonly string uri;
        private readonly string userId;
        private WcfLinkingAuthResult auth;
        private readonly Dictionary<int, ISClientOperationsEnum> operations = new Dictionary<int, ISClientOperationsEnum>();

        public WcfLinkingClient(string uri, string userId)
        {
            this.uri = uri;
            this.userId = userId;
        }

        public string LoginNumber { get { return Auth.LinkingUID; } }

        public string AbonentId { get { return Auth.AbonentId; } }

        public string AbonentGroupId { get { return Auth.AbonentGroupId; } }

        public int DefaultParentAbonentNumber { get { return Auth.ParentAbonent; } }

        public int DefaultSendCenterAbonentNumber { get { return Auth.SendCenterAbonent; } }

        /// <summary>
        /// Каналы входа; скрытые от пользователя помечены ShowToUser = false
        /// </summary>
        public IList<ChannelInfo> Channels
        {
            get
            {
                return (Auth.Channels ?? new List<LinkingChannel>())
                    .Select(x => new ChannelInfo { ChannelID = x.ChannelId.ToString(), ChannelName = x.Name, ShowToUser = x.ShowForUser }).ToList();
            }
        }

        /// <summary>
        /// Операции на каналах: this contract reports none to the client, so every channel stays
        /// at None.
        /// </summary>
        public bool IsSomeOperationProceed
        {
            get { lock (operations) return operations.Values.Any(x => x != ISClientOperationsEnum.None); }
        }

        public ISClientOperationsEnum GetChannelOperation(int channelId)
        {
            ISClientOperationsEnum operation;
            lock (operations)
                return operations.TryGetValue(channelId, out operation) ? operation : ISClientOperationsEnum.None;
        }

        public LinkingClientConnectedEventHandler ClientDisconnected { get; set; }

        public DataRecievedEventHandler DataRecievedCallback { get; set; }

        /// <summary>
        /// Вход пользователя на сервере связи за абонента ассоциации
        /// </summary>
        public void Connect()
        {
            var assoc = RC.GetUnsafe<IPriravoAssociation>();
            auth = Call(s => s.Authenticate(userId, assoc != null ? assoc.AbonentNumber : null));
        }

        public void ForceAuthenticateAs(string abonentId)
        {
            auth = Call(s => s.ForceAuthenticateAs(userId, abonentId));
        }

        public void SendByQueueId(params string[] queueIds)
        {
            Call(s => { foreach (var id in queueIds) s.SendDataByQueueId(id); return true; });
        }

        /// <summary>
        /// Отправка абонентам ("00042") от абонента входа
        /// </summary>
        public void SendByAbonent(params string[] abonentNumbers)
        {
            var source = Auth.AbonentNumber;
            Call(s => { foreach (var number in abonentNumbers) s.SendData(source, int.Parse(number), null, null); return true; });
        }

        public void AcceptTempData(string id)
        {
            Call(s => { s.AcceptTempData(id); return true; });
        }

        public void RefreshChannelInfo(int channelId)
        {
            Call(s => { s.RefreshChannelInfo(channelId); return true; });
        }

        public void TestConnection(string[] abonentNumbers)
        {
            Call(s => { s.TestConnection(abonentNumbers); return true; });
        }

        /// <summary>
        /// Непрочитанные данные сервера отдаются получателю DataRecievedCallback
        /// </summary>
        public void CheckUnreadMessages()
        {
            var unread = Call(s => s.GetUnreadData()) ?? new List<UnreadDataModel>();
            var callback = DataRecievedCallback;
            if (callback != null)
                foreach (var data in unread)
                    callback(data.QueueId, data);
        }

        private WcfLinkingAuthResult Auth
        {
            get
            {
                if (auth == null)
                    Connect();
                return auth;
            }
        }

        /// <summary>
        /// Opens a channel, runs the call and closes it; a lost connection is reported to
        /// ClientDisconnected and rethrown.
        /// </summary>
        private T Call<T>(Func<TService, T> call)
        {
            var binding = new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = int.MaxValue };
            var client = (TClient)Activator.CreateInstance(typeof(TClient), binding, new EndpointAddress(uri));
            try
            {
                var result = call(client);
                client.Close();
                return result;
            }
            catch (CommunicationException)
            {
                client.Abort();
                var disconnected = ClientDisconnected;
                if (disconnected != null)
                    disconnected();
                throw;
            }
            catch (TimeoutException)
            {
                client.Abort();
                throw;
            }
        }
    }
}
