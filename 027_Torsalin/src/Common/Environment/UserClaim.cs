/*
 * Mutable claim record of issuer, type and value strings. The constructor sets all three, and each
 * can be reassigned later through its property, with no null checks anywhere.
 */
using System;
using System.Runtime.CompilerServices;

namespace Torsalin.Common.Environment
{
    public class UserClaim
    {
        private string _issuer;
        private string _type;
        private string _value;

        /// <summary>
        /// Stores the arguments as given, so a null issuer, type or value stays null until a setter
        /// replaces it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserClaim(string issuer, string type, string value)
        {
            _issuer = issuer;
            _type = type;
            _value = value;
        }
        
        public string Issuer
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _issuer; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _issuer = value; }
        }
        
        public string Type
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _type; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _type = value; }
        }
        
        public string Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _value; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _value = value; }
        }
    }
}
