/*
 * Bundles the three name-keyed tables that a parse produces: writers, receivers and readers. The
 * parser reads the LogReceivers table of a previous configuration to reuse receivers by name. The
 * parameterless constructor leaves all three tables null.
 */
using System;
using System.Collections;

namespace Torsalin.Common.Logging
{
    public class LoggerConfiguration : ICloneable
    {
        private Hashtable logWriters;
        private Hashtable logReceivers;
        private Hashtable logReaders;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LoggerConfiguration()
        {
        }

        /// <summary>
        /// The tables are stored as given, not copied, so later changes to them by the caller show
        /// through these properties.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LoggerConfiguration(Hashtable logWriters, Hashtable logReceivers, Hashtable logReaders)
        {
            this.logWriters = logWriters;
            this.logReceivers = logReceivers;
            this.logReaders = logReaders;
        }

        public Hashtable LogWriters
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.logWriters;
            }
        }

        public Hashtable LogReceivers
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.logReceivers;
            }
        }

        public Hashtable LogReaders
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.logReaders;
            }
        }

        /// <summary>
        /// MemberwiseClone copies only the three table references, so the clone and the original
        /// share the same Hashtable instances and the objects inside them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
