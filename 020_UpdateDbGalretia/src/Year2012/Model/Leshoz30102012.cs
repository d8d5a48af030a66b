/*
 * Source shape read by the constructors of Leshoz06122012, Leshoz21052013, Leshoz26052015 and
 * Leshoz30012013. Those constructors copy most members across and resolve cod_avia and ter to ids
 * through database lookups. It has no logic, and every member is marked DataMember.
 */
using System;
using System.Runtime.Serialization;

namespace UpdateDb.Galretia.Year2012.Model
{
    public class Leshoz30102012
    {
        [System.Runtime.Serialization.DataMember]
        public string cod_leshoz { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string cod_lesvo { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Prinad { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Rn { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string name_lesh { get; set; }
        /// <summary>
        /// Turned into AloId by those constructors; an empty or null value gives a null AloId
        /// without a query.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string cod_avia { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string ter { get; set; }
        [System.Runtime.Serialization.DataMember]
        public decimal? act { get; set; }
        [System.Runtime.Serialization.DataMember]
        public decimal? zon_kod { get; set; }
        [System.Runtime.Serialization.DataMember]
        public decimal? LookRoundArea { get; set; }
        [System.Runtime.Serialization.DataMember]
        public DateTime DateModify { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool? IsBaikal { get; set; }
        /// <summary>
        /// Copied unchanged to LeshozId in each of those records.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string LeshozId { get; set; }
    }
}
