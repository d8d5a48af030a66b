/*
 * A list of types to scan, together with a ScanAllTypes flag that starts as true. Reading All
 * refills the list from ReferenceManager.
 */
using Torsalin.MetaData.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torsalin.Processing
{
    public class ScanTypesList : List<Type>
    {
        bool scanAllTypes = true;
        public bool ScanAllTypes
        {
            get
            {
                return scanAllTypes;
            }
            set
            {
                scanAllTypes = value;
            }
        }

        public ScanTypesList All
        {
            get
            {
                // Each read clears the list and rebuilds it from the distinct assembly-qualified
                // names of all types in every store, then returns this same instance.
                this.Clear();

                var types = ReferenceManager.Instance.Stores.SelectMany(x => x.Types).Select(x => x.AssemblyQualifiedName).Distinct();
                foreach (var type in types)
                {
                    this.Add(Type.GetType(type));
                }
                return this;
            }
        }
    }
}
