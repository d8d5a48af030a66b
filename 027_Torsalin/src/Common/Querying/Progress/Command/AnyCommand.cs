/*
 * Serializable base command carrying an id and a task name. KnownType lets CancelCommand instances
 * travel wherever AnyCommand is declared.
 */
namespace Torsalin.Common.Querying.Progress.Command
{
    using System;
    using System.Runtime.Serialization;

    [KnownType(typeof(CancelCommand))]
    [DataContract]
    public class AnyCommand
    {
        /// <summary>
        /// Id has no setter, so this field is filled only by data-contract deserialization, which
        /// reads private members marked DataMember.
        /// </summary>
        [DataMember]
        private Guid id;
        private string taskName;

        public AnyCommand()
        {
        }

        public Guid Id
        {
            get
            {
                return this.id;
            }
        }

        [DataMember]
        public string TaskName
        {
            get
            {
                return this.taskName;
            }
            set
            {
                this.taskName = value;
            }
        }
    }
}
