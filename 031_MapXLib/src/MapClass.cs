/*
 * Gives managed code a typed handle on a licensed ActiveX map control. Every member is extern with
 * no managed body, so the runtime forwards each method call, property access and event
 * subscription to the COM object, matching members by their DispId. Arguments and results are
 * marshaled as their MarshalAs attributes state: doubles as 8-byte reals, strings as BSTR and
 * object parameters as VARIANT. Several methods come in pairs, one taking typed refs and a V
 * variant taking VARIANT refs, for callers that hold boxed values. Geometry such as Point and
 * Rectangle comes back as other COM wrappers from this library.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace MapXLib
{	
	/// <summary>
	/// The GUID names the COM class the runtime creates when this type is instantiated. FLicensed
	/// means creation needs a valid license, and FControl marks the class as an ActiveX control.
	/// The ComSourceInterfaces string lists interface names separated by null characters and ends
	/// with a double null. ClassInterfaceType.None means no class interface is generated, so
	/// callers reach members through CMapX, Map and the event interface.
	/// </summary>
	[Guid("B06B11B1-EBEC-4972-B786-369EB41C18B2")]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FLicensed | TypeLibTypeFlags.FControl)]
	[ComSourceInterfaces("MapXLib.CMapXEvents\0\0")]
	[ClassInterface(ClassInterfaceType.None)]
	public class MapClass:
		CMapX,
		Map,
		CMapXEvents_Event
	{
		/// <summary>
		/// All four coordinates are passed by reference, so the control can write converted values
		/// back into the caller's variables. Screen values travel as 4-byte floats and map values
		/// as doubles. Direction is passed in by value.
		/// </summary>
		[DispId(34), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public extern virtual void ConvertCoord(ref float ScreenX, ref float ScreenY, ref double MapX, ref double MapY, [In] ConversionConstants Direction);

		/// <summary>
		/// All three values are passed by value as 8-byte doubles, and nothing is returned.
		/// </summary>
		[DispId(35), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public extern virtual void ZoomTo([In, MarshalAs(UnmanagedType.R8)] double Zoom, [In, MarshalAs(UnmanagedType.R8)] double X, [In, MarshalAs(UnmanagedType.R8)] double Y);

		/// <summary>
		/// Only ToolNumber, Type and Cursor must be supplied. The cursor arguments and bInfoTips
		/// are sent as VARIANTs. A C# caller that leaves out an optional one sends Type.Missing,
		/// which COM receives as a missing parameter.
		/// </summary>
		[DispId(36), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public extern virtual void CreateCustomTool([In] short ToolNumber, [In, MarshalAs(UnmanagedType.I4)] ToolTypeConstants Type, [In, MarshalAs(UnmanagedType.Struct)] object Cursor, [Optional, In, MarshalAs(UnmanagedType.Struct)] object ShiftCursor, [Optional, In, MarshalAs(UnmanagedType.Struct)] object CtrlCursor, [Optional, In, MarshalAs(UnmanagedType.Struct)] object bInfoTips);

		/// <summary>
		/// The two points are passed as four separate doubles rather than as Point objects, and the
		/// result comes back as a double.
		/// </summary>
		[DispId(37), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		extern public virtual double Distance([In, MarshalAs(UnmanagedType.R8)] double X1, [In, MarshalAs(UnmanagedType.R8)] double Y1, [In, MarshalAs(UnmanagedType.R8)] double X2, [In, MarshalAs(UnmanagedType.R8)] double Y2);

		/// <summary>
		/// DispId -550 is the standard OLE dispatch id for Refresh, so containers that invoke the
		/// standard method reach this one.
		/// </summary>
		[DispId(-550), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		extern public virtual void Refresh();

		/// <summary>
		/// hDC carries a device-context handle typed as a 32-bit OLE_HANDLE. The target rectangle
		/// is given as four 32-bit integers.
		/// </summary>
		[DispId(38), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		extern public virtual void PrintMap([In, ComAliasName("stdole.OLE_HANDLE")] int hDC, [In, MarshalAs(UnmanagedType.I4)] int X, [In, MarshalAs(UnmanagedType.I4)] int Y, [In, MarshalAs(UnmanagedType.I4)] int W, [In, MarshalAs(UnmanagedType.I4)] int H);

		/// <summary>
		/// Destination goes as a BSTR and Format as a 32-bit enum value. Width and Height are
		/// optional VARIANTs, and a C# caller that omits them sends Type.Missing.
		/// </summary>
		[DispId(39), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public extern virtual void ExportMap([In, MarshalAs(UnmanagedType.BStr)] string Destination, [In, MarshalAs(UnmanagedType.I4)] ExportFormatConstants Format, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Width, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Height);

		[DispId(40), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		extern public virtual void PropertyPage();

		/// <summary>
		/// This is the VARIANT form of ConvertCoord. Each boxed ref may be replaced by the control,
		/// so read the variables after the call instead of keeping the original boxed values.
		/// </summary>
		[DispId(41), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		extern public virtual void ConvertCoordV([MarshalAs(UnmanagedType.Struct)] ref object ScreenX, [MarshalAs(UnmanagedType.Struct)] ref object ScreenY, [MarshalAs(UnmanagedType.Struct)] ref object MapX, [MarshalAs(UnmanagedType.Struct)] ref object MapY, [In, MarshalAs(UnmanagedType.I4)] ConversionConstants Direction);

		/// <summary>
		/// Width and Height are passed as 32-bit integers.
		/// </summary>
		[DispId(42), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		extern public virtual void SetSize([In, MarshalAs(UnmanagedType.I4)] int Width, [In, MarshalAs(UnmanagedType.I4)] int Height);

		/// <summary>
		/// X and Y go as doubles, and the answer comes back as a bool.
		/// </summary>
		[DispId(43), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		extern public virtual bool IsPointVisible([In, MarshalAs(UnmanagedType.R8)] double X, [In, MarshalAs(UnmanagedType.R8)] double Y);

		/// <summary>
		/// Each endpoint coordinate is marked In and Out, so the control may overwrite all four of
		/// the caller's variables. The bool result reports the outcome, so read the variables only
		/// after checking it.
		/// </summary>
		[DispId(44), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public extern virtual bool ClipLine([In, Out, MarshalAs(UnmanagedType.R8)] ref double X1, [In, Out, MarshalAs(UnmanagedType.R8)] ref double Y1, [In, Out, MarshalAs(UnmanagedType.R8)] ref double X2, [In, Out, MarshalAs(UnmanagedType.R8)] ref double Y2);

		/// <summary>
		/// This is the VARIANT form of ClipLine. The four boxed refs may each be replaced on
		/// return.
		/// </summary>
		[DispId(45), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		extern public virtual bool ClipLineV([In, Out, MarshalAs(UnmanagedType.Struct)] ref object X1, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object Y1, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object X2, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object Y2);

		/// <summary>
		/// Flag 0x40 is TypeLibFuncFlags.FHidden, which hides the method from type-library
		/// browsers. The method returns a 32-bit int.
		/// </summary>
		[DispId(46), TypeLibFunc((short)0x40), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public extern virtual int GetControl();

		/// <summary>
		/// Both arguments are marshaled as BSTR strings.
		/// </summary>
		[DispId(47), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public extern virtual void SaveMapAsGeoset([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.BStr)] string FileSpec);

		/// <summary>
		/// This method is hidden like GetControl. sMapDataCSys is narrowed to a 16-bit integer.
		/// bCompressMapData is sent as a VARIANT_BOOL, where true is -1 and false is 0.
		/// </summary>
		[DispId(48), TypeLibFunc((short)0x40), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public extern virtual bool ExportMapToMTF([In, MarshalAs(UnmanagedType.BStr)] string Destination, [In, MarshalAs(UnmanagedType.I2)] short sMapDataCSys, [In, MarshalAs(UnmanagedType.I4)] int lMapDataCSysPrecision, [In, MarshalAs(UnmanagedType.VariantBool)] bool bCompressMapData);
        
        /// <summary>
        /// This method is hidden, and Password is passed as a BSTR.
        /// </summary>
        [DispId(59), TypeLibFunc((short)0x40), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public extern virtual void Die([In, MarshalAs(UnmanagedType.BStr)] string Password);

        /// <summary>
        /// DispId -552 is the standard OLE dispatch id for AboutBox.
        /// </summary>
        [DispId(-552), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public extern virtual void AboutBox();

        /// <summary>
        /// Pan takes 4-byte floats, unlike ZoomTo, which takes doubles.
        /// </summary>
        [DispId(64), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		extern public virtual void Pan([In, MarshalAs(UnmanagedType.R4)] float ScreenX, [In, MarshalAs(UnmanagedType.R4)] float ScreenY);
		
        /// <summary>
        /// X and Y go in as VARIANTs. The result is returned as a new Point interface object
        /// instead of being written back through refs.
        /// </summary>
        [DispId(68), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public extern virtual Point ConvertCoordP([In, MarshalAs(UnmanagedType.Struct)] object X, [In, MarshalAs(UnmanagedType.Struct)] object Y, [In, MarshalAs(UnmanagedType.I4)] ConversionConstants Direction);
		
        /// <summary>
        /// The grid reference is returned as a BSTR string built from the two VARIANT inputs.
        /// </summary>
        [DispId(73), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern virtual string MilitaryGridReferenceFromPoint([In, MarshalAs(UnmanagedType.Struct)] object X, [In, MarshalAs(UnmanagedType.Struct)] object Y);
		
        /// <summary>
        /// The reference string goes in as a BSTR, and the control writes X and Y as In and Out
        /// doubles. Use them only when the bool result allows it.
        /// </summary>
        [DispId(74), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public extern virtual bool MilitaryGridReferenceToPoint([In, MarshalAs(UnmanagedType.BStr)] string MGRSPoint, [In, Out, MarshalAs(UnmanagedType.R8)] ref double X, [In, Out, MarshalAs(UnmanagedType.R8)] ref double Y);

		/// <summary>
		/// This is the VARIANT form of MilitaryGridReferenceToPoint. X and Y come back as boxed
		/// values.
		/// </summary>
		[DispId(75), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public extern virtual bool MilitaryGridReferenceToPointV([In, MarshalAs(UnmanagedType.BStr)] string MGRSPoint, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object X, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object Y);
		
        /// <summary>
        /// This method is hidden. The bool result is the only report of how the load went.
        /// </summary>
        [DispId(77), TypeLibFunc((short)0x40), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]        
		public extern virtual bool LoadXMLWorkSpace([In, MarshalAs(UnmanagedType.BStr)] string XMLWorkSpace);
		
        /// <summary>
        /// This method is hidden. GeoSet is an optional BSTR, and a C# caller that leaves it out
        /// sends null.
        /// </summary>
        [DispId(78), TypeLibFunc((short)0x40), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public extern virtual bool LoadMIProWSAndGST([In, MarshalAs(UnmanagedType.BStr)] string WorkSpace, [Optional, In, MarshalAs(UnmanagedType.BStr)] string GeoSet);

		// Properties and events of the control, bound by the same DispIds as CMapX and
		// CMapXEvents.
		[DispId(60)]
		public extern virtual bool PanAnimationLayer { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		/// <summary>
		/// Reads and writes go to the control as a BSTR under DispId 10.
		/// </summary>
		[DispId(10)]
		public extern virtual string GeoSet { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(50)]
		public extern virtual int DefaultConversionResolution { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		/// <summary>
		/// Annotations has a getter only, so callers can work through the returned collection but
		/// can't replace it.
		/// </summary>
		[DispId(3)]
		public extern virtual Annotations Annotations { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(6)]
		public extern virtual bool AutoRedraw { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(28)]
		public extern virtual AreaUnitConstants AreaUnit { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		/// <summary>
		/// DispId -501 is the standard OLE BackColor id. The uint holds an OLE color value.
		/// </summary>
		[DispId(-501)]
		public extern virtual uint BackColor { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		/// <summary>
		/// DispId -515 is the standard OLE hWnd id. The window handle is read-only and truncated to
		/// a 32-bit int.
		/// </summary>
		[DispId(-515)]
		public extern virtual int hWnd { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(14)]
		public extern virtual short MaxSearchTime { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(62)]
		public extern virtual string MouseIcon { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(20)]
		public extern virtual ToolConstants CurrentTool { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(21)]
		public extern virtual CursorConstants MousePointer { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(51)]
		public extern virtual MousewheelSupportConstants MousewheelSupport { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		/// <summary>
		/// Zoom, CenterX and CenterY are separate doubles. Each assignment is its own COM call,
		/// whereas ZoomTo sends all three in one call.
		/// </summary>
		[DispId(7)]
		public extern virtual double Zoom { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(8)]
		public extern virtual double CenterX { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(9)]
		public extern virtual double CenterY { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		/// <summary>
		/// Bounds is exchanged as a Rectangle interface object rather than as four numbers.
		/// </summary>
		[DispId(29)]
		public extern virtual Rectangle Bounds { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(30)]
		public extern virtual CoordSys DisplayCoordSys { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		/// <summary>
		/// Dataset is typed as IRowCursor, so only objects exposing that interface can be assigned.
		/// </summary>
		[DispId(4)]
		public extern virtual IRowCursor Dataset { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(22)]
		public extern virtual DataSets DataSets { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(1)]
		public extern virtual string DataSetGeoField { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(19)]
		public extern virtual ThemeTypeConstants DataSetTheme { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(72)]
		public extern virtual bool DynamicSelectionSupport { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(17)]
		public extern virtual Style DefaultStyle { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(66)]
		public extern virtual int _Unused { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(32)]
		public extern virtual bool ExportSelection { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(67)]
		public extern virtual int CheckEscapeKeyInterval { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(33)]
		public extern virtual Style SelectionStyle { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(27)]
		public extern virtual Geosets Geosets { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(5)]
		public extern virtual Layers Layers { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(31)]
		public extern virtual CoordSys NumericCoordSys { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(58)]
		public extern virtual bool WaitCursorEnabled { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(25)]
		public extern virtual MapUnitConstants MapUnit { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		/// <summary>
		/// Both screen sizes are read-only 4-byte floats, while MapPaperHeight and MapPaperWidth
		/// below are doubles.
		/// </summary>
		[DispId(54)]
		public extern virtual float MapScreenHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(53)]
		public extern virtual float MapScreenWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(15)]
		public extern virtual PaperUnitConstants PaperUnit { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(18)]
		public extern virtual string GeoDictionary { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(11)]
		public extern virtual double GeoSetWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(12)]
		public extern virtual double MapPaperHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(13)]
		public extern virtual double MapPaperWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(52)]
		public extern virtual bool MatchNumericFields { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(57)]
		public extern virtual short MatchThreshold { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(26)]
		public extern virtual double Rotation { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(23)]
		public extern virtual Title Title { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(24)]
		public extern virtual string TitleText { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(16)]
		public extern virtual bool PreferCompactLegends { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		/// <summary>
		/// Version is read-only and comes back as a BSTR.
		/// </summary>
		[DispId(2)]
		public extern virtual string Version { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(55)]
		public extern virtual int RedrawInterval { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(56)]
		public extern virtual string SearchPath { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(70)]
		public extern virtual bool SnapToNodeSupport { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(71)]
		public extern virtual short SnapTolerance { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(63)]
		public extern virtual bool InfotipSupport { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(61)]
		public extern virtual int InfotipPopupDelay { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(49)]
		public extern virtual FeatureFactory FeatureFactory { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(65)]
		public extern virtual short FeatureEditMode { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(69)]
		public extern virtual bool ReuseEquivalentOnRestore { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(76)]
		public extern virtual bool EditableLabels { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		/// <summary>
		/// Each event is extern. Adding or removing a handler subscribes or unsubscribes through
		/// CMapXEvents_Event to the control's connection point, and handlers run when the control
		/// raises the matching event.
		/// </summary>
		public virtual extern event CMapXEvents_AddFeatureToolUsedEventHandler AddFeatureToolUsed;
		public virtual extern event CMapXEvents_AnnotationAddedEventHandler AnnotationAdded;
		public virtual extern event CMapXEvents_AnnotationChangedEventHandler AnnotationChanged;
		public virtual extern event CMapXEvents_ClickEventHandler Click;
		public virtual extern event CMapXEvents_DataMismatchEventHandler DataMismatch;
		public virtual extern event CMapXEvents_DblClickEventHandler DblClick;
		public virtual extern event CMapXEvents_DrawUserLayerEventHandler DrawUserLayer;
		public virtual extern event CMapXEvents_ErrorEventHandler Error;
		public virtual extern event CMapXEvents_KeyDownEventHandler KeyDown;
		public virtual extern event CMapXEvents_KeyPressEventHandler KeyPress;
		public virtual extern event CMapXEvents_KeyUpEventHandler KeyUp;
		public virtual extern event CMapXEvents_LabelChangedEventHandler LabelChanged;
		public virtual extern event CMapXEvents_MapDrawEventHandler MapDraw;
		public virtual extern event CMapXEvents_MapInitializedEventHandler MapInitialized;
		public virtual extern event CMapXEvents_MapViewChangedEventHandler MapViewChanged;
		public virtual extern event CMapXEvents_MouseDownEventHandler MouseDown;
		public virtual extern event CMapXEvents_MouseMoveEventHandler MouseMove;
		public virtual extern event CMapXEvents_MouseUpEventHandler MouseUp;
		public virtual extern event CMapXEvents_MouseWheelEventHandler MouseWheel;
		public virtual extern event CMapXEvents_PolyToolUsedEventHandler PolyToolUsed;
		public virtual extern event CMapXEvents_RequestDataEventHandler RequestData;
		public virtual extern event CMapXEvents_ResolveDataBindEventHandler ResolveDataBind;
		public virtual extern event CMapXEvents_ResolveDataBindExEventHandler ResolveDataBindEx;
		public virtual extern event CMapXEvents_SelectionChangedEventHandler SelectionChanged;
		public virtual extern event CMapXEvents_ThemeModifyRequestedEventHandler ThemeModifyRequested;
		public virtual extern event CMapXEvents_ToolUsedEventHandler ToolUsed;
	}
}
