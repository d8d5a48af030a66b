using System;
using System.Runtime.Serialization;
using System.Data;

namespace Torsalin.Common.Querying
{
    /// <summary>
    /// Change record handed to subscriptions. Only the entity, state and user id go over the wire;
    /// the audit template stays on the side that created it.
    /// </summary>
    // The messages of the message-driven processing centres travel as entries too.
    [KnownType(typeof(DataMessage))]
    [KnownType(typeof(DataContractMessage))]
    [RegisterAsKnownType]
    [DataContract]
    public class EntityStateEntry
    {
        [DataMember]
        object entity;
        [DataMember]
        EntityState state;
        Nullable<Guid> userId = default(Nullable<Guid>);
        /// <summary>
        /// Not serialized and readonly, so it is always null on a received copy.
        /// </summary>
        private readonly AuditTemplate auditTemplate;

        /// <summary>
        /// Used only for deserialization; leaves the entity null and the state at its default
        /// value.
        /// </summary>
        internal EntityStateEntry() { } 

        public EntityStateEntry(object entity, EntityState state, AuditTemplate auditTemplate = null)
        {
            this.entity = entity;
            this.state = state;
            this.auditTemplate = auditTemplate;
        }

        public EntityStateEntry(object entity, EntityState state, AuditTemplate auditTemplate, Nullable<Guid> userId)
        {
            this.entity = entity;
            this.state = state;
            this.auditTemplate = auditTemplate;
            this.userId = userId;
        }

        public object Entity 
        {
            get { return entity; }
        }

        public EntityState State 
        {
            get { return state; }
        }

        /// <summary>
        /// Accepts the entity's changes once listeners have seen them: calls the entity's own
        /// AcceptChanges() where it has one.
        /// </summary>
        public void AcceptChanges()
        {
            var meth = entity == null ? null : entity.GetType().GetMethod("AcceptChanges", Type.EmptyTypes);
            if (meth != null)
                meth.Invoke(entity, null);
        }

        public AuditTemplate AuditTemplate
        {
            get { return this.auditTemplate; }
        }

        [DataMember]
        public Nullable<Guid> UserId
        {
            get
            {
                return userId;
            }
            set
            {
                userId = value;
            }
        }
    }
}
