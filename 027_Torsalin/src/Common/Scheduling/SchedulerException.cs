/*
 * Signals broken scheduler rules, such as too many tasks or a duplicate runnable.
 */
using System;

namespace Torsalin.Common.Scheduling
{
    [Serializable]
    public class SchedulerException : Exception
    {
        public SchedulerException(string message)
            : base(message)
        {
        }
    }
}
