using System;

namespace Torsalin.Common.Management
{
    /// <summary>
    /// Covers types and members alike, so one attribute can mark a class and its constructors,
    /// methods and properties.
    /// </summary>
    [AttributeUsage( AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Interface )]
    public sealed class ManageableAttribute : Attribute
    {
        /// <summary>
        /// Backing field for ManagementOptions, exposed read-only.
        /// </summary>
        private ManagementOptions options;

        public ManageableAttribute() { }

        public ManageableAttribute( bool isEnabled ) { }

        public ManageableAttribute( ManagementOptions options ) { }


        public ManagementOptions ManagementOptions
        {
            get { return default( ManagementOptions ); }
        }
    }
}
