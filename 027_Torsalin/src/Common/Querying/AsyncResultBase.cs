using System;
using System.Threading;

namespace Torsalin.Common.Querying
{
    /// <summary>
    /// IAsyncResult for a request handled on a pool thread: the work runs at construction, the
    /// callback is invoked when it ends, and FetchResultsFromAsyncOperation waits for the result
    /// and rethrows the work's exception.
    /// </summary>
    public class AsyncResultBase<TRequest, TResult> : IAsyncResult, IDisposable
    {
        private readonly AsyncCallback callback;
        private readonly ManualResetEvent waitHandle = new ManualResetEvent(false);
        private TResult result;
        private Exception error;
        private volatile bool isCompleted;

        /// <summary>
        /// A result for work already finished.
        /// </summary>
        protected AsyncResultBase()
        {
            CompletedSynchronously = true;
            isCompleted = true;
            waitHandle.Set();
        }

        public AsyncResultBase(TRequest request, Func<TRequest, TResult> work, AsyncCallback callback, object asyncState)
        {
            this.callback = callback;
            AsyncState = asyncState;
            System.Threading.ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    result = work(request);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                isCompleted = true;
                waitHandle.Set();
                if (this.callback != null)
                    this.callback(this);
            });
        }

        public object AsyncState { get; private set; }

        public WaitHandle AsyncWaitHandle
        {
            get { return waitHandle; }
        }

        public bool CompletedSynchronously { get; private set; }

        public bool IsCompleted
        {
            get { return isCompleted; }
        }

        /// <summary>
        /// Waits for the work to end and returns its result, or throws its exception.
        /// </summary>
        public TResult FetchResultsFromAsyncOperation()
        {
            if (!isCompleted)
                waitHandle.WaitOne();
            if (error != null)
                throw error;
            return result;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                waitHandle.Close();
        }
    }
}
