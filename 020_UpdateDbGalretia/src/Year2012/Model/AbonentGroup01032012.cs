/*
 * Holds one _AbonentGroup row as loaded by DataSendPolicyHelper, whose queries use these column
 * names. ToString returns cName, so a group displays as its name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using UpdateDb.Galretia.Model;
using Torsalin.Common.Extensions;

namespace UpdateDb.Galretia.Year2012.Model
{
    public class AbonentGroup01032012 : IHaveCname
    {
        public AbonentGroup01032012()
        {
            msgTypes = new List<MessageType01032012>();
        }
        /// <summary>
        /// A byte, so ids range from 0 to 255; ParentId uses the same type.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public byte id { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string cName { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool? bMoving { get; set; }
        [System.Runtime.Serialization.DataMember]
        public byte[] imgImage { get; set; }
        [System.Runtime.Serialization.DataMember]
        public byte? ParentId { get; set; }

        /// <summary>
        /// Starts as an empty list in the constructor and can't be replaced from outside; only its
        /// contents can change.
        /// </summary>
        public List<MessageType01032012> msgTypes { get; private set; }

        public override string ToString()
        {
            return cName;
        }
    }
}
