/*
 * Property attribute whose NotVisible flag is true when applied without an argument; passing false
 * leaves the flag cleared.
 */
using System;

namespace Torsalin.Common.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NotVisibleForAuditAttribute : Attribute
    {
        public bool NotVisible { get; set; }

        public NotVisibleForAuditAttribute(bool notVisible = true)
        {
            this.NotVisible = notVisible;
        }
    }
}
