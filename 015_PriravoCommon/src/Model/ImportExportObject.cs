/*
 * Exposes an untyped list as the only data member of a data contract. Its setter is private, so
 * outside code can read the list but not replace it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Priravo.Common.Model
{
    [DataContract]
    [ServiceKnownType("GetKnownTypes")]
    public class ImportExportObject 
    {
        [DataMember]
        public IList Data { get; private set; }

        private static IEnumerable<Type> GetKnownTypes(object provider)
        {
            return null;
        }
    }
}
