/*
 * Runs a schedule pooler as a server service. On initialize, any schedules left in the service's
 * config file are read into a separate scheduler that is never started, and are only logged as
 * removed. A fresh Pooler is then built from WaitTimeout, MaxTaskCount and ExecutorServiceName,
 * and start and stop are passed through to it. On uninitialize, each schedule still held is
 * serialized with the Extension header or footer and written back to that file. The three settings
 * are read only in InitializeService, so they must be set before it runs.
 */
using System.Collections.Generic;
using Torsalin.Common.Scheduling;
using Torsalin.Server.Parsing;
using System.ServiceModel;
using Torsalin.Server.Management;
using System.IO;
using Torsalin.Common.Logging;
using Torsalin.Common.Logging.Exceptions;
using Torsalin.Common.Utils;
using System.Collections;
using Torsalin.Server.Data;
using Torsalin.Server.Models;

namespace Torsalin.Server.Services.Scheduling
{
    public class SchedulerService : ServiceBasis
    {
        private IScheduler scheduler;

        private uint maxTaskCount;

        private string executorServiceName;

        private int waitTimeout;
        
        private IDictionary extension;

        Logger log = Logger.GetLogger(typeof(SchedulerService));

        public SchedulerService()
        {
            
        }

        public uint MaxTaskCount
        {
            get { return maxTaskCount; }
            set { maxTaskCount = value; }
        }

        public int WaitTimeout
        {
            get { return waitTimeout; }
            set { waitTimeout = value; }
        }

        public string ExecutorServiceName
        {
            get { return executorServiceName; }
            set { executorServiceName = value; }
        }

        public IDictionary Extension
        {
            get { return extension; }
            // The setter dereferences scheduler, so it can only be used after InitializeService
            // has created the pooler; each current schedule is serialized again with the new
            // extension.
            internal set 
            { 
                extension = value;
                IXmlSerialize xmlS = scheduler.GetScheduleSerializer();
                foreach (ISchedule item in scheduler.GetSchedules())
                {
                    xmlS.Serialize(item);
                    xmlS.AddHeaderOrFooter(item, extension);
                }
            }
        }

        protected override void InitializeService()
        {
            if (File.Exists(ServiceConfig.ConfigFile))
            {
                // The schedules read here are only logged, never handed to the pooler, so none of
                // them from the last shutdown runs again.
                foreach (ISchedule item in Scheduler.New(WaitTimeout, MaxTaskCount, ExecutorServiceName).ReadFromFile(ServiceConfig.ConfigFile).GetSchedules())
                {
                    log.Warn("Untreated scheduled item [{0}] have been removed.", item.GetCommandSource());
                }
            }

            // Created after the file is read, so the new pooler starts with no schedules.
            scheduler = new Pooler(WaitTimeout, MaxTaskCount, ExecutorServiceName);
        }

        protected override void StartService()
        {
            if (scheduler != null)
                scheduler.Start();
        }

        protected override void StopService()
        {
            if (scheduler != null)
                scheduler.Stop();
        }

        protected override void UnInitializeService()
        {
            IXmlSerialize xmlS = scheduler.GetScheduleSerializer();
            foreach (ISchedule item in scheduler.GetSchedules())
            {
                log.Info("Writing scheduled commands [{0}] into scheduler config file.", item.GetCommandSource());
                // A parse failure on one schedule is logged and skipped, so the remaining
                // schedules are still serialized and the file is still written.
                try
                {
                    xmlS.Serialize(item);
                    xmlS.AddHeaderOrFooter(item, extension);
                }
                catch (IosCommandParsingException ex)
                {
                    log.Error(ex.InnerException.ToString());
                }
            }

            scheduler.WriteToFile(ServiceConfig.ConfigFile);

            if (scheduler != null)
                scheduler.Dispose();
        }

        public override List<object> GetState()
        {
            return base.GetState();
        }
    }
}
