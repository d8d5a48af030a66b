using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torsalin.Statistic
{
    /// <summary>
    /// Maps a collection property's name to the objects removed from it since changes were last
    /// accepted.
    /// </summary>
    [CollectionDataContract(Name="ObjectsRemovedFromCollectionProperties", ItemName="DeletedObjectsForProperty", KeyName="CollectionPropertyName", ValueName="DeletedObjects")]
    [Serializable]
 public class ObjectsRemovedFromCollectionProperties : Dictionary<string, ObjectList>
 {
 }
}
