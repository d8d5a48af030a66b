/*
 * Declares the dispatch interface behind BitmapSymbolsClass, called by the DispId on each member;
 * symbols are fetched by a VARIANT index through _Item, and the set is walked with foreach through
 * GetEnumerator.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace MapXLib
{
    //
    // Summary:
    //     The CMapXBitmapSymbolsCollection interface exposes the following members.
    //
    // Methods:
    //     BitmapSymbol _Item(Object Index);
    //
    //     void Refresh();
    //
    //     void Unload();
    //
    //     IEnumerator GetEnumerator();
    [Guid("ECC81866-038E-11D1-9DC6-00AA00A478CB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface CMapXBitmapSymbolsCollection : IEnumerable
    {
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        BitmapSymbol _Item([MarshalAs(UnmanagedType.Struct)] object Index);
        [DispId(3)]
        void Refresh();
        [DispId(4)]
        void Unload();
        /// <summary>
        /// Restricted id -4 is the collection enumerator; the marshaler turns the returned
        /// IEnumVARIANT into an IEnumerator, replacing the inherited IEnumerable method.
        /// </summary>
        [TypeLibFunc(TypeLibFuncFlags.FRestricted)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }
}
