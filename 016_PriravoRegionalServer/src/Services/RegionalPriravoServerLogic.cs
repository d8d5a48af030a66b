/*
 * Runs the regional server service and the background triggers it owns. InitializeService creates
 * and starts the users and part-number clearing triggers, and only builds the delete-queue and
 * big-number triggers. StartService logs errors from both built triggers and starts the big-number
 * trigger when the delete-queue trigger completes. The delete-queue trigger runs only through
 * SetPauseResumeDeleteQueueByDataDeleteTrigger. StartService and that method use the trigger
 * fields without null checks, so InitializeService must run before either of them.
 */
using System;
using System.Linq;
using System.Threading;
using Priravo.Regional.Server.Triggers;
using Torsalin.Server;
using Priravo.Common;
using System.Collections.Generic;

namespace Priravo.Regional.Server.Services
{
    public class RegionalPriravoServerLogic : ServiceBasis
    {
        private          DeleteQueueByDataDeleteTrigger delQueueTrigger;
        private          FiresBigNumberTrigger          firesBigNumberTrigger;
        /// <summary>
        /// Single-slot semaphore. PrepareStop waits up to 5000 ms to take it, then continues
        /// whether or not it got the slot.
        /// </summary>
        public SemaphoreSlim DbReadLocker { get; private set; } = new SemaphoreSlim(1, 1);
        public string ProcessingCenterName { get; set; }
        public string CommonProcessingCenterName { get; set; }
        public string ExecutorServiceName { get; set; }

        protected override void InitializeService()
        {
            var clearFiresUsersTrigger = new ClearFiresUsersTrigger();
            var clearOtherPartNumberTrigger = new ClearOtherPartNumberTrigger();
            clearFiresUsersTrigger.Start();
            clearOtherPartNumberTrigger.Start();
            delQueueTrigger = new DeleteQueueByDataDeleteTrigger();
            firesBigNumberTrigger = new FiresBigNumberTrigger();
        }

        protected override void StartService()
        {
            delQueueTrigger.SubscribeOnError(e => SendMessageToLog(e.ToString()));
            firesBigNumberTrigger.SubscribeOnError(e => SendMessageToLog(e.ToString()));

            // Chains the triggers, so the big-number trigger starts only after a delete-queue run
            // completes.
            delQueueTrigger.SubscribeOnCompleted(() => firesBigNumberTrigger.Start());
        }

        public void SetPauseResumeDeleteQueueByDataDeleteTrigger(bool state)
        {
            SendMessageToLog(state
                                 ? $"Удаление данных запущено пользователем на сервере"
                                 : $"Удаление остановлено пользователем на сервере");

            if (state)
                delQueueTrigger.Start();
            else
                delQueueTrigger.Stop();
        }

        protected override void PrepareStop()
        {
            SendMessageToLog($"{Name} PrepareStop");
            delQueueTrigger?.Stop();
            // Runs after the delete-queue trigger is stopped, so shutdown waits for a current
            // holder of the slot for at most five seconds.
            DbReadLocker?.Wait(5000);
            SendMessageToLog($"{Name} PrepareStop_completed");
        }

        protected override void StopService()
        {
            delQueueTrigger?.Dispose();
            firesBigNumberTrigger?.Dispose();
            SendMessageToLog($"{Name} StopService Completed");
        }

        protected override void UnInitializeService()
        {
        }

        public List<string> SubjectCodes { get; set; }

        public List<string> SubjectCodesTrimmed
        {
            get
            {
                // Throws if SubjectCodes is null. Entries that are empty after trimming are
                // dropped.
                return SubjectCodes.Select(x => x.Trim(TrimSymbolsHelper.TrimSymbols.ToArray()))
                                   .Where(x => !string.IsNullOrEmpty(x))
                                   .ToList();
            }
        }

        /// <summary>
        /// A null list gives false. An entry made only of trim symbols counts here, even though
        /// SubjectCodesTrimmed would drop it.
        /// </summary>
        public bool IsSubjectCodesSet => SubjectCodes?.Any(x => !string.IsNullOrEmpty(x)) ?? false;
    }
}
