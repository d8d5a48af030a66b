using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace MapXLib
{
    //
    // Summary:
    //     The BitmapSymbolsClass type exposes the following members.
    //
    // Methods:
    //     public virtual BitmapSymbol _Item(Object Index);
    //
    //     public virtual void Refresh();
    //
    //     public virtual void Unload();
    //
    //     public virtual IEnumerator GetEnumerator();
    [ComImport]
    [Guid("795145F6-5D7A-4C0E-AAA4-14539E170074")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class BitmapSymbolsClass : CMapXBitmapSymbolsCollection, BitmapSymbols
    {
        /// <summary>
        /// Hidden indexer; Index is a VARIANT, so either a number or a key can be given.
        /// </summary>
        [DispId(2)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern BitmapSymbol _Item([MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// DispIds 3 and 4 must match CMapXBitmapSymbolsCollection, because calls are dispatched by
        /// number.
        /// </summary>
        [DispId(3)]
        public virtual extern void Refresh();
        [DispId(4)]
        public virtual extern void Unload();
        /// <summary>
        /// DISPID_NEWENUM (-4) with the enumerator marshaler gives .NET enumeration over the COM
        /// collection.
        /// </summary>
        [DispId(-4)]
        [TypeLibFunc(TypeLibFuncFlags.FRestricted)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
    }
}
