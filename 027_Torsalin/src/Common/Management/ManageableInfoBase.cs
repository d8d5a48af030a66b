/*
 * Holds a named, described item whose identity is its name alone: ToString yields the name, and
 * equality and hashing compare that string, cached on first use.
 */
using System;

namespace Torsalin.Common.Management
{
    [Serializable]
    public class ManageableInfoBase
    {
        protected internal string _name;
        protected internal string _description;
        
        [NonSerialized]
        private String cacheString = null;
        [NonSerialized]
        private int cacheHashCode = 0;
        

        public ManageableInfoBase( string name, string description )
        {
            _name = name;
            _description = description;
        }


        public virtual string Name
        {
            get { return _name; }
        }

        public virtual string Description
        {
            get { return _description; }
        }

        public override bool Equals( object obj )
        {
            // Both objects must have exactly the same runtime type, so a subclass instance never
            // equals a base instance with the same name.
            return obj != null && obj.GetType() == GetType() && ToString() == obj.ToString();
        }

        public override int GetHashCode()
        {
            if (cacheHashCode == 0)
                cacheHashCode = ToString().GetHashCode();
            return cacheHashCode;
        }

        public override string ToString()
        {
            if (cacheString == null)
                cacheString = _name ?? string.Empty;
            return cacheString;
        }
    }
}
