/*
 * Declares dispatch-only COM interfaces that let managed code drive a mapping control's find,
 * collection, layer and layer-info objects. Each method is matched to the control by its DispId,
 * so every call travels through IDispatch rather than a vtable, and none of them has a managed
 * body. Parameters marked Struct cross as VARIANTs, and parameters marked IDispatch or results
 * marked Interface cross as COM object pointers. The four collection interfaces share one shape:
 * an _Item lookup that takes a VARIANT index, and a GetEnumerator that a custom marshaler adapts
 * so that foreach works over the COM collection.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections;
using System.Reflection;

namespace MapXLib
{
    /// <summary>
    /// InterfaceType(2) makes this a pure dispatch interface, so calls are bound only by the DispId
    /// values below and never by vtable slot order; reordering the members changes nothing, but
    /// changing a DispId redirects the call.
    /// </summary>
    [ComImport, Guid("436052C2-43E3-11D0-83EB-00AA00BD34FC")]
    [TypeLibType(4112)]
    [InterfaceType(2)]
    public interface CMapXFindFeature
    {
        /// <summary>
        /// Both arguments are optional VARIANTs, so a C# caller can omit either one and the control
        /// receives a missing-parameter VARIANT instead of a null.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(65554)]
        void Update([Optional][MarshalAs(UnmanagedType.Struct)] object UpdateFeature, [MarshalAs(UnmanagedType.Struct), Optional] object RowValues);
        /// <summary>
        /// The two offsets are plain doubles passed by value.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(65555)]
        void Offset(double deltaX, double deltaY);
        /// <summary>
        /// Map is marshalled as an IDispatch pointer, so the argument must be an object that can be
        /// exposed through IDispatch.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(65556)]
        void Attach([MarshalAs(UnmanagedType.IDispatch)] object Map);
        /// <summary>
        /// The result is marshalled back as a COM interface pointer and is exposed to managed code
        /// through the Feature type.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(65557)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Feature Clone();
    }

    /// <summary>
    /// This collection pattern is repeated for geosets, individual value categories and labels
    /// below, with only the element type changing.
    /// </summary>
    [ComImport, Guid("CF466D01-7FAB-11D2-8CE0-00207812C7EB")]
    [TypeLibType(4112)]
    [InterfaceType(2)]
    public interface CMapXFindMatches : IEnumerable
    {
        /// <summary>
        /// Index is sent as a VARIANT, so the index types the lookup accepts are decided by the COM
        /// object and not checked here. An unsupported index surfaces as a COMException.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        [TypeLibFunc(0x40)]
        [return: MarshalAs(UnmanagedType.Interface)]
        FindMatch _Item([MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// DispId -4 is the standard COM new-enumerator ID. The control returns an IEnumVARIANT,
        /// and EnumeratorToEnumVariantMarshaler wraps it as an IEnumerator so that IEnumerable and
        /// foreach work on the collection.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [TypeLibFunc(1)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
    }

    /// <summary>
    /// This has the same _Item and enumerator layout as CMapXFindMatches, but each element comes
    /// back as a GeoSet.
    /// </summary>
    [ComImport, TypeLibType(4112), Guid("984C9420-93BA-11D0-B374-444553540000"), InterfaceType(2)]
    public interface CMapXGeosets : IEnumerable
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        [TypeLibFunc(0x40)]
        [return: MarshalAs(UnmanagedType.Interface)]
        GeoSet _Item([MarshalAs(UnmanagedType.Struct)] object Index);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [TypeLibFunc(1)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
    }

    /// <summary>
    /// This has the same _Item and enumerator layout as CMapXFindMatches, but each element comes
    /// back as an IndividualValueCategory.
    /// </summary>
    [TypeLibType(4112), ComImport, InterfaceType(2), Guid("ECC81862-038E-11D1-9DC6-00AA00A478CB")]
    public interface CMapXIndividualValueCategoriesCollection : IEnumerable
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        [TypeLibFunc(0x40)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IndividualValueCategory _Item([MarshalAs(UnmanagedType.Struct)] object Index);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [TypeLibFunc(1)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
    }

    /// <summary>
    /// This has the same _Item and enumerator layout as CMapXFindMatches, but each element comes
    /// back as a Label.
    /// </summary>
    [ComImport, Guid("C6AAE3F1-88D9-45FB-B816-7D635B3F259B"), TypeLibType(4112), InterfaceType(2)]
    public interface CMapXLabels : IEnumerable
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        [TypeLibFunc(0x40)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Label _Item([MarshalAs(UnmanagedType.Struct)] object Index);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [TypeLibFunc(1)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
    }

    [Guid("77306D48-5C82-11CF-8795-00AA00B7EF73"), TypeLibType(4112), InterfaceType(2), ComImport, DefaultMember("_Name")]
    public partial interface CMapXLayer
    {
        /// <summary>
        /// DefaultMember("_Name") on this interface names _Name as the default member for languages
        /// that resolve default members. The layer methods that follow use DispIds that are not
        /// contiguous, and each one must keep the ID the control expects.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x12)]
        void LabelAtPoint(double X, double Y);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x13)]
        void ClearCustomLabels();
        /// <summary>
        /// Target is a required VARIANT, while Source and RowValues are optional and may be omitted
        /// by C# callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(20)]
        void UpdateFeature([MarshalAs(UnmanagedType.Struct)] object Target, [Optional, MarshalAs(UnmanagedType.Struct)] object Source, [Optional, MarshalAs(UnmanagedType.Struct)] object RowValues);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x15)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Feature AddFeature([MarshalAs(UnmanagedType.IDispatch)] object SourceFeature, [Optional, MarshalAs(UnmanagedType.Struct)] object RowValues);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x16)]
        void DeleteFeature([MarshalAs(UnmanagedType.Struct)] object Target);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x17)]
        void Invalidate([Optional, MarshalAs(UnmanagedType.Struct)] object InvalidRect);
        /// <summary>
        /// Source is passed as an IDispatch object. Units and SearchType are enum values that
        /// marshal as integers, and the control interprets them.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x18)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Features SearchWithinDistance([MarshalAs(UnmanagedType.IDispatch)] object Source, double Distance, MapUnitConstants Units, SearchTypeConstants SearchType);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x19)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Features SearchWithinRectangle([MarshalAs(UnmanagedType.IDispatch)] object Rectangle, SearchTypeConstants SearchType);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1c)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Features SearchWithinFeature([MarshalAs(UnmanagedType.IDispatch)] object Feature, SearchTypeConstants SearchType);
        /// <summary>
        /// SearchResultFlags is an optional VARIANT, so a point search can be issued with only the
        /// point argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1d)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Features SearchAtPoint([MarshalAs(UnmanagedType.IDispatch)] object Point, [Optional, MarshalAs(UnmanagedType.Struct)] object SearchResultFlags);
        /// <summary>
        /// The remove and add drill-down calls take the same pair of arguments: a BSTR level name
        /// and a VARIANT holding the feature keys.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(30)]
        void DrillDownRemoveFeatures([MarshalAs(UnmanagedType.BStr)] string Level, [MarshalAs(UnmanagedType.Struct)] object FeatureKeys);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1f)]
        void DrillDownAddFeatures([MarshalAs(UnmanagedType.BStr)] string Level, [MarshalAs(UnmanagedType.Struct)] object FeatureKeys);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x21)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Features GetDrilldownFeaturesByID([MarshalAs(UnmanagedType.BStr)] string strLevel, [MarshalAs(UnmanagedType.Struct)] object FeatureID);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x22)]
        void DrilldownReset([MarshalAs(UnmanagedType.BStr)] string strLevel);
        /// <summary>
        /// The parameter is an int, the same type that FeatureIDFromFeatureName returns, so a name
        /// can be turned into an ID and then into a Feature in two calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x23)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Feature GetFeatureByID(int FeatureID);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x24)]
        void Refresh();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x26)]
        int FeatureIDFromFeatureName([MarshalAs(UnmanagedType.BStr)] string strKeyValue);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(40)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Features Search([MarshalAs(UnmanagedType.BStr)] string strWhere, [Optional, MarshalAs(UnmanagedType.Struct)] object Variables);
        /// <summary>
        /// BeginAccess takes a typed LayerBeginAccessConstants value, whereas EndAccess below takes
        /// an optional VARIANT and can therefore be called with no argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x29)]
        void BeginAccess(LayerBeginAccessConstants BeginAccessType);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2a)]
        void EndAccess([Optional, MarshalAs(UnmanagedType.Struct)] object EndAccessType);
        /// <summary>
        /// The key is a BSTR, which is the same type that FeatureKeyFromFeatureName returns, so
        /// that result can be passed straight in.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2f)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Feature GetFeatureByKey([MarshalAs(UnmanagedType.BStr)] string FeatureKey);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x30)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string FeatureKeyFromFeatureName([MarshalAs(UnmanagedType.BStr)] string strKeyValue);
        /// <summary>
        /// Each of the three Create methods returns a fresh constraint interface pointer from the
        /// control and takes no arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x32)]
        [return: MarshalAs(UnmanagedType.Interface)]
        BoundsConstraint CreateBoundsConstraint();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x33)]
        [return: MarshalAs(UnmanagedType.Interface)]
        FeaturesConstraint CreateFeaturesConstraint();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x34)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AllFeaturesConstraint CreateAllFeaturesConstraint();
        /// <summary>
        /// SupportsPack takes the same LayerPackConstant type as Pack, so one value can be used to
        /// check support and then to pack.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x35)]
        bool SupportsPack(LayerPackConstant PackType);
        [DispId(0x36), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void Pack(LayerPackConstant PackType);
    }

    /// <summary>
    /// This is a dispatch-only interface with two address searches that share the same parameters
    /// and differ only in their result type.
    /// </summary>
    [TypeLibType(4112), InterfaceType(2), ComImport, Guid("436052C0-43E3-11D0-83EB-00AA00BD34FC")]
    public interface CMapXLayerFind
    {
        /// <summary>
        /// Address is a BSTR, and RefineBoundary is an optional VARIANT that callers may omit. The
        /// result comes back as a FindFeature.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(9)]
        [return: MarshalAs(UnmanagedType.Interface)]
        FindFeature Search([MarshalAs(UnmanagedType.BStr)] string Address, [Optional, MarshalAs(UnmanagedType.Struct)] object RefineBoundary);
        /// <summary>
        /// This takes the same arguments as Search at DispId 9 but returns a FindResult, so the two
        /// calls are told apart only by DispId and result type.
        /// </summary>
        [DispId(11), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        FindResult SearchEx([MarshalAs(UnmanagedType.BStr)] string Address, [Optional, MarshalAs(UnmanagedType.Struct)] object RefineBoundary);
    }

    [Guid("30D28170-FE33-11D2-9878-0060089F59A5"), TypeLibType(4112), InterfaceType(2), ComImport]
    public partial interface CMapXLayerInfo
    {
        /// <summary>
        /// ParamName is sent as a BSTR, and Param is sent as a VARIANT, so any value type that can
        /// be converted to a VARIANT can be passed and the control decides which ones it accepts.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void AddParameter([MarshalAs(UnmanagedType.BStr)] string ParamName, [MarshalAs(UnmanagedType.Struct)] object Param);
    }
}
