/*
 * Receives change notifications from the server and queues them for a local reader. The
 * synchronous Update and the BeginUpdate/EndUpdate pair both route into WorkToBeDone. That method
 * copies the entry into a new EntityStateEntry, appends it to ChangeEvents while holding
 * ChangeEventsSyncObject, and signals UpdateEvent. Any code that reads ChangeEvents must take the
 * same lock, because callbacks can arrive concurrently.
 */
using System;
using System.Collections.Generic;

namespace Data.Common.Client
{
    using System.Threading;
    using System.Collections.Generic;

    using Data.Common.Client.WcfCommon;

    using global::Torsalin.Common.Querying;

    using global::Torsalin.Exceptions;

    using ThreadPoolException = global::Torsalin.Common.Threading.ThreadPoolException;

    /// <summary>
    /// Multiple concurrency lets several callbacks run at once on channel threads, not on the
    /// caller's synchronization context, which is why WorkToBeDone locks.
    /// </summary>
    [System.ServiceModel.CallbackBehaviorAttribute(ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class ClientContextCallback : IWcfContextDataServiceCallback
    {
        /// <summary>
        /// An AutoResetEvent wakes one waiter per Set, so several additions between waits produce a
        /// single signal.
        /// </summary>
        public AutoResetEvent UpdateEvent { get; set; }
        public List<EntityStateEntry> ChangeEvents { get; set; }

        public object ChangeEventsSyncObject { get; private set; }

        public ClientContextCallback()
        {
            UpdateEvent = new AutoResetEvent(false);
            ChangeEvents = new List<EntityStateEntry>();
            ChangeEventsSyncObject = new object();
        }

        public UpdateResponse Update(UpdateSolicit request)
        {
            UpdateResponse response = WorkToBeDone(request);
            return response;
        }

        public IAsyncResult BeginUpdate(UpdateSolicit request, AsyncCallback callback, object asyncState)
        {
            IAsyncResult ar = new AsyncResultBase<UpdateSolicit, UpdateResponse>(
                request, WorkToBeDone, callback, asyncState);
            return ar;
        }

        public UpdateResponse EndUpdate(IAsyncResult result)
        {
            UpdateResponse response = null;
            // A result not created by BeginUpdate gives null instead of an exception.
            var typedAr = result as AsyncResultBase<UpdateSolicit, UpdateResponse>;
            if (null != typedAr)
            {
                response = typedAr.FetchResultsFromAsyncOperation();
            }

            return response;
        }

        private UpdateResponse WorkToBeDone(UpdateSolicit request)
        {
            UpdateResponse result = new UpdateResponse();
            // A null request, entry or entity returns an empty response and queues nothing.
            if (null == request || null == request.entry || null == request.entry.Entity)
            {
                return result;
            }

            try
            {
                EntityStateEntry changeEvent = new EntityStateEntry(request.entry.Entity, request.entry.State);
                lock (ChangeEventsSyncObject)
                {
                    ChangeEvents.Add(changeEvent);
                    // Setting the event inside the lock means a woken reader already finds the
                    // entry in the list.
                    UpdateEvent.Set();
                }
            }
            catch (ThreadPoolException)
            {
                // ThreadPoolException is rethrown as is; every other failure is wrapped in
                // TorsalinException.
                throw;
            }
            catch (Exception ex)
            {
                throw new TorsalinException("Ошибка обработки извещения о новом состоянии объекта.", ex);
            }
            return result;
        }

    }
}
