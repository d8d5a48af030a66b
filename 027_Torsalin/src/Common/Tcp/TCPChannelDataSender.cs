/* 
 * TCPChannelDataSender.cs
 * Модуль для работы с отправляемыми данными tcp
 * Простой интервал времени для функций потока указан в миллисекундах
 * 
 * Описание функций:
 *  TCPChannelDataSender - основной конструктор, задает канал, имя потока
 *  Dispose - основная функция для освобождения памяти
 *  Start - запустить работу функций, если они были остановлены
 *  Stop - остановить работу функций, если это необходимо
 *  EnqueueData - поместить данные в очередь на отправку
 *  ThreadProc - основная процедура работы класса
*/

using System;
using System.Linq;
using System.Threading;
using System.Data.SqlClient;
using System.Collections.Generic;
using Torsalin.Exceptions;
using Torsalin.Common.Security;

namespace Torsalin.Common.Tcp
{
    /// <summary>
    /// Sends queued packets to every connection of a channel from one background thread, and
    /// reports each outcome through the request's callback. Callers add requests with EnqueueData,
    /// either at the head or at the tail of a shared linked list guarded by a lock, and set
    /// processEvent to wake the worker. ThreadProc wakes on that event, takes requests from the
    /// head until the list is empty, and sends each one over a snapshot of the channel's
    /// connections. Start must be called before anything is sent; it first stops any earlier worker
    /// and then creates fresh events and a new thread. Dispose stops the worker and closes
    /// processEvent.
    /// </summary>
    internal sealed class TCPChannelDataSender : IDisposable
    {
        #region class RequestToSendData

        /// <summary>
        /// Класс для хранения запроса на отправку данных
        /// </summary>
        private class RequestToSendData
        {
            #region Fields

            private TCPPacket tcpPacket;
            private TCPChannelSendDataCallback callback;
            private object state;
            /// <summary>
            /// Stays null when every send succeeds, so the callback's exception argument is null on
            /// success.
            /// </summary>
            private TorsalinException lastException;

            #endregion

            #region Constructors

            /// <summary>
            /// Конструктор класса
            /// </summary>
            /// <param name="tcpPacket"></param>
            /// <param name="callback"></param>
            /// <param name="state"></param>
            public RequestToSendData(TCPPacket tcpPacket, TCPChannelSendDataCallback callback, object state)
            {
                TCPPacket = tcpPacket;
                Callback = callback;
                State = state;
                // Stamps the packet when the request is built, which is also when it is queued. A
                // null packet throws here before anything is queued.
                this.tcpPacket.EnqueueTime = DateTime.Now;
            }

            #endregion

            #region Properties

            public byte[] Data
            {
                get { return this.tcpPacket.PacketData; }
            }

            public TCPPacket TCPPacket
            {
                get { return this.tcpPacket; }
                private set { this.tcpPacket = value; }
            }

            public TCPChannelSendDataCallback Callback
            {
                get { return this.callback; }
                private set { this.callback = value; }
            }

            public object State
            {
                get { return this.state; }
                private set { this.state = value; }
            }

            public TorsalinException LastException
            {
                get { return this.lastException; }
                set { this.lastException = value; }
            }

            #endregion
        }

        #endregion

        #region Fields

        /// <summary>
        /// Set once the first Dispose call has run, so a second Dispose call does nothing.
        /// </summary>
        private bool disposed = false;

        private readonly string name;
        private readonly TCPChannel channel;

        private Thread thread;
        /// <summary>
        /// Both events are created again on each Start. They stay null until the first Start.
        /// </summary>
        private ManualResetEvent processEvent;
        private ManualResetEvent stopEvent;

        private readonly IMessageAbstract messageTo;

        /// <summary>
        /// Shared by callers and the worker thread. Touch it only while holding
        /// queueListLockObject.
        /// </summary>
        private readonly LinkedList<RequestToSendData> queueList = new LinkedList<RequestToSendData>();
        private readonly object queueListLockObject = new object();

        #endregion
        
        #region Constructors

        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="channel">TCPChannel</param>
        /// <param name="name">Название потока</param>
        public TCPChannelDataSender(TCPChannel channel, string name)
        {
            this.name = name;
            this.channel = channel;
        }
        
        #endregion

        #region Functions

        #region Base Functions

        /// <summary>
        /// Реализация IDisposable
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.Collect();
        }

