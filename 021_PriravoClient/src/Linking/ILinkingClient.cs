using System.Collections.Generic;
using Priravo.Common.Linking.Model;

namespace Priravo.Client.Linking
{
    /// <summary>
    /// Клиент сервиса связи сервера приложений: вход абонента, каналы и отправка очереди.
    /// Регистрируется в RC шагом LinkingInitialization.
    /// </summary>
    public interface ILinkingClient
    {
        /// <summary> Ключ логина на сервере связи (ServerLogin.id, LinkingUID входа) </summary>
        string LoginNumber { get; }

        /// <summary> Ключ абонента, под которым вошёл клиент </summary>
        string AbonentId { get; }

        /// <summary> Ключ группы абонента </summary>
        string AbonentGroupId { get; }

        /// <summary> Номер вышестоящего абонента, 0 - нет </summary>
        int DefaultParentAbonentNumber { get; }

        /// <summary> Номер центра отправки, 0 - нет </summary>
        int DefaultSendCenterAbonentNumber { get; }

        /// <summary> Каналы связи входа, включая скрытые от пользователя (ShowToUser) </summary>
        IList<ChannelInfo> Channels { get; }

        /// <summary> Идёт ли операция хотя бы на одном канале </summary>
        bool IsSomeOperationProceed { get; }

        LinkingClientConnectedEventHandler ClientDisconnected { get; set; }

        DataRecievedEventHandler DataRecievedCallback { get; set; }

        void Connect();

        void ForceAuthenticateAs(string abonentId);

        ISClientOperationsEnum GetChannelOperation(int channelId);

        void SendByQueueId(params string[] queueIds);

        void SendByAbonent(params string[] abonentNumbers);

        void AcceptTempData(string id);

        void RefreshChannelInfo(int channelId);

        void TestConnection(string[] abonentNumbers);

        void CheckUnreadMessages();
    }

    /// <summary>
    /// Канал связи абонента, как его показывает клиент
    /// </summary>
    public class ChannelInfo
    {
        public string ChannelID { get; set; }
        public string ChannelName { get; set; }
        public int LineLevel { get; set; }
        public string BalanceString { get; set; }
        /// <summary> Показывать ли канал пользователю (столбец канала в списке абонентов) </summary>
        public bool ShowToUser { get; set; }
    }
}
