/*
 * Describes a constructor by name, description and parameter list, and identifies it by a
 * signature string of the name and parameter type names that drives equality, hashing and text
 * output. The signature and its hash are built on first use and cached; serialization skips both
 * caches, so they are rebuilt after deserialization.
 */
using System;
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Versioning;

namespace Torsalin.Common.Management
{
    [Serializable]
    public class ManageableConstructorInfo : ManageableInfoBase, ICloneable
    {
        private List<ManageableParameterInfo> parameters = null;
        
        [NonSerialized]
        private string cacheString = null;
        [NonSerialized]
        private int cacheHashCode = 0;
        

        public ManageableConstructorInfo( string name, string description, List<ManageableParameterInfo> parameters )
            : base( name, description )
        {
            // A null list becomes empty, so ToString and Clone need no null check.
            this.parameters = parameters ?? new List<ManageableParameterInfo>();
        }

        public override bool Equals( object obj )
        {
            // Any ManageableConstructorInfo, subclasses included, matches when its signature
            // string is the same.
            return obj is ManageableConstructorInfo && ToString() == obj.ToString();
        }

        public override int GetHashCode()
        {
            if (cacheHashCode == 0)
                cacheHashCode = ToString().GetHashCode();
            return cacheHashCode;
        }

        public override string ToString()
        {
            // Name(type1, type2, ...)
            if (cacheString == null)
                cacheString = Name + "(" + string.Join(", ", parameters.ConvertAll(p => p.TypeName).ToArray()) + ")";
            return cacheString;
        }

        public object Clone()
        {
            return new ManageableConstructorInfo( _name, _description, parameters.ConvertAll(p => (ManageableParameterInfo)p.Clone()) );
        }


        public virtual List<ManageableParameterInfo> Parameters
        {
            get { return parameters; }
        }
    }
}
