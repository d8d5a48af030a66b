/*
 * State and PooledTime have setters, so code outside the task can update them.
 */
using System;

namespace Torsalin.Common.Threading
{
    public interface IRunnable
    {
        string Name { get; }
        TaskState State { get; set; }
        DateTime PooledTime { get; set; }
        void Run();
    }
}
