using System;

namespace Torsalin.Common.Management
{
    /// <summary>
    /// Serializable base class whose name and description are written during serialization.
    /// </summary>
    [Serializable]
    public class ManageableInfoBase
    {
        /// <summary>
        /// Protected internal, so derived types and this assembly can set these fields directly.
        /// </summary>
        protected internal string _name;
        protected internal string _description;
        
        /// <summary>
        /// Excluded from serialization, so after deserialization these caches hold null and 0.
        /// </summary>
        [NonSerialized]
        private String cacheString = null;
        [NonSerialized]
        private int cacheHashCode = 0;
        

        public ManageableInfoBase( string name, string description ) { }


        public virtual string Name
        {
            get { return null; }
        }

        public virtual string Description
        {
            get { return null; }
        }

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
    }
}
