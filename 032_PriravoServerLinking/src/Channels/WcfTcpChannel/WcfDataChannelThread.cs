/*
 * Sends queued messages through a WcfTcpChannelService one at a time, in enqueue order, on a
 * BackgroundWorker. AddToQueue and the worker both use the queue's SyncRoot lock. AddToQueue
 * enqueues and starts the worker if it is idle. The worker dequeues until the queue is empty, then
 * returns, and the completion handler starts a new run if messages arrived in the meantime. A
 * failed send goes to FailCallback as a LinkingTransferException, or is only logged when no
 * callback is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Priravo.Server.Linking.Model;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Queue;

namespace Priravo.Server.Linking.Channels.WcfTcpChannel
{
    public class WcfDataChannelThread : IDisposable
    {
        private BackgroundWorker thread = new BackgroundWorker();
        private Queue<TorsalinRawMessage> messages = new Queue<TorsalinRawMessage>();
        private WcfTcpChannelService client;
        /// <summary>
        /// Invoked on the worker thread with the message that failed and the cause; other
        /// exceptions are wrapped before it is called.
        /// </summary>
        public Action<TorsalinRawMessage, LinkingTransferException> FailCallback;
        public WcfDataChannelThread(WcfTcpChannelService cl)
        {
            thread.DoWork += thread_DoWork;
            thread.RunWorkerCompleted += thread_RunWorkerCompleted;
            thread.WorkerSupportsCancellation = true;
            client = cl;
        }

        void thread_DoWork(object sender, DoWorkEventArgs e)
        {
            while (!thread.CancellationPending)
            {
                try
                {
                    TorsalinRawMessage mes = null;
                    int count;
                    lock (((ICollection)messages).SyncRoot)
                    {
                        // An empty queue ends this run of the worker, and
                        // thread_RunWorkerCompleted decides whether another run is needed.
                        if (messages.Count == 0)
                            return;
                        mes = messages.Dequeue();
                        // Read inside the lock, so it is the number of messages still waiting
                        // after this one, as logged below.
                        count = messages.Count;
                    }
                    try
                    {
                        client.SendData(mes);
                        RC.Get<ILog>().Info(string.Format("Объект \"{2}\" для абонента \"{1}\" передан, осталось: {0}", count, mes.TotalDestintaion, mes.DataObject == null ? "null" : mes.DataObject.GetType().Name), true);
                    }
                    catch (LinkingTransferException ex)
                    {
                        if (FailCallback != null)
                        {
                            FailCallback(mes, ex);
                        }
                        else
                        {
                            RC.Get<ILog>().Info(string.Format("Ошибка при передаче по WcfDataTransfer. Result={0}. Reason={1}", ex.Result, ex.InnerException), true);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (FailCallback != null)
                        {
                            // Any failure that is not already a LinkingTransferException is
                            // reported as CouldNotToConnectToRemoteAbonent, with the original
                            // exception as inner.
                            FailCallback(mes, new LinkingTransferException(TorsalinRawTicketResultFull.CouldNotToConnectToRemoteAbonent, ex));
                        }
                        else
                            RC.Get<ILog>().Info(string.Format("Ошибка при передаче по WcfDataTransfer. Result={0}. Reason={1}", TorsalinRawTicketResultFull.CouldNotToConnectToRemoteAbonent, ex.InnerException), true);
                    }
                }
                catch (LinkingTransferException ex)
                {
                    RC.Get<ILog>().Info(string.Format("Ошибка при передаче по WcfDataTransfer. Result={0}. Reason={1}", ex.Result, ex.InnerException), true);
                }
                catch (Exception ex)
                {
                    RC.Get<ILog>().Error(ex, true);
                }
            }
        }

        void thread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Messages queued while the worker was finishing are picked up by a new run.
            lock (((ICollection)messages).SyncRoot)
            {
                // BackgroundWorker clears IsBusy before it raises RunWorkerCompleted, so the
                // worker can be restarted from this handler. The lock stops AddToQueue from
                // starting it at the same moment.
                if (messages.Count > 0 && !thread.IsBusy)
                    thread.RunWorkerAsync();
            }
        }

        public int AddToQueue(TorsalinRawMessage msg)
        {
            int count;
            lock (((ICollection)messages).SyncRoot)
            {
                messages.Enqueue(msg);
                count = messages.Count;
                // RunWorkerAsync throws when the worker is already running, so it is started only
                // when idle. A running worker picks up the new message anyway.
                if (!thread.IsBusy)
                    thread.RunWorkerAsync();
            }
            // The returned value is the queue length including the message just added.
            return count;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isdisposing)
        {
            thread.Dispose();
        }

        #endregion
    }
}
