/*
 * Plain data holder with a code, names, an active flag, a year, a sort value and an OkrugId, all
 * marked DataMember.
 */
using System.Runtime.Serialization;

namespace UpdateDb.Galretia.Year2012.Model
{
    public class Okrug
    {
        [System.Runtime.Serialization.DataMember]
        public string cod { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string name { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string sokr { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool act { get; set; }
        /// <summary>
        /// A decimal here, whereas Ter.Year is a short.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public decimal year { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string nSort { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string OkrugId { get; set; }
    }
}
