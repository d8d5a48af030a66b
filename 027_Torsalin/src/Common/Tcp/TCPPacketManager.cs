using Newtonsoft.Json;
using Torsalin.Common.Configuration;
using Torsalin.Common.Extensions;
using Torsalin.Common.IO;
using Torsalin.Common.Logging;
using Torsalin.Common.Observer;
using Torsalin.Common.Security;
using Torsalin.Common.Threading;
using Torsalin.Exceptions;
using System;
using System.Collections.Generic;
using System.Timers;

namespace Torsalin.Common.Tcp
{
    public class TCPPacketManager : AsynchronousDataObserver
    {
        /// <summary>
        /// Per-receiver state: the packets waiting for it and when they were last sent or
        /// re-queued. DateTime.MinValue means never.
        /// </summary>
        protected class PacketCacheItem
        {
            #region Private Fields

            /// <summary>
            /// Starts true so a new receiver is processed on the first pass.
            /// </summary>
            private bool sendNextPacket = true;
            private DateTime lastSent = DateTime.MinValue;
            private DateTime lastSetTime = DateTime.MinValue;
            private List<TCPPacket> packets = null;

            #endregion

            #region Constructor
            public PacketCacheItem()
            {
                packets = new List<TCPPacket>();
            }
            #endregion

            #region Public Properties
            public bool SendNextPacket
            {
                get
                {
                    return sendNextPacket;
                }
                set
                {
                    sendNextPacket = value;
                }
            }
            public DateTime LastSent
            {
                get
                {
                    return lastSent;
                }
                set
                {
                    lastSent = value;
                }
            }
            public DateTime LastSetTime
            {
                get
                {
                    return lastSetTime;
                }
                set
                {
                    lastSetTime = value;
                }
            }
            public List<TCPPacket> Packets
            {
                get { return packets; }
                private set { packets = value; }
            }
            #endregion
        }

        #region Protected / Private Fields       

        /// <summary>
        /// Packets that have been sent receipt has not been acknowledged
        /// </summary>
        protected Dictionary<string, PacketCacheItem> timetablePacketCache = null;

        /// <summary>
        /// Synchronization lock
        /// </summary>
        protected readonly object cacheLock = null;

        private bool disposed = false;

        /// <summary>
        /// The TCP channel used to send data
        /// </summary>
        protected TCPChannel tcpChannel = null;

        /// <summary>
        /// True if the object is in test mode; in which case logging is skipped.
        /// </summary>
        private readonly bool testMode = false;
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tcpChannel">The TCP Channel to send data on</param>
        /// <param name="testMode">If True, the logging output is disabled</param>
        public TCPPacketManager(TCPChannel tcpChannel, bool testMode) : this(tcpChannel, testMode, null)
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tcpChannel">The TCP Channel to send data on</param>
        /// <param name="testMode">If True, the logging output is disabled</param>          
        /// <param name="dataSelector">Data selector for Database Server Record Cache</param>
        public TCPPacketManager(TCPChannel tcpChannel, bool testMode, IObservableSubject dataSelector) : base(dataSelector)
        {
            disposed = false;
            this.tcpChannel = tcpChannel;
            this.timetablePacketCache = new Dictionary<string, PacketCacheItem>();
            // The lock is created after the cache, and before the channel events are registered,
            // so handlers never see a null lock.
            this.cacheLock = new object();

            // Register checks on the other services
            this.tcpChannel.AddDataGotEvent(new EventHandler<DataTransferEventArgs>(tcpChannel_DataGot));
            this.tcpChannel.AddDataSentEvent(new EventHandler<DataTransferEventArgs>(tcpChannel_DataSent));
            this.testMode = testMode;
        }
        #endregion
        #region IDisposable Members

        /// <summary>
        /// Cleanup unmanaged resources here
        /// 
        /// The disposing argumment is always true
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            disposed = true;
            if (disposing == false)
            {
                return;
            }
            // Clean up managed resources here
            base.Dispose();

