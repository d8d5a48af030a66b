/*
 * Property-only attribute holding one settable flag, AllowWithAbsence, which is false unless set;
 * at most one per property, and it is inherited.
 */
using System;

namespace Torsalin.Common.Attributes
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class AccessListParentAttribute : Attribute
    {
        private bool allowWithAbsence;

        public bool AllowWithAbsence
        {
            get { return allowWithAbsence; }
            set { allowWithAbsence = value; }
        }
    }
}
