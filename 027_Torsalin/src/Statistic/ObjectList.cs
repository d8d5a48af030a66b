using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torsalin.Statistic
{
    /// <summary>
    /// Untyped list of the objects added to or removed from one collection property.
    /// </summary>
    [CollectionDataContract(ItemName = "ObjectValue")]
    [Serializable]
 public class ObjectList : List<object>
 {
 }
}
