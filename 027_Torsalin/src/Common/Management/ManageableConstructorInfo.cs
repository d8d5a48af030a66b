using System;
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Versioning;

namespace Torsalin.Common.Management
{
    /// <summary>
    /// Binary serialization covers the parameter list and the base name and description, but not
    /// the caches.
    /// </summary>
    [Serializable]
    public class ManageableConstructorInfo : ManageableInfoBase, ICloneable
    {
        private List<ManageableParameterInfo> parameters = null;
        
        /// <summary>
        /// NonSerialized fields come back as null and 0 after deserialization, so anything reading
        /// them must treat those values as not yet computed.
        /// </summary>
        [NonSerialized]
        private string cacheString = null;
        [NonSerialized]
        private int cacheHashCode = 0;
        

        public override bool Equals( object obj )
        {
            return true;
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public override string ToString()
        {
            return null;
        }

        /// <summary>
        /// Implements ICloneable, which returns object, so callers must cast the result.
        /// </summary>
        public object Clone()
        {
            return null;
        }


        public virtual List<ManageableParameterInfo> Parameters
        {
            get { return null; }
        }
    }
}
