/*
 * Declares the dispatch interface behind AnnotationsClass, called by the DispId on each member.
 * Annotations are added at map coordinates with AddSymbol or AddText, looked up or removed by a
 * VARIANT index, cleared with RemoveAll, and walked with foreach through GetEnumerator.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace MapXLib
{
    // Summary:
    //     The CMapXAnnotations interface exposes the following members.
    //
    // Methods:
    //     Annotation AddSymbol(double X, double Y);
    //
    //     Annotation _Item(Object Index);
    //
    //     void Remove(Object Index);
    //
    //     Annotation AddText(string Text, double X, double Y, Object Position);
    //
    //     void RemoveAll();
    //
    //     Annotation ActiveAnnotation();
    //
    //     IEnumerator GetEnumerator();
    [Guid("7A35D061-6AAC-11CF-96AE-00AA00A4760F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface CMapXAnnotations : IEnumerable
    {
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Annotation AddSymbol(double X, double Y);
        /// <summary>
        /// Hidden in the type library; Index crosses as a VARIANT, so the same call takes whatever
        /// index type the COM object accepts.
        /// </summary>
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Annotation _Item([MarshalAs(UnmanagedType.Struct)] object Index);
        [DispId(5)]
        void Remove([MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// When a C# caller omits Position, the interop layer passes a missing-argument VARIANT
        /// instead of a value.
        /// </summary>
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Annotation AddText([MarshalAs(UnmanagedType.BStr)] string Text, double X, double Y, [Optional][MarshalAs(UnmanagedType.Struct)] object Position);
        [DispId(7)]
        void RemoveAll();
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Annotation ActiveAnnotation();
        /// <summary>
        /// DispId -4 marks the collection enumerator; the custom marshaler wraps the returned
        /// IEnumVARIANT as an IEnumerator, and new hides the inherited IEnumerable method so
        /// foreach binds here.
        /// </summary>
        [DispId(-4)]
        [TypeLibFunc(TypeLibFuncFlags.FRestricted)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }
}
