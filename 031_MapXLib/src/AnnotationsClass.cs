using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace MapXLib
{
    //
    // Summary:
    //     The AnnotationsClass type exposes the following members.
    //
    // Methods:
    //     public virtual Annotation AddSymbol(double X, double Y);
    //
    //     public virtual Annotation _Item(Object Index);
    //
    //     public virtual void Remove(Object Index);
    //
    //     public virtual Annotation AddText(string Text, double X, double Y, Object
    //     Position);
    //
    //     public virtual void RemoveAll();
    //
    //     public virtual Annotation ActiveAnnotation();
    //
    //     public virtual IEnumerator GetEnumerator();
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("7A35D062-6AAC-11CF-96AE-00AA00A4760F")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class AnnotationsClass : CMapXAnnotations, Annotations
    {
        /// <summary>
        /// The returned Annotation is a COM interface pointer marshalled as Interface, not a copy.
        /// </summary>
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Annotation AddSymbol(double X, double Y);
        /// <summary>
        /// Hidden indexer; Index is passed as a VARIANT, so either a number or a name can be given.
        /// </summary>
        [DispId(4)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Annotation _Item([MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// Index is marshalled as a VARIANT struct, the same way _Item takes it.
        /// </summary>
        [DispId(5)]
        public virtual extern void Remove([MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// Position is optional; when it is omitted, the interop layer passes a missing VARIANT.
        /// </summary>
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Annotation AddText([MarshalAs(UnmanagedType.BStr)] string Text, double X, double Y, [Optional][MarshalAs(UnmanagedType.Struct)] object Position);
        [DispId(7)]
        public virtual extern void RemoveAll();
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Annotation ActiveAnnotation();
        /// <summary>
        /// DispId -4 is the standard DISPID_NEWENUM; the custom marshaler wraps the returned
        /// IEnumVARIANT so foreach works.
        /// </summary>
        [DispId(-4)]
        [TypeLibFunc(TypeLibFuncFlags.FRestricted)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
    }
}
