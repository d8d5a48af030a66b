/*
 * A value type that ties a meteostation's id and name to two integer coefficients, an optional
 * weight and a date.
 */
using System;

namespace Priravo.Regional.Server.Report
{
    struct MeteoWithCoefficient
    {
        public Guid MeteostationId { get; set; }
        public string MeteostationName { get; set; }
        public int Kpo { get; set; }
        public int Kppo { get; set; }
        public double? Weight { get; set; }
        public DateTime Date { get; set; }
    }
}
