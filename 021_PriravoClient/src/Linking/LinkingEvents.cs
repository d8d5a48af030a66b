using System;
using System.Collections.Generic;
using Priravo.Common.Linking.Model;

namespace Priravo.Client.Linking
{
    /// <summary>
    /// Версия программы, с которой работает обработчик сообщений
    /// </summary>
    public enum YasenVersionType
    {
        OldYasen,
        NewPriravo
    }

    public delegate void LinkingClientConnectedEventHandler();

    /// <param name="queueId">ключ записи очереди</param>
    public delegate void DataSentEventHandler(string queueId);

    public delegate void DataRecievedEventHandler(string queueId, object obj);

    public delegate void LogLineFormedEventHandler(object sender, string message, System.Drawing.Color color, string queueId);

    public delegate void LinkingOperationProcessEventHandler(ISClientOperationsEnum operation, string channelId);

    /// <summary>
    /// Абонент появился в сети или пропал на канале
    /// </summary>
    public class AbonentStateEventArgs : EventArgs
    {
        public int AbonentNumber { get; set; }
        public int ChannelId { get; set; }
        public bool IsOnline { get; set; }
    }

    /// <summary>
    /// Уровень сигнала и баланс канала
    /// </summary>
    public class ChannelStateEventArgs : EventArgs
    {
        public int ChannelId { get; set; }
        public int SignalLevel { get; set; }
        public string BalanceString { get; set; }
    }

    /// <summary>
    /// Счётчики сообщений по абоненту и каналу; отсутствующий счётчик равен 0
    /// </summary>
    public class ChannelMessagesCount
    {
        private readonly Dictionary<string, int> counts = new Dictionary<string, int>();

        public int this[string abonent, string channel]
        {
            get
            {
                int count;
                lock (counts)
                    return counts.TryGetValue(abonent + "/" + channel, out count) ? count : 0;
            }
            set
            {
                lock (counts)
                    counts[abonent + "/" + channel] = value;
            }
        }
    }
}
