/*
 * One flight-types report row: a row title and the list of its column elements.
 */
using System.Collections.Generic;

namespace Priravo.Regional.Server.Report
{
    class TypesOfFlightsDataCardAccountingWorkOfAviaofficeReport
    {
        public string TitleOfLine { get; set; }
        public List<TypesOfFlightsDataElement> DataElement { get; set; }
    }
}
