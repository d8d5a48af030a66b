/*
 * A region with an identifier and a name, exchanged as a data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Priravo.Common.Brasario.Model
{
    [DataContract]
    public class Region
    {
        Guid id;
        /// <summary>
        /// The contract serializes the name field and the ID property, so its members are "name"
        /// and "ID".
        /// </summary>
        [DataMember]
        string name;
        [DataMember]
        public Guid ID { get { return id; } set { id = value; } }
        public string Name { get { return name; } set { name = value; } }
    }
}
