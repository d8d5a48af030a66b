/*
 * Holds one row of values as a plain mutable record. It has sixteen private fields, and each is
 * exposed through one property whose getter returns that field and whose setter overwrites it,
 * with no checks, conversions or other logic.
 */
namespace Priravo.Report.Reports.Regional
{
    /// <summary>
    /// Declared without an access modifier, so it is internal and usable only inside its own
    /// assembly. It has only the implicit parameterless constructor, so a caller creates it empty
    /// and fills in the properties one by one.
    /// </summary>
    class DataForm4AviaReport
    {
        /// <summary>
        /// Until set, the string fields stay null, the int fields 0 and the decimal fields 0m, so a
        /// reader cannot tell an unset value from a real zero.
        /// </summary>
        private string bnf;
        private string bng;
        private string bnh;
        private int bni;
        private string bnj;
        private int bnk;
        private decimal bnl;
        private decimal bnm;
        private int bnn;
        private int bno;
        private decimal bnp;
        private decimal bnq;
        private int bnr;
        private decimal bns;
        private decimal bnt;
        private string bnu;

        public string PrinadName
        {
            get { return bnf; }
            set { bnf = value; }
        }

        public string AloName
        {
            get { return bng; }
            set { bng = value; }
        }

        public string AloBzo
        {
            get { return bnh; }
            set { bnh = value; }
        }

        public int OrderElement
        {
            get { return bni; }
            set { bni = value; }
        }

        public string TitleElement
        {
            get { return bnj; }
            set { bnj = value; }
        }

        public int FiresCount
        {
            get { return bnk; }
            set { bnk = value; }
        }

        public decimal AreaTotal
        {
            get { return bnl; }
            set { bnl = value; }
        }

        public decimal AreaCovered
        {
            get { return bnm; }
            set { bnm = value; }
        }

        public int SpoAir
        {
            get { return bnn; }
            set { bnn = value; }
        }

        public int CountPutOutByAircraft
        {
            get { return bno; }
            set { bno = value; }
        }

        public decimal AreaTotalPutOutByAircraft
        {
            get { return bnp; }
            set { bnp = value; }
        }

        public decimal AreaCoveredPutOutByAircraft
        {
            get { return bnq; }
            set { bnq = value; }
        }

        public int OnlyTipAirCount
        {
            get { return bnr; }
            set { bnr = value; }
        }

        public decimal OnlyTipAirTotalArea
        {
            get { return bns; }
            set { bns = value; }
        }

        /// <summary>
        /// The setter accepts any value, including negatives. A decimal holds an exact base-ten
        /// figure, so for example 0.1m + 0.2m equals 0.3m exactly.
        /// </summary>
        public decimal CostTotal
        {
            get { return bnt; }
            set { bnt = value; }
        }

        /// <summary>
        /// Like the other string properties, this returns null if it was never set, so consumers
        /// must handle null.
        /// </summary>
        public string AloStrN
        {
            get { return bnu; }
            set { bnu = value; }
        }
    }
}
