using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torsalin.Statistic
{
    /// <summary>
    /// Maps a property name to its value before its first recorded change.
    /// </summary>
    [CollectionDataContract(Name = "OriginalValuesDictionary", ItemName = "OriginalValues", KeyName = "Name", ValueName = "OriginalValue")]
    [Serializable]
 public class OriginalValuesDictionary : Dictionary<string, object>
 {
 }
}
