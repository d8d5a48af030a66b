/*
 * Declares managed views of a COM mapping component: five event delegates whose signatures match
 * events raised by the component, and dispatch interfaces for features, feature factories, feature
 * collections, a feature constraint and field lists. The methods have no managed bodies. The
 * runtime forwards each call through IDispatch using the member's DispId and converts arguments as
 * the MarshalAs attributes say, with Struct meaning a VARIANT. Feature objects returned by one
 * interface can be passed back into others as IDispatch arguments, so callers chain them. The two
 * collections expose their contents to foreach through a custom enumerator marshaler.
 */
namespace MapXLib
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	/// <summary>
	/// ComVisible(false) keeps this delegate out of COM type export; it exists so managed handlers
	/// can attach to the component's event. Matches arrives as whatever the VARIANT holds. Choice
	/// and Cancel are by ref, so values the handler assigns are written back to the component when
	/// the handler returns.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public delegate void CMapXEvents_ResolveDataBindEventHandler(short Flag, short NumMatches, [MarshalAs(UnmanagedType.Struct)] object Matches, ref short Choice, ref bool Cancel);

	/// <summary>
	/// Has the same signature as the plain ResolveDataBind handler, so one method can serve both
	/// events. The ref parameters carry the handler's choice and cancel decision back in the same
	/// way.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public delegate void CMapXEvents_ResolveDataBindExEventHandler(short Flag, short NumMatches, [MarshalAs(UnmanagedType.Struct)] object Matches, ref short Choice, ref bool Cancel);

	/// <summary>
	/// Carries no arguments, so a handler receives nothing about what the new selection is.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public delegate void CMapXEvents_SelectionChangedEventHandler();

	/// <summary>
	/// Theme is marshaled as an IDispatch pointer, so the handler receives a late-bound COM object
	/// rather than a typed wrapper.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public delegate void CMapXEvents_ThemeModifyRequestedEventHandler([MarshalAs(UnmanagedType.IDispatch)] object Theme);

	/// <summary>
	/// The four coordinates and Distance arrive as doubles and the modifier keys as bools.
	/// EnableDefault is by ref, so a value set inside the handler is reported back to the component
	/// after the handler returns.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public delegate void CMapXEvents_ToolUsedEventHandler(short ToolNum, double X1, double Y1, double X2, double Y2, double Distance, bool Shift, bool Ctrl, ref bool EnableDefault);

	[ComImport, Guid("B0929662-BA3A-11CF-9019-00AA00A53B3C"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
	public partial interface CMapXFeature
	{
		/// <summary>
		/// Both arguments are optional VARIANTs. When a caller omits them, the interop layer sends
		/// them as missing arguments rather than as null.
		/// </summary>
		[DispId(18)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[PreserveSig]
		void Update([Optional, MarshalAs(UnmanagedType.Struct)] object UpdateFeature, [Optional, MarshalAs(UnmanagedType.Struct)] object RowValues);

		/// <summary>
		/// Takes the two deltas as plain doubles, so this call involves no VARIANT conversion.
		/// </summary>
		[DispId(19)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[PreserveSig]
		void Offset(double deltaX, double deltaY);

		/// <summary>
		/// Map is marshaled as an IDispatch pointer, so the interop layer accepts any COM object
		/// that exposes IDispatch.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(20)]
		[PreserveSig]
		void Attach([MarshalAs(UnmanagedType.IDispatch)] object Map);

		/// <summary>
		/// The result is marshaled as an interface pointer and wrapped in a runtime callable
		/// wrapper typed as Feature.
		/// </summary>
		[PreserveSig, DispId(21), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Feature Clone();
	}

	/// <summary>
	/// Its methods build or combine geometry and return Feature objects. Their sources are
	/// IDispatch pointers or VARIANTs, so Feature objects from earlier calls can be fed straight
	/// back in.
	/// </summary>
	[ComImport, Guid("BBE482A1-037F-11D1-8796-00AA00B7EF73"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface CMapXFeatureFactory
	{
		/// <summary>
		/// Distance is a required double, while Units and Resolution are optional VARIANTs that may
		/// be left out.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1)]
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Interface)]
		Feature BufferFeatures([MarshalAs(UnmanagedType.IDispatch)] object Source, double Distance, [Optional, MarshalAs(UnmanagedType.Struct)] object Units, [Optional, MarshalAs(UnmanagedType.Struct)] object Resolution);

		/// <summary>
		/// Source2 is optional, so Source1 can be passed on its own.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(2)]
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Interface)]
		Feature CombineFeatures([MarshalAs(UnmanagedType.IDispatch)] object Source1, [Optional, MarshalAs(UnmanagedType.Struct)] object Source2);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[PreserveSig]
		[DispId(3)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Feature IntersectFeatures([MarshalAs(UnmanagedType.IDispatch)] object Source1, [Optional, MarshalAs(UnmanagedType.Struct)] object Source2);

		/// <summary>
		/// Unlike CombineFeatures and IntersectFeatures, both inputs here are required IDispatch
		/// pointers, so neither can be omitted.
		/// </summary>
		[PreserveSig, DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Feature EraseFeature([MarshalAs(UnmanagedType.IDispatch)] object Feature, [MarshalAs(UnmanagedType.IDispatch)] object EraserFeature);

		[PreserveSig, DispId(5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Feature CreateSymbol([Optional, MarshalAs(UnmanagedType.Struct)] object Point, [Optional, MarshalAs(UnmanagedType.Struct)] object Style);

		/// <summary>
		/// Points and Style are both optional, so calling CreateRegion with no arguments is valid
		/// at the interop level.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Interface)]
		[DispId(6)]
		Feature CreateRegion([Optional, MarshalAs(UnmanagedType.Struct)] object Points, [Optional, MarshalAs(UnmanagedType.Struct)] object Style);

		[DispId(7)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[PreserveSig, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		Feature CreateLine([Optional, MarshalAs(UnmanagedType.Struct)] object Points, [Optional, MarshalAs(UnmanagedType.Struct)] object Style);

		[PreserveSig, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Feature CreateText([Optional, MarshalAs(UnmanagedType.Struct)] object Point, [Optional, MarshalAs(UnmanagedType.Struct)] object Caption, [Optional, MarshalAs(UnmanagedType.Struct)] object Position, [Optional, MarshalAs(UnmanagedType.Struct)] object Style);

		/// <summary>
		/// Point1 and Point2 are required IDispatch arguments. The remaining four are optional and
		/// may be omitted from the end or skipped by name.
		/// </summary>
		[PreserveSig, DispId(9), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Feature CreateArc([MarshalAs(UnmanagedType.IDispatch)] object Point1, [MarshalAs(UnmanagedType.IDispatch)] object Point2, [Optional, MarshalAs(UnmanagedType.Struct)] object Angle, [Optional, MarshalAs(UnmanagedType.Struct)] object Distance, [Optional, MarshalAs(UnmanagedType.Struct)] object Resolution, [Optional, MarshalAs(UnmanagedType.Struct)] object Style);

		[PreserveSig, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(10)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Feature CreateEllipticalRegion([MarshalAs(UnmanagedType.IDispatch)] object Rectangle, [Optional, MarshalAs(UnmanagedType.Struct)] object Angle, [Optional, MarshalAs(UnmanagedType.Struct)] object Resolution, [Optional, MarshalAs(UnmanagedType.Struct)] object Style);

		/// <summary>
		/// Type is an enum passed as its underlying integer value, followed by a required point and
		/// distance. The last three VARIANT arguments are optional.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		[PreserveSig, DispId(11), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		Feature CreateCircularRegion(CircleTypeConstants Type, [MarshalAs(UnmanagedType.IDispatch)] object Point, double Distance, [Optional, MarshalAs(UnmanagedType.Struct)] object Units, [Optional, MarshalAs(UnmanagedType.Struct)] object Resolution, [Optional, MarshalAs(UnmanagedType.Struct)] object Style);

		/// <summary>
		/// The interop layer converts the component's boolean result to a managed bool. Flag is
		/// optional.
		/// </summary>
		[DispId(12)]
		[PreserveSig]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		bool IntersectionTest([MarshalAs(UnmanagedType.IDispatch)] object Feature1, [MarshalAs(UnmanagedType.IDispatch)] object Feature2, [Optional, MarshalAs(UnmanagedType.Struct)] object Flag);

		/// <summary>
		/// Takes the same arguments as IntersectionTest but returns a Points collection instead of
		/// a yes/no answer.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		[DispId(13)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[PreserveSig]
		Points IntersectionPoints([MarshalAs(UnmanagedType.IDispatch)] object Feature1, [MarshalAs(UnmanagedType.IDispatch)] object Feature2, [Optional, MarshalAs(UnmanagedType.Struct)] object Flag);

		/// <summary>
		/// All three sources are optional VARIANTs, so any of them can be left out.
		/// </summary>
		[DispId(14)]
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		Feature CreateCollectionFeature([Optional, MarshalAs(UnmanagedType.Struct)] object Source1, [Optional, MarshalAs(UnmanagedType.Struct)] object Source2, [Optional, MarshalAs(UnmanagedType.Struct)] object Source3);

		/// <summary>
		/// Takes the same optional Points and Style pair as CreateRegion and CreateLine.
		/// </summary>
		[PreserveSig, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(15)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Feature CreateMultipoint([Optional, MarshalAs(UnmanagedType.Struct)] object Points, [Optional, MarshalAs(UnmanagedType.Struct)] object Style);
	}

	[ComImport, Guid("090703E0-9563-11D0-8796-00AA00B7EF73"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public partial interface CMapXFeatures : System.Collections.IEnumerable
	{
		/// <summary>
		/// TypeLibFunc(0x40) is the FHidden flag, so this lookup member is hidden in type browsers.
		/// Index is a VARIANT, so the component decides which kinds of key it accepts.
		/// </summary>
		[PreserveSig, DispId(2), TypeLibFunc(0x40), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Feature _Item([MarshalAs(UnmanagedType.Struct)] object Index);

		/// <summary>
		/// Returns a Features wrapper obtained from the component rather than a reference to this
		/// collection's wrapper.
		/// </summary>
		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Interface)]
		Features Clone();

		/// <summary>
		/// Add, Common and Replace take IDispatch sources, while Remove takes a VARIANT, so Remove
		/// can receive values other than COM objects.
		/// </summary>
		[PreserveSig, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
		void Add([MarshalAs(UnmanagedType.IDispatch)] object Source);

		[PreserveSig, DispId(5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Common([MarshalAs(UnmanagedType.IDispatch)] object Source);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(6)]
		[PreserveSig]
		void Remove([MarshalAs(UnmanagedType.Struct)] object Source);

		[DispId(7)]
		[PreserveSig]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Replace([MarshalAs(UnmanagedType.IDispatch)] object Source);

		/// <summary>
		/// FeatureID goes across as a VARIANT. AddByID and RemoveByID take the same kind of ID
		/// argument.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[PreserveSig]
		[DispId(9)]
		void AddByID([MarshalAs(UnmanagedType.Struct)] object FeatureID);

		[PreserveSig, DispId(10), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void RemoveByID([MarshalAs(UnmanagedType.Struct)] object FeatureID);

		/// <summary>
		/// DispId -4 is DISPID_NEWENUM. The component returns an IEnumVARIANT, which
		/// EnumeratorToEnumVariantMarshaler wraps as a managed IEnumerator so foreach works on the
		/// collection. TypeLibFunc(1) marks the member restricted, and new hides the GetEnumerator
		/// inherited from IEnumerable.
		/// </summary>
		[DispId(-4), TypeLibFunc(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), PreserveSig]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new System.Collections.IEnumerator GetEnumerator();
	}


	/// <summary>
	/// Holds only Enable and Disable, both with no arguments or results, so its state can only be
	/// switched through these two calls.
	/// </summary>
	[ComImport, Guid("064F4C93-D40A-4FE4-9FC0-4A6C4A6EAA8D"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface CMapXFeaturesConstraint
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(3)]
		[PreserveSig]
		void Enable();

		[DispId(4)]
		[PreserveSig]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Disable();
	}

	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable), Guid("3DBD18C2-C2AC-11CF-8796-00AA00B7EF73")]
	public partial interface CMapXFields : System.Collections.IEnumerable
	{
		/// <summary>
		/// SourceField is required. Name, AggregationFunction and Type are optional VARIANTs, and
		/// the new field comes back as a Field wrapper.
		/// </summary>
		[DispId(2)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[PreserveSig]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		Field Add([MarshalAs(UnmanagedType.Struct)] object SourceField, [Optional, MarshalAs(UnmanagedType.Struct)] object Name, [Optional, MarshalAs(UnmanagedType.Struct)] object AggregationFunction, [Optional, MarshalAs(UnmanagedType.Struct)] object Type);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(3)]
		[TypeLibFunc(0x40)]
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Interface)]
		Field _Item([MarshalAs(UnmanagedType.Struct)] object Index);

		/// <summary>
		/// Index is a VARIANT, as in _Item, so the same kind of key used to look up a field can be
		/// passed here.
		/// </summary>
		[PreserveSig, DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Remove([MarshalAs(UnmanagedType.Struct)] object Index);

		[DispId(5)]
		[PreserveSig]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void RemoveAll();

		/// <summary>
		/// Width is required alongside Name for string fields, while Indexed stays optional.
		/// </summary>
		[DispId(6)]
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		Field AddStringField([MarshalAs(UnmanagedType.Struct)] object Name, [MarshalAs(UnmanagedType.Struct)] object Width, [Optional, MarshalAs(UnmanagedType.Struct)] object Indexed);

		[DispId(7)]
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		Field AddLogicalField([MarshalAs(UnmanagedType.Struct)] object Name, [Optional, MarshalAs(UnmanagedType.Struct)] object Indexed);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Interface)]
		[DispId(8)]
		Field AddIntegerField([MarshalAs(UnmanagedType.Struct)] object Name, [Optional, MarshalAs(UnmanagedType.Struct)] object Indexed);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[PreserveSig]
		[DispId(9)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Field AddSmallIntField([MarshalAs(UnmanagedType.Struct)] object Name, [Optional, MarshalAs(UnmanagedType.Struct)] object Indexed);

		/// <summary>
		/// Precision and Decimals are both required here. AddLogicalField, AddIntegerField,
		/// AddSmallIntField, AddFloatField and AddDateField take only Name and an optional Indexed.
		/// </summary>
		[DispId(10)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Interface)]
		Field AddNumericField([MarshalAs(UnmanagedType.Struct)] object Name, [MarshalAs(UnmanagedType.Struct)] object Precision, [MarshalAs(UnmanagedType.Struct)] object Decimals, [Optional, MarshalAs(UnmanagedType.Struct)] object Indexed);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[PreserveSig]
		[DispId(11)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Field AddFloatField([MarshalAs(UnmanagedType.Struct)] object Name, [Optional, MarshalAs(UnmanagedType.Struct)] object Indexed);

		[DispId(12)]
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		Field AddDateField([MarshalAs(UnmanagedType.Struct)] object Name, [Optional, MarshalAs(UnmanagedType.Struct)] object Indexed);

		/// <summary>
		/// Follows the same DISPID_NEWENUM and custom marshaler path as CMapXFeatures, so foreach
		/// over the fields works the same way.
		/// </summary>
		[TypeLibFunc(1), PreserveSig, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new System.Collections.IEnumerator GetEnumerator();
	}
}
