using System;

namespace Torsalin.Common.Management
{
    /// <summary>
    /// Name, description and type of a constructor parameter, operation parameter or property of
    /// a manageable object.
    /// </summary>
    [Serializable]
    public class ManageableParameterInfo : ManageableInfoBase, ICloneable
    {
        private readonly string typeName;

        public ManageableParameterInfo( string name, string description, string typeName )
            : base( name, description )
        {
            this.typeName = typeName;
        }

        /// <summary>
        /// Full name of the parameter's type.
        /// </summary>
        public virtual string TypeName
        {
            get { return typeName; }
        }

        public object Clone()
        {
            return new ManageableParameterInfo( _name, _description, typeName );
        }
    }
}