            if (tcpChannel != null)
            {
                // The manager owns the channel and disposes it, so one channel must not be shared
                // with another manager.
                tcpChannel.Dispose();
                tcpChannel = null;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Start sending packets
        /// </summary>
        public void Start()
        {
            // Start replaces the cache with a new empty one, dropping anything left over, since
            // Stop sets it to null.
            this.timetablePacketCache = new Dictionary<string, PacketCacheItem>();
            base.Start();
        }

        /// <summary>
        /// Stop sending packets and clear the cache
        /// </summary>
        public void Stop()
        {
            lock(cacheLock)
            {
                // Clearing and setting to null inside the lock keeps ObserverAsyncWork from using
                // the cache while it is being torn down.
                this.timetablePacketCache.Clear();
                this.timetablePacketCache = null;
                base.Stop();
            }
        }
        #endregion

        #region Protected / Private Methods

        /// <summary>
        /// Prepare contents for TCP transmission
        /// </summary>
        /// <param name="obj"> The packet to prepare </param>
        /// <returns> A list of packets prepared for transmission </returns>
        protected virtual List<TCPPacket> Prepare(object obj)
        {
            // Untyped method - do nothing
            return null;
        }


        protected override void ObserverAsyncWork(AsynchronousSealedWorker worker)
        {
            bool removeRecord = false;
            PacketCacheItem timeTablePacketItem = null;
            List<string> removalMessages = null;

            lock (cacheLock)
            {
                // Stop sets the cache to null under the same lock, so a pass that starts after
                // Stop does nothing.
                if (timetablePacketCache == null)
                {
                    return;
                }

                removalMessages = new List<string>();

                // Iterate through the retry packet lists
                foreach (KeyValuePair<string, PacketCacheItem> kv in timetablePacketCache)
                {
                    removeRecord = false;
                    timeTablePacketItem = kv.Value;

                    // Skip if we have not waited long enough for this packet
                    // to get to its destination and back
                    if (timeTablePacketItem.SendNextPacket == false && (DateTime.Now - timeTablePacketItem.LastSent).TotalSeconds <= Config.TransmitRetrySeconds)
                    {
                        if (Config.EnableTransmissionLogging.Value)
                        {
                            EventLogger.LogEvent(String.Format("Skipping Packet To {0}", kv.Key), LogLevel.Debug);
                        }
                        continue;
                    }

                    if (Config.EnableTransmissionLogging.Value)
                    {
                        EventLogger.LogEvent(String.Format("Processing Packet To {0}", kv.Key), LogLevel.Debug);
                    }

                    // Iterate through all packets to be sent
                    foreach (TCPPacket item in timeTablePacketItem.Packets)
                    {
                        // Check to see we haven't surpassed the retry count threshold for the packets ttl before removing the packet entirely
                        if (item.Expiration.CompareTo(DateTime.Now) < 0)
                        {
                            // Add the entry to a removal list
                            removalMessages.Add(item.To);
                            continue;
                        }

                        // Check to see if ack is 0 and try until until retryCount is reached, if the ack was received we just remove the reference
                        // -2 is not acknowledged -1 is received after processing
                        if (item.Ack == -2 && (DateTime.Now - timeTablePacketItem.LastSetTime).TotalSeconds > (item.Expiration - DateTime.Now).TotalSeconds / Config.TransmitRetryCount)
                        {
                            // Update the acknowledgement to try again
                            item.Ack = 0;

                            // Set the retry time
                            timeTablePacketItem.LastSetTime = DateTime.Now;
                        }

                        if (item.Ack == -1)
                        {
                            // One packet marked received (-1) is enough to remove every packet
                            // cached for that receiver.
                            removeRecord = true;
                        }
                        else if (item.Ack == 0)
                        {
                            // Save the time we tried to send to this connection
                            timeTablePacketItem.LastSent = DateTime.Now;

                            // This flag is redundant but here to show that were are not to send another mesage until we receive a response of some kind either through transmit over TCP or http call directly for packet id
                            timeTablePacketItem.SendNextPacket = false;

                            // Generate a random seed to round robin the TCP connections
                            int randomIndex = (int)(DateTime.Now.Ticks % int.MaxValue);

                            TCPConnectionInfo connectionInfo;
                            // If the amount of connections is greater than the round robin seed try the rest of the connections
                            // moduluo operation will round robin the number of connections
                            for (int i = randomIndex; i < randomIndex + tcpChannel.Connections.Count; i++)
                            {
                                connectionInfo = tcpChannel.Connections[(i % tcpChannel.Connections.Count)];

                                // Get the data, packet id and bool flag whether the server is flusing to the client connect
                                ConnectionWriteMessage msg = connectionInfo.GetDataForTransmit(Prepare(item), new AsyncCallback(TCPChannelSendDataCallback), item.ForIP, item.ForPort, tcpChannel.Port, false);

                                worker.SetNotify(connectionInfo.SendData, msg);
                            }
                        }
                        else if (timeTablePacketItem.LastSent == DateTime.MinValue || (DateTime.Now - timeTablePacketItem.LastSent).TotalSeconds > Config.TransmitRetrySeconds)
                        {
                            // Enable sending the next message bafter our retry window
                            timeTablePacketItem.SendNextPacket = true;
                        }
                        else
                        {
                            timeTablePacketItem.SendNextPacket = false;
                        }
                    }

                    if (removeRecord == true)
                    {
                        removalMessages.Add(kv.Key);
                    }
                }

                // Removal is put off until the loop ends, because changing the dictionary while
                // enumerating it would throw.
                if (removalMessages != null)
                {
                    // Cleanup all expired entries
                    foreach (string packetIndex in removalMessages)
                    {
                        // Remove this entry
                        RemoveMessage(packetIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Removes a message with given address
        /// </summary>
        /// <param name="address">The address of a given message</param>
        protected void RemoveMessage(string address)
        {
            if (Config.EnableTransmissionLogging.Value)
            {
                EventLogger.LogEvent(String.Format("Removing Packet To {0}", address), LogLevel.Debug);
            }
            // Callers here hold cacheLock; any other caller must hold it too, because the
            // dictionary is not thread-safe.
            timetablePacketCache.Remove(address);
        }
        /// <summary>
        /// Packet Received Notification
        /// </summary>
        /// <param name="tcpConnectionInfo"> TCP Connection Information </param>
        /// <param name="data"> Packet </param>
        protected virtual void DataGot(TCPConnectionInfo tcpConnectionInfo, byte[] data)
        {
            // Untyped method - do nothing
        }

        /// <summary>
        /// Event Subscription for Data Received
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tcpChannel_DataGot(object sender, DataTransferEventArgs e)
        {
            DataGot(e.ConnectionInfo, e.Data);
        }

        /// <summary>
        /// Packet Sent Notification
        /// </summary>
        /// <param name="tcpConnectionInfo"> TCP Connection Information </param>
        /// <param name="data"> Packet </param>
        protected virtual void DataSent(TCPConnectionInfo tcpConnectionInfo, byte[] data)
        {
            // Untyped method - do nothing
        }

        /// <summary>
        /// Event Subscription for Data Sent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tcpChannel_DataSent(object sender, DataTransferEventArgs e)
        {
            DataSent(e.ConnectionInfo, e.Data);
        }

        /// <summary>
        /// TCPChannel Send Data Callback used when a message was either received at either end of the connection or waiting to receive the packet
        /// </summary>
        /// <param name="state">The state object</param>
        /// <param name="exception">Any exception that occurred</param>
        protected void TCPChannelSendDataCallback(object state, TorsalinException exception)
        {
            FlushConnectionState flushed = state as FlushConnectionState;

            // Returns without notifying when the state is not a finished flush, so no new pass is
            // started for a write that is still pending.
            if (flushed == null || flushed.WriteAsyncResult.IsCompleted == false)
            {
                if (Config.EnableTransmissionLogging.Value && flushed != null && flushed.ConnectionInfo != null)
                {
                    EventLogger.LogEvent(String.Format("Not Sent Packet To {0}:{1}", flushed.ConnectionInfo.ActiveConnectionState, flushed.ConnectionInfo.ActiveConnectionPort), LogLevel.Debug);
                }
                return;
            }

            // Failed writes are dropped without notice; the packet is retried through the retry
            // timing in ObserverAsyncWork.
            if (exception != null)
            {
                return;
            }

            // Each finished write asks for another pass over the cache.
            this.Notify();
        }
        #endregion
    }
}
