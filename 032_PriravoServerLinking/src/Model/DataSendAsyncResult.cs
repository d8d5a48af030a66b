/*
 * An IAsyncResult for a data send. Its setters are internal, so only this assembly can mark it
 * completed or attach a wait handle, callback, key and ticket. CompletedSynchronously is always
 * false.
 */
using System;
using System.Threading;

namespace Priravo.Server.Linking.Model
{
    public class DataSendAsyncResult : IAsyncResult
    {
        #region IAsyncResult Members

        internal AsyncCallback Callback { get; set; }

        public object AsyncState { get; internal set; }

        public WaitHandle AsyncWaitHandle { get; internal set; }

        public bool CompletedSynchronously { get { return false; } }

        public bool IsCompleted { get; internal set; }

        #endregion

        internal string KeyId { get; set; }

        internal TorsalinRawTicket Ticket { get; set; }

        public bool IsLastPacket { get; set; }

        public Guid TrainId { get; set; }
    }
}
