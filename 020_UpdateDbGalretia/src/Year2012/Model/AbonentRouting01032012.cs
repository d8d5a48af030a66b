/*
 * Plain data holder for one routing entry: mask and retranslation values, an optional channel
 * byte, a retranslate flag, an order and a description, all marked DataMember and with no
 * behavior.
 */
using System.Runtime.Serialization;

namespace UpdateDb.Galretia.Year2012.Model
{
    public class AbonentRouting01032012
    {
        [System.Runtime.Serialization.DataMember]
        public string cMyMaskVip { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string cMaskVip { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string cRetranslateVip { get; set; }
        [System.Runtime.Serialization.DataMember]
        public byte? nChannelSub { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool lRetranslate { get; set; }
        /// <summary>
        /// Not nullable, so it reads 0 when unset, just as lRetranslate reads false.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int nOrder { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string cDescription { get; set; }
        
    }
}
