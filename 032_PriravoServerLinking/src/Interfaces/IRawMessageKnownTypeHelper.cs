/*
 * Declares a store of types that are added in batches and read back as a list.
 */
using System;
using System.Collections.Generic;

namespace Priravo.Server.Linking.Interfaces
{
    public interface IRawMessageKnownTypeHelper
    {
        void AddKnownTypes(IEnumerable<Type> types);
        IList<Type> GetKnownTypes();
    }
}
