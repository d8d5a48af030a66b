/*
 * Declares a COM dispatch collection interface that .NET code can walk with foreach. Its
 * enumerator call is routed to the object's standard enumeration member.
 */
#pragma warning disable CS1591

namespace MapXLib
{
    using System.Runtime.InteropServices;
    using System.Collections;

    [GuidAttribute("3AAB5861-6166-11CF-8795-00AA00B7EF73")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    [ComImportAttribute()]
    public interface CMapXCollection : System.Collections.IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard new-enum member. The custom marshaler wraps the IEnumVARIANT
        /// it returns as an IEnumerator, and `new` hides the inherited IEnumerable.GetEnumerator so
        /// that foreach on this interface binds here.
        /// </summary>
        [DispIdAttribute(-4)]
        [TypeLibFuncAttribute(TypeLibFuncFlags.FRestricted)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
    }
}
#pragma warning restore CS1591
