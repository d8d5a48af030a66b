/*
 * Plain data holder whose ter, TerId and Year share names with the Ter table columns that the
 * Leshoz constructors query to resolve TerId. Like Okrug, it also carries an OkrugId.
 */
using System.Runtime.Serialization;

namespace UpdateDb.Galretia.Year2012.Model
{
    public class Ter
    {
        [System.Runtime.Serialization.DataMember]
        public string ter { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string name_ter { get; set; }
        [System.Runtime.Serialization.DataMember]
        public decimal act { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string TerId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public short Year { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string OkrugId { get; set; }
    }
}
