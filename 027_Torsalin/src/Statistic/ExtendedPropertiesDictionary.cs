/*
 * Serializable string-to-object map for a tracker's extra named values, written as
 * ExtendedProperty entries keyed by Name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torsalin.Statistic
{
    [CollectionDataContract(Name = "ExtendedPropertiesDictionary", ItemName = "ExtendedProperties", KeyName = "Name", ValueName = "ExtendedProperty")]
    [Serializable]
 public class ExtendedPropertiesDictionary : Dictionary<string, object>
 {
 }
}
