/*
 * Carries data for access checks without any logic: AccesssContext is a set of settable properties
 * marked as data members, and ACLTypeDescriptions holds fixed display texts for ACL types.
 */
using System;
using System.ServiceModel;
using System.Runtime.Serialization;
using NLog;
using System.Xml.Serialization;
using Torsalin.Common.Tcp;

namespace Torsalin.Common.Querying
{
    public class AccesssContext
    {
        public AccesssContext()
        {
        }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string ObjectType { get; set; }

        [DataMember]
        public int AccessActionId { get; set; }

        [DataMember]
        public int ACLTypeId { get; set; }

        [DataMember]
        public string PatternObjectType { get; set; }

        [DataMember]
        public string PatternObjectId { get; set; }

        /// <summary>
        /// Nullable, unlike Id, so a pattern object or user group can be left unset.
        /// </summary>
        [DataMember]
        public Guid? PatternObjectGuid { get; set; }

        [DataMember]
        public Guid? UserGroupId { get; set; }
    }

    public static class ACLTypeDescriptions
    {
        /// <summary>
        /// As const values these texts are compiled into callers, so editing one needs those
        /// callers rebuilt.
        /// </summary>
        public const string ByParentDescription = "Права наследуются";
        public const string ByObjectDescription = "Права к объектам";
        public const string ByTypeDescription = "Права к типу";
        public const string ByAllDescription = "Всем можно";
    }
}
