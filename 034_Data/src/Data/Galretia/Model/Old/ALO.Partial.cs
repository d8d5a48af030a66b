using Torsalin.Common.Attributes;

namespace Data.Galretia.Model.Old
{
    public partial class ALO
    {
        /// <summary>
        /// Display text of the coordinates, set by the lists; not mapped to storage and left out of auditing.
        /// </summary>
        [NotVisibleForAudit(true)]
        public string ShirotaPartial { get; set; }

        [NotVisibleForAudit(true)]
        public string DolgotaPartial { get; set; }
    }
}
