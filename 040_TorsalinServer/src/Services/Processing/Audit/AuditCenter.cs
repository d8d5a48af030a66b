/*
 * Writes an audit record for each entity change that the processing center reports and that an
 * audit filter selects. Start loads every AuditConfiguration row into the filter list, then
 * registers this instance as a listener through a ClientSubscription; both steps use one UserInfo
 * that later audit saves reuse. Update looks up the filter for the changed entity's type and
 * checks its state against the filter's Triggers. It then builds an Audit row from the entry and
 * the entity key and saves it back through the same processing center. Stop unsubscribes and
 * clears the filters so that a later Start reloads them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Data.Common.Model;
using Torsalin.Common.Enums;
using Torsalin.Common.Environment;
using Torsalin.Common.Logging;
using Torsalin.Common.Querying;
using AuditRecord = Data.Common.Model.Audit;


namespace Torsalin.Server.Services.Processing.Audit
{
    class AuditCenter : IContextListener, IAuditCenter, IDisposable
    {
        private bool isCreated = false;
        /// <summary>
        /// Keeps the rows read by the last Start; Update reads only auditFilters.
        /// </summary>
        private List<AuditFilter> auditConfigurationList;
        private IProcessingCenter processingCenter;
        private Logger log;
        private UserInfo userInfo;
        private ClientSubscription subscription;
        private bool disposed;
        private readonly List<AuditFilter> auditFilters = new List<AuditFilter>();

        public AuditCenter(IProcessingCenter processingCenter)
        {
            this.processingCenter = processingCenter;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The disposed flag makes repeat calls do nothing; the subscription is disposed only if
        /// Stop has not already set it to null.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (subscription != null)
                {
                    subscription.Dispose();
                    subscription = null;
                }
                disposed = true;
            }
        }

        /// <summary>
        /// Reads the audit filters from the AuditConfiguration rows and subscribes to every change
        /// of the processing center; a second Start does nothing.
        /// </summary>
        public void Start()
        {
            if (isCreated) return;
            log = Logger.GetLogger(typeof(AuditCenter));
            userInfo = new UserInfo();
            if (UseAuditConfiguration)
            {
                // The query lambda returns its argument unchanged, so every AuditConfiguration row
                // becomes a filter.
                auditConfigurationList = processingCenter.GetObjects<AuditConfiguration>(userInfo, q => q, null, true)
                    .Select(c => new AuditFilter { ObjectType = c.ObjectType, Triggers = c.Triggers }).ToList();
                auditFilters.AddRange(auditConfigurationList);
            }
            // The filters are loaded before subscribing, so the first reported change is already
            // matched against them.
            Subscribe();
            isCreated = true;
        }

        public void Stop()
        {
            UnSubscribe();
            auditFilters.Clear();
            isCreated = false;
        }

        /// <summary>
        /// Saves an audit record for a change of an audited type whose state is named in the
        /// filter's Triggers (an empty Triggers audits every state).
        /// </summary>
        public void Update(EntityStateEntry entry)
        {
            Type type = entry.Entity.GetType();
            // The first matching filter wins, and a configuration may name the type either by full
            // or short name; a type with no filter is not audited.
            AuditFilter filter = auditFilters.FirstOrDefault(f => f.ObjectType == type.FullName || f.ObjectType == type.Name);
            // Triggers is tested as a substring: with Triggers "Added,Deleted", a Modified entry
            // returns here and an Added one is saved.
            if (filter == null || (!String.IsNullOrEmpty(filter.Triggers) && !filter.Triggers.Contains(entry.State.ToString())))
                return;
            // A failing save is logged and swallowed, so an audit error never reaches the code
            // that reported the change.
            try
            {
                processingCenter.SaveObjects(userInfo, PrepareAuditObject(entry, filter), null, true);
            }
            catch (Exception ex)
            {
                log.Error("Audit of " + type.FullName + " failed", ex);
            }
        }

        /// <summary>
        /// Always returns true and discards assignments, so Start always reads the configuration
        /// table.
        /// </summary>
        public bool UseAuditConfiguration
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        private void Subscribe()
        {
            subscription = new ClientSubscription(this);
            processingCenter.Subscribe(userInfo, subscription, null, true);
        }

        private void UnSubscribe()
        {
            if (subscription != null)
            {
                processingCenter.Unsubscribe(userInfo, subscription, null, true);
                subscription = null;
            }
        }

        /// <summary>
        /// The filter is optional and defaults to null; remark and changes come from the entry's
        /// audit template when it has one.
        /// </summary>
        private object PrepareAuditObject(EntityStateEntry entry, AuditFilter auditFilter = null)
        {
            Type type = entry.Entity.GetType();
            // A composite key (5, "A") becomes ObjectId "5,A"; an entity without key values gets
            // null.
            EntityKey key = processingCenter.GetEntityKey(entry.Entity);
            return new AuditRecord
            {
                AuditId = Guid.NewGuid(),
                ObjectType = type.FullName,
                ObjectId = key != null && key.EntityKeyValues != null ? String.Join(",", key.EntityKeyValues.Select(v => Convert.ToString(v.Value))) : null,
                UserId = entry.UserId,
                Date = DateTime.Now,
                ActionId = (int)(entry.State == EntityState.Added ? AuditActionEnum.AddedEntity
                    : entry.State == EntityState.Deleted ? AuditActionEnum.DeletedEntity : AuditActionEnum.ModifiedEntity),
                EntityName = type.Name,
                Remark = entry.AuditTemplate != null ? entry.AuditTemplate.Remark : null,
                Changes = entry.AuditTemplate != null ? entry.AuditTemplate.Changes : null
            };
        }
    }
}
