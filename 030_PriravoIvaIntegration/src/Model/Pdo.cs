/*
 * One PDO item from the listing. ConvertToRecord reads its newest Media entry and casts the
 * nullable coordinates to decimal.
 */
using System;
using System.Collections.Generic;

namespace Priravo.Iva.Integration.Model
{
    public class Pdo
    {
        public Guid PotentiallyDangerousObjectId { get; set; }

        public DateTime Discovered { get; set; }

        public double? Longitude { get; set; }

        public double? Latitude { get; set; }

        public DateTime LastMediaDate { get; set; }

        public bool IsManual { get; set; }

        public List<PdoMedia> Media { get; set; }
    }
}
