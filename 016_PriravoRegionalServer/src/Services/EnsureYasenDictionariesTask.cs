/*
 * Implements IRunnable with a fixed task name, a settable task state and pooled time, and a
 * settable processing center name.
 */
using System;
using Torsalin.Common.Threading;


namespace Priravo.Regional.Server.Services
{
    internal class EnsureYasenDictionariesTask : IRunnable
    {
        public string ProcessingCenterName { get; set; }

        public void Run()
        {
        }

        private void ensurePeopleTypes()
        {
        }

        private void ensureTechnicTypes()
        {
        }


        /// <summary>
        /// The name is a constant, the same for every instance whatever ProcessingCenterName holds.
        /// </summary>
        public string Name => "EnsureYasenDictionariesTask";

        public TaskState State { get; set; }

        public DateTime PooledTime { get; set; }
    }
}
