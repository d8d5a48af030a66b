/*
 * Marks classes, interfaces, constructors, methods and properties with a ManagementOptions value
 * that is fixed at construction and read back through the ManagementOptions property; the
 * parameterless form means Enabled.
 */
using System;

namespace Torsalin.Common.Management
{
    [AttributeUsage( AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Interface )]
    public sealed class ManageableAttribute : Attribute
    {
        private ManagementOptions options;

        public ManageableAttribute() { options = ManagementOptions.Enabled; }

        /// <summary>
        /// true maps to Enabled and false to Disabled.
        /// </summary>
        public ManageableAttribute( bool isEnabled ) { options = isEnabled ? ManagementOptions.Enabled : ManagementOptions.Disabled; }

        public ManageableAttribute( ManagementOptions options ) { this.options = options; }


        public ManagementOptions ManagementOptions
        {
            get { return options; }
        }
    }
}
