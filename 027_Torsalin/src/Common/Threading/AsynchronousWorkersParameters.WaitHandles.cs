using System.Collections.Generic;
using System.Threading;

namespace Torsalin.Common.Threading
{
    public partial class AsynchronousWorkersParameters
    {
        private readonly List<WaitHandle> waitHandleList = new List<WaitHandle>();

        /// <summary>
        /// The events the worker thread waits on: the parent's stop event first, then new work.
        /// </summary>
        public List<WaitHandle> WaitHandleList { get { return this.waitHandleList; } }

        public WaitHandle[] WaitHandles { get { return this.waitHandleList.ToArray(); } }
    }
}
