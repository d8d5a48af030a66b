/*
 * Mutable record of one writer's parsed settings: its name and its ordered list of receiver
 * references. The parser fills it from a logging-writer element and passes it straight to the
 * LogWriter constructor.
 */
using System.Collections.Generic;

namespace Torsalin.Common.Logging
{
    public class LogWriterInfo
    {
        private string name_;
        /// <summary>
        /// Built by the parser with one entry per distinct receiver name. A repeated name keeps the
        /// last occurrence.
        /// </summary>
        private IList<LogReceiverRefInfo> logReceivers;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LogWriterInfo()
        {
        }

        public string Name
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.name_;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.name_ = value;
            }
        }

        public IList<LogReceiverRefInfo> LogReceivers
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.logReceivers;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.logReceivers = value;
            }
        }
    }
}
