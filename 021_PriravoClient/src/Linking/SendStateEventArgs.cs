/*
 * Lists the states of a send to an abonent, and the event data that reports one: abonent number,
 * channel, total and sent counts, and the current state.
 */
using System;
using Priravo.Common.Interfaces;

using Torsalin.Interfaces.Logging;


namespace Priravo.Client.Linking
{
    /// <summary>
    /// Состояние отправки данных абоненту
    /// </summary>
    public enum SendState
    {
        InProgress,
        Completed,
        Fail,
        Error
    }

    public class SendStateEventArgs : EventArgs
    {
        public int AbonentNumber { get; set; }
        public int ChannelId { get; set; }
        public int TotalCount { get; set; }
        public int TotalSent { get; set; }
        public SendState State { get; set; }
    }
}
