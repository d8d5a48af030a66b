/*
 * Plain data holder whose members match Leshoz30102012 except that it has no LeshozId. It has no
 * logic, and every member is marked DataMember.
 */
using System;
using System.Runtime.Serialization;

namespace UpdateDb.Galretia.Year2012.Model
{
    public class Leshoz01032012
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
        [System.Runtime.Serialization.DataMember]
        public string cod_avia { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string ter { get; set; }
        /// <summary>
        /// A nullable decimal, like zon_kod and LookRoundArea, so a missing value stays null rather
        /// than becoming 0.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public decimal? act { get; set; }
        [System.Runtime.Serialization.DataMember]
        public decimal? zon_kod { get; set; }
        [System.Runtime.Serialization.DataMember]
        public decimal? LookRoundArea { get; set; }
        /// <summary>
        /// Not nullable, so an unset value reads as DateTime.MinValue.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public DateTime DateModify { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool? IsBaikal { get; set; }
    }
}
