/*
 * Carries one record of report data as plain mutable values: text labels, an order number, a
 * decimal code, and many pairs of an int count with a decimal area, grouped under found,
 * liquidated, operating and numbered prich headings. Each public property reads or writes exactly
 * one private field, with no checks, conversions or computed values, so whatever a caller assigns
 * is returned unchanged. Unset strings read as null and unset numbers as zero. No member ties
 * fields together, so totals and zone breakdowns stay consistent only if the code that fills the
 * object keeps them so.
 */
namespace Priravo.Regional.Server.Report
{
    #region Using Directives
    #endregion Using Directives
    
    
    /// <summary>
    /// The SuppressMessage attribute only turns off code-analysis rule CA2214 for this type and
    /// changes nothing at run time. The class is internal, so only code in the same assembly can
    /// create or use these records. It declares no constructor, so the default one leaves every
    /// string field null and every numeric field zero until a setter runs.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    internal class DataFiresInTerritoryProtectedByAirbaseReport
    {
        #region Fields

            /// <summary>
            /// Each field carries DebuggerBrowsable(Never), so debugger windows show only the
            /// matching public property instead of listing every value twice. The attribute has no
            /// effect on run-time behavior.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string prinadName;

            /// <summary>
            /// Held as decimal rather than an integer type, so it can carry a fractional part and
            /// up to 28 significant digits. Nothing here restricts it to whole numbers or to
            /// positive values.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal prinadCode;

            /// <summary>
            /// Plain int with no range check: zero, negative values and duplicates across records
            /// are all accepted as given.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int orderElement;

            /// <summary>
            /// Free-text label. It is null until assigned, and an empty string is stored as is
            /// rather than turned into null.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string titleElement;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string aloName;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string leshozName;

            /// <summary>
            /// Counts use int and areas use decimal, and this pattern repeats through every count
            /// and area pair below. With decimal, 0.1 plus 0.2 gives exactly 0.3, so summed areas
            /// do not drift the way binary floating-point sums can.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int foundCount;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal foundArea;

            /// <summary>
            /// The zone 1 and zone 2 values are stored separately from the found totals above.
            /// Nothing here checks that they add up. For example, FoundCount 5 with both zone
            /// counts set to 3 is accepted.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int foundZona1Count;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal foundZona1Area;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int foundZona2Count;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal foundZona2Area;

            /// <summary>
            /// Unlike the found group, liquidated fires keep two areas per count, a forest area and
            /// a not-forest area. A total liquidated area therefore has to be summed by whoever
            /// reads the object; for example, 2.5 plus 0.75 gives 3.25.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int liquidatedCount;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal liquidatedForestsArea;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal liquidatedNotForestArea;

            /// <summary>
            /// Zone 1 repeats the liquidated layout of a count with forest and not-forest areas. As
            /// with the found zones, it is not checked against the liquidated totals.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int liquidatedZona1Count;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal liquidatedZona1ForesArea;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal liquidatedZona1NotForestArea;

            /// <summary>
            /// Zone 2 follows the same three-value layout as zone 1. The two zones are independent
            /// fields, so a value set on one never changes the other.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int liquidatedZona2Count;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal liquidatedZona2ForesArea;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal liquidatedZona2NotForestArea;

            /// <summary>
            /// Each prich field pair is one count and one area for a numbered heading. The number
            /// exists only in the member name and nothing indexes these as a collection. Adding or
            /// removing a heading therefore means writing a new field and property pair by hand.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int prich1count;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal prich1area;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int prich2count;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal prich2area;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int prich3count;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal prich3area;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int prich4count;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal prich4area;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int prich6count;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal prich6area;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int prich7count;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal prich7area;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int prich8count;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal prich8area;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int prich9count;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal prich9area;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int prich10count;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal prich10area;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int prich11count;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal prich11area;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int prich12count;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal prich12area;

            /// <summary>
            /// The operating group keeps only a forest area per count. It has no not-forest area
            /// like the liquidated group does.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int operatingCount;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal operatingForestArea;

            /// <summary>
            /// Operating zone 1 and zone 2 values follow the same split as the other groups. They
            /// are likewise not checked against OperatingCount and OperatingForestArea.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int operatingZona1Count;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal operatingZona1ForestArea;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int operatingZona2Count;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal operatingZona2ForestArea;

            /// <summary>
            /// Free-text name stored as given. Like the other string fields it reads as null until
            /// set.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string subjectName;
        #endregion Fields
        
        #region Properties
            /// <summary>
            /// Pass-through accessor. This and every property below reads and writes only its own
            /// backing field, so a value that is set and then read back comes out identical.
            /// </summary>
            public string PrinadName
            {
                get
                {
                    return this.prinadName;
                }
                set
                {
                    this.prinadName = value;
                }
            }
            
            /// <summary>
            /// Because the type is decimal, 1m and 1.00m compare equal but keep different scales.
            /// Code that formats this value may therefore print the two differently.
            /// </summary>
            public decimal PrinadCode
            {
                get
                {
                    return this.prinadCode;
                }
                set
                {
                    this.prinadCode = value;
                }
            }
            
            /// <summary>
            /// The class only stores this number. Any sorting of records by it happens wherever
            /// lists of these objects are built.
            /// </summary>
            public int OrderElement
            {
                get
                {
                    return this.orderElement;
                }
                set
                {
                    this.orderElement = value;
                }
            }
            
            public string TitleElement
            {
                get
                {
                    return this.titleElement;
                }
                set
                {
                    this.titleElement = value;
                }
            }
            
            public string AloName
            {
                get
                {
                    return this.aloName;
                }
                set
                {
                    this.aloName = value;
                }
            }
            
            public string LeshozName
            {
                get
                {
                    return this.leshozName;
                }
                set
                {
                    this.leshozName = value;
                }
            }
            
            /// <summary>
            /// The setter accepts any int, including negative ones. A caller that accumulates with
            /// FoundCount += n reads and then writes through the property. Two threads doing this
            /// on one instance without a lock can lose an update, because nothing here synchronizes
            /// access.
            /// </summary>
            public int FoundCount
            {
                get
                {
                    return this.foundCount;
                }
                set
                {
                    this.foundCount = value;
                }
            }
            
            /// <summary>
            /// Decimal addition in callers throws OverflowException past about 7.9e28 instead of
            /// wrapping. Int count sums wrap silently in the default unchecked context.
            /// </summary>
            public decimal FoundArea
            {
                get
                {
                    return this.foundArea;
                }
                set
                {
                    this.foundArea = value;
                }
            }
            
            public int FoundZona1Count
            {
                get
                {
                    return this.foundZona1Count;
                }
                set
                {
                    this.foundZona1Count = value;
                }
            }
            
            public decimal FoundZona1Area
            {
                get
                {
                    return this.foundZona1Area;
                }
                set
                {
                    this.foundZona1Area = value;
                }
            }
            
            public int FoundZona2Count
            {
                get
                {
                    return this.foundZona2Count;
                }
                set
                {
                    this.foundZona2Count = value;
                }
            }
            
            public decimal FoundZona2Area
            {
                get
                {
                    return this.foundZona2Area;
                }
                set
                {
                    this.foundZona2Area = value;
                }
            }
            
            /// <summary>
            /// The liquidated count is independent of FoundCount. Setting either one never adjusts
            /// the other.
            /// </summary>
            public int LiquidatedCount
            {
                get
                {
                    return this.liquidatedCount;
                }
                set
                {
                    this.liquidatedCount = value;
                }
            }
            
            /// <summary>
            /// The property spells Fores while its backing field is liquidatedForestsArea, and both
            /// refer to the same stored value. Binding or reflection code that finds members by
            /// name sees only the property spelling, so a rename changes what such code looks up.
            /// </summary>
            public decimal LiquidatedForesArea
            {
                get
                {
                    return this.liquidatedForestsArea;
                }
                set
                {
                    this.liquidatedForestsArea = value;
                }
            }
            
            /// <summary>
            /// Read together with LiquidatedForesArea for a combined liquidated area. Each of the
            /// two can be zero on its own.
            /// </summary>
            public decimal LiquidatedNotForestArea
            {
                get
                {
                    return this.liquidatedNotForestArea;
                }
                set
                {
                    this.liquidatedNotForestArea = value;
                }
            }
            
            /// <summary>
            /// Zone 1 liquidated count is stored independently of LiquidatedCount. Keeping the
            /// zones within the total is left to the caller.
            /// </summary>
            public int LiquidatedZona1Count
            {
                get
                {
                    return this.liquidatedZona1Count;
                }
                set
                {
                    this.liquidatedZona1Count = value;
                }
            }
            
            /// <summary>
            /// Uses the same Fores spelling as the field it wraps, liquidatedZona1ForesArea. This
            /// differs from the total-level pair, where the field spelling is Forests.
            /// </summary>
            public decimal LiquidatedZona1ForesArea
            {
                get
                {
                    return this.liquidatedZona1ForesArea;
                }
                set
                {
                    this.liquidatedZona1ForesArea = value;
                }
            }
            
            public decimal LiquidatedZona1NotForestArea
            {
                get
                {
                    return this.liquidatedZona1NotForestArea;
                }
                set
                {
                    this.liquidatedZona1NotForestArea = value;
                }
            }
            
            /// <summary>
            /// Zone 2 liquidated count is set separately from zone 1. A record with only zone 1
            /// filled leaves this at zero.
            /// </summary>
            public int LiquidatedZona2Count
            {
                get
                {
                    return this.liquidatedZona2Count;
                }
                set
                {
                    this.liquidatedZona2Count = value;
                }
            }
            
            public decimal LiquidatedZona2ForesArea
            {
                get
                {
                    return this.liquidatedZona2ForesArea;
                }
                set
                {
                    this.liquidatedZona2ForesArea = value;
                }
            }
            
            /// <summary>
            /// Last of the liquidated values. Like the others, it keeps no link to the found areas.
            /// </summary>
            public decimal LiquidatedZona2NotForestArea
            {
                get
                {
                    return this.liquidatedZona2NotForestArea;
                }
                set
                {
                    this.liquidatedZona2NotForestArea = value;
                }
            }
            
            /// <summary>
            /// Count half of the first prich pair. Its area is set through Prich1Area, and nothing
            /// requires a nonzero area when the count is nonzero.
            /// </summary>
            public int Prich1Count
            {
                get
                {
                    return this.prich1count;
                }
                set
                {
                    this.prich1count = value;
                }
            }
            
            /// <summary>
            /// Area half of the first prich pair. The pair can be left out of sync: for example, a
            /// count of 0 with an area of 1.5 is stored as given.
            /// </summary>
            public decimal Prich1Area
            {
                get
                {
                    return this.prich1area;
                }
                set
                {
                    this.prich1area = value;
                }
            }
            
            public int Prich2Count
            {
                get
                {
                    return this.prich2count;
                }
                set
                {
                    this.prich2count = value;
                }
            }
            
            public decimal Prich2Area
            {
                get
                {
                    return this.prich2area;
                }
                set
                {
                    this.prich2area = value;
                }
            }
            
            public int Prich3Count
            {
                get
                {
                    return this.prich3count;
                }
                set
                {
                    this.prich3count = value;
                }
            }
            
            public decimal Prich3Area
            {
                get
                {
                    return this.prich3area;
                }
                set
                {
                    this.prich3area = value;
                }
            }
            
            public int Prich4Count
            {
                get
                {
                    return this.prich4count;
                }
                set
                {
                    this.prich4count = value;
                }
            }
            
            public decimal Prich4Area
            {
                get
                {
                    return this.prich4area;
                }
                set
                {
                    this.prich4area = value;
                }
            }
            
            public int Prich6Count
            {
                get
                {
                    return this.prich6count;
                }
                set
                {
                    this.prich6count = value;
                }
            }
            
            public decimal Prich6Area
            {
                get
                {
                    return this.prich6area;
                }
                set
                {
                    this.prich6area = value;
                }
            }
            
            public int Prich7Count
            {
                get
                {
                    return this.prich7count;
                }
                set
                {
                    this.prich7count = value;
                }
            }
            
            public decimal Prich7Area
            {
                get
                {
                    return this.prich7area;
                }
                set
                {
                    this.prich7area = value;
                }
            }
            
            public int Prich8Count
            {
                get
                {
                    return this.prich8count;
                }
                set
                {
                    this.prich8count = value;
                }
            }
            
            public decimal Prich8Area
            {
                get
                {
                    return this.prich8area;
                }
                set
                {
                    this.prich8area = value;
                }
            }
            
            public int Prich9Count
            {
                get
                {
                    return this.prich9count;
                }
                set
                {
                    this.prich9count = value;
                }
            }
            
            public decimal Prich9Area
            {
                get
                {
                    return this.prich9area;
                }
                set
                {
                    this.prich9area = value;
                }
            }
            
            /// <summary>
            /// The prich pairs from here on wrap their own fields exactly as the earlier ones do.
            /// Each pair's count and area are set independently.
            /// </summary>
            public int Prich10Count
            {
                get
                {
                    return this.prich10count;
                }
                set
                {
                    this.prich10count = value;
                }
            }
            
            public decimal Prich10Area
            {
                get
                {
                    return this.prich10area;
                }
                set
                {
                    this.prich10area = value;
                }
            }
            
            public int Prich11Count
            {
                get
                {
                    return this.prich11count;
                }
                set
                {
                    this.prich11count = value;
                }
            }
            
            public decimal Prich11Area
            {
                get
                {
                    return this.prich11area;
                }
                set
                {
                    this.prich11area = value;
                }
            }
            
            /// <summary>
            /// Count half of the last prich pair. Its field is prich12count, and it is read back
            /// unchanged.
            /// </summary>
            public int Prich12Count
            {
                get
                {
                    return this.prich12count;
                }
                set
                {
                    this.prich12count = value;
                }
            }
            
            /// <summary>
            /// Area half of the last prich pair, stored as decimal with no rounding applied.
            /// </summary>
            public decimal Prich12Area
            {
                get
                {
                    return this.prich12area;
                }
                set
                {
                    this.prich12area = value;
                }
            }
            
            /// <summary>
            /// The operating count is separate from the found and liquidated counts. No relation
            /// between the three groups is kept here.
            /// </summary>
            public int OperatingCount
            {
                get
                {
                    return this.operatingCount;
                }
                set
                {
                    this.operatingCount = value;
                }
            }
            
            /// <summary>
            /// Sole area for the operating group, since the group has no not-forest counterpart.
            /// </summary>
            public decimal OperatingForestArea
            {
                get
                {
                    return this.operatingForestArea;
                }
                set
                {
                    this.operatingForestArea = value;
                }
            }
            
            /// <summary>
            /// Zone 1 operating count is stored separately. Checking it against OperatingCount is
            /// left to the caller.
            /// </summary>
            public int OperatingZona1Count
            {
                get
                {
                    return this.operatingZona1Count;
                }
                set
                {
                    this.operatingZona1Count = value;
                }
            }
            
            public decimal OperatingZona1ForestArea
            {
                get
                {
                    return this.operatingZona1ForestArea;
                }
                set
                {
                    this.operatingZona1ForestArea = value;
                }
            }
            
            /// <summary>
            /// Zone 2 operating count. Like every other numeric value here, it starts at zero.
            /// </summary>
            public int OperatingZona2Count
            {
                get
                {
                    return this.operatingZona2Count;
                }
                set
                {
                    this.operatingZona2Count = value;
                }
            }
            
            /// <summary>
            /// Zone 2 operating forest area, held as an exact decimal value.
            /// </summary>
            public decimal OperatingZona2ForestArea
            {
                get
                {
                    return this.operatingZona2ForestArea;
                }
                set
                {
                    this.operatingZona2ForestArea = value;
                }
            }
            
            /// <summary>
            /// Last property. It wraps subjectName and returns null until a caller assigns a name.
            /// </summary>
            public string SubjectName
            {
                get
                {
                    return this.subjectName;
                }
                set
                {
                    this.subjectName = value;
                }
            }
        #endregion Properties
    }
}
#pragma warning restore 1591