        /// <summary>
        /// Реализация IDisposable
        /// </summary>
        /// <param name="disposing">disposing</param>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Only the explicit Dispose path passes true, so the worker is stopped and the
                // event is closed only there.
                if (disposing)
                {
                    Stop();
                    if (processEvent != null)
                    {
                        processEvent.Close();
                    }
                }
            }

            disposed = true;
        }

        #endregion

        #region Service functions

        /// <summary>
        /// Старт работы функций
        /// </summary>
        public void Start()
        {
            // Restarting first joins any running worker, so two threads never drain the same list.
            Stop();

            // Requests queued before Start set no event, because processEvent was still null. The
            // new thread sleeps until a later EnqueueData sets the event or Stop sets stopEvent.
            processEvent = new ManualResetEvent(false);
            stopEvent = new ManualResetEvent(false);

            thread = new Thread(this.ThreadProc);

            thread.Name = name;
            thread.IsBackground = true;

            thread.Start();
        }

        /// <summary>
        /// Завершение работы потока
        /// </summary>
        private void Stop()
        {
            // The stopEvent check keeps a second Stop from signalling again and joining twice.
            if ((thread != null && thread.IsAlive) && !stopEvent.WaitOne(0, false))
            {
                stopEvent.Set();
                // Blocks the caller until the worker leaves ThreadProc. The inner loop does not
                // look at stopEvent, so the join also waits for the list to drain.
                thread.Join();
            }
        }

        #endregion

        #region Data Functions

        /// <summary>
        /// функция поставить на отправку асинхронно данные
        /// </summary>
        /// <param name="tcpPacket">Данные для отправки</param>
        /// <param name="callback">callback</param>
        /// <param name="state">state</param>
        /// <param name="enqueueFirst">enqueueFirst</param>
        /// <param name="useIdle">useIdle</param>
        public bool EnqueueData(TCPPacket tcpPacket, TCPChannelSendDataCallback callback, object state, bool enqueueFirst, bool useIdle = true)
        {
            RequestToSendData request = new RequestToSendData(tcpPacket, callback, state);
            lock (queueListLockObject)
            {
                // With [A, B] queued, enqueueFirst=true puts C in front to give [C, A, B]. False
                // gives [A, B, C].
                if (enqueueFirst)
                    queueList.AddFirst(request);
                else
                    queueList.AddLast(request);
            }
            if (processEvent != null)
                processEvent.Set();
            // Always returns true, even when no worker is running.
            return true;
        }
        #endregion

        #region ThreadProc

        /// <summary>
        /// Главный рабочий поток канала
        /// </summary>
        private void ThreadProc()
        {
            WaitHandle[] events = new WaitHandle[] { stopEvent, processEvent };
            // WaitAny returns the lowest signalled index. When stop and process are both set, 0
            // wins and the loop ends without draining the list.
            while (WaitHandle.WaitAny(events) != 0)
            {
                // Resetting before the drain means a request added mid-drain sets the event again,
                // so the worker takes another pass and the request is not missed.
                processEvent.Reset();
                while (true)
                {
                    RequestToSendData request;
                    // The lock covers only the removal of the head, so a slow Send never blocks
                    // EnqueueData.
                    lock (queueListLockObject)
                    {
                        if (queueList.Count == 0)
                            break;
                        request = queueList.First.Value;
                        queueList.RemoveFirst();
                    }
                    // Данные уходят по всем соединениям канала
                    try
                    {
                        TCPConnectionInfo[] connections;
                        // Copies the connections under the channel's lock so the sends run outside
                        // it.
                        lock (channel.Connections)
                            connections = channel.Connections.ToArray();
                        foreach (TCPConnectionInfo connection in connections)
                            channel.Send(connection, request.Data);
                        // Counted only when the send to every connection succeeded. A failure on
                        // one connection skips the connections after it for this request.
                        request.TCPPacket.SendCount++;
                    }
                    catch (Exception ex)
                    {
                        // Wraps the error and goes on with the next request, so one failing packet
                        // does not stop the worker.
                        request.LastException = new TorsalinException(ex.Message, ex);
                    }
                    // Runs on the worker thread, and the next request waits until the callback
                    // returns.
                    if (request.Callback != null)
                        request.Callback(request.State, request.LastException);
                }
            }
        }

        #endregion
        #endregion
    }
}
