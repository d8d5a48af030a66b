using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torsalin.Statistic
{
    /// <summary>
    /// Maps a collection property's name to the objects added to it since changes were last
    /// accepted.
    /// </summary>
    [CollectionDataContract(Name = "ObjectsAddedToCollectionProperties", ItemName = "AddedObjectsForProperty", KeyName = "CollectionPropertyName", ValueName = "AddedObjects")]
    [Serializable]
 public class ObjectsAddedToCollectionProperties : Dictionary<string, ObjectList>
 {
 }
}
