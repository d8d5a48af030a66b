using System;

namespace SameSchema
{
    /// <summary>
    /// Names the EF model scheme (the res://*/Scheme.csdl|ssdl|msl resources) of a context type;
    /// ContextDataService reads it when its config gives no ContextScheme.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class SchemeAttribute : Attribute
    {
        public SchemeAttribute(string scheme)
        {
            Scheme = scheme;
        }

        public string Scheme { get; private set; }
    }
}
