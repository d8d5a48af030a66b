/*
 * Holds one group of people for a report: a short and full name, decimal codes, Guid type keys and
 * a Worked count.
 */
namespace Priravo.Regional.Server.Report
{
    using System;
    using System.Collections.Generic;

    internal class CodeNamePeople
    {
        #region Property methods locations

        public string ShortName { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Both lists stay null until assigned, because no initializer creates them.
        /// </summary>
        public List<decimal> TipCodeList { get; set; }

        public List<Guid> PeopleTypeGuidList { get; set; }

        public int Worked { get; set; }

        #endregion
    }
}
