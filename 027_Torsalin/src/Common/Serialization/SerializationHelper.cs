using System;
using System.Collections.Generic;
using System.Reflection;

namespace Torsalin.Common.SerializationHelper
{
    /// <summary>
    /// Known types of the service contracts: each part adds the types its contracts carry.
    /// </summary>
    public static class SerializationHelper
    {
        public static event Func<ICustomAttributeProvider, IEnumerable<Type>> GetKnownTypes;
    }
}
