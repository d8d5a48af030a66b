/*
 * Extends the base command with one more serialized Guid, exposed as ClassTaskGuid. The data
 * contract uses the property name, not the field name.
 */
namespace Torsalin.Common.Querying.Progress.Command
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class CancelCommand : AnyCommand
    {
        private Guid classWorkTaskGuid;

        public CancelCommand()
        {
        }

        [DataMember]
        public Guid ClassTaskGuid
        {
            get
            {
                return this.classWorkTaskGuid;
            }
            set
            {
                this.classWorkTaskGuid = value;
            }
        }
    }
}
