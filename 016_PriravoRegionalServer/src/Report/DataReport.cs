  /*
   * Data holders for a forest-fire report: per-code fire counts with forest and non-forest areas,
   * gathered in a list under a subject and region name.
   */
  using System.Collections.Generic;

namespace Priravo.Regional.Server.Report
{
    class ElementDataOnForestFiresReport
    {
        public decimal PrinadCode { get; set; }
        public int FiresCount { get; set; }
        public decimal ForestArea { get; set; }
        public decimal NotForestArea { get; set; }
    }
    class DataOnForestFiresReport
    {
        public string SubjectName { get; set; }
        public string RegionName { get; set; }

        public List<ElementDataOnForestFiresReport> PrinadData { get; set; }
    }
}
