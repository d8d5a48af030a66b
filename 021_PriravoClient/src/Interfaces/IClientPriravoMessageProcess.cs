using System;
using Priravo.Client.Linking;

namespace Priravo.Client.Interfaces
{
    /// <summary>
    /// Обработчик сообщений программы обмена на клиенте
    /// </summary>
    public interface IClientPriravoMessageProcess
    {
        event LinkingClientConnectedEventHandler OnLinkingClientConnected;
        event DataSentEventHandler OnDataSent;
        event DataSentEventHandler OnDataFailSend;
        event DataRecievedEventHandler OnDataRecieved;
        event LogLineFormedEventHandler OnLogLineFormed;
        event Action AbonentListChanged;
        event EventHandler<AbonentStateEventArgs> AbonentStateChanged;
        event EventHandler<SendStateEventArgs> SendStateChanged;
        event EventHandler<ChannelStateEventArgs> ChannelStateChanged;
        event Action NewUserSendOperation;

        void OpenChatForm(int[] abonentNumbers, string recievedQid);
        void SendAllData(int[] abonentNumber);
        void HideAbonents(int[] selected);
    }
}
