using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torsalin.Common.Logging;
using Torsalin.Server.Services.Net.Translation;
using System.Xml;

namespace Torsalin.Server.Services.Net
{
    /// <summary>
    /// Ж: Сервис перенаправлений между сетевыми портами(источник-получатель).
    /// </summary>
    public class TranslationService : ServiceBasis
    {
        List<BaseConnectionWorker> connectionWorkers;
        
        Logger log;

        int BufferLength_;
        XmlElement Configuration_;
        
        protected override void InitializeService()
        {
            // Workers are built and initialized here, before StartService, so Start, Stop and
            // UnInitialize always act on the same list.
            connectionWorkers = CreateConnectionWorkers();

            foreach (BaseConnectionWorker connectionWorker in connectionWorkers)
            {
                // The service name is set as the prefix before Initialize, so log lines written
                // during initialization already carry it.
                connectionWorker.LogPrefix = Name;
                connectionWorker.Initialize();
            }
        }

        protected override void StartService()
        {
            // A worker's Start waits on its source and bridge and sleeps between steps, so each runs
            // on its own thread and the server's start goes on.
            foreach (BaseConnectionWorker connectionWorker in connectionWorkers)
            {
                BaseConnectionWorker worker = connectionWorker;
                new Thread(() =>
                {
                    try { worker.Start(); }
                    catch (Exception e) { Logger.MainLog.Error(Name + ": relay worker failed", e); }
                }) { IsBackground = true }.Start();
            }
        }

        protected override void StopService()
        {
            foreach (BaseConnectionWorker connectionWorker in connectionWorkers)
            {
                connectionWorker.Stop();
            }
        }

        protected override void UnInitializeService()
        {
            foreach (BaseConnectionWorker connectionWorker in connectionWorkers)
            {
                connectionWorker.UnInitialize();
            }
        }

        
        /// <summary>
        /// Ж: Создание рабочих. Одна пара между источник-получатель == 1 worker.
        /// </summary>
        List<BaseConnectionWorker> CreateConnectionWorkers()
        {
            List<BaseConnectionWorker> workers = new List<BaseConnectionWorker>();


            // Each child element of the configuration element is one source-to-destination pair and gets
            // its own worker; comment and text nodes are skipped.
            foreach (XmlElement element in Configuration.ChildNodes.OfType<XmlElement>())
            {
                BaseConnectionWorker connectionWorker = new BaseConnectionWorker(element);
                
                workers.Add(connectionWorker);
            }

            return workers;
        }

        public int BufferLength
        {
            get { return BufferLength_; }
            set{  BufferLength_ = value;}
        }
        public XmlElement Configuration
        {
            // Read from the service config's extra element of class ConfigurationContext.
            get { return Configuration_ ?? (ConfigurationContext == null ? null : ConfigurationContext.CurrentSection); }
            set{  Configuration_ = value;}
        }
    }
}
