using System;
using System.Collections.Generic;
using System.Threading;
using Data.Galretia.Client.WcfYasenEntities;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;

namespace Data.Galretia.Model
{
    /// <summary>
    /// Receives the server's change notices for this model's client context; the same job as
    /// Data.Common.Client.ClientContextCallback does for the common model. Notices may run on any
    /// thread at once, so ChangeEvents must only be touched under ChangeEventsSyncObject.
    /// </summary>
    [System.ServiceModel.CallbackBehaviorAttribute(ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class ClientContextCallback : IWcfContextDataServiceCallback
    {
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
            return WorkToBeDone(request);
        }

        public IAsyncResult BeginUpdate(UpdateSolicit request, AsyncCallback callback, object asyncState)
        {
            return new AsyncResultBase<UpdateSolicit, UpdateResponse>(request, WorkToBeDone, callback, asyncState);
        }

        public UpdateResponse EndUpdate(IAsyncResult result)
        {
            var typedAr = result as AsyncResultBase<UpdateSolicit, UpdateResponse>;
            return typedAr == null ? null : typedAr.FetchResultsFromAsyncOperation();
        }

        private UpdateResponse WorkToBeDone(UpdateSolicit request)
        {
            UpdateResponse result = new UpdateResponse();
            if (null == request || null == request.entry || null == request.entry.Entity)
                return result;
            try
            {
                EntityStateEntry changeEvent = new EntityStateEntry(request.entry.Entity, request.entry.State);
                lock (ChangeEventsSyncObject)
                {
                    ChangeEvents.Add(changeEvent);
                    UpdateEvent.Set();
                }
            }
            catch (Torsalin.Common.Threading.ThreadPoolException)
            {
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
