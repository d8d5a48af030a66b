/*
 * Lifecycle service that publishes the server's statistic manager through RC as IStatistic; report
 * tasks read it to send audit events. InitializeService obtains the logger. StartService creates a
 * base and a statistic unit of work and disposes them, then builds a StatisticManager for
 * ProcessingCenterName and registers it. StopService unregisters it and releases the collector,
 * which Dispose also releases.
 */
using System;

using Torsalin.Common;
using Torsalin.Common.Logging;
using Torsalin.Common.Management;
using Torsalin.Environment;
using Torsalin.Interfaces.Statistic;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Management;
using Torsalin.Server.Services.Statistic;

namespace Torsalin.Server.Services.Statistic
{
    public class StatisticService : ServiceBasis, IDisposable
    {
        #region Constructors

        public StatisticService()
            : base()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read once by StartService; because the manager receives the string reference at that
        /// moment, a later assignment does not reach the registered manager.
        /// </summary>
        public String ProcessingCenterName { get; set; }

        public String ServerName { get; set; }

        public Int32 FlushIntervalSec { get; set; }

        public Int32 CasheCountSize { get; set; }

        #endregion

        #region Private Fields

        Logger log;

        private IStatisticCollector statisticCollector;

        private StatisticManager statistic;

        private String connectionTypeName;

        private String connectionString;

        private Int32 flushIntervalSec;
        private Int32 casheCountSize;

        bool disposed;

        #endregion

        #region ServiceExtension

        protected override void InitializeService()
        {
            this.log = Logger.GetLogger(this.GetType());
        }

        protected override void StartService()
        {
            // The statistic unit of work is built on the base one, and the nested using disposes
            // it first.
            using (BaseUnitOfWork baseUnitOfWork = new BaseUnitOfWork())
            using (StatisticUnitOfWork statisticUnitOfWork = new StatisticUnitOfWork(baseUnitOfWork))
            {
            }

            // The modules take the server's statistic from RC (IStatistic).
            this.statistic = new StatisticManager(this.ProcessingCenterName);
            RC.Register<IStatistic>(this.statistic);
        }

        protected override void StopService()
        {
            // Unregisters only while RC still holds this service's own manager, so an IStatistic
            // that replaced it stays registered.
            if (this.statistic != null && RC.GetUnsafe<IStatistic>() == this.statistic)
                RC.Unregister<IStatistic>();
            this.statistic = null;

            // StopService and Dispose both release the collector and clear the field, so whichever
            // runs second skips it.
            if (this.statisticCollector != null)
            {
                ((IDisposable)this.statisticCollector).Dispose();
                this.statisticCollector = null;
            }
        }

        protected override void UnInitializeService()
        {
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes repeated calls no-ops; the RC registration is not touched here,
        /// only in StopService.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (this.statisticCollector != null)
                    {
                        ((IDisposable)this.statisticCollector).Dispose();
                        this.statisticCollector = null;
                    }
                }

                disposed = true;
            }
        }

        #endregion
    }
}
