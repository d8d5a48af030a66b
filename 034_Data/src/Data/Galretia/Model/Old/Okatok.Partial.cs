/*
 * Adds coordinate strings and a Fires collection to Okatok, all flagged NotVisibleForAudit(true);
 * only Fires is marked as a data member.
 */
using Torsalin.Common.Attributes;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    public partial class Okatok
    {
        [NotVisibleForAudit(true)]
        public string ShirotaPartial { get; set; }

        [NotVisibleForAudit(true)]
        public string DolgotaPartial { get; set; }

        [DataMember]
        [NotVisibleForAudit(true)]
        public TrackableCollection<Fires> Fires { get; private set; } 
    }
}
