/*
 * Declares dispatch-only COM interop interfaces through which managed code drives collection,
 * legend, point and rectangle objects that live inside an external COM component. InterfaceType 2
 * is ComInterfaceType.InterfaceIsIDispatch, so each call becomes an IDispatch::Invoke with the
 * member's DispId. The DISPIDs must match the component; declaration order does not matter. The
 * collection interfaces share one pattern: a DISPID -4 GetEnumerator lets foreach walk the COM
 * enumerator, a hidden _Item fetches one element by a VARIANT index, and where present Add, Remove
 * and RemoveAll change the list the component holds. No state is kept on the managed side; every
 * value is read from or written to the COM object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MapXLib
{
    [ComImport, TypeLibType((short)4112), Guid("77306D42-5C82-11CF-8795-00AA00B7EF73"), InterfaceType((short)2)]
    public partial interface CMapXLayers : System.Collections.IEnumerable
    {
        /// <summary>
        /// DISPID -4 is the standard new-enum slot. The custom marshaler wraps the IEnumVARIANT it
        /// returns as an IEnumerator, so foreach over a CMapXLayers yields each element as object,
        /// which the caller must cast. The new modifier makes this dispatched member the one
        /// foreach binds to.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), TypeLibFunc((short)1), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
        /// <summary>
        /// Takes no arguments and returns nothing, so any effect stays inside the component.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2)]
        void ClearSelection();
        /// <summary>
        /// Both positions are Int16, so they must lie between -32768 and 32767. The Boolean result
        /// comes from the component.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(3)]
        Boolean Move(Int16 From, Int16 To);
        /// <summary>
        /// LayerInfo is a required VARIANT. Position is [Optional]: a C# caller may omit it, and
        /// the compiler then passes Type.Missing, which reaches the component as a missing
        /// argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Layer Add([MarshalAs(UnmanagedType.Struct)] object LayerInfo, [Optional, MarshalAs(UnmanagedType.Struct)] object Position);
        /// <summary>
        /// The name travels as a BSTR and the call returns nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(5)]
        void AddGeoSetLayers([MarshalAs(UnmanagedType.BStr)] String GeoSetName);
        /// <summary>
        /// TypeLibFunc 64 is FHidden, so _Item is hidden from type-library browsers but still
        /// callable. Index is sent as a VARIANT, so the caller picks its runtime type, such as an
        /// int 1 or a string, and the component resolves it.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), TypeLibFunc((short)64), DispId(6)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Layer _Item([MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// Takes the index as a VARIANT, the same way _Item does.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(7)]
        void Remove([MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// Unlike Add, Position here is a required Int16 rather than an optional VARIANT, so it
        /// must be supplied and must fit in 16 bits.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(8)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Layer AddUserDrawLayer([MarshalAs(UnmanagedType.BStr)] String Name, Int16 Position);
        /// <summary>
        /// Only Name is required. For example, CreateLayer("Temp") sends one BSTR and four
        /// Type.Missing arguments for FileSpec, Position, KeyLength and CoordSys.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(10)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Layer CreateLayer([MarshalAs(UnmanagedType.BStr)] String Name, [Optional, MarshalAs(UnmanagedType.Struct)] object FileSpec, [Optional, MarshalAs(UnmanagedType.Struct)] object Position, [Optional, MarshalAs(UnmanagedType.Struct)] object KeyLength, [Optional, MarshalAs(UnmanagedType.Struct)] object CoordSys);
        /// <summary>
        /// Both arguments are optional VARIANTs, so LayersDlg() with no arguments is a valid call.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(11)]
        Boolean LayersDlg([Optional, MarshalAs(UnmanagedType.Struct)] object HelpFile, [Optional, MarshalAs(UnmanagedType.Struct)] object HelpID);
        /// <summary>
        /// Name, ConnectString and Query are required BSTRs passed in that order; Position and
        /// Options may be omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(13)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Layer AddServerLayer([MarshalAs(UnmanagedType.BStr)] String Name, [MarshalAs(UnmanagedType.BStr)] String ConnectString, [MarshalAs(UnmanagedType.BStr)] String Query, [Optional, MarshalAs(UnmanagedType.Struct)] object Position, [Optional, MarshalAs(UnmanagedType.Struct)] object Options);
        /// <summary>
        /// The DISPIDs in this interface skip 1, 9 and 12. No placeholders are needed because
        /// dispatch calls bind by DISPID, not by vtable slot.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(14)]
        void RemoveAll();
    }

    [ComImport, Guid("77306D5C-5C82-11CF-8795-00AA00B7EF73"), TypeLibType((short)4112), InterfaceType((short)2)]
    public partial interface CMapXLegend
    {
        /// <summary>
        /// This interface declares no enumerator; its three members are reached only through
        /// DISPIDs 16, 18 and 20.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(16)]
        Boolean LegendDlg([Optional, MarshalAs(UnmanagedType.Struct)] object HelpFile, [Optional, MarshalAs(UnmanagedType.Struct)] object HelpID);
        /// <summary>
        /// Destination goes as a BSTR, and Format is passed by value as its enum's integer value.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(18)]
        void ExportLegend([MarshalAs(UnmanagedType.BStr)] String Destination, ExportFormatConstants Format);
        /// <summary>
        /// hDC carries the stdole.OLE_HANDLE alias but is declared Int32. A handle held as IntPtr
        /// must be converted first, and IntPtr.ToInt32 throws OverflowException on a 64-bit process
        /// if the value does not fit. X, Y, W and H are also 32-bit.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(20)]
        void PrintLegend([ComAliasName("stdole.OLE_HANDLE")] Int32 hDC, Int32 X, Int32 Y, Int32 W, Int32 H);
    }

    [ComImport, Guid("4EC9B528-DFCF-11CF-9BEE-00AA00A478CB"), TypeLibType((short)4112), InterfaceType((short)2)]
    public partial interface CMapXLegendTexts : System.Collections.IEnumerable
    {
        /// <summary>
        /// Uses the same enumerator pattern as CMapXLayers: DISPID -4 plus the enum-variant
        /// marshaler make foreach work.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), TypeLibFunc((short)1), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
        /// <summary>
        /// This collection offers only enumeration and _Item, with no Add or Remove, so it is
        /// read-only from managed code.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), TypeLibFunc((short)64), DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        LegendText _Item([MarshalAs(UnmanagedType.Struct)] object Index);
    }

    /// <summary>
    /// Exposes only enumeration and indexed lookup.
    /// </summary>
    [ComImport, Guid("ECC81864-038E-11D1-9DC6-00AA00A478CB"), TypeLibType((short)4112), InterfaceType((short)2)]
    public interface CMapXMultivarCategoriesCollection : System.Collections.IEnumerable
    {
        /// <summary>
        /// Elements arrive as object and must be cast to the element interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), TypeLibFunc((short)1), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
        /// <summary>
        /// _Item uses DISPID 2 here but 3 in CMapXLegendTexts; each interface's DISPIDs are
        /// independent of the others.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), TypeLibFunc((short)64), DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        MultiVarCategory _Item([MarshalAs(UnmanagedType.Struct)] object Index);
    }

    [ComImport, InterfaceType((short)2), TypeLibType((short)4112), Guid("968303A0-8F18-11D0-8796-00AA00B7EF73")]
    public partial interface CMapXParts : System.Collections.IEnumerable
    {
        /// <summary>
        /// Uses the same DISPID -4 enumerator as the other collections.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), TypeLibFunc((short)1), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
        /// <summary>
        /// Each element is returned as Points, fetched by a VARIANT index.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), TypeLibFunc((short)64), DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Points _Item([MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// Removes the element identified by a VARIANT index.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(3)]
        void Remove([MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// The argument is marshaled as an IDispatch pointer. A managed object passed here is
        /// exposed to the component through a COM-callable wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Points Add([MarshalAs(UnmanagedType.IDispatch)] object Points);
        /// <summary>
        /// Takes no arguments and clears through a single dispatch call.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(5)]
        void RemoveAll();
    }

    [ComImport, TypeLibType((short)4112), InterfaceType((short)2), Guid("968303A6-8F18-11D0-8796-00AA00B7EF73")]
    public partial interface CMapXPoint
    {
        /// <summary>
        /// Sets both coordinates in one call, X first, then Y.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(3)]
        void Set(Double X, Double Y);
        /// <summary>
        /// Takes deltaX then deltaY as doubles and is bound by DISPID 4.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(4)]
        void Offset(Double deltaX, Double deltaY);
    }

    [ComImport, InterfaceType((short)2), Guid("968303A2-8F18-11D0-8796-00AA00B7EF73"), TypeLibType((short)4112)]
    public partial interface CMapXPoints : System.Collections.IEnumerable
    {
        /// <summary>
        /// Enumerates through DISPID -4, as in the other collections.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), TypeLibFunc((short)1), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
        /// <summary>
        /// Returns the element as Point; the index is a VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), TypeLibFunc((short)64), DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Point _Item([MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// Removes by VARIANT index, like the other collections.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(3)]
        void Remove([MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// Point is marshaled as IDispatch and Position is an optional VARIANT, so Add(p) alone is
        /// a valid call.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Point Add([MarshalAs(UnmanagedType.IDispatch)] object Point, [Optional, MarshalAs(UnmanagedType.Struct)] object Position);
        /// <summary>
        /// Takes raw coordinates, so no point object is needed. For example, AddXY(1.5, 2.0) sends
        /// two doubles and a missing Position.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Point AddXY(Double X, Double Y, [Optional, MarshalAs(UnmanagedType.Struct)] object Position);
        /// <summary>
        /// Takes no arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(6)]
        void RemoveAll();
        /// <summary>
        /// Declared as a method with an Int32 Index rather than a VARIANT, so only integer
        /// positions can be passed, unlike _Item.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(9)]
        Double get_X([In] Int32 Index);
        /// <summary>
        /// Mirrors get_X: it takes an Int32 index and returns the Y value as a double.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(10)]
        Double get_Y([In] Int32 Index);
        /// <summary>
        /// X and Y are ref doubles, so C# requires them to be assigned before the call, and the
        /// results are read from them afterwards. For example: double x = 0, y = 0; GetXY(1, ref x,
        /// ref y).
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(8)]
        void GetXY(Int32 Index, ref Double X, ref Double Y);
        /// <summary>
        /// Works like GetXY, but the outputs are by-ref VARIANTs, so they come back as object and
        /// must be cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(11)]
        void GetXYV(Int32 Index, [MarshalAs(UnmanagedType.Struct)] ref object X, [MarshalAs(UnmanagedType.Struct)] ref object Y);
    }

    /// <summary>
    /// Exposes only enumeration and indexed lookup, with no members that change the collection.
    /// </summary>
    [ComImport, TypeLibType((short)4112), Guid("ECC81860-038E-11D1-9DC6-00AA00A478CB"), InterfaceType((short)2)]
    public interface CMapXRangeCategoriesCollection : System.Collections.IEnumerable
    {
        /// <summary>
        /// Returns elements as object through the enum-variant marshaler.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), TypeLibFunc((short)1), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
        /// <summary>
        /// Fetches one element by VARIANT index through the hidden DISPID 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), TypeLibFunc((short)64), DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        RangeCategory _Item([MarshalAs(UnmanagedType.Struct)] object Index);
    }

    [ComImport, Guid("4C952040-3331-11D0-8796-00AA00B7EF73"), InterfaceType((short)2), TypeLibType((short)4112)]
    public partial interface CMapXRectangle
    {
        /// <summary>
        /// Takes four doubles in the order X1, Y1, X2, Y2.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(7)]
        void Set(Double X1, Double Y1, Double X2, Double Y2);
        /// <summary>
        /// Has the same signature as CMapXPoint.Offset but DISPID 8 instead of 4, so each is bound
        /// only through its own interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(8)]
        void Offset(Double deltaX, Double deltaY);
    }

    /// <summary>
    /// Exposes only enumeration and indexed lookup.
    /// </summary>
    [ComImport, Guid("92880600-CD2F-11D1-A34B-00207812EFE7"), InterfaceType((short)2), TypeLibType((short)4112)]
    public interface CMapXResolveObjects : System.Collections.IEnumerable
    {
        /// <summary>
        /// Uses the same DISPID -4 enumerator pattern.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), TypeLibFunc((short)1), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
        /// <summary>
        /// Returns the element as ResolveObject for a VARIANT index.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), TypeLibFunc((short)64), DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ResolveObject _Item([MarshalAs(UnmanagedType.Struct)] object Index);
    }

    /// <summary>
    /// Of the collections declared here, this is the only one with a Clone member.
    /// </summary>
    [ComImport, Guid("7A5FFDC2-FE6C-11D2-98A9-00A0C9742CCA"), InterfaceType((short)2), TypeLibType((short)4112)]
    public interface CMapXRowValues : System.Collections.IEnumerable
    {
        /// <summary>
        /// Enumerates through DISPID -4; each element must be cast after retrieval.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), TypeLibFunc((short)1), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
        /// <summary>
        /// Takes a VARIANT index and returns the element as RowValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), TypeLibFunc((short)64), DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        RowValue _Item([MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// Removes by VARIANT index, matching the convention of _Item.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(3)]
        void Remove([MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// The argument is marshaled as an IDispatch pointer; the result comes back as a separate
        /// interface reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        RowValue Add([MarshalAs(UnmanagedType.IDispatch)] object RowValue);
        /// <summary>
        /// Takes no arguments and returns nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(5)]
        void RemoveAll();
        /// <summary>
        /// The result is marshaled as an interface and exposed as RowValues, a type distinct from
        /// CMapXRowValues.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(6)]
        [return: MarshalAs(UnmanagedType.Interface)]
        RowValues Clone();
    }
}
