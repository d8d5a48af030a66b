/*
 * Serializable data holder that links a user to an object through an optional Guid id, a code
 * string and a type string, each exposed as a plain get/set data member with no validation.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Torsalin.Common.Environment
{
    [DataContract]
    [Serializable]
    public class UserAffilation
    {
        /// <summary>
        /// Nullable, so an affiliation can exist with only a code and a type; all three fields stay
        /// null until assigned or deserialized.
        /// </summary>
        private Guid? _objectId;
        private string _objectCode;
        private string _objectType;

        [DataMember]
        public Guid? ObjectId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _objectId; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _objectId = value; }
        }
        
        [DataMember]
        public string ObjectCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _objectCode; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _objectCode = value; }
        }
        
        [DataMember]
        public string ObjectType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _objectType; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _objectType = value; }
        }
    }
}
