/*
 * Declares the .NET view of a COM collection of named variables. CMapXVariables lists its members
 * by DispId, Variables lets callers write new Variables(), and VariablesClass ties that to the
 * registered component's CLSID. Calls go through IDispatch by DispId, so each DispId must match
 * the component's type library. GetEnumerator turns the COM enumerator into an IEnumerator, so
 * foreach works on the collection.
 */
#pragma warning disable CS1591

namespace MapXLib
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Security;

    /// <summary>
    /// This interface shares its GUID with its default interface CMapXVariables and names
    /// VariablesClass as CoClass, so "new Variables()" creates the COM object directly. The GUID
    /// must match the default interface of the registered component.
    /// </summary>
    [ComImport()]
    [Guid("25AF43EA-38CB-4B80-A761-4632C012F82A")]
    [CoClass(typeof(VariablesClass))]
    public interface Variables : CMapXVariables, IEnumerable
    {
    }

    /// <summary>
    /// Being an IDispatch interface, calls are resolved by DispId rather than by member order, so
    /// members can be reordered here but their DispIds cannot change.
    /// </summary>
    [ComImport()]
    [Guid("25AF43EA-38CB-4B80-A761-4632C012F82A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [DefaultMember("Item")]
    public interface CMapXVariables
    {
        /// <summary>
        /// The index is passed as a VARIANT, so any key type the component accepts can be used; the
        /// 0x40 flag marks this function hidden in the type library.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(2)]
        [TypeLibFunc((short)0x40)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Variable _Item([MarshalAs(UnmanagedType.Struct)] [In] object Index);

        /// <summary>
        /// Takes the same VARIANT index form as _Item.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(3)]
        void Remove([MarshalAs(UnmanagedType.Struct)] [In] object Index);

        /// <summary>
        /// The name goes across as a BSTR and the value as a VARIANT; the component returns the
        /// Variable it created.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Variable Add([MarshalAs(UnmanagedType.BStr)] [In] string Name, [MarshalAs(UnmanagedType.Struct)] [In] object Value);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(5)]
        void RemoveAll();

        /// <summary>
        /// Returned through the coclass-bound interface, so the result is used the same way as an
        /// instance created with new.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Variables Clone();

        /// <summary>
        /// DispId -4 is the standard new-enumerator id; the custom marshaler wraps the returned
        /// IEnumVARIANT as an IEnumerator, and flag 1 marks the function restricted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(-4)]
        [TypeLibFunc((short)1)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
    }

    /// <summary>
    /// The Guid is the CLSID the runtime activates; flag 2 marks the class creatable, and
    /// ClassInterfaceType.None stops an extra class interface being generated.
    /// </summary>
    [ComImport()]
    [TypeLibType((short)2)]
    [Guid("3D928FE1-1D1B-449E-B134-DA5FECB6DB96")]
    [ClassInterface(ClassInterfaceType.None)]
    public class VariablesClass : CMapXVariables, Variables, IEnumerable
    {
        #region Методы CMapXVariables

        /// <summary>
        /// Extern members have no body here; the runtime forwards each call to the COM object.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        [TypeLibFunc((short)0x40)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Variable _Item([MarshalAs(UnmanagedType.Struct)] object Index);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void Remove([MarshalAs(UnmanagedType.Struct)] object Index);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Variable Add([MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.Struct)] object Value);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void RemoveAll();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Variables Clone();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [TypeLibFunc((short)1)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();

        #endregion
    }
}
