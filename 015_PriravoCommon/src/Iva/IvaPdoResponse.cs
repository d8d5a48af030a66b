/*
 * A response that carries the date its data is current to, along with a list of records. KnownType
 * lists IvaPdoRecord so the serializer accepts the list's items.
 */
using System;
using System.Collections.Generic;

namespace Priravo.Common.Iva
{
    using Torsalin.Common;
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [KnownType(typeof(IvaPdoRecord))]
    [RegisterAsKnownType]
    [DataContract]
    public class IvaPdoResponse
    {
        DateTime dateActual;
        /// <summary>
        /// The class never initializes this list, so it is null until a caller assigns it.
        /// </summary>
        List<IvaPdoRecord> pdoRecords;
        [DataMember]
        public DateTime DateActual { get { return dateActual; } set { dateActual = value; } }
        [DataMember]
        public List<IvaPdoRecord> PdoRecords { get { return pdoRecords; } set { pdoRecords = value; } }
    }
}
